/*
 * Static helpers that measure a mesh by its topology edge lengths or its area; the
 * tenth-of-shortest-edge values scale to the finest detail in one mesh or in a set of meshes.
 */
using Rhino.Geometry;
using System.Collections.Generic;


namespace RenreTor.Shared
{
    internal static class MeshMeasure
    {
        /// <summary>
        /// Scans every topology edge for the minimum; edges 2, 0.5 and 3 give 0.05. With no edges
        /// the minimum stays double.MaxValue and a tenth of it is returned.
        /// </summary>
        public static double TenthOfShortestEdge(Mesh mesh)
        {
            double shortest = double.MaxValue;
            int edgeCount = mesh.TopologyEdges.Count;
            for (int i = 0; i < edgeCount; i++)
            {
                double edgeLength = mesh.TopologyEdges.EdgeLine(i).Length;
    
                if (shortest > edgeLength)
                {
                    shortest = edgeLength;
                }
            }
            return shortest / 10.0;
        }
        /// <summary>
        /// The minimum runs across all meshes, so one short edge in any mesh sets the result; an
        /// empty list returns a tenth of double.MaxValue.
        /// </summary>
        public static double TenthOfShortestEdge(List<Mesh> meshes)
        {
            double shortest = double.MaxValue;
            foreach (Mesh mesh in meshes)
            {
                int edgeCount = mesh.TopologyEdges.Count;
                for (int i = 0; i < edgeCount; i++)
                {
                    double edgeLength = mesh.TopologyEdges.EdgeLine(i).Length;
        
                    if (shortest > edgeLength)
                    {
                        shortest = edgeLength;
                    }
                }
            }
            return shortest / 10.0;
        }
        /// <summary>
        /// Sum of topology edge lengths over the edge count; edges 1, 2 and 3 give 2. A mesh with
        /// no edges divides 0.0 by 0 and yields NaN.
        /// </summary>
        public static double AverageEdgeLength(Mesh mesh)
        {
            double length = 0.0;
            int edgeCount = mesh.TopologyEdges.Count;
            for (int i = 0; i < edgeCount; i++)
            {
                length += mesh.TopologyEdges.EdgeLine(i).Length;
            }
            length /= edgeCount;
            return length;
        }
        public static double Area(Mesh mesh)
        {
            return AreaMassProperties.Compute(mesh).Area;
        }
    }
}
