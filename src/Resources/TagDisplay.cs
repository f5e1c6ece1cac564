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
    internal partial class 쵐
    {
        internal Point3d[] hy = new Point3d[0];
        internal string[] hz = new string[0];
        internal string[] ic = new string[0];
        internal double ia;
        internal int ib = -1;
        private bool m_shown;

        internal 쵐(double radius) { ia = radius; }

        /// <summary>Shows or hides the tags.</summary>
        internal void 촤(bool show)
        {
            if (show == m_shown) return;
            m_shown = show;
            if (show) DisplayPipeline.DrawForeground += Draw;
            else DisplayPipeline.DrawForeground -= Draw;
        }

        /// <summary>Forgets the points, tags and pick.</summary>
        internal void 촤()
        {
            hy = new Point3d[0];
            hz = new string[0];
            ic = new string[0];
            ib = -1;
        }

        private void Draw(object sender, DrawEventArgs e)
        {
            for (int i = 0; i < hy.Length; i++)
            {
                string tag = i < hz.Length ? hz[i] : string.Empty;
                Color colour = ToColour(i < ic.Length ? ic[i] : null);
                e.Display.DrawDot(hy[i], tag, colour, Color.White);
            }
            if (ib >= 0 && ib < hy.Length && ia > 0)
                e.Display.DrawCircle(new Circle(new Plane(hy[ib], e.Viewport.CameraDirection), ia), Color.Black);
        }

        /// <summary>A colour from "r,g,b", "#rrggbb" or a colour name; dark grey when there is none.</summary>
        private static Color ToColour(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return Color.DimGray;
            string[] parts = text.Split(',');
            if (parts.Length == 3 && int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int r)
                && int.TryParse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int g)
                && int.TryParse(parts[2].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int b))
                return Color.FromArgb(Math.Max(0, Math.Min(255, r)), Math.Max(0, Math.Min(255, g)), Math.Max(0, Math.Min(255, b)));
            try { return ColorTranslator.FromHtml(text.Trim()); }
            catch (Exception) { return Color.DimGray; }
        }
    }
}
