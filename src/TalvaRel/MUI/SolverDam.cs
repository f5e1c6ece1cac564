/*
 * Acts as a gate in a Grasshopper definition: the data tree on the second input is copied to the
 * output only while the boolean input is true, and otherwise the output stays empty so nothing
 * downstream receives data. A context-menu item can create a boolean toggle set to true, place it
 * to the left of the component and wire it into the boolean input, but only when that input has no
 * source yet.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Windows.Forms;
using System.Drawing; // 确保引用
using Grasshopper.Kernel.Special;

namespace TalvaRel
{
    /// <summary>
    /// SolverDam - Grasshopper组件
    /// 功能：Bool开关模式的数据流截断器
    /// 逻辑：Bool值必须为True才能让数据循环流通
    /// </summary>
    public class SolverDam : GH_Component, ILicenseReminder
    {
        #region constructor
        public SolverDam() : base(LangDict.CompName55,LangDict.CompNickName55,LangDict.CompDescription55, 
            MainCategoryTab.StrName, MainCategoryTab.MUI)
        { }
        #endregion
        #region Register Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Defaults to true, so an unwired gate lets data through.
            pManager.AddBooleanParameter(LangDict.ParamName74, LangDict.ParamName74, LangDict.ParamDescription78, GH_ParamAccess.item,true);
            pManager[0].WireDisplay = GH_ParamWireDisplay.faint;
            
            pManager.AddGenericParameter(LangDict.ParamName74, LangDict.ParamName74,LangDict.ParamDescription81, GH_ParamAccess.tree);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(LangDict.ParamName74, LangDict.ParamName74, LangDict.ParamDescription82, GH_ParamAccess.tree);
        }
        #endregion
        #region Core calculation
        /// <summary>
        /// The tree is read first, and the gate state is read only once a tree was obtained. State
        /// starts false, so a failed boolean read closes the gate rather than opening it.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<IGH_Goo> dataTree;
            if(DA.GetDataTree(1, out dataTree))
            {
                bool state = false;
                DA.GetData(0, ref state);
                if (state)
                {
                    DA.SetDataTree(0, dataTree);
                }
            }
        }
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, LangDict.UIMessage64, connActiveInput);
        }
        private void connActiveInput(object sender,EventArgs e)
        {
            // Places the toggle to the left of the component. With a pivot X of 500 and a width of
            // 120, x is 380, and a toggle 100 wide then gets X 280. With a component height of 80,
            // y is 20, so the toggle sits 20 units above the boolean input's pivot.
            float offwidth = this.Attributes.Bounds.Width;
            int x = (int)this.Attributes.Pivot.X - (int)offwidth;
            int y = (int)(this.Attributes.Bounds.Height / 4);

            // Leaves an already wired input alone, so repeated menu clicks never stack toggles.
            if((this.Params.Input[0] as Grasshopper.Kernel.Parameters.Param_Boolean).SourceCount > 0) return;
            
            GH_BooleanToggle Blen = new GH_BooleanToggle();

            // Attributes must exist before the toggle's bounds are read for its placement.
            Blen.CreateAttributes();
            Blen.Name = LangDict.ParamName74;
            Blen.NickName = LangDict.ParamName74;
            Blen.Value = true;
            int Locx = x - (int)Blen.Attributes.Bounds.Width;
            int Locy = (int)(this.Params.Input[0] as Grasshopper.Kernel.Parameters.Param_Boolean).Attributes.Pivot.Y - y;
            Blen.Attributes.Pivot = new System.Drawing.PointF(Locx, Locy);
            Blen.Attributes.ExpireLayout();
            Grasshopper.Kernel.GH_Document ghDocument = this.OnPingDocument();
            // The toggle is appended to the document and then wired as the boolean input's source.
            // The expired solution then recomputes with the toggle's true value.
            ghDocument.AddObject(Blen, false, int.MaxValue);
            (this.Params.Input[0] as Grasshopper.Kernel.Parameters.Param_Boolean).AddSource(Blen);
            this.ExpireSolution(true);
        }
        #endregion
        #region Icon
        protected override System.Drawing.Bitmap Icon => IconProcess.SolverDam();
        public override Guid ComponentGuid => new Guid(LangDict.CompGuid55);

        #endregion
        #region Expose region
        // 更改在电池中的位置 Categories(primary tabs) and Subcategories(secondary tabs
        public ushort CategoryIndex => 14;
        #endregion
    }
}
