// Stand-in for Grasshopper (Rhino's node editor), not the real library: the canvas is a Windows Forms
// control; it raises key-up events and pans its view on the arrow keys, as Grasshopper's canvas does.
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI.Canvas
{
    public partial class GH_Canvas : Control
    {
        public new event KeyEventHandler KeyUp;

        public void SendKeyUp(Keys key) => KeyUp?.Invoke(this, new KeyEventArgs(key));

        /// <summary>The arrow keys pan the view by NavigationPanPixels.</summary>
        private void Navigate(Keys key)
        {
            Point target = Viewport.Target;
            switch (key)
            {
                case Keys.Up: target.Y -= NavigationPanPixels; break;
                case Keys.Down: target.Y += NavigationPanPixels; break;
                case Keys.Left: target.X -= NavigationPanPixels; break;
                case Keys.Right: target.X += NavigationPanPixels; break;
                default: return;
            }
            Viewport.Target = target;
        }
    }

    public partial class GH_Viewport
    {
        /// <summary>The canvas point shown at the control's top-left corner.</summary>
        public Point Target
        {
            get => Point.Round(new PointF(-Tx.X, -Tx.Y));
            set => Tx = new PointF(-value.X, -value.Y);
        }
    }
}

namespace Grasshopper.Kernel
{
    public static partial class GH_Convert
    {
        public static Point ToPoint(PointF point) => Point.Round(point);
    }
}
