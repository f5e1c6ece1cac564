/*
 * Casts a curve to a four-corner rectangular polyline and outputs one of two pairs of lines. The
 * first pair is the two center lines joining the midpoints of opposite edges. The second is the
 * two edges that meet at corner 0. Nothing is output when the cast gives null.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;
using Rhino.Collections;
using Rhino.Geometry;
using RenreTor.Midi;
using CurveCrafterHopPlugin;

namespace TalvaRel {
    public class RecXYLine : GH_Component, ICategoryIndexed {
        public ushort CategoryIndex => 16;
        public RecXYLine() : base(Language.RecXYLine, Language.RecXYLine, Language.RecXYLine, Language.Category_General, Language.Subcategory_Line) {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddCurveParameter(Language.Curve, Language.Subcategory_Line, Language.Curve, GH_ParamAccess.item);
            pManager.AddBooleanParameter(Language.XLine, Language.X, Language.XLineDescription, GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddLineParameter(Language.FirstLine, Language.FirstLine, Language.FirstLine, GH_ParamAccess.item);
            pManager.AddLineParameter(Language.SecondLine, Language.SecondLine, Language.SecondLine, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Curve curve = null;
            DA.GetData(0, ref curve);
            bool isXLine = false;
            // The input defaults to true, so the center lines are produced when nothing is
            // connected.
            DA.GetData(1, ref isXLine);
            Polyline polyline = brasaRo.Cast.TryCastCurveToPolyRec(curve);
            if (polyline == null) return;
            // For example, corners (0,0), (4,0), (4,2), (0,2) give the center lines (0,1)–(4,1)
            // and (2,0)–(2,2). The edges are (0,0)–(4,0) and (0,0)–(0,2).
            if (isXLine) {
                var xLine = new Line(0.5 * (polyline[0] + polyline[3]), 0.5 * (polyline[1] + polyline[2]));
                var yLine = new Line(0.5 * (polyline[0] + polyline[1]), 0.5 * (polyline[3] + polyline[2]));
                DA.SetData(0, xLine);
                DA.SetData(1, yLine);
                return;
            }
            var firstLine = new Line(polyline[0], polyline[1]);
            var secondLine = new Line(polyline[0], polyline[3]);
            DA.SetData(0, firstLine);
            DA.SetData(1, secondLine);
        }

        protected override Bitmap Icon => Resources_Developer.T31_RecXYLine;
        public override Guid ComponentGuid => new Guid(Language.RecXYLineGUID);
    }
}
