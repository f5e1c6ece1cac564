/*
 * Grasshopper component that trims a cyclic list of curves against one another with zero-radius
 * fillets, so that consecutive curves meet at corners around a region. SolveInstance first
 * estimates an interior reference point from the chords of each neighbouring pair. It then walks
 * the pairs again and fillets each pair at the points nearest that reference. Each fillet writes
 * both trimmed curves back into the list, so later pairs work on curves that are already trimmed,
 * and the last pair wraps round to the first.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel.Special;
using GH_IO.Serialization;
using CurveCrafterHopPlugin;
using RenreTor.Midi;

// 在此处插入命名空间
namespace TalvaRel
{
    /// <summary>
    /// 这个类必须是公共的密封类，并且必须从GH_Component继承。
    /// 每个组件必须有一个唯一的Guid，如果你复制了这个示例，
    /// 请为你的组件生成一个新的Guid。
    /// </summary>
    public class CurvesRegion : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 9;

        /// <summary>
        /// 初始化一个新的组件实例。
        /// </summary>
        public CurvesRegion()
          : base(Language.name_CurvesRegion, Language.nickname_CurvesRegion, Language.introduction_CurvesRegion, Language.category, Language.subcategory_Curve)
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
            pManager.AddCurveParameter(Language.param_l11_name_Curve, Language.param_l11_name_Curve, Language.param_l11_name_Curve, GH_ParamAccess.list);//0
        }

        /// <summary>
        /// 注册此组件的所有输出参数。
        /// </summary>
        /// <param name="pManager">参数管理器</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Language.param_o01_name_Crv, Language.param_o01_name_Crv, Language.param_o01_name_Crv, GH_ParamAccess.list);
        }

        /// <summary>
        /// 核心的解算方法。
        /// </summary>
        /// <param name="DA">数据存取</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> cs = new List<Curve>();

            //获取 数据
            DA.GetDataList(0, cs);

            //容差性 检查
            if (cs == null || cs.Count < 2) return;

            var first_node = Point3d.Origin;
            // first_node accumulates 2n points, each at weight 1/(2n), so it ends as their
            // average. Example: three curves give wt = 1/6 and six points.
            double wt = 1.0 / (cs.Count * 2);

            for (int i = 0; i < cs.Count; i++)
            {
                Curve c = cs[i];

                int j = i + 1;
                // Wrap-around: the last curve pairs with the first, which treats the list as a
                // closed loop.
                if (j == cs.Count) j = 0;

                var cn = cs[j];

                Line LineI = new Line(c.PointAtStart, c.PointAtEnd);
                Line LineN = new Line(cn.PointAtStart, cn.PointAtEnd);

                // Intersects the infinite lines through each curve's end-to-end chord. a and b are
                // line parameters, and the clamps below pull them back onto the chord segments (0
                // is the start, 1 is the end).
                Rhino.Geometry.Intersect.Intersection.LineLine(LineI, LineN, out double a, out double b);

                if (a < 0) a = 0;
                else if (a > 1) a = 1;

                if (b < 0) b = 0;
                else if (b > 1) b = 1;
                var pi = LineI.PointAt(a);
                var pic = LineN.PointAt(b);


                // Adds the two closest chord points, each scaled by wt.
                first_node += pi * wt;
                first_node += pic * wt;
            }

            for (int i = 0; i < cs.Count; i++)
            {
                Curve temp_curve = cs[i];

                int j = i + 1;
                if (j == cs.Count) j = 0;

                Curve next_curve = cs[j];

                // The points closest to the reference point choose which side of each curve the
                // fillet keeps.
                temp_curve.ClosestPoint(first_node, out double output1);
                next_curve.ClosestPoint(first_node, out double output2);

                // Radius 0 with join false, trim true and arc extension true gives a sharp corner,
                // returned as two separate trimmed curves. 1E-5 and 0.1 are the tolerance and the
                // angle tolerance.
                Curve[] fillet_curver = Curve.CreateFilletCurves(temp_curve, temp_curve.PointAt(output1), next_curve, next_curve.PointAt(output2), 0.0, false, true, true, 1E-5, 0.1);
                if (fillet_curver.Length != 2)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Language.warn_CreateRountCorner);
                    // Any result other than two curves stops the loop with a warning. Pairs
                    // already processed stay trimmed in the output list.
                    break;
                }

                // Writing both results back means cs[j] is already trimmed when it becomes
                // temp_curve on the next pass.
                cs[i] = fillet_curver[0];
                cs[j] = fillet_curver[1];
            }

            DA.SetDataList(0, cs);
        }

        /// <summary>
        /// 组件图标。
        /// 第一次绘制后，它会被缓存并不会频繁更改。
        /// 如果你设计的是动态图标，使用此<see cref="Bitmap"/>可能会导致问题。
        /// 在这种情况下，你可能需要考虑<see cref="Grasshopper.Kernel.GH_Component.DrawAtributes"/>。
        /// </summary>





        protected override System.Drawing.Bitmap Icon => IconManager.GetCurvesRegion();

        /// <summary>
        /// 获取唯一常数
        /// </summary>
        public override Guid ComponentGuid => new Guid("a8abd1cd-d78a-48ed-a40b-e0550c3e9107");
    }
}
