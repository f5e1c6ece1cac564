// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a polygon mesh of triangles and quads
// with vertex and face normals, colours and topology computed from the faces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public partial struct MeshFace : IEquatable<MeshFace>
    {
        public MeshFace(int a, int b, int c) : this(a, b, c, c) { }
        public MeshFace(int a, int b, int c, int d) { A = a; B = b; C = c; D = d; }
        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public int D { get; set; }
        public bool IsTriangle => C == D;
        public bool IsQuad => C != D;
        public bool IsValid() => A >= 0 && B >= 0 && C >= 0 && D >= 0 && A != B && B != C && A != C && (IsTriangle || (D != A && D != B));
        public static MeshFace Unset => new MeshFace(-1, -1, -1, -1);
        public int this[int index]
        {
            get => index == 0 ? A : index == 1 ? B : index == 2 ? C : index == 3 ? D : throw new IndexOutOfRangeException();
            set { if (index == 0) A = value; else if (index == 1) B = value; else if (index == 2) C = value; else if (index == 3) D = value; else throw new IndexOutOfRangeException(); }
        }
        public MeshFace Flip() => IsTriangle ? new MeshFace(A, C, B) : new MeshFace(A, D, C, B);
        internal int[] Indices() => IsTriangle ? new[] { A, B, C } : new[] { A, B, C, D };
        public bool Equals(MeshFace other) => A == other.A && B == other.B && C == other.C && D == other.D;
        public override bool Equals(object obj) => obj is MeshFace f && Equals(f);
        public override int GetHashCode() => A ^ (B << 8) ^ (C << 16) ^ (D << 24);
        public override string ToString() => IsTriangle ? $"T({A},{B},{C})" : $"Q({A},{B},{C},{D})";
    }

    public partial struct IndexPair
    {
        public IndexPair(int i, int j) { I = i; J = j; }
        public int I { get; set; }
        public int J { get; set; }
        public int this[int index] => index == 0 ? I : J;
    }

    public partial class MeshPoint
    {
        public Mesh Mesh { get; internal set; }
        public Point3d Point { get; internal set; }
        public int FaceIndex { get; internal set; }
        /// <summary>Barycentric weights of the face corners A, B, C, D.</summary>
        public double[] T { get; internal set; }
    }

    public partial class Mesh : GeometryBase
    {
        internal readonly List<Point3f> m_vertices = new List<Point3f>();
        internal readonly List<MeshFace> m_faces = new List<MeshFace>();
        internal readonly List<Vector3f> m_normals = new List<Vector3f>();
        internal readonly List<Vector3f> m_faceNormals = new List<Vector3f>();
        internal readonly List<Color> m_colors = new List<Color>();
        internal readonly List<MeshNgon> m_ngons = new List<MeshNgon>();

        public Mesh() { }

        public override ObjectType ObjectType => ObjectType.Mesh;
        public MeshVertexList Vertices => new MeshVertexList(this);
        public MeshFaceList Faces => new MeshFaceList(this);
        public MeshVertexNormalList Normals => new MeshVertexNormalList(this);
        public MeshFaceNormalList FaceNormals => new MeshFaceNormalList(this);
        public MeshVertexColorList VertexColors => new MeshVertexColorList(this);
        public MeshNgonList Ngons => new MeshNgonList(this);
        public MeshTopologyEdgeList TopologyEdges => new MeshTopologyEdgeList(this);
        public MeshTopologyVertexList TopologyVertices => new MeshTopologyVertexList(this);

        public override bool IsValid => m_vertices.Count > 0 && m_faces.Count > 0 && m_faces.All(f => f.IsValid() && f.Indices().All(i => i < m_vertices.Count));
        protected override IEnumerable<Point3d> BoxPoints() => m_vertices.Select(p => (Point3d)p);

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < m_vertices.Count; i++) { Point3f p = m_vertices[i]; p.Transform(xform); m_vertices[i] = p; }
            if (m_normals.Count > 0) Normals.ComputeNormals();
            if (m_faceNormals.Count > 0) FaceNormals.ComputeFaceNormals();
            return true;
        }

        public override GeometryBase Duplicate() => DuplicateMesh();

        public Mesh DuplicateMesh()
        {
            Mesh m = new Mesh();
            m.m_vertices.AddRange(m_vertices);
            m.m_faces.AddRange(m_faces);
            m.m_normals.AddRange(m_normals);
            m.m_faceNormals.AddRange(m_faceNormals);
            m.m_colors.AddRange(m_colors);
            m.m_ngons.AddRange(m_ngons.Select(n => new MeshNgon(n.m_vertices, n.m_faces)));
            m.CopyUserStringsFrom(this);
            return m;
        }

        public void Append(Mesh other)
        {
            if (other == null) return;
            int offset = m_vertices.Count;
            bool normals = m_normals.Count == m_vertices.Count && other.m_normals.Count == other.m_vertices.Count;
            m_vertices.AddRange(other.m_vertices);
            if (normals) m_normals.AddRange(other.m_normals); else m_normals.Clear();
            int faceOffset = m_faces.Count;
            foreach (MeshFace f in other.m_faces) m_faces.Add(new MeshFace(f.A + offset, f.B + offset, f.C + offset, f.D + offset));
            foreach (MeshNgon n in other.m_ngons)
                m_ngons.Add(new MeshNgon(n.m_vertices.Select(v => (uint)(v + offset)), n.m_faces.Select(f => (uint)(f + faceOffset))));
            m_faceNormals.Clear();
            if (m_colors.Count > 0 || other.m_colors.Count > 0) m_colors.Clear();
        }

        public void Append(IEnumerable<Mesh> meshes) { foreach (Mesh m in meshes) Append(m); }

        public void Flip(bool vertexNormals, bool faceNormals, bool faceOrientation)
        {
            if (faceOrientation) for (int i = 0; i < m_faces.Count; i++) m_faces[i] = m_faces[i].Flip();
            if (vertexNormals) for (int i = 0; i < m_normals.Count; i++) m_normals[i] = -m_normals[i];
            if (faceNormals) for (int i = 0; i < m_faceNormals.Count; i++) m_faceNormals[i] = -m_faceNormals[i];
        }

        public bool Compact()
        {
            Faces.CullDegenerateFaces();
            Vertices.CullUnused();
            return true;
        }

        public void RebuildNormals()
        {
            m_normals.Clear();
            m_faceNormals.Clear();
            FaceNormals.ComputeFaceNormals();
            Normals.ComputeNormals();
        }

        internal Vector3d FaceNormal(MeshFace f)
        {
            Point3d a = m_vertices[f.A], b = m_vertices[f.B], c = m_vertices[f.C], d = m_vertices[f.D];
            Vector3d n = f.IsTriangle ? Vector3d.CrossProduct(b - a, c - a) : Vector3d.CrossProduct(c - a, d - b);
            n.Unitize();
            return n;
        }

        internal Point3d FaceCenter(MeshFace f)
        {
            int[] idx = f.Indices();
            Vector3d s = Vector3d.Zero;
            foreach (int i in idx) s += new Vector3d(m_vertices[i]);
            return new Point3d(s / idx.Length);
        }

        internal double FaceArea(MeshFace f)
        {
            Point3d a = m_vertices[f.A], b = m_vertices[f.B], c = m_vertices[f.C];
            double area = 0.5 * Vector3d.CrossProduct(b - a, c - a).Length;
            if (f.IsQuad) { Point3d d = m_vertices[f.D]; area += 0.5 * Vector3d.CrossProduct(c - a, d - a).Length; }
            return area;
        }

        /// <summary>Edges (as sorted topology vertex pairs) with the faces that use them.</summary>
        internal Dictionary<(int, int), List<int>> EdgeFaces()
        {
            var map = new Dictionary<(int, int), List<int>>();
            int[] topo = TopologyIds();
            for (int fi = 0; fi < m_faces.Count; fi++)
            {
                int[] idx = TopologyIndices(m_faces[fi], topo);
                for (int k = 0; k < idx.Length; k++)
                {
                    int a = idx[k], b = idx[(k + 1) % idx.Length];
                    var key = a < b ? (a, b) : (b, a);
                    if (!map.TryGetValue(key, out List<int> l)) map[key] = l = new List<int>();
                    l.Add(fi);
                }
            }
            return map;
        }

        /// <summary>Renumbers every face's corners through the map (old vertex index to new).</summary>
        internal void RemapFaces(int[] map)
        {
            for (int fi = 0; fi < m_faces.Count; fi++)
            {
                MeshFace f = m_faces[fi];
                m_faces[fi] = new MeshFace(map[f.A], map[f.B], map[f.C], map[f.D]);
            }
        }

        public bool IsClosed => m_faces.Count > 0 && EdgeFaces().Values.All(l => l.Count == 2);

        public bool[] GetNakedEdgePointStatus()
        {
            bool[] naked = new bool[m_vertices.Count];
            foreach (var kv in EdgeFaces()) if (kv.Value.Count == 1) { naked[kv.Key.Item1] = true; naked[kv.Key.Item2] = true; }
            int[] topo = TopologyIds();
            for (int i = 0; i < naked.Length; i++) naked[i] = naked[topo[i]];
            return naked;
        }

        /// <summary>The naked edges chained into polylines; null when there are none.</summary>
        public Polyline[] GetNakedEdges()
        {
            List<(int, int)> edges = new List<(int, int)>();
            int[] topo = TopologyIds();
            foreach (var kv in EdgeFaces())
                if (kv.Value.Count == 1)
                {
                    // keep the face's direction for the edge
                    int[] idx = TopologyIndices(m_faces[kv.Value[0]], topo);
                    for (int k = 0; k < idx.Length; k++)
                    {
                        int a = idx[k], b = idx[(k + 1) % idx.Length];
                        if ((a < b ? (a, b) : (b, a)) == kv.Key) { edges.Add((a, b)); break; }
                    }
                }
            if (edges.Count == 0) return null;
            List<Polyline> result = new List<Polyline>();
            while (edges.Count > 0)
            {
                List<int> chain = new List<int> { edges[0].Item1, edges[0].Item2 };
                edges.RemoveAt(0);
                bool grew = true;
                while (grew && chain[0] != chain[chain.Count - 1])
                {
                    grew = false;
                    for (int i = 0; i < edges.Count; i++)
                    {
                        if (edges[i].Item1 == chain[chain.Count - 1]) { chain.Add(edges[i].Item2); }
                        else if (edges[i].Item2 == chain[0]) { chain.Insert(0, edges[i].Item1); }
                        else continue;
                        edges.RemoveAt(i);
                        grew = true;
                        break;
                    }
                }
                result.Add(new Polyline(chain.Select(i => (Point3d)m_vertices[i])));
            }
            return result.ToArray();
        }

        /// <summary>Turns faces so that neighbours agree in orientation.</summary>
        public bool UnifyNormals()
        {
            var edgeFaces = EdgeFaces();
            int[] topo = TopologyIds();
            bool[] done = new bool[m_faces.Count];
            for (int seed = 0; seed < m_faces.Count; seed++)
            {
                if (done[seed]) continue;
                done[seed] = true;
                Queue<int> q = new Queue<int>();
                q.Enqueue(seed);
                while (q.Count > 0)
                {
                    int fi = q.Dequeue();
                    int[] idx = TopologyIndices(m_faces[fi], topo);
                    for (int k = 0; k < idx.Length; k++)
                    {
                        int a = idx[k], b = idx[(k + 1) % idx.Length];
                        foreach (int nj in edgeFaces[a < b ? (a, b) : (b, a)])
                        {
                            if (nj == fi || done[nj]) continue;
                            int[] jdx = TopologyIndices(m_faces[nj], topo);
                            bool same = false;
                            for (int m = 0; m < jdx.Length; m++) if (jdx[m] == a && jdx[(m + 1) % jdx.Length] == b) same = true;
                            if (same) m_faces[nj] = m_faces[nj].Flip();
                            done[nj] = true;
                            q.Enqueue(nj);
                        }
                    }
                }
            }
            if (m_normals.Count > 0 || m_faceNormals.Count > 0) RebuildNormals();
            return true;
        }

        /// <summary>1 when a closed mesh's normals point out, -1 when in, 0 when open.</summary>
        public int SolidOrientation()
        {
            if (!IsClosed) return 0;
            double v = 0;
            foreach (MeshFace f in m_faces)
            {
                int[] idx = f.Indices();
                for (int k = 1; k + 1 < idx.Length; k++)
                    v += new Vector3d(m_vertices[idx[0]]) * Vector3d.CrossProduct(new Vector3d(m_vertices[idx[k]]), new Vector3d(m_vertices[idx[k + 1]]));
            }
            return v > 0 ? 1 : v < 0 ? -1 : 0;
        }

        public Point3d ClosestPoint(Point3d testPoint) { MeshPoint mp = ClosestMeshPoint(testPoint, 0.0); return mp?.Point ?? Point3d.Unset; }

        public int ClosestPoint(Point3d testPoint, out Point3d pointOnMesh, double maximumDistance)
        {
            MeshPoint mp = ClosestMeshPoint(testPoint, maximumDistance);
            pointOnMesh = mp?.Point ?? Point3d.Unset;
            return mp?.FaceIndex ?? -1;
        }

        public MeshPoint ClosestMeshPoint(Point3d testPoint, double maximumDistance)
        {
            MeshPoint best = null;
            double bestD = double.MaxValue;
            for (int fi = 0; fi < m_faces.Count; fi++)
            {
                MeshFace f = m_faces[fi];
                int[] idx = f.Indices();
                for (int k = 1; k + 1 < idx.Length; k++)
                {
                    Point3d p = ClosestOnTriangle(testPoint, m_vertices[idx[0]], m_vertices[idx[k]], m_vertices[idx[k + 1]], out double u, out double v, out double w);
                    double d = p.DistanceTo(testPoint);
                    if (d < bestD)
                    {
                        bestD = d;
                        double[] t = new double[4];
                        t[0] = u; t[k] += v; t[k + 1] += w;
                        if (f.IsTriangle) { t[2] += t[3]; t[3] = 0; }
                        best = new MeshPoint { Mesh = this, Point = p, FaceIndex = fi, T = t };
                    }
                }
            }
            if (best == null || (maximumDistance > 0 && bestD > maximumDistance)) return null;
            return best;
        }

        public Vector3d NormalAt(MeshPoint meshPoint) => NormalAt(meshPoint.FaceIndex, meshPoint.T[0], meshPoint.T[1], meshPoint.T[2], meshPoint.T[3]);

        public Vector3d NormalAt(int faceIndex, double t0, double t1, double t2, double t3)
        {
            MeshFace f = m_faces[faceIndex];
            if (m_normals.Count != m_vertices.Count) return FaceNormal(f);
            Vector3d n = t0 * (Vector3d)m_normals[f.A] + t1 * (Vector3d)m_normals[f.B] + t2 * (Vector3d)m_normals[f.C] + (f.IsQuad ? t3 * (Vector3d)m_normals[f.D] : Vector3d.Zero);
            n.Unitize();
            return n;
        }

        public Point3d PointAt(MeshPoint meshPoint) => meshPoint.Point;

        internal static Point3d ClosestOnTriangle(Point3d p, Point3d a, Point3d b, Point3d c, out double u, out double v, out double w)
        {
            Vector3d ab = b - a, ac = c - a, ap = p - a;
            double d1 = ab * ap, d2 = ac * ap;
            if (d1 <= 0 && d2 <= 0) { u = 1; v = 0; w = 0; return a; }
            Vector3d bp = p - b;
            double d3 = ab * bp, d4 = ac * bp;
            if (d3 >= 0 && d4 <= d3) { u = 0; v = 1; w = 0; return b; }
            double vc = d1 * d4 - d3 * d2;
            if (vc <= 0 && d1 >= 0 && d3 <= 0) { double t = d1 / (d1 - d3); u = 1 - t; v = t; w = 0; return a + t * ab; }
            Vector3d cp = p - c;
            double d5 = ab * cp, d6 = ac * cp;
            if (d6 >= 0 && d5 <= d6) { u = 0; v = 0; w = 1; return c; }
            double vb = d5 * d2 - d1 * d6;
            if (vb <= 0 && d2 >= 0 && d6 <= 0) { double t = d2 / (d2 - d6); u = 1 - t; v = 0; w = t; return a + t * ac; }
            double va = d3 * d6 - d5 * d4;
            if (va <= 0 && (d4 - d3) >= 0 && (d5 - d6) >= 0)
            {
                double t = (d4 - d3) / ((d4 - d3) + (d5 - d6));
                u = 0; v = 1 - t; w = t;
                return b + t * (c - b);
            }
            double den = 1.0 / (va + vb + vc);
            v = vb * den; w = vc * den; u = 1 - v - w;
            return a + ab * v + ac * w;
        }

        /// <summary>Joins coincident vertices (Weld keeps creases above the angle; here all are merged).</summary>
        public void Weld(double angleToleranceRadians) => Vertices.CombineIdentical(true, true);

        /// <summary>Gives every face its own vertices where faces meet at more than the angle.</summary>
        public void Unweld(double angleToleranceRadians, bool modifyNormals)
        {
            // The angle is ignored here, so every face gets its own corners along every edge. In
            // RhinoCommon, only edges whose faces meet at more than the angle are split.
            List<Point3f> verts = new List<Point3f>();
            for (int fi = 0; fi < m_faces.Count; fi++)
            {
                MeshFace f = m_faces[fi];
                int[] idx = f.Indices();
                int[] nidx = new int[idx.Length];
                for (int k = 0; k < idx.Length; k++) { nidx[k] = verts.Count; verts.Add(m_vertices[idx[k]]); }
                m_faces[fi] = idx.Length == 3 ? new MeshFace(nidx[0], nidx[1], nidx[2]) : new MeshFace(nidx[0], nidx[1], nidx[2], nidx[3]);
            }
            m_vertices.Clear();
            m_vertices.AddRange(verts);
            m_colors.Clear();
            if (modifyNormals || m_normals.Count > 0) RebuildNormals();
        }

        public Mesh[] SplitDisjointPieces()
        {
            int[] comp = new int[m_faces.Count];
            for (int i = 0; i < comp.Length; i++) comp[i] = -1;
            var edgeFaces = EdgeFaces();
            int[] topo = TopologyIds();
            int count = 0;
            for (int seed = 0; seed < m_faces.Count; seed++)
            {
                if (comp[seed] >= 0) continue;
                Queue<int> q = new Queue<int>();
                q.Enqueue(seed);
                comp[seed] = count;
                while (q.Count > 0)
                {
                    int fi = q.Dequeue();
                    int[] idx = TopologyIndices(m_faces[fi], topo);
                    for (int k = 0; k < idx.Length; k++)
                    {
                        int a = idx[k], b = idx[(k + 1) % idx.Length];
                        foreach (int nj in edgeFaces[a < b ? (a, b) : (b, a)])
                            if (comp[nj] < 0) { comp[nj] = count; q.Enqueue(nj); }
                    }
                }
                count++;
            }
            Mesh[] pieces = new Mesh[count];
            for (int c = 0; c < count; c++)
            {
                Mesh m = new Mesh();
                Dictionary<int, int> map = new Dictionary<int, int>();
                for (int fi = 0; fi < m_faces.Count; fi++)
                {
                    if (comp[fi] != c) continue;
                    int[] idx = m_faces[fi].Indices().Select(i =>
                    {
                        if (!map.TryGetValue(i, out int j)) { j = m.m_vertices.Count; map[i] = j; m.m_vertices.Add(m_vertices[i]); }
                        return j;
                    }).ToArray();
                    m.m_faces.Add(idx.Length == 3 ? new MeshFace(idx[0], idx[1], idx[2]) : new MeshFace(idx[0], idx[1], idx[2], idx[3]));
                }
                pieces[c] = m;
            }
            return pieces;
        }

        public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
        {
            if (!IsClosed) return false;
            MeshPoint mp = ClosestMeshPoint(point, 0.0);
            if (mp == null) return false;
            if (mp.Point.DistanceTo(point) <= tolerance) return !strictlyIn;
            // count crossings of a ray along a skewed direction
            Vector3d dir = new Vector3d(0.5773, 0.5774, 0.5775);
            int hits = 0;
            foreach (MeshFace f in m_faces)
            {
                int[] idx = f.Indices();
                for (int k = 1; k + 1 < idx.Length; k++)
                    if (RayHitsTriangle(point, dir, m_vertices[idx[0]], m_vertices[idx[k]], m_vertices[idx[k + 1]])) hits++;
            }
            return hits % 2 == 1;
        }

        private static bool RayHitsTriangle(Point3d o, Vector3d d, Point3d a, Point3d b, Point3d c)
        {
            Vector3d e1 = b - a, e2 = c - a;
            Vector3d p = Vector3d.CrossProduct(d, e2);
            double det = e1 * p;
            if (Math.Abs(det) < 1e-14) return false;
            Vector3d s = o - a;
            double u = (s * p) / det;
            if (u < 0 || u > 1) return false;
            Vector3d q = Vector3d.CrossProduct(s, e1);
            double v = (d * q) / det;
            if (v < 0 || u + v > 1) return false;
            return (e2 * q) / det > 0;
        }

        // ---------- creation ----------

        /// <summary>Triangulates a closed polygon (ear clipping in its best-fit plane).</summary>
        public static Mesh CreateFromClosedPolyline(Polyline polyline)
        {
            if (polyline == null || !polyline.IsClosed || polyline.Count < 4) return null;
            List<Point3d> pts = polyline.Take(polyline.Count - 1).ToList();
            Mesh m = new Mesh();
            foreach (Point3d p in pts) m.m_vertices.Add((Point3f)p);
            if (pts.Count == 3) { m.m_faces.Add(new MeshFace(0, 1, 2)); return m; }
            if (pts.Count == 4 && IsConvex(pts)) { m.m_faces.Add(new MeshFace(0, 1, 2, 3)); return m; }
            Plane.FitPlaneToPoints(pts, out Plane plane);
            List<Point2d> uv = pts.Select(p => { plane.ClosestParameter(p, out double s, out double t); return new Point2d(s, t); }).ToList();
            double area = 0;
            for (int i = 0; i < uv.Count; i++) { Point2d a = uv[i], b = uv[(i + 1) % uv.Count]; area += a.X * b.Y - b.X * a.Y; }
            List<int> remaining = Enumerable.Range(0, pts.Count).ToList();
            int guard = 0;
            while (remaining.Count > 3 && guard++ < 10000)
            {
                bool clipped = false;
                for (int i = 0; i < remaining.Count; i++)
                {
                    int ia = remaining[(i + remaining.Count - 1) % remaining.Count], ib = remaining[i], ic = remaining[(i + 1) % remaining.Count];
                    Point2d a = uv[ia], b = uv[ib], c = uv[ic];
                    double cross = (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
                    if (cross * area <= 0) continue;
                    bool inside = false;
                    foreach (int j in remaining)
                        if (j != ia && j != ib && j != ic && InTriangle(uv[j], a, b, c)) { inside = true; break; }
                    if (inside) continue;
                    m.m_faces.Add(new MeshFace(ia, ib, ic));
                    remaining.RemoveAt(i);
                    clipped = true;
                    break;
                }
                if (!clipped) break;
            }
            if (remaining.Count == 3) m.m_faces.Add(new MeshFace(remaining[0], remaining[1], remaining[2]));
            return m;
        }

        private static bool IsConvex(List<Point3d> q)
        {
            Vector3d n0 = Vector3d.CrossProduct(q[1] - q[0], q[2] - q[1]);
            for (int i = 1; i < 4; i++)
                if (Vector3d.CrossProduct(q[(i + 1) % 4] - q[i], q[(i + 2) % 4] - q[(i + 1) % 4]) * n0 <= 0) return false;
            return true;
        }

        private static bool InTriangle(Point2d p, Point2d a, Point2d b, Point2d c)
        {
            double d1 = (p.X - b.X) * (a.Y - b.Y) - (a.X - b.X) * (p.Y - b.Y);
            double d2 = (p.X - c.X) * (b.Y - c.Y) - (b.X - c.X) * (p.Y - c.Y);
            double d3 = (p.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (p.Y - a.Y);
            bool neg = d1 < 0 || d2 < 0 || d3 < 0, pos = d1 > 0 || d2 > 0 || d3 > 0;
            return !(neg && pos);
        }

        /// <summary>One mesh per brep face.</summary>
        public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters) =>
            brep?.m_faces.Select(f => f.ToMesh()).ToArray();

        /// <summary>
        /// Neither overload uses the meshing parameters here; each brep face's own ToMesh decides
        /// the mesh. In RhinoCommon, the parameters control density and refinement.
        /// </summary>
        public static Mesh[] CreateFromBrep(Brep brep) => CreateFromBrep(brep, MeshingParameters.Default);

        public static Mesh CreateFromPlane(Plane plane, Interval xInterval, Interval yInterval, int xCount, int yCount)
        {
            Mesh m = new Mesh();
            xCount = Math.Max(1, xCount); yCount = Math.Max(1, yCount);
            for (int j = 0; j <= yCount; j++)
                for (int i = 0; i <= xCount; i++)
                    m.m_vertices.Add((Point3f)plane.PointAt(xInterval.ParameterAt((double)i / xCount), yInterval.ParameterAt((double)j / yCount)));
            for (int j = 0; j < yCount; j++)
                for (int i = 0; i < xCount; i++)
                {
                    int a = j * (xCount + 1) + i;
                    m.m_faces.Add(new MeshFace(a, a + 1, a + xCount + 2, a + xCount + 1));
                }
            return m;
        }

        /// <summary>A closed quad mesh of the box, normals out.</summary>
        public static Mesh CreateFromBox(Box box, int xCount, int yCount, int zCount)
        {
            // The counts are ignored here, so the result is always 8 vertices and 6 quads. In
            // RhinoCommon, each side is divided into the given number of faces along each
            // direction.
            Point3d[] c = box.GetCorners();
            Mesh m = new Mesh();
            foreach (Point3d p in c) m.m_vertices.Add((Point3f)p);
            int[][] quads = { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } };
            foreach (int[] q in quads) m.m_faces.Add(new MeshFace(q[0], q[1], q[2], q[3]));
            if (m.SolidOrientation() < 0) m.Flip(true, true, true);
            return m;
        }

        public static Mesh CreateFromBox(BoundingBox box, int xCount, int yCount, int zCount) => CreateFromBox(new Box(box), xCount, yCount, zCount);
    }
}

namespace Rhino.Geometry.Collections
{
    public partial class MeshVertexList : IEnumerable<Point3f>
    {
        private readonly Mesh m_mesh;
        internal MeshVertexList(Mesh mesh) { m_mesh = mesh; }

        public int Count
        {
            get => m_mesh.m_vertices.Count;
            set
            {
                while (m_mesh.m_vertices.Count > value) m_mesh.m_vertices.RemoveAt(m_mesh.m_vertices.Count - 1);
                while (m_mesh.m_vertices.Count < value) m_mesh.m_vertices.Add(Point3f.Origin);
            }
        }

        public Point3f this[int index] { get => m_mesh.m_vertices[index]; set => m_mesh.m_vertices[index] = value; }
        /// <summary>
        /// This flag is stored but does nothing here, so vertices always stay single precision. In
        /// RhinoCommon, setting it makes the mesh keep double precision vertex coordinates.
        /// </summary>
        public bool UseDoublePrecisionVertices { get; set; }

        public int Add(float x, float y, float z) { m_mesh.m_vertices.Add(new Point3f(x, y, z)); return m_mesh.m_vertices.Count - 1; }
        public int Add(double x, double y, double z) => Add((float)x, (float)y, (float)z);
        public int Add(Point3f vertex) { m_mesh.m_vertices.Add(vertex); return m_mesh.m_vertices.Count - 1; }
        public int Add(Point3d vertex) => Add((Point3f)vertex);
        public void AddVertices(IEnumerable<Point3d> vertices) { foreach (Point3d p in vertices) Add(p); }
        public void AddVertices(IEnumerable<Point3f> vertices) { foreach (Point3f p in vertices) Add(p); }

        public bool SetVertex(int index, Point3f vertex) { m_mesh.m_vertices[index] = vertex; return true; }
        public bool SetVertex(int index, Point3d vertex) => SetVertex(index, (Point3f)vertex);
        public bool SetVertex(int index, double x, double y, double z) => SetVertex(index, new Point3d(x, y, z));
        public bool SetVertex(int index, float x, float y, float z) => SetVertex(index, new Point3f(x, y, z));
        public Point3d Point3dAt(int index) => m_mesh.m_vertices[index];
        public Point3d[] ToPoint3dArray() => m_mesh.m_vertices.Select(p => (Point3d)p).ToArray();
        public Point3f[] ToPoint3fArray() => m_mesh.m_vertices.ToArray();
        public float[] ToFloatArray() => m_mesh.m_vertices.SelectMany(p => new[] { p.X, p.Y, p.Z }).ToArray();
        public void Clear() { m_mesh.m_vertices.Clear(); m_mesh.m_normals.Clear(); m_mesh.m_colors.Clear(); }

        /// <summary>Vertex indices that share a face edge with the vertex.</summary>
        public int[] GetConnectedVertices(int vertexIndex)
        {
            HashSet<int> r = new HashSet<int>();
            foreach (MeshFace f in m_mesh.m_faces)
            {
                int[] idx = f.Indices();
                for (int k = 0; k < idx.Length; k++)
                {
                    if (idx[k] == vertexIndex) r.Add(idx[(k + 1) % idx.Length]);
                    if (idx[(k + 1) % idx.Length] == vertexIndex) r.Add(idx[k]);
                }
            }
            r.Remove(vertexIndex);
            return r.OrderBy(i => i).ToArray();
        }

        public int[] GetVertexFaces(int vertexIndex) =>
            Enumerable.Range(0, m_mesh.m_faces.Count).Where(fi => m_mesh.m_faces[fi].Indices().Contains(vertexIndex)).ToArray();

        /// <summary>Moves each vertex within distance of an earlier one onto it; returns how many moved.</summary>
        public int Align(double distance, IEnumerable<bool> whichVertices)
        {
            bool[] which = whichVertices?.ToArray();
            int moved = 0;
            for (int i = 0; i < m_mesh.m_vertices.Count; i++)
            {
                if (which != null && !which[i]) continue;
                for (int j = 0; j < i; j++)
                {
                    if ((which != null && !which[j]) || m_mesh.m_vertices[i].DistanceTo(m_mesh.m_vertices[j]) > distance) continue;
                    if (m_mesh.m_vertices[i] != m_mesh.m_vertices[j]) { m_mesh.m_vertices[i] = m_mesh.m_vertices[j]; moved++; }
                    break;
                }
            }
            return moved;
        }

        /// <summary>Merges vertices at the same location, renumbering the faces.</summary>
        public bool CombineIdentical(bool ignoreNormals, bool ignoreAdditional)
        {
            // Both flags are ignored here, so vertices at the same location always merge. In
            // RhinoCommon, with ignoreNormals false, vertices whose normals differ stay apart.
            List<Point3f> verts = new List<Point3f>();
            Dictionary<Point3f, int> seen = new Dictionary<Point3f, int>();
            int[] map = new int[m_mesh.m_vertices.Count];
            for (int i = 0; i < map.Length; i++)
            {
                Point3f p = m_mesh.m_vertices[i];
                if (!seen.TryGetValue(p, out int j)) { j = verts.Count; verts.Add(p); seen[p] = j; }
                map[i] = j;
            }
            bool changed = verts.Count != m_mesh.m_vertices.Count;
            m_mesh.m_vertices.Clear();
            m_mesh.m_vertices.AddRange(verts);
            m_mesh.RemapFaces(map);
            if (m_mesh.m_normals.Count > 0) m_mesh.RebuildNormals();
            m_mesh.m_colors.Clear();
            return changed;
        }

        public int CullUnused()
        {
            bool[] used = new bool[m_mesh.m_vertices.Count];
            foreach (MeshFace f in m_mesh.m_faces) foreach (int i in f.Indices()) used[i] = true;
            int[] map = new int[used.Length];
            List<Point3f> verts = new List<Point3f>();
            List<Vector3f> normals = new List<Vector3f>();
            bool keepNormals = m_mesh.m_normals.Count == used.Length;
            for (int i = 0; i < used.Length; i++)
            {
                if (!used[i]) { map[i] = -1; continue; }
                map[i] = verts.Count;
                verts.Add(m_mesh.m_vertices[i]);
                if (keepNormals) normals.Add(m_mesh.m_normals[i]);
            }
            int removed = used.Length - verts.Count;
            m_mesh.m_vertices.Clear(); m_mesh.m_vertices.AddRange(verts);
            m_mesh.m_normals.Clear(); m_mesh.m_normals.AddRange(normals);
            m_mesh.RemapFaces(map);
            return removed;
        }

        public IEnumerator<Point3f> GetEnumerator() => m_mesh.m_vertices.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class MeshFaceList : IEnumerable<MeshFace>
    {
        private readonly Mesh m_mesh;
        internal MeshFaceList(Mesh mesh) { m_mesh = mesh; }

        public int Count => m_mesh.m_faces.Count;
        public int QuadCount => m_mesh.m_faces.Count(f => f.IsQuad);
        public int TriangleCount => m_mesh.m_faces.Count(f => f.IsTriangle);
        public MeshFace this[int index] { get => m_mesh.m_faces[index]; set => m_mesh.m_faces[index] = value; }

        public int AddFace(int vertex1, int vertex2, int vertex3) => AddFace(new MeshFace(vertex1, vertex2, vertex3));
        public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4) => AddFace(new MeshFace(vertex1, vertex2, vertex3, vertex4));
        public int AddFace(MeshFace face) { m_mesh.m_faces.Add(face); m_mesh.m_faceNormals.Clear(); return m_mesh.m_faces.Count - 1; }
        public void AddFaces(IEnumerable<MeshFace> faces) { foreach (MeshFace f in faces) AddFace(f); }
        public bool SetFace(int index, MeshFace face) { m_mesh.m_faces[index] = face; return true; }
        public bool SetFace(int index, int a, int b, int c) => SetFace(index, new MeshFace(a, b, c));
        public bool SetFace(int index, int a, int b, int c, int d) => SetFace(index, new MeshFace(a, b, c, d));
        public MeshFace GetFace(int index) => m_mesh.m_faces[index];
        public void RemoveAt(int index) { m_mesh.m_faces.RemoveAt(index); m_mesh.m_faceNormals.Clear(); }
        public int DeleteFaces(IEnumerable<int> faceIndexes)
        {
            List<int> idx = faceIndexes.Distinct().OrderByDescending(i => i).ToList();
            foreach (int i in idx) m_mesh.m_faces.RemoveAt(i);
            m_mesh.m_faceNormals.Clear();
            return idx.Count;
        }
        public void Clear() { m_mesh.m_faces.Clear(); m_mesh.m_faceNormals.Clear(); }
        public Point3d GetFaceCenter(int faceIndex) => m_mesh.FaceCenter(m_mesh.m_faces[faceIndex]);
        public int[] GetTopologicalVertices(int faceIndex) => Mesh.TopologyIndices(m_mesh.m_faces[faceIndex], m_mesh.TopologyIds());
        public bool GetFaceVertices(int faceIndex, out Point3f a, out Point3f b, out Point3f c, out Point3f d)
        {
            MeshFace f = m_mesh.m_faces[faceIndex];
            a = m_mesh.m_vertices[f.A]; b = m_mesh.m_vertices[f.B]; c = m_mesh.m_vertices[f.C]; d = m_mesh.m_vertices[f.D];
            return true;
        }

        public int CullDegenerateFaces()
        {
            int before = m_mesh.m_faces.Count;
            m_mesh.m_faces.RemoveAll(f => !f.IsValid() || m_mesh.FaceArea(f) <= 1e-14);
            m_mesh.m_faceNormals.Clear();
            return before - m_mesh.m_faces.Count;
        }

        public int ConvertQuadsToTriangles()
        {
            int n = 0;
            for (int i = m_mesh.m_faces.Count - 1; i >= 0; i--)
            {
                MeshFace f = m_mesh.m_faces[i];
                if (!f.IsQuad) continue;
                m_mesh.m_faces[i] = new MeshFace(f.A, f.B, f.C);
                m_mesh.m_faces.Insert(i + 1, new MeshFace(f.A, f.C, f.D));
                n++;
            }
            m_mesh.m_faceNormals.Clear();
            return n;
        }

        public IEnumerator<MeshFace> GetEnumerator() => m_mesh.m_faces.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class MeshVertexNormalList : IEnumerable<Vector3f>
    {
        private readonly Mesh m_mesh;
        internal MeshVertexNormalList(Mesh mesh) { m_mesh = mesh; }
        public int Count => m_mesh.m_normals.Count;
        public Vector3f this[int index] { get => m_mesh.m_normals[index]; set => m_mesh.m_normals[index] = value; }
        public int Add(Vector3f normal) { m_mesh.m_normals.Add(normal); return m_mesh.m_normals.Count - 1; }
        public int Add(Vector3d normal) => Add((Vector3f)normal);
        public void Clear() => m_mesh.m_normals.Clear();
        public bool SetNormal(int index, Vector3d normal) { m_mesh.m_normals[index] = (Vector3f)normal; return true; }

        /// <summary>Vertex normals as the area-weighted average of the face normals around each vertex.</summary>
        public bool ComputeNormals()
        {
            Vector3d[] sum = new Vector3d[m_mesh.m_vertices.Count];
            foreach (MeshFace f in m_mesh.m_faces)
            {
                if (!f.IsValid() || f.Indices().Any(i => i >= sum.Length)) continue;
                Vector3d n = m_mesh.FaceNormal(f) * Math.Max(m_mesh.FaceArea(f), 1e-12);
                foreach (int i in f.Indices()) sum[i] += n;
            }
            m_mesh.m_normals.Clear();
            foreach (Vector3d s in sum) { Vector3d n = s; n.Unitize(); m_mesh.m_normals.Add((Vector3f)n); }
            return true;
        }

        public bool UnitizeNormals()
        {
            for (int i = 0; i < m_mesh.m_normals.Count; i++) { Vector3f n = m_mesh.m_normals[i]; n.Unitize(); m_mesh.m_normals[i] = n; }
            return true;
        }

        public IEnumerator<Vector3f> GetEnumerator() => m_mesh.m_normals.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class MeshFaceNormalList : IEnumerable<Vector3f>
    {
        private readonly Mesh m_mesh;
        internal MeshFaceNormalList(Mesh mesh) { m_mesh = mesh; }
        public int Count => m_mesh.m_faceNormals.Count;
        public Vector3f this[int index] { get => m_mesh.m_faceNormals[index]; set => m_mesh.m_faceNormals[index] = value; }
        public bool ComputeFaceNormals()
        {
            m_mesh.m_faceNormals.Clear();
            foreach (MeshFace f in m_mesh.m_faces) m_mesh.m_faceNormals.Add((Vector3f)m_mesh.FaceNormal(f));
            return true;
        }
        public IEnumerator<Vector3f> GetEnumerator() => m_mesh.m_faceNormals.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class MeshVertexColorList : IEnumerable<Color>
    {
        private readonly Mesh m_mesh;
        internal MeshVertexColorList(Mesh mesh) { m_mesh = mesh; }
        public int Count => m_mesh.m_colors.Count;
        public Color this[int index] { get => m_mesh.m_colors[index]; set => m_mesh.m_colors[index] = value; }
        public int Add(int red, int green, int blue) => Add(Color.FromArgb(red, green, blue));
        public int Add(Color color) { m_mesh.m_colors.Add(color); return m_mesh.m_colors.Count - 1; }
        public void Clear() => m_mesh.m_colors.Clear();
        public bool SetColor(int index, Color color) { m_mesh.m_colors[index] = color; return true; }
        public IEnumerator<Color> GetEnumerator() => m_mesh.m_colors.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class MeshNgonList : IEnumerable<MeshNgon>
    {
        private readonly Mesh m_mesh;
        internal MeshNgonList(Mesh mesh) { m_mesh = mesh; }
        public int Count => m_mesh.m_ngons.Count;
        public MeshNgon this[int index] => m_mesh.m_ngons[index];
        public int AddNgon(MeshNgon ngon) { m_mesh.m_ngons.Add(ngon); return m_mesh.m_ngons.Count - 1; }
        public void Clear() => m_mesh.m_ngons.Clear();
        public IEnumerator<MeshNgon> GetEnumerator() => m_mesh.m_ngons.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Topology edges: each distinct vertex pair used by a face edge.</summary>
    public partial class MeshTopologyEdgeList
    {
        private readonly Mesh m_mesh;
        private readonly List<(int, int)> m_edges;
        private readonly List<List<int>> m_faces;
        internal MeshTopologyEdgeList(Mesh mesh)
        {
            m_mesh = mesh;
            var map = mesh.EdgeFaces();
            m_edges = map.Keys.ToList();
            m_faces = map.Values.ToList();
        }
        public int Count => m_edges.Count;
        public Line EdgeLine(int topologyEdgeIndex) => new Line(m_mesh.m_vertices[m_edges[topologyEdgeIndex].Item1], m_mesh.m_vertices[m_edges[topologyEdgeIndex].Item2]);
        public IndexPair GetTopologyVertices(int topologyEdgeIndex) => new IndexPair(m_edges[topologyEdgeIndex].Item1, m_edges[topologyEdgeIndex].Item2);
        public int[] GetConnectedFaces(int topologyEdgeIndex) => m_faces[topologyEdgeIndex].ToArray();
        public int GetEdgeIndex(int topologyVertex1, int topologyVertex2)
        {
            var key = topologyVertex1 < topologyVertex2 ? (topologyVertex1, topologyVertex2) : (topologyVertex2, topologyVertex1);
            return m_edges.IndexOf(key);
        }
        public int[] GetEdgesForFace(int faceIndex) =>
            Enumerable.Range(0, m_edges.Count).Where(i => m_faces[i].Contains(faceIndex)).ToArray();
    }

    /// <summary>Topology vertices: each numbered by the first mesh vertex at its location (coincident vertices share one).</summary>
    public partial class MeshTopologyVertexList
    {
        private readonly Mesh m_mesh;
        internal MeshTopologyVertexList(Mesh mesh) { m_mesh = mesh; }
        /// <summary>
        /// Here this count is the number of mesh vertices, and topology indices are the mesh index
        /// of the first vertex at each location. In RhinoCommon, topology vertices are numbered 0
        /// to Count - 1 with one per distinct location, so Count can be smaller than the vertex
        /// count.
        /// </summary>
        public int Count => m_mesh.m_vertices.Count;
        public Point3f this[int index] => m_mesh.m_vertices[index];
        public int[] MeshVertexIndices(int topologyVertexIndex) { int[] t = m_mesh.TopologyIds(); return Enumerable.Range(0, t.Length).Where(i => t[i] == topologyVertexIndex).ToArray(); }
        public int TopologyVertexIndex(int vertexIndex) => m_mesh.TopologyIds()[vertexIndex];
        public int[] ConnectedTopologyVertices(int topologyVertexIndex) => m_mesh.Vertices.GetConnectedVertices(topologyVertexIndex);
        public int[] ConnectedFaces(int topologyVertexIndex) => m_mesh.Vertices.GetVertexFaces(topologyVertexIndex);
    }
}

namespace Rhino.Geometry
{
    public partial class MeshNgon
    {
        internal readonly List<int> m_vertices;
        internal readonly List<int> m_faces;
        internal MeshNgon(IEnumerable<int> vertices, IEnumerable<int> faces) { m_vertices = vertices.ToList(); m_faces = faces.ToList(); }
        internal MeshNgon(IEnumerable<uint> vertices, IEnumerable<uint> faces) : this(vertices.Select(v => (int)v), faces.Select(f => (int)f)) { }
        public static MeshNgon Create(IList<int> meshVertexIndexList, IList<int> meshFaceIndexList) => new MeshNgon(meshVertexIndexList, meshFaceIndexList);
        public int BoundaryVertexCount => m_vertices.Count;
        public int FaceCount => m_faces.Count;
        public uint[] BoundaryVertexIndexList() => m_vertices.Select(v => (uint)v).ToArray();
        public uint[] FaceIndexList() => m_faces.Select(f => (uint)f).ToArray();
    }
}
