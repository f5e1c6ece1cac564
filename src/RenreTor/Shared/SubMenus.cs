/*
 * Holds a text label whose bounds are measured from its font and placed at a given point by
 * Layout.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenreTor.Shared
{
    internal class SubMenu
    {
        public string Text;
        public RectangleF Bounds;
        public float FontSize = 8f;
        public Brush TextBrush = Brushes.DimGray;
        public SubMenu(string text)
        {
            Text = text;
        }

        private SizeF MeasureText()
        {
            return GH_FontServer.MeasureString(Text, this.CreateFont());
        }

        /// <summary>
        /// Returns a new Font on each call at the current FontSize, so the caller owns and disposes
        /// it.
        /// </summary>
        public Font CreateFont()
        {
            return new Font(a.ar.춌촿(), FontSize);
        }

        /// <summary>
        /// Bounds take the measured text size at location, widened by one unit.
        /// </summary>
        public void Layout(PointF location)
        {
            Bounds = new RectangleF(location, this.MeasureText());
            Bounds.Width += 1f;
        }
    }
}
