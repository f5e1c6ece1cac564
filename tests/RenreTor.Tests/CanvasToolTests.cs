using System.Drawing;
using System.IO;
using System.Linq;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Xunit;

namespace RenreTor.Tests
{
    public class ButtonTests
    {
        /// <summary>The point in the middle of the button drawn under a button component.</summary>
        private static PointF Button(GH_Component c)
        {
            var a = (GH_ComponentAttributes)c.Attributes;
            // Five units in from the content's left and 12 up from the bottom lands inside the
            // button.
            return new PointF(a.ContentBox.X + 5, a.Bounds.Bottom - 12);
        }

        [Fact]
        public void ClickToRandomCountsClicksAndResetsFromItsMenu()
        {
            var c = Host.Place("Click To Random");
            // All three outputs get recipients, because the component fills only the outputs that
            // are wired.
            c.Recipient(0); c.Recipient(1); c.Recipient(2);
            GH_Canvas canvas = c.Canvas();
            c.Solve();
            Assert.Equal(new object[] { 0 }, c.Out(0));

            canvas.ClickAt(Button(c));
            canvas.ClickAt(Button(c));
            Assert.Equal(new object[] { 2 }, c.Out(0));
            double number = (double)c.Out(1).Single();
            Assert.InRange(number, 0, 1);
            Assert.Matches("^[0-9a-f]{8}$", (string)c.Out(2).Single());

            canvas.ClickMenu(c, "Reset the count (3)");
            Assert.Equal(new object[] { 0 }, c.Out(0));
        }

        [Fact]
        public void ClickToRandomGivesOnlyWiredOutputs()
        {
            var c = Host.Place("Click To Random");
            c.Recipient(2);
            c.Solve();
            Assert.Empty(c.Out(0));
            Assert.Empty(c.Out(1));
            Assert.Single(c.Out(2));
            Assert.DoesNotContain(c.Canvas().GetObjectMenu(c).Items.Cast<System.Windows.Forms.ToolStripItem>(), i => i.Text.StartsWith("Reset"));
        }

        [Fact]
        public void FindGhaFindsThePluginFileOfTheWiredObject()
        {
            var source = Host.Place("Click To Random");
            var c = Host.Place("Find GHA");
            // Find GHA is moved into the source's document so that the two can be wired together.
            c.OnPingDocument().RemoveObject(c, false);
            source.OnPingDocument().AddObject(c, false);
            c.Params.Input[0].AddSource(source.Params.Output[1]);
            c.Solve();
            string path = (string)c.Out(1).Single();
            Assert.Equal("RenreTor.gha", Path.GetFileName(path));
            Assert.True(File.Exists(path));
            Assert.Equal("RenreTor.Sets.ClickToRandomText_12", c.Message);

            c.Params.Input[0].RemoveAllSources();
            // The wired object may also sit downstream, taking Find GHA's output.
            source.Params.Input[0].AddSource(c.Params.Output[0]);
            c.Solve();
            Assert.Equal(path, c.Out(1).Single());

            source.Params.Input[0].RemoveAllSources();
            int solutions = 0;
            c.OnPingDocument().SolutionEnd += (s, e) => solutions++;
            GH_Canvas canvas = c.Canvas(600, 300);
            // With nothing wired either way, a click reports it and returns an empty path.
            canvas.ClickAt(Button(c));
            Assert.Equal("No object wired", c.Message);
            Assert.Equal(new object[] { "" }, c.Out(1));
            Assert.Equal(3, solutions);
        }
    }
}

namespace RenreTor.Tests
{
    public class VersionTests
    {
        [Fact]
        public void GetVersionNamesTheVersionAndDrawsItsPanel()
        {
            var c = Host.Place("Get Plugin Version and Type");
            GH_Canvas canvas = c.Canvas();
            c.Solve();
            Assert.Equal("RenreTor 2022.08.08.1654", c.Params.Output[0].Name);
            Assert.Equal(new object[] { "Unregistered" }, c.Out(1));

            canvas.Refresh();
            RectangleF b = c.Attributes.Bounds;
            // Sixty units above the component lies inside the drawn panel, while 20 units to its
            // left is bare canvas.
            Point inPanel = Point.Round(canvas.Viewport.ProjectPoint(new PointF(b.X + 3, b.Y - 60)));
            Point outside = Point.Round(canvas.Viewport.ProjectPoint(new PointF(b.X - 20, b.Y - 60)));
            Color panel = canvas.Image.GetPixel(inPanel.X, inPanel.Y);
            Assert.Equal(GH_Skin.canvas_back.ToArgb(), canvas.Image.GetPixel(outside.X, outside.Y).ToArgb());
            Assert.True(panel.R > GH_Skin.canvas_back.R && panel.B > GH_Skin.canvas_back.B);
            // The panel above the component counts as part of its pick region.
            Assert.True(c.Attributes.IsPickRegion(new PointF(b.X + 3, b.Y - 60)));
        }
    }
}
