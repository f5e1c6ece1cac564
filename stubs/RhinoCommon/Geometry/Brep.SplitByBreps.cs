// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a brep split by cutter breps, its
// coplanar neighbouring faces merged, and some of its faces copied out. Cutters act through their planar
// faces (a curved cutter face through the flat pieces of its mesh): a face is cut along a cutter's plane
// where the cut reaches into that cutter face. Planar faces are cut exactly; a curved face that is cut
// becomes the triangles of a 12 by 12 grid over its domain, cut. The pieces are the cut faces grouped by
// the edges they share (a cut along faces' edges that lie on a cutter parts the faces on either side).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public partial class Brep
    {
        /// <summary>A new brep of copies of the faces at those indices; null when there is none.</summary>
        public Brep DuplicateSubBrep(IEnumerable<int> faceIndices)
        {
            Brep b = new Brep();
            foreach (int i in faceIndices) b.m_faces.Add(m_faces[i].CopyTo(b));
            return b.m_faces.Count == 0 ? null : b;
        }

        /// <summary>The pieces of this brep cut by the cutters; empty when no cutter cuts it.</summary>
        public Brep[] Split(IEnumerable<Brep> cutters, double intersectionTolerance)
        {
            double tol = Math.Max(intersectionTolerance, 1e-9);
            List<SplitBlade> blades = cutters.Where(c => c != null).SelectMany(SplitBlade.FromBrep).ToList();
            List<SplitPart> parts = m_faces.Select(f => new SplitPart(f)).ToList();
            List<Line> cuts = new List<Line>();
            foreach (SplitBlade blade in blades)
            {
                // edges lying on the blade between parts on either side of it are cuts too
                List<(Line edge, int side)> touches = new List<(Line, int)>();
                parts = parts.SelectMany(p => p.Cut(blade, tol, cuts, touches)).ToList();
                cuts.AddRange(touches.Where(t => touches.Any(o => o.side != t.side && Overlap(o.edge, t.edge, tol) > tol)).Select(t => t.edge));
            }
            if (cuts.Count == 0) return new Brep[0];

            int[] group = Enumerable.Range(0, parts.Count).ToArray();
            int Find(int i) { while (group[i] != i) i = group[i] = group[group[i]]; return i; }
            List<List<Line>> edges = parts.Select(p => p.Edges()).ToList();
            List<BoundingBox> boxes = parts.Select(p => new BoundingBox(p.Edges().SelectMany(l => new[] { l.From, l.To }))).ToList();
            for (int i = 0; i < parts.Count; i++)
                for (int j = i + 1; j < parts.Count; j++)
                {
                    if (Find(i) == Find(j) || !Touch(boxes[i], boxes[j], tol)) continue;
                    if (edges[i].Any(a => edges[j].Any(b => SharedUncut(a, b, cuts, tol)))) group[Find(j)] = Find(i);
                }
            List<Brep> pieces = new List<Brep>();
            foreach (IGrouping<int, int> g in Enumerable.Range(0, parts.Count).GroupBy(Find))
            {
                Brep b = new Brep();
                foreach (int i in g) parts[i].AddTo(b);
                if (b.m_faces.Count > 0) pieces.Add(b);
            }
            return pieces.ToArray();
        }

        private static bool Touch(BoundingBox a, BoundingBox b, double tol) =>
            a.Min.X <= b.Max.X + tol && b.Min.X <= a.Max.X + tol && a.Min.Y <= b.Max.Y + tol && b.Min.Y <= a.Max.Y + tol &&
            a.Min.Z <= b.Max.Z + tol && b.Min.Z <= a.Max.Z + tol;

        /// <summary>The length along which the segments lie on one another (0 when they do not).</summary>
        private static double Overlap(Line a, Line b, double tol) => Overlap(a, b, tol, out Point3d _);

        private static double Overlap(Line a, Line b, double tol, out Point3d mid)
        {
            mid = Point3d.Unset;
            if (a.Length <= tol || b.Length <= tol) return 0;
            if (a.DistanceTo(b.From, false) > tol || a.DistanceTo(b.To, false) > tol) return 0;
            Vector3d d = a.Direction / a.Length;
            double s0 = (b.From - a.From) * d, s1 = (b.To - a.From) * d;
            double lo = Math.Max(0, Math.Min(s0, s1)), hi = Math.Min(a.Length, Math.Max(s0, s1));
            mid = a.From + d * (0.5 * (lo + hi));
            return Math.Max(0, hi - lo);
        }

        /// <summary>True when the segments overlap along a stretch that no cut runs along.</summary>
        private static bool SharedUncut(Line a, Line b, List<Line> cuts, double tol) =>
            Overlap(a, b, tol, out Point3d mid) > tol && !cuts.Any(c => c.DistanceTo(mid, true) <= tol && c.Direction.IsParallelTo(a.Direction, 1e-3) != 0);

        /// <summary>Merges neighbouring faces that lie in one plane, facing the same way; true when any were merged.</summary>
        public bool MergeCoplanarFaces(double tolerance)
        {
            double tol = Math.Max(tolerance, 1e-9);
            bool merged = false;
            bool again = true;
            while (again)
            {
                again = false;
                for (int i = 0; i < m_faces.Count && !again; i++)
                    for (int j = i + 1; j < m_faces.Count && !again; j++)
                    {
                        List<Point3d> loop = MergedLoop(m_faces[i], m_faces[j], tol);
                        if (loop == null) continue;
                        BrepFace keep = m_faces[i];
                        Surface carrier = PlaneSurface.CreateThroughBox(((PlaneSurface)keep.UnderlyingSurface()).Plane, new BoundingBox(loop));
                        BrepFace f = new BrepFace(this, carrier, new List<Curve> { new PolylineCurve(new Polyline(loop) { loop[0] }) }) { OrientationIsReversed = keep.OrientationIsReversed };
                        m_faces.RemoveAt(j);
                        m_faces[i] = f;
                        merged = again = true;
                    }
            }
            return merged;
        }

        /// <summary>The outline of two coplanar trimmed planar faces without holes that share an edge, or null.</summary>
        private static List<Point3d> MergedLoop(BrepFace a, BrepFace b, double tol)
        {
            if (!a.IsTrimmedPlanar || !b.IsTrimmedPlanar || a.BoundaryCurves().Count != 1 || b.BoundaryCurves().Count != 1) return null;
            Plane pa = ((PlaneSurface)a.UnderlyingSurface()).Plane, pb = ((PlaneSurface)b.UnderlyingSurface()).Plane;
            Vector3d na = a.OrientationIsReversed ? -pa.ZAxis : pa.ZAxis, nb = b.OrientationIsReversed ? -pb.ZAxis : pb.ZAxis;
            if (na * nb < 1 - 1e-6 || Math.Abs(pa.DistanceTo(pb.Origin)) > tol) return null;
            List<Point3d> la = SplitPart.Open(a.BoundaryCurves()[0].Samples()), lb = SplitPart.Open(b.BoundaryCurves()[0].Samples());
            if (SplitPart.Area(la, pa) * SplitPart.Area(lb, pa) < 0) lb.Reverse();
            la = SplitPart.WithPointsOf(la, lb, tol);
            lb = SplitPart.WithPointsOf(lb, la, tol);
            List<Line> all = SplitPart.Segments(la).Concat(SplitPart.Segments(lb)).ToList();
            List<Line> keep = all.Where(e => !all.Any(o => o.From.DistanceTo(e.To) <= tol && o.To.DistanceTo(e.From) <= tol)).ToList();
            if (keep.Count == all.Count || keep.Count < 3) return null;
            List<Point3d> loop = new List<Point3d> { keep[0].From };
            Line cur = keep[0];
            keep.RemoveAt(0);
            while (keep.Count > 0)
            {
                int k = keep.FindIndex(e => e.From.DistanceTo(cur.To) <= tol);
                if (k < 0) return null;
                loop.Add(keep[k].From);
                cur = keep[k];
                keep.RemoveAt(k);
            }
            if (cur.To.DistanceTo(loop[0]) > tol) return null;
            return SplitPart.WithoutStraightCorners(loop, tol);
        }
    }

    /// <summary>A flat piece of a cutter: its plane and the outline (with holes) the cut must run inside.</summary>
    internal partial class SplitBlade
    {
        internal Plane Plane;
        internal List<List<Point3d>> Loops;

        internal static IEnumerable<SplitBlade> FromBrep(Brep cutter)
        {
            foreach (BrepFace f in cutter.m_faces)
            {
                if (f.IsTrimmedPlanar)
                    yield return new SplitBlade { Plane = ((PlaneSurface)f.UnderlyingSurface()).Plane, Loops = f.BoundaryCurves().Select(c => SplitPart.Open(c.Samples())).ToList() };
                else if (f.UnderlyingSurface().TryGetPlane(out Plane plane, 1e-9))
                    yield return new SplitBlade { Plane = plane, Loops = f.BoundaryCurves().Select(c => SplitPart.Open(c.Samples())).ToList() };
                else
                {
                    Mesh m = f.ToMesh();
                    foreach (MeshFace mf in m.m_faces)
                    {
                        List<Point3d> pts = mf.Indices().Select(i => (Point3d)m.m_vertices[i]).ToList();
                        yield return new SplitBlade { Plane = SplitPart.PlaneOf(pts), Loops = new List<List<Point3d>> { pts } };
                    }
                }
            }
        }

        /// <summary>True when the point (on the plane) lies inside the outline, its edge included.</summary>
        internal bool Contains(Point3d p, double tol)
        {
            bool inOuter = SplitPart.Inside(Loops[0], p, Plane, tol, true);
            return inOuter && Loops.Skip(1).All(h => !SplitPart.Inside(h, p, Plane, tol, false));
        }
    }

    /// <summary>A face, or a planar polygon (outline first, then holes) cut from one, while a brep is split.</summary>
    internal partial class SplitPart
    {
        private readonly BrepFace m_face;             // the face untouched, or the face the polygon was cut from
        private readonly List<List<Point3d>> m_loops; // null while the face is untouched
        private readonly Surface m_carrier;
        private readonly bool m_reversed;

        internal SplitPart(BrepFace face) { m_face = face; }
        private SplitPart(BrepFace face, Surface carrier, bool reversed, List<List<Point3d>> loops) { m_face = face; m_carrier = carrier; m_reversed = reversed; m_loops = loops; }

        internal List<Line> Edges() =>
            m_loops != null ? m_loops.SelectMany(Segments).ToList() : m_face.BoundaryCurves().SelectMany(c => Segments(Open(c.Samples()))).ToList();

        internal void AddTo(Brep b)
        {
            if (m_loops == null) { b.m_faces.Add(m_face.CopyTo(b)); return; }
            b.m_faces.Add(new BrepFace(b, (Surface)m_carrier.Duplicate(), m_loops.Select(l => (Curve)new PolylineCurve(new Polyline(l) { l[0] })).ToList()) { OrientationIsReversed = m_reversed });
        }

        /// <summary>This part as planar polygons: itself when planar, else the flat pieces of its face's mesh.</summary>
        private List<SplitPart> Polygons()
        {
            if (m_loops != null) return new List<SplitPart> { this };
            if (m_face.IsTrimmedPlanar)
                return new List<SplitPart> { new SplitPart(m_face, m_face.UnderlyingSurface(), m_face.OrientationIsReversed, m_face.BoundaryCurves().Select(c => Open(c.Samples())).ToList()) };
            if (m_face.UnderlyingSurface().TryGetPlane(out Plane plane, 1e-9))
            {
                List<List<Point3d>> loops = m_face.BoundaryCurves().Select(c => Open(c.Samples())).ToList();
                return new List<SplitPart> { new SplitPart(m_face, PlaneSurface.CreateThroughBox(plane, new BoundingBox(loops[0])), m_face.OrientationIsReversed, loops) };
            }
            // a curved face: the triangles of a grid over its domain
            const int n = 12;
            Interval du = m_face.Domain(0), dv = m_face.Domain(1);
            Point3d At(int i, int j) => m_face.PointAt(du.ParameterAt((double)i / n), dv.ParameterAt((double)j / n));
            List<SplitPart> facets = new List<SplitPart>();
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    foreach (Point3d[] t in new[] { new[] { At(i, j), At(i + 1, j), At(i + 1, j + 1) }, new[] { At(i, j), At(i + 1, j + 1), At(i, j + 1) } })
                    {
                        List<Point3d> pts = m_face.OrientationIsReversed ? t.Reverse().ToList() : t.ToList();
                        if (Vector3d.CrossProduct(pts[1] - pts[0], pts[2] - pts[0]).Length <= RhinoMath.ZeroTolerance) continue;
                        facets.Add(new SplitPart(m_face, PlaneSurface.CreateThroughBox(PlaneOf(pts), new BoundingBox(pts)), false, new List<List<Point3d>> { pts }));
                    }
            return facets;
        }

        /// <summary>The parts this one becomes when the blade cuts it; the cuts made are added to the list.</summary>
        /// <summary>
        /// The parts this one becomes when the blade cuts it; the cuts made are added to the list, and the
        /// edges it has on the blade (with the side it lies on) to the touches.
        /// </summary>
        internal IEnumerable<SplitPart> Cut(SplitBlade blade, double tol, List<Line> cuts, List<(Line edge, int side)> touches)
        {
            List<SplitPart> polys = Polygons();
            List<SplitPart> result = new List<SplitPart>();
            int before = cuts.Count + touches.Count;
            foreach (SplitPart p in polys) result.AddRange(p.CutPolygon(blade, tol, cuts, touches));
            bool split = result.Count > polys.Count, facets = polys.Count > 1;
            // an untouched face stays itself unless it is cut, or a curved one has facets on the blade
            bool keep = m_loops == null && !split && !(facets && cuts.Count + touches.Count > before);
            return keep ? new List<SplitPart> { this } : result;
        }

        private List<SplitPart> CutPolygon(SplitBlade blade, double tol, List<Line> cuts, List<(Line edge, int side)> touches)
        {
            List<Point3d> outer = m_loops[0];
            List<double> d = outer.Select(p => blade.Plane.DistanceTo(p)).ToList();
            if (d.All(x => x >= -tol) || d.All(x => x <= tol))
            {
                int side = d.Any(x => x > tol) ? 1 : d.Any(x => x < -tol) ? -1 : 0;
                if (side != 0)
                    touches.AddRange(Segments(outer).Where(e => Math.Abs(blade.Plane.DistanceTo(e.From)) <= tol && Math.Abs(blade.Plane.DistanceTo(e.To)) <= tol && blade.Contains(e.PointAt(0.5), tol)).Select(e => (e, side)));
                return new List<SplitPart> { this };
            }
            List<Point3d> crossings = new List<Point3d>();
            List<Point3d> above = Clip(outer, blade.Plane, 1, crossings), below = Clip(outer, blade.Plane, -1, null);
            if (crossings.Count < 2) return new List<SplitPart> { this };
            Vector3d dir = crossings[1] - crossings[0];
            List<Point3d> along = crossings.OrderBy(c => (c - crossings[0]) * dir).ToList();
            Line cut = new Line(along[0], along[along.Count - 1]);
            if (cut.Length <= tol || !Enumerable.Range(0, 9).Any(k => blade.Contains(cut.PointAt(k / 8.0), tol))) return new List<SplitPart> { this };
            Plane own = PlaneOf(outer);
            if (Math.Abs(Area(above, own)) <= tol * tol || Math.Abs(Area(below, own)) <= tol * tol) return new List<SplitPart> { this };
            cuts.Add(cut);
            List<List<Point3d>> up = new List<List<Point3d>> { above }, down = new List<List<Point3d>> { below };
            foreach (List<Point3d> hole in m_loops.Skip(1))
            {
                if (hole.All(p => blade.Plane.DistanceTo(p) >= -tol)) up.Add(hole);
                else if (hole.All(p => blade.Plane.DistanceTo(p) <= tol)) down.Add(hole);
            }
            return new List<SplitPart> { new SplitPart(m_face, m_carrier, m_reversed, up), new SplitPart(m_face, m_carrier, m_reversed, down) };
        }

        /// <summary>The polygon's part on one side of the plane (side 1 above, -1 below); collects the crossing points.</summary>
        private static List<Point3d> Clip(List<Point3d> poly, Plane plane, int side, List<Point3d> crossings)
        {
            List<Point3d> r = new List<Point3d>();
            for (int i = 0; i < poly.Count; i++)
            {
                Point3d a = poly[i], b = poly[(i + 1) % poly.Count];
                double da = side * plane.DistanceTo(a), db = side * plane.DistanceTo(b);
                if (da >= 0) r.Add(a);
                if ((da > 0 && db < 0) || (da < 0 && db > 0))
                {
                    Point3d x = a + (b - a) * (da / (da - db));
                    r.Add(x);
                    crossings?.Add(x);
                }
                else if (da == 0) crossings?.Add(a);
            }
            return r;
        }

        internal static List<Point3d> Open(List<Point3d> pts)
        {
            List<Point3d> r = new List<Point3d>(pts);
            if (r.Count > 1 && r[0].DistanceTo(r[r.Count - 1]) <= RhinoMath.SqrtEpsilon) r.RemoveAt(r.Count - 1);
            return r;
        }

        internal static List<Line> Segments(List<Point3d> loop) =>
            Enumerable.Range(0, loop.Count).Select(i => new Line(loop[i], loop[(i + 1) % loop.Count])).ToList();

        /// <summary>The plane of a polygon, its normal by Newell's rule (following the polygon's turn).</summary>
        internal static Plane PlaneOf(List<Point3d> pts)
        {
            Vector3d n = Vector3d.Zero;
            for (int i = 0; i < pts.Count; i++)
            {
                Point3d a = pts[i], b = pts[(i + 1) % pts.Count];
                n += new Vector3d((a.Y - b.Y) * (a.Z + b.Z), (a.Z - b.Z) * (a.X + b.X), (a.X - b.X) * (a.Y + b.Y));
            }
            Point3d c = new Point3d(pts.Average(p => p.X), pts.Average(p => p.Y), pts.Average(p => p.Z));
            return new Plane(c, n);
        }

        internal static double Area(List<Point3d> pts, Plane plane) => BrepFace.PolygonArea(pts.Concat(new[] { pts[0] }).ToList(), plane);

        internal static bool Inside(List<Point3d> loop, Point3d p, Plane plane, double tol, bool edgeCounts)
        {
            if (Segments(loop).Any(s => s.DistanceTo(p, true) <= tol)) return edgeCounts;
            plane.ClosestParameter(p, out double px, out double py);
            bool inside = false;
            for (int i = 0, j = loop.Count - 1; i < loop.Count; j = i++)
            {
                plane.ClosestParameter(loop[i], out double xi, out double yi);
                plane.ClosestParameter(loop[j], out double xj, out double yj);
                if ((yi > py) != (yj > py) && px < (xj - xi) * (py - yi) / (yj - yi) + xi) inside = !inside;
            }
            return inside;
        }

        /// <summary>The loop with the other loop's corners that lie on its edges put in.</summary>
        internal static List<Point3d> WithPointsOf(List<Point3d> loop, List<Point3d> other, double tol)
        {
            List<Point3d> r = new List<Point3d>();
            for (int i = 0; i < loop.Count; i++)
            {
                Line s = new Line(loop[i], loop[(i + 1) % loop.Count]);
                r.Add(s.From);
                r.AddRange(other.Where(p => s.DistanceTo(p, true) <= tol && p.DistanceTo(s.From) > tol && p.DistanceTo(s.To) > tol)
                    .OrderBy(p => p.DistanceTo(s.From)));
            }
            return r;
        }

        internal static List<Point3d> WithoutStraightCorners(List<Point3d> loop, double tol)
        {
            List<Point3d> r = new List<Point3d>(loop);
            for (int i = 0; i < r.Count && r.Count > 3;)
            {
                Point3d prev = r[(i + r.Count - 1) % r.Count], next = r[(i + 1) % r.Count];
                if (new Line(prev, next).DistanceTo(r[i], true) <= tol) r.RemoveAt(i); else i++;
            }
            return r;
        }
    }
}
