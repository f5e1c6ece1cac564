/*
 * Samples a field over a rectangle as a grid of points, records the length of the field vector at
 * each point, and draws contour lines where that length equals each value in the optional number
 * list. SolveInstance reads the inputs and calls Task_allotment_SolveStrengthLines_2 to fill the
 * point and strength arrays row by row. It then builds Cell index quads over the same layout with
 * BuildCells, and runs TraceCurves once per level, which cuts every cell with TraceCell and
 * Interpolate. The bt flag switches both the grid sampling and the tracing between parallel and
 * serial loops, and bs decides whether field vectors are projected onto the rectangle's plane
 * before measuring.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using a;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace RenreTor
{
    public class SolveStrengthLines_2 : GH_Component, global::촤.촏
    {
        /// <summary>
        /// When true, each field vector is projected onto the rectangle's plane before its length
        /// is taken; it is toggled from the menu, stored by Write and restored by Read.
        /// </summary>
        private bool bs = true;
        /// <summary>
        /// When true, grid rows are sampled in parallel and the level list is traced in chunks;
        /// Write does not store it, so it starts as true in every new instance.
        /// </summary>
        private bool bt = true;

        /// <summary>
        /// The five strings go to GH_Component as name, nickname, description, category and
        /// subcategory.
        /// </summary>
        public SolveStrengthLines_2()
          : base(ar.춌촜(), ar.춌쵚(), ar.춌쵝(), ar.춌춆(), ar.촠쵸())
        {
        }

        public ushort CategoryIndex => 2;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input order matters: SolveInstance reads index 0 as the rectangle, 1 as the grid
            // resolution with default 100, 2 as the field and 3 as the level list.
            pManager.AddRectangleParameter(ar.촠촑(), ar.촠촑(), ar.춌촯(), GH_ParamAccess.item);
            pManager.AddIntegerParameter(ar.쵱촤(), ar.쵱촤(), ar.쵱촠(), GH_ParamAccess.item, 100);
            pManager.AddFieldParameter(ar.촠쵸(), ar.촠쵸(), ar.촠쵸(), GH_ParamAccess.item);
            pManager.AddNumberParameter(ar.쵱춌(), ar.쵱춌(), ar.쵱쵱(), GH_ParamAccess.list);
            // Only the level list may be left empty; with no levels the output tree stays empty.
            pManager[3].Optional = true;
        }

        // 결과
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Each branch holds the line segments of one level that produced at least one segment.
            pManager.AddCurveParameter(ar.쵱쵻(), ar.쵱쵻(), ar.쵱쵫(), GH_ParamAccess.tree);
        }

        // 계산
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // 결과를 보여주는 자리
            base.Message = ar.촞();

            // 입력자료를 받기 위해 필요한 자료형(클래스) 목록 생성
            Rectangle3d rectangle = new Rectangle3d();
            // These defaults are overwritten when the matching input supplies data; the resolution
            // default mirrors the input default of 100.
            int pointCount = 100;
            GH_Field field = null;

            // 개수가 정해지지 않은 자료형
            List<double> gradients = new List<double>();

            // 입력자료 받기
            DA.GetData(0, ref rectangle);
            DA.GetData(1, ref pointCount);
            DA.GetData(2, ref field);
            DA.GetDataList(3, gradients);

            // 입력자료가 널(null)일 경우 그냥 끝냄.
            if (!rectangle.IsValid || pointCount < 2 || field == null || field.Elements.Count == 0)
                return;

            // Fills points and strengthList in the same row-major order, with (columns + 1) ×
            // (rows + 1) entries each, which the cell indices from BuildCells rely on.
            Task_allotment_SolveStrengthLines_2(field, rectangle, pointCount, out Point3d[] points, out double[] strengthList, out int verticalCount, out int horizontalCount);

            // The maximum is scaled for display: 2,500,000 goes through the million format as 2.5,
            // 4,200 through the thousand format as 4.2, and anything up to 1000 is shown unscaled.
            double langTan = strengthList.Max();
            string s = string.Format(ar.쵱쵕(), langTan);
            if (langTan > 1000000)
                s = string.Format(ar.쵱쵪(), langTan / 1000000);
            else if (langTan > 1000)
                s = string.Format(ar.쵱촞(), langTan / 1000);

            // The message shows the minimum, the scaled maximum and the mean of all sampled
            // strengths.
            Message = string.Format(ar.쵱촫(), strengthList.Min(), s, strengthList.Average());

            // 시간 단축을 위한 사전화 진행(계산한 값 저장해서 재이용)
            Cell[] cells = BuildCells(verticalCount, horizontalCount);

            // 데이터 트리
            DataTree<Curve> curveTree = new DataTree<Curve>();

            // Parallel tracing needs at least eight levels, so the chunk size computed below is at
            // least one and the range loop terminates.
            if (bt && gradients.Count > 7)
            {
                Message += ar.쵱쵓();

                ConcurrentDictionary<int, Curve[]> concurrentDictionary = new ConcurrentDictionary<int, Curve[]>();

                // This is the chunk size, not a thread count: 20 levels give 2, producing ten
                // ranges from [0,2) to [18,20); 17 levels also give 2 and the last range is
                // clamped to [16,17).
                int threadCount = gradients.Count / 8;

                List<int[]> rangeLS = new List<int[]>();
                for (int i = 0; threadCount * i < gradients.Count; i++)
                {
                    int endValue = threadCount * (i + 1);
                    if (endValue > gradients.Count)
                        endValue = gradients.Count;

                    rangeLS.Add(new int[] { threadCount * i, endValue });
                }

                // Each worker writes only its own level indices, so the dictionary needs no extra
                // locking; levels with no segments are not stored.
                Parallel.ForEach(rangeLS, array =>
                {
                    for (int i = array[0]; i < array[1]; i++)
                    {
                        Curve[] curves = TraceCurves(gradients[i], strengthList, points, cells);
                        if (curves.Length != 0)
                            concurrentDictionary[i] = curves;
                    }
                });

                // 순서를 보장하기 위해, 딕셔너리를 사용함.
                int pathIndex = 0;
                // Sorting by level index restores input order; paths are numbered consecutively,
                // so a level with no segments leaves no empty branch and later branches shift
                // down, just as in the serial loop.
                foreach (var item in concurrentDictionary.OrderBy(k => k.Key))
                    curveTree.AddRange(item.Value, new GH_Path(pathIndex++));
            }
            else
            {
                // The path counter advances only when a level yields segments, matching the
                // parallel branch's numbering.
                int index = 0;
                foreach (var attractor in gradients)
                {
                    Curve[] curves = TraceCurves(attractor, strengthList, points, cells);
                    if (curves.Length != 0)
                        curveTree.AddRange(curves, new GH_Path(index++));
                }
            }

            DA.SetDataTree(0, curveTree);
        }

        /// <summary>
        /// Flipping bt and expiring the solution makes the component recompute in the other
        /// threading mode.
        /// </summary>
        private void ToggleMultiThreading(object c, EventArgs d)
        {
            bt = !bt;
            ExpireSolution(true);
        }

        // 메뉴 추가
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The check mark of each item reflects the current flag value.
            Menu_AppendItem(menu, ar.쵱쵉(), ToggleMultiThreading, true, bt);

            // The projection item's label also changes with the flag.
            Menu_AppendItem(menu, bs ? ar.쵱쵣() : ar.쵱쵐(), ToggleProjection, true, bs);
        }

        // 실제 계산하는 부분
        private Curve[] TraceCurves(double gradient, double[] listAttractor, Point3d[] points, Cell[] cells)
        {
            // Segments from all cells are collected in cell order and returned as separate
            // LineCurves; they are not joined into polylines.
            List<Line> lines = new List<Line>();

            foreach (var item in cells)
            {
                // Shifting every corner by the level puts the contour at zero, so TraceCell and
                // Interpolate only need to find sign changes.
                double d1 = listAttractor[item.UpperLeft] - gradient;
                double d2 = listAttractor[item.UpperRight] - gradient;
                double d3 = listAttractor[item.LowerRight] - gradient;
                double d4 = listAttractor[item.LowerLeft] - gradient;

                var p1 = points[item.UpperLeft];
                var p2 = points[item.UpperRight];
                var p3 = points[item.LowerRight];
                var p4 = points[item.LowerLeft];

                // Corners go clockwise from the upper-left: p1 upper-left, p2 upper-right, p3
                // lower-right, p4 lower-left; the case code output is discarded.
                Line[] Base2 = TraceCell(d1, d2, d3, d4, p1, p2, p3, p4, out int _);

                // A null result means the cell holds no contour.
                if (Base2 != null)
                    lines.AddRange(Base2);
            }

            return lines.Select(c => new LineCurve(c)).ToArray();
        }

        // 실제 계산하는 부분
        private Line[] TraceCell(double d1, double d2, double d3, double d4, Point3d p1, Point3d p2, Point3d p3, Point3d p4, out int compare)
        {
            // Each positive corner sets its own hex digit: upper-left 0x1000, upper-right 0x100,
            // lower-right 0x10, lower-left 0x1. For example d1 = 3, d2 = -1, d3 = -2, d4 = 5 give
            // 4096 + 1 = 4097, the case where the left side is above the level.
            compare =
              (d1 > 0 ? 4096 : 0) +
              (d2 > 0 ? 256 : 0) +
              (d3 > 0 ? 16 : 0) +
              (d4 > 0 ? 1 : 0);

            switch (compare)
            {
                // With no positive corner, a segment is drawn only when exactly two corners lie
                // exactly on the level: 257 (upper-right and lower-left) gives the diagonal p2-p4,
                // 4352 gives the top edge p1-p2, and so on; any other zero pattern returns null.
                case 0: // 모두 음수
                    {
                        int compare2 =
                          (d1 == 0 ? 4096 : 0) +
                          (d2 == 0 ? 256 : 0) +
                          (d3 == 0 ? 16 : 0) +
                          (d4 == 0 ? 1 : 0);

                        switch (compare2)
                        {
                            case 257: return new Line[] { new Line(p2, p4) };
                            case 4112: return new Line[] { new Line(p1, p3) };
                            case 4352: return new Line[] { new Line(p1, p2) };
                            case 272: return new Line[] { new Line(p2, p3) };
                            case 17: return new Line[] { new Line(p3, p4) };
                            case 4097: return new Line[] { new Line(p1, p4) };

                            default: return null;
                        }
                    }

                // Single positive corner: the segment joins the crossings on the two edges meeting
                // at that corner, here the lower-left.
                case 1:
                    {
                        Point3d pExd = Interpolate(p4, p1, d4, d1, 0);
                        Point3d pExd2 = Interpolate(p4, p3, d4, d3, 0);

                        return new Line[] { new Line(pExd, pExd2) };
                    }

                case 16:
                    {
                        Point3d pExd = Interpolate(p3, p2, d3, d2, 0);
                        Point3d pExd2 = Interpolate(p3, p4, d3, d4, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                // Two adjacent positive corners: the segment runs across the cell between the
                // crossings on the two edges that separate the positive side from the rest.
                case 17:
                    {
                        Point3d pExd = Interpolate(p1, p4, d1, d4, 0);
                        Point3d pExd2 = Interpolate(p2, p3, d2, d3, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                case 256:
                    {
                        Point3d pExd = Interpolate(p2, p1, d2, d1, 0);
                        Point3d pExd2 = Interpolate(p2, p3, d2, d3, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                // Saddle with the upper-right and lower-left corners positive: two segments, each
                // cutting off one positive corner, with no test of the cell centre.
                case 257:
                    {
                        Point3d pExd = Interpolate(p2, p1, d2, d1, 0);
                        Point3d pExd2 = Interpolate(p2, p3, d2, d3, 0);
                        Point3d pExd3 = Interpolate(p4, p1, d4, d1, 0);
                        Point3d pExd4 = Interpolate(p4, p3, d4, d3, 0);

                        return new Line[] { new Line(pExd, pExd2), new Line(pExd3, pExd4), };
                    }

                case 272:
                    {
                        Point3d pExd = Interpolate(p1, p2, d1, d2, 0);
                        Point3d pExd2 = Interpolate(p4, p3, d4, d3, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                // Three positive corners: the segment cuts off the one non-positive corner, here
                // the upper-left.
                case 273:
                    {
                        Point3d pExd = Interpolate(p1, p2, d1, d2, 0);
                        Point3d pExd2 = Interpolate(p1, p4, d1, d4, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                case 4096:
                    {
                        Point3d pExd = Interpolate(p1, p4, d1, d4, 0);
                        Point3d pExd2 = Interpolate(p1, p2, d1, d2, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                case 4097:
                    {
                        Point3d pExd = Interpolate(p1, p2, d1, d2, 0);
                        Point3d pExd2 = Interpolate(p4, p3, d4, d3, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                // Other saddle, with the upper-left and lower-right corners positive, handled the
                // same way as 257.
                case 4112:
                    {
                        Point3d pExd = Interpolate(p1, p2, d1, d2, 0);
                        Point3d pExd2 = Interpolate(p1, p4, d1, d4, 0);
                        Point3d pExd3 = Interpolate(p3, p2, d3, d2, 0);
                        Point3d pExd4 = Interpolate(p3, p4, d3, d4, 0);

                        return new Line[] { new Line(pExd, pExd2), new Line(pExd3, pExd4), };
                    }

                case 4113:
                    {
                        Point3d pExd = Interpolate(p2, p1, d2, d1, 0);
                        Point3d pExd2 = Interpolate(p2, p3, d2, d3, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                case 4352:
                    {
                        Point3d pExd = Interpolate(p1, p4, d1, d4, 0);
                        Point3d pExd2 = Interpolate(p2, p3, d2, d3, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                case 4353:
                    {
                        Point3d pExd = Interpolate(p3, p2, d3, d2, 0);
                        Point3d pExd2 = Interpolate(p3, p4, d3, d4, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                case 4368:
                    {
                        Point3d pExd = Interpolate(p4, p1, d4, d1, 0);
                        Point3d pExd2 = Interpolate(p4, p3, d4, d3, 0);

                        return new Line[] { new Line(pExd, pExd2), };
                    }

                // All four corners positive (4369) falls here, since the cell lies fully above the
                // level.
                default:
                    return null;
            }
        }

        private Point3d Interpolate(Point3d start, Point3d end, double startValue, double endValue, double standardVal)
        {
            // Linear interpolation to where the value reaches standardVal: from -2 at start to 2
            // at end with standardVal 0 gives (0 - (-2)) / (2 - (-2)) = 0.5, the midpoint. Every
            // call in TraceCell pairs a positive corner with a non-positive one, so the two values
            // differ.
            return start + (end - start) * (standardVal - startValue) / (endValue - startValue);
        }

        private void ToggleProjection(object c, EventArgs d)
        {
            bs = !bs;
            ExpireSolution(true);
        }

        // 이전에 저장한 사용자 설정을 가져와 프로그램에 적용
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            bool result = false;
            // A missing key leaves bs at its current value.
            if (reader.TryGetBoolean(ar.쵱촔(), ref result))
                bs = result;
            return base.Read(reader);
        }

        // 현재 사용자 설정을 저장함.
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Only the projection flag is stored, under the same key that Read looks up.
            writer.SetBoolean(ar.쵱촔(), bs);
            return base.Write(writer);
        }

        private void Task_allotment_SolveStrengthLines_2(GH_Field field, Rectangle3d rectangle, int pointCount, out Point3d[] array, out double[] strengthlist, out int verticalCount, out int horizontalCount)
        {
            /*네모 간격*/
            rectangle.MakeIncreasing();
            // The spacing divides the longer side into pointCount steps: a 10 by 5 rectangle with
            // pointCount 100 gives spacing 0.1, hence 100 columns and 50 rows of cells and 101 ×
            // 51 samples.
            double partation = Math.Max(rectangle.Width / pointCount, rectangle.Height / pointCount);

            // The cast truncates, and the samples below use normalized parameters from 0 to 1, so
            // the real spacing along each side stretches to fill it exactly.
            int columns = (int)(rectangle.Width / partation);
            verticalCount = columns;
            int rows = (int)(rectangle.Height / partation);
            horizontalCount = rows;

            rectangle.MakeIncreasing();

            /*토글이 true일 경우, 좌표를 평면화 시킴*/
            Transform projection;
            // Planar projection removes the component along the plane normal, so the strength then
            // measures only the in-plane part of the field vector.
            if (bs)
                projection = Transform.PlanarProjection(rectangle.Plane);
            else
                projection = Transform.Identity;

            if (bt)
            {
                /*동적 병렬 처리(스레드)*/
                var rowPoints = new ConcurrentDictionary<int, List<Point3d>>();
                var rowStrengths = new ConcurrentDictionary<int, List<double>>();

                // Rows are computed concurrently, up to 16 at a time, each into its own lists
                // keyed by row index.
                var po = new ParallelOptions() { MaxDegreeOfParallelism = 16 };
                Parallel.ForEach(
                    Enumerable.Range(0, rows + 1),
                    po,
                    tunding =>
                    {
                        List<Point3d> a1 = new List<Point3d>();
                        List<double> s1 = new List<double>();

                        for (int x = 0; x <= columns; x++)
                        {
                            double d1 = (double)x / (double)columns;
                            double d2 = (double)tunding / (double)rows;

                            Point3d point = rectangle.PointAt(d1, d2);
                            a1.Add(point);

                            Vector3d val = field.TensorAt(point);

                            if (bs)
                                val.Transform(projection);

                            s1.Add(val.Length);
                        }

                        /*동시에 계산하고, 채우기*/
                        rowPoints[tunding] = a1;
                        rowStrengths[tunding] = s1;
                    });

                List<Point3d> PointGroup = new List<Point3d>();
                List<double> StrengthGroup = new List<double>();

                // 순서를 보장하기 위해, 밖에서 순서대로 데이터를 추가함.
                for (int i = 0; i <= rows; i++)
                {
                    // Appending rows in index order keeps each flattened index equal to row ×
                    // (columns + 1) + column, the layout BuildCells assumes.
                    PointGroup.AddRange(rowPoints[i]);
                    StrengthGroup.AddRange(rowStrengths[i]);
                }

                array = PointGroup.ToArray();
                strengthlist = StrengthGroup.ToArray();
            }
            else
            {
                List<Point3d> PointGroup = new List<Point3d>();
                List<double> StrengthGroup = new List<double>();

                // Same row-major order as the parallel path, built directly.
                for (int j = 0; j <= rows; j++)
                {
                    for (int i = 0; i <= columns; i++)
                    {
                        double d1 = (double)i / (double)columns;
                        double d2 = (double)j / (double)rows;

                        Point3d point = rectangle.PointAt(d1, d2);
                        PointGroup.Add(point);

                        Vector3d vectorStrength = field.TensorAt(point);

                        if (bs)
                            vectorStrength.Transform(projection);

                        StrengthGroup.Add(vectorStrength.Length);
                    }
                }

                array = PointGroup.ToArray();
                strengthlist = StrengthGroup.ToArray();
            }
        }

        /// <summary>
        /// Four indices into the flattened point and strength arrays; the lower corners lie on grid
        /// row i - 1 and the upper corners on row i.
        /// </summary>
        private struct Cell
        {
            public int LowerLeft;
            public int LowerRight;
            public int UpperLeft;
            public int UpperRight;

            public override string ToString()
            {
                return string.Format(ar.쵣쵙(), LowerLeft, LowerRight, UpperLeft, UpperRight);
            }
        }

        // 이미지
        protected override Bitmap Icon => global::촤.쵣.촙();

        // 이 컴포넌트의 고유번호
        public override Guid ComponentGuid => new Guid(ar.쵱쵠());

        /// <summary>
        /// Called with columns as width and rows as height. With 3 columns, pw is 4 and the first
        /// cell gets LowerLeft 0, LowerRight 1, UpperLeft 4, UpperRight 5. Returns rows × columns
        /// cells.
        /// </summary>
        private Cell[] BuildCells(int width, int height)
        {
            var listPoint = new List<Cell>();

            var pw = width + 1;
            for (var i = 1; i <= height; i++)
            {
                for (var j = 1; j <= width; j++)
                {
                    var point0 = (i - 1) * pw + (j - 1);
                    var point1 = (i - 1) * pw + j;
                    var point2 = i * pw + (j - 1);
                    var point3 = i * pw + j;

                    var a = new Cell
                    {
                        LowerLeft = point0,
                        LowerRight = point1,
                        UpperLeft = point2,
                        UpperRight = point3,
                    };
                    listPoint.Add(a);
                }
            }

            return listPoint.ToArray();
        }
    }
}
