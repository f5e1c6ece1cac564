/*
 * Same polyline pipeline as the curve-splitting component, but the cutting input is an optional
 * plane. When 쵯.촤 succeeds, output 0 gets its first polyline and output 1 its second. Otherwise
 * the original polyline goes to output 0 alone.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using 촤;

namespace RenreTor.Recs
{
    public class SplitRecWithPlane_18 : GH_Component, 촏
    {
        public ushort CategoryIndex => 18;
        public SplitRecWithPlane_18()
          : base(a.ar.쵪촾(), a.ar.쵪쵁(), a.ar.쵪춁(), a.ar.촤(), a.ar.촠촑())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(a.ar.쵪쵂(), a.ar.촠촑(), a.ar.쵪쵂(), GH_ParamAccess.item);
            pManager.AddPlaneParameter(a.ar.쵪쵺(), a.ar.촠춊(), a.ar.쵪쵼(), GH_ParamAccess.item);
            // There is no default plane here, so an unconnected input makes GetData(1) return
            // false, pln stays Unset, and the split is skipped.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(a.ar.쵪촶(), a.ar.쵪촶(), a.ar.쵪촶(), GH_ParamAccess.item);
            pManager.AddCurveParameter(a.ar.쵪촘(), a.ar.쵪촘(), a.ar.쵪촘(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            DA.GetData(0, ref curve);
            Polyline polyline = 쵂.춌(curve);
            if (polyline == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, a.ar.쵪쵩());
                // This early return leaves both outputs empty.
                return;
            }
            Plane pln = Plane.Unset;
            if (DA.GetData(1, ref pln) && pln.IsValid && 쵯.촤(polyline, pln, out Polyline rectangle, out Polyline other))
            {
                // Overwriting polyline lets the single SetData below serve both the split case and
                // the pass-through case.
                polyline = rectangle;
                DA.SetData(1, other);
            }
            DA.SetData(0, polyline);
        }
        protected override Bitmap Icon => 쵣.촠촞();
        public override Guid ComponentGuid => new Guid(a.ar.쵪춆());
    }
}
