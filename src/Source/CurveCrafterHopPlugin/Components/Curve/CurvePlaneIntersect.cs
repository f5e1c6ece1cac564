/*
 * Grasshopper component that, for each input plane, intersects every input curve with that plane
 * and moves a copy of the plane onto the intersection point nearest the plane's original origin.
 * SolveInstance reads the curve list, the plane list and a boolean. It then loops over planes,
 * curves and intersection events, keeping a running minimum squared distance for each plane. A
 * plane with no hit is either dropped or kept with an unset origin, depending on the boolean, so
 * the output can be as long as the plane list or shorter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CurveCrafterHopPlugin;
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

// 在此处插入命名空间
namespace TalvaRel
{
    /// <summary>
    /// 这个类必须是公共的密封类，并且必须从GH_Component继承。
    /// 每个组件必须有一个唯一的Guid，如果你复制了这个示例，
    /// 请为你的组件生成一个新的Guid。
    /// </summary>
    public class CurvePlaneIntersect : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 8;

        /// <summary>
        /// 初始化一个新的组件实例。
        /// </summary>
        public CurvePlaneIntersect()
          : base(Language.name_CurvePlane, Language.nickname_CurvePlane, Language.introduction_CurvePlane, Language.category, Language.subcategory_Curve)
        {
        }

        /// <summary>
        /// 注册组件的所有输入端口。
        /// 如果你想要修改此方法的参数请自行确保调用参数的索引的修改与其他参数方法中相同。
        /// 否则会造成索引不一致导致的数据处理异常。
        /// </summary>
        /// <param name="pManager">参数管理器</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The index comments (0, 1, 2) must match the DA.GetData calls in SolveInstance. List
            // access hands the whole curve list to a single solve.
            pManager.AddCurveParameter(Language.param_l11_name_Curve, Language.param_l11_name_Curve, Language.param_l07_description_Curves, GH_ParamAccess.list);//0
            pManager.AddPlaneParameter(Language.param_l04_name_Plane, Language.param_l04_name_Plane, Language.param_l04_name_Plane, GH_ParamAccess.list);//1
            // Defaults to true, which keeps planes that found no intersection.
            pManager.AddBooleanParameter(Language.param_l08_name_IsIgnoreNull, Language.param_l08_name_IsIgnoreNull, Language.param_l08_description_IsIgnoreNull, GH_ParamAccess.item, true);//2
        }

        /// <summary>
        /// 注册此组件的所有输出参数。
        /// </summary>
        /// <param name="pManager">参数管理器</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(Language.param_o01_name_bPoints, Language.param_l04_name_Plane, Language.param_o01_name_bPlane, GH_ParamAccess.list);
        }

        /// <summary>
        /// 核心的解算方法。
        /// </summary>
        /// <param name="DA">数据存取</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Plane> planes = new List<Plane>();
            List<Curve> cutter = new List<Curve>();
            bool dir = true;
            DA.GetDataList(0, cutter);
            DA.GetDataList(1, planes);
            DA.GetData(2, ref dir);

            List<Plane> outputPlanes = new List<Plane>();

            foreach (Plane plane in planes)
            {
                Point3d closestPoint = Point3d.Unset;
                Point3d originPoint = plane.Origin;
                // Reset for each plane. Any real squared distance beats MaxValue, so the first
                // intersection event always becomes the candidate.
                double minDistSquared = double.MaxValue;

                foreach (Curve curve in cutter)
                {
                    // 1e-6 is the intersection tolerance. A null result means there are no events,
                    // so the curve is skipped.
                    var ci = Intersection.CurvePlane(curve, plane, 1e-6);
                    if (ci == null) continue;

                    foreach (var e in ci)
                    {
                        // Squared distance avoids a square root and keeps the same ordering.
                        // Example: with origin (0,0,0), hits at (3,4,0) and (1,1,0) give 25 and 2,
                        // so (1,1,0) wins.
                        double distSquared = originPoint.DistanceToSquared(e.PointA);
                        if (distSquared < minDistSquared)
                        {
                            minDistSquared = distSquared;
                            closestPoint = e.PointA;
                        }
                    }
                }

                // The copy keeps the input plane's axes; only the origin moves.
                Plane newPlane = new Plane(plane);
                newPlane.Origin = closestPoint;

                // Point3d.Unset is not valid, so this test separates planes with a hit from those
                // without. Planes without a hit are added only when the boolean is true, and they
                // carry the unset origin.
                if (closestPoint.IsValid)
                    outputPlanes.Add(newPlane);
                else if (dir)
                    outputPlanes.Add(newPlane);
            }

            DA.SetDataList(0, outputPlanes);
        }


        protected override System.Drawing.Bitmap Icon => IconManager.GetCurvePlaneIntersect();

        /// <summary>
        /// 获取唯一常数
        /// </summary>
        public override Guid ComponentGuid => new Guid("9db7b4ac-98d8-44f2-9534-8434c29dc4f3");
    }
}
