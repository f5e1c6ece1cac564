using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    public class PluginTests
    {
        [Fact]
        public void LoadsInfoAndEveryComponentOnce()
        {
            GH_AssemblyInfo info = Host.Plugin;
            Assert.Equal("RenreTor", info.Name);
            // The plugin id must be set, not left empty.
            Assert.NotEqual(System.Guid.Empty, info.Id);
            Assert.Empty(Instances.ComponentServer.LoadingErrors);
            var proxies = Instances.ComponentServer.ObjectProxies;
            // No two components may share a Guid.
            Assert.Equal(proxies.Count, proxies.Select(p => p.Guid).Distinct().Count());
            Assert.Contains(proxies, p => p.Desc.Name == "Distribute Array X" && p.Desc.Category == "RenreTor");
        }
    }

    public class SetsTests
    {
        /// <summary>
        /// An accurate box, so a clipped piece's extents are its exact ends.
        /// </summary>
        private static BoundingBox Box(object geometry) => ((GeometryBase)geometry).GetBoundingBox(true);

        [Fact]
        public void DistributeArrayXSplitsTheWidth()
        {
            var c = Host.Place("Distribute Array X")
                .Wire(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(9, 3, 0)), new Point(new Point3d(3, 0, 0)))
                .Wire(1, 3).Solve();
            // A width of 9 split 3 ways gives strips 3 wide, one branch each.
            Assert.Equal(3, c.Paths(0).Count);
            BoundingBox third = Box(c.Branch(0, 2)[0]);
            // The third strip runs from 6 to 9.
            Assert.Equal(6, third.Min.X, 6);
            Assert.Equal(9, third.Max.X, 6);
            // The clipped piece keeps the line's full height of 3.
            Assert.Equal(3, third.Max.Y, 6);
            Assert.Equal(new Point3d(4, 0, 0), (Point3d)c.Branch(0, 1)[1]);
        }

        [Fact]
        public void DistributeArrayXWarnsWithoutGeometry()
        {
            var c = Host.Place("Distribute Array X").Wire(1, 2).Solve();
            // With no geometry the component warns and outputs nothing.
            Assert.Contains(c.Messages(GH_RuntimeMessageLevel.Warning), m => m.Contains("failed to collect data"));
            Assert.Empty(c.Out(0));
        }

        [Fact]
        public void DistributeArrayYSplitsTheDepth()
        {
            var c = Host.Place("Distribute Array Y")
                .Wire(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(2, 8, 0))).Wire(1, 4).Solve();
            // A depth of 8 split 4 ways gives strips 2 deep, so the last one runs 6..8.
            BoundingBox last = Box(c.Branch(0, 3)[0]);
            Assert.Equal(6, last.Min.Y, 6);
            Assert.Equal(8, last.Max.Y, 6);
            Assert.Equal(2, last.Max.X, 6);
        }

        [Fact]
        public void DistributeArrayZSplitsTheHeight()
        {
            var c = Host.Place("Distribute Array Z")
                .Wire(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(1, 1, 10))).Wire(1, 2).Solve();
            // A height of 10 split in 2 puts the top half at 5..10.
            BoundingBox top = Box(c.Branch(0, 1)[0]);
            Assert.Equal(5, top.Min.Z, 6);
            Assert.Equal(10, top.Max.Z, 6);
        }

        [Fact]
        public void DistributeArraysDivideAlongTheirPlaneWhereverItLies()
        {
            // the plane's X, Y and Z run along world Y, Z and X: each component splits the box along its axis
            var plane = new Plane(new Point3d(100, 50, -10), Vector3d.YAxis, Vector3d.ZAxis);
            var line = new LineCurve(new Point3d(0, 0, 0), new Point3d(6, 4, 2));
            // Each entry is a world axis and the line's extent along it. Halving gives
            // size/2..size, and the plane's far-off origin moves nothing.
            foreach (var (name, axis, size) in new[] { ("X", 1, 4), ("Y", 2, 2), ("Z", 0, 6) })
            {
                var c = Host.Place("Distribute Array " + name).Wire(0, line).Wire(1, 2).Wire(2, plane).Solve();
                BoundingBox second = Box(c.Branch(0, 1)[0]);
                Assert.Equal(size / 2.0, second.Min[axis], 6);
                Assert.Equal(size, second.Max[axis], 6);
                // The next world axis keeps the line's full extent.
                Assert.Equal(new Point3d(6, 4, 2)[(axis + 1) % 3], second.Max[(axis + 1) % 3], 6);
            }
        }

        [Fact]
        public void EveryTwoPairsNeighboursAndWarnsOnShortBranches()
        {
            var c = Host.Place("Every Two").WireTree(0, new object[] { 1, 2, 3 }, new object[] { 7 }).Solve();
            // The pairs (1,2) and (2,3) go to sub-paths {0;0} and {0;1}.
            Assert.Equal(new[] { "{0;0}", "{0;1}" }, c.Paths(0).Select(p => p.ToString()));
            Assert.Equal(new object[] { 2, 3 }, c.Branch(0, 0, 1));
            // The one-item branch yields no pair, only a warning.
            Assert.Contains("fewer than two", c.Messages(GH_RuntimeMessageLevel.Warning).Single());
        }

        [Fact]
        public void FillFromSourcePicksASeededValueForEveryTarget()
        {
            var a = Host.Place("Fill From Source").Wire(0, 1, 2, 3, 4, 5).Wire(1, "a", "b", "c").Wire(2, 7).Solve();
            var b = Host.Place("Fill From Source").Wire(0, 1, 2, 3, 4, 5).Wire(1, "a", "b", "c").Wire(2, 7).Solve();
            Assert.Equal(5, a.Out(0).Count);
            Assert.All(a.Out(0), v => Assert.Contains(v, new object[] { "a", "b", "c" }));
            // The same seed 7 gives the same picks in two separate components.
            Assert.Equal(a.Out(0), b.Out(0));
        }

        [Fact]
        public void NegPosiGivesTheValueAndItsNegative()
        {
            var c = Host.Place("Negative Positive").Wire(0, 2.5, 4).Solve();
            // Each input value gets its own branch holding the value and its negative.
            Assert.Equal(new object[] { 2.5, -2.5 }, c.Branch(0, 0, 0));
            Assert.Equal(new object[] { 4.0, -4.0 }, c.Branch(0, 0, 1));
        }

        [Fact]
        public void SubListOneDropsTheEndsOrWarns()
        {
            var c = Host.Place("Filter List - Ends").Wire(0, "a", "b", "c", "d").Solve();
            // Four items lose the first and last.
            Assert.Equal(new object[] { "b", "c" }, c.Out(0));
            var s = Host.Place("Filter List - Ends").Wire(0, "a", "b").Solve();
            // With two items nothing is left, and the component warns.
            Assert.Empty(s.Out(0));
            Assert.Single(s.Messages(GH_RuntimeMessageLevel.Warning));
        }
    }
}
