using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using GH_IO.Serialization;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    public class ViewTests
    {
        private static string NewFolder()
        {
            // Each test gets a fresh folder, removed recursively in the finally block, so runs
            // never see each other's files.
            string dir = Path.Combine(Path.GetTempPath(), "renretor-images-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static void SaveImage(string path, Color color, ImageFormat format, int width = 16, int height = 12)
        {
            using (Bitmap b = new Bitmap(width, height))
            {
                // The graphics are disposed before the bitmap is saved.
                using (Graphics g = Graphics.FromImage(b)) g.Clear(color);
                b.Save(path, format);
            }
        }

        private static void Near(Color expected, Color actual)
        {
            // A tolerance of under 12 per channel absorbs the colour drift of JPEG compression.
            Assert.True(Math.Abs(expected.R - actual.R) < 12 && Math.Abs(expected.G - actual.G) < 12 && Math.Abs(expected.B - actual.B) < 12, expected + " / " + actual);
        }

        [Fact]
        public void BmpToJpegCountsThenConvertsTheFolderBitmapsAndBacksThemUpOrDeletesThem()
        {
            string dir = NewFolder();
            try
            {
                SaveImage(Path.Combine(dir, "red.bmp"), Color.Red, ImageFormat.Bmp);
                SaveImage(Path.Combine(dir, "blue.bmp"), Color.Blue, ImageFormat.Bmp, 20, 10);
                // Without a folder nothing is counted and the message stays empty, even with input
                // 1 set.
                Assert.Equal("", Host.Place("Bmp To Jpeg").Wire(1, true).Solve().Message);
                // With a folder but input 1 unset, the bitmaps are only counted.
                Assert.Equal("2 ready to convert", Host.Place("Bmp To Jpeg").Wire(0, dir).Solve().Message);

                // Input 2 true moves the originals into a BitmapBackup subfolder; false, as
                // further down, deletes them.
                Assert.Equal("2 converted", Host.Place("Bmp To Jpeg").Wire(0, dir).Wire(1, true).Wire(2, true).Solve().Message);
                using (Bitmap red = new Bitmap(Path.Combine(dir, "red.jpg")))
                using (Bitmap blue = new Bitmap(Path.Combine(dir, "blue.jpg")))
                {
                    Assert.Equal((new Size(16, 12), new Size(20, 10)), (red.Size, blue.Size));
                    // Pixels are read at the centre of each image: (8, 6) of 16 x 12 and (10, 5)
                    // of 20 x 10.
                    Near(Color.Red, red.GetPixel(8, 6));
                    Near(Color.Blue, blue.GetPixel(10, 5));
                }
                Assert.Equal(new[] { "blue.bmp", "red.bmp" }, Directory.GetFiles(Path.Combine(dir, "BitmapBackup")).Select(Path.GetFileName).OrderBy(n => n));

                SaveImage(Path.Combine(dir, "green.bmp"), Color.Lime, ImageFormat.Bmp);
                // Only the new bitmap is counted; the jpegs already in the folder are left alone.
                Assert.Equal("1 converted", Host.Place("Bmp To Jpeg").Wire(0, dir).Wire(1, true).Wire(2, false).Solve().Message);
                Assert.False(File.Exists(Path.Combine(dir, "green.bmp")));
                // GetFiles lists files only, so the BitmapBackup folder does not show up here.
                Assert.Equal(new[] { "blue.jpg", "green.jpg", "red.jpg" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void FaceToScreenTurnsThePickedObjectsToTheCameraAndPutsThemBack()
        {
            RhinoDoc doc = Host.NewRhinoDoc();
            Assert.Equal("No geometry selected", Host.Place("Face To Screen").Wire(0, true).Solve().Message);

            // A panel facing +X and a line along Y, both picked.
            Guid panel = doc.Objects.Add(Brep.CreateFromCornerPoints(new Point3d(5, -1, 0), new Point3d(5, 1, 0), new Point3d(5, 1, 2), new Point3d(5, -1, 2), 0.001), null);
            Guid line = doc.Objects.Add(new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 10, 0)), null);
            doc.Objects.Select(new[] { panel, line });
            var c = Host.Place("Face To Screen").Wire(0, true).Wire(1, 0.0);
            try
            {
                c.Solve().Solve(); // solving again keeps each object registered once
                Assert.Equal("2 objects", c.Message);

                var viewport = doc.Views.ActiveView.ActiveViewport;
                // The camera sits at (-100, -100, 50), but only its horizontal direction, (1, 1,
                // 0) / √2, is checked, and the normal may point either way along it.
                viewport.SetCameraLocations(Point3d.Origin, new Point3d(-100, -100, 50));
                doc.Views.Redraw();
                Vector3d toCamera = new Vector3d(1, 1, 0) / Math.Sqrt(2);
                Brep turned = (Brep)doc.Objects.Find(panel).Geometry;
                Vector3d normal = turned.Faces[0].NormalAt(turned.Faces[0].Domain(0).Mid, turned.Faces[0].Domain(1).Mid);
                Assert.True(Math.Abs(Math.Abs(normal * toCamera) - 1) < 1e-9, normal.ToString());
                // The panel turns about its own centre, (5, 0, 1), so it stays in place.
                Assert.True(turned.GetBoundingBox(true).Center.DistanceTo(new Point3d(5, 0, 1)) < 1e-9);
                Curve turnedLine = (Curve)doc.Objects.Find(line).Geometry;
                Vector3d along = turnedLine.PointAtEnd - turnedLine.PointAtStart;
                Assert.True((along / along.Length - toCamera).Length < 1e-9, along.ToString());
            }
            finally
            {
                // Switching the toggle off in finally puts the objects back even when an assertion
                // above has failed.
                c.Params.Input[0].Sources.Cast<Grasshopper.Kernel.Parameters.Param_GenericObject>().Single().SetPersistentData(false);
                c.Solve();
            }
            Assert.Equal("Off", c.Message);
            // The objects come back as two new ones with new ids: the panel again in the plane x =
            // 5, and the line ending at (0, 10, 0).
            Assert.Equal(2, doc.Objects.Count);
            Assert.DoesNotContain(doc.Objects, o => o.Id == panel || o.Id == line);
            Brep back = doc.Objects.Select(o => o.Geometry).OfType<Brep>().Single();
            Assert.True(back.Vertices.Select(v => v.Location).All(p => Math.Abs(p.X - 5) < 1e-9));
            Assert.Equal(new Point3d(0, 10, 0), doc.Objects.Select(o => o.Geometry).OfType<Curve>().Single().PointAtEnd);
        }

        [Fact]
        public void TheClippingImageCapturesTheViewRecoversItAndTakesDroppedImages()
        {
            RhinoDoc doc = Host.NewRhinoDoc();
            // A red layer makes the captured line easy to tell from the grey background.
            doc.Layers[0].Color = Color.Red;
            doc.Objects.Add(new LineCurve(new Point3d(-20, 0, 0), new Point3d(20, 0, 0)), null);
            IGH_Param image = Host.PlaceParam("Clipping Image");
            var canvas = image.Canvas();
            string dir = NewFolder();
            try
            {
                // This point inside the parameter is used both for the double-click capture and
                // for the file drops.
                PointF middle = new PointF(image.Attributes.Bounds.X + 100, image.Attributes.Bounds.Y + 50);
                image.OnPingDocument().NewSolution(false);
                canvas.SendMouseDoubleClick(middle, MouseButtons.Left);
                Assert.Equal("Clipping Image", image.VolatileData.AllData(true).Single().ToString());   // renamed by the capture, and solved again
                // Even a solution that expires every object keeps the captured image.
                image.OnPingDocument().NewSolution(true);
                Assert.Equal("Clipping Image", image.VolatileData.AllData(true).Single().ToString());
                // An image of 530 x 300 has its centre at (265, 150), which the pixel checks below
                // use.
                Assert.Equal("An image of 530 x 300 pixels.", image.InstanceDescription);

                // Saved with the document, the image and the camera come back.
                var archive = new GH_Archive();
                Assert.True(archive.AppendObject(image, "Image"));
                var copy = (IGH_Param)Instances.ComponentServer.FindObjectByName("Clipping Image", false, false).CreateInstance();
                var back = new GH_Archive();
                Assert.True(back.Deserialize_Binary(archive.Serialize_Binary()));
                new GH_Document().AddObject(copy, false);
                Assert.True(back.ExtractObject(copy, "Image"));
                Assert.Equal("An image of 530 x 300 pixels.", copy.InstanceDescription);
                // The bitmap is read through the private m_image field, so renaming that field
                // breaks this test.
                Bitmap picture = (Bitmap)copy.GetType().GetField("m_image", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(copy);
                // The red line crosses the middle row; 50 pixels above the centre there is only
                // background.
                Near(Color.Red, picture.GetPixel(265 + 40, 150));
                Near(Color.FromArgb(190, 190, 190), picture.GetPixel(265, 100));

                var viewport = doc.Views.ActiveView.ActiveViewport;
                viewport.SetCameraLocations(new Point3d(5, 5, 0), new Point3d(50, 50, 30));
                // The layout is redone so that Bounds is current before the click point is taken
                // from it.
                image.Attributes.ExpireLayout();
                image.Attributes.PerformLayout();
                // Double-clicking just under the lower left corner restores the camera stored with
                // the capture.
                canvas.SendMouseDoubleClick(new PointF(image.Attributes.Bounds.X + 3, image.Attributes.Bounds.Bottom + 2), MouseButtons.Left);
                Assert.Equal((new Point3d(0, 0, 100), Point3d.Origin), (viewport.CameraLocation, viewport.CameraTarget));

                string png = Path.Combine(dir, "photo.png");
                // A 2400 x 600 picture is shown as 1920 x 480, keeping its 4:1 ratio.
                SaveImage(png, Color.Blue, ImageFormat.Png, 2400, 600);
                Assert.True(canvas.SendFileDrop(png, middle));
                Assert.Equal(("Image File", "An image of 1920 x 480 pixels."), (image.NickName, image.InstanceDescription));
                // A text file is refused; a missing jpeg is accepted but leaves the image as it
                // was.
                Assert.False(canvas.SendFileDrop(Path.Combine(dir, "notes.txt"), middle));
                Assert.True(canvas.SendFileDrop(Path.Combine(dir, "missing.jpg"), middle));
                Assert.Equal("An image of 1920 x 480 pixels.", image.InstanceDescription);   // a missing file leaves the image
            }
            finally
            {
                // Clearing the active canvas keeps later tests from reusing this one.
                Instances.ActiveCanvas = null;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PanoramaViewUnrollsTheObjectsAroundTheCentreAlongItsCircumference()
        {
            RhinoDoc doc = Host.NewRhinoDoc();
            doc.Layers[0].Color = Color.Green;
            // A wall at x = 10 from y = -1 to y = 3, 2 high: the plane y = 0 splits it in two.
            doc.Objects.Add(Brep.CreateFromCornerPoints(new Point3d(10, -1, 0), new Point3d(10, 3, 0), new Point3d(10, 3, 2), new Point3d(10, -1, 2), 0.001), null);
            var c = Host.Place("Panorama View").Wire(0, new Point3d(0, 0, 5)).Solve();
            Assert.Equal("Editing, no radius, objects found", c.Message);
            // The plane y = 0 splits the wall, so two pieces come out.
            var pieces = c.Out(0).OfType<Brep>().ToList();
            Assert.Equal(2, pieces.Count);
            Assert.All(c.Out<Color>(1), colour => Assert.Equal(Color.Green.ToArgb(), colour.ToArgb()));

            // The radius is half the diagonal of the objects' box; the panorama is as long as its circle.
            double r = Math.Sqrt(16 + 4) / 2, length = 2 * Math.PI * r;
            foreach (Brep piece in pieces)
            {
                // Unrolled x starts at r; the half with y ≥ 0 sits at the far end, past r + length
                // / 2, where its angle wraps to 2π.
                bool upper = piece.GetBoundingBox(true).Max.X > r + length / 2;
                foreach (Point3d p in piece.DuplicateVertices())
                {
                    // Back on the wall: the angle around the centre gives x, the distance y, the height z.
                    double phi = (upper ? 1 : 0) * 2 * Math.PI - (p.X - r) / r;
                    // The unrolled y is the distance from the centre less r.
                    double distance = p.Y + r;
                    Point3d onWall = new Point3d(distance * Math.Cos(phi), distance * Math.Sin(phi), p.Z);
                    Assert.True(Math.Abs(onWall.X - 10) < 1e-3 && onWall.Y > -1 - 1e-3 && onWall.Y < 3 + 1e-3 && (upper ? onWall.Y > -1e-3 : onWall.Y < 1e-3), p + " -> " + onWall);
                }
            }

            // A floor under the centre cannot be unrolled.
            doc.Objects.Add(Brep.CreateFromCornerPoints(new Point3d(-2, -2, 0), new Point3d(2, -2, 0), new Point3d(2, 2, 0), new Point3d(-2, 2, 0), 0.001), null);
            // The floor spans -2 to 2 in x and y; this component gets no inputs and reports only a
            // remark.
            var floor = Host.Place("Panorama View").Solve();
            Assert.Equal("A face through the centre cannot be unrolled.", floor.Messages(GH_RuntimeMessageLevel.Remark).Single());
        }
    }
}
