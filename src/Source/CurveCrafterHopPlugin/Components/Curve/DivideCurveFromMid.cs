/*
 * Grasshopper component that takes a curve, a crown value and a length, and passes them to
 * Util.CalcCurve1ByCurveCurveDetail to get a sequence of curve parameters. It outputs those
 * parameters along with the perpendicular frame at each one. Invalid input reports an error and
 * stops before the helper runs. A null result from the helper leaves both outputs empty.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_IO.Serialization;
using CurveCrafterHopPlugin;
using System.Linq;

// 在此处插入命名空间
namespace TalvaRel
{
    /// <summary>
    /// 这个类必须是公共的密封类，并且必须从GH_Component继承。
    /// 每个组件必须有一个唯一的Guid，如果你复制了这个示例，
    /// 请为你的组件生成一个新的Guid。
    /// </summary>
    public class DivideCurveFromMid : GH_Component, IIndexedComponent
    {
        public ushort CategoryIndex => 10;

        /// <summary>
        /// 初始化一个新的组件实例。
        /// </summary>
        public DivideCurveFromMid()
          : base(Language.name_DivideCurveFromMid, Language.nickname_DivideCurveFromMid, Language.introduction_DivideCurveFromMid, Language.category, Language.subcategory_Curve)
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
            // Indices 0–2 here match the GetData calls in SolveInstance. None of these inputs has
            // a default value.
            pManager.AddCurveParameter(Language.param_l01_name_Curve, Language.param_l01_name_Curve, Language.param_l01_name_Curve, GH_ParamAccess.item);//0
            pManager.AddNumberParameter(Language.param_l12_name_Crown, Language.param_l12_nickname_Crown, Language.param_l12_description_Crown, GH_ParamAccess.item);//1
            pManager.AddNumberParameter(Language.param_l04_name_LenFD, Language.param_l13_nickname_LenFD, Language.param_l13_name_LenFD, GH_ParamAccess.item);//2
        }

        /// <summary>
        /// 注册此组件的所有输出参数。
        /// </summary>
        /// <param name="pManager">参数管理器</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(Language.param_o01_name_Planes, Language.param_o01_name_Planes, Language.param_l14_description_Planes, GH_ParamAccess.list);
            pManager.AddNumberParameter(Language.param_o03_name_t, Language.param_o03_name_t, Language.param_o03_name_t, GH_ParamAccess.list);
        }

        /// <summary>
        /// 核心的解算方法。
        /// </summary>
        /// <param name="DA">数据存取</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double crown = 0;
            double len = 0;
            Curve curve = null;

            DA.GetData(0, ref curve);
            DA.GetData(1, ref crown);
            DA.GetData(2, ref len);

            // Only the curve and the length are checked; crown may be any value, including zero or
            // a negative number.
            if (curve == null || len <= 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Language.error_InvalidInputs);
                return;
            }

            // 主算法入口 计算曲线的裁剪参数
            var t = Util.CalcCurve1ByCurveCurveDetail(curve, crown, len);

            // A null result sets no outputs. Otherwise the parameter list and the frame list have
            // the same length and the same order.
            if (t != null)
            {
                DA.SetDataList(1, t);
                // Select is lazy; SetDataList enumerates it, which computes one frame per
                // parameter.
                DA.SetDataList(0, t.Select(x => GetPerpendicularFrame(curve, x)));
            }
        }

        /// <summary>
        /// 获取曲线在t参数处的垂直框架平面
        /// </summary>
        private Plane GetPerpendicularFrame(Curve crv, double t)
        {
            // Fills frame with a plane at parameter t whose Z axis follows the curve tangent
            // there.
            crv.PerpendicularFrameAt(t, out Plane frame);
            return frame;
        }


        protected override System.Drawing.Bitmap Icon => IconManager.GetDivideCurveFromMid();

        /// <summary>
        /// 获取唯一常数
        /// </summary>
        public override Guid ComponentGuid => new Guid("ff8d65ca-0f81-42c6-8179-1c066c47f007");
    }
}
