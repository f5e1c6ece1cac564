/*
 * Samples a field over a rectangle and draws contour lines of the sampled magnitude at each
 * requested level. Solve evaluates the field at (columns+1)×(rows+1) points, stored row by row,
 * and keeps each vector's length, optionally after projecting it into the rectangle's plane.
 * getContourTriangles turns that layout into one four-index cell per grid square. For each level,
 * solveLines runs Contour, a marching-squares case table, on every cell. The flags
 * useMultitreading and updateOnModelSpace are toggled from the context menu, and each toggle
 * re-solves. Only updateOnModelSpace is saved with the document.
 */
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using RenreTor.Midi;

namespace RenreTor
{
    public class SolveStrengthLines : GH_Component, ICategoryIndexed
    {
        // Variables
        bool updateOnModelSpace = true;
        /// <summary>
        /// Switches the grid sampling to parallel and, for eight or more levels, the contouring as
        /// well. It is not saved, so each new instance starts with it on.
        /// </summary>
        bool useMultitreading = true;

        /// <summary>
        /// Initializes a new instance of the SolveStrengthLines class.
        /// </summary>
        public SolveStrengthLines()
          : base("SolveStrengthLines", "SolveSL", a.ar.촠(), a.ar.촤(), RenreTorInfo.SubcategoryPost)
        {
            
        }

        public ushort CategoryIndex { get => 2; }



        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddRectangleParameter("Rectangle", "Rectangle", RenreTorLangauge.SolveStrengthLinesRectangleDescription, GH_ParamAccess.item);
            // Number of cells along the longer side of the rectangle; the shorter side gets
            // proportionally fewer (see Solve).
            pManager.AddIntegerParameter("Resolution", "Resolution", RenreTorLangauge.SolveStrengthLinesResolutionDescription, GH_ParamAccess.item, 100);
            pManager.AddFieldParameter("Field", "Field", "Field", GH_ParamAccess.item);
            // Each level that yields segments becomes one output branch. The input is optional,
            // and with no levels the output tree is empty.
            pManager.AddNumberParameter("HyperLines", "HyperLines", RenreTorLangauge.SolveHyperLinesDescription, GH_ParamAccess.list);
            pManager[3].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "Curves", RenreTorLangauge.SolveHyperLinesCurveOutput, GH_ParamAccess.tree);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Reset first so an aborted solve does not show stale statistics.
            this.Message = RenreTorLangauge.Message();
            // Declare placeholder variables and assign initial invalid data.
            // This way, if the input parameters fail to supply valid data, we know when to abort.
            Rectangle3d sketchPlane = new Rectangle3d();
            // Same default as the registered input.
            int resolution = 100;
            GH_Field field = null;

            // This list will hold the values that the contour lines will contour by.
            List<double> lines = new List<double>();

            // Use the DA object to retrieve the data inside the input parameters.
            DA.GetData(0, ref sketchPlane);
            DA.GetData(1, ref resolution);
            DA.GetData(2, ref field);
            DA.GetDataList(3, lines);

            // Abort if invalid data is supplied.
            if (!sketchPlane.IsValid || resolution < 2 || field == null || field.Elements.Count == 0)
            {
                // Nothing is output for an invalid rectangle, a resolution below 2, or a missing
                // or empty field.
                return;
            }

            // gridPoints and reactions share one row-major layout: the sample at row r and column
            // c is at index r*(sizeX+1)+c.
            Solve(field, sketchPlane, resolution, out Point3d[] gridPoints, out double[] reactions, out int sizeX, out int sizeY);

            // The largest value picks the unit. For example, 2,500,000 prints as 2.5 MegaNewtons,
            // 2,500 as 2.5 KiloNewtons, and 800 as plain 800. Low and Average are printed unscaled
            // in every case.
            var max = reactions.Max();
            var units = String.Format("{0:N0}", max);

            if (max > 1000000)
            {
                units = String.Format("{0:N1}  MegaNewtons", max / 1000000);
            }
            else if (max > 1000)
            {
                units = String.Format("{0:N1} KiloNewtons", max / 1000);
            }

            this.Message = String.Format("Low : {0:N0} N/mm\nHigh : {1} \nAverage : {2:N0}\n", reactions.Min(), units, reactions.Average());
            // One cell per grid square, reused for every level.
            var contourTriangles = getContourTriangles(sizeX, sizeY);

            var results = new DataTree<Curve>();

            if (useMultitreading && lines.Count > 7)
            {
                this.Message += "With Multithreading";
                ConcurrentDictionary<int, Curve[]> linesResult = new ConcurrentDictionary<int, Curve[]>();

                // Levels are split into chunks of lines.Count/8. With 17 levels taskSplit is 2,
                // giving chunks [0,2), [2,4) … [16,17), the last one clamped by max2. With 8
                // levels each chunk holds one level.
                int taskSplit = lines.Count / 8;
                List<int[]> taskIndexes = new List<int[]>();
                for (int i = 0; taskSplit * i < lines.Count; i++)
                {
                    int max2 = taskSplit * (i + 1);
                    if (max2 > lines.Count)
                    {
                        max2 = lines.Count;
                    }
                    taskIndexes.Add(new int[] { taskSplit * i, max2 });
                }

                // Each result is stored under its level index, so parallel chunks never write the
                // same key. Levels with no segments are left out.
                void func(int[] args)
                {
                    for (int i = args[0]; i < args[1]; i++)
                    {
                        double l = lines[i];
                        Curve[] curves2 = solveLines(l, reactions, gridPoints, contourTriangles);
                        if (curves2.Length != 0)
                        {
                            linesResult[i] = curves2;
                        }
                    }
                }

                Parallel.ForEach(taskIndexes, func);

                int pathIndex = 0;
                // Sorting by key restores input order. Path numbers run consecutively over
                // non-empty levels only, so a branch number matches the sequential branch but can
                // differ from the level's input index.
                foreach (var result in linesResult.OrderBy(r => r.Key))
                {
                    results.AddRange(result.Value, new GH_Path(pathIndex++));
                }
            }
            else
            {
                int pathIndex2 = 0;
                foreach (double nextLine in lines)
                {
                    Curve[] curves2 = solveLines(nextLine, reactions, gridPoints, contourTriangles);
                    if (curves2.Length != 0)
                    {
                        results.AddRange(curves2, new GH_Path(pathIndex2++));
                    }
                }
            }

            DA.SetDataTree(0, results);
        }

        /// <summary>
        /// Flips the projection flag and expires the solution so the grid is resampled.
        /// </summary>
        private void UpdateModelSpace(object sender, EventArgs e)
        {
            updateOnModelSpace = !updateOnModelSpace;
            this.ExpireSolution(true);
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The check mark mirrors the current flag. Clicking toggles it through
            // HandleOnValueChanged.
            GH_DocumentObject.Menu_AppendItem(menu, RenreTorLangauge.ConcurrentSolve(), HandleOnValueChanged, true, useMultitreading);

            // The label changes with the current state as well as the check mark.
            GH_DocumentObject.Menu_AppendItem(menu, updateOnModelSpace ? RenreTorLangauge.SolveModelChangeOff() : RenreTorLangauge.SolveModelChangeOn(), UpdateModelSpace, true, updateOnModelSpace);
        }

        /// <summary>
        /// Subtracting the level moves the contour to zero for Contour. Corners are passed in the
        /// order BL, BR, TR, TL, so they become v1–v4 and p1–p4. Segments from all cells are
        /// returned as separate LineCurves and are never joined.
        /// </summary>
        private Curve[] solveLines(double lineValue, double[] reactions, Point3d[] gridPoints, Tri[] contourTriangles)
        {
            List<Line> outputs = new List<Line>();
            foreach (Tri tri in contourTriangles)
            {
                var R1 = reactions[tri.BL] - lineValue;
                var R2 = reactions[tri.BR] - lineValue;
                var R3 = reactions[tri.TR] - lineValue;
                var R4 = reactions[tri.TL] - lineValue;

                Point3d P1 = gridPoints[tri.BL];
                Point3d P2 = gridPoints[tri.BR];
                Point3d P3 = gridPoints[tri.TR];
                Point3d P4 = gridPoints[tri.TL];

                Line[] line = Contour(R1, R2, R3, R4, P1, P2, P3, P4, out int _);
                if (line != null)
                {
                    outputs.AddRange(line);
                }
            }

            return outputs.Select(p => new LineCurve(p)).ToArray();
        }

        /// <summary>
        /// Each corner above zero sets its own hex digit: v1 sets 0x1000, v2 0x100, v3 0x10 and v4
        /// 0x1. Corners equal to zero count as not above. The case picks which cell edges the zero
        /// level crosses. outCode returns that pattern to the caller.
        /// </summary>
        private Line[] Contour(double v1, double v2, double v3, double v4, Point3d p1, Point3d p2, Point3d p3, Point3d p4, out int outCode)
        {

            // Form a case number from the corners lying above zero

            outCode = (v1 > 0 ? 0x1000 : 0) +
                      (v2 > 0 ? 0x100 : 0) +
                      (v3 > 0 ? 0x10 : 0) +
                      (v4 > 0 ? 0x1 : 0);

            Point3d pa, pb;

            // Run through the cases and generate the required vectors
            switch (outCode)
            {
                // With nothing above zero, only a pair of corners lying exactly on zero produces a
                // segment, drawn between them. One, three or four zero corners break out to return
                // null.
                case 0: // No corner above zero, follow the corners lying on zero
                    {
                        int oneZeroCase = (v1 == 0 ? 0x1000 : 0) +
                            (v2 == 0 ? 0x100 : 0) +
                            (v3 == 0 ? 0x10 : 0) +
                            (v4 == 0 ? 0x1 : 0);
                        switch (oneZeroCase)
                        {
                            // 0x0101 means p2 and p4 are zero, so the segment runs along the
                            // diagonal.
                            case 0x0101:
                                return new Line[] { new Line(p2, p4) };
                            case 0x1010:
                                return new Line[] { new Line(p1, p3) };
                            case 0x1100:
                                return new Line[] { new Line(p1, p2) };
                            case 0x0110:
                                return new Line[] { new Line(p2, p3) };
                            case 0x0011:
                                return new Line[] { new Line(p3, p4) };
                            case 0x1001:
                                return new Line[] { new Line(p1, p4) };
                        }
                        break;
                    }

                // One corner above zero
                case 0x0001:
                    {
                        // Only v4 is above zero, so the segment joins the crossings on the two
                        // edges meeting at p4. The other single-corner cases follow the same
                        // pattern around their own corner.
                        pa = interpolate(p4, p1, v4, v1, 0.0);
                        pb = interpolate(p4, p3, v4, v3, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }
                case 0x0010:
                    {
                        pa = interpolate(p3, p2, v3, v2, 0.0);
                        pb = interpolate(p3, p4, v3, v4, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }
                case 0x0100:
                    {
                        pa = interpolate(p2, p1, v2, v1, 0.0);
                        pb = interpolate(p2, p3, v2, v3, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }
                case 0x1000:
                    {
                        pa = interpolate(p1, p4, v1, v4, 0.0);
                        pb = interpolate(p1, p2, v1, v2, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }

                // Two neighbouring corners above zero
                case 0x0011:
                // v3 and v4 above (0x0011), or v1 and v2 above (0x1100), split the cell the same
                // way: the crossings lie on edges p1–p4 and p2–p3.
                case 0x1100:
                    {
                        pa = interpolate(p1, p4, v1, v4, 0.0);
                        pb = interpolate(p2, p3, v2, v3, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }
                case 0x0110:
                // v2 and v3 above (0x0110), or v1 and v4 above (0x1001), give crossings on edges
                // p1–p2 and p4–p3.
                case 0x1001:
                    {
                        pa = interpolate(p1, p2, v1, v2, 0.0);
                        pb = interpolate(p4, p3, v4, v3, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }

                // Two opposite corners above zero
                case 0x0101:
                    {
                        // In this saddle case each positive corner is cut off by its own segment.
                        // No centre value is sampled to choose the other pairing.
                        Point3d pc = interpolate(p2, p1, v2, v1, 0.0);
                        Point3d pd = interpolate(p2, p3, v2, v3, 0.0);
                        pa = interpolate(p4, p1, v4, v1, 0.0);
                        pb = interpolate(p4, p3, v4, v3, 0.0);
                        return new Line[] { new Line(pc, pd), new Line(pa, pb) };
                    }
                case 0x1010:
                    {
                        Point3d pc = interpolate(p1, p2, v1, v2, 0.0);
                        Point3d pd = interpolate(p1, p4, v1, v4, 0.0);
                        pa = interpolate(p3, p2, v3, v2, 0.0);
                        pb = interpolate(p3, p4, v3, v4, 0.0);
                        return new Line[] { new Line(pc, pd), new Line(pa, pb) };
                    }

                // Three corners above zero
                case 0x0111:
                    {
                        // With three corners above zero, the segment cuts off the single corner
                        // that is not, here p1.
                        pa = interpolate(p1, p2, v1, v2, 0.0);
                        pb = interpolate(p1, p4, v1, v4, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }
                case 0x1011:
                    {
                        pa = interpolate(p2, p1, v2, v1, 0.0);
                        pb = interpolate(p2, p3, v2, v3, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }
                case 0x1101:
                    {
                        pa = interpolate(p3, p2, v3, v2, 0.0);
                        pb = interpolate(p3, p4, v3, v4, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }
                case 0x1110:
                    {
                        pa = interpolate(p4, p1, v4, v1, 0.0);
                        pb = interpolate(p4, p3, v4, v3, 0.0);
                        return new Line[] { new Line(pa, pb) };
                    }
            }
            // All four corners above zero (0x1111), and zero patterns without a pair, give no
            // segment.
            return null;
        }

        private Point3d interpolate(Point3d a, Point3d b, double fa, double fb, double fv)
        {
            // Linear interpolation to the point where the value equals fv. With fa = -2, fb = 3
            // and fv = 0, the factor is 2/5 = 0.4, giving the point 40% of the way from a to b.
            return a + (b - a) * (fv - fa) / (fb - fa);
        }

        private void HandleOnValueChanged(object sender, EventArgs e)
        {
            // Flips the parallel flag and expires the solution so the next solve uses the new
            // mode.
            useMultitreading = !useMultitreading;
            this.ExpireSolution(true);
        }

        public override bool Read(GH_IReader reader)

        {

            bool mcm = false;

            // The key "Float_Version" holds updateOnModelSpace. If the key is absent, the field
            // keeps its default of true.
            if(reader.TryGetBoolean("Float_Version", ref mcm))

            {

                updateOnModelSpace = mcm;

            }

            return base.Read(reader);

        }

        public override bool Write(GH_IWriter writer)

        {

            // Paired with Read above. The key name must match there or the saved flag is lost.
            writer.SetBoolean("Float_Version", updateOnModelSpace);

            return base.Write(writer);

        }

        private void Solve(GH_Field field, Rectangle3d sketchPlane, int resolution, out Point3d[] gridPoints, out double[] reactions, out int sizeX, out int sizeY)
        {

            var planarize = Transform.Identity;
            // Reorders the corners so that Width and Height are not negative before they are
            // divided below.
            sketchPlane.MakeIncreasing();
            // The cell size is fixed by the longer side. For a 200×100 rectangle at resolution
            // 100, maxLength = max(2, 1) = 2, so there are 100 columns and 50 rows, sampled at
            // 101×51 points.
            var maxLength = Math.Max(sketchPlane.Width / resolution, sketchPlane.Height / resolution);

            int columns = (int)(sketchPlane.Width / maxLength);
            int rows = (int)(sketchPlane.Height / maxLength);
            sizeX = columns;
            sizeY = rows;

            // Vector3d.Transform applies only the linear part of the projection. Each sampled
            // vector therefore loses its component along the plane normal, and its length becomes
            // the in-plane magnitude.
            if (updateOnModelSpace)
                planarize = Transform.PlanarProjection(sketchPlane.Plane);

            // This is the heavy work - discretizing the applied plane and finding the values at every X and Y over its discretization
            if (useMultitreading)
            {
                var gridPointsColumn = new ConcurrentDictionary<int, List<Point3d>>();
                var columnDictonary = new ConcurrentDictionary<int, List<double>>();

                // At most 16 rows are evaluated at once.
                var concurrentOptions = new ParallelOptions { MaxDegreeOfParallelism = 16 };

                // Computes one whole row j. Each row is stored under its own key, so parallel rows
                // never share a list.
                void func(int j)
                {
                    var pts = new List<Point3d>();
                    var reacts = new List<double>();

                    for (int i = 0; i <= columns; i++)
                    {
                        // PointAt takes normalized parameters: column over columns along the
                        // width, row over rows along the height.
                        Point3d point = sketchPlane.PointAt(i / (double)columns, j / (double)rows);
                        pts.Add(point);

                        Vector3d vect = field.TensorAt(point);

                        if (updateOnModelSpace)
                            vect.Transform(planarize);

                        reacts.Add(vect.Length);
                    }
                    gridPointsColumn[j] = pts;
                    columnDictonary[j] = reacts;
                }
                // Rows run from 0 to sizeY inclusive, sizeY+1 in all.
                Parallel.ForEach(Enumerable.Range(0, sizeY + 1), concurrentOptions, func);

                var gridPointsRaw = new List<Point3d>();
                var reactionsRaw = new List<double>();

                //Combining into a single list to make it easier to handle
                for (int i = 0; i <= sizeY; i++)
                {
                    // Joining the rows in index order gives the same row-major layout as the
                    // sequential branch.
                    gridPointsRaw.AddRange(gridPointsColumn[i]);
                    reactionsRaw.AddRange(columnDictonary[i]);
                }
                gridPoints = gridPointsRaw.ToArray();
                reactions = reactionsRaw.ToArray();
            }
            else
            {
                var gridPointsRaw = new List<Point3d>();
                var reactionsRaw = new List<double>();

                for (int i = 0; i <= sizeY; i++)
                {
                    for (int j = 0; j <= sizeX; j++)
                    {
                        // The outer loop runs over rows and the inner over columns, matching the
                        // layout from the parallel branch.
                        Point3d point = sketchPlane.PointAt(j / (double)sizeX, i / (double)sizeY);
                        gridPointsRaw.Add(point);

                        Vector3d vec = field.TensorAt(point);

                        if (updateOnModelSpace)
                            vec.Transform(planarize);

                        reactionsRaw.Add(vec.Length);
                    }
                }

                gridPoints = gridPointsRaw.ToArray();
                reactions = reactionsRaw.ToArray();
            }
        }

        /// <summary>
        /// Builds sizeX×sizeY cells. TL and TR come from row j-1 and BL and BR from row j. With
        /// sizeX = 2, the first cell is TL=0, TR=1, BL=3, BR=4.
        /// </summary>
        private Tri[] getContourTriangles(int sizeX, int sizeY)
        {
            var output = new List<Tri>();
            int sizeXPerLevel = sizeX + 1;

            for (int j = 1; j <= sizeY; j++)
            {
                for (int i = 1; i <= sizeX; i++)
                {

                    int TL = ((j - 1) * sizeXPerLevel) + (i - 1);
                    int TR = ((j - 1) * sizeXPerLevel) + i;
                    int BL = (j * sizeXPerLevel) + (i - 1);
                    int BR = (j * sizeXPerLevel) + i;

                    Tri tri = new Tri
                    {
                        TL = TL,
                        TR = TR,
                        BL = BL,
                        BR = BR
                    };
                    output.Add(tri);
                }
            }
            return output.ToArray();
        }
        protected override Bitmap Icon => Properties.Resources.StrengthLines;


        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(RenreTorInfo.SolveStrengthLinesGuid);

        /// <summary>
        /// The four corner indices of one grid cell in the flattened point and reaction arrays.
        /// </summary>
        private struct Tri
        {
            public int TL;
            public int TR;
            public int BL;
            public int BR;

            public override string ToString()
            {
                return string.Format(RenreTorLangauge.TriangleToString(), TL, TR, BL, BR);
            }
        }
    }
}
