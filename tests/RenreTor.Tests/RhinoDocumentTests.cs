using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.UI;
using Xunit;
using Point = Rhino.Geometry.Point;

namespace RenreTor.Tests
{
    public class RhinoDocumentTests
    {
        /// <summary>A document with the layers Default, Site and Site::Trees, and the block "Tree" (a line).</summary>
        private static RhinoDoc Site(out InstanceDefinition tree)
        {
            // A new document holds only Default, so Site becomes layer 1 and Trees layer 2; the
            // bake tests expect index 2.
            RhinoDoc doc = Host.NewRhinoDoc();
            int site = doc.Layers.Add(new Layer { Name = "Site" });
            doc.Layers.Add(new Layer { Name = "Trees", ParentLayerId = doc.Layers[site].Id });
            tree = doc.InstanceDefinitions[doc.InstanceDefinitions.Add("Tree", "", Point3d.Origin, new GeometryBase[] { new LineCurve(Point3d.Origin, new Point3d(0, 0, 5)) })];
            return doc;
        }

        [Fact]
        public void BakeBlockAddsTheInstancesOnTheLayerWithTheirUserStrings()
        {
            RhinoDoc doc = Site(out InstanceDefinition tree);
            // Three instances in two branches are all baked. They are moved 1, 2 and 3 along X.
            // The layer path uses "/" and one key/value pair is set.
            var c = Host.Place("Bake Block")
                .WireTree(0, new object[] { new InstanceReferenceGeometry(tree.Id, Transform.Translation(1, 0, 0)), new InstanceReferenceGeometry(tree.Id, Transform.Translation(2, 0, 0)) },
                             new object[] { new InstanceReferenceGeometry(tree.Id, Transform.Translation(3, 0, 0)) })
                .Wire(1, true).Wire(2, "Site/Trees").Wire(3, "kind").Wire(4, "oak").Solve();
            // The message gives the layer index (2) and the layer path written with "/".
            Assert.Equal("L:2 Site/Trees", c.Message);
            // Moving the origin by each instance transform gives its X offset. The offsets come
            // out 1, 2, 3, so the bake keeps branch order.
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, doc.Objects.Select(o => (((InstanceReferenceGeometry)o.Geometry).Xform * Point3d.Origin).X));
            Assert.All(doc.Objects, o => Assert.Equal((2, "oak"), (o.Attributes.LayerIndex, o.Attributes.GetUserString("kind"))));
        }

        [Fact]
        public void BakeBlockReportsAnUnknownLayerAndUnmatchedKeys()
        {
            RhinoDoc doc = Site(out InstanceDefinition tree);
            var block = new InstanceReferenceGeometry(tree.Id, Transform.Identity);
            // A layer path that does not exist is an error, not a new layer.
            var layer = Host.Place("Bake Block").Wire(0, block).Wire(1, true).Wire(2, "Site::Bushes").Solve();
            Assert.Equal("No Such Layer: Site::Bushes", layer.Messages(GH_RuntimeMessageLevel.Error).Single());
            // Two keys with one value is an error rather than a partial match.
            var keys = Host.Place("Bake Block").Wire(0, block).Wire(1, true).Wire(3, "kind", "age").Wire(4, "oak").Solve();
            Assert.Equal("Keys and values must be as many.", keys.Messages(GH_RuntimeMessageLevel.Error).Single());
            // Neither failing component baked anything.
            Assert.Empty(doc.Objects);

            // the button bakes nothing once the blocks are gone or the layer is not found
            var button = Host.Place("Bake Block").Wire(0, block).Solve();
            button.Params.Input[0].RemoveAllSources();
            button.Solve();
            // A click with no block input must bake nothing.
            Host.Click(button, Host.Middle(button, "buttonBounds"));
            button.Wire(0, block).Solve();
            button.Wire(2, "Site::Bushes").Solve();
            // A click with an unknown layer must bake nothing.
            Host.Click(button, Host.Middle(button, "buttonBounds"));
            Assert.Empty(doc.Objects);
        }

        [Fact]
        public void BakeToLayerAddsTheGeometryToTheLayerFoundByName()
        {
            RhinoDoc doc = Site(out _);
            // The lower-case name "trees" still finds the nested layer Site/Trees, given without
            // its parent path.
            var c = Host.Place("Bake To Layer").Wire(0, true).Wire(1, new LineCurve(Point3d.Origin, new Point3d(3, 4, 0)), new Point3d(1, 2, 3)).Wire(2, "trees").Solve();
            Assert.Equal("L:2 Site/Trees", c.Message);
            Assert.Equal(new[] { 2, 2 }, doc.Objects.Select(o => o.Attributes.LayerIndex));
            // The 3-4-5 line keeps its length of 5 when baked.
            Assert.Equal(5, ((Curve)doc.Objects.First().Geometry).GetLength(), 9);
            Assert.Equal(new Point3d(1, 2, 3), ((Point)doc.Objects.Last().Geometry).Location);
        }

        [Fact]
        public void BakeToLayerReportsAnUnknownLayerAndUnmatchedFindReplace()
        {
            RhinoDoc doc = Site(out _);
            var line = new LineCurve(Point3d.Origin, new Point3d(1, 0, 0));
            var layer = Host.Place("Bake To Layer").Wire(0, true).Wire(1, line).Wire(2, "Bushes").Solve();
            Assert.Equal("No Such Layer: Bushes", layer.Messages(GH_RuntimeMessageLevel.Error).Single());
            // Two Find texts against one Replace text is an error.
            var find = Host.Place("Bake To Layer").Wire(0, true).Wire(1, line).Wire(3, "a", "b").Wire(4, "c").Solve();
            Assert.Equal("Find and Replace must hold as many texts.", find.Messages(GH_RuntimeMessageLevel.Error).Single());
            Assert.Empty(doc.Objects);
        }

        [Fact]
        public void SelectRhinoObjectSelectsWhatTheGeometryReferences()
        {
            RhinoDoc doc = Host.NewRhinoDoc();
            Guid[] ids = Enumerable.Range(1, 3).Select(i => doc.Objects.Add(new LineCurve(Point3d.Origin, new Point3d(i, 0, 0)), null)).ToArray();
            // Setting ReferenceID is what marks the wrapped curve as coming from a Rhino object.
            Func<int, GH_Curve> referenced = i => new GH_Curve((Curve)doc.Objects.FindGeometry(ids[i])) { ReferenceID = ids[i] };
            // The third curve has no reference, so only objects 0 and 2 end up selected.
            Host.Place("Select Rhino Object").Wire(0, referenced(0), referenced(2), new GH_Curve(new LineCurve(Point3d.Origin, new Point3d(0, 1, 0)))).Wire(1, true).Solve();
            Assert.Equal(new[] { ids[0], ids[2] }, doc.Objects.GetSelectedObjects(false, false).Select(o => o.Id));

            // With no referenced item at all, the component reports an error and selects nothing.
            var none = Host.Place("Select Rhino Object").Wire(0, new LineCurve(Point3d.Origin, new Point3d(0, 1, 0))).Wire(1, true).Solve();
            Assert.Equal("The input holds no geometry referenced from Rhino.", none.Messages(GH_RuntimeMessageLevel.Error).Single());
        }

        /// <summary>A library file: on layer Trees, the block Pine (a line) placed at 5,0,0 scaled 2, and a loose line.</summary>
        private static string Library()
        {
            Guid pine = Guid.NewGuid();
            // A fresh file name for each call keeps tests from reading each other's library.
            string path = Path.Combine(Path.GetTempPath(), "library-" + Guid.NewGuid().ToString("N") + ".3dm");
            File.WriteAllLines(path, new[] {
                "3dm stand-in", "units\tMeters", "layer\tLibrary\t-1", "layer\tTrees\t0", $"block\t{pine}\tPine\tA pine",
                $"object\t{Guid.NewGuid()}\t1\t{pine}\tpolyline\t0\t0\t0\t0\t0\t1",
                $"object\t{Guid.NewGuid()}\t1\t-\tinstance\t{pine}\t2\t0\t0\t5\t0\t2\t0\t0\t0\t0\t2\t0\t0\t0\t0\t1",
                $"object\t{Guid.NewGuid()}\t1\t-\tpolyline\t7\t7\t0\t8\t7\t0" });
            return path;
        }

        [Fact]
        public void ScatterFromLibPlacesTheLibraryItemsOnThePlanes()
        {
            Host.NewRhinoDoc();
            string path = Library();
            Plane[] planes = new[] { 100, 200, 300 }.Select(x => new Plane(new Point3d(x, 0, 0), Vector3d.ZAxis)).ToArray();
            // Three planes at X 100, 200 and 300. Inputs are layer "Trees", scale 1 and the
            // library path.
            var c = Host.Place("Scatter From Library").Wire(0, planes.Cast<object>().ToArray()).Wire(2, "Trees").Wire(5, 1.0).Wire(6, path).Solve();
            // The pine instance and the loose line both lie on Trees. The block's own line is a
            // part, not an item.
            Assert.Equal(new object[] { "2 library items read", "2 library items from layer Trees" }, c.Out(0));
            Assert.Contains("1 Trees: 1 block instances, 1 objects, 1 block parts", c.Out(1));
            // each plane gets the pine (scaled 2) or the loose line, moved from its base point to the plane as the bake does
            // (the loose line's base point is the bottom centre of its box, 7.5,7,0)
            var starts = c.Out(2).Cast<Curve>().Select(k => (k.PointAtStart, k.PointAtEnd - k.PointAtStart)).ToList();
            Assert.Equal(3, starts.Count);
            // The pine's line is 1 long and scaled 2, giving (0,0,2). The loose line stays
            // (1,0,0).
            Assert.All(starts, s => Assert.True(s.Item2 == new Vector3d(0, 0, 2) || s.Item2 == new Vector3d(1, 0, 0)));
            // The loose line starts 0.5 before its bottom centre, so adding 0.5 gives back the
            // plane origin. The pine's line starts at its origin.
            Assert.Equal(planes.Select(p => p.Origin), starts.Select(s => s.Item1 + (s.Item2.Z > 0 ? Vector3d.Zero : new Vector3d(0.5, 0, 0))).OrderBy(q => q.X));

            // scaled 2, the loose line is twice as long and still stands on its plane by its bottom centre
            var scaled = Host.Place("Scatter From Library").Wire(0, planes.Cast<object>().ToArray()).Wire(2, "Trees").Wire(5, 2.0).Wire(6, path).Solve();
            var loose = scaled.Out(2).Cast<Curve>().Where(k => k.PointAtEnd.Z == k.PointAtStart.Z).ToList();
            Assert.NotEmpty(loose);
            // At scale 2 the loose line spans 2 instead of 1.
            Assert.All(loose, k => Assert.Equal(new Vector3d(2, 0, 0), k.PointAtEnd - k.PointAtStart));
            // The start sits 1 before the origin, half of 2, so the bottom centre stays on the
            // plane.
            Assert.All(loose, k => Assert.Contains(k.PointAtStart + new Vector3d(1, 0, 0), planes.Select(p => p.Origin)));
        }

        [Fact]
        public void ScatterFromLibBakesTheBlocksOrReportsAMissingFile()
        {
            RhinoDoc doc = Host.NewRhinoDoc();
            var c = Host.Place("Scatter From Library").Wire(0, Plane.WorldXY, new Plane(new Point3d(50, 0, 0), Vector3d.ZAxis))
                .Wire(1, true).Wire(2, "Trees").Wire(5, 1.0).Wire(6, Library()).Solve();
            Assert.Equal(new[] { "Pine", "Trees_2" }, doc.InstanceDefinitions.Select(d => d.Name));
            Assert.Contains("Block definition Pine added", c.Out(0));
            // One instance reference for each of the two planes.
            Assert.Equal(2, doc.Objects.Count(o => o.ObjectType == ObjectType.InstanceReference));
            // The baked layer is created under Default.
            Assert.All(doc.Objects, o => Assert.Equal("Default::Trees", doc.Layers[o.Attributes.LayerIndex].FullPath));

            var missing = Host.Place("Scatter From Library").Wire(0, Plane.WorldXY).Wire(2, "Trees").Wire(6, "nowhere.3dm").Solve();
            // A missing library file is a warning, not an error.
            Assert.Equal("The library file does not exist.", missing.Messages(GH_RuntimeMessageLevel.Warning).Single());
        }

        [Fact]
        public void SelectAndTagTagsThePointsAndPicksTheOneClickedInTheView()
        {
            Host.NewRhinoDoc();
            var view = RhinoDoc.ActiveDoc.Views.ActiveView;
            // Three points get two tags, and the last tag is reused for the third point. The
            // colour is given as "R,G,B" text.
            var c = Host.Place("Select And Tag").Wire(0, Point3d.Origin, new Point3d(100, 0, 0), new Point3d(0, 100, 0)).Wire(1, "A", "B").Wire(2, "255,0,0").Solve();
            try
            {
                view.Redraw();
                var dots = view.DisplayPipeline.Drawn.Where(d => d.Kind == "Dot").ToList();
                Assert.Equal(new object[] { "A", "B", "B" }, dots.Select(d => d.Geometry));
                Assert.All(dots, d => Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), d.Color.ToArgb()));
                // Nothing is picked before a click.
                Assert.Empty(c.Out(0));

                // The camera looks straight down on point 1 at 100,0,0, so the view centre 400,300
                // lies on it.
                view.ActiveViewport.SetCameraLocations(new Point3d(100, 0, 0), new Point3d(100, 0, 50));
                view.SendMouseDown(new System.Drawing.Point(400, 300), MouseButton.Left);
                Assert.Equal(new Point3d(100, 0, 0), c.Out(0).Single());
                // The output gives the index of the picked point, here 1.
                Assert.Equal(1, c.Out(1).Single());
                view.Redraw();
                // The picked point is ringed by a circle of radius 30.
                Assert.Equal(30, ((Circle)view.DisplayPipeline.Drawn.Single(d => d.Kind == "Circle").Geometry).Radius);
            }
            finally { c.OnPingDocument().RemoveObject(c, false); }
        }

        [Fact]
        public void InternaliseReplacesReferencedGeometryByInternalData()
        {
            RhinoDoc doc = Host.NewRhinoDoc();
            Guid[] ids = new[] { 2, 3 }.Select(x => doc.Objects.Add(new LineCurve(Point3d.Origin, new Point3d(x, 0, 0)), null)).ToArray();
            Guid pointId = doc.Objects.Add(new Point(new Point3d(1, 2, 3)), null);
            IGH_Param p = Host.PlaceParam("Internalise");
            Param_Curve curves = new Param_Curve();
            curves.SetPersistentData(ids.Select(id => new GH_Curve((Curve)doc.Objects.FindGeometry(id)) { ReferenceID = id }).ToArray());
            Param_Point points = new Param_Point();
            points.SetPersistentData(new GH_Point(new Point3d(1, 2, 3)) { ReferenceID = pointId });
            p.OnPingDocument().AddObject(curves, false);
            p.OnPingDocument().AddObject(points, false);
            p.OnPingDocument().NewSolution(true);
            // Before the button is clicked nothing has been internalised.
            Assert.Equal("No referenced geometry internalised", p.VolatileData.AllData(true).Single().ToString());

            Host.Click(p, Host.Middle(p, "buttonLabel"));
            // Each referencing parameter gets exactly one new source holding the internal copies.
            IGH_Param source = Assert.Single(curves.Sources);
            var internal_ = source.VolatileData.AllData(true).Cast<GH_Curve>().ToList();
            Assert.All(internal_, k => Assert.False(k.IsReferencedGeometry));
            Assert.Equal(new[] { 2.0, 3.0 }, internal_.Select(k => k.Value.GetLength()));
            GH_Point point = (GH_Point)Assert.Single(points.Sources).VolatileData.AllData(true).Single();
            Assert.False(point.IsReferencedGeometry);
            Assert.Equal(new Point3d(1, 2, 3), point.Value);
            // Both the curve and the point parameter count, giving 2.
            Assert.Equal("2 parameters internalised", p.VolatileData.AllData(true).Single().ToString());
        }

        [Fact]
        public void ScreenSliderGivesTheStepOfTheBarClickedInTheView()
        {
            Host.NewRhinoDoc();
            var view = RhinoDoc.ActiveDoc.Views.ActiveView;
            var c = Host.Place("Screen Slider").Wire(0, new Interval(0, 10)).Wire(1, 1.0).Solve();
            try
            {
                // The interval 0..10 starts at its middle, 5.
                Assert.Equal(5.0, c.Out(0).Single());
                view.Redraw();
                var bars = view.DisplayPipeline.Drawn.Where(d => d.Kind == "Rectangle2d").Select(d => d.Geometry).ToList();
                // The bar runs the full 800-pixel width along the bottom 20 pixels.
                Assert.Contains(new Rectangle(0, 580, 800, 20), bars);
                // The 10-pixel button is centred at x 400, the middle of the bar, which matches
                // the value 5.
                Assert.Contains(new Rectangle(395, 581, 10, 18), bars);

                // a click a quarter along the bar (the bar is 790 pixels wide, less the 10 pixel button)
                view.SendMouseDown(new System.Drawing.Point(203, 590), MouseButton.Left);
                view.SendMouseUp(new System.Drawing.Point(203, 590), MouseButton.Left);
                view.Redraw();
                // The value is snapped to whole steps of 1, giving 2.
                Assert.Equal(2.0, c.Out(0).Single());
            }
            finally { c.OnPingDocument().RemoveObject(c, false); }
        }
    }
}
