using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        /// <summary>The named component placed in the same document as the component.</summary>
        internal static GH_Component Beside(this GH_Component c, string name)
        {
            // Added to the same document as c, because the CPlane getters need a Set CPlane there
            // and a second setter there is flagged.
            GH_Component other = (GH_Component)Instances.ComponentServer.FindObjectByName(name, false, false).CreateInstance();
            c.OnPingDocument().AddObject(other, false);
            return other;
        }

        internal static void SamePlane(Plane expected, Plane actual)
        {
            // Only the origin and the X and Y axes are compared, because a plane's Z axis follows
            // from X and Y.
            Assert.True(expected.Origin.DistanceTo(actual.Origin) < 1e-9, expected.Origin + " / " + actual.Origin);
            Assert.True((expected.XAxis - actual.XAxis).Length < 1e-9, expected.XAxis + " / " + actual.XAxis);
            Assert.True((expected.YAxis - actual.YAxis).Length < 1e-9, expected.YAxis + " / " + actual.YAxis);
        }
    }

    public class PlaneTests
    {
        [Fact]
        public void SetCPlaneSetsTheConstructionPlaneThatTheGettersReadBack()
        {
            // A fresh Rhino document, so no construction plane from an earlier test carries over.
            Host.NewRhinoDoc();
            Plane cplane = new Plane(new Point3d(1, 2, 3), new Vector3d(0, 1, 0), new Vector3d(-1, 0, 0));
            var set = Host.Place("Set CPlane");
            // The licence remark appears on placement, yet the component still solves below.
            Assert.Equal("No valid licence was found for this component.", set.Messages(GH_RuntimeMessageLevel.Remark).Single());
            set.Wire(0, cplane);
            var xy = set.Beside("Get CPlane XY");
            var xz = set.Beside("Get CPlane XZ").Wire(0, new Point3d(5, 5, 5));
            var yz = set.Beside("Get CPlane YZ");
            set.Solve();
            Assert.Equal("Current", set.Message);
            Host.SamePlane(cplane, xy.Out<Plane>(0).Single());
            // The wired point becomes the origin. X is the CPlane's X (0,1,0), and Y is its Z:
            // (0,1,0) × (-1,0,0) = (0,0,1). With no point, YZ keeps the CPlane origin, with X =
            // CPlane Y and Y = CPlane Z.
            Host.SamePlane(new Plane(new Point3d(5, 5, 5), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1)), xz.Out<Plane>(0).Single());
            Host.SamePlane(new Plane(new Point3d(1, 2, 3), new Vector3d(-1, 0, 0), new Vector3d(0, 0, 1)), yz.Out<Plane>(0).Single());
            Assert.Equal("CPlane", yz.Message);
        }

        [Fact]
        public void SetCPlaneTakesTheViewsPlaneAndDoubleClickPlacesItAsAParameter()
        {
            RhinoDoc doc = Host.NewRhinoDoc();
            var viewport = doc.Views.ActiveView.ActiveViewport;
            Plane front = new Plane(new Point3d(0, 4, 0), Vector3d.XAxis, Vector3d.ZAxis);
            viewport.SetConstructionPlane(front);
            var set = Host.Place("Set CPlane");
            var xy = set.Beside("Get CPlane XY");
            set.Solve();
            // With nothing wired, the plane comes from the active view, and the viewport's name
            // goes into the message.
            Assert.StartsWith("From Perspective_", set.Message);
            Host.SamePlane(front, xy.Out<Plane>(0).Single());

            var canvas = set.Canvas();
            try
            {
                RectangleF box = ((GH_ComponentAttributes)set.Attributes).ContentBox;
                PointF middle = new PointF(box.X + box.Width / 2, box.Y + box.Height / 2);
                canvas.SendMouseDoubleClick(middle, MouseButtons.Left);
                // A double-click places a Plane parameter as the only source, holding the view's
                // current plane.
                var placed = Assert.IsType<Param_Plane>(set.Params.Input[0].Sources.Single());
                Host.SamePlane(front, ((GH_Plane)placed.PersistentData.AllData(true).Single()).Value);

                Plane side = new Plane(new Point3d(7, 0, 0), Vector3d.YAxis, Vector3d.ZAxis);
                viewport.SetConstructionPlane(side);
                // A second double-click refreshes that same parameter rather than adding another,
                // so Single() still holds.
                canvas.SendMouseDoubleClick(middle, MouseButtons.Left);
                Host.SamePlane(side, ((GH_Plane)placed.PersistentData.AllData(true).Single()).Value);
                set.OnPingDocument().RunScheduledSolution();   // the getters, expired by Set CPlane, solve again
                Host.SamePlane(side, xy.Out<Plane>(0).Single());
            }
            finally { Instances.ActiveCanvas = null; }
        }

        [Fact]
        public void TheCPlaneComponentsWarnWithoutASetterAndAgainstSeveralSettersOrPlanes()
        {
            Host.NewRhinoDoc();
            var alone = Host.Place("Get CPlane XZ").Solve();
            Assert.Equal("No CPlane: place a Set CPlane component in the document.", alone.Messages(GH_RuntimeMessageLevel.Warning).Single());
            Assert.Empty(alone.Out(0));

            var first = Host.Place("Set CPlane").Wire(0, Plane.WorldXY);
            var second = first.Beside("Set CPlane").Wire(0, Plane.WorldYZ);
            first.Solve();
            Assert.Equal("Only one Set CPlane component may be in the document.", second.Messages(GH_RuntimeMessageLevel.Warning).Single());
            // The extra setter is marked both in its message and in its input's name.
            Assert.Equal(("Duplicate", "Duplicate"), (second.Message, second.Params.Input[0].Name));

            var two = Host.Place("Set CPlane").Wire(0, Plane.WorldXY, Plane.WorldZX).Solve();
            Assert.Equal("CPlane input may only have 1 source or 1 item, not several.", two.Messages(GH_RuntimeMessageLevel.Warning).Single());
        }

        [Fact]
        public void PlaneByNormalYKeepsTheNormalOrTheYAxisAsTheMenuChooses()
        {
            var c = Host.Place("Plane By Normal Y");
            Assert.Equal("No valid licence was found for this component.", c.Messages(GH_RuntimeMessageLevel.Remark).Single());
            c.Wire(0, new Point3d(1, 2, 3)).Wire(1, new Vector3d(1, 1, 1)).Wire(2, new Vector3d(0, 0, 2)).Solve();
            Plane normalExact = c.Out<Plane>(0).Single();
            Assert.Equal("Normal exact", c.Message);
            // The normal (0,0,2) is kept, giving Z = (0,0,1). The Y hint (1,1,1) flattens to
            // (1,1,0), and X = Y × Z = (1,-1,0).
            Host.SamePlane(new Plane(new Point3d(1, 2, 3), new Vector3d(1, -1, 0), new Vector3d(1, 1, 0)), normalExact);
            Assert.True((normalExact.ZAxis - Vector3d.ZAxis).Length < 1e-9);

            c.ClickMenu("Invert Plane Normals (Z / Y)");
            Plane yExact = c.Out<Plane>(0).Single();
            Assert.Equal("Y-axis exact", c.Message);
            // Y becomes (1,1,1)/√3. X stays (1,-1,0)/√2 because it is perpendicular to both the
            // hint and the normal.
            Assert.True((yExact.YAxis - new Vector3d(1, 1, 1) / System.Math.Sqrt(3)).Length < 1e-9);
            Assert.True((yExact.XAxis - new Vector3d(1, -1, 0) / System.Math.Sqrt(2)).Length < 1e-9);
        }
    }
}
