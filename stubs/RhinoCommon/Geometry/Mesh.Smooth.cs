// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: Laplacian smoothing of the chosen
// vertices of a mesh.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public partial class Mesh
    {
        /// <summary>
        /// One Laplacian step on the given vertices: each moves the factor of the way to the average of the
        /// vertices it shares an edge with, only along the chosen axes (world axes, or the plane's for
        /// CPlane); naked vertices stay when fixed. All moves are computed from the vertices before the step.
        /// </summary>
        public bool Smooth(IEnumerable<int> vertexIndices, double smoothFactor, bool bXSmooth, bool bYSmooth, bool bZSmooth, bool bFixBoundaries, SmoothingCoordinateSystem coordinateSystem, Plane plane)
        {
            if (m_vertices.Count == 0) return false;
            Plane axes = coordinateSystem == SmoothingCoordinateSystem.CPlane ? plane : Plane.WorldXY;
            bool[] naked = GetNakedEdgePointStatus();
            int[] topo = TopologyIds();
            List<int>[] neighbours = Enumerable.Range(0, m_vertices.Count).Select(_ => new List<int>()).ToArray();
            foreach ((int a, int b) in EdgeFaces().Keys) { neighbours[a].Add(b); neighbours[b].Add(a); }
            HashSet<int> chosen = new HashSet<int>(vertexIndices.Where(v => v >= 0 && v < m_vertices.Count).Select(v => topo[v]));
            Point3f[] result = m_vertices.ToArray();
            for (int v = 0; v < m_vertices.Count; v++)
            {
                int i = topo[v];
                if (!chosen.Contains(i) || neighbours[i].Count == 0 || (bFixBoundaries && naked[i])) continue;
                Vector3d sum = Vector3d.Zero;
                foreach (int j in neighbours[i]) sum += new Vector3d(m_vertices[j]);
                Vector3d move = (sum / neighbours[i].Count - new Vector3d(m_vertices[i])) * smoothFactor;
                Vector3d kept = (bXSmooth ? (move * axes.XAxis) * axes.XAxis : Vector3d.Zero)
                              + (bYSmooth ? (move * axes.YAxis) * axes.YAxis : Vector3d.Zero)
                              + (bZSmooth ? (move * axes.ZAxis) * axes.ZAxis : Vector3d.Zero);
                result[v] = (Point3f)((Point3d)m_vertices[i] + kept);
            }
            m_vertices.Clear();
            m_vertices.AddRange(result);
            if (m_normals.Count > 0 || m_faceNormals.Count > 0) RebuildNormals();
            return true;
        }
    }
}
