/*
 * Draws each incoming plane in the Rhino viewport as three axis lines with an arrowhead past the
 * end of each axis, and produces no output data. SolveInstance turns the plane tree into lists of
 * lines, arrow tips, directions and colors held in fields. DrawViewportWires later reads those
 * same lists, so drawing shows whatever the last solve left. Axis lines use fixed red, green and
 * blue. Arrowheads take one color per tree branch, or the document's selection color while the
 * component is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using EvmeTor;
namespace TalvaRel
{
    /// <summary>
    /// Visualizes planes with a custom method. 
    /// </summary>
    public class PreviewPlane : GH_Component, ICategorizedComponent
    {
        public ushort CategoryIndex => 9;

        #region (private) fields
        /// <summary>
        /// The three line lists grow together, one entry per drawn plane. The three arrow lists
        /// also grow together, with three entries per plane in X, Y, Z order, so index i of
        /// arrowPoints, arrowDirections and arrowColors describes the same arrowhead.
        /// </summary>
        private readonly List<Line>     xAxisLines = new List<Line>();
        private readonly List<Line>     yAxisLines = new List<Line>();
        private readonly List<Line>     zAxisLines = new List<Line>();
        private readonly List<Color>    arrowColors = new List<Color>();
        private readonly List<Point3d>  arrowPoints = new List<Point3d>();
        private readonly List<Vector3d> arrowDirections = new List<Vector3d>();

        /// <summary>
        /// Overwritten on every solve as 0.4 times the axis length. It is both the gap between an
        /// axis end and its arrow tip and the size passed for each arrowhead.
        /// </summary>
        private double      arrowSize   = 4.0;
        private double      axisLength  = 10;
        /// <summary>
        /// Thickness passed to DrawLines for all three axis sets.
        /// </summary>
        private int         lineWidth   = 2;
        private BoundingBox clippingBox = BoundingBox.Empty;
        #endregion

        #region (public) constructors
        public PreviewPlane() : base(Strings.PreviewPlaneName(), Strings.PreviewPlaneNickname(), Strings.PreviewPlaneName(), Strings.PreviewPlaneCategory(), Strings.PlaneLabel()) { }
        #endregion

        #region (public) methods
        /// <summary>
        /// Runs the shared startup routine and, when notices are active, shows the notice text as a
        /// blank-level runtime message on the component.
        /// </summary>
        public override void AddedToDocument(GH_Document document) { Startup.Initialize(); if (Notices.IsActive) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Strings.NoticeMessage()); }
        /// <summary>
        /// Planes are read as a whole tree so the branch structure can drive arrow colors. The
        /// plane input is optional, and the axis length falls back to 10 when nothing is connected.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) { pManager.AddPlaneParameter(Strings.PlaneLabel(), Strings.PlaneLabel(), Strings.PlaneLabel(), GH_ParamAccess.tree); pManager.AddNumberParameter(Strings.AxisLengthLabel(), Strings.AxisLengthLabel(), Strings.AxisLengthLabel(), GH_ParamAccess.item,10); pManager[0].Optional = true; }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { }
        protected override void SolveInstance(IGH_DataAccess DA) {
            // Clearing before reading inputs means an early return below leaves nothing to draw,
            // rather than the previous solve's geometry.
            xAxisLines.Clear(); yAxisLines.Clear(); zAxisLines.Clear(); arrowColors.Clear();arrowDirections.Clear(); arrowPoints.Clear();
            GH_Structure<GH_Plane> planes;
            if (!DA.GetDataTree(0, out planes)) return;
            if (!DA.GetData(1, ref axisLength)) return;
            // One palette color per branch, so every plane in branch i shares colors[i].
            List<Color> colors = Palette.Colors(planes.PathCount);
            // Example: an axis length of 10 gives an arrowSize of 4.
            arrowSize = axisLength * 0.4;
            for (int i = 0; i < planes.PathCount; i++) {
                Color color = colors[i];
                foreach (GH_Plane item in planes.get_Branch(i)) {
                    // Null or invalid planes add no entries to any list, which keeps the per-plane
                    // and per-arrow lists aligned.
                    if (item == null) continue;
                    if (!item.IsValid) continue;
                    Point3d origin = item.Value.Origin;
                    Line xLine = new Line(origin, origin + (item.Value.XAxis * axisLength));
                    Line yLine = new Line(origin, origin + (item.Value.YAxis * axisLength));
                    Line zLine = new Line(origin, origin + (item.Value.ZAxis * axisLength));
                    xAxisLines.Add(xLine);
                    yAxisLines.Add(yLine);
                    zAxisLines.Add(zLine);
                    arrowColors.Add(color);
                    // The tip sits arrowSize beyond the axis end along the same axis. For a unit
                    // axis and length 10 that is 14 from the origin. The direction stored is the
                    // full axis line vector.
                    arrowPoints.Add(xLine.To + (item.Value.XAxis * arrowSize));
                    arrowDirections.Add(xLine.Direction);
                    arrowColors.Add(color);
                    arrowPoints.Add(yLine.To + (item.Value.YAxis * arrowSize));
                    arrowDirections.Add(yLine.Direction);
                    arrowColors.Add(color);
                    arrowPoints.Add(zLine.To + (item.Value.ZAxis * arrowSize));
                    arrowDirections.Add(zLine.Direction);
                }
            }
            // The box encloses only the arrow tips, which are the points farthest out along each
            // axis.
            clippingBox = new BoundingBox(arrowPoints);
        }
        public override BoundingBox ClippingBox => clippingBox;
        public override void DrawViewportWires(IGH_PreviewArgs args) {
            // Nothing is drawn while the component is locked or hidden, or when the last solve
            // collected no valid plane.
            if (Locked || Hidden) return;
            if (arrowColors.Count == 0) return;
            // Alpha 160 draws the axis lines partly transparent.
            args.Display.DrawLines(xAxisLines, Color.FromArgb(160, Color.Red), lineWidth);
            args.Display.DrawLines(yAxisLines, Color.FromArgb(160, Color.Green), lineWidth);
            args.Display.DrawLines(zAxisLines, Color.FromArgb(160, Color.Blue), lineWidth);
            // A selected component draws every arrowhead in the document's selection color instead
            // of the per-branch colors.
            if (Attributes.Selected)
                for (int i = 0; i < arrowColors.Count; i++) args.Display.DrawArrowHead(arrowPoints[i], arrowDirections[i], GH_Document.DefaultSelectedPreviewColour, 0, arrowSize);
            else for (int i = 0; i < arrowColors.Count; i++) args.Display.DrawArrowHead(arrowPoints[i], arrowDirections[i], arrowColors[i],0, arrowSize);
        }
        #endregion

        #region (protected) properties

        protected override Bitmap Icon { get { return Icons.PreviewPlane(); } }
        #endregion
        #region (public) properties
        public override Guid ComponentGuid => new Guid(Strings.PreviewPlaneGuid());
        #endregion
    }
}
