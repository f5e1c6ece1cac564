/*
 * Draws a circle with a text label at each stored point in Rhino viewports while Enabled is true.
 * It does this by subscribing to DisplayPipeline.DrawOverlay. The entry at SelectedIndex is drawn
 * in cyan with a thicker circle, and its text is taken from SelectedTags instead of Tags.
 */
using Grasshopper;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace RenreTor.Rh
{
    internal class TagOverlay
    {
        public Point3d[] Points;
        public string[] Tags;
        public double Radius;
        public string[] SelectedTags;
        /// <summary>
        /// The value -1 matches no loop index, so no entry is highlighted.
        /// </summary>
        public int SelectedIndex = -1;
        private bool _enabled;

        public TagOverlay(double radius)
        {
            this.Radius = radius;
        }

        /// <summary>
        /// After this call, DrawOverlay returns early because Points is null. SelectedTags and
        /// SelectedIndex are left unchanged.
        /// </summary>
        public void Clear()
        {
            this.Points = null;
            this.Tags = null;
        }

        public bool Enabled
        {
            get => this._enabled;
            set
            {
                this._enabled = value;
                if (this._enabled)
                {
                    DisplayPipeline.DrawOverlay += this.DrawOverlay;
                }
                else
                {
                    DisplayPipeline.DrawOverlay -= this.DrawOverlay;
                }
            }
        }

        private void DrawOverlay(object sender, DrawEventArgs args)
        {
            // Drawing is skipped when no points are set, when the point and tag counts differ, or
            // when the Grasshopper canvas is hidden. Tags must be non-null whenever Points is
            // non-null.
            if (this.Points == null || this.Tags.Length != this.Points.Length || !Instances.ActiveCanvas.Visible)
            {
                return;
            }
            Plane plane;
            // Every circle and label lies in a copy of the active view's camera plane, moved to
            // its point, so they face that view.
            Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.GetCameraFrame(out Plane cameraFrame);
            for (int num = 0; num < this.Points.Length; num++)
            {
                System.Drawing.Color color = System.Drawing.Color.Gray;
                System.Drawing.Color color2 = System.Drawing.Color.DimGray;
                string text = this.Tags[num];
                int thickness = 2;
                if (num == this.SelectedIndex)
                {
                    color = System.Drawing.Color.Cyan;
                    color2 = System.Drawing.Color.Cyan;
                    // SelectedTags must have an entry at SelectedIndex, not just as many entries
                    // as selections.
                    text = this.SelectedTags[num];
                    thickness = 4;
                }
                plane = cameraFrame.Clone();
                plane.Origin = this.Points[num];
                args.Display.DrawCircle(new Circle(plane, this.Radius), color, thickness);
                // The text height is 0.4 times the circle radius. A radius of 5 gives text 2 units
                // high.
                args.Display.Draw3dText(text, color2, plane, this.Radius * 0.4, ConstMy.FontName, true, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
            }
        }
    }
}
