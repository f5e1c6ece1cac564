// Stand-in for Grasshopper (Rhino's node editor), not the real library: files dropped on the canvas. The
// object under the drop point takes the file when it is a drop target that accepts the file's type.
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel
{
    public partial interface IGH_FileDropTarget
    {
        bool AcceptableFile(string path);
        bool HandleDrop(string path, PointF mouse_pt);
    }
}

namespace Grasshopper.GUI.Canvas
{
    public partial class GH_Canvas
    {
        /// <summary>Drops a file at a point in canvas coordinates; true when an object took it.</summary>
        public bool SendFileDrop(string path, PointF canvasPoint)
        {
            if (m_document == null) return false;
            foreach (IGH_DocumentObject o in m_document.Objects.Reverse())
            {
                o.Attributes.PerformLayout();
                if (!o.Attributes.IsPickRegion(canvasPoint)) continue;
                bool taken = o is IGH_FileDropTarget t && t.AcceptableFile(path) && t.HandleDrop(path, canvasPoint);
                if (taken) Refresh();
                return taken;
            }
            return false;
        }
    }
}
