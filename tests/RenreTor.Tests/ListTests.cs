using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        /// <summary>Clicks the component's context-menu item with the given text.</summary>
        internal static void ClickMenu(this GH_Component c, string text)
        {
            ToolStripDropDown menu = new GH_Canvas { Document = c.OnPingDocument() }.GetObjectMenu(c);
            menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text).PerformClick();
        }
    }

    public class ListTests
    {
        private static Point3d At(object g) => g is Rhino.Geometry.Point p ? p.Location : (Point3d)g;

        [Fact]
        public void DispatchByProportionSendsItemsToTheRuleParts()
        {
            int[] items = Enumerable.Range(0, 20).ToArray();
            var c = Host.Place("Dispatch By Proportion").Wire(0, items.Cast<object>().ToArray()).Wire(1, "1:0:1").Wire(2, 4).Solve();
            Random r = new Random(4);
            var low = items.Where(i => r.NextDouble() <= 0.5).ToList();
            Assert.Equal(new[] { "{0}", "{2}" }, c.Paths(0).Select(p => p.ToString()));
            Assert.Equal(low.Cast<object>(), c.Branch(0, 0));
            Assert.Equal(20 - low.Count, c.Branch(0, 2).Count);

            var parts = Host.Place("Dispatch By Proportion").Wire(0, items.Cast<object>().ToArray()).Wire(1, "4").Solve();
            Assert.All(parts.Paths(0), p => Assert.InRange(p.Indices[0], 0, 3));
            Assert.Equal(20, parts.Out(0).Count);

            var text = Host.Place("Dispatch By Proportion").Wire(0, 1, 2).Wire(1, "a:b").Solve();
            Assert.Contains("no number", text.Messages(GH_RuntimeMessageLevel.Error).Single());
            var half = Host.Place("Dispatch By Proportion").Wire(0, 1, 2).Wire(1, "2.5").Solve();
            Assert.Contains("whole number", half.Messages(GH_RuntimeMessageLevel.Error).Single());
        }

        [Fact]
        public void DispatchByProportionDoubleClickPutsARulePanelOnTheInput()
        {
            var c = Host.Place("Dispatch By Proportion").Wire(0, Enumerable.Range(0, 40).Cast<object>().ToArray());
            GH_Document doc = c.OnPingDocument();
            GH_Canvas canvas = new GH_Canvas { Document = doc };
            c.Attributes.Pivot = new PointF(300, 200);
            c.Attributes.PerformLayout();
            RectangleF icon = ((GH_ComponentAttributes)c.Attributes).ContentBox;
            canvas.SendMouseDoubleClick(new PointF(icon.X + icon.Width / 2, icon.Y + icon.Height / 2), MouseButtons.Left);
            GH_Panel panel = Assert.IsType<GH_Panel>(c.Params.Input[1].Sources.Single());
            Assert.Equal("1:2:1", panel.UserText);
            c.Solve();
            Assert.Equal(new[] { 0, 1, 2 }, c.Paths(0).Select(p => p.Indices[0]));
        }

        [Fact]
        public void JitterListSwapsAShareOfTheItems()
        {
            object[] items = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j" };
            var c = Host.Place("Jitter List").Wire(0, items).Wire(1, 0.3).Wire(2, 5).Solve();
            Assert.Equal("Swaps: 3", c.Message);
            Assert.Equal(items, c.Out(0).OrderBy(o => (string)o));
            Assert.InRange(items.Where((o, i) => !Equals(c.Out(0)[i], o)).Count(), 0, 6);

            var clamped = Host.Place("Jitter List").Wire(0, items).Wire(1, 4).Solve();
            Assert.Equal("Swaps: 10", clamped.Message);
            var none = Host.Place("Jitter List").Wire(0, items).Wire(1, -1).Solve();
            Assert.Equal(items, none.Out(0));
        }

        [Fact]
        public void PreviewPlaneDrawsTheAxesOfEveryPlane()
        {
            var c = Host.Place("Preview Plane");
            c.WireTree(0, new object[] { Plane.WorldXY }, new object[] { new Plane(new Point3d(10, 0, 0), Vector3d.XAxis, Vector3d.ZAxis), Plane.WorldYZ });
            c.Wire(1, 2.0);
            GH_Canvas canvas = new GH_Canvas { Document = c.OnPingDocument() };
            c.Solve();
            var drawn = RhinoDoc.ActiveDoc.Views.ActiveView.DisplayPipeline.Drawn;
            var red = drawn.Where(d => d.Kind == "Line" && d.Color == Color.FromArgb(160, Color.Red)).Select(d => (Line)d.Geometry).ToList();
            Assert.Equal(new[] { new Line(0, 0, 0, 2, 0, 0), new Line(10, 0, 0, 12, 0, 0), new Line(0, 0, 0, 0, 2, 0) }, red);
            var heads = drawn.Where(d => d.Kind == "ArrowHead").ToList();
            Assert.Equal(9, heads.Count);
            Assert.Equal(new Point3d(0, 0, 2.8), ((Line)heads[2].Geometry).To);
            Assert.Single(heads.Take(3).Select(h => h.Color).Distinct());
            Assert.NotEqual(heads[0].Color, heads[3].Color);

            c.Hidden = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
            Assert.DoesNotContain(RhinoDoc.ActiveDoc.Views.ActiveView.DisplayPipeline.Drawn, d => d.Kind == "ArrowHead");
        }

        [Fact]
        public void RuleNumbersMapsNumbersByTheFirstMatchingRule()
        {
            var c = Host.Place("Rule Numbers").Wire(0, 0.05, 0.5, 3, 25).Wire(1, "<=0.1=0\n<=1=0.7\n<=4=2.9\n>20=20").Solve();
            Assert.Equal(new object[] { 0.0, 0.7, 2.9, 20.0 }, c.Out(0));
            // A number that meets no rule gives NaN, not the value of the last rule.
            Assert.Equal(new object[] { double.NaN }, Host.Place("Rule Numbers").Wire(0, 10.0).Wire(1, "<=4=2.9\n>20=20").Solve().Out(0));

            // The rule template that the menu puts in a panel separates its rules by commas.
            var t = Host.Place("Rule Numbers").Wire(0, 0.5, 7, 30);
            t.ClickMenu("Create BreakPoint शब्दकोश");
            Assert.IsType<GH_Panel>(t.Params.Input[1].Sources.Single());
            Assert.Equal(new object[] { 0.7, 7.0, 20.0 }, t.Solve().Out(0));
        }

        [Fact]
        public void SolverPassesTheTreeOnlyWhenFired()
        {
            var c = Host.Place("[𬱟]Solver").WireTree(1, new object[] { 1, 2 }, new object[] { "x" }).Solve();
            Assert.Equal(new object[] { 1, 2 }, c.Branch(0, 0));
            Assert.Equal(new object[] { "x" }, c.Branch(0, 1));

            c.ClickMenu("Create Fire toggle");
            GH_BooleanToggle toggle = Assert.IsType<GH_BooleanToggle>(c.Params.Input[0].Sources.Single());
            toggle.Value = false;
            Assert.Empty(c.Solve().Out(0));
        }

        [Fact]
        public void XYZPositionSortsByTheSideOfTheCommonBox()
        {
            var c = Host.Place("XYZ Position")
                .Wire(0, Host.Segment(0, 2, 2, 0, 8, 8), new Point3d(10, 5, 5), new Point3d(5, 0, 5), new Point3d(5, 10, 5),
                      Host.Segment(4, 4, 0, 6, 6, 0), new Point3d(5, 5, 10), new Point3d(10, 10, 10)).Solve();
            Assert.Equal(new Point3d(0, 2, 2), c.Out<Curve>(1).Single().PointAtStart);
            Assert.Equal(new[] { new Point3d(10, 5, 5), new Point3d(10, 10, 10) }, c.Out(0).Select(At));
            Assert.Equal(new Point3d(5, 0, 5), At(c.Out(3).Single()));
            Assert.Equal(new Point3d(5, 10, 5), At(c.Out(2).Single()));
            Assert.Equal(new Point3d(5, 5, 10), At(c.Out(4).Single()));
            Assert.Equal(new Point3d(4, 4, 0), c.Out<Curve>(5).Single().PointAtStart);
        }
    }
}
