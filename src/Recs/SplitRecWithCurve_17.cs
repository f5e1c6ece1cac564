/*
 * Grasshopper component that reads a curve, gets a Polyline from it through 쵂.춌, and, when an
 * optional second curve and a valid plane are supplied, sends the two polylines produced by 쵯.촤 to
 * its two outputs. If 쵂.춌 returns null, the component reports an error and sets no output. If any
 * later check fails, the first polyline passes through on output 0 and output 1 stays empty.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using 촤;

namespace RenreTor.Recs
{
    public class SplitRecWithCurve_17 : GH_Component, 촏
    {
        /// <summary>
        /// Constant value 17 on every call; the other two components here return 18 and 19.
        /// </summary>
        public ushort CategoryIndex => 17;

        public SplitRecWithCurve_17()
          : base(a.ar.쵪쵏(), a.ar.쵪쵁(), a.ar.쵪쵎(), a.ar.촤(), a.ar.촠촑())
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            // Runs each time the component is added to a document; the blank-level message is
            // added only when 촩.nv is true.
            춄.쵫();
            if (촩.nv)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, a.ar.쵱춅());
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(a.ar.쵪쵂(), a.ar.촠촑(), a.ar.쵪쵂(), GH_ParamAccess.item);
            pManager.AddCurveParameter(a.ar.쵪촳(), a.ar.촠쵭(), a.ar.쵪촑(), GH_ParamAccess.item);
            // Because the second curve is optional, leaving it unconnected makes GetData(1) return
            // false, and the component falls back to passing the polyline through.
            pManager[1].Optional = true;
            // The plane defaults to world XY when nothing is connected.
            pManager.AddPlaneParameter(a.ar.쵪쵷(), a.ar.촠춊(), a.ar.쵪촟(), GH_ParamAccess.item, Plane.WorldXY);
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
            }
            else
            {
                Plane pln = Plane.Unset;
                Curve curve2 = null;
                Polyline other;
                Polyline other2;
                // The conditions are evaluated left to right, so 쵯.촤 runs only after both inputs
                // were read and both report IsValid.
                if (DA.GetData(1, ref curve2) && DA.GetData(2, ref pln) && curve2.IsValid && pln.IsValid && 쵯.촤(polyline, curve2, pln, out other, out other2))
                {
                    DA.SetData(0, other);
                    DA.SetData(1, other2);
                }
                else
                {
                    // In this fallback output 1 is never set.
                    DA.SetData(0, polyline);
                }
            }
        }

        protected override Bitmap Icon => 쵣.촠쵪();
        public override Guid ComponentGuid => new Guid(a.ar.쵪쵘());
    }
}
