/*
 * Makes a ruled surface between two curves, first reversing the second one when the shown helper
 * reports that the pair does not match and auto-flip is on. Both curves are then rebuilt by
 * another helper using the number input before the surface is made. A warning appears when the
 * rebuilt curves have different knot counts. Auto-flip is a context-menu toggle saved with the
 * document.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor.Archi
{
    public class GetRampNew_10 : GH_Component, 촤.촏
    {
        public ushort CategoryIndex => 10;
        /// <summary>
        /// Starts on; flipped by the menu item, and written and read under the same key so it
        /// survives saving and reopening.
        /// </summary>
        private bool autoFlip = true;
        public GetRampNew_10()
          : base(global::a.ar.쵐촏(), global::a.ar.쵐촏(), global::a.ar.쵐촧(), global::a.ar.촤(), global::a.ar.촠촮())
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            global::촤.춄.쵫();
            if (global::촤.촩.nv)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, global::a.ar.쵱춅());

        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(global::a.ar.쵪쵲(), global::a.ar.쵐춄(), global::a.ar.쵐촩(), GH_ParamAccess.item);
            pManager.AddCurveParameter(global::a.ar.쵪총(), global::a.ar.쵐쵆(), global::a.ar.쵐쵄(), GH_ParamAccess.item);
            pManager.AddNumberParameter(global::a.ar.쵐촵(), global::a.ar.쵕쵷(), global::a.ar.쵐쵤(), GH_ParamAccess.item, 0.0);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem((ToolStrip)menu, global::a.ar.쵐쵯(), new EventHandler(ToggleAutoFlip));
        }

        /// <summary>
        /// ExpireSolution(true) recomputes at once so the new setting takes effect immediately.
        /// </summary>
        private void ToggleAutoFlip(object sender, EventArgs e) { autoFlip = !autoFlip; ExpireSolution(true); }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter(global::a.ar.쵐촴(), global::a.ar.쵐촏(), global::a.ar.쵐촴(), GH_ParamAccess.item);
            pManager.AddCurveParameter(global::a.ar.쵪쵲(), global::a.ar.쵐춄(), global::a.ar.쵐춍(), GH_ParamAccess.item);
            pManager.AddCurveParameter(global::a.ar.쵪총(), global::a.ar.쵐쵆(), global::a.ar.쵐쵲(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve c = (Curve)null;
            Curve d = (Curve)null;
            double num = 0.0;
            DA.GetData<Curve>(0, ref c);
            DA.GetData<Curve>(1, ref d);
            DA.GetData<double>(2, ref num);
            // d is reversed in place, so the reversed curve is the one that gets rebuilt and
            // output.
            if (autoFlip && !global::촤.쵆.촤(c, d))
            {
                Message = global::a.ar.쵐쵢();
                d.Reverse();
            }
            else
                Message = global::a.ar.촞();
            NurbsCurve c1 = global::촤.쵄.촤(c, num);
            NurbsCurve d1 = global::촤.쵄.촤(d, num);
            // When the knot counts differ the surface is still made; only a warning is added, and
            // the message gains a separator before the extra note when it already has text.
            if (c1.Knots.Count != d1.Knots.Count)
            {
                if (Message.Length > 0)
                    Message += global::a.ar.쵉쵯();
                Message += global::a.ar.쵐쵀();
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, global::a.ar.쵐쵾());
            }
            Surface surface = NurbsSurface.CreateRuledSurface((Curve)c1, (Curve)d1);
            DA.SetData(0, (object)surface);
            DA.SetData(1, (object)c1);
            DA.SetData(2, (object)d1);
        }

        protected override Bitmap Icon => global::촤.쵣.춈();

        /// <summary>
        /// Stores the flip setting alongside the base component data.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean(global::a.ar.쵐쵍(), autoFlip);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            autoFlip = reader.GetBoolean(global::a.ar.쵐쵍());
            return base.Read(reader);
        }

        public override Guid ComponentGuid => new Guid(global::a.ar.쵐총());
    }
}
