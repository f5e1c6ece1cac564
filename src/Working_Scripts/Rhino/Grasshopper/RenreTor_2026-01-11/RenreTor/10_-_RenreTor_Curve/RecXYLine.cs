/*
 * Produces two lines from a rectangle, read as corners 0 to 3 of the ordered polyline. When the
 * boolean input is true, the lines are the two midlines, each joining the midpoints of a pair of
 * opposite sides. When it is false, the lines are the two edges that meet at corner 0. A rectangle
 * that is not accepted ends the solve with no output.
 */
using RenreTor.Properties;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;

namespace RenreTor
{
    public class RecXYLine : GH_Component, AbbrevationUtils.I_DevAbbreviator
    {
        public ushort CategoryIndex => 16;

        public RecXYLine() : base(Defs.RecXYLine.Name, Defs.RecXYLine.Name, Defs.RecXYLine.Name, Defs.Tabs.RenreTor, Defs.SubCategories.CurvePoint) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.RecXYLine.input_CRV, Defs.SubCategories.CurvePoint, Defs.RecXYLine.input_CRV, GH_ParamAccess.item);
            // Defaults to true, so the midline mode is used unless the input is set to false.
            pManager.AddBooleanParameter(Defs.RecXYLine.input_Angle, Defs.RecXYLine.input_AngleNickname, Defs.RecXYLine.input_AngleDesc, GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter(Defs.RecXYLine.output_XLine, Defs.RecXYLine.output_XLine, Defs.RecXYLine.output_XLine, GH_ParamAccess.item);
            pManager.AddLineParameter(Defs.RecXYLine.output_YLine, Defs.RecXYLine.output_YLine, Defs.RecXYLine.output_YLine, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get Data
            Curve input_CRV = null;
            DA.GetData(Defs.RecXYLine.input_CRV, ref input_CRV);
            // The local starts as false, but the input's registered default of true is what
            // GetData returns when nothing is wired in.
            Boolean input_Angle = false;
            DA.GetData(Defs.RecXYLine.input_Angle, ref input_Angle);
            Polyline polyLine = SubdivideUtils.GetOrderedRectangle(input_CRV);
            if (polyLine == null)
            {
                return; }

            Line output_XLine = new Line();
            Line output_YLine = new Line();

            if (input_Angle)
            {
                // Each end point is the average of two corners. For corners (0,0), (4,0), (4,2)
                // and (0,2), the X line runs from (0,1) to (4,1) and the Y line from (2,0) to
                // (2,2).
                output_XLine = new Line(0.5 * (polyLine[0] + polyLine[3]), 0.5 * (polyLine[1] + polyLine[2]));
                output_YLine = new Line(0.5 * (polyLine[0] + polyLine[1]), 0.5 * (polyLine[3] + polyLine[2]));

                DA.SetData(0, output_XLine);
                DA.SetData(1, output_YLine);
            }
            else
            {
                // Corner-0 edges: with the same corners, X runs from (0,0) to (4,0) and Y from
                // (0,0) to (0,2).
                output_XLine = new Line(polyLine[0], polyLine[1]);
                output_YLine = new Line(polyLine[0], polyLine[3]);

                DA.SetData(0, output_XLine);
                DA.SetData(1, output_YLine);
            }
        }
        protected override System.Drawing.Bitmap Icon => Resources.RecXYLine;
        public override Guid ComponentGuid => new Guid(Defs.RecXYLine.Guid);
    }
}
