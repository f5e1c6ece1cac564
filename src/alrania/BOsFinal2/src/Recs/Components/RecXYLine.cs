/*
 * Grasshopper component that derives two lines from a rectangle curve: either its two mid-lines or
 * the two edges that meet at corner 0. The curve is converted with ConvertCurve.ToPolyline, and a
 * null result ends the solve with no output. The boolean input picks the mode, and both outputs
 * are set in each branch.
 */
using RenreTor.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor.Recs
{
    public class RecXYLine_16 : GH_Component, ICategoryComponent
    {
		public override System.Guid ComponentGuid
        {
            get
            {
                return new System.Guid(ARCHIVE.XYLineGuid());
            }
        }
        public ushort CategoryIndex { get { return 16; } }
        public RecXYLine_16()
            : base(ARCHIVE.XYLineName(), ARCHIVE.XYLineName(), ARCHIVE.XYLineName(), ARCHIVE.Category(), ARCHIVE.SubCategory())
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ARCHIVE.RecParam(), ARCHIVE.SubCategory(), ARCHIVE.RecParam(), GH_ParamAccess.item);
            // The registered default of true means mid-lines are produced unless the input is set
            // to false; the local false in SolveInstance only applies if reading the input fails.
            pManager.AddBooleanParameter(ARCHIVE.MidLineParam(), ARCHIVE.MidLineNickname(), ARCHIVE.MidLineDescription(), GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter(ARCHIVE.XLineParam(), ARCHIVE.XLineParam(), ARCHIVE.XLineParam(), GH_ParamAccess.item);
            pManager.AddLineParameter(ARCHIVE.YLineParam(), ARCHIVE.YLineParam(), ARCHIVE.YLineParam(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            Curve crv = null;
            DA.GetData(0, ref crv);

            bool opt = false;
            DA.GetData(1, ref opt);

            Polyline pline = ConvertCurve.ToPolyline(crv);
            if (pline == null)
            {
                return;
            }

            if (opt)
            {
                // Each endpoint is the average of two corners. For corners (0,0), (4,0), (4,2),
                // (0,2), xl1 runs from (0,1) to (4,1) and xl2 from (2,0) to (2,2).
                Line xl1 = new Line((pline[0] + pline[3]) * 0.5, (pline[1] + pline[2]) * 0.5);
                Line xl2 = new Line((pline[0] + pline[1]) * 0.5, (pline[3] + pline[2]) * 0.5);
                DA.SetData(0, xl1);
                DA.SetData(1, xl2);
            }
            else
            {
                // Edge mode: both lines start at corner 0, one toward corner 1 and the other
                // toward corner 3, so with the corners above they are (0,0)→(4,0) and (0,0)→(0,2).
                Line l1 = new Line(pline[0], pline[1]);
                Line l2 = new Line(pline[0], pline[3]);
                DA.SetData(0, l1);
                DA.SetData(1, l2);
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.RecXYLineIcon();
            }
        }
    }
}
