// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: Laplacian smoothing of a mesh (every
// vertex or the chosen ones) and swapping the diagonal shared by two triangles, on the vertex/face mesh.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public enum SmoothingCoordinateSystem { World = 0, Object = 1, CPlane = 2 }

    public partial struct IndexPair
    {
        public bool Contains(int item) => I == item || J == item;
    }

    public partial class Mesh
    {
        public bool Smooth(double smoothFactor, bool bXSmooth, bool bYSmooth, bool bZSmooth, bool bFixBoundaries, SmoothingCoordinateSystem coordinateSystem) =>
            Smooth(smoothFactor, bXSmooth, bYSmooth, bZSmooth, bFixBoundaries, coordinateSystem, Plane.WorldXY);

        public bool Smooth(double smoothFactor, bool bXSmooth, bool bYSmooth, bool bZSmooth, bool bFixBoundaries, SmoothingCoordinateSystem coordinateSystem, Plane plane) =>
            Smooth(Enumerable.Range(0, m_vertices.Count), smoothFactor, bXSmooth, bYSmooth, bZSmooth, bFixBoundaries, coordinateSystem, plane);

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
            List<int>[] neighbours = Enumerable.Range(0, m_vertices.Count).Select(_ => new List<int>()).ToArray();
            foreach ((int a, int b) in EdgeFaces().Keys) { neighbours[a].Add(b); neighbours[b].Add(a); }
            Point3f[] result = m_vertices.ToArray();
            foreach (int v in vertexIndices.Distinct())
            {
                if (v < 0 || v >= m_vertices.Count || neighbours[v].Count == 0 || (bFixBoundaries && naked[v])) continue;
                Vector3d sum = Vector3d.Zero;
                foreach (int j in neighbours[v]) sum += new Vector3d(m_vertices[j]);
                Vector3d move = (sum / neighbours[v].Count - new Vector3d(m_vertices[v])) * smoothFactor;
                Vector3d kept = (bXSmooth ? (move * axes.XAxis) * axes.XAxis : Vector3d.Zero)
                              + (bYSmooth ? (move * axes.YAxis) * axes.YAxis : Vector3d.Zero)
                              + (bZSmooth ? (move * axes.ZAxis) * axes.ZAxis : Vector3d.Zero);
                result[v] = (Point3f)((Point3d)m_vertices[v] + kept);
            }
            m_vertices.Clear();
            m_vertices.AddRange(result);
            if (m_normals.Count > 0 || m_faceNormals.Count > 0) RebuildNormals();
            return true;
        }
    }
}

namespace Rhino.Geometry.Collections
{
    public partial class MeshTopologyEdgeList
    {
        /// <summary>Turns the edge shared by two triangles into the other diagonal of their quad.</summary>
        public bool SwapEdge(int topologyEdgeIndex)
        {
            if (topologyEdgeIndex < 0 || topologyEdgeIndex >= m_edges.Count || m_faces[topologyEdgeIndex].Count != 2) return false;
            int f1 = m_faces[topologyEdgeIndex][0], f2 = m_faces[topologyEdgeIndex][1];
            MeshFace x = m_mesh.m_faces[f1], y = m_mesh.m_faces[f2];
            if (!x.IsTriangle || !y.IsTriangle) return false;
            (int p, int q) = m_edges[topologyEdgeIndex];
            // turn the first face so that it runs a -> b -> c with a-b the shared edge
            int[] t = x.Indices();
            int s = Enumerable.Range(0, 3).First(k => (t[k] == p && t[(k + 1) % 3] == q) || (t[k] == q && t[(k + 1) % 3] == p));
            int a = t[s], b = t[(s + 1) % 3], c = t[(s + 2) % 3];
            int d = y.Indices().First(v => v != p && v != q);
            m_mesh.m_faces[f1] = new MeshFace(a, d, c);
            m_mesh.m_faces[f2] = new MeshFace(d, b, c);
            m_mesh.m_faceNormals.Clear();
            return true;
        }
    }
}
