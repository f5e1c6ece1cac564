/*
 * Splits a four-corner rectangle polyline into equal strips, one side at a time. The curve input
 * goes through a cast that returns null for unusable curves, which stops the solve with a warning.
 * Corners 0 to 3 of the result drive a loop that places steps + 1 evenly spaced cross lines
 * between two opposite sides. Each adjacent pair of cross lines is then turned into a closed
 * five-point polyline. The toggle picks which pair of opposite sides the cross lines run between.
 */
using RenreTor.Properties;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using RenreTor.Midi;
using System.Collections.Generic;

////DESCRIPTION
//Subdivide the sides of a rectangular polyline into a number of segments. If polyline is invalid, it will be skipped.
////CHANGELOG
//2025-07-06: 1.0.0.0 - Initial release.

namespace RenreTor
{
    public class RecSubDivideSide : GH_Component, ICategoryIndexed
    {
        /// <summary>
        /// Fixed index exposed through ICategoryIndexed; each component in this document returns a
        /// different value.
        /// </summary>
        public ushort CategoryIndex => 13;

        public RecSubDivideSide() : base(Defs.RecSubDivideSide.Name, Defs.RecSubDivideSide.Nickname, Defs.RecSubDivideSide.Description, Defs.Tabs.RenreTor, Defs.SubCategories.CurvePoint) { }

        /// <summary>
        /// Every time the component is placed, it registers an abbreviation and, if the beta
        /// setting is on, shows a blank-level label on the component.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            AbbrevationUtils.devAbbreviator.AddAbbreviation();

            if (Properties.Settings.Default.EnableBetaComponents2)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Defs.SubCategories.LabelBetaComponents);
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.RecSubDivideSide.input_CRV, Defs.SubCategories.CurvePoint, Defs.RecSubDivideSide.input_CRV, GH_ParamAccess.item);
            // Defaults to 1, which gives just the two outer edges and a single strip.
            pManager.AddIntegerParameter(Defs.RecSubDivideSide.input_steps, Defs.RecSubDivideSide.input_steps, Defs.RecSubDivideSide.input_stepsDesc, GH_ParamAccess.item, 1);
            // True places cross lines between side p1-p4 and side p2-p3; false places them between
            // side p1-p2 and side p4-p3.
            pManager.AddBooleanParameter(Defs.RecSubDivideSide.input_toggle, Defs.RecSubDivideSide.input_toggleNickname, Defs.RecSubDivideSide.input_toggleDesc, GH_ParamAccess.item, true);

        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.RecSubDivideSide.output_dividedLines, Defs.RecSubDivideSide.output_dividedLines, Defs.RecSubDivideSide.output_dividedLines, GH_ParamAccess.list);
            pManager.AddCurveParameter(Defs.RecSubDivideSide.output_dividedRecs, Defs.RecSubDivideSide.output_dividedRecs, Defs.RecSubDivideSide.output_dividedRecs, GH_ParamAccess.list);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get Data
            Curve input_CRV = null;
            DA.GetData(Defs.RecSubDivideSide.input_CRV, ref input_CRV);
            // Returns null when the curve is not accepted; the code below reads four corners from
            // the result, so it needs at least four points.
            Polyline polyLine = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(input_CRV);
            if (polyLine == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Defs.RecSubDivideSide.Warning_invlaidRectangle);
                return;

            }
            int steps = 1;
            DA.GetData(Defs.RecSubDivideSide.input_steps, ref steps);
            // Values below 1 are raised to 1, so the division (double)i / steps never divides by
            // zero and there is always at least one strip.
            if (steps < 1)
                steps = 1;
            bool toggle = true;
            DA.GetData(Defs.RecSubDivideSide.input_toggle, ref toggle);

            //produce subdivisions
            Point3d p1 = polyLine[0];
            Point3d p2 = polyLine[1];
            Point3d p3 = polyLine[2];
            Point3d p4 = polyLine[3];
            List<Line> dividedLines = new List<Line>();
            // Runs steps + 1 times so that both end edges are included. With steps = 2, t takes
            // the values 0, 0.5 and 1, giving three lines and two strips.
            for (int i = 0; i <= steps; i++)
            {
                double t = (double)i / steps;
                Point3d start = Point3d.Origin;
                Point3d end = Point3d.Origin;
                if (toggle)
                {
                    // Point3d.Interpolate changes the local struct in place, so start and end
                    // become points at fraction t along each side.
                    start.Interpolate(p1, p4, t);
                    end.Interpolate(p2, p3, t);
                }
                else
                {
                    start.Interpolate(p1, p2, t);
                    end.Interpolate(p4, p3, t);
                }
                dividedLines.Add(new Line(start, end));
            }

            //produce boxes
            List<Polyline> dividedRecs = new List<Polyline>();
            // Strip i uses line i and line i + 1. It goes From, To, next To, next From and back to
            // From to close the loop without crossing itself.
            for (int i = 0; i < steps; i++)
            {
                dividedRecs.Add(new Polyline(5)
{
                dividedLines[i].From,
                dividedLines[i].To,
                dividedLines[i + 1].To,
                dividedLines[i + 1].From,
                dividedLines[i].From
                });
            }

            // Set Data
            DA.SetDataList(Defs.RecSubDivideSide.output_dividedLines, dividedLines);
            DA.SetDataList(Defs.RecSubDivideSide.output_dividedRecs, dividedRecs);
        }
        protected override System.Drawing.Bitmap Icon => Resources.RecSubDivideSide;
        public override Guid ComponentGuid => new Guid(Defs.RecSubDivideSide.Guid);
    }
}
