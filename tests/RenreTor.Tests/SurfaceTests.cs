using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    public class SurfaceTests
    {
        /// <summary>
        /// A 2 by 3 by 4 box: the faces along Y are 2 x 4 = 8, those along X are 3 x 4 = 12, bottom
        /// and top are 2 x 3 = 6, so the four sides add up to 40.
        /// </summary>
        private static readonly Brep Box = Brep.CreateFromBox(new BoundingBox(0, 0, 0, 2, 3, 4));

        // a sloped bilinear patch: x = 4u, y = 2v, z = v
        private static NurbsSurface Slope() =>
            NurbsSurface.CreateFromCorners(new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 2, 1), new Point3d(0, 2, 1));

        /// <summary>
        /// Rounds to six places so float noise does not break the exact array comparisons; the
        /// order is min X, Y, Z, then max X, Y, Z.
        /// </summary>
        internal static double[] Bounds(object geometry)
        {
            BoundingBox b = ((GeometryBase)geometry).GetBoundingBox(true);
            return new[] { b.Min.X, b.Min.Y, b.Min.Z, b.Max.X, b.Max.Y, b.Max.Z }.Select(v => Math.Round(v, 6)).ToArray();
        }

        [Fact]
        public void BoxesToVerticalSurfacesTakesTheUprightFacesApartAndWarnsOnANonBox()
        {
            var c = Host.Place("Boxes To Vertical Surfaces").Wire(0, Box).Solve();
            // The order 8, 12, 8, 12 follows the faces round the box, -Y, +X, +Y, -X, as the plane
            // normals below show.
            Assert.Equal(new[] { 8.0, 12, 8, 12 }, c.Out<Brep>(0).Select(b => Math.Round(b.GetArea(), 6)));
            var recs = c.Out<Rectangle3d>(1);
            Assert.Equal(new[] { 8.0, 12, 8, 12 }, recs.Select(r => Math.Round(r.Area, 6)));
            // Each rectangle starts with its bottom edge, so the first two corners lie at z = 0.
            Assert.All(recs, r => Assert.Equal(new[] { 0.0, 0 }, new[] { r.Corner(0).Z, r.Corner(1).Z }));
            var planes = c.Out<Plane>(2);
            // Plane origins are the midpoints of the bottom edges, and the normals point out of
            // the box.
            Assert.Equal(new[] { new Point3d(1, 0, 0), new Point3d(2, 1.5, 0), new Point3d(1, 3, 0), new Point3d(0, 1.5, 0) }, planes.Select(p => p.Origin));
            Assert.Equal(new[] { -Vector3d.YAxis, Vector3d.XAxis, Vector3d.YAxis, -Vector3d.XAxis }, planes.Select(p => p.ZAxis));
            Rectangle3d bottom = c.Out<Rectangle3d>(4).Single();
            Assert.Equal(new[] { 0.0, 6 }, new[] { bottom.Center.Z, bottom.Area });
            Assert.Equal(new[] { 0.0, 4 }, c.Out<Rectangle3d>(3).Select(r => r.Center.Z));
            Assert.Empty(c.Messages(GH_RuntimeMessageLevel.Warning));

            // A single 5 by 2 face still gives a rectangle of area 10 after the warning.
            var wall = Host.Place("Boxes To Vertical Surfaces").Wire(0, Brep.CreateFromCornerPoints(new Point3d(0, 0, 0), new Point3d(5, 0, 0), new Point3d(5, 0, 2), new Point3d(0, 0, 2), 0)).Solve();
            Assert.Equal("The brep does not have six faces, so it is not a box.", wall.Messages(GH_RuntimeMessageLevel.Warning).Single());
            Assert.Equal(10, wall.Out<Rectangle3d>(1).Single().Area, 6);
        }

        [Fact]
        public void BrepBottomTopSortsTheFacesByHeight()
        {
            var c = Host.Place("Brep Bottom Top").Wire(0, Box).Solve();
            Assert.Equal(new[] { 0.0, 0, 0, 2, 3, 0 }, Bounds(c.Out(0).Single()));
            Assert.Equal(new[] { 0.0, 0, 4, 2, 3, 4 }, Bounds(c.Out(1).Single()));
            Brep middle = c.Out<Brep>(2).Single();
            Assert.Equal(4, middle.Faces.Count);
            Assert.Equal(40, middle.GetArea(), 6);
        }

        [Fact]
        public void BrepLoopsGivesTheOuterAndInnerLoopsOfEachFace()
        {
            Brep holed = Brep.CreatePlanarBreps(new Curve[] { new Rectangle3d(Plane.WorldXY, 4, 4).ToNurbsCurve(), new Rectangle3d(new Plane(new Point3d(1, 1, 0), Vector3d.ZAxis), 1, 1).ToNurbsCurve() }, 0.001)[0];
            var c = Host.Place("Brep Loops").Wire(0, holed).Solve();
            Assert.Equal(new[] { 16.0, 4 }, c.Out<Curve>(0).Select(l => Math.Round(l.GetLength(), 6)));
            Assert.All(c.Out<Curve>(0), l => Assert.True(l.IsClosed));
            Assert.Equal(6, Host.Place("Brep Loops").Wire(0, Box).Solve().Out(0).Count);
        }

        [Fact]
        public void BrepSideKeepsTheFacesBetweenBottomAndTop()
        {
            Brep sides = Host.Place("Brep Side").Wire(0, Box).Solve().Out<Brep>(0).Single();
            Assert.Equal(4, sides.Faces.Count);
            Assert.Equal(40, sides.GetArea(), 6);
            Assert.Equal(new[] { 0.0, 0, 0, 2, 3, 4 }, Bounds(sides));
        }

        [Fact]
        public void DiamondSrfLaysDiamondsByCountOrRatiosAndSaysWhenItHasNeither()
        {
            var c = Host.Place("Diamond Srf").Wire(0, Slope()).Wire(1, 4).Wire(2, 2).Solve();
            Assert.Equal("By count", c.Message);
            Mesh mesh = c.Out<Mesh>(0).Single();
            Assert.Equal(8, mesh.Faces.Count);
            // Eight faces, two of them quads: the rest are the triangles cut off at the surface
            // edges.
            Assert.Equal(2, mesh.Faces.Count(f => f.IsQuad));
            // the two whole diamonds round (1, 1) and (3, 1): sides from (0, 1, 0.5) to (1, 0, 0), 1.5 long
            var diamonds = c.Out<Curve>(1);
            Assert.Equal(new[] { 6.0, 6 }, diamonds.Select(d => Math.Round(d.GetLength(), 6)));
            Assert.Equal(new[] { new Point3d(0, 1, 0.5), new Point3d(2, 1, 0.5) }, diamonds.Select(d => d.PointAtStart));
            Assert.Equal(6, c.Out(2).Count);
            // grid points with x + y odd
            Assert.Equal(new[] { new Point3d(1, 0, 0), new Point3d(3, 0, 0), new Point3d(0, 1, 0.5), new Point3d(2, 1, 0.5), new Point3d(4, 1, 0.5), new Point3d(1, 2, 1), new Point3d(3, 2, 1) }, c.Out<Point3d>(3));

            // The ratios are unevenly spaced: u 0.5 maps to x = 2 and v 0.5 to y = 1, so the
            // fourth point, at grid index (2, 1), lands at (2, 1, 0.5).
            var r = Host.Place("Diamond Srf").Wire(0, Slope()).Wire(3, 0.0, 0.25, 0.5, 1.0).Wire(4, 0.0, 0.5, 1.0).Solve();
            Assert.Equal("By ratios", r.Message);
            Assert.Equal(new Point3d(2, 1, 0.5), r.Out<Point3d>(3)[3]);

            var none = Host.Place("Diamond Srf").Wire(0, Slope()).Solve();
            Assert.Equal("No count or ratios", none.Message);
            Assert.Empty(none.Out(0));
        }

        [Fact]
        public void TransposeSrfSwapsTheDirectionsOfTheSurface()
        {
            // The transposed face at (0.75, 0.25) is the slope at u = 0.25, v = 0.75, which is x =
            // 1, y = 1.5, z = 0.75.
            Surface t = Host.Place("Transpose Srf").Wire(0, Slope()).Solve().Out<Brep>(0).Single().Faces[0];
            Assert.Equal(new Point3d(1, 1.5, 0.75), t.PointAt(0.75, 0.25));
            // The slope's normal is (4, 0, 0) x (0, 2, 1) = (0, -4, 8), unit (0, -1, 2) / √5;
            // transposing flips it, hence the factor √5 below.
            Vector3d n = t.NormalAt(0.5, 0.5);
            Assert.Equal(new[] { 0.0, 1, -2 }, new[] { n.X, n.Y, n.Z }.Select(v => Math.Round(v * Math.Sqrt(5), 6)));
        }

        [Fact]
        public void TriPanelingSrfGridsTheSurfaceIntoTrianglesWithDiagonalsEvenWhenExpired()
        {
            var c = Host.Place("Tri Paneling Srf");
            // The message is there as soon as the component is placed, and the solve below still
            // runs.
            Assert.Equal("This version of the plug-in has expired.", c.Messages(GH_RuntimeMessageLevel.Blank).Single());
            c.Wire(0, Slope()).Wire(1, 2).Wire(2, 3).Wire(3, true).Solve();
            Mesh mesh = c.Out<Mesh>(0).Single();
            // A 2 by 3 grid has 3 x 4 = 12 vertices, and its 6 quads split into 12 triangles.
            Assert.Equal(new[] { 12, 12 }, new[] { mesh.Vertices.Count, mesh.Faces.Count(f => f.IsTriangle) });
            Assert.Equal(new[] { 0.0, 2, 4 }, c.Out<Curve>(1).Select(u => u.PointAtStart.X));
            Assert.Equal(4, c.Out(2).Count);
            // the diagonals run across the quads the way the mesh splits them: x + 3y constant
            var diagonals = c.Out<Curve>(3);
            Assert.Equal(4, diagonals.Count);
            // Cells are 2 wide and 2/3 high, so a diagonal from (2, 0) to (0, 2/3) keeps x + 3y =
            // 2.
            Assert.All(diagonals, d => Assert.Equal(d.PointAtStart.X + 3 * d.PointAtStart.Y, d.PointAtEnd.X + 3 * d.PointAtEnd.Y, 6));
            Assert.Equal(new Point3d(0, 2, 1), diagonals[1].PointAtStart);

            // the other diagonal (3x - 4y constant on a 3 by 2 grid), with the toggles put out from the menu
            var f = Host.Place("Tri Paneling Srf").Wire(0, Slope()).Wire(1, 3).Wire(2, 2);
            f.Canvas().ClickMenu(f, "展开为参数");
            var toggles = f.Params.Input.Skip(3).Select(p => (GH_BooleanToggle)p.Sources.Single()).ToList();
            // The toggles start as true, then false; setting the second one to true flips the
            // diagonal.
            Assert.Equal(new[] { true, false }, toggles.Select(t => t.Value));
            toggles[1].Value = true;
            f.Solve();
            // Cells are 4/3 wide and 1 high, so (0, 0) to (4/3, 1) keeps 3x - 4y = 0.
            Assert.All(f.Out<Curve>(3), d => Assert.Equal(3 * d.PointAtStart.X - 4 * d.PointAtStart.Y, 3 * d.PointAtEnd.X - 4 * d.PointAtEnd.Y, 6));
            Assert.Equal(4, f.Out(3).Count);

            // A count of zero leaves the mesh output empty rather than failing.
            Assert.Empty(Host.Place("Tri Paneling Srf").Wire(0, Slope()).Wire(1, 0).Solve().Out(0));
        }
    }
}
