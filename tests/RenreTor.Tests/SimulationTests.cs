using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        /// <summary>Gives the wired input new values and expires what depends on them.</summary>
        internal static GH_Component Set(this GH_Component c, int input, params object[] values)
        {
            Param_GenericObject source = (Param_GenericObject)c.Params.Input[input].Sources.Single();
            source.SetPersistentData(values);
            source.ExpireSolution(false);
            return c;
        }

        /// <summary>Wires an output of another component of the same document into the input.</summary>
        internal static GH_Component Wire(this GH_Component c, int input, GH_Component from)
        {
            c.Params.Input[input].AddSource(from.Params.Output[0]);
            return c;
        }

        /// <summary>Places the named component in the document of another one.</summary>
        internal static GH_Component PlaceBeside(this GH_Component c, string name)
        {
            GH_Component n = (GH_Component)Instances.ComponentServer.FindObjectByName(name, false, false).CreateInstance();
            c.OnPingDocument().AddObject(n, false);
            return n;
        }

        /// <summary>The draw calls of one kind made when the document's preview was last drawn.</summary>
        internal static List<DrawRecord> Drawn(string kind) =>
            RhinoDoc.ActiveDoc.Views.ActiveView.DisplayPipeline.Drawn.Where(d => d.Kind == kind).ToList();

        /// <summary>A flat square grid of quads in the XY plane, size x size cells of 1.</summary>
        internal static Mesh Grid(int size) =>
            Mesh.CreateFromPlane(Plane.WorldXY, new Interval(0, size), new Interval(0, size), size, size);
    }

    /// <summary>A field whose strength at a point is its distance from the centre, pointing away from it.</summary>
    internal class RadialField : GH_FieldElement
    {
        private readonly Point3d centre;
        internal RadialField(Point3d centre) { this.centre = centre; }
        public override Guid ElementGuid => new Guid("5b0f7c2e-2a55-4d9a-9b43-0d1a3f0c9e11");
        public override BoundingBox BoundingBox => new BoundingBox(centre, centre);
        public override IGH_FieldElement Duplicate() => new RadialField(centre);
        public override Vector3d Force(Point3d location) => location - centre;
    }

    public class SimulationTests
    {
        private static double Polarisation(List<DrawRecord> arrows) =>
            arrows.Aggregate(Vector3d.Zero, (s, a) => s + ((Line)a.Geometry).Direction).Length / arrows.Count;

        private static Point3d[] Birds() => Host.Drawn("ArrowHead").Select(a => ((Line)a.Geometry).From).ToArray();

        private static bool Inside(Point3d[] birds, double min, double max) =>
            birds.All(p => new[] { p.X, p.Y, p.Z }.All(v => v >= min - 1e-9 && v <= max + 1e-9));

        [Fact]
        public void BoidsFlyTogetherWhileRunningAndStartAgainOnReset()
        {
            var c = Host.Place("Boids");
            GH_Document doc = c.OnPingDocument();
            new GH_Canvas { Document = doc };
            // 50 birds asked (a flock has at least 100), everyone in sight, no wandering, no pull to the centre
            c.Wire(0, false).Wire(1, false).Wire(3, 50).Wire(4, 500.0).Wire(5, 0.9).Wire(6, 0.0).Wire(7, 0.0).Wire(9, 4).Wire(11, 1.0).Solve();
            Point3d[] start = Birds();
            Assert.Equal(100, start.Length);
            Assert.True(Inside(start, 0, 120));             // no box: the default 120 box
            Assert.True(Polarisation(Host.Drawn("ArrowHead")) < 0.5);
            Assert.False(doc.SolutionScheduled);

            c.Set(1, true);
            doc.NewSolution(false);
            try
            {
                Assert.True(doc.SolutionScheduled);
                Stopwatch clock = Stopwatch.StartNew();
                Point3d[] now = start;
                while (clock.Elapsed.TotalSeconds < 20 && now.Zip(start, (p, q) => p.DistanceTo(q)).Min() < 4)
                {
                    Assert.True(doc.RunScheduledSolution());
                    now = Birds();
                }
                // every bird flew, and every one of them now heads the flock's way
                Assert.True(now.Zip(start, (p, q) => p.DistanceTo(q)).Min() >= 4);
                Assert.True(Polarisation(Host.Drawn("ArrowHead")) > 0.95);
                Assert.Equal(100 * 3, Host.Drawn("Line").Count);   // trails of 4 points

                // More trail points asked while paused: the trails are drawn with the points they have
                c.Set(1, false);
                doc.NewSolution(false);
                System.Threading.Thread.Sleep(200);
                c.Set(9, 6);
                doc.NewSolution(false);
                Assert.Equal(100 * 3, Host.Drawn("Line").Count);
                c.Set(1, true);
                doc.NewSolution(false);

                // Reset while running: the run stops, then a new flock is made in the given box,
                // which no step of the old run moves
                c.Wire(2, new Box(new BoundingBox(10, 10, 10, 20, 20, 20))).Set(0, true);
                doc.RunScheduledSolution();
                Assert.False(doc.SolutionScheduled);
                RhinoDoc.ActiveDoc.Views.Redraw();
                Point3d[] reset = Birds();
                Assert.True(Inside(reset, 9, 21));
                System.Threading.Thread.Sleep(200);
                RhinoDoc.ActiveDoc.Views.Redraw();
                Assert.Equal(reset, Birds());
            }
            finally
            {
                c.Set(1, false);
                doc.NewSolution(false);
            }
        }

        [Fact]
        public void MinimalAnchorHoldsTheBoundaryOrTheVerticesOnItsCurves()
        {
            var c = Host.Place("Minimal Anchor");
            new GH_Canvas { Document = c.OnPingDocument() };
            c.Wire(0, Host.Grid(4)).Solve();
            Assert.Equal("Simple_Dot = 1\nby_Level2_BoundaryDrawing", c.Message);
            var red = Host.Drawn("Point").Where(d => d.Color == System.Drawing.Color.Red).Select(d => (Point3d)d.Geometry).ToList();
            Assert.Equal(16, red.Count);
            Assert.All(red, p => Assert.True(p.X == 0 || p.X == 4 || p.Y == 0 || p.Y == 4));

            // the vertices within the distance of the curves; the distance given, no message
            c.Wire(1, new LineCurve(new Point3d(0, 4, 0), new Point3d(4, 4, 0)), new LineCurve(new Point3d(2, -1, 0), new Point3d(2, 1.2, 0))).Wire(2, 0.5).Solve();
            Assert.Equal("", c.Message);
            red = Host.Drawn("Point").Where(d => d.Color == System.Drawing.Color.Red).Select(d => (Point3d)d.Geometry).ToList();
            Assert.Equal(new[] { new Point3d(2, 0, 0), new Point3d(2, 1, 0), new Point3d(0, 4, 0), new Point3d(1, 4, 0), new Point3d(2, 4, 0), new Point3d(3, 4, 0), new Point3d(4, 4, 0) },
                red.OrderBy(p => p.Y).ThenBy(p => p.X));
        }

        [Fact]
        public void EvenMeshRelaxesToASmallerAreaWithTheAnchorsHeld()
        {
            Mesh bump = Host.Grid(4);
            for (int i = 0; i < bump.Vertices.Count; i++)
            {
                Point3d p = bump.Vertices[i];
                if (p.X > 0 && p.X < 4 && p.Y > 0 && p.Y < 4) bump.Vertices.SetVertex(i, p.X, p.Y, 2);
            }
            var anchor = Host.Place("Minimal Anchor").Wire(0, bump);
            var even = anchor.PlaceBeside("Even Mesh").Wire(0, anchor).Wire(1, 1);
            double before = AreaMassProperties.Compute(bump).Area;
            double once = AreaMassProperties.Compute(even.Solve().Out<Mesh>(0).Single()).Area;
            Mesh relaxed = even.Set(1, 30).Solve().Out<Mesh>(0).Single();
            Assert.True(once < before && once > 16.01);
            Assert.Equal(16, AreaMassProperties.Compute(relaxed).Area, 3);
            for (int i = 0; i < bump.Vertices.Count; i++)
            {
                Point3d p = bump.Vertices[i];
                if (p.X == 0 || p.X == 4 || p.Y == 0 || p.Y == 4) Assert.Equal(p, (Point3d)relaxed.Vertices[i]);
                else Assert.Equal(0, relaxed.Vertices[i].Z, 4);
            }

            // data of meshes with different vertex counts can't be joined
            var other = anchor.PlaceBeside("Minimal Anchor").Wire(0, Host.Grid(2));
            even.Wire(0, other).Solve();
            Assert.Equal(new[] { "没有需要计算的曲面！" }, even.Messages(GH_RuntimeMessageLevel.Error));
            Assert.Empty(even.Out(0));
        }

        [Fact]
        public void MovableAnchorsMoveVerticesFromTheirCurvesOntoTheOthers()
        {
            var movable = Host.Place("MovableAnchors");
            GH_Document doc = movable.OnPingDocument();
            new GH_Canvas { Document = doc };
            Curve bottom = new LineCurve(new Point3d(0, 0, 0), new Point3d(4, 0, 0));
            Curve raised = new LineCurve(new Point3d(0, 0, 2), new Point3d(4, 0, 2));
            movable.Wire(0, Host.Grid(4)).Wire(1, bottom).Wire(2, raised).Wire(3, 0.5).Solve();
            Assert.Equal("Search distance from input", movable.Message);
            var yellow = Host.Drawn("Point").Where(d => d.Color == System.Drawing.Color.Yellow).Select(d => ((Point3d)d.Geometry).X).ToList();
            Assert.Equal(new[] { 0.0, 1, 2, 3, 4 }, yellow.OrderBy(x => x));

            // held top row, bottom row lifted onto the raised curve: the surface between becomes a ramp
            var anchor = movable.PlaceBeside("Minimal Anchor").Wire(0, Host.Grid(4)).Wire(1, new LineCurve(new Point3d(0, 4, 0), new Point3d(4, 4, 0))).Wire(2, 0.5);
            var even = movable.PlaceBeside("Even Mesh").Wire(0, anchor).Wire(0, movable).Wire(1, 30);
            Mesh ramp = even.Solve().Out<Mesh>(0).Single();
            foreach (Point3f p in ramp.Vertices) Assert.Equal(2 * (1 - p.Y / 4), p.Z, 3);

            // anchors win over moves: with the whole boundary held nothing is lifted
            anchor.Params.Input[1].RemoveAllSources();
            Mesh flat = even.Solve().Out<Mesh>(0).Single();
            Assert.All(flat.Vertices, p => Assert.Equal(0, p.Z, 6));

            // no search distance: four times the shortest edge; unequal curve lists give nothing
            movable.Set(3, 0.0).Solve();
            Assert.Equal("Search distance 4 (4 x shortest edge)", movable.Message);
            movable.Set(1, bottom, raised).Solve();
            Assert.Empty(movable.Out(0));
        }

        [Fact]
        public void SolveStrengthLinesDrawsTheLinesOfEqualStrength()
        {
            GH_Field field = new GH_Field();
            field.Elements.Add(new RadialField(new Point3d(5, 5, 0)));
            var c = Host.Place("SolveStrengthLines")
                .Wire(0, new Rectangle3d(Plane.WorldXY, new Point3d(0, 0, 0), new Point3d(10, 10, 0))).Wire(1, 20).Wire(2, field).Wire(3, 2.0, 100.0, 3.0).Solve();
            Assert.StartsWith("Low : 0 N/mm\nHigh : 7 \nAverage : ", c.Message);
            Assert.Equal(new[] { "{0}", "{1}" }, c.Paths(0).Select(p => p.ToString()));
            foreach ((int branch, double radius) in new[] { (0, 2.0), (1, 3.0) })
            {
                var lines = c.Branch(0, branch).Cast<Curve>().ToList();
                Assert.All(lines, l => Assert.Equal(radius, l.PointAtStart.DistanceTo(new Point3d(5, 5, 0)), 1));
                Assert.InRange(lines.Sum(l => l.GetLength()), 0.97 * 2 * Math.PI * radius, 1.01 * 2 * Math.PI * radius);
            }

            // eight strengths or more are solved on several threads, each keeping its own branch, numbered as on one thread
            c.Set(3, 1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 100.0, 7.0).Solve();
            Assert.EndsWith("With Multithreading", c.Message);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, c.Paths(0).Select(p => p[0]));
            c.ClickMenu("Solve on several threads");
            Assert.DoesNotContain("Multithreading", c.Message);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, c.Paths(0).Select(p => p[0]));

            // a resolution under 2 or an empty field solves nothing
            c.Set(1, 1).Solve();
            Assert.Equal("RenreTor", c.Message);
            Assert.Empty(c.Out(0));
            c.Set(1, 20).Set(2, new GH_Field()).Solve();
            Assert.Empty(c.Out(0));
        }
    }
}
