/*
 * Measures meshes, giving tolerances and averages from topology edge lengths and surface area
 * through RhinoCommon's AreaMassProperties.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;



namespace TalvaRel.calreRa
{
    //--------------------------------------------------
    public static class Evaluate
    {
        /// <summary>
        /// The tolerance is a tenth of the shortest topology edge; for example, a shortest edge of
        /// 0.5 gives 0.05. A mesh with no edges returns double.MaxValue/10.
        /// </summary>
        public static double EdgeTolerance(Mesh mesh)
        {
            double tolerance = 0.0;
            double smallestInMesh = Double.MaxValue;
            for (var i = 0; i < mesh.TopologyEdges.Count; i++)
            {
                var edgeLength = mesh.TopologyEdges.EdgeLine(i).Length;
                if (smallestInMesh > edgeLength) smallestInMesh = edgeLength;
            }
            tolerance = smallestInMesh/10;
            return tolerance;
        }
        /// <summary>
        /// Takes the same tenth, using the shortest edge across all meshes in the list.
        /// </summary>
        public static double EdgeTolerance(List<Mesh> meshes)
        {
            double tolerance = 0.0;
            double smallestInMesh = Double.MaxValue;
            foreach (var mesh in meshes)
            {
                for (var i = 0; i < mesh.TopologyEdges.Count; i++)
                {
                    var edgeLength = mesh.TopologyEdges.EdgeLine(i).Length;
                    if (smallestInMesh > edgeLength) smallestInMesh = edgeLength;
                }
            }
            tolerance = smallestInMesh / 10;
            return tolerance;
        }

        /// <summary>
        /// Returns the mean topology edge length; with no edges this divides 0 by 0 and gives NaN.
        /// </summary>
        public static double EdgeAverageLength(Mesh mesh)
        {
            double averageLen = 0.0;
            var num = mesh.TopologyEdges.Count;
            for (var i = 0; i < num; i++)
            {
                averageLen += mesh.TopologyEdges.EdgeLine(i).Length;
            }
            averageLen /= num;
            return averageLen;
        }

        public static double MeshArea(Mesh mesh)
        {
            var areaMProperties = AreaMassProperties.Compute(mesh);
            return areaMProperties.Area;
        }

    }
}
