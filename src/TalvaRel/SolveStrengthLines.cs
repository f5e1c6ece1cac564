/*
 * Samples the strength of a Grasshopper field on a grid over a rectangle and traces contour lines
 * of that strength at each requested level using marching squares. SampleField yields row-major
 * arrays of grid points and vector lengths, and BuildCells turns the grid size into four-corner
 * index sets. ContourLines runs ContourCell on every cell for one level and turns each segment
 * into its own line curve. SolveInstance loops over the levels, in parallel chunks when allowed,
 * and gives each level that produced curves its own branch. A context menu toggles parallel work
 * and in-plane projection, and only the projection choice is saved with the document.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using EvmeTor;

namespace TalvaRel
{
    /// <summary>
    /// Draws contour lines of a field's strength over a rectangle.
    /// </summary>
    public class SolveStrengthLines : GH_Component, ICategorizedComponent
    {
        public SolveStrengthLines() : base(Strings.StrengthLinesName(), Strings.StrengthLinesNickname(), Strings.StrengthLinesDescription(), Strings.StrengthLinesCategory(), Strings.FieldLabel()) {}

        public ushort CategoryIndex => 1;
		/// <summary>
		/// Indices into the sampled point and magnitude arrays for one grid cell. PointA and PointB
		/// lie on row j-1, PointC and PointD on row j, and B and D sit one column to the right of A
		/// and C.
		/// </summary>
		private struct Lines
		{
			public int PointA, PointB, PointC, PointD;

            public override string ToString() => string.Format(Strings.CellFormat(), PointA, PointB, PointC, PointD);
        }
        /// <summary>
        /// When true, each sampled vector is projected onto the rectangle's plane before its length
        /// is taken, so only its in-plane part counts as strength.
        /// </summary>
        private bool projectToPlane = true;
        /// <summary>
        /// Set from the context menu. It switches the sampling in SampleField and, when there are
        /// more than seven levels, the contouring in SolveInstance.
        /// </summary>
        private bool runParallel = true;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddRectangleParameter(Strings.RectangleLabel(), Strings.RectangleLabel(), Strings.RectangleDescription(), GH_ParamAccess.item);
            pManager.AddIntegerParameter(Strings.ResolutionLabel(), Strings.ResolutionLabel(), Strings.ResolutionDescription(), GH_ParamAccess.item, 100);
            pManager.AddFieldParameter(Strings.FieldLabel(), Strings.FieldLabel(), Strings.FieldLabel(), GH_ParamAccess.item);
            pManager.AddNumberParameter(Strings.LevelsLabel(), Strings.LevelsLabel(), Strings.LevelsDescription(), GH_ParamAccess.list);
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddCurveParameter(Strings.CurvesLabel(), Strings.CurvesLabel(), Strings.CurvesDescription(), GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Message = Strings.IdleMessage();
            Rectangle3d rectangle = new Rectangle3d();
            int resolution = 100;
            GH_Field field = null;
            List<double> levels = new List<double>();
            DA.GetData(0, ref rectangle);
            DA.GetData(1, ref resolution);
            DA.GetData(2, ref field);
            DA.GetDataList(3, levels);
            // Inputs that fail to read keep their defaults. An invalid rectangle, fewer than two
            // subdivisions, or a missing or empty field ends the solve with no output, while an
            // empty level list just yields an empty tree.
            if (!rectangle.IsValid || resolution < 2 || field == null || field.Elements.Count == 0) return;
            Point3d[] points;
            double[] magnitudes;
            int columns;
            int rows;
            SampleField(field, rectangle, resolution, out points, out magnitudes, out columns, out rows);
            double maximum = magnitudes.Max();
            string maximumText = string.Format(Strings.ForceFormat(), maximum);
            // The maximum is scaled for display: 2,500,000 shows as 2.5 with the mega format and
            // 4,200 as 4.2 with the kilo format, while smaller values print unscaled.
            if (maximum > 1000000.0) maximumText = string.Format(Strings.MegaForceFormat(), maximum / 1000000.0);
            else if (maximum > 1000) maximumText = string.Format(Strings.KiloForceFormat(), maximum / 1000.0);
            Message = string.Format(Strings.RangeMessageFormat(), magnitudes.Min(), maximumText, magnitudes.Average());
            Lines[] cells = BuildCells(columns, rows);
            DataTree<Curve> result = new DataTree<Curve>();
            // Parallel contouring needs at least eight levels, so that the chunk size computed
            // below is at least one.
            bool useParallel = runParallel && levels.Count > 7;
            if (useParallel) {
                Message += Strings.ParallelSuffix();
                ConcurrentDictionary<int, Curve[]> curvesByLevel = new ConcurrentDictionary<int, Curve[]>();
                // Levels are split into consecutive ranges of levels.Count / 8. Example: 17 levels
                // give a chunk size of 2 and ranges [0,2) through [14,16), plus a clamped last
                // range [16,17), nine ranges in all.
                var chunkSize = levels.Count / 8;
                var ranges = new List<int[]>();
                for (var i = 0; chunkSize * i < levels.Count; i++) {
                    var end = chunkSize * (i + 1);
                    if (end > levels.Count) end = levels.Count;
                    ranges.Add(new[] { chunkSize * i, end });
                }
                Parallel.ForEach(ranges, isoList => {
                    for (var p = isoList[0]; p < isoList[1]; p++) {
                        var t = levels[p];
                        var cires = ContourLines(t, magnitudes, points, cells);
                        // Each worker writes only the keys of its own range, and a level that
                        // yields no segments gets no entry.
                        if (cires.Length != 0) curvesByLevel[p] = cires;
                    }
                });
                var q = 0;
                // Sorting by level index restores input order, and paths are numbered
                // consecutively over the levels that produced curves, matching the sequential
                // branch. Example: if level 1 of levels 0 to 2 is empty, level 2 lands on path 1.
                foreach (var kvp in curvesByLevel.OrderBy(k => k.Key)) result.AddRange(kvp.Value, new GH_Path(q++));
            }
            else {
                var p = 0;
                foreach (var t in levels) {
                    var cires = ContourLines(t, magnitudes, points, cells);
                    // Paths count only levels that yielded curves, so a branch index is not the
                    // level's position in the input list.
                    if (cires.Length != 0) result.AddRange(cires, new GH_Path(p++));
                }
            }
            DA.SetDataTree(0, result);
        }
        /// <summary>
        /// Flipping the flag expires the solution so the output is recomputed in the new mode.
        /// </summary>
        private void ToggleParallel(object sender, System.EventArgs e) { runParallel = !runParallel; ExpireSolution(true); }
        /// <summary>
        /// Both items show their flag as a check mark, and the projection item's text also changes
        /// with its flag.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu) {
            GH_DocumentObject.Menu_AppendItem(menu, Strings.ParallelMenuText(), ToggleParallel, true, runParallel);
            GH_DocumentObject.Menu_AppendItem(menu, projectToPlane ? Strings.ProjectedMenuText() : Strings.UnprojectedMenuText(), ToggleProjection, true, projectToPlane);
        }
        /// <summary>
        /// For one level, every cell is contoured on values shifted by that level, so the contour
        /// lies where the shifted value crosses zero. Corners C, D, B, A are passed as pA, pB, pC,
        /// pD, so each argument and the next, and the last with the first, share a cell edge.
        /// Segments come back as separate line curves and are not joined.
        /// </summary>
        private Curve[] ContourLines(double level, double[] magnitudes, Point3d[] points, Lines[] cells) {
            var f = new List<Line>();
            foreach (var lines in cells) {
                var uA = magnitudes[lines.PointC] - level;
                var uB = magnitudes[lines.PointD] - level;
                var uC = magnitudes[lines.PointB] - level;
                var uD = magnitudes[lines.PointA] - level;
                var pA = points[lines.PointC];
                var pB = points[lines.PointD];
                var pC = points[lines.PointB];
                var pD = points[lines.PointA];
                var lines1 = ContourCell(uA, uB, uC, uD, pA, pB, pC, pD, out var tag);
                if (lines1 != null) f.AddRange(lines1);
            }
            Curve[] curves = f.Select(c1 => new LineCurve(c1)).ToArray();
            return curves;
        }
        /// <summary>
        /// Marching squares on one cell whose corner values b, c, d, e belong to pA, pB, pC, pD.
        /// Each corner above zero sets one hex digit of tag (b 0x1000, c 0x100, d 0x10, e 0x1), so
        /// only c and e positive gives 257 (0x0101). Every one of the sixteen sign patterns has a
        /// case, and a value of exactly zero counts as not above.
        /// </summary>
        private Line[] ContourCell(double b, double c, double d, double e, Point3d pA, Point3d pB, Point3d pC, Point3d pD, out int tag)
        {
            tag = (b > 0 ? 4096 : 0) + (c > 0 ? 256 : 0) + (d > 0 ? 16 : 0) + (e > 0 ? 1 : 0);
            switch (tag)
            {
                // All four corners are above the level, so the contour does not cross this cell.
                case 4369: return null;
                // No corner is above the level. A segment is drawn only when exactly two corners
                // sit exactly on it, along their shared edge or diagonal. For example, tag2 4352
                // (0x1100) means b and c are zero and yields edge pA–pB, while any other count of
                // zero corners yields nothing.
                case 0:
                    var tag2 = (b == 0 ? 4096 : 0) + (c == 0 ? 256 : 0) + (d == 0 ? 16 : 0) + (e == 0 ? 1 : 0);
                    switch (tag2)
                    {
                        case 257: return new[] { new Line(pB, pD) };
                        case 4112: return new[] { new Line(pA, pC) };
                        case 4352: return new[] { new Line(pA, pB) };
                        case 272: return new[] { new Line(pB, pC) };
                        case 17: return new[] { new Line(pC, pD) };
                        case 4097: return new[] { new Line(pA, pD) };
                        default: return null;
                    }
                // Three corners are above and only pC is at or below, so the segment cuts the two
                // edges meeting at pC. The next three cases do the same for pB, pA and pD.
                case 4353:
                    var pAB = Interpolate(pC, pB, d, c, 0);
                    var pAD = Interpolate(pC, pD, d, e, 0);
                    return new[] { new Line(pAB, pAD) };
                case 4113:
                    var pBA = Interpolate(pB, pA, c, b, 0);
                    var pBC = Interpolate(pB, pC, c, d, 0);
                    return new[] { new Line(pBA, pBC) };
                case 273:
                    var pCB = Interpolate(pA, pB, b, c, 0);
                    var pCD = Interpolate(pA, pD, b, e, 0);
                    return new[] { new Line(pCB, pCD) };
                case 4368:
                    var pDA = Interpolate(pD, pA, e, b, 0);
                    var pDC = Interpolate(pD, pC, e, d, 0);
                    return new[] { new Line(pDA, pDC) };
                // Saddle with pB and pD above and pA and pC not, resolved as two segments that
                // each cut off one positive corner. The cell centre is not consulted.
                case 257:
                    var pBAb = Interpolate(pB, pA, c, b, 0);
                    var pBCb = Interpolate(pB, pC, c, d, 0);
                    var pDAb = Interpolate(pD, pA, e, b, 0);
                    var pDCb = Interpolate(pD, pC, e, d, 0);
                    return new[] { new Line(pBAb, pBCb), new Line(pDAb, pDCb) };
                // The opposite saddle, with pA and pC above, where each positive corner is cut off
                // by its own segment.
                case 4112:
                    var pABc = Interpolate(pA, pB, b, c, 0);
                    var pADc = Interpolate(pA, pD, b, e, 0);
                    var pCBc = Interpolate(pC, pB, d, c, 0);
                    var pCDc = Interpolate(pC, pD, d, e, 0);
                    return new[] { new Line(pABc, pADc), new Line(pCBc, pCDc) };
                // Two neighbouring corners are above (pB and pC, or pA and pD), so one line runs
                // from edge pA–pB to edge pD–pC.
                case 272:
                case 4097:
                    var pABd = Interpolate(pA, pB, b, c, 0);
                    var pDCd = Interpolate(pD, pC, e, d, 0);
                    return new[] { new Line(pABd, pDCd) };
                // The other neighbouring pairs (pC and pD, or pA and pB), where the line joins
                // edge pA–pD to edge pB–pC.
                case 17:
                case 4352:
                    var pADd = Interpolate(pA, pD, b, e, 0);
                    var pBCd = Interpolate(pB, pC, c, d, 0);
                    return new[] { new Line(pADd, pBCd) };
                // Exactly one corner is above the level, pB here and then pA, pC and pD. The
                // segment cuts the two edges that meet at it.
                case 256:
                    var pBAd = Interpolate(pB, pA, c, b, 0);
                    var pBCe = Interpolate(pB, pC, c, d, 0);
                    return new[] { new Line(pBAd, pBCe) };
                case 4096:
                    var pADe = Interpolate(pA, pD, b, e, 0);
                    var pABe = Interpolate(pA, pB, b, c, 0);
                    return new[] { new Line(pADe, pABe) };
                case 16:
                    var pCBe = Interpolate(pC, pB, d, c, 0);
                    var pCDe = Interpolate(pC, pD, d, e, 0);
                    return new[] { new Line(pCBe, pCDe) };
                case 1:
                    var pDAe = Interpolate(pD, pA, e, b, 0);
                    var pDCf = Interpolate(pD, pC, e, d, 0);
                    return new[] { new Line(pDAe, pDCf) };
                default: return null;
            }
        }
        /// <summary>
        /// Linear interpolation from point b toward c at the fraction (t - d) / (e - d). Callers
        /// pass t = 0 with shifted values, so d = -1 and e = 3 put the point a quarter of the way
        /// from b. Every call in ContourCell pairs a corner above zero with one at or below, so e -
        /// d is never zero there.
        /// </summary>
        private Point3d Interpolate(Point3d b, Point3d c, double d, double e, double t)
        {
            var pt = b + (c - b) * (t - d) / (e - d);
            return pt;
        }
        /// <summary>
        /// Projection changes the sampled magnitudes, so the solution is expired to resample.
        /// </summary>
        private void ToggleProjection(object sender, System.EventArgs e) { projectToPlane = !projectToPlane; ExpireSolution(true); }
        /// <summary>
        /// If the stored flag is absent, projectToPlane keeps its current value, which defaults to
        /// true.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { var bool1 = false; if (reader.TryGetBoolean(Strings.ProjectionKey(), ref bool1)) projectToPlane = bool1; return base.Read(reader); }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { writer.SetBoolean(Strings.ProjectionKey(), projectToPlane); return base.Write(writer); }
        /// <summary>
        /// dx is the longer side divided by resolution, and each side gets floor(side / dx) steps.
        /// Example: a 200 by 50 rectangle at resolution 100 gives dx 2, 100 columns and 25 rows, so
        /// a grid of 101 by 26 points.
        /// </summary>
        private void SampleField(GH_Field field, Rectangle3d rectangle, int resolution, out Point3d[] points, out double[] magnitudes, out int columns, out int rows) {
            // Makes width and height non-negative before they are divided below.
            rectangle.MakeIncreasing();
            var dx = System.Math.Max(rectangle.Width / resolution, rectangle.Height / resolution);
            var ni = (int)(rectangle.Width / dx);
            columns = ni;
            var nj = (int)(rectangle.Height / dx);
            rows = nj;
            Transform projection;
            if (projectToPlane) projection = Transform.PlanarProjection(rectangle.Plane);
            else projection = Transform.Identity;
            if (runParallel) {
                var tens = new ConcurrentDictionary<int, List<Point3d>>();
                var tmags = new ConcurrentDictionary<int, List<double>>();
                var opts = new ParallelOptions { MaxDegreeOfParallelism = 16 };
                // Each row j is sampled into its own lists, with up to 16 rows at once. Rows are
                // then joined in j order, so both arrays keep the sequential branch's row-major
                // layout, index j * (columns + 1) + i.
                Parallel.ForEach(Enumerable.Range(0, nj + 1), opts, j => {
                    var ltens = new List<Point3d>();
                    var ltmag = new List<double>();
                    for (int i = 0; i <= ni; i++) {
                        var pt = rectangle.PointAt(i / (double)ni, j / (double)nj);
                        ltens.Add(pt);
                        var ltor = field.TensorAt(pt);
                        if (projectToPlane) ltor.Transform(projection);
                        ltmag.Add(ltor.Length);
                    }
                    tens[j] = ltens;
                    tmags[j] = ltmag;
                });
                var ptl = new List<Point3d>();
                var mtl = new List<double>();
                for (var j = 0; j <= nj; j++) {
                    ptl.AddRange(tens[j]);
                    mtl.AddRange(tmags[j]);
                }
                points = ptl.ToArray();
                magnitudes = mtl.ToArray();
            }
            else {
                var ptl = new List<Point3d>();
                var mtl = new List<double>();
                for (var j = 0; j <= nj; j++) for (var i = 0; i <= ni; i++) {
                        var pt = rectangle.PointAt(i / (double)ni, j / (double)nj);
                        ptl.Add(pt);
                        var ltor = field.TensorAt(pt);
                        if (projectToPlane) ltor.Transform(projection);
                        mtl.Add(ltor.Length);
                    }
                points = ptl.ToArray();
                magnitudes = mtl.ToArray();
            }
        }
        /// <summary>
        /// Builds columns × rows cells over the row-major grid with row stride s = a + 1. Example:
        /// with a = 2, the first cell uses indices 0 and 1 on row 0 and indices 3 and 4 on row 1.
        /// </summary>
        private Lines[] BuildCells(int a, int b) {
            var n = new List<Lines>();
            var s = a + 1;
            for (var j = 1; j <= b; j++) for (var i = 1; i <= a; i++) {
                    var bottomLeft = ((j-1) * s) + (i - 1);
                    var bottomRight = ((j - 1) * s) + i;
                    var topLeft = (j * s) + (i - 1);
                    var topRight = (j * s) + i;
                    var ln = new Lines {PointA = bottomLeft, PointB = bottomRight, PointC = topLeft, PointD = topRight};
                    n.Add(ln);
                }
            return n.ToArray();
        }

        protected override Bitmap Icon => Icons.StrengthLines();
        public override Guid ComponentGuid => new Guid(Strings.StrengthLinesGuid());
	}
}
