// Stand-in for Grasshopper (Rhino's node editor), not the real library: the canvas is a Windows Forms
// control; it raises key-up events and pans its view on the arrow keys, as Grasshopper's canvas does.
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI.Canvas
{
    public partial class GH_Canvas : Control
    {
        public new event KeyEventHandler KeyUp;

        /// <summary>The canvas that was active before this one; it is active again once this one is disposed.</summary>
        private readonly GH_Canvas m_previousActive = Instances.ActiveCanvas;

        private void ReturnActive()
        {
            if (Instances.ActiveCanvas == this) Instances.ActiveCanvas = m_previousActive;
        }

        public void SendKeyUp(Keys key) => KeyUp?.Invoke(this, new KeyEventArgs(key));

        /// <summary>The document as the viewport shows it, drawn into a Bitmap of the viewport's size.</summary>
        public Bitmap GenerateHiResImageTile(GH_Viewport viewport, Color background)
        {
            Bitmap bmp = new Bitmap(System.Math.Max(1, viewport.Width), System.Math.Max(1, viewport.Height));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(background);
                Render(g);
            }
            return bmp;
        }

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

namespace Grasshopper.GUI.Canvas
{
    using Grasshopper.Kernel;

    /// <summary>The canvas passes on the objects added to and deleted from the document it shows.</summary>
    public partial class GH_Canvas
    {
        public delegate void Document_ObjectsAddedEventHandler(GH_Document sender, GH_DocObjectEventArgs e);
        public delegate void Document_ObjectsDeletedEventHandler(GH_Document sender, GH_DocObjectEventArgs e);

        private Document_ObjectsAddedEventHandler m_objectsAdded;
        private Document_ObjectsDeletedEventHandler m_objectsDeleted;
        private GH_Document m_watched;
        private bool m_watching;

        public event Document_ObjectsAddedEventHandler Document_ObjectsAdded
        {
            add { Watch(); m_objectsAdded += value; }
            remove { m_objectsAdded -= value; }
        }

        public event Document_ObjectsDeletedEventHandler Document_ObjectsDeleted
        {
            add { Watch(); m_objectsDeleted += value; }
            remove { m_objectsDeleted -= value; }
        }

        private void Watch()
        {
            if (!m_watching) { m_watching = true; DocumentChanged += (s, e) => WatchDocument(); }
            WatchDocument();
        }

        private void WatchDocument()
        {
            if (m_watched == Document) return;
            if (m_watched != null) { m_watched.ObjectsAdded -= OnObjectsAdded; m_watched.ObjectsDeleted -= OnObjectsDeleted; }
            m_watched = Document;
            if (m_watched != null) { m_watched.ObjectsAdded += OnObjectsAdded; m_watched.ObjectsDeleted += OnObjectsDeleted; }
        }

        private void OnObjectsAdded(object sender, GH_DocObjectEventArgs e) => m_objectsAdded?.Invoke((GH_Document)sender, e);
        private void OnObjectsDeleted(object sender, GH_DocObjectEventArgs e) => m_objectsDeleted?.Invoke((GH_Document)sender, e);
    }
}
