// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a boundary representation kept as
// faces, each a surface with its boundary loops as 3-D curves; vertices, edges, loops and trims are
// derived from those loops. Planar trimmed faces and untrimmed surfaces are exact.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public enum BrepLoopType { Unknown = 0, Outer = 1, Inner = 2, Slit = 3, CurveOnSurface = 4, PointOnSurface = 5 }
    public enum BrepTrimType { Unknown = 0, Boundary = 1, Mated = 2, Seam = 3, Singular = 4, CurveOnSurface = 5, PointOnSurface = 6, Slit = 7 }

    public partial class Brep : GeometryBase
    {
        internal readonly List<BrepFace> m_faces = new List<BrepFace>();

        public Brep() { }

        public override ObjectType ObjectType => ObjectType.Brep;
        public override bool IsValid => m_faces.Count > 0 && m_faces.All(f => f.IsValid);

        public BrepFaceList Faces => new BrepFaceList(this);
        public BrepSurfaceList Surfaces => new BrepSurfaceList(this);
        public BrepEdgeList Edges => new BrepEdgeList(this, BuildEdges());
        public BrepVertexList Vertices => new BrepVertexList(BuildVertices());
        public BrepLoopList Loops => new BrepLoopList(m_faces.SelectMany(f => f.Loops).ToList());
        public BrepTrimList Trims => new BrepTrimList(m_faces.SelectMany(f => f.Loops).SelectMany(l => l.Trims).ToList());
        public BrepCurveList Curves3D => new BrepCurveList(BuildEdges().Select(e => (Curve)e.EdgeCurve).ToList());

        /// <summary>Adds a face over the whole surface; its loop is the surface's boundary.</summary>
        internal BrepFace AddSurfaceFace(Surface surface)
        {
            BrepFace f = new BrepFace(this, (Surface)surface.Duplicate(), null);
            m_faces.Add(f);
            return f;
        }

        internal BrepFace AddTrimmedFace(Surface surface, IEnumerable<Curve> loops)
        {
            BrepFace f = new BrepFace(this, (Surface)surface.Duplicate(), loops.Select(c => c.DuplicateCurve()).ToList());
            m_faces.Add(f);
            return f;
        }

        public void Append(Brep other)
        {
            if (other == null) return;
            foreach (BrepFace f in other.m_faces) m_faces.Add(f.CopyTo(this));
        }

        public override bool Transform(Transform xform)
        {
            foreach (BrepFace f in m_faces) f.TransformFace(xform);
            return true;
        }

        public override GeometryBase Duplicate() => DuplicateBrep();

        public Brep DuplicateBrep()
        {
            Brep b = new Brep();
            b.Append(this);
            b.CopyUserStringsFrom(this);
            return b;
        }

        protected override IEnumerable<Point3d> BoxPoints() =>
            m_faces.SelectMany(f => f.BoundaryCurves().SelectMany(c => c.Samples()).Concat(f.IsTrimmedPlanar ? Enumerable.Empty<Point3d>() : f.SamplePoints()));

        public void Flip() { foreach (BrepFace f in m_faces) f.OrientationIsReversed = !f.OrientationIsReversed; }

        // ---------- topology from loops ----------

        internal List<BrepEdge> BuildEdges()
        {
            List<BrepEdge> edges = new List<BrepEdge>();
            foreach (BrepFace f in m_faces)
                foreach (BrepLoop l in f.Loops)
                    foreach (BrepTrim t in l.Trims)
                    {
                        Curve seg = t.TrimCurve3d;
                        BrepEdge e = edges.FirstOrDefault(x => x.Matches(seg));
                        if (e == null) { e = new BrepEdge(this, edges.Count, seg); edges.Add(e); }
                        e.m_trims.Add(t);
                        t.m_edge = e;
                    }
            List<BrepVertex> verts = BuildVertices();
            foreach (BrepEdge e in edges)
            {
                e.m_start = verts.First(v => v.Location.DistanceTo(e.PointAtStart) <= RhinoMath.SqrtEpsilon);
                e.m_end = verts.First(v => v.Location.DistanceTo(e.PointAtEnd) <= RhinoMath.SqrtEpsilon);
            }
            return edges;
        }

        internal List<BrepVertex> BuildVertices()
        {
            List<BrepVertex> verts = new List<BrepVertex>();
            foreach (BrepFace f in m_faces)
                foreach (Curve seg in f.BoundarySegments())
                    foreach (Point3d p in new[] { seg.PointAtStart, seg.PointAtEnd })
                        if (!verts.Any(v => v.Location.DistanceTo(p) <= RhinoMath.SqrtEpsilon)) verts.Add(new BrepVertex(verts.Count, p));
            return verts;
        }

        public bool IsSolid => m_faces.Count > 0 && BuildEdges().All(e => e.m_trims.Count == 2);
        public bool IsManifold => BuildEdges().All(e => e.m_trims.Count <= 2);
        public bool IsSurface => m_faces.Count == 1;

        public Curve[] DuplicateEdgeCurves() => DuplicateEdgeCurves(false);
        public Curve[] DuplicateEdgeCurves(bool nakedOnly) =>
            BuildEdges().Where(e => !nakedOnly || e.m_trims.Count == 1).Select(e => e.EdgeCurve.DuplicateCurve()).ToArray();
        public Curve[] DuplicateNakedEdgeCurves(bool outer, bool inner) =>
            BuildEdges().Where(e => e.m_trims.Count == 1 && ((outer && e.m_trims[0].Loop.LoopType == BrepLoopType.Outer) || (inner && e.m_trims[0].Loop.LoopType == BrepLoopType.Inner)))
                .Select(e => e.EdgeCurve.DuplicateCurve()).ToArray();
        public Point3d[] DuplicateVertices() => BuildVertices().Select(v => v.Location).ToArray();

        // ---------- measures ----------

        public double GetArea() => m_faces.Sum(f => f.FaceArea());
        public double GetArea(double relativeTolerance, double absoluteTolerance) => GetArea();

        /// <summary>Volume of a closed brep from its triangulated faces.</summary>
        public double GetVolume()
        {
            if (!IsSolid) return 0;
            Mesh m = ToMesh();
            double v = 0;
            foreach (MeshFace f in m.m_faces)
            {
                int[] idx = f.Indices();
                for (int k = 1; k + 1 < idx.Length; k++)
                    v += new Vector3d(m.m_vertices[idx[0]]) * Vector3d.CrossProduct(new Vector3d(m.m_vertices[idx[k]]), new Vector3d(m.m_vertices[idx[k + 1]]));
            }
            return Math.Abs(v) / 6.0;
        }
        public double GetVolume(double relativeTolerance, double absoluteTolerance) => GetVolume();

        /// <summary>All faces triangulated into one mesh, normals following the faces' orientation.</summary>
        internal Mesh ToMesh()
        {
            Mesh all = new Mesh();
            foreach (BrepFace f in m_faces) all.Append(f.ToMesh());
            all.Vertices.CombineIdentical(true, true);
            return all;
        }

        public Point3d ClosestPoint(Point3d testPoint)
        {
            Point3d best = Point3d.Unset;
            double d = double.MaxValue;
            foreach (BrepFace f in m_faces)
            {
                Point3d p = f.ClosestFacePoint(testPoint);
                double dp = p.DistanceTo(testPoint);
                if (dp < d) { d = dp; best = p; }
            }
            return best;
        }

        public bool ClosestPoint(Point3d testPoint, out Point3d closestPoint, out ComponentIndex ci, out double s, out double t, double maximumDistance, out Vector3d normal)
        {
            closestPoint = Point3d.Unset; ci = new ComponentIndex(ComponentIndexType.BrepFace, -1); s = t = 0; normal = Vector3d.Zero;
            double d = double.MaxValue;
            for (int i = 0; i < m_faces.Count; i++)
            {
                Point3d p = m_faces[i].ClosestFacePoint(testPoint);
                double dp = p.DistanceTo(testPoint);
                if (dp < d)
                {
                    d = dp; closestPoint = p; ci = new ComponentIndex(ComponentIndexType.BrepFace, i);
                    m_faces[i].ClosestPoint(p, out s, out t);
                    normal = m_faces[i].NormalAt(s, t);
                }
            }
            return ci.Index >= 0 && (maximumDistance <= 0 || d <= maximumDistance);
        }

        public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
        {
            if (!IsSolid) return false;
            return ToMesh().IsPointInside(point, tolerance, strictlyIn);
        }

        // ---------- creation ----------

        /// <summary>A closed brep of six planar faces, normals out.</summary>
        public static Brep CreateFromBox(Box box)
        {
            Point3d[] c = box.GetCorners();
            if (box.Volume <= 0) return null;
            Brep b = new Brep();
            int[][] quads = { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } };
            bool flip = Vector3d.CrossProduct(c[1] - c[0], c[3] - c[0]) * (c[4] - c[0]) < 0;
            foreach (int[] q in quads)
            {
                int[] k = flip ? q.Reverse().ToArray() : q;
                b.AddPlanarPolygon(new[] { c[k[0]], c[k[1]], c[k[2]], c[k[3]] });
            }
            return b;
        }

        public static Brep CreateFromBox(BoundingBox box) => CreateFromBox(new Box(box));
        public static Brep CreateFromBox(IEnumerable<Point3d> corners) => CreateFromBox(new Box(Plane.WorldXY, corners));

        internal void AddPlanarPolygon(IList<Point3d> corners)
        {
            Polyline pl = new Polyline(corners) { corners[0] };
            Plane p = new Plane(corners[0], corners[1] - corners[0], corners[corners.Count - 1] - corners[0]);
            PlaneSurface srf = PlaneSurface.CreateThroughBox(p, new BoundingBox(corners));
            AddTrimmedFace(srf, new Curve[] { new PolylineCurve(pl) });
        }

        public static Brep CreateFromSurface(Surface surface)
        {
            if (surface == null) return null;
            Brep b = new Brep();
            b.AddSurfaceFace(surface);
            return b;
        }

        public static Brep CreateFromCornerPoints(Point3d corner1, Point3d corner2, Point3d corner3, double tolerance)
        {
            Brep b = new Brep();
            b.AddPlanarPolygon(new[] { corner1, corner2, corner3 });
            return b;
        }

        public static Brep CreateFromCornerPoints(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4, double tolerance)
        {
            Polyline pl = new Polyline { corner1, corner2, corner3, corner4, corner1 };
            if (new PolylineCurve(pl).IsPlanar(Math.Max(tolerance, 1e-9)))
            {
                Brep pb = new Brep();
                pb.AddPlanarPolygon(new[] { corner1, corner2, corner3, corner4 });
                return pb;
            }
            return CreateFromSurface(NurbsSurface.CreateFromCorners(corner1, corner2, corner3, corner4));
        }

        public static Brep[] CreatePlanarBreps(Curve inputLoop) => CreatePlanarBreps(new[] { inputLoop }, RhinoMath.SqrtEpsilon);
        public static Brep[] CreatePlanarBreps(Curve inputLoop, double tolerance) => CreatePlanarBreps(new[] { inputLoop }, tolerance);
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops) => CreatePlanarBreps(inputLoops, RhinoMath.SqrtEpsilon);

        /// <summary>Planar faces bounded by closed planar curves; a curve inside another becomes its hole.</summary>
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
        {
            List<Curve> loops = inputLoops.Where(c => c != null && c.IsClosed && c.IsPlanar(Math.Max(tolerance, 1e-9))).ToList();
            if (loops.Count == 0) return null;
            List<Brep> result = new List<Brep>();
            List<Curve> outers = loops.Where(c => !loops.Any(o => o != c && CurveInside(c, o))).ToList();
            foreach (Curve outer in outers)
            {
                outer.TryGetPlane(out Plane plane);
                List<Curve> holes = loops.Where(c => c != outer && CurveInside(c, outer) && !loops.Any(m => m != c && m != outer && CurveInside(c, m) && CurveInside(m, outer))).ToList();
                Curve o = outer.DuplicateCurve();
                if (o.ClosedCurveOrientation(plane) == CurveOrientation.Clockwise) o.Reverse();
                List<Curve> faceLoops = new List<Curve> { o };
                foreach (Curve h in holes)
                {
                    Curve hc = h.DuplicateCurve();
                    if (hc.ClosedCurveOrientation(plane) == CurveOrientation.CounterClockwise) hc.Reverse();
                    faceLoops.Add(hc);
                }
                PlaneSurface srf = PlaneSurface.CreateThroughBox(plane, o.GetBoundingBox(true));
                Brep b = new Brep();
                b.AddTrimmedFace(srf, faceLoops);
                result.Add(b);
            }
            return result.ToArray();
        }

        private static bool CurveInside(Curve inner, Curve outer)
        {
            if (!outer.TryGetPlane(out Plane plane) || !inner.IsInPlane(plane, 1e-6)) return false;
            return outer.Contains(inner.PointAtStart, plane, 1e-9) == PointContainment.Inside &&
                   outer.GetBoundingBox(true).Contains(inner.GetBoundingBox(true));
        }

        /// <summary>Groups breps that share an edge into one brep each.</summary>
        public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
        {
            List<Brep> pool = brepsToJoin.Where(b => b != null).Select(b => b.DuplicateBrep()).ToList();
            List<Brep> result = new List<Brep>();
            while (pool.Count > 0)
            {
                Brep acc = pool[0];
                pool.RemoveAt(0);
                bool grew = true;
                while (grew)
                {
                    grew = false;
                    List<BrepEdge> edges = acc.BuildEdges();
                    for (int i = 0; i < pool.Count; i++)
                    {
                        if (!pool[i].BuildEdges().Any(e => edges.Any(x => x.Matches(e.EdgeCurve, tolerance)))) continue;
                        acc.Append(pool[i]);
                        pool.RemoveAt(i);
                        grew = true;
                        break;
                    }
                }
                result.Add(acc);
            }
            return result.ToArray();
        }

        public static Brep MergeBreps(IEnumerable<Brep> brepsToMerge, double tolerance)
        {
            Brep b = new Brep();
            foreach (Brep x in brepsToMerge) b.Append(x);
            return b;
        }
    }

    public partial class MeshingParameters
    {
        public static MeshingParameters Default => new MeshingParameters();
        public static MeshingParameters FastRenderMesh => new MeshingParameters();
        public static MeshingParameters QualityRenderMesh => new MeshingParameters();
        public static MeshingParameters Coarse => new MeshingParameters();
        public static MeshingParameters Smooth => new MeshingParameters();
        public double MinimumEdgeLength { get; set; }
        public double MaximumEdgeLength { get; set; }
        public bool SimplePlanes { get; set; }
    }

    public partial struct ComponentIndex
    {
        public ComponentIndex(ComponentIndexType type, int index) { ComponentIndexType = type; Index = index; }
        public ComponentIndexType ComponentIndexType { get; }
        public int Index { get; }
    }

    public enum ComponentIndexType { InvalidType = 0, BrepVertex = 1, BrepEdge = 2, BrepFace = 3, BrepTrim = 4, BrepLoop = 5, MeshVertex = 11, MeshFace = 15 }

    /// <summary>A face: a surface, trimmed by its loops when it has them (outer loop first).</summary>
    public partial class BrepFace : Surface
    {
        private readonly Brep m_brep;
        private readonly Surface m_surface;
        private readonly List<Curve> m_loops;
        private List<BrepLoop> m_loopCache;

        internal BrepFace(Brep brep, Surface surface, List<Curve> loops) { m_brep = brep; m_surface = surface; m_loops = loops; }

        internal BrepFace CopyTo(Brep target) =>
            new BrepFace(target, (Surface)m_surface.Duplicate(), m_loops?.Select(c => c.DuplicateCurve()).ToList()) { OrientationIsReversed = OrientationIsReversed };

        public Brep Brep => m_brep;
        public int FaceIndex => m_brep.m_faces.IndexOf(this);
        public int SurfaceIndex => FaceIndex;
        public bool OrientationIsReversed { get; set; }
        public Surface UnderlyingSurface() => m_surface;
        public bool IsSurface => m_loops == null;
        internal bool IsTrimmedPlanar => m_loops != null && m_surface is PlaneSurface;

        public override Interval Domain(int direction) => m_surface.Domain(direction);
        public override bool SetDomain(int direction, Interval domain) => m_surface.SetDomain(direction, domain);
        public override Point3d PointAt(double u, double v) => m_surface.PointAt(u, v);
        public override Vector3d NormalAt(double u, double v) { Vector3d n = m_surface.NormalAt(u, v); return OrientationIsReversed ? -n : n; }
        internal override int SampleCount(int direction) => m_surface.SampleCount(direction);
        public override bool Transform(Transform xform) => m_brep.Transform(xform);
        internal void TransformFace(Transform xform)
        {
            m_surface.Transform(xform);
            if (m_loops != null) foreach (Curve c in m_loops) c.Transform(xform);
            m_loopCache = null;
        }
        public override GeometryBase Duplicate() => DuplicateFace(false);
        public Brep DuplicateFace(bool duplicateMeshes) { Brep b = new Brep(); b.m_faces.Add(CopyTo(b)); return b; }
        public Surface DuplicateSurface() => (Surface)m_surface.Duplicate();
        public override Surface Transpose(bool inPlace) => m_surface.Transpose(false);
        public override NurbsSurface ToNurbsSurface() => m_surface.ToNurbsSurface();
        public override Brep ToBrep() => DuplicateFace(false);

        internal IEnumerable<Point3d> SamplePoints()
        {
            Interval du = Domain(0), dv = Domain(1);
            int nu = SampleCount(0), nv = SampleCount(1);
            for (int i = 0; i <= nu; i++)
                for (int j = 0; j <= nv; j++)
                    yield return PointAt(du.ParameterAt((double)i / nu), dv.ParameterAt((double)j / nv));
        }

        /// <summary>The face's loops as closed 3-D curves; an untrimmed face uses its surface boundary.</summary>
        internal List<Curve> BoundaryCurves()
        {
            if (m_loops != null) return m_loops;
            Interval du = Domain(0), dv = Domain(1);
            List<Curve> sides = new List<Curve>
            {
                m_surface.IsoCurve(0, dv.T0), m_surface.IsoCurve(1, du.T1),
                Reversed(m_surface.IsoCurve(0, dv.T1)), Reversed(m_surface.IsoCurve(1, du.T0)),
            };
            sides.RemoveAll(c => c == null || c.GetLength() <= RhinoMath.ZeroTolerance);
            Curve[] joined = Curve.JoinCurves(sides, RhinoMath.SqrtEpsilon, true);
            return joined.ToList();
        }

        private static Curve Reversed(Curve c) { c?.Reverse(); return c; }

        internal IEnumerable<Curve> BoundarySegments() => BoundaryCurves().SelectMany(c => c.DuplicateSegments());

        public IEnumerable<BrepLoop> Loops
        {
            get
            {
                if (m_loopCache == null)
                {
                    List<Curve> curves = BoundaryCurves();
                    m_loopCache = curves.Select((c, i) => new BrepLoop(this, i, i == 0 ? BrepLoopType.Outer : BrepLoopType.Inner, c)).ToList();
                }
                return m_loopCache;
            }
        }

        public BrepLoop OuterLoop => Loops.First();
        public int[] AdjacentEdges() => m_brep.BuildEdges().Where(e => e.m_trims.Any(t => t.Loop.Face == this)).Select(e => e.EdgeIndex).ToArray();

        internal double FaceArea()
        {
            if (IsTrimmedPlanar)
            {
                Plane pl = ((PlaneSurface)m_surface).Plane;
                double a = 0;
                for (int i = 0; i < m_loops.Count; i++)
                {
                    double la = Math.Abs(PolygonArea(m_loops[i].Samples(), pl));
                    a += i == 0 ? la : -la;
                }
                return a;
            }
            if (m_loops != null) return ToMesh().m_faces.Sum(f => ToMesh().FaceArea(f));
            return m_surface.GetArea();
        }

        internal static double PolygonArea(List<Point3d> pts, Plane plane)
        {
            double a = 0;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                plane.ClosestParameter(pts[i], out double x0, out double y0);
                plane.ClosestParameter(pts[i + 1], out double x1, out double y1);
                a += x0 * y1 - x1 * y0;
            }
            return 0.5 * a;
        }

        internal Point3d ClosestFacePoint(Point3d p)
        {
            if (IsTrimmedPlanar)
            {
                Plane pl = ((PlaneSurface)m_surface).Plane;
                Point3d q = pl.ClosestPoint(p);
                bool inside = m_loops[0].Contains(q, pl, 1e-9) != PointContainment.Outside &&
                              m_loops.Skip(1).All(h => h.Contains(q, pl, 1e-9) != PointContainment.Inside);
                if (inside) return q;
                Point3d best = Point3d.Unset;
                foreach (Curve c in m_loops)
                {
                    c.ClosestPoint(p, out double t);
                    Point3d cp = c.PointAt(t);
                    if (!best.IsValid || cp.DistanceTo(p) < best.DistanceTo(p)) best = cp;
                }
                return best;
            }
            m_surface.ClosestPoint(p, out double u, out double v);
            return m_surface.PointAt(u, v);
        }

        /// <summary>The face triangulated (trimmed planar faces by ear clipping of the outer loop).</summary>
        internal Mesh ToMesh()
        {
            Mesh m;
            if (m_loops != null && m_surface is PlaneSurface)
            {
                m = Mesh.CreateFromClosedPolyline(new Polyline(m_loops[0].Samples())) ?? new Mesh();
                Vector3d want = ((PlaneSurface)m_surface).Plane.ZAxis;
                if (m.Faces.Count > 0 && m.FaceNormal(m.m_faces[0]) * want < 0) m.Flip(true, true, true);
            }
            else
            {
                Interval du = Domain(0), dv = Domain(1);
                m = Mesh.CreateFromPlane(Plane.WorldXY, new Interval(0, 1), new Interval(0, 1), SampleCount(0), SampleCount(1));
                for (int i = 0; i < m.m_vertices.Count; i++)
                {
                    Point3f uv = m.m_vertices[i];
                    m.m_vertices[i] = (Point3f)m_surface.PointAt(du.ParameterAt(uv.X), dv.ParameterAt(uv.Y));
                }
            }
            if (OrientationIsReversed) m.Flip(true, true, true);
            return m;
        }

        public Brep CreateExtrusion(Curve pathCurve, bool cap)
        {
            Vector3d dir = pathCurve.PointAtEnd - pathCurve.PointAtStart;
            Interval du = Domain(0), dv = Domain(1);
            double along = NormalAt(du.Mid, dv.Mid) * dir;
            Brep b = new Brep();
            Brep start = DuplicateFace(false);
            if (along > 0) start.Flip(); // faces out of the solid: the start face looks back along the path
            b.Append(start);
            foreach (Curve loop in BoundaryCurves())
            {
                Brep side = new Extrusion(loop, dir).ToBrep();
                if (m_surface.NormalAt(du.Mid, dv.Mid) * dir < 0) side.Flip(); // loops turn anticlockwise about the surface normal
                b.Append(side);
            }
            if (cap)
            {
                Brep top = DuplicateFace(false);
                if (along < 0) top.Flip();
                top.Translate(dir);
                b.Append(top);
            }
            return b;
        }
    }

    public partial class BrepLoop
    {
        private readonly Curve m_curve;
        private List<BrepTrim> m_trims;
        internal BrepLoop(BrepFace face, int index, BrepLoopType type, Curve curve) { Face = face; LoopIndexInFace = index; LoopType = type; m_curve = curve; }
        public BrepFace Face { get; }
        internal int LoopIndexInFace { get; }
        public int LoopIndex => Face.Brep.m_faces.TakeWhile(f => f != Face).Sum(f => f.Loops.Count()) + LoopIndexInFace;
        public BrepLoopType LoopType { get; }
        public Brep Brep => Face.Brep;
        public Curve To3dCurve() => m_curve.DuplicateCurve();
        public Curve To2dCurve() => m_curve.DuplicateCurve();
        internal List<BrepTrim> Trims
        {
            get
            {
                if (m_trims == null) m_trims = m_curve.DuplicateSegments().Select((s, i) => new BrepTrim(this, i, s)).ToList();
                return m_trims;
            }
        }
    }

    public partial class BrepTrim
    {
        internal BrepEdge m_edge;
        internal BrepTrim(BrepLoop loop, int index, Curve curve) { Loop = loop; IndexInLoop = index; TrimCurve3d = curve; }
        public BrepLoop Loop { get; }
        public BrepFace Face => Loop.Face;
        internal int IndexInLoop { get; }
        internal Curve TrimCurve3d { get; }
        public int TrimIndex => Loop.Brep.Trims.ToList().IndexOf(this);
        public int TrimCurveIndex => TrimIndex;
        public BrepEdge Edge { get { if (m_edge == null) Loop.Brep.BuildEdges(); return m_edge; } }
        public BrepTrimType TrimType => Edge.m_trims.Count > 1 ? BrepTrimType.Mated : BrepTrimType.Boundary;
        public bool IsReversed() => TrimCurve3d.PointAtStart.DistanceTo(Edge.PointAtStart) > RhinoMath.SqrtEpsilon;
    }

    public partial class BrepEdge : CurveProxyBase
    {
        internal readonly List<BrepTrim> m_trims = new List<BrepTrim>();
        internal BrepVertex m_start, m_end;
        internal BrepEdge(Brep brep, int index, Curve curve) : base(curve) { Brep = brep; EdgeIndex = index; }
        public Brep Brep { get; }
        public int EdgeIndex { get; }
        public int EdgeCurveIndex => EdgeIndex;
        public Curve EdgeCurve => Inner;
        public BrepVertex StartVertex => m_start;
        public BrepVertex EndVertex => m_end;
        public int[] TrimIndices() => m_trims.Select(t => t.TrimIndex).ToArray();
        public int[] AdjacentFaces() => m_trims.Select(t => t.Face.FaceIndex).ToArray();
        public int TrimCount => m_trims.Count;
        public EdgeAdjacency Valence => m_trims.Count == 1 ? EdgeAdjacency.Naked : m_trims.Count == 2 ? EdgeAdjacency.Interior : EdgeAdjacency.NonManifold;

        internal bool Matches(Curve other) => Matches(other, RhinoMath.SqrtEpsilon);
        internal bool Matches(Curve other, double tol)
        {
            tol = Math.Max(tol, RhinoMath.SqrtEpsilon);
            Point3d a = PointAtStart, b = PointAtEnd, c = other.PointAtStart, d = other.PointAtEnd;
            bool ends = (a.DistanceTo(c) <= tol && b.DistanceTo(d) <= tol) || (a.DistanceTo(d) <= tol && b.DistanceTo(c) <= tol);
            return ends && PointAt(Domain.Mid).DistanceTo(other.PointAt(other.Domain.Mid)) <= Math.Max(tol, 1e-6 * GetLength());
        }
    }

    public enum EdgeAdjacency { None = 0, Naked = 1, Interior = 2, NonManifold = 3 }

    public partial class BrepVertex : Point
    {
        internal BrepVertex(int index, Point3d location) : base(location) { VertexIndex = index; }
        public int VertexIndex { get; }
    }

    /// <summary>A curve that stands for another (edges stand for their curve).</summary>
    public abstract partial class CurveProxyBase : Curve
    {
        internal readonly Curve Inner;
        protected CurveProxyBase(Curve inner) { Inner = inner; }
        public override Interval Domain { get => Inner.Domain; set => Inner.Domain = value; }
        public override Point3d PointAt(double t) => Inner.PointAt(t);
        public override Vector3d TangentAt(double t) => Inner.TangentAt(t);
        public override bool Reverse() => false;
        protected override Curve SubCurve(double t0, double t1) => Inner.Trim(t0, t1);
        public override NurbsCurve ToNurbsCurve() => Inner.ToNurbsCurve();
        internal override List<double> SampleParameters() => Inner.SampleParameters();
        internal override bool IsPolylinear => Inner.IsPolylinear;
        public override bool TryGetPolyline(out Polyline polyline) => Inner.TryGetPolyline(out polyline);
        public override bool Transform(Transform xform) => false;
        public override GeometryBase Duplicate() => Inner.DuplicateCurve();
    }
}

namespace Rhino.Geometry.Collections
{
    public partial class BrepFaceList : IEnumerable<BrepFace>
    {
        private readonly Brep m_brep;
        internal BrepFaceList(Brep brep) { m_brep = brep; }
        public int Count => m_brep.m_faces.Count;
        public BrepFace this[int index] => m_brep.m_faces[index];
        public Brep ExtractFace(int faceIndex)
        {
            BrepFace f = m_brep.m_faces[faceIndex];
            m_brep.m_faces.RemoveAt(faceIndex);
            return f.DuplicateFace(false);
        }
        public BrepFace Add(int surfaceIndex) => m_brep.AddSurfaceFace(m_brep.SurfaceAt(surfaceIndex));
        public void RemoveAt(int index) => m_brep.m_faces.RemoveAt(index);
        public void Flip(bool onlyReversedFaces) { foreach (BrepFace f in m_brep.m_faces) if (!onlyReversedFaces || f.OrientationIsReversed) f.OrientationIsReversed = !f.OrientationIsReversed; }
        public IEnumerator<BrepFace> GetEnumerator() => m_brep.m_faces.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class BrepSurfaceList : IEnumerable<Surface>
    {
        private readonly Brep m_brep;
        internal BrepSurfaceList(Brep brep) { m_brep = brep; }
        public int Count => m_brep.m_faces.Count;
        public Surface this[int index] => m_brep.m_faces[index].UnderlyingSurface();
        public IEnumerator<Surface> GetEnumerator() => m_brep.m_faces.Select(f => f.UnderlyingSurface()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class BrepEdgeList : IEnumerable<BrepEdge>
    {
        private readonly List<BrepEdge> m_edges;
        internal BrepEdgeList(Brep brep, List<BrepEdge> edges) { m_edges = edges; }
        public int Count => m_edges.Count;
        public BrepEdge this[int index] => m_edges[index];
        public IEnumerator<BrepEdge> GetEnumerator() => m_edges.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class BrepVertexList : IEnumerable<BrepVertex>
    {
        private readonly List<BrepVertex> m_vertices;
        internal BrepVertexList(List<BrepVertex> vertices) { m_vertices = vertices; }
        public int Count => m_vertices.Count;
        public BrepVertex this[int index] => m_vertices[index];
        public IEnumerator<BrepVertex> GetEnumerator() => m_vertices.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class BrepLoopList : IEnumerable<BrepLoop>
    {
        private readonly List<BrepLoop> m_loops;
        internal BrepLoopList(List<BrepLoop> loops) { m_loops = loops; }
        public int Count => m_loops.Count;
        public BrepLoop this[int index] => m_loops[index];
        public IEnumerator<BrepLoop> GetEnumerator() => m_loops.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class BrepTrimList : IEnumerable<BrepTrim>
    {
        private readonly List<BrepTrim> m_trims;
        internal BrepTrimList(List<BrepTrim> trims) { m_trims = trims; }
        public int Count => m_trims.Count;
        public BrepTrim this[int index] => m_trims[index];
        public IEnumerator<BrepTrim> GetEnumerator() => m_trims.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class BrepCurveList : IEnumerable<Curve>
    {
        private readonly List<Curve> m_curves;
        internal BrepCurveList(List<Curve> curves) { m_curves = curves; }
        public int Count => m_curves.Count;
        public Curve this[int index] => m_curves[index];
        public IEnumerator<Curve> GetEnumerator() => m_curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
