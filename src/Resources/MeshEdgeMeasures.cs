// Edge-length measures of a mesh that the minimal-surface anchors take as their default search distance.
using System.Linq;
using Rhino.Geometry;

namespace TalvaRel.norsaDex
{
    internal static partial class Tools
    {
        /// <summary>The mean length of the mesh's edges (0 for a mesh without edges).</summary>
        internal static double Count_MeanEdge(Mesh mesh)
        {
            int count = mesh.TopologyEdges.Count;
            if (count == 0) return 0;
            return Enumerable.Range(0, count).Average(i => mesh.TopologyEdges.EdgeLine(i).Length);
        }
    }
}

namespace TalvaRel
{
    internal static class EvenMeshEdges
    {
        /// <summary>The default distance to search for anchor curves: four times the mesh's shortest edge.</summary>
        internal static double MinShortEdge(this Mesh mesh)
        {
            int count = mesh.TopologyEdges.Count;
            if (count == 0) return 0;
            return 4 * Enumerable.Range(0, count).Min(i => mesh.TopologyEdges.EdgeLine(i).Length);
        }
    }
}
