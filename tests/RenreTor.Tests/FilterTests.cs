using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        /// <summary>
        /// A closed planar curve, so its area is width × height.
        /// </summary>
        internal static Curve Rect(double x0, double y0, double x1, double y1) =>
            new Rectangle3d(Plane.WorldXY, new Point3d(x0, y0, 0), new Point3d(x1, y1, 0)).ToNurbsCurve();

        internal static Curve Segment(double x0, double y0, double z0, double x1, double y1, double z1) =>
            new LineCurve(new Point3d(x0, y0, z0), new Point3d(x1, y1, z1));
    }

    public class FilterTests
    {
        [Fact]
        public void FilterByAreaKeepsTheAreasInRangeWithTheirData()
        {
            Mesh quad = Mesh.CreateFromPlane(Plane.WorldXY, new Interval(0, 1), new Interval(0, 1), 1, 1);
            Brep box = Brep.CreateFromBox(new BoundingBox(0, 0, 0, 1, 2, 3));
            // Areas: 2×3 = 6, 4×5 = 20, the open segment has none, the quad 1, and the 1×2×3 box
            // 2(2+3+6) = 22. Only 6 lies in 2..10.
            var c = Host.Place("Filter By Area")
                .Wire(0, Host.Rect(0, 0, 2, 3), Host.Rect(0, 0, 4, 5), Host.Segment(0, 0, 0, 5, 0, 0), quad, box)
                .Wire(1, 2).Wire(2, 10).Wire(3, "a", "b", "c", "d", "e").Solve();
            var areas = c.Out<double>(2);
            Assert.Equal(new[] { 6.0, 20.0, 1.0, 22.0 }, areas.Where(a => !double.IsNaN(a)).Select(a => System.Math.Round(a, 6)));
            // The area list keeps the input order, with NaN at the segment's place.
            Assert.True(double.IsNaN(areas[2]));
            Assert.Equal(new object[] { "a" }, c.Out(1));
            // The kept rectangle's perimeter is 2 + 3 + 2 + 3 = 10.
            Assert.Equal(10, c.Out<Curve>(0).Single().GetLength(), 6);

            // No upper bound when Max is 0; no linked data when the lists differ in length.
            var open = Host.Place("Filter By Area").Wire(0, Host.Rect(0, 0, 2, 3), Host.Rect(0, 0, 4, 5), quad)
                .Wire(1, 2).Wire(2, 0).Wire(3, "a").Solve();
            Assert.Equal(2, open.Out(0).Count);
            Assert.Empty(open.Out(1));
        }

        [Fact]
        public void FilterByLengthKeepsTheLengthsInRange()
        {
            Curve[] curves = { Host.Segment(0, 0, 0, 1, 0, 0), Host.Segment(0, 0, 0, 0, 5, 0), Host.Segment(0, 0, 0, 0, 0, 10) };
            // Lengths 1, 5 and 10; only 5 is in 2..8, and its data item 2 goes with it.
            var c = Host.Place("Filter By Length").Wire(0, curves).Wire(1, 2).Wire(2, 8).Wire(3, 1, 2, 3).Solve();
            Assert.Equal(5, c.Out<Curve>(0).Single().GetLength(), 6);
            Assert.Equal(new object[] { 2 }, c.Out(1));

            var noMax = Host.Place("Filter By Length").Wire(0, curves).Wire(1, 2).Wire(2, 0).Solve();
            Assert.Equal(new[] { 5.0, 10.0 }, noMax.Out<Curve>(0).Select(k => System.Math.Round(k.GetLength(), 6)));
            // With Min 5 above Max 3 only the length of 5 is kept.
            var exact = Host.Place("Filter By Length").Wire(0, curves).Wire(1, 5).Wire(2, 3).Solve();
            Assert.Equal(5, exact.Out<Curve>(0).Single().GetLength(), 6);
        }

        [Fact]
        public void FilterClosedSortsClosedAndOpenCurves()
        {
            var c = Host.Place("Filter Closed")
                .Wire(0, Host.Rect(0, 0, 1, 1), Host.Segment(0, 0, 0, 1, 1, 0), new Circle(2).ToNurbsCurve(), new Point3d(1, 2, 3)).Solve();
            Assert.Equal(new[] { true, true }, c.Out<Curve>(0).Select(k => k.IsClosed));
            Assert.Equal(new Point3d(1, 1, 0), c.Out<Curve>(1).Single().PointAtEnd);
        }

        [Fact]
        public void GroupByPutsEqualKeysInOneBranchOrReportsUnequalLists()
        {
            // Key 2 and 2.0 count as equal. Branches follow the order keys are first seen: 1, 2,
            // "x".
            var c = Host.Place("Group By").Wire(0, "a", "b", "c", "d", "e").Wire(1, 1, 2, 1, "x", 2.0).Solve();
            Assert.Equal(3, c.Paths(0).Count);
            Assert.Equal(new object[] { "a", "c" }, c.Branch(0, 0));
            Assert.Equal(new object[] { "b", "e" }, c.Branch(0, 1));
            Assert.Equal(new object[] { "d" }, c.Branch(0, 2));

            var bad = Host.Place("Group By").Wire(0, "a", "b").Wire(1, 1).Solve();
            Assert.Contains("same number", bad.Messages(GH_RuntimeMessageLevel.Error).Single());
            Assert.Empty(bad.Out(0));
        }

        [Fact]
        public void PlaneFilterSortsByTheSideOfThePlane()
        {
            Plane raised = new Plane(new Point3d(0, 0, 1), Vector3d.ZAxis);
            var c = Host.Place("Plane Filter")
                .Wire(0, new Point3d(3, 3, 5), Host.Segment(0, 0, -1, 0, 0, 3), Host.Segment(0, 0, 0, 0, 0, 0.5), new Point3d(9, 9, 1))
                .Wire(1, raised).Solve();
            Assert.Equal(new object[] { new Point3d(3, 3, 5) }, c.Out(0));
            // Items crossing or lying on the plane go with those below, in input order; the point
            // at z=1 is last.
            Assert.Equal(3, c.Out(1).Count);
            Assert.Equal(new Point3d(9, 9, 1), c.Out(1)[2]);
        }

        [Fact]
        public void FilterByContainKeepsItemsInsideClosedRegions()
        {
            Brep solid = Brep.CreateFromBox(new BoundingBox(20, 0, 0, 30, 10, 10));
            // The open segment is not a region and is skipped with a warning. The segment item
            // counts as inside, with its centre (2,2,0) in the rectangle.
            var c = Host.Place("Filter by Contain")
                .Wire(0, new Point3d(5, 5, 0), new Point3d(15, 5, 0), Host.Segment(1, 1, 0, 3, 3, 0), new Point3d(25, 5, 5))
                .Wire(1, Host.Rect(0, 0, 10, 10), Host.Segment(0, 0, 0, 1, 0, 0), solid).Solve();
            Assert.Equal(new object[] { new Point3d(5, 5, 0), new Point3d(25, 5, 5) }, c.Out(0).Where(o => o is Point3d));
            Assert.Equal(3, c.Out(0).Count);
            Assert.Equal(new object[] { new Point3d(15, 5, 0) }, c.Out(1));
            Assert.Equal("Bounding Box Filter", c.Message);
            Assert.Contains("index 1 is invalid", c.Messages(GH_RuntimeMessageLevel.Warning).Single());

            // Base points given for every item are tested instead of the items' centres.
            var byPoint = Host.Place("Filter by Contain").Wire(0, "p", "q").Wire(1, Host.Rect(0, 0, 10, 10))
                .Wire(2, new Point3d(1, 1, 0), new Point3d(11, 1, 0)).Solve();
            Assert.Equal(new object[] { "p" }, byPoint.Out(0));
            Assert.Equal(new object[] { "q" }, byPoint.Out(1));
            Assert.Equal("Point Filter", byPoint.Message);
        }

        [Fact]
        public void CurveRegionHoldsThePointsNearTheFlattenedCurve()
        {
            // The region ignores height: z=-7 still counts. A point 0.2 past the end is within
            // 0.5, while 0.7 to the side is not.
            var region = Host.Place("Get Curve Region").Wire(0, Host.Segment(0, 0, 5, 10, 0, 5)).Wire(1, 0.5).Solve();
            GH_Document doc = region.OnPingDocument();
            var filter = (GH_Component)Grasshopper.Instances.ComponentServer.FindObjectByName("Filter by Contain", false, false).CreateInstance();
            doc.AddObject(filter, false);
            // The region output feeds the filter's region input.
            filter.Params.Input[1].AddSource(region.Params.Output[0]);
            var f = filter.Wire(0, new Point3d(5, 0.3, -7), new Point3d(5, 0.7, 0), new Point3d(10.2, 0, 3)).Solve();
            Assert.Equal(new object[] { new Point3d(5, 0.3, -7), new Point3d(10.2, 0, 3) }, f.Out(0));
            Assert.Equal(new object[] { new Point3d(5, 0.7, 0) }, f.Out(1));

            // A tolerance of zero holds no point off the curve.
            var exact = Host.Place("Get Curve Region").Wire(0, Host.Segment(0, 0, 5, 10, 0, 5)).Wire(1, 0.0).Solve();
            var g = (GH_Component)Grasshopper.Instances.ComponentServer.FindObjectByName("Filter by Contain", false, false).CreateInstance();
            exact.OnPingDocument().AddObject(g, false);
            g.Params.Input[1].AddSource(exact.Params.Output[0]);
            Assert.Equal(new object[] { new Point3d(5, 0.7, 0) }, g.Wire(0, new Point3d(5, 0.7, 0)).Solve().Out(1));
        }
    }
}
