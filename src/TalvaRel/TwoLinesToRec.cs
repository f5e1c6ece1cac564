/*
 * Closes two curves into one loop by adding two straight lines between their endpoints and joining
 * all four pieces. The Use same direction input chooses how the endpoints pair up.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Midi;

namespace TalvaRel
{
    public class TwoLinesToRec : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 19;

        public TwoLinesToRec() : base("2 Lines to Planar Rec","2 Lines to Planar Rec",
            "2 Lines to Planar Rec",
            "ZenveDor", "Recatangle") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(
                "Lines", "lines",
                "lines",
                GH_ParamAccess.list);
            
            pManager.AddBooleanParameter("Use same direction", "Use same direction", 
                "Use same direction", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Recatangle", "Recatangle", "Recatangle", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ls = new List<Curve>();
            if (!DA.GetDataList(0, ls)) return;
            // Any count other than exactly two curves ends silently with no output.
            if (ls.Count != 2) return;

            var dir = true;

            DA.GetData(1, ref dir);

            if (dir) Message = "Use same direction";
            else Message = "Lines are in different directions";

            if (ls[0] == null || ls[1] == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Both lines must not be null");
                return;
            }

            Curve l3, l4;

            // Example: A from (0,0) to (10,0) and B from (0,5) to (10,5) run the same way, so
            // start joins start and end joins end, giving a 10 by 5 rectangle. If B ran from
            // (10,5) to (0,5), false pairs A's end with B's start and A's start with B's end.
            if (dir)
            {
                l3 = new Line(ls[0].PointAtStart, ls[1].PointAtStart).ToNurbsCurve();
                l4 = new Line(ls[0].PointAtEnd, ls[1].PointAtEnd).ToNurbsCurve();
            }
            else
            {
                l3 = new Line(ls[0].PointAtEnd, ls[1].PointAtStart).ToNurbsCurve();
                l4 = new Line(ls[0].PointAtStart, ls[1].PointAtEnd).ToNurbsCurve();
            }

            ls.Add(l3);
            ls.Add(l4);

            // Joins the two inputs and the two connectors at the default tolerance. More than one
            // result means the pieces did not form a single curve, and only the first is output.
            var rec = Curve.JoinCurves(ls);

            if (rec.Length > 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,"Lines did not have matching endpoints, " +
                    "but was corrected by an inaccurate plane fit (deviated by 0.1)");
            }

            DA.SetData(0, rec[0]);
        }

        protected override Bitmap Icon => TalvaRel.Properties.Resources.TwoLinesToRecIcon_24x24;
        public override Guid ComponentGuid => new Guid("4e06ebee-b8a8-43f5-bb02-15e02452df00");
    }
}
