// Helpers for components that work on the Rhino document: a fresh document, parameters placed by name,
// buttons pressed through the canvas.
using System;
using System.Drawing;
using System.Reflection;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Rhino;

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        /// <summary>A new, empty Rhino document made the active one, with no Grasshopper canvas previewing in it.</summary>
        internal static RhinoDoc NewRhinoDoc()
        {
            Instances.ActiveCanvas = null;
            return RhinoDoc.ActiveDoc = new RhinoDoc();
        }

        /// <summary>A new document holding the named parameter.</summary>
        internal static IGH_Param PlaceParam(string name)
        {
            _ = Plugin;
            IGH_Param p = (IGH_Param)Instances.ComponentServer.FindObjectByName(name, false, false).CreateInstance();
            new GH_Document().AddObject(p, false);
            return p;
        }

        /// <summary>Shows the object's document in a canvas, clicks (down, then up) at the point, closes the canvas.</summary>
        internal static void Click(IGH_DocumentObject obj, PointF point)
        {
            GH_Canvas canvas = new GH_Canvas { Document = obj.OnPingDocument() };
            try { canvas.ClickAt(point); }
            finally { Instances.ActiveCanvas = null; }
        }

        /// <summary>The middle of a rectangle the attributes keep in a private field (a button).</summary>
        internal static PointF Middle(IGH_DocumentObject obj, string field)
        {
            obj.Attributes.PerformLayout();
            RectangleF r = (RectangleF)obj.Attributes.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj.Attributes);
            return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
        }
    }
}
