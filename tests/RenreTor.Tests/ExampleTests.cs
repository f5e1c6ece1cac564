using System;
using System.Drawing;
using System.IO;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Xunit;

namespace RenreTor.Tests
{
    public class ExampleTests
    {
        /// <summary>An example file holding a panel wired into a parameter, saved with its location.</summary>
        internal static void WriteExample(string path, string chunk, PointF location)
        {
            var doc = new GH_Document();
            var panel = new GH_Panel { UserText = "hello" };
            panel.Attributes.Pivot = new PointF(50, 60);
            var param = new Param_GenericObject();
            param.Attributes.Pivot = new PointF(150, 60);
            param.AddSource(panel);
            doc.AddObject(panel, false);
            doc.AddObject(param, false);
            var archive = new GH_Archive();
            GH_IWriter node = archive.CreateTopLevelNode(chunk);
            // The stored location is what loaded objects are placed relative to in the first test.
            node.SetDrawingPointF("Location", location);
            Assert.True(doc.Write(node, doc.Objects));
            File.WriteAllBytes(path, archive.Serialize_Binary());
        }

        [Fact]
        public void TheExampleParameterOpensAChosenExampleNextToItself()
        {
            // The text file in the folder beside the assembly names the folder that is searched. A
            // fresh temp folder per run keeps runs apart.
            string home = Path.Combine(Folders.DefaultAssemblyFolder, "RenreTor Examples");
            string redirect = Path.Combine(home, "ExampleFolder.txt");
            string root = Path.Combine(Path.GetTempPath(), "renretor-examples-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Directory.CreateDirectory(Path.Combine(root, "Curves"));
            File.WriteAllText(redirect, root);
            try
            {
                WriteExample(Path.Combine(root, "Curves", "demo.gh"), "Example", new PointF(40, 40));
                // The value is discarded; the property is read before the component server is
                // searched.
                _ = Host.Plugin;
                var doc = new GH_Document();
                var canvas = new GH_Canvas { Document = doc, Size = new Size(800, 600) };
                IGH_DocumentObject example = Instances.ComponentServer.FindObjectByName("Example", false, false).CreateInstance();
                example.Attributes.Pivot = new PointF(100, 100);
                doc.AddObject(example, false);
                Assert.Contains("not activated", ((IGH_ActiveObject)example).RuntimeMessages(GH_RuntimeMessageLevel.Remark).Single());
                // Solved once before any click, as the buttons are only clicked after a solution.
                doc.NewSolution(false);

                // Click points are canvas coordinates tied to the pivot at (100,100) and the
                // component's layout.
                canvas.ClickAt(new PointF(170, 115));   // the "Curves" folder button
                canvas.ClickAt(new PointF(130, 210));   // its first example
                canvas.ClickAt(new PointF(110, 150));   // Open

                GH_Panel panel = doc.Objects.OfType<GH_Panel>().Single();
                Assert.Equal("hello", panel.UserText);
                // Placed by the pivot minus the stored location, (100,100) − (40,40) = (60,60):
                // the panel's (50,60) becomes (110,120).
                Assert.Equal(new PointF(110, 120), panel.Attributes.Pivot);
                Param_GenericObject param = doc.Objects.OfType<Param_GenericObject>().Single();
                Assert.Same(panel, param.Sources.Single());
                Assert.Equal(new object[] { "hello" }, param.VolatileData.AllData(true).Select(g => g.ScriptVariable()));
                GH_Group group = doc.Objects.OfType<GH_Group>().Single();
                // The group holds the loaded objects and the example itself, in any order.
                Assert.Equal(new[] { panel.InstanceGuid, param.InstanceGuid, example.InstanceGuid }.OrderBy(g => g), group.ObjectIDs.OrderBy(g => g));

                // An example file that cannot be read leaves the opened example in place and says so.
                File.WriteAllText(Path.Combine(root, "Curves", "demo.gh"), "not an example");
                canvas.ClickAt(new PointF(110, 150));   // Open
                Assert.Same(panel, doc.Objects.OfType<GH_Panel>().Single());
                Assert.Same(group, doc.Objects.OfType<GH_Group>().Single());
                // The message text is matched exactly.
                Assert.Equal(new[] { "The example file could not be read." }, ((IGH_ActiveObject)example).RuntimeMessages(GH_RuntimeMessageLevel.Error));
            }
            finally
            {
                // The redirect file is removed so later runs use the default folder.
                File.Delete(redirect);
                Directory.Delete(root, true);
            }
        }
    }
}

namespace RenreTor.Tests
{
    public class ExampleFilesTests
    {
        [Fact]
        public void TheExampleBrowserOpensTheChosenFileUnderItself()
        {
            string home = Path.Combine(Folders.DefaultAssemblyFolder, "RenreTor Example Files");
            string redirect = Path.Combine(home, "ExampleRoot.txt");
            string root = Path.Combine(Path.GetTempPath(), "renretor-files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Directory.CreateDirectory(Path.Combine(root, "Curves"));
            File.WriteAllText(redirect, root);
            try
            {
                // The stored location is (0,0) here; placement is checked against the browser's
                // own bounds instead.
                ExampleTests.WriteExample(Path.Combine(root, "Curves", "demo.gh"), "Example", new PointF(0, 0));
                _ = Host.Plugin;
                var doc = new GH_Document();
                var canvas = new GH_Canvas { Document = doc, Size = new Size(800, 600) };
                IGH_DocumentObject example = Instances.ComponentServer.FindObjectByName("Example Files", false, false).CreateInstance();
                example.Attributes.Pivot = new PointF(100, 100);
                doc.AddObject(example, false);
                doc.NewSolution(false);

                // Open with nothing chosen adds nothing; the browser stays the only object.
                canvas.ClickAt(new PointF(110, 150));   // Open, with no example chosen: nothing happens
                Assert.Single(doc.Objects);

                canvas.ClickAt(new PointF(170, 115));   // the "Curves" folder
                canvas.ClickAt(new PointF(125, 210));   // its example
                Assert.Same(canvas, Instances.ActiveCanvas);
                canvas.Refresh();                       // its preview picture is drawn, framed, beside the browser
                RectangleF head = example.Attributes.Bounds;
                // Canvas coordinates are projected to image pixels. The pixel must differ from the
                // background colour, proving the preview was drawn there.
                Point pin = Point.Round(canvas.Viewport.ProjectPoint(new PointF(head.Right + 20, head.Bottom + 105)));
                Assert.NotEqual(GH_Skin.canvas_back.ToArgb(), canvas.Image.GetPixel(pin.X, pin.Y).ToArgb());
                canvas.ClickAt(new PointF(110, 150));   // Open

                GH_Panel panel = doc.Objects.OfType<GH_Panel>().Single();
                Param_GenericObject param = doc.Objects.OfType<Param_GenericObject>().Single();
                Assert.Equal("hello", panel.UserText);
                Assert.Same(panel, param.Sources.Single());
                RectangleF loaded = RectangleF.Union(panel.Attributes.Bounds, param.Attributes.Bounds);
                RectangleF own = example.Attributes.Bounds;
                // Loaded objects sit 30 units below the browser and are centred on it, to whole
                // units.
                Assert.Equal(own.Bottom + 30, loaded.Top, 0);
                Assert.Equal(own.Left + own.Width / 2, loaded.Left + loaded.Width / 2, 0);
                GH_Group group = doc.Objects.OfType<GH_Group>().Single();
                // The group is named from the file name without its extension.
                Assert.Equal("Example: demo", group.NickName);
                Assert.Equal(3, group.ObjectIDs.Count);
                Assert.Contains(example.InstanceGuid, group.ObjectIDs);

                // An example file that cannot be read leaves the opened example in place.
                File.WriteAllText(Path.Combine(root, "Curves", "demo.gh"), "not an example");
                canvas.ClickAt(new PointF(110, 150));   // Open
                Assert.Same(panel, doc.Objects.OfType<GH_Panel>().Single());
                Assert.Same(group, doc.Objects.OfType<GH_Group>().Single());
            }
            finally
            {
                File.Delete(redirect);
                Directory.Delete(root, true);
            }
        }
    }
}
