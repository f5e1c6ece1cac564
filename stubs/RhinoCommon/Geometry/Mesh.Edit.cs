// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: topology vertices (vertices at one
// location count as one), mesh offsets, hole filling, Laplacian smoothing, planar ngons, degenerate-face
// clean-up and edge swaps, computed on the vertex/face mesh.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public enum SmoothingCoordinateSystem { World = 0, Object = 1, CPlane = 2 }

    public partial struct IndexPair
    {
        public bool Contains(int item) => I == item || J == item;
    }

    public partial class Mesh
    {
        /// <summary>For each vertex, its topology vertex: the first vertex at the same location.</summary>
        internal int[] TopologyIds()
        {
            Dictionary<Point3f, int> first = new Dictionary<Point3f, int>();
            int[] topo = new int[m_vertices.Count];
            for (int i = 0; i < topo.Length; i++)
            {
                if (!first.TryGetValue(m_vertices[i], out int j)) first[m_vertices[i]] = j = i;
                topo[i] = j;
            }
            return topo;
        }

        internal static int[] TopologyIndices(MeshFace face, int[] topo) => face.Indices().Select(i => topo[i]).ToArray();

        /// <summary>
        /// A copy moved the distance along the direction (along each vertex normal when the direction is
        /// not set); with solidify, the original (turned over), the copy and walls along the naked edges
        /// make one closed mesh.
        /// </summary>
        public Mesh Offset(double distance, bool solidify, Vector3d direction)
        {
            Mesh source = DuplicateMesh();
            source.Normals.ComputeNormals();
            bool along = direction.IsValid && !direction.IsZero;
            Vector3d unit = direction;
            if (along) unit.Unitize();
            Mesh moved = source.DuplicateMesh();
            for (int i = 0; i < moved.m_vertices.Count; i++)
                moved.m_vertices[i] = (Point3f)((Point3d)source.m_vertices[i] + (along ? unit : (Vector3d)source.m_normals[i]) * distance);
            if (!solidify)
            {
                moved.RebuildNormals();
                return moved;
            }
            int n = source.m_vertices.Count;
            Mesh solid = source.DuplicateMesh();
            solid.m_ngons.Clear();
            solid.Flip(true, true, true);
            solid.Append(moved);
            foreach ((int a, int b) in source.NakedDirectedEdges())
                solid.m_faces.Add(new MeshFace(a, b, b + n, a + n));
            solid.RebuildNormals();
            return solid;
        }

        /// <summary>Closes every hole: each loop of naked edges gets a triangulated patch on its own vertices.</summary>
        public bool FillHoles()
        {
            bool filled = false;
            foreach (List<int> loop in NakedLoops())
            {
                // the patch runs against the neighbouring faces' edges so its faces agree with them
                loop.Reverse();
                Polyline pl = new Polyline(loop.Select(i => (Point3d)m_vertices[i])) { m_vertices[loop[0]] };
                Mesh patch = CreateFromClosedPolyline(pl);
                if (patch == null) continue;
                foreach (MeshFace f in patch.m_faces)
                    m_faces.Add(f.IsTriangle ? new MeshFace(loop[f.A], loop[f.B], loop[f.C]) : new MeshFace(loop[f.A], loop[f.B], loop[f.C], loop[f.D]));
                filled = true;
            }
            if (filled) { m_faceNormals.Clear(); if (m_normals.Count > 0) Normals.ComputeNormals(); }
            return filled;
        }

        public bool Smooth(double smoothFactor, bool bXSmooth, bool bYSmooth, bool bZSmooth, bool bFixBoundaries, SmoothingCoordinateSystem coordinateSystem) =>
            Smooth(smoothFactor, bXSmooth, bYSmooth, bZSmooth, bFixBoundaries, coordinateSystem, Plane.WorldXY);

        /// <summary>One Laplacian step on every vertex (see the overload that takes the vertices).</summary>
        public bool Smooth(double smoothFactor, bool bXSmooth, bool bYSmooth, bool bZSmooth, bool bFixBoundaries, SmoothingCoordinateSystem coordinateSystem, Plane plane) =>
            Smooth(Enumerable.Range(0, m_vertices.Count), smoothFactor, bXSmooth, bYSmooth, bZSmooth, bFixBoundaries, coordinateSystem, plane);

        /// <summary>Naked edges (topology vertex pairs), each in the direction its face runs it.</summary>
        internal List<(int, int)> NakedDirectedEdges()
        {
            List<(int, int)> edges = new List<(int, int)>();
            int[] topo = TopologyIds();
            foreach (var kv in EdgeFaces())
            {
                if (kv.Value.Count != 1) continue;
                int[] idx = TopologyIndices(m_faces[kv.Value[0]], topo);
                for (int k = 0; k < idx.Length; k++)
                {
                    int a = idx[k], b = idx[(k + 1) % idx.Length];
                    if ((a < b ? (a, b) : (b, a)) == kv.Key) { edges.Add((a, b)); break; }
                }
            }
            return edges;
        }

        /// <summary>The naked edges chained into closed loops of topology vertices (in the faces' direction).</summary>
        internal List<List<int>> NakedLoops()
        {
            List<(int, int)> edges = NakedDirectedEdges();
            List<List<int>> loops = new List<List<int>>();
            while (edges.Count > 0)
            {
                List<int> loop = new List<int> { edges[0].Item1 };
                int at = edges[0].Item2;
                edges.RemoveAt(0);
                while (at != loop[0])
                {
                    int k = edges.FindIndex(e => e.Item1 == at);
                    if (k < 0) break;
                    loop.Add(at);
                    at = edges[k].Item2;
                    edges.RemoveAt(k);
                }
                if (at == loop[0] && loop.Count >= 3) loops.Add(loop);
            }
            return loops;
        }
    }
}

namespace Rhino.Geometry.Collections
{
    public partial class MeshFaceList
    {
        /// <summary>
        /// Quads with a repeated corner or a flat half become triangles (counted as fixed); faces with no
        /// area are removed. Returns the number removed.
        /// </summary>
        public int RemoveZeroAreaFaces(ref int fixedFaceCount)
        {
            const double tiny = 1e-12;
            int removed = 0;
            for (int i = m_mesh.m_faces.Count - 1; i >= 0; i--)
            {
                MeshFace f = m_mesh.m_faces[i];
                if (f.IsQuad)
                {
                    int[] q = f.Indices();
                    for (int k = 0; k < 4; k++)
                    {
                        MeshFace tri = new MeshFace(q[(k + 1) % 4], q[(k + 2) % 4], q[(k + 3) % 4]);
                        MeshFace cut = new MeshFace(q[k], q[(k + 1) % 4], q[(k + 3) % 4]);
                        if (q[k] == q[(k + 1) % 4] || (m_mesh.FaceArea(cut) <= tiny && tri.IsValid() && m_mesh.FaceArea(tri) > tiny))
                        {
                            m_mesh.m_faces[i] = f = tri;
                            fixedFaceCount++;
                            break;
                        }
                    }
                }
                if (!f.IsValid() || m_mesh.FaceArea(f) <= tiny)
                {
                    m_mesh.m_faces.RemoveAt(i);
                    removed++;
                }
            }
            m_mesh.m_faceNormals.Clear();
            return removed;
        }
    }

    public partial class MeshNgonList
    {
        /// <summary>
        /// Adds an ngon for each group of connected faces (not yet in an ngon) that lie in one plane
        /// within the tolerance and face the same side; a single face makes an ngon of its own. A group
        /// whose outline has holes is left as one ngon per face. Returns the number of ngons added.
        /// </summary>
        public int AddPlanarNgons(double planarTolerance)
        {
            Mesh m = m_mesh;
            var edgeFaces = m.EdgeFaces();
            int[] topo = m.TopologyIds();
            bool[] taken = new bool[m.m_faces.Count];
            foreach (MeshNgon n in m.m_ngons) foreach (int f in n.m_faces) if (f < taken.Length) taken[f] = true;
            int added = 0;
            for (int seed = 0; seed < m.m_faces.Count; seed++)
            {
                if (taken[seed] || !m.m_faces[seed].IsValid()) continue;
                Vector3d normal = m.FaceNormal(m.m_faces[seed]);
                Plane plane = new Plane(m.m_vertices[m.m_faces[seed].A], normal);
                List<int> group = new List<int> { seed };
                taken[seed] = true;
                for (int g = 0; g < group.Count; g++)
                {
                    int[] idx = Mesh.TopologyIndices(m.m_faces[group[g]], topo);
                    for (int k = 0; k < idx.Length; k++)
                    {
                        int a = idx[k], b = idx[(k + 1) % idx.Length];
                        foreach (int nf in edgeFaces[a < b ? (a, b) : (b, a)])
                        {
                            if (taken[nf] || !m.m_faces[nf].IsValid() || m.FaceNormal(m.m_faces[nf]) * normal <= 0) continue;
                            if (m.m_faces[nf].Indices().Any(v => Math.Abs(plane.DistanceTo(m.m_vertices[v])) > planarTolerance)) continue;
                            taken[nf] = true;
                            group.Add(nf);
                        }
                    }
                }
                Mesh part = new Mesh();
                part.m_vertices.AddRange(m.m_vertices);
                part.m_faces.AddRange(group.Select(f => m.m_faces[f]));
                List<List<int>> outline = part.NakedLoops();
                if (outline.Count == 1)
                {
                    m.m_ngons.Add(new MeshNgon(outline[0], group));
                    added++;
                }
                else
                    foreach (int f in group) { m.m_ngons.Add(new MeshNgon(m.m_faces[f].Indices(), new[] { f })); added++; }
            }
            return added;
        }
    }

    public partial class MeshTopologyEdgeList
    {
        /// <summary>Turns the edge between two triangles into the other diagonal of their quad.</summary>
        public bool SwapEdge(int topologyEdgeIndex)
        {
            if (topologyEdgeIndex < 0 || topologyEdgeIndex >= m_edges.Count || m_faces[topologyEdgeIndex].Count != 2) return false;
            int f1 = m_faces[topologyEdgeIndex][0], f2 = m_faces[topologyEdgeIndex][1];
            MeshFace x = m_mesh.m_faces[f1], y = m_mesh.m_faces[f2];
            if (!x.IsTriangle || !y.IsTriangle) return false;
            (int p, int q) = m_edges[topologyEdgeIndex];
            int[] topo = m_mesh.TopologyIds();
            // turn the first face so that it runs a -> b -> c along the shared edge
            int[] t = x.Indices();
            int s = Enumerable.Range(0, 3).First(k => (topo[t[k]] == p && topo[t[(k + 1) % 3]] == q) || (topo[t[k]] == q && topo[t[(k + 1) % 3]] == p));
            int a = t[s], b = t[(s + 1) % 3], c = t[(s + 2) % 3];
            int d = y.Indices().First(v => topo[v] != p && topo[v] != q);
            m_mesh.m_faces[f1] = new MeshFace(a, d, c);
            m_mesh.m_faces[f2] = new MeshFace(d, b, c);
            m_mesh.m_faceNormals.Clear();
            return true;
        }
    }
}
