using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    public class CageTests
    {
        private static GH_Component AddCage(GH_Document doc)
        {
            // Cages come from the component server so they join the edit's document instead of a
            // new one.
            GH_Component cage = (GH_Component)Instances.ComponentServer.FindObjectByName("Cage", false, false).CreateInstance();
            doc.AddObject(cage, false);
            return cage;
        }

        [Fact]
        public void CageEditDeformsGeometryFromABoxCageIntoAPointCage()
        {
            var edit = Host.Place("Cage Edit");
            GH_Document doc = edit.OnPingDocument();
            var from = AddCage(doc).Wire(0, new Box(new BoundingBox(0, 0, 0, 2, 2, 2)));
            // Target corners are listed bottom face first, then top face, each starting at x 0, y
            // 0 and going round through +x then +y.
            var to = AddCage(doc).Wire(1, new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 2, 0), new Point3d(0, 2, 0),
                                          new Point3d(0, 0, 2), new Point3d(4, 0, 2), new Point3d(4, 2, 4), new Point3d(0, 2, 4));
            edit.Params.Input[0].AddSource(from.Params.Output[0]);
            edit.Params.Input[1].AddSource(to.Params.Output[0]);
            edit.Wire(2, new Rhino.Geometry.Point(new Point3d(1, 1, 1)), new LineCurve(new Point3d(0, 0, 2), new Point3d(2, 2, 2)),
                      Mesh.CreateFromBox(new BoundingBox(0, 0, 0, 1, 1, 1), 1, 1, 1), Brep.CreateFromBox(new BoundingBox(1, 1, 1, 2, 2, 2))).Solve();

            Assert.Equal("RenreTor", from.Message);
            // (1, 1, 1) sits at u = v = w = 0.5 of the source box, so it lands on the mean of the
            // eight target corners: (2, 1, 1.5).
            var geo = edit.Out(0);
            // a point at cage coordinates (u, v, w) goes to the trilinear blend of the eight target corners
            Assert.Equal(new Point3d(2, 1, 1.5), (Point3d)geo[0]);
            var line = (Curve)geo[1];
            Assert.Equal(new[] { new Point3d(0, 0, 2), new Point3d(4, 2, 4) }, new[] { line.PointAtStart, line.PointAtEnd });
            BoundingBox mesh = ((Mesh)geo[2]).GetBoundingBox(true), brep = ((Brep)geo[3]).GetBoundingBox(true);
            Assert.Equal(new Point3d(2, 1, 1.5), mesh.Max);
            Assert.Equal(new[] { new Point3d(2, 1, 1.5), new Point3d(4, 2, 4) }, new[] { brep.Min, brep.Max });
            // the wired mesh itself is left alone for the source's other consumers
            var source = (Mesh)edit.Params.Input[2].Sources[0].VolatileData.AllData(false).ElementAt(2).ScriptVariable();
            Assert.Equal(new Point3d(1, 1, 1), source.GetBoundingBox(true).Max);

            ((Param_GenericObject)edit.Params.Input[2].Sources[0]).SetPersistentData(new Point3d(2, 2, 2));
            // A bare point is accepted too: (2, 2, 2) is the far source corner, so it lands on (4,
            // 2, 4).
            Assert.Equal(new Point3d(4, 2, 4), (Point3d)edit.Solve().Out(0).Single());

            // faces turned against their surfaces stay turned
            Brep turned = Brep.CreateFromBox(new BoundingBox(1, 1, 1, 2, 2, 2));
            turned.Flip();
            ((Param_GenericObject)edit.Params.Input[2].Sources[0]).SetPersistentData(Brep.CreateFromBox(new BoundingBox(1, 1, 1, 2, 2, 2)), turned);
            var breps = edit.Solve().Out<Brep>(0);
            Vector3d Normal(BrepFace f) => f.NormalAt(f.Domain(0).ParameterAt(0.5), f.Domain(1).ParameterAt(0.5));
            Assert.Equal(breps[0].Faces.Select(f => -Normal(f)), breps[1].Faces.Select(Normal));
        }

        [Fact]
        public void DoubleClickOnCageEditPlacesACageOnEachFreeCageInput()
        {
            var edit = Host.Place("Cage Edit");
            GH_Document doc = edit.OnPingDocument();
            // Pivot and layout are set first so that ContentBox and Bounds hold the positions the
            // clicks aim at.
            edit.Attributes.Pivot = new PointF(300, 200);
            edit.Attributes.ExpireLayout();
            edit.Attributes.PerformLayout();
            GH_Canvas canvas = new GH_Canvas { Document = doc };
            RectangleF content = ((Grasshopper.Kernel.Attributes.GH_ComponentAttributes)edit.Attributes).ContentBox;
            PointF centre = new PointF(content.X + content.Width / 2, content.Y + content.Height / 2);

            // A double click at the left edge, off the content box, is ignored and adds nothing.
            Assert.Equal(GH_ObjectResponse.Ignore, canvas.SendMouseDoubleClick(new PointF(edit.Attributes.Bounds.Left + 1, centre.Y), MouseButtons.Left));
            Assert.Equal(1, doc.ObjectCount);
            Assert.Equal(GH_ObjectResponse.Release, canvas.SendMouseDoubleClick(centre, MouseButtons.Left));
            Assert.Equal(new[] { "Cage", "Cage" }, edit.Params.Input.Take(2).Select(p => p.Sources.Single().Attributes.GetTopLevel.DocObject.Name));
            Assert.Equal(0, edit.Params.Input[2].SourceCount);
            // With both cage inputs now wired, another double click adds nothing, so three objects
            // remain.
            canvas.SendMouseDoubleClick(centre, MouseButtons.Left);
            Assert.Equal(3, doc.ObjectCount);
        }
    }
}
