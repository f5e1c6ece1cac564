/*
 * Grasshopper component that builds a ruled surface between a top curve and a bottom curve after
 * passing both through brileLor.Modify.ElevateLoose with the same number input. A menu toggle,
 * stored in isSameDir and saved with the document, controls one step. When it is on and
 * brileLor.Evaluate.IsDirectonAligned reports the curves as not aligned, the bottom curve is
 * reversed first. Message collects notes about the reversal and any knot-count mismatch. The
 * surface and both processed curves are output.
 */
using RenreTor.Midi;
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_IO.Serialization;
using CurveCrafterHopPlugin;
using System.Windows.Forms;

// 在此处插入命名空间
namespace TalvaRel
{
    /// <summary>
    /// 这个类必须是公共的密封类，并且必须从GH_Component继承。
    /// 每个组件必须有一个唯一的Guid，如果你复制了这个示例，
    /// 请为你的组件生成一个新的Guid。
    /// </summary>
    public class GetRampNew : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 10;

        /// <summary>
        /// 初始化一个新的组件实例。
        /// </summary>
        private bool isSameDir = true;
        public GetRampNew()
          : base(Language.name_GetRampNew, Language.name_GetRampNew, Language.introduction_GetRampNew, Language.category, Language.subcategory_Ext)
        {
        }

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
            pManager.AddCurveParameter(Language.param_l01_name_CurveT, Language.param_l01_nickname_CurveT, Language.param_l01_description_CurveT, GH_ParamAccess.item);//0
            pManager.AddCurveParameter(Language.param_l02_name_CurveB, Language.param_l02_nickname_CurveB, Language.param_l02_description_CurveB, GH_ParamAccess.item);//1
            // The default of 0.0 is passed straight to ElevateLoose for both curves.
            pManager.AddNumberParameter(Language.param_l05_name_Num, Language.param_l05_nickname_Num, Language.param_l05_description_Num, GH_ParamAccess.item, 0.0);//2
        }
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // The item shows no check mark; each click flips isSameDir.
            Menu_AppendItem(menu, "Make Curve in same direction", Menu_SameDirClick);
        }

        private void Menu_SameDirClick(object sender, EventArgs e)
        {
            // Flips the setting, then ExpireSolution(true) makes the component solve again right
            // away with the new value.
            isSameDir = !isSameDir;
            ExpireSolution(true);
        }

        /// <summary>
        /// 注册此组件的所有输出参数。
        /// </summary>
        /// <param name="pManager">参数管理器</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter(Language.param_o01_name_Srf, Language.name_GetRampNew, Language.param_o01_name_Srf, GH_ParamAccess.item);
            pManager.AddCurveParameter(Language.param_l01_name_CurveT, Language.param_l01_nickname_CurveT, Language.param_o02_description_Curves, GH_ParamAccess.item);
            pManager.AddCurveParameter(Language.param_l02_name_CurveB, Language.param_l02_nickname_CurveB, Language.param_o03_description_Curves, GH_ParamAccess.item);
        }

        /// <summary>
        /// 核心的解算方法。
        /// </summary>
        /// <param name="DA">数据存取</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve csT = null;//0
            Curve csB = null;//1
            double num = 0.0;//2
            DA.GetData(0, ref csT);
            DA.GetData(1, ref csB);
            DA.GetData(2, ref num);

            // 统一方向
            if (isSameDir && !brileLor.Evaluate.IsDirectonAligned(csT, csB))
            {
                Message = "Curve has Been Reversed";
                // Reverses the bottom curve in place before it is processed, so the B output
                // reflects the reversal.
                csB.Reverse();
            }
            else Message = "";

            // 生成曲线
            var csT_n = brileLor.Modify.ElevateLoose(csT, num);
            // Both curves use the same num, so their knot counts can be compared directly below.
            var csB_n = brileLor.Modify.ElevateLoose(csB, num);

            // Unequal knot counts add a warning and a line to Message, with a newline inserted
            // only when Message already has text. The surface is still built.
            if (csT_n.Knots.Count != csB_n.Knots.Count) {
                if (Message.Length > 0) Message += "\n";
                Message += "T and B Curve Length no same";

                // 长度不等的情况下 发出警告
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Language.warn_CurveLengthNotEquality);
            }

            // 生成曲面
            var srf = NurbsSurface.CreateRuledSurface(csT_n, csB_n);

            // Outputs 1 and 2 are the processed curves the surface was ruled between, not the raw
            // inputs.
            DA.SetData(0, srf);
            DA.SetData(1, csT_n);
            DA.SetData(2, csB_n);
        }

        /// <summary>
        /// 组件图标。
        /// 第一次绘制后，它会被缓存并不会频繁更改。
        /// 如果你设计的是动态图标，使用此<see cref="Bitmap"/>可能会导致问题。
        /// 在这种情况下，你可能需要考虑<see cref="Grasshopper.Kernel.GH_Component.DrawAtributes"/>。
        /// </summary>
        protected override Bitmap Icon
        {
            get { return IconManager.GetRampNew(); }
        }

        /// <summary>
        /// WRite
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public override bool Write(GH_IWriter writer)
        {
            // The key must match the one used in Read. base.Write is called afterwards to store
            // the rest of the component state.
            writer.SetBoolean(Language.wireter_SameDir, isSameDir);
            return base.Write(writer);
        }
        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override bool Read(GH_IReader reader)
        {
            // Restores the toggle saved by Write before base.Read loads the remaining state.
            isSameDir = reader.GetBoolean(Language.wireter_SameDir);
            return base.Read(reader);
        }
        /// <summary>
        /// 获取唯一常数
        /// </summary>
        public override System.Guid ComponentGuid
        {
            get { return new System.Guid("ad30c0cd-8c21-4bed-8be3-565b3403026b"); }
        }

    }
}
