/*
 * Grasshopper component that divides a curve into a whole number of equal-length segments close to
 * a requested length. It outputs the segment count, the division points, their parameters and one
 * plane per point. The count comes from rounding the curve length divided by the target length,
 * and DivideByCount does the actual division. Each plane is built from the tangent at its
 * parameter: depending on the boolean input, it is flattened into a horizontal plane or kept as a
 * cross-section plane perpendicular to the curve. Message is cleared at the start of each solve
 * and then names the mode used.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using CurveCrafterHopPlugin;
using RenreTor.Midi;
using System.Collections.Generic;

// 在此处插入命名空间
namespace TalvaRel
{
    /// <summary>
    /// 这个类必须是公共的密封类，并且必须从GH_Component继承。
    /// 每个组件必须有一个唯一的Guid，如果你复制了这个示例，
    /// 请为你的组件生成一个新的Guid。
    /// </summary>
    public class DivideCurveEvenly : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 2;

        /// <summary>
        /// 初始化一个新的组件实例。
        /// </summary>
        public DivideCurveEvenly()
          : base(Language.name_DivideCurveEvenly, Language.nickname_DivideCurveEvenly, Language.introduction_DivideCurveEvenly, Language.category, Language.subcategory_Curve)
        {
        }

        /// <summary>
        /// UpdateJudgement must run before needUpdate is read. A remark is attached when an update
        /// is flagged.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            UpdateManager.UpdateJudgement();

            if (UpdateManager.needUpdate)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Language.info_UpdateSafeNeededMessage);
            }
        }

        /// <summary>
        /// 注册组件的所有输入端口。
        /// 如果你想要修改此方法的参数请自行确保调用参数的索引的修改与其他参数方法中相同。
        /// 否则会造成索引不一致导致的数据处理异常。
        /// </summary>
        /// <param name="pManager">参数管理器</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

            pManager.AddCurveParameter(Language.param_l01_name_Curve, Language.param_l01_name_Curve, Language.param_l01_name_Curve, GH_ParamAccess.item);//0
            pManager.AddNumberParameter(Language.param_l04_name_LenFD, Language.param_l04_name_LenFD, Language.param_l04_name_LenFD, GH_ParamAccess.item);//1
            // Defaults to true, which selects horizontal planes.
            pManager.AddBooleanParameter(Language.param_l06_name_IsBoth, Language.param_l06_name_IsBoth, Language.param_l06_description_IsBoth, GH_ParamAccess.item, true);//2

        }

        /// <summary>
        /// 注册此组件的所有输出参数。
        /// </summary>
        /// <param name="pManager">参数管理器</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter(Language.param_o01_name_Num, Language.param_o05_nickname_Num, Language.param_o01_name_Num, GH_ParamAccess.item);
            pManager.AddPointParameter(Language.param_o02_name_Pt, Language.param_o06_nickname_Pt, Language.param_o02_name_Pt, GH_ParamAccess.list);
            pManager.AddNumberParameter(Language.param_o03_name_t, Language.param_o03_name_t, Language.param_o03_name_t, GH_ParamAccess.list);
            pManager.AddPlaneParameter(Language.param_o04_name_Planes, Language.param_l04_name_Plane, Language.param_o04_name_Planes, GH_ParamAccess.list);
        }

        /// <summary>
        /// 核心的解算方法。
        /// </summary>
        /// <param name="DA">数据存取</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //详细信息
            Message = "";

            //获取曲线参数
            Curve curve = null;
            // A missing curve or a non-positive length ends the solve with no outputs and an empty
            // Message.
            if (!DA.GetData(0, ref curve)) return;
            double len_input = 0.0;
            //获取长度参数
            if (!DA.GetData(1, ref len_input) || len_input <= 0) return;

            //获取是否双参数
            bool isBoth = true;
            DA.GetData(2, ref isBoth);

            //获取曲线长度
            var len_c = curve.GetLength();
            //计算总分段数
            int num = (int)Math.Round(len_c / len_input);
            //检查
            if (num < 1) num = 1;

            //重新计算长度
            var len_final = len_c / num;

            double[] t_out = null;
            //返回值初始化
            Point3d[] pList;

            // Example: length 10 with target 3 gives 3.33, rounded to 3 segments of 3.33 each.
            // Target 40 rounds to 0 and is raised to 1. Math.Round rounds halves to even, so 2.5
            // becomes 2. End points are included, so an open curve gets num + 1 points and a
            // closed curve gets num.
            t_out = curve.DivideByCount(num, true, out pList);

            var planes = new List<Plane>();

            for (int i = 0; i < t_out.Length; i++)
            {
                var t = t_out[i];

                //获取该t参数处的矢向
                var tan = curve.TangentAt(t);


                // Exact zero test: only a tangent with no horizontal component counts as vertical.
                // Each such point gets a plane with a world Z normal and adds a warning.
                if (tan.X == 0 && tan.Y == 0)
                {
                    //竖直
                    planes.Add(new Plane(pList[i], Vector3d.ZAxis));
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Language.info_OuterVerticalCurve);
                }
                else
                {
                    // p1 = tangent × Z is horizontal and perpendicular to the tangent. Example:
                    // tangent (1,0,0) gives (0,-1,0).
                    var p1 = Vector3d.CrossProduct(tan, Vector3d.ZAxis);
                    if (isBoth)
                    {
                        // Flattening the tangent puts both axes in the horizontal, so the plane
                        // lies flat. With tangent (1,0,0), X = (0,-1,0), Y = (1,0,0) and the
                        // normal is +Z.
                        tan.Z = 0;
                        planes.Add(new Plane(pList[i], p1, tan));
                    }
                    else
                    {
                        // Y = tangent × p1 is perpendicular to both, so the normal follows the
                        // tangent. With tangent (1,0,0), Y = (0,0,-1) and the normal is (1,0,0): a
                        // cross-section plane with a horizontal X axis.
                        planes.Add(new Plane(pList[i], p1, Vector3d.CrossProduct(tan, p1)));
                    }
                }
            }

            //详细信息
            if (isBoth) Message += Language.info_HorizontalCurve;
            else Message += Language.info_FreeCurve;

            // Outputs are index-aligned: point i, parameter i and plane i describe the same
            // division.
            DA.SetData(0, num);
            DA.SetDataList(1, pList);
            DA.SetDataList(2, t_out);
            DA.SetDataList(3, planes);
        }


        protected override System.Drawing.Bitmap Icon => IconManager.GetDivideCurveEvenly();

        /// <summary>
        /// 获取唯一常数
        /// </summary>
        public override Guid ComponentGuid => new Guid("504f8fcc-c67e-4a14-8aee-65ceb52d88c8");
    }
}
