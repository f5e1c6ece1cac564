/*
 * Builds a Grasshopper field from one curve. The curve, a charge, a decay and a division count are
 * read and checked, then copied onto a new CurveChargeField. That field is wrapped as the only
 * element of a GH_Field, which goes to the single output.
 */
using System;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

using Rhino;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Special;
using Rhino.UI;

namespace RenreTor
{
    public class CurveCharge : GH_Component, KeywordComponent
    {
        public CurveCharge() : base(aq.쿾퀏(), aq.쿾퀏(), aq.쿾퀏(), aq.쿾쿫(), aq.쿡쾴()) { }
        public ushort CategoryIndex => 1;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(aq.쿒(), aq.쿾쿔(), aq.쿾퀏(), GH_ParamAccess.item);
            // Charge and decay both default to 2.0 when unconnected, so the initial values of the
            // locals in SolveInstance are kept only if reading fails.
            pManager.AddNumberParameter(aq.쿾쿭(), aq.쿾쿭(), aq.쿾쿭(), GH_ParamAccess.item, 2.0);
            pManager.AddNumberParameter(aq.쿾쾥(), aq.쿾쾥(), aq.쿾쾥(), GH_ParamAccess.item, 2.0);
            pManager.AddIntegerParameter(aq.쿾쿞(), aq.쿾쿞(), aq.쿾쿂(), GH_ParamAccess.item, 0);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter(aq.쿡쾴(), aq.쿾퀂(), aq.쿾퀛(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve c = null;
            double charge = 0;
            double decay = 1;
            int div = 0;
            DA.GetData(0, ref c);
            DA.GetData(1, ref charge);
            DA.GetData(2, ref decay);
            DA.GetData(3, ref div);

            // A missing curve or a negative decay ends the solve with no output, but a decay of
            // zero passes. A negative division count is clamped rather than rejected, so -3
            // becomes 0.
            if (c == null || decay < 0) { return; }
            if (div < 0) { div = 0; }

            var f = new CurveChargeField();
            f.curve = c;
            f.charge = charge;
            f.decay = decay;
            f.SetDivide(div);
            var fx = new GH_Field();
            fx.Elements.Add(f);
            DA.SetData(0, fx);
        }

        protected override System.Drawing.Bitmap Icon => Resource.Field;
        public override Guid ComponentGuid => new Guid(aq.쿾쾪());
    }
}
