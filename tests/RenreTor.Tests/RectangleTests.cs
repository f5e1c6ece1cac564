using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    public class RectangleTests
    {
        private static Point3d P(double x, double y, double z = 0) => new Point3d(x, y, z);
        private static PolylineCurve Loop(params Point3d[] pts) => new PolylineCurve(pts.Concat(new[] { pts[0] }));
        // 4 x 2 in XY, counter-clockwise from the origin; 2 x 4 at (1,1); 4 x 2 standing in XZ, from its top left
        private static PolylineCurve R1 => Loop(P(0, 0), P(4, 0), P(4, 2), P(0, 2));
        private static PolylineCurve R2 => Loop(P(1, 1), P(3, 1), P(3, 5), P(1, 5));
        private static PolylineCurve Wall => Loop(P(0, 0, 2), P(4, 0, 2), P(4, 0, 0), P(0, 0, 0));
        private static PolylineCurve Open => new PolylineCurve(new[] { P(0, 0), P(4, 0), P(4, 2) });

        private static Point3d[] Pts(object curve)
        {
            Assert.True(((Curve)curve).TryGetPolyline(out Polyline pl), $"{curve} is no polyline");
            return pl.ToArray();
        }
        private static void Near(Point3d want, Point3d got) => Assert.True(want.DistanceTo(got) < 1e-6, $"{got} is not {want}");
        private static void Near(object curve, params Point3d[] want)
        {
            Point3d[] got = curve is Line l ? new[] { l.From, l.To } : Pts(curve);
            Assert.Equal(want.Length, got.Length);
            for (int i = 0; i < want.Length; i++) Near(want[i], got[i]);
        }
        private static void Closed(object curve, params Point3d[] want) => Near(curve, want.Concat(new[] { want[0] }).ToArray());

        [Fact]
        public void BoundingRectangleMergesOrBoundsEachFromTheMenu()
        {
            var c = Host.Place("Bounding Rectangle").Wire(0, new LineCurve(P(0, 0), P(2, 3)), R2, P(-1, 4, 7)).Solve();
            var merged = (Rectangle3d)c.Out(0).Single();
            Near(P(-1, 0), merged.Corner(0));
            Near(P(3, 5), merged.Corner(2));
            Assert.Equal("Merge Bounding Boxes", c.Message);

            c.ClickMenu("Merge Bounding Boxes");
            c.Solve();
            var each = c.Out<Rectangle3d>(0);
            Assert.Equal("Individual Bounding Boxes", c.Message);
            Assert.Equal(new[] { 2.0, 2, 0 }, each.Select(r => r.Width));
            Assert.Equal(new[] { 3.0, 4, 0 }, each.Select(r => r.Height));
            Near(P(1, 1), each[1].Corner(0));
        }

        [Fact]
        public void DeconstructRectangleGivesPlaneAndSize()
        {
            var tilted = new Plane(P(1, 2, 3), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1));
            var c = Host.Place("DeconstructRectangle").Wire(0, new Rectangle3d(Plane.WorldXY, 3, 4), new Rectangle3d(tilted, new Interval(-1, 1), new Interval(0, 5))).Solve();
            Assert.Equal(new[] { Plane.WorldXY, tilted }, c.Out<Plane>(0));
            Assert.Equal(new object[] { 3.0, 2.0 }, c.Out(1));
            Assert.Equal(new object[] { 4.0, 5.0 }, c.Out(2));
        }

        [Fact]
        public void OffsetRecMovesTheNamedSidesInwards()
        {
            // R1 read as it stands: T moves side 3-0 (x = 0); read top/bottom/left/right: T moves the top (y = 2).
            var asIs = Host.Place("OffsetRec").Wire(0, R1).Wire(1, 0.5).Wire(5, false).Solve();
            Closed(asIs.Out(0).Single(), P(0.5, 0), P(4, 0), P(4, 2), P(0.5, 2));
            Closed(asIs.Out(1).Single(), P(0, 0), P(0.5, 0), P(0.5, 2), P(0, 2));
            Assert.Equal("非自动判定", asIs.Message);

            var c = Host.Place("OffsetRec").Wire(0, R1, R2).Wire(1, 0.5, 0.0).Wire(3, 0.0, 0.5).Wire(4, 0.0, 0.5).Wire(5, true).Solve();
            Assert.Equal("自动判定上下左右", c.Message);
            var mid = c.Out(0);
            Closed(mid[0], P(4, 1.5), P(4, 0), P(0, 0), P(0, 1.5));
            Closed(mid[1], P(2.5, 5), P(2.5, 1), P(1.5, 1), P(1.5, 5));
            var first = c.Out(1);
            Closed(first[0], P(4, 2), P(4, 1.5), P(0, 1.5), P(0, 2));
            Closed(first[1], P(1.5, 5), P(1.5, 1), P(1, 1), P(1, 5));
            Closed(c.Out(2).Single(), P(3, 5), P(3, 1), P(2.5, 1), P(2.5, 5));

            Assert.Empty(Host.Place("OffsetRec").Wire(0, Open).Wire(1, 0.5).Solve().Out(0));
        }

        [Fact]
        public void OffsetRectangleEdgeByVectorMeasuresAlongTheDirection()
        {
            var c = Host.Place("Offset Rectangle Edge By Vector").Wire(0, R1, R1).Wire(1, 1.0, 0.0).Wire(4, 0.0, 0.5)
                .Wire(5, new Vector3d(1, 0, 0), new Vector3d(0, 2, 0)).Solve();
            var moved = c.Out(0);
            Closed(moved[0], P(1, 0), P(4, 0), P(4, 2), P(1, 2));
            Closed(moved[1], P(0, 0.5), P(4, 0.5), P(4, 2), P(0, 2));
            var strips = c.Out(1);
            Closed(strips[0], P(0, 0), P(1, 0), P(1, 2), P(0, 2));
            Closed(strips[1], P(0, 0), P(4, 0), P(4, 0.5), P(0, 0.5));

            // two opposite sides give two strips; a zero direction gives nothing
            var both = Host.Place("Offset Rectangle Edge By Vector").Wire(0, R1, R1).Wire(1, 1.0).Wire(2, 0.5)
                .Wire(5, new Vector3d(1, 1, 0), Vector3d.Zero).Solve();
            double d = Math.Sqrt(2);
            Closed(both.Out(1).Single(), P(0, 0), P(d, 0), P(d, 2), P(0, 2));
            Closed(both.Out(2).Single(), P(4 - d / 2, 0), P(4, 0), P(4, 2), P(4 - d / 2, 2));
            Assert.Single(both.Out(0));
        }

        [Fact]
        public void PlaneShearTransformCarriesThePointAndScales()
        {
            var to = new Plane(P(10, 0), Vector3d.XAxis, Vector3d.YAxis);
            var c = Host.Place("Plane Shear Transform").Wire(0, Plane.WorldXY).Wire(1, P(0, 0, 1)).Wire(3, to).Wire(4, P(11, 0, 1))
                .Wire(6, new Point(P(2, 3, 4)), new LineCurve(P(0, 0, 1), P(1, 1, 0))).Solve();
            var moved = c.Out(1);
            Near(P(16, 3, 4), (Point3d)moved[0]);
            Near(P(11, 0, 1), ((Curve)moved[1]).PointAtStart);
            Near(P(11, 1, 0), ((Curve)moved[1]).PointAtEnd);
            Near(P(11, 0, 1), (Transform)c.Out(0).Single() * P(0, 0, 1));

            var scaled = Host.Place("Plane Shear Transform").Wire(0, Plane.WorldXY).Wire(1, P(0, 0, 1)).Wire(2, P(2, 1, 0))
                .Wire(3, to).Wire(4, P(11, 0, 1)).Wire(5, P(14, 3, 0)).Solve();
            Near(P(18, 9, 4), (Transform)scaled.Out(0).Single() * P(2, 3, 4));
            Assert.Empty(scaled.Out(1));

            // a source point on the source plane gives no height to shear by: no transform
            Assert.Empty(Host.Place("Plane Shear Transform").Wire(0, Plane.WorldXY).Wire(1, P(1, 1, 0)).Wire(3, to).Wire(4, P(11, 0, 1)).Solve().Out(0));
        }

        [Fact]
        public void PointAtRectangleGoesBothWays()
        {
            var c = Host.Place("Point At Rectangle").Wire(0, R1, R2).Wire(1, P(0.5, 0.5), P(0.25, 1)).Wire(2, P(1, 1), P(2, 2)).Solve();
            Near(P(2, 1), (Point3d)c.Out(0)[0]);
            Near(P(1.5, 5), (Point3d)c.Out(0)[1]);
            Near(P(0.25, 0.5), (Point3d)c.Out(1)[0]);
            Near(P(0.5, 0.25), (Point3d)c.Out(1)[1]);
            // an open curve: the points come out as given
            Near(P(1, 1), (Point3d)Host.Place("Point At Rectangle").Wire(0, Open).Wire(2, P(1, 1)).Solve().Out(1).Single());
        }

        [Fact]
        public void PointToRectangleCentresOnThePlane()
        {
            var c = Host.Place("Point To Rectangle").Wire(0, new Plane(P(1, 1), Vector3d.ZAxis), Plane.WorldYZ).Wire(1, 4.0, 2.0).Wire(2, 2.0, 0.0).Solve();
            var r = c.Out<Rectangle3d>(0).Single();
            Assert.Equal(4, r.Width, 9);
            Assert.Equal(2, r.Height, 9);
            Near(P(1, 1), r.Center);
            var square = Host.Place("Point To Rectangle").Wire(0, Plane.WorldYZ).Wire(1, 3.0).Solve().Out<Rectangle3d>(0).Single();
            Assert.Equal(3, square.Height, 9);
            Near(P(0, -1.5, -1.5), square.Corner(0));
        }

        [Fact]
        public void RectangleDiamondSubdivideMeshesCurvesAndSurfaces()
        {
            var c = Host.Place("Rectangle Diamond Subdivide").Wire(0, R1, NurbsSurface.CreateFromCorners(P(0, 0), P(4, 0), P(4, 2), P(0, 2))).Wire(1, 2).Wire(2, 2).Solve();
            Assert.Equal(new[] { "No RenreTor licence was found." }, Host.Place("Rectangle Diamond Subdivide").Messages(GH_RuntimeMessageLevel.Blank));
            foreach (Mesh mesh in c.Out<Mesh>(0))
            {
                Assert.Equal(8, mesh.Vertices.Count);
                Assert.Equal(5, mesh.Faces.Count);
            }
            Closed(c.Out(1)[0], P(0, 1), P(2, 0), P(4, 1), P(2, 2));
            Closed(c.Out(1)[1], P(0, 1), P(2, 0), P(4, 1), P(2, 2));
            Assert.Equal(new[] { P(2, 0), P(0, 1), P(4, 1), P(2, 2) }, c.Out<Point3d>(2).Take(4));

            var bad = Host.Place("Rectangle Diamond Subdivide").Wire(0, R1, P(1, 1)).Wire(1, 1, 2).Wire(2, 2).Solve();
            Assert.Equal(new[] { "The input is no rectangle (a closed polyline of four sides), or a count is less than 2.",
                "The geometry is neither a surface nor a curve." }, bad.Messages(GH_RuntimeMessageLevel.Error));
            Assert.Empty(bad.Out(0));
            Assert.Empty(Host.Place("Rectangle Diamond Subdivide").Wire(0, R1).Wire(1, 0).Solve().Out(0));
        }

        [Fact]
        public void RectangleMoveOneSideTakesTheSideModuloFour()
        {
            var c = Host.Place("Rectangle Move One Side").Wire(0, R1).Wire(1, new Vector3d(0, -1, 0)).Wire(2, 0, 5, -1).Solve();
            var moved = c.Out(0);
            Closed(moved[0], P(0, -1), P(4, -1), P(4, 2), P(0, 2));
            Closed(moved[1], P(0, 0), P(4, -1), P(4, 1), P(0, 2));
            Closed(moved[2], P(0, -1), P(4, 0), P(4, 2), P(0, 1));
            var bad = Host.Place("Rectangle Move One Side").Wire(0, Open).Solve();
            Assert.Single(bad.Messages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void RectangleShearTransformMapsCornerAndSides()
        {
            var to = Loop(P(10, 0), P(12, 0), P(13, 3), P(11, 3));
            var c = Host.Place("Rectangle Shear Transform").Wire(0, R1).Wire(1, to).Wire(3, new Point(P(2, 1, 5)), R1).Solve();
            Assert.Equal("ReplaceND", c.Message);
            var xform = (Transform)c.Out(0).Single();
            foreach (var (a, b) in new[] { (P(0, 0), P(10, 0)), (P(4, 0), P(12, 0)), (P(4, 2), P(13, 3)), (P(0, 2), P(11, 3)) })
                Near(b, xform * a);
            Near(P(11.5, 1.5, 5), (Point3d)c.Out(1)[0]);
            Closed(c.Out(1)[1], P(10, 0), P(12, 0), P(13, 3), P(11, 3));

            var tilted = Host.Place("Rectangle Shear Transform").Wire(0, R1).Wire(1, to).Wire(2, new Vector3d(1, 0, 1)).Solve();
            Assert.Equal("Enabled", tilted.Message);
            Near(P(16.5, 1.5, 5), (Transform)tilted.Out(0).Single() * P(2, 1, 5));
            Assert.Empty(Host.Place("Rectangle Shear Transform").Wire(0, Open).Wire(1, to).Solve().Out(0));
        }

        [Fact]
        public void RemoveSideComponentsOpenTheRectangle()
        {
            // aligned, the standing rectangle starts at its bottom side: (4,0,0), (0,0,0), (0,0,2), (4,0,2)
            var bottom = Host.Place("Remove Bottom Side").Wire(0, Wall).Solve();
            Near(bottom.Out(0).Single(), P(0, 0, 0), P(0, 0, 2), P(4, 0, 2), P(4, 0, 0));
            Near(bottom.Out(1).Single(), P(4, 0, 0), P(0, 0, 0));
            Near(Host.Place("Remove Bottom Side").Wire(0, Wall).Wire(1, false).Solve().Out(1).Single(), P(0, 0, 2), P(4, 0, 2));
            Near(Host.Place("Remove Left Side").Wire(0, Wall).Solve().Out(1).Single(), P(4, 0, 2), P(4, 0, 0));
            Near(Host.Place("Remove Top Side").Wire(0, Wall).Solve().Out(1).Single(), P(0, 0, 2), P(4, 0, 2));
            var right = Host.Place("Remove Right Side").Wire(0, Wall).Solve();
            Near(right.Out(0).Single(), P(0, 0, 2), P(4, 0, 2), P(4, 0, 0), P(0, 0, 0));
            Near(right.Out(1).Single(), P(0, 0, 0), P(0, 0, 2));
            Assert.Empty(Host.Place("Remove Right Side").Wire(0, Open).Solve().Out(0));
        }

        [Fact]
        public void RectangleSubdivideGivesOneBranchPerRow()
        {
            var c = Host.Place("Rectangle Subdivide").Wire(0, R1).Wire(1, 2).Wire(2, 2).Solve();
            Assert.Equal(new[] { "No RenreTor licence was found." }, Host.Place("Rectangle Subdivide").Messages((GH_RuntimeMessageLevel)255));
            Assert.Equal(2, c.Paths(0).Count);
            var row1 = c.Branch(0, 1);
            Closed(row1[0], P(0, 1), P(2, 1), P(2, 2), P(0, 2));
            Closed(row1[1], P(2, 1), P(4, 1), P(4, 2), P(2, 2));
            // counts below 1 count as 1
            Closed(Host.Place("Rectangle Subdivide").Wire(0, R2).Wire(1, 0).Wire(2, -3).Solve().Out(0).Single(), P(1, 1), P(3, 1), P(3, 5), P(1, 5));
        }

        [Fact]
        public void RectangleSubdivideSideDividesEitherPair()
        {
            var c = Host.Place("Rectangle Subdivide Side").Wire(0, R1, R1).Wire(1, 2, 0).Wire(2, true, false).Solve();
            var lines = c.Out(0);
            Assert.Equal(5, lines.Count);
            Near(lines[1], P(0, 1), P(4, 1));
            Near(lines[3], P(0, 0), P(0, 2));
            Near(lines[4], P(4, 0), P(4, 2));
            var strips = c.Out(1);
            Closed(strips[0], P(0, 0), P(4, 0), P(4, 1), P(0, 1));
            Closed(strips[2], P(0, 0), P(0, 2), P(4, 2), P(4, 0));
            var bad = Host.Place("Rectangle Subdivide Side").Wire(0, Open).Solve();
            Assert.Equal(new[] { "The curve is no rectangle (a closed polyline of four sides)." }, bad.Messages(GH_RuntimeMessageLevel.Warning));
        }

        [Fact]
        public void RectangleToMeshSpansTwoTriangles()
        {
            Assert.Equal(new[] { "No user data file was found: there is no login for this plug-in." }, Host.Place("Rectangle To Mesh").Messages(GH_RuntimeMessageLevel.Blank));
            var meshes = Host.Place("Rectangle To Mesh").Wire(0, R1, R2, Open).Solve().Out<Mesh>(0);
            Assert.Equal(2, meshes.Count);
            Assert.Equal(new[] { 2, 2 }, meshes.Select(m => m.Faces.Count(f => f.IsTriangle)));
            Assert.Equal(new[] { 8.0, 8.0 }, meshes.Select(m => Math.Round(AreaMassProperties.Compute(m).Area, 9)));
        }

        [Fact]
        public void RectangleToSurfaceSpansTheCorners()
        {

            var srfs = Host.Place("Rectangle To Surface").Wire(0, R1, R2, Open).Solve().Out<Brep>(0);
            Assert.Equal(2, srfs.Count);
            Assert.Equal(new[] { 8.0, 8.0 }, srfs.Select(b => Math.Round(b.GetArea(), 9)));
            Near(P(3, 5), srfs[1].GetBoundingBox(true).Max);
        }

        [Fact]
        public void RectangleToVerticalStartsAtTheLowestSide()
        {
            var c = Host.Place("Rectangle To Vertical").Wire(0, Wall, Wall, R1).Wire(1, Vector3d.ZAxis, -Vector3d.ZAxis, -Vector3d.YAxis).Solve();
            var r = c.Out(0);
            Closed(r[0], P(4, 0, 0), P(0, 0, 0), P(0, 0, 2), P(4, 0, 2));
            Closed(r[1], P(0, 0, 2), P(4, 0, 2), P(4, 0, 0), P(0, 0, 0));
            Closed(r[2], P(4, 2), P(0, 2), P(0, 0), P(4, 0));
        }

        [Fact]
        public void RectangleXYLinesGivesMiddleLinesOrSides()
        {
            var c = Host.Place("Rectangle XY Lines").Wire(0, R1, R2).Wire(1, true, false).Solve();
            Near(c.Out(0)[0], P(0, 1), P(4, 1));
            Near(c.Out(1)[0], P(2, 0), P(2, 2));
            Near(c.Out(0)[1], P(1, 1), P(3, 1));
            Near(c.Out(1)[1], P(1, 1), P(1, 5));
        }

        [Fact]
        public void SplitRectangleWithCurveCutsWhereTheProjectedCurveCrosses()
        {
            var byCurve = Host.Place("Split Rectangle With Curve").Wire(0, R1, R2).Wire(1, new LineCurve(P(2, -1, 5), P(2, 6, 5))).Solve();
            Closed(byCurve.Out(0)[0], P(0, 0), P(2, 0), P(2, 2), P(0, 2));
            Closed(byCurve.Out(1)[0], P(2, 0), P(4, 0), P(4, 2), P(2, 2));
            Closed(byCurve.Out(0)[1], P(1, 1), P(2, 1), P(2, 5), P(1, 5));
            var none = Host.Place("Split Rectangle With Curve").Wire(0, R1).Solve();
            Closed(none.Out(0).Single(), P(0, 0), P(4, 0), P(4, 2), P(0, 2));
            Assert.Empty(none.Out(1));
        }

        [Fact]
        public void SplitRectangleWithPlaneCutsEitherPairOfSides()
        {

            var byPlane = Host.Place("Split Rectangle With Plane").Wire(0, R1, R1, Open).Wire(1, new Plane(P(1, 0), Vector3d.XAxis), new Plane(P(0, 1.5), Vector3d.YAxis)).Solve();
            Closed(byPlane.Out(0)[0], P(0, 0), P(1, 0), P(1, 2), P(0, 2));
            Closed(byPlane.Out(1)[0], P(1, 0), P(4, 0), P(4, 2), P(1, 2));
            Closed(byPlane.Out(0)[1], P(0, 0), P(4, 0), P(4, 1.5), P(0, 1.5));
            Closed(byPlane.Out(1)[1], P(0, 1.5), P(4, 1.5), P(4, 2), P(0, 2));
            Assert.Equal(new[] { "The curve is no rectangle (a closed polyline of four sides)." }, byPlane.Messages(GH_RuntimeMessageLevel.Warning));
            // a plane through two neighbouring sides cuts off a corner, not a rectangle: the rectangle stays whole
            var corner = Host.Place("Split Rectangle With Plane").Wire(0, R1).Wire(1, new Plane(P(3, 0), new Vector3d(1, -1, 0))).Solve();
            Closed(corner.Out(0).Single(), P(0, 0), P(4, 0), P(4, 2), P(0, 2));
            Assert.Empty(corner.Out(1));
        }

        [Fact]
        public void TwoLinesToRecJoinsTheEnds()
        {
            var same = Host.Place("2 Lines to Planar Rec").Wire(0, new LineCurve(P(0, 0), P(4, 0)), new LineCurve(P(0, 2), P(4, 2))).Solve();
            var rec = (Curve)same.Out(0).Single();
            Assert.True(rec.IsClosed);
            Assert.Equal(12, rec.GetLength(), 9);
            var turned = Host.Place("2 Lines to Planar Rec").Wire(0, new LineCurve(P(0, 0), P(4, 0)), new LineCurve(P(4, 2), P(0, 2))).Wire(1, false).Solve();
            Assert.Equal("Lines are in different directions", turned.Message);
            Assert.Equal(12, ((Curve)turned.Out(0).Single()).GetLength(), 9);
            Assert.Empty(Host.Place("2 Lines to Planar Rec").Wire(0, new LineCurve(P(0, 0), P(4, 0))).Solve().Out(0));
        }
    }
}
