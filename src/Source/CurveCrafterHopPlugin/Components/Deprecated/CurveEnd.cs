/*
 * Grasshopper component that outputs the end point of a single input curve and sets nothing when
 * no curve is supplied.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_IO.Serialization;
using CurveCrafterHopPlugin;

// 在此处插入命名空间
namespace TalvaRel
{
    /// <summary>
    /// 这个类必须是公共的密封类，并且必须从GH_Component继承。
    /// 每个组件必须有一个唯一的Guid，如果你复制了这个示例，
    /// 请为你的组件生成一个新的Guid。
    /// </summary>
    public class CurveEnd : GH_Component
    {
        /// <summary>
        /// 初始化一个新的组件实例。
        /// </summary>
        public CurveEnd()
          : base(Language.name_CurveEnd, Language.nickname_CurveEnd, Language.introduction_CurveEnd, Language.category, Language.subcategory_Curve)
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
            pManager.AddCurveParameter(Language.param_l01_name_Curve, Language.param_l01_name_Curve, Language.param_l01_name_Curve, GH_ParamAccess.item);//0
            // Optional lets the component solve with the input empty. The null check in
            // SolveInstance then skips the output.
            pManager[0].Optional = true;
        }

        /// <summary>
        /// 注册此组件的所有输出参数。
        /// </summary>
        /// <param name="pManager">参数管理器</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter(Language.param_o01_name_Pt, Language.param_o01_name_Pt, Language.param_o03_name_Pt, GH_ParamAccess.item);
        }

        /// <summary>
        /// 核心的解算方法。
        /// </summary>
        /// <param name="DA">数据存取</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            // crv stays null when nothing is connected.
            DA.GetData(0, ref crv);

            if (crv != null)
            {
                // PointAtEnd is the point at the end of the curve's domain. For a closed curve it
                // coincides with the start point.
                DA.SetData(0, crv.PointAtEnd);
            }
        }

        /// <summary>
        /// 组件图标。
        /// 第一次绘制后，它会被缓存并不会频繁更改。
        /// 如果你设计的是动态图标，使用此<see cref="Bitmap"/>可能会导致问题。
        /// 在这种情况下，你可能需要考虑<see cref="Grasshopper.Kernel.GH_Component.DrawAtributes"/>。
        /// </summary>




        protected override System.Drawing.Bitmap Icon => IconManager.GetCurveEnd();

        /// <summary>
        /// 获取唯一常数
        /// </summary>
        public override Guid ComponentGuid => new Guid("a170ba73-cf7a-42f5-9251-d0b9fb74e2a5");
    }
}
