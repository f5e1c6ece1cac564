// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: curve/curve intersections (on the
// curves' sample polylines, refined to the curves) and points projected along a direction onto meshes
// and breps (line/triangle hits on their meshes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public partial class IntersectionEvent
    {
        public bool IsPoint => true;
        public bool IsOverlap => false;
        public double ParameterA { get; internal set; }
        public double ParameterB { get; internal set; }
        public Point3d PointA { get; internal set; }
        public Point3d PointB { get; internal set; }
    }

    public partial class CurveIntersections : IEnumerable<IntersectionEvent>
    {
        private readonly List<IntersectionEvent> m_events;
        internal CurveIntersections(List<IntersectionEvent> events) { m_events = events; }
        public int Count => m_events.Count;
        public IntersectionEvent this[int index] => m_events[index];
        public IEnumerator<IntersectionEvent> GetEnumerator() => m_events.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static partial class Intersection
    {
        /// <summary>Points where the curves cross or come within the tolerance, ordered along the first curve.</summary>
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            double tol = Math.Max(tolerance, 1e-8);
            List<double> ta = curveA.SampleParameters(), tb = curveB.SampleParameters();
            List<Point3d> pa = ta.Select(curveA.PointAt).ToList(), pb = tb.Select(curveB.PointAt).ToList();
            List<IntersectionEvent> events = new List<IntersectionEvent>();
            for (int i = 0; i + 1 < pa.Count; i++)
                for (int j = 0; j + 1 < pb.Count; j++)
                {
                    if (!SegmentClosest(pa[i], pa[i + 1], pb[j], pb[j + 1], out double s, out double u)) continue;
                    Point3d a = pa[i] + (pa[i + 1] - pa[i]) * s, b = pb[j] + (pb[j + 1] - pb[j]) * u;
                    if (a.DistanceTo(b) > tol) continue;
                    curveA.ClosestPoint(a, out double t0);
                    curveB.ClosestPoint(b, out double t1);
                    if (events.Any(e => e.PointA.DistanceTo(curveA.PointAt(t0)) <= tol)) continue;
                    events.Add(new IntersectionEvent { ParameterA = t0, ParameterB = t1, PointA = curveA.PointAt(t0), PointB = curveB.PointAt(t1) });
                }
            return new CurveIntersections(events.OrderBy(e => e.ParameterA).ToList());
        }

        /// <summary>Every hit of the lines through the points along the direction on the breps; indices name the point of each hit.</summary>
        public static Point3d[] ProjectPointsToBrepsEx(IEnumerable<Brep> breps, IEnumerable<Point3d> points, Vector3d direction, double tolerance, out int[] indices) =>
            ProjectOnMeshes((breps ?? Enumerable.Empty<Brep>()).Where(b => b != null).Select(b => b.ToMesh()), points, direction, out indices);

        /// <summary>Every hit of the lines through the points along the direction on the meshes; indices name the point of each hit.</summary>
        public static Point3d[] ProjectPointsToMeshesEx(IEnumerable<Mesh> meshes, IEnumerable<Point3d> points, Vector3d direction, double tolerance, out int[] indices) =>
            ProjectOnMeshes((meshes ?? Enumerable.Empty<Mesh>()).Where(m => m != null), points, direction, out indices);

        private static Point3d[] ProjectOnMeshes(IEnumerable<Mesh> meshes, IEnumerable<Point3d> points, Vector3d direction, out int[] indices)
        {
            List<Mesh> ms = meshes.ToList();
            List<Point3d> hits = new List<Point3d>();
            List<int> idx = new List<int>();
            int k = 0;
            foreach (Point3d p in points)
            {
                foreach (Mesh m in ms)
                    foreach (MeshFace f in m.m_faces)
                    {
                        int[] c = f.Indices();
                        for (int n = 1; n + 1 < c.Length; n++)
                            if (LineHitsTriangle(p, direction, m.m_vertices[c[0]], m.m_vertices[c[n]], m.m_vertices[c[n + 1]], out Point3d hit))
                            {
                                hits.Add(hit);
                                idx.Add(k);
                            }
                    }
                k++;
            }
            indices = idx.ToArray();
            return hits.Count == 0 ? null : hits.ToArray();
        }

        private static bool LineHitsTriangle(Point3d o, Vector3d d, Point3d a, Point3d b, Point3d c, out Point3d hit)
        {
            hit = Point3d.Unset;
            Vector3d e1 = b - a, e2 = c - a, p = Vector3d.CrossProduct(d, e2);
            double det = e1 * p;
            if (Math.Abs(det) < 1e-14) return false;
            Vector3d s = o - a;
            double u = (s * p) / det;
            if (u < -1e-12 || u > 1 + 1e-12) return false;
            Vector3d q = Vector3d.CrossProduct(s, e1);
            double v = (d * q) / det;
            if (v < -1e-12 || u + v > 1 + 1e-12) return false;
            hit = o + d * ((e2 * q) / det);
            return true;
        }

        /// <summary>Parameters (0..1) of the closest points of two segments.</summary>
        private static bool SegmentClosest(Point3d p0, Point3d p1, Point3d q0, Point3d q1, out double s, out double t)
        {
            Vector3d d1 = p1 - p0, d2 = q1 - q0, r = p0 - q0;
            double a = d1 * d1, e = d2 * d2, f = d2 * r;
            s = t = 0;
            if (a <= 1e-20 || e <= 1e-20) return false;
            double c = d1 * r, b = d1 * d2, den = a * e - b * b;
            s = den > 1e-20 ? Clamp((b * f - c * e) / den) : 0;
            t = (b * s + f) / e;
            if (t < 0) { t = 0; s = Clamp(-c / a); }
            else if (t > 1) { t = 1; s = Clamp((b - c) / a); }
            return true;
        }

        private static double Clamp(double x) => x < 0 ? 0 : x > 1 ? 1 : x;
    }
}
