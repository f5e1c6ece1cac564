// The viewport display of the select-and-tag component: the tagged points and the one the user picked.
using System;
using System.Drawing;
using System.Globalization;
using Rhino.Display;
using Rhino.Geometry;

namespace RenreTor.Shared
{
    /// <summary>
    /// While shown, draws at each point a dot with its tag in its colour, and around the picked point a
    /// circle of the selection radius, facing the camera.
    /// </summary>
    internal partial class TagDisplay
    {
        /// <summary>
        /// The three arrays need not be the same length. Draw pads short Tags and Colours instead
        /// of failing.
        /// </summary>
        internal Point3d[] Points = new Point3d[0];
        internal string[] Tags = new string[0];
        internal string[] Colours = new string[0];
        internal double Radius;
        /// <summary>
        /// -1 means nothing is picked. Draw ignores any index outside Points.
        /// </summary>
        internal int PickedIndex = -1;
        private bool m_shown;

        internal TagDisplay(double radius) { Radius = radius; }

        /// <summary>Shows or hides the tags.</summary>
        internal void Show(bool show)
        {
            // Without this guard, a second Show(true) would add the handler twice and draw every
            // dot twice.
            if (show == m_shown) return;
            m_shown = show;
            // DrawForeground is static, so the handler keeps this instance alive until Show(false)
            // removes it.
            if (show) DisplayPipeline.DrawForeground += Draw;
            else DisplayPipeline.DrawForeground -= Draw;
        }

        /// <summary>Forgets the points, tags and pick.</summary>
        internal void Clear()
        {
            // Empty arrays rather than null let Draw loop without null checks. Clear does not
            // unhook the display, so an empty set stays registered.
            Points = new Point3d[0];
            Tags = new string[0];
            Colours = new string[0];
            PickedIndex = -1;
        }

        private void Draw(object sender, DrawEventArgs e)
        {
            for (int i = 0; i < Points.Length; i++)
            {
                // A point without a tag draws an empty dot, and one without a colour draws dark
                // grey.
                string tag = i < Tags.Length ? Tags[i] : string.Empty;
                Color colour = ToColour(i < Colours.Length ? Colours[i] : null);
                e.Display.DrawDot(Points[i], tag, colour, Color.White);
            }
            // The circle's plane faces along the camera direction, so it always faces the viewer.
            // A radius of zero or less draws no circle.
            if (PickedIndex >= 0 && PickedIndex < Points.Length && Radius > 0)
                e.Display.DrawCircle(new Circle(new Plane(Points[PickedIndex], e.Viewport.CameraDirection), Radius), Color.Black);
        }

        /// <summary>A colour from "r,g,b", "#rrggbb" or a colour name; dark grey when there is none.</summary>
        private static Color ToColour(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return Color.DimGray;
            string[] parts = text.Split(',');
            // Parsed with the invariant culture and clamped per channel, so "300, -5, 20" gives
            // (255, 0, 20). Any other count of commas falls through to the HTML parse.
            if (parts.Length == 3 && int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int r)
                && int.TryParse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int g)
                && int.TryParse(parts[2].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int b))
                return Color.FromArgb(Math.Max(0, Math.Min(255, r)), Math.Max(0, Math.Min(255, g)), Math.Max(0, Math.Min(255, b)));
            // FromHtml throws on text it cannot read, such as "1,2", and the catch turns that into
            // dark grey.
            try { return ColorTranslator.FromHtml(text.Trim()); }
            catch (Exception) { return Color.DimGray; }
        }
    }
}
