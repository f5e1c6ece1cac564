using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Xunit;

namespace RenreTor.Tests
{
    /// <summary>A user's model for the converger to drive: it squares the number it is given.</summary>
    public class SquareModel : GH_Component
    {
        public SquareModel() : base("Square", "Sq", "Squares a number", "Tests", "Model") { }
        /// <summary>
        /// Grasshopper identifies a component type by this Guid, so it must stay constant.
        /// </summary>
        public override Guid ComponentGuid => new Guid("4f5b0c4e-2a55-4d0e-9a58-0d1f0c6f2a11");
        protected override void RegisterInputParams(GH_InputParamManager p) => p.AddNumberParameter("x", "x", "x", GH_ParamAccess.item);
        protected override void RegisterOutputParams(GH_OutputParamManager p) => p.AddNumberParameter("y", "y", "y", GH_ParamAccess.item);
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double x = 0;
            // With no input it sets no output, leaving Measured empty.
            if (DA.GetData(0, ref x)) DA.SetData(0, x * x);
        }
    }

    public class ConvergerTests
    {
        private static GH_Panel Panel(GH_Component c, int input, string text)
        {
            // Each helper panel is added to the component's document and wired as the only source
            // of the given input.
            GH_Panel panel = new GH_Panel { UserText = text };
            c.OnPingDocument().AddObject(panel, false);
            c.Params.Input[input].AddSource(panel);
            return panel;
        }

        private static string Status(GH_Component c) => (string)c.Out(0).Single();

        [Fact]
        public void ConvergerStepsItsOutputPanelUntilTheMeasureMeetsTheDesiredValue()
        {
            var c = Host.Place("Converger");
            GH_Document doc = c.OnPingDocument();
            GH_Panel output = Panel(c, 2, "0");
            GH_Panel step = Panel(c, 3, "1");
            var model = new SquareModel();
            doc.AddObject(model, false);
            model.Params.Input[0].AddSource(output);
            c.Params.Input[0].AddSource(model.Params.Output[0]);
            c.Wire(1, 2.0);
            var enable = new GH_BooleanToggle { Value = true };
            doc.AddObject(enable, false);
            c.Params.Input[4].AddSource(enable);

            // measured² of the output, desired 2: the output goes 1, 2, 3, then the overshoot halves and
            // reverses the step (1 × 0.5 × -0.9) and the output comes back down by 0.45.
            c.Solve();
            Assert.Equal("Converging on 2", Status(c));
            Assert.Equal(("1", "1"), (output.UserText, step.UserText));
            // Each true result means the converger scheduled another solution after writing its
            // panels.
            Assert.True(doc.RunScheduledSolution());
            Assert.Equal(("2", "1"), (output.UserText, step.UserText));
            Assert.True(doc.RunScheduledSolution());
            Assert.Equal(("3", "-0.45"), (output.UserText, step.UserText));
            Assert.True(doc.RunScheduledSolution());
            Assert.Equal(("2.55", "-0.45"), (output.UserText, step.UserText));
            for (int i = 4; i < 60; i++) Assert.True(doc.RunScheduledSolution());
            // The output settles near √2 ≈ 1.414214, the x whose square is 2, while the step keeps
            // shrinking toward zero.
            Assert.Equal(1.415646, double.Parse(output.UserText), 6);
            Assert.Equal(-0.000757, double.Parse(step.UserText), 6);

            // Turned off, it leaves the panels as they are and asks for no further solution.
            enable.Value = false;
            // Expiring the toggle with recompute solves the converger with Enable off.
            enable.ExpireSolution(true);
            Assert.Equal("Enable is off; ready to converge on 2", Status(c));
            // The one solution still pending runs, and after it none is scheduled.
            Assert.True(doc.RunScheduledSolution());
            Assert.False(doc.SolutionScheduled);
            Assert.Equal(1.415646, double.Parse(output.UserText), 6);
        }

        [Fact]
        public void ConvergerNamesTheInputItCannotUse()
        {
            var c = Host.Place("Converger");
            // Enable is off, so these solves neither step the panels nor schedule more. Inputs are
            // checked in order and the first unusable one is named.
            c.Wire(4, false).Solve();
            Assert.Equal("No Measured value.", Status(c));
            c.Wire(0, 1.0).Solve();
            Assert.Equal("No Desired value.", Status(c));
            c.Wire(1, 2.0).Solve();
            Assert.Equal("Output needs exactly one source, and it must not be locked.", Status(c));
            GH_Panel output = Panel(c, 2, "0");
            output.Locked = true;
            c.Solve();
            Assert.Equal("Output needs exactly one source, and it must not be locked.", Status(c));
            output.Locked = false;
            c.Solve();
            Assert.Equal("Step needs exactly one source, and it must not be locked.", Status(c));
            GH_Panel step = Panel(c, 3, "0");
            c.Solve();
            Assert.Equal("The step is zero.", Status(c));
            // A nonzero step this small is treated as exhausted, and the desired value is
            // reported.
            step.UserText = "1e-15";
            c.Solve();
            Assert.Equal("The step has become too small to go on; Desired value: 2", Status(c));

            // Giving the Output panel a source of its own, even another panel, is rejected.
            output.AddSource(step);
            c.Solve();
            Assert.Equal("The Output panel must have no source of its own.", Status(c));
            c.Params.Input[2].RemoveAllSources();
            // A number wired straight in is refused, because Output must come from a panel.
            c.Wire(2, 5.0).Solve();
            Assert.Equal("The source of Output must be a panel.", Status(c));

            output.RemoveAllSources();
            c.Params.Input[2].RemoveAllSources();
            c.Params.Input[2].AddSource(output);
            step.AddSource(output);
            c.Solve();
            Assert.Equal("The Step panel must have no source of its own.", Status(c));
            c.Params.Input[3].RemoveAllSources();
            c.Wire(3, 1.0).Solve();
            Assert.Equal("The source of Step must be a panel.", Status(c));
        }

        [Fact]
        public void DoubleClickingTheConvergerLaysOutItsPanelsInAGroup()
        {
            var c = Host.Place("Converger");
            GH_Canvas canvas = c.Canvas(600, 400);
            GH_Document doc = c.OnPingDocument();
            RectangleF content = ((GH_ComponentAttributes)c.Attributes).ContentBox;
            canvas.SendMouseDoubleClick(new PointF(content.X + content.Width / 2, content.Y + content.Height / 2), MouseButtons.Left);

            GH_Panel measured = Assert.IsType<GH_Panel>(c.Params.Input[0].Sources.Single());
            GH_Panel desired = Assert.IsType<GH_Panel>(c.Params.Input[1].Sources.Single());
            GH_Panel output = Assert.IsType<GH_Panel>(c.Params.Input[2].Sources.Single());
            // The layout leaves Step unwired, so the status still reports it.
            Assert.Empty(c.Params.Input[3].Sources);
            Assert.IsType<GH_BooleanToggle>(c.Params.Input[4].Sources.Single());
            Assert.Equal("Status", Assert.IsType<GH_Panel>(c.Params.Output[0].Recipients.Single()).UserText);
            // A number parameter reads the Desired panel.
            Assert.Same(desired, doc.Objects.OfType<Param_Number>().Single().Sources.Single());
            Assert.Equal(new[] { "Add MeasuredInputs", "Desired value", "Enable converging", "Measured value", "Output value" },
                doc.Objects.OfType<GH_Scribble>().Select(s => s.Text).OrderBy(t => t));
            // The panels sit left of the inputs they feed, top to bottom.
            Assert.True(measured.Attributes.Pivot.X < c.Params.Input[0].Attributes.Pivot.X);
            Assert.True(measured.Attributes.Pivot.Y < desired.Attributes.Pivot.Y && desired.Attributes.Pivot.Y < output.Attributes.Pivot.Y);

            GH_Group group = doc.Objects.OfType<GH_Group>().Single();
            Assert.Equal("Converger", group.NickName);
            // The group holds every object in the document except itself, the converger included.
            Assert.Equal(doc.Objects.Where(o => o != group).Select(o => o.InstanceGuid).OrderBy(g => g),
                group.ObjectIDs.OrderBy(g => g));
            Assert.Equal("Step needs exactly one source, and it must not be locked.", Status(c));
        }
    }
}
