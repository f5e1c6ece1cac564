using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    public class BlockTests
    {
        /// <summary>
        /// Every instance in these tests is placed with this shift, so its insertion point lands at
        /// (10, 0, 0).
        /// </summary>
        private static readonly Transform Move10 = Transform.Translation(10, 0, 0);

        /// <summary>A document with the blocks "Leaf" (a point) and "Tree" (a trunk line and a Leaf on top).</summary>
        private static RhinoDoc Garden(out InstanceDefinition leaf, out InstanceDefinition tree)
        {
            // Leaf is added first, so it takes definition index 0 and Tree takes 1. Tree holds a
            // Leaf raised by 5, which puts Leaf's point at (1, 0, 5) inside Tree.
            RhinoDoc doc = Host.NewRhinoDoc();
            leaf = doc.InstanceDefinitions[doc.InstanceDefinitions.Add("Leaf", "", Point3d.Origin, new GeometryBase[] { new Point(new Point3d(1, 0, 0)) })];
            tree = doc.InstanceDefinitions[doc.InstanceDefinitions.Add("Tree", "", Point3d.Origin, new GeometryBase[] {
                new LineCurve(Point3d.Origin, new Point3d(0, 0, 5)), new InstanceReferenceGeometry(leaf.Id, Transform.Translation(0, 0, 5)) })];
            return doc;
        }

        private static Point3d[] Ends(object curve) => new[] { ((Curve)curve).PointAtStart, ((Curve)curve).PointAtEnd };

        [Fact]
        public void BakeDefinitionDefinesTheBlockAtTheBottomCentreThenReplacesIt()
        {
            RhinoDoc doc = Host.NewRhinoDoc();
            var c = Host.Place("Bake Definition")
                .Wire(0, new LineCurve(Point3d.Origin, new Point3d(4, 0, 0)), new Point3d(4, 2, 3)).Wire(1, true).Wire(2, "Tree").Solve();
            InstanceDefinition idef = doc.InstanceDefinitions.Find("Tree");
            Assert.Same(idef, c.Out(0).Single());
            Assert.Equal("Base point: bottom centre\nBaked: Tree", c.Message);
            // The line and the point span x 0 to 4, y 0 to 2 and z 0 to 3, so the bottom centre is
            // (2, 1, 0). Subtracting it moves the line to (-2, -1, 0)–(2, -1, 0) and the point to
            // (2, 1, 3).
            Assert.Equal(new[] { new Point3d(-2, -1, 0), new Point3d(2, -1, 0) }, Ends(idef.GetObjects()[0].Geometry));
            Assert.Equal(new Point3d(2, 1, 3), ((Point)idef.GetObjects()[1].Geometry).Location);

            // A second bake under the same name replaces the definition rather than adding
            // another, so the count stays one.
            c.Solve();
            Assert.StartsWith("Exists: Tree\n", c.Message);
            Assert.Single(doc.InstanceDefinitions);
            Assert.Equal(new Point3d(2, 1, 3), ((Point)doc.InstanceDefinitions.Find("Tree").GetObjects()[1].Geometry).Location);

            // replaced from a base point, the block takes the geometry moved; the geometry given stays where it was
            var based = Host.Place("Bake Definition").Wire(0, new LineCurve(new Point3d(4, 2, 3), new Point3d(5, 2, 3))).Wire(1, true).Wire(2, "Tree").Wire(3, new Point3d(1, 0, 0)).Solve();
            // With base point (1, 0, 0) the line shifts by −1 in x, so (4, 2, 3) becomes (3, 2,
            // 3). The wired line itself keeps its place.
            Assert.Equal(new[] { new Point3d(3, 2, 3), new Point3d(4, 2, 3) }, Ends(doc.InstanceDefinitions.Find("Tree").GetObjects().Single().Geometry));
            Assert.Equal(new[] { new Point3d(4, 2, 3), new Point3d(5, 2, 3) }, Ends(based.Params.Input[0].Sources[0].VolatileData.AllData(true).Single().ScriptVariable()));
        }

        [Fact]
        public void BlockDefinitionFromNameFindsTheBlockOrReportsTheName()
        {
            Garden(out _, out InstanceDefinition tree);
            // The lookup ignores case, so "tree" finds Tree. A name that matches nothing gives an
            // error naming it.
            var c = Host.Place("Block Definition From Name").Wire(0, "tree", "Bush").Solve();
            Assert.Same(tree, c.Out(0)[0]);
            Assert.Equal("No block definition named Bush", c.Messages(GH_RuntimeMessageLevel.Error).Single());
        }

        [Fact]
        public void ExistBlockDefinitionListsTheDocumentsBlocks()
        {
            Garden(out InstanceDefinition leaf, out InstanceDefinition tree);
            var c = Host.Place("Existing Block Definitions").Solve();
            Assert.Equal(new object[] { leaf, tree }, c.Out(0));
            Assert.Equal(new object[] { "Leaf", "Tree" }, c.Out(1));
        }

        [Fact]
        public void DefinitionToBlockPlacesAnInstanceAndRejectsOtherData()
        {
            Garden(out _, out InstanceDefinition tree);
            // The 5 is not a definition, so it raises an error and is left out of the instance
            // count.
            var c = Host.Place("Definition To Block").Wire(0, tree, 5).Wire(1, Move10).Solve();
            var r = (InstanceReferenceGeometry)c.Out(0)[0];
            Assert.Equal(tree.Id, r.ParentIdefId);
            Assert.Equal(Move10, r.Xform);
            Assert.Equal("OK: 1 block instances", c.Message);
            Assert.Equal("The input is not a block definition.", c.Messages(GH_RuntimeMessageLevel.Error).Single());
        }

        [Fact]
        public void DeconstructBlockGivesDefinitionIndexTransformAndName()
        {
            Garden(out _, out InstanceDefinition tree);
            var c = Host.Place("Deconstruct Block").Wire(0, new InstanceReferenceGeometry(tree.Id, Move10), new Point3d(1, 2, 3)).Solve();
            Assert.Same(tree, c.Out(0)[0]);
            Assert.Equal(1, c.Out(1)[0]);
            Assert.Equal(Move10, c.Out(2)[0]);
            Assert.Equal("Tree", c.Out(3)[0]);
            Assert.Equal("The input is not a block instance.", c.Messages(GH_RuntimeMessageLevel.Error).Single());

            var gone = Host.Place("Deconstruct Block").Wire(0, new InstanceReferenceGeometry(System.Guid.NewGuid(), Move10)).Solve();
            Assert.Equal("Block definition not found in the active document.", gone.Messages(GH_RuntimeMessageLevel.Error).Single());
            Assert.Empty(gone.Out(1));
        }

        [Fact]
        public void TransformBlockComposesTheTransformOrKeepsTheBlockUpright()
        {
            Garden(out _, out InstanceDefinition tree);
            var c = Host.Place("Transform Block").Wire(0, new InstanceReferenceGeometry(tree.Id, Move10), new InstanceReferenceGeometry(tree.Id, Move10), 7)
                .Wire(1, Transform.Scale(Point3d.Origin, 2)).Wire(2, false, true).Solve();
            var placed = c.Out(0).OfType<InstanceReferenceGeometry>().Select(r => r.Xform * new Point3d(1, 0, 0)).ToList();
            // The first block takes the scale after Move10, so (1, 0, 0) goes to (11, 0, 0) and
            // then to (22, 0, 0). Kept upright, only the insertion point moves, from (10, 0, 0) to
            // (20, 0, 0), and the block keeps its size, giving (21, 0, 0). The 7 only warns and is
            // not counted.
            Assert.Equal(new[] { new Point3d(22, 0, 0), new Point3d(21, 0, 0) }, placed);
            Assert.Equal("2 blocks transformed", c.Message);
            Assert.Equal("The input is not a block instance.", c.Messages(GH_RuntimeMessageLevel.Warning).Single());
        }

        [Fact]
        public void ExplodeBlockPlacesTheGeometryAndExplodesNestedBlocksWhenAsked()
        {
            Garden(out InstanceDefinition leaf, out InstanceDefinition tree);
            var flat = Host.Place("Explode Block").Wire(0, new InstanceReferenceGeometry(tree.Id, Move10)).Solve();
            Assert.Equal(new[] { new Point3d(10, 0, 0), new Point3d(10, 0, 5) }, Ends(flat.Out(0).Single()));
            // Without nested exploding, Leaf comes out still a block, its transform composed with
            // Tree's: the origin maps to (0, 0, 5) + (10, 0, 0) = (10, 0, 5).
            var nested = (InstanceReferenceGeometry)flat.Out(1).Single();
            Assert.Equal((leaf.Id, new Point3d(10, 0, 5)), (nested.ParentIdefId, nested.Xform * Point3d.Origin));

            var deep = Host.Place("Explode Block").Wire(0, new InstanceReferenceGeometry(tree.Id, Move10)).Wire(1, true).Solve();
            // Exploded all the way, Leaf's point (1, 0, 0) is raised by 5 and shifted by 10,
            // giving (11, 0, 5), and no blocks remain.
            Assert.Equal(new Point3d(11, 0, 5), deep.Out(0).OfType<Point3d>().Single());
            Assert.Empty(deep.Out(1));
        }

        [Fact]
        public void ImportBlockReferenceTakesTheSelectedInstancesWhenTheButtonIsClicked()
        {
            RhinoDoc doc = Garden(out _, out InstanceDefinition tree);
            var block = doc.Objects.AddInstanceObject(tree.Index, Move10, null);
            doc.Objects.Select(new[] { block, doc.Objects.Add(new LineCurve(Point3d.Origin, new Point3d(1, 1, 0)), null) });
            var c = Host.Place("Import Block Instances");
            var button = Host.Middle(c, "buttonBounds");
            Assert.Equal("Select block instances in Rhino, then click the button", c.Solve().Message);
            Host.Click(c, button);
            Assert.Equal(new object[] { block }, c.Out(1));
            Assert.Equal(Move10, ((InstanceReferenceGeometry)c.Out(0).Single()).Xform);
            Assert.Equal("1 block instances taken from the selection", c.Message);
        }

        [Fact]
        public void PreviewBlockGivesThePlacedGeometryAndDrawsTheGizmo()
        {
            Garden(out _, out InstanceDefinition tree);
            var c = Host.Place("PreviewBlock").Wire(0, new InstanceReferenceGeometry(tree.Id, Move10)).Solve();
            Assert.Equal(new[] { new Point3d(10, 0, 0), new Point3d(10, 0, 5) }, Ends(c.Out(0).Single()));
            Assert.Equal(new Point3d(10, 0, 0), ((Plane)c.Out(1).Single()).Origin);

            // The finally clears the active canvas so later tests do not run against this one.
            ToolStripDropDown menu = new Grasshopper.GUI.Canvas.GH_Canvas { Document = c.OnPingDocument() }.GetObjectMenu(c);
            try
            {
                menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Preview").PerformClick();
                Assert.Equal("Gizmo", c.Message);
                Assert.Equal(new Point3d(10, 0, 0), ((Plane)c.Out(1).Single()).Origin);
                var drawn = RhinoDoc.ActiveDoc.Views.ActiveView.DisplayPipeline.Drawn;
                Assert.Equal(new object[] { "x1", "x1", "x1" }, drawn.Where(d => d.Kind == "Text3d").Select(d => d.Geometry));
            }
            finally { Grasshopper.Instances.ActiveCanvas = null; }
        }
    }
}
