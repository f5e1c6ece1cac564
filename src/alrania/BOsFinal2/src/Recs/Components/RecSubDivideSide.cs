/*
 * Grasshopper component that slices a rectangle into equal strips along one direction, outputting
 * the dividing lines and the strip cells. SolveInstance converts the curve with
 * ConvertCurve.ToPolyline and reports an error if that fails. It clamps the count to at least 1,
 * then interpolates matching points along two opposite sides to build subDiv + 1 lines. Each pair
 * of neighbouring lines becomes one closed cell. AddedToDocument runs HandlerAssembly.Initialize
 * on placement and may attach a notice.
 */
using RenreTor.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor.Recs
{
    public class RecSubDivideSide_13 : GH_Component, ICategoryComponent
    {
		public override System.Guid ComponentGuid
        {
            get
            {
                return new System.Guid(ARCHIVE.SubDivideSideGuid());
            }
        }
        public ushort CategoryIndex { get { return 13; } }
        public RecSubDivideSide_13()
            : base(ARCHIVE.SubDivideSideName(), ARCHIVE.SubDivideSideNickname(), ARCHIVE.SubDivideSideDescription(), ARCHIVE.Category(), ARCHIVE.SubCategory())
        {
        }

        /// <summary>
        /// Called when the component is placed; after HandlerAssembly.Initialize,
        /// ARCHIVE.NoticeMessage is added as a runtime message only if EncryptionManager.nv is
        /// true.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            HandlerAssembly.Initialize();
            if (EncryptionManager.nv)
            {
                AddRuntimeMessage((GH_RuntimeMessageLevel)255, ARCHIVE.NoticeMessage());
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ARCHIVE.RecCurveParam(), ARCHIVE.SubCategory(), ARCHIVE.RecCurveParam(), GH_ParamAccess.item);
            pManager.AddIntegerParameter(ARCHIVE.CountParam(), ARCHIVE.CountParam(), ARCHIVE.CountDescription(), GH_ParamAccess.item, 1);
            pManager.AddBooleanParameter(ARCHIVE.DirectionParam(), ARCHIVE.DirectionNickname(), ARCHIVE.DirectionDescription(), GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ARCHIVE.LinesParam(), ARCHIVE.LinesParam(), ARCHIVE.LinesParam(), GH_ParamAccess.list);
            pManager.AddCurveParameter(ARCHIVE.CellsParam(), ARCHIVE.CellsParam(), ARCHIVE.CellsParam(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);
            Polyline pline = ConvertCurve.ToPolyline(crv);

            // Unlike the plain return used elsewhere, a failed conversion here also shows an error
            // on the component.
            if (pline == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ARCHIVE.InvalidRecWarning());
                return;
            }

            int subDiv = 1;

            DA.GetData(1, ref subDiv);
            // A count of 0 or below becomes 1, which keeps the division by subDiv below from
            // dividing by zero and yields at least one cell.
            if (subDiv < 1)
            {
                subDiv = 1;
            }

            bool opt = true;

            DA.GetData(2, ref opt);

            // Only the first four points are read as corners, so lines and cells depend on corners
            // 0 to 3 and their order.
            Point3d t0 = pline[0];
            Point3d t1 = pline[1];
            Point3d t2 = pline[2];
            Point3d t3 = pline[3];

            List<Line> lines = new List<Line>();

            // The loop is inclusive, so it makes subDiv + 1 lines; the first (v = 0) and last (v =
            // 1) lie on the rectangle's own sides.
            for (int i = 0; i <= subDiv; i++)
            {
                // Cast to double before dividing; integer division would make v 0 for every i
                // below subDiv. For subDiv = 4, v takes 0, 0.25, 0.5, 0.75 and 1.
                double v = (double)i / (double)subDiv;
                Point3d a = Point3d.Origin;
                Point3d b = Point3d.Origin;

                // With opt true, each line runs from side 0→3 across to side 1→2; with opt false,
                // from side 0→1 across to side 3→2. For opt true, v = 0 gives t0→t1 and v = 1
                // gives t3→t2.
                if (opt)
                {
                    // Point3d.Interpolate sets the point itself to the position a fraction v of
                    // the way from the first point to the second, so a and b are overwritten in
                    // place.
                    a.Interpolate(t0, t3, v);
                    b.Interpolate(t1, t2, v);
                }
                else
                {
                    a.Interpolate(t0, t1, v);
                    b.Interpolate(t3, t2, v);
                }

                lines.Add(new Line(a, b));
            }

            List<Polyline> polylines = new List<Polyline>();

            // One cell for each gap between neighbouring lines, so subDiv cells; lines[i + 1]
            // stays in range because there are subDiv + 1 lines.
            for (int i = 0; i < subDiv; i++)
            {
                // Five points with the first repeated at the end make each cell closed. For subDiv
                // = 2 and opt true, the cells are t0,t1,mid(t1,t2),mid(t0,t3) and
                // mid(t0,t3),mid(t1,t2),t2,t3.
                polylines.Add(
                    new Polyline(5)
                    {
                        lines[i].From,
                        lines[i].To,
                        lines[i + 1].To,
                        lines[i + 1].From,
                        lines[i].From
                    });
            }

            DA.SetDataList(0, lines);
            DA.SetDataList(1, polylines);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.SubDivideSideIcon();
            }
        }
    }
}
