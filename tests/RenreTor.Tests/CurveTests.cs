using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        /// <summary>Shows the component's document on a canvas, redraws the Rhino views and returns what was drawn.</summary>
        internal static List<Rhino.Display.DrawRecord> Preview(this GH_Component c)
        {
            // The canvas is built only for its side effect; the finally clears the active canvas
            // so later tests do not draw through it.
            new GH_Canvas { Document = c.OnPingDocument() };
            try
            {
                // Drawn is read only after the redraw, so it holds what this redraw produced.
                Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
                return Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.DisplayPipeline.Drawn.ToList();
            }
            finally { Instances.ActiveCanvas = null; }
        }
    }

    public class CurveTests
    {
        /// <summary>
        /// Length 10 along +X, so its parameter equals its length.
        /// </summary>
        private static readonly LineCurve X10 = new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0));
        /// <summary>
        /// Two segments of 4 and 3, length 7; it turns left at (4,0,0). Its parameter runs 0..1
        /// over the first segment and 1..2 over the second.
        /// </summary>
        private static readonly PolylineCurve Hook = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 3, 0) });
        /// <summary>
        /// A closed circle of radius 5 about (1,2,0): it starts and ends at (6,2,0) and spans x
        /// from -4 to 6.
        /// </summary>
        private static readonly ArcCurve Ring = new ArcCurve(new Circle(new Point3d(1, 2, 0), 5));

        /// <summary>
        /// Appends the first point again, so the polyline comes back closed.
        /// </summary>
        private static PolylineCurve Loop(params Point3d[] pts) => new PolylineCurve(pts.Concat(new[] { pts[0] }));
        /// <summary>
        /// A point given as object is cast back to Point3d and must lie within 1e-6.
        /// </summary>
        private static void Near(Point3d want, object got) => Assert.True(want.DistanceTo((Point3d)got) < 1e-6, $"{got} is not {want}");
        /// <summary>
        /// Counts must match before items are compared in order.
        /// </summary>
        private static void Near(Point3d[] want, IList<object> got)
        {
            Assert.Equal(want.Length, got.Count);
            for (int i = 0; i < want.Length; i++) Near(want[i], got[i]);
        }
        /// <summary>
        /// Checks both ends, so a reversed curve fails.
        /// </summary>
        private static void Near(Point3d a, Point3d b, Curve c) => Assert.True(c.PointAtStart.DistanceTo(a) < 1e-6 && c.PointAtEnd.DistanceTo(b) < 1e-6, $"{c.PointAtStart} -> {c.PointAtEnd}");
        /// <summary>
        /// Accurate box, not the fast estimate.
        /// </summary>
        private static BoundingBox Box(object g) => ((GeometryBase)g).GetBoundingBox(true);

        [Fact]
        public void CurveEndAndStartGiveTheEndPoints()
        {
            var end = Host.Place("Curve End").Wire(0, X10, Hook, Ring).Solve();
            // The ring is closed, so its end and its start are both (6,2,0).
            Near(new[] { new Point3d(10, 0, 0), new Point3d(4, 3, 0), new Point3d(6, 2, 0) }, end.Out(0));
            var start = Host.Place("Curve Start").Wire(0, X10, Hook, Ring).Solve();
            Near(new[] { new Point3d(0, 0, 0), new Point3d(0, 0, 0), new Point3d(6, 2, 0) }, start.Out(0));
            Assert.Empty(start.Messages(GH_RuntimeMessageLevel.Blank));
        }

        [Fact]
        public void DeconstructCircleGivesPlaneAndRadius()
        {
            var c = Host.Place("Deconstruct Circle").Wire(0, new Circle(new Point3d(1, 2, 3), 4), new Circle(Plane.WorldYZ, 2)).Solve();
            Assert.Equal(new[] { new Point3d(1, 2, 3), Point3d.Origin }, c.Out<Plane>(0).Select(p => p.Origin));
            // WorldYZ has its normal along X, and the output plane keeps that normal.
            Assert.Equal(Vector3d.XAxis, c.Out<Plane>(0)[1].ZAxis);
            Assert.Equal(new object[] { 4.0, 2.0 }, c.Out(1));
        }

        [Fact]
        public void CurvePlaneIntersectMovesPlanesToTheNearestCrossingOrKeepsMisses()
        {
            Plane at3 = new Plane(new Point3d(3, -1, 0), Vector3d.XAxis), at20 = new Plane(new Point3d(20, 0, 0), Vector3d.XAxis);
            // Curves and planes pair by index: X10 with the plane at x=3, the ring with the plane
            // at x=20, which misses it (x stops at 6).
            var keep = Host.Place("Curve Plane Intersect").Wire(0, X10, Ring).Wire(1, at3, at20).Solve();
            List<Plane> planes = keep.Out<Plane>(0);
            Near(new Point3d(3, 0, 0), planes[0].Origin);
            Assert.Equal(Vector3d.XAxis, planes[0].ZAxis);
            // With misses kept, a missed plane comes back with an invalid origin, not dropped.
            Assert.False(planes[1].Origin.IsValid);
            var drop = Host.Place("Curve Plane Intersect").Wire(0, Ring).Wire(1, at3, at20).Wire(2, false).Solve();
            // The ring meets x=3 where (y-2)^2 = 21, at y = 2 ± √21 (-2.58 and 6.58). The one
            // nearer the plane's origin at y=-1 wins. With input 2 false the x=20 miss is dropped,
            // leaving one plane.
            Near(new Point3d(3, 2 - Math.Sqrt(21), 0), drop.Out<Plane>(0).Single().Origin);
        }

        [Fact]
        public void CurvesRegionMeetsNeighboursAtTheirCorners()
        {
            // None of the four lines touches the next. Sides 1 and 2 overshoot (to y=12 and x=-2),
            // so each side is both extended and trimmed to the 10 by 10 corners.
            var c = Host.Place("Curves Region").Wire(0,
                new LineCurve(new Point3d(1, 0, 0), new Point3d(9, 0, 0)), new LineCurve(new Point3d(10, 1, 0), new Point3d(10, 12, 0)),
                new LineCurve(new Point3d(8, 10, 0), new Point3d(-2, 10, 0)), new LineCurve(new Point3d(0, 9, 0), new Point3d(0, 1, 0))).Solve();
            List<Curve> sides = c.Out<Curve>(0);
            Near(new Point3d(0, 0, 0), new Point3d(10, 0, 0), sides[0]);
            Near(new Point3d(10, 0, 0), new Point3d(10, 10, 0), sides[1]);
            Near(new Point3d(10, 10, 0), new Point3d(0, 10, 0), sides[2]);
            Near(new Point3d(0, 10, 0), new Point3d(0, 0, 0), sides[3]);
        }

        [Fact]
        public void CurvesRegionWarnsWhenTwoCurvesNeverMeetAndNeedsTwoCurves()
        {
            var parallel = Host.Place("Curves Region").Wire(0, X10, new LineCurve(new Point3d(0, 5, 0), new Point3d(10, 5, 0))).Solve();
            Assert.Contains("could not be made", parallel.Messages(GH_RuntimeMessageLevel.Warning).Single());
            // Even when a corner cannot be made, the two curves still come out.
            Assert.Equal(2, parallel.Out(0).Count);
            // A single curve gives no region.
            Assert.Empty(Host.Place("Curves Region").Wire(0, X10).Solve().Out(0));
        }

        [Fact]
        public void DivideCurveEvenlyRoundsTheLengthAndOrientsThePlanes()
        {
            // The segment count is length/3, rounded: 10/3 → 3 segments of 10/3, and 7/3 → 2
            // segments of 3.5.
            var c = Host.Place("Divide Curve Evenly").Wire(0, X10, Hook).Wire(1, 3.0).Solve();
            Assert.Equal(new object[] { 3, 2 }, c.Out(0));
            // Along X10 and the hook, x+y equals the length walked. The hook's points at 0, 3.5
            // and 7 are (0,0), (3.5,0) and (4,3).
            Assert.Equal(new[] { 0, 10 / 3.0, 20 / 3.0, 10, 0, 3.5, 7 }.Select(x => Math.Round(x, 9)),
                c.Out<Point3d>(1).Select(p => Math.Round(p.X + p.Y, 9)));
            Assert.Equal(new Vector3d(0, -1, 0), c.Out<Plane>(3)[1].XAxis);
            Assert.Equal("Upright", c.Message);
            // Length 10 over 4 is 2.5, which rounds to 2. With input 2 false the planes follow the
            // tangent (0.6,0,0.8) instead of standing upright.
            var slope = Host.Place("Divide Curve Evenly").Wire(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(6, 0, 8))).Wire(1, 4.0).Wire(2, false).Solve();
            Assert.Equal(2, slope.Out(0).Single());
            Assert.True(new Vector3d(0.6, 0, 0.8).EpsilonEquals(slope.Out<Plane>(3)[0].ZAxis, 1e-9));
            Assert.Equal("Free", slope.Message);
            // An upright plane cannot be formed on a vertical curve. The plane keeps Z as its
            // normal, and a warning is given.
            var vertical = Host.Place("Divide Curve Evenly").Wire(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 0, 6))).Wire(1, 2.0).Solve();
            Assert.Equal(Vector3d.ZAxis, vertical.Out<Plane>(3)[0].ZAxis);
            Assert.Contains("vertically", vertical.Messages(GH_RuntimeMessageLevel.Warning).Single());
        }

        [Fact]
        public void DivideCurveFromMidStepsBothWaysOrReportsABadLength()
        {
            // X10 steps 3 both ways from parameter 4, giving 1, 4 and 7. The hook's parameter 1.5
            // is (4,1.5), 5.5 along. Stepping back 3 reaches 2.5 along, parameter 2.5/4 = 0.625.
            // Stepping forward reaches 8.5, past the end at 7, so nothing is added.
            var c = Host.Place("Divide Curve From Mid").Wire(0, X10, Hook).Wire(1, 4.0, 1.5).Wire(2, 3.0).Solve();
            Assert.Equal(new object[] { 1.0, 4.0, 7.0, 0.625, 1.5 }, c.Out(1).Select(t => Math.Round((double)t, 9)).Cast<object>());
            Near(new Point3d(7, 0, 0), c.Out<Plane>(0)[2].Origin);
            Assert.Equal(Vector3d.XAxis, c.Out<Plane>(0)[2].ZAxis);
            Near(new Point3d(2.5, 0, 0), c.Out<Plane>(0)[3].Origin);
            Near(new Point3d(4, 1.5, 0), c.Out<Plane>(0)[4].Origin);
            var bad = Host.Place("Divide Curve From Mid").Wire(0, X10).Wire(1, 4.0).Wire(2, 0.0).Solve();
            Assert.Contains("length is not positive", bad.Messages(GH_RuntimeMessageLevel.Error).Single());
            // A middle parameter of 40 lies beyond X10's domain, and no planes come out.
            Assert.Empty(Host.Place("Divide Curve From Mid").Wire(0, X10).Wire(1, 40.0).Wire(2, 3.0).Solve().Out(0));
        }

        [Fact]
        public void DivideCurveFromMidByPlaneStartsWhereThePlaneCuts()
        {
            // The plane at x=2 cuts the hook only at (2,0,0), parameter 0.5, 2 along. One step
            // forward is 5 along, (4,1,0), parameter 1 + 1/3. One step back would fall before the
            // start.
            var c = Host.Place("Divide Curve From Mid By Plane").Wire(0, X10, Hook)
                .Wire(1, new Plane(new Point3d(4, 0, 0), Vector3d.XAxis), new Plane(new Point3d(2, 0, 0), Vector3d.XAxis)).Wire(2, 3.0).Solve();
            Assert.Equal(new object[] { 1.0, 4.0, 7.0, 0.5, Math.Round(4 / 3.0, 9) }, c.Out(1).Select(t => Math.Round((double)t, 9)).Cast<object>());
            Near(new Point3d(4, 1, 0), c.Out<Plane>(0)[4].Origin);
            var miss = Host.Place("Divide Curve From Mid By Plane").Wire(0, X10).Wire(1, new Plane(new Point3d(40, 0, 0), Vector3d.XAxis)).Wire(2, 3.0).Solve();
            Assert.Contains("exactly once", miss.Messages(GH_RuntimeMessageLevel.Error).Single());
            // Through the ring's centre the plane cuts it twice, which is an error like a miss.
            var twice = Host.Place("Divide Curve From Mid By Plane").Wire(0, Ring).Wire(1, new Plane(new Point3d(1, 2, 0), Vector3d.XAxis)).Wire(2, 3.0).Solve();
            Assert.Single(twice.Messages(GH_RuntimeMessageLevel.Error));
            var zero = Host.Place("Divide Curve From Mid By Plane").Wire(0, X10).Wire(1, Plane.WorldYZ).Wire(2, -1.0).Solve();
            Assert.Contains("not positive", zero.Messages(GH_RuntimeMessageLevel.Error).Single());
        }

        [Fact]
        public void ExtendLinesRunsLinesToTheBoundariesSeenInThePlane()
        {
            // The boundaries lie at z=0, yet the second line at z=5 is still extended to y=0, so
            // crossings are found in plan. The third line overshoots both x boundaries and is cut
            // back to them.
            var c = Host.Place("Extend Lines")
                .Wire(0, new LineCurve(new Point3d(2, 2, 0), new Point3d(4, 2, 0)), new LineCurve(new Point3d(3, 1, 5), new Point3d(3, 3, 5)),
                    new LineCurve(new Point3d(-3, 4, 0), new Point3d(12, 4, 0)))
                .Wire(1, new LineCurve(new Point3d(0, -5, 0), new Point3d(0, 15, 0)), new LineCurve(new Point3d(8, -5, 0), new Point3d(8, 15, 0)),
                    new LineCurve(new Point3d(-5, 0, 0), new Point3d(15, 0, 0))).Solve();
            List<Curve> lines = c.Out<Curve>(0);
            Near(new Point3d(0, 2, 0), new Point3d(8, 2, 0), lines[0]);
            // Only the start moves: nothing in the boundaries lies beyond y=3.
            Near(new Point3d(3, 0, 5), new Point3d(3, 3, 5), lines[1]);
            Near(new Point3d(0, 4, 0), new Point3d(8, 4, 0), lines[2]);
            Assert.Equal("To boundaries", c.Message);
        }

        [Fact]
        public void ExtendLineToPlaneReachesThePlane()
        {
            var c = Host.Place("Extend Line To Plane").Wire(0, X10, Hook).Wire(1, new Plane(new Point3d(12, 0, 0), Vector3d.XAxis)).Solve();
            Near(new Point3d(0, 0, 0), new Point3d(12, 0, 0), c.Out<Curve>(0)[0]);
            // The hook is taken as the straight line from its start to its end, direction (4,3,0).
            // Reaching x=12 gives (12,9,0).
            Near(new Point3d(0, 0, 0), new Point3d(12, 9, 0), c.Out<Curve>(0)[1]);
            Assert.Equal(new object[] { new Point3d(12, 0, 0), new Point3d(12, 9, 0) }, c.Out(1));
            // X10 lies in WorldZX, so it never crosses it, and the output is empty.
            Assert.Empty(Host.Place("Extend Line To Plane").Wire(0, X10).Wire(1, Plane.WorldZX).Solve().Out(0));
        }

        [Fact]
        public void OffsetCapOutlinesTheCurve()
        {
            PolylineCurve square = Loop(new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0));
            var c = Host.Place("Offset Cap").Wire(0, X10, square).Wire(1, 2.0).Solve();
            Curve both = c.Out<Curve>(0)[0];
            Assert.True(both.IsClosed);
            // Both sides with flat caps give 10 + 10 + 4 + 4 = 28.
            Assert.Equal(28, both.GetLength(), 9);
            Assert.Equal(new[] { -2.0, 2.0 }, new[] { Box(both).Min.Y, Box(both).Max.Y });
            // The square's two offsets keep sharp corners: 14 × 4 = 56 outside, 6 × 4 = 24 inside.
            Assert.Equal(new[] { 56.0, 24.0 }, c.Out<Curve>(0).Skip(1).Select(x => Math.Round(x.GetLength(), 9)));
            var exact = Host.Place("Offset Cap").Wire(0, square).Wire(1, 2.0).Wire(3, false).Solve();
            Assert.Equal(new[] { 56.0, 24.0 }, exact.Out<Curve>(0).Select(x => Math.Round(x.GetLength(), 9)));
            var side = Host.Place("Offset Cap").Wire(0, X10).Wire(1, 2.0).Wire(2, false).Wire(3, false).Solve();
            // One side only: a 10 by 2 band, 10 + 10 + 2 + 2 = 24.
            Assert.Equal(24, side.Out<Curve>(0).Single().GetLength(), 9);
            Assert.Empty(side.Messages(GH_RuntimeMessageLevel.Warning));
            // A vertical line has no offset plane. It gives nothing, and no error.
            var upright = Host.Place("Offset Cap").Wire(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 0, 10))).Wire(1, 2.0).Wire(3, false).Solve();
            Assert.Empty(upright.Out(0));
            Assert.Empty(upright.Messages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void OffsetInnerShrinksClosedCurvesAndKeepsZeroDistance()
        {
            // This square runs clockwise, unlike the one above, so "inner" does not depend on
            // winding.
            PolylineCurve square = Loop(new Point3d(0, 0, 0), new Point3d(0, 10, 0), new Point3d(10, 10, 0), new Point3d(10, 0, 0));
            var c = Host.Place("Offset Inner").Wire(0, square).Wire(1, 1.0).Solve();
            BoundingBox inner = Box(c.Out(0).Single());
            Assert.Equal(new[] { 1.0, 1.0, 9.0, 9.0 }, new[] { inner.Min.X, inner.Min.Y, inner.Max.X, inner.Max.Y }.Select(x => Math.Round(x, 9)));
            var open = Host.Place("Offset Inner").Wire(0, Hook).Wire(1, 1.0).Solve();
            // The hook turns left, so its inner side is the left. Offsetting by 1 gives y=1 on the
            // first leg and x=3 on the second.
            Near(new Point3d(0, 1, 0), new Point3d(3, 3, 0), open.Out<Curve>(0).Single());
            var zero = Host.Place("Offset Inner").Wire(0, Hook).Wire(1, 0.0).Solve();
            // A zero distance returns the curve unchanged, length 7.
            Assert.Equal(7, zero.Out<Curve>(0).Single().GetLength(), 9);
        }

        [Fact]
        public void OffsetZMovesAlongTheNormalOrAVectorAndReportsBadDirections()
        {
            // A number moves the hook 2 along its plane's normal (Z). A vector moves it by that
            // vector.
            var c = Host.Place("Offset Z").Wire(0, Hook).Wire(1, 2.0, new Vector3d(1, 0, 3)).Solve();
            Near(new Point3d(0, 0, 2), new Point3d(4, 3, 2), c.Out<Curve>(0)[0]);
            Near(new Point3d(1, 0, 3), new Point3d(5, 3, 3), c.Out<Curve>(0)[1]);
            // A straight line has no plane, so a number leaves it where it is, with a warning.
            var straight = Host.Place("Offset Z").Wire(0, X10).Wire(1, 2.0).Solve();
            Assert.Contains("no plane", straight.Messages(GH_RuntimeMessageLevel.Warning).Single());
            Near(new Point3d(0, 0, 0), new Point3d(10, 0, 0), straight.Out<Curve>(0).Single());
            var text = Host.Place("Offset Z").Wire(0, X10).Wire(1, "up").Solve();
            Assert.Contains("vector or a number", text.Messages(GH_RuntimeMessageLevel.Error).Single());
            Assert.Empty(text.Out(0));
        }

        [Fact]
        public void ProjectCurveLooseMovesControlPointsOntoMeshesAndBreps()
        {
            Mesh floor = Mesh.CreateFromPlane(new Plane(new Point3d(0, 0, -2), Vector3d.ZAxis), new Interval(3, 20), new Interval(-20, 20), 2, 2);
            Brep roof = Brep.CreateFromCornerPoints(new Point3d(-1, -1, 7), new Point3d(2, -1, 7), new Point3d(2, 9, 7), new Point3d(-1, 9, 7), 0.001);
            // Each control point goes along ±Z to whichever target lies over or under it. Points
            // at x=0 reach the roof at z=7, and points at x=4 and x=10 reach the floor at z=-2.
            var c = Host.Place("Project Curve Loose").Wire(0, Hook, X10).Wire(1, new Vector3d(0, 0, 1)).Wire(2, floor, roof).Solve();
            NurbsCurve hook = c.Out<NurbsCurve>(0)[0];
            Assert.Equal(new[] { new Point3d(0, 0, 7), new Point3d(4, 0, -2), new Point3d(4, 3, -2) }, hook.Points.Select(p => p.Location));
            Assert.Equal(new[] { 7.0, -2.0 }, c.Out<NurbsCurve>(0)[1].Points.Select(p => p.Location.Z));
            // A curve as target is neither mesh nor brep, so nothing is projected.
            var none = Host.Place("Project Curve Loose").Wire(0, Hook).Wire(2, X10).Solve();
            Assert.Empty(none.Out(0));
        }

        [Fact]
        public void ShowCurveDirectionDrawsStartsArrowsAndCurves()
        {
            var c = Host.Place("Show Curve Direction").Wire(0, X10, Ring).Solve();
            List<Rhino.Display.DrawRecord> drawn = c.Preview();
            Assert.Equal(3, drawn.Count(d => d.Kind == "ArrowHead"));
            Near(new[] { new Point3d(0, 0, 0), new Point3d(6, 2, 0) }, drawn.Where(d => d.Kind == "Point").Select(d => d.Geometry).ToList());
            Assert.Equal(2, drawn.Count(d => d.Kind == "Curve"));
            // The first arrow head is drawn at X10's end.
            Assert.Equal(new Point3d(10, 0, 0), ((Line)drawn.First(d => d.Kind == "ArrowHead").Geometry).To);
            c.Locked = true;
            // A locked component draws nothing.
            Assert.Empty(c.Preview());
        }

        [Fact]
        public void ShrinkAndExtendCurveTrimsPositiveAndExtendsNegativeLengths()
        {
            // A positive length trims and a negative one extends. X10 runs 2..13, and the hook's
            // last leg is extended by 3 from (4,3) to (4,6).
            var c = Host.Place("Shrink And Extend Curve").Wire(0, X10, Hook).Wire(1, 2.0).Wire(2, -3.0).Solve();
            Near(new Point3d(2, 0, 0), new Point3d(13, 0, 0), c.Out<Curve>(0)[0]);
            Near(new Point3d(2, 0, 0), new Point3d(4, 6, 0), c.Out<Curve>(0)[1]);
        }

        [Fact]
        public void SlopeLineRisesByTheSlopeOverItsPlanLength()
        {
            // Only the end point's x and y are used. Plan length 5 × 0.5 gives z 2.5. From (0,0,2)
            // the plan length is √41, so z = 2 + 0.5√41.
            var c = Host.Place("SlopeLine").Wire(0, new Point3d(1, 1, 0), new Point3d(0, 0, 2)).Wire(1, new Point3d(4, 5, 7)).Wire(2, 0.5).Solve();
            Assert.Equal(new object[] { new Line(1, 1, 0, 4, 5, 2.5), new Line(0, 0, 2, 4, 5, 2 + 0.5 * Math.Sqrt(41)) }, c.Out(0));
            // Start and end coincide in plan, so there is no line.
            Assert.Empty(Host.Place("SlopeLine").Wire(0, new Point3d(4, 5, 0)).Wire(1, new Point3d(4, 5, 7)).Solve().Out(0));
        }

        [Fact]
        public void TextFlowOnCurveWritesLettersAlongTheCurve()
        {
            var flat = Host.Place("Text Flow On Curve").Wire(0, "II").Solve();
            Assert.Equal("Font: Arial", flat.Message);
            List<BoundingBox> letters = flat.Out(0).Select(Box).ToList();
            Assert.Equal(2, letters.Count);
            Assert.True(letters[0].Max.X < letters[1].Min.X);
            Assert.InRange(letters[0].Max.Y - letters[0].Min.Y, 6, 12);
            var along = Host.Place("Text Flow On Curve").Wire(0, "IO").Wire(1, X10).Solve();
            List<BoundingBox> boxes = along.Out(0).Select(Box).ToList();
            Assert.Equal(2, boxes.Count);
            // Along a curve the text spans it exactly, from x=0 to 10, and letters sit centred on
            // it.
            Assert.Equal(0, boxes[0].Min.X, 6);
            Assert.Equal(10, boxes[1].Max.X, 6);
            Assert.Equal(-boxes[1].Min.Y, boxes[1].Max.Y, 6);
            var dot = Host.Place("Text Flow On Curve").Wire(0, "I").Wire(1, new LineCurve(new Point3d(1, 1, 0), new Point3d(1, 1, 0))).Solve();
            Assert.Contains("too short", dot.Messages(GH_RuntimeMessageLevel.Error).Single());
        }

        [Fact]
        public void CurveChargePushesAwayFromTheCurve()
        {
            var c = Host.Place("Curve Charge").Wire(0, X10).Wire(3, 0, 4).Solve();
            List<IGH_FieldElement> fields = c.Out<GH_Field>(0).Select(f => f.Elements.Single()).ToList();
            // Both forces fit 2/d² away from the nearest curve point: d=2 gives 0.5, and d=3 past
            // the end gives 2/9 along +X.
            Assert.True(new Vector3d(0, 0.5, 0).EpsilonEquals(fields[0].Force(new Point3d(5, 2, 0)), 1e-9));
            Assert.True(new Vector3d(0, 0.2850195434, 0).EpsilonEquals(fields[1].Force(new Point3d(5, 2, 0)), 1e-9));
            Assert.True(new Vector3d(2.0 / 9, 0, 0).EpsilonEquals(fields[0].Force(new Point3d(13, 0, 0)), 1e-9));
            // A negative value for input 2 gives no field.
            Assert.Empty(Host.Place("Curve Charge").Wire(0, X10).Wire(2, -1.0).Solve().Out(0));
        }

        [Fact]
        public void RoofLinesNeedsAPlanarOutline()
        {
            var flat = Host.Place("Roof Lines").Wire(0, Loop(new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 6, 0), new Point3d(0, 6, 0))).Solve();
            Assert.Empty(flat.Messages(GH_RuntimeMessageLevel.Error));
            // The outline is solved once.
            Assert.Equal(1, flat.RunCount);
            var bent = Host.Place("Roof Lines").Wire(0, Loop(new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 6, 3), new Point3d(0, 6, 0))).Solve();
            Assert.Contains("not planar", bent.Messages(GH_RuntimeMessageLevel.Error).Single());
        }

        [Fact]
        public void RoofLinesGivesWholeBisectorsWhereNoThreeMeet()
        {
            // In a 10 by 6 outline no three corner bisectors meet: each is given whole, from its corner through the outline's box.
            Point3d[] corners = { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 6, 0), new Point3d(0, 6, 0) };
            List<Curve> lines = Host.Place("Roof Lines").Wire(0, Loop(corners)).Solve().Out<Curve>(0);
            Assert.Equal(4, lines.Count);
            Assert.All(lines, l => Assert.Contains(l.PointAtStart, corners));
            // 8√2 is 8 along each axis.
            Assert.All(lines, l => Assert.Equal(8 * Math.Sqrt(2), l.GetLength(), 6));
        }

        [Fact]
        public void RoofLinesGivesTheCornerBisectors()
        {
            Point3d[] corners = { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 6, 0), new Point3d(0, 6, 0) };
            // A LineCurve cast exposes each result's Line.
            var lines = Host.Place("Roof Lines").Wire(0, Loop(corners)).Wire(1, 0.01).Solve().Out<LineCurve>(0).Select(l => l.Line).ToList();
            Assert.Equal(4, lines.Count);
            // each runs through a corner of the outline, halfway between its two sides (at 45° to them)
            Assert.All(corners, p => Assert.Contains(lines, l => l.DistanceTo(p, true) < 1e-9 && Math.Abs(Math.Abs(l.Direction.X) - Math.Abs(l.Direction.Y)) < 1e-9));
        }
    }
}
