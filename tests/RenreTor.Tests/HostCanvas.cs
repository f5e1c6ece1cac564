// Canvas helpers for the tests: a canvas showing a component's document, clicks at canvas points, and
// parameters that take a component's outputs.
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        /// <summary>A canvas on the component's document, with the component placed away from other objects.</summary>
        internal static GH_Canvas Canvas(this IGH_DocumentObject c, float x = 300, float y = 300)
        {
            c.Attributes.Pivot = new PointF(x, y);
            c.Attributes.ExpireLayout();
            c.Attributes.PerformLayout();
            return new GH_Canvas { Document = c.OnPingDocument(), Size = new Size(800, 600) };
        }

        /// <summary>A left click (down then up) at a canvas point.</summary>
        internal static void ClickAt(this GH_Canvas canvas, PointF point)
        {
            canvas.SendMouseDown(point, MouseButtons.Left);
            canvas.SendMouseUp(point, MouseButtons.Left);
        }

        /// <summary>A parameter wired to the output, so that the output has a recipient.</summary>
        internal static Param_GenericObject Recipient(this GH_Component c, int output)
        {
            Param_GenericObject r = new Param_GenericObject();
            c.OnPingDocument().AddObject(r, false);
            r.AddSource(c.Params.Output[output]);
            return r;
        }

        /// <summary>Clicks the context menu item whose text starts with the given text.</summary>
        internal static void ClickMenu(this GH_Canvas canvas, IGH_DocumentObject obj, string text)
        {
            using (ToolStripDropDown menu = canvas.GetObjectMenu(obj))
                foreach (ToolStripItem item in menu.Items)
                    if (item.Text != null && item.Text.StartsWith(text)) { item.PerformClick(); return; }
            throw new System.InvalidOperationException("No menu item " + text);
        }
    }
}

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        /// <summary>A canvas on a new document, then the named component placed in that document.</summary>
        internal static GH_Component PlaceOnCanvas(string name, out GH_Canvas canvas, float x = 300, float y = 300)
        {
            _ = Plugin;
            GH_Document doc = new GH_Document();
            canvas = new GH_Canvas { Document = doc, Size = new Size(800, 600) };
            GH_Component c = (GH_Component)Grasshopper.Instances.ComponentServer.FindObjectByName(name, false, false).CreateInstance();
            c.Attributes.Pivot = new PointF(x, y);
            doc.AddObject(c, false);
            c.Attributes.ExpireLayout();
            c.Attributes.PerformLayout();
            return c;
        }

        /// <summary>A key pressed and released on the canvas.</summary>
        internal static void Press(this GH_Canvas canvas, Keys key)
        {
            canvas.SendKeyDown(key);
            canvas.SendKeyUp(key);
        }
    }
}
