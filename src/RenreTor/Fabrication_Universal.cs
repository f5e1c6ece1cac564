/*
 * Provides two document helpers. One turns a layer name into a key that carries the layer's index
 * and path. The other draws a list of curves onto a single PDF page after passing each through 쵂.촤
 * with a scale derived from a frame's width.
 */
using Rhino;
using Rhino.FileIO;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace 촤
{
    static class LayerHelper
    {
        /// <summary>
        /// Returns false with an empty key when no layer matches. For example, index 3 and path
        /// "Parent::Child" give the key "!3#Parent!Child".
        /// </summary>
        public static bool TryGetLayerKey(string layerName, out string key, out int layerIndex)
        {
            // An empty name stands for the current layer.
            if (layerName == "") layerName = RhinoDoc.ActiveDoc.Layers.CurrentLayer.FullPath;

            // Both "!" and "#" are accepted as path separators, so "Parent!Child" is looked up as
            // "Parent::Child".
            string path = layerName.Replace("!", "::").Replace("#", "::");

            // A bare name with no separator is resolved to its full path through a name lookup
            // before the full-path search.
            if (!path.Contains("::"))
            {
                var itemLayer = RhinoDoc.ActiveDoc.Layers.FindName(path);
                if (itemLayer != null) path = itemLayer.FullPath;
            }

            layerIndex = RhinoDoc.ActiveDoc.Layers.FindByFullPath(path, -1);

            if (layerIndex == -1) { key = ""; return false; }

            key = "!" + layerIndex.ToString() + "#" + path.Replace("::", "!");
            return true;
        }
    }

    class PdfExporter
    {
        public void Export(Rectangle3d frame, List<Curve> curves, double[] values, string path)
        {
            var pdf = FilePdf.Create();
            int page = pdf.AddPage(841, 594, 300);
            // Frame width per page-width unit, scaled by 0.1. For example, a frame width of 8410
            // gives 10, then 1.0.
            double zoomFactor = frame.Width / 841;
            zoomFactor = zoomFactor * 0.1;
            foreach (var crv in curves)
            {
                쵂.촤(crv, zoomFactor);
                pdf.DrawCurve(page, crv, Color.Black, 1.0f);
            }
            pdf.Write(path);
        }
    }
}
