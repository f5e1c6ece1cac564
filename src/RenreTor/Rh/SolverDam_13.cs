/*
 * Passes its input data tree to the output only while the Fire boolean is true. When Fire is
 * false, the output gets no data. A context-menu item adds a Boolean Toggle next to the Fire input
 * and wires it in, so the gate can be switched from the canvas.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using RenreTor.Midi;

namespace RenreTor.Rh
{
    public class SolverDam_14 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 14;
        public SolverDam_14()
          : base("[𬱟]Solver", "[𬱟]Solver",
              "Solver",
              ConstMy.MainCategory, ConstMy.Sub14_Rhino)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Fire", "Fire", "Fire", GH_ParamAccess.item, true);
            // The wire into Fire is hidden, so a toggle connected to it shows no wire on the
            // canvas.
            pManager[0].WireDisplay = GH_ParamWireDisplay.hidden;

            pManager.AddGenericParameter("🌲/🌿", "🌲/🌿", "🌲/🌿", GH_ParamAccess.tree);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("🌲/🌿", "🌲/🌿", "🌲/🌿", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // If the tree cannot be read, the Fire value is not even checked and the output stays
            // empty.
            if (DA.GetDataTree(1, out GH_Structure<IGH_Goo> tree))
            {
                var coupler = false;
                DA.GetData(0, ref coupler);
                if (coupler)
                {
                    DA.SetDataTree(0, tree);
                }
            }
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, ConstMy.CreateGhToggle, CreateGhToggle);
        }

        private void CreateGhToggle(object sender, EventArgs e)
        {
            //get the data for positioning
            var width = Attributes.Bounds.Width;
            // Takes the component's left edge as the component pivot X minus its width. For
            // example, pivot X 500 and width 100 give 400.
            var pivotX = (int) Attributes.Pivot.X - (int) width;
            // The vertical shift is a quarter of the component height, so a height of 80 raises
            // the toggle by 20.
            var increase = (int) (Attributes.Bounds.Height / 4);
            if (!(Params.Input[0] is Param_Boolean param)) return;
            // Does nothing if Fire already has a source, so repeated menu clicks do not stack
            // toggles.
            if (param.SourceCount > 0) return;
            //create the toggle
            var tC = new GH_BooleanToggle();
            // Attributes must exist before the toggle's Bounds and Pivot can be read or set below.
            tC.CreateAttributes();
            tC.Name = ConstMy.Fire;
            tC.NickName = ConstMy.Fire;
            tC.Value = true;
            // Puts the toggle's right side at the component's left edge. A toggle 60 wide gives
            // 400 − 60 = 340.
            var x = pivotX - (int) tC.Attributes.Bounds.Width;
            var y = (int) param.Attributes.Pivot.Y - increase;

            tC.Attributes.Pivot = new PointF(x, y);
            tC.Attributes.ExpireLayout();
            // The toggle is added to the document before it is connected as a source, so the new
            // wire links two objects that are both in the document.
            OnPingDocument().AddObject(tC, false);

            param.AddSource(tC);

            //update
            ExpireSolution(true);
        }

        protected override Bitmap Icon => Resource1.SolverDam;

        public override Guid ComponentGuid => new Guid("B450B31B-3A70-4AFF-8363-C59C3ADC6F09");
    }
}
