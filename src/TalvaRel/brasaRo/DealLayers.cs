/*
 * Resolves a layer name to its index in the active Rhino document. It returns false with "No Such
 * Layer" when nothing matches, and otherwise true with a short label of the index and path.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace TalvaRel.fenreNo
{
    static class DealLayers
    {
        public static bool GetLayerIndex(string layerName, out string message, out int layerIndex)
        {
            if (layerName == "")
            {
                layerName = RhinoDoc.ActiveDoc.Layers.CurrentLayer.FullPath;
            }

            // An empty name has already become the current layer's path. Slashes and backslashes
            // become "::", so "Walls/Ext" is searched as "Walls::Ext".
            string layerNameFull = layerName.Replace("/", "::").Replace("\\", "::");

            if (layerNameFull.Contains("::"))
            {

            }
            else
            {
                // A name without a separator is looked up by its short name and, if found,
                // replaced by that layer's full path.
                Layer currentLayerCheck = RhinoDoc.ActiveDoc.Layers.FindName(layerNameFull);
                if (currentLayerCheck != null)
                    layerNameFull = currentLayerCheck.FullPath;
            }

            layerIndex = RhinoDoc.ActiveDoc.Layers.FindByFullPath(layerNameFull, -1);

            if (layerIndex == -1)
            {
                message = "No Such Layer";
                return false;
            }
            else
            {
                // Example: index 3 with path "Walls::Ext" gives "L:3 Walls/Ext".
                message = "L:" + layerIndex.ToString() + " " + layerNameFull.Replace("::", "/");
                return true;
            }
        }
    }
}
