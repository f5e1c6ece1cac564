// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: intersections of lines, planes and
// curves. Curves are met on their polyline samples (exact for lines and polylines) and the points found
// are refined on the exact curve where it is not polylinear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    /// <summary>One point where two curves (or a curve and a plane) meet.</summary>
    public partial class IntersectionEvent
    {
        public Point3d PointA { get; internal set; }
        public Point3d PointB { get; internal set; }
        public double ParameterA { get; internal set; }
        public double ParameterB { get; internal set; }
    }

    /// <summary>The events of a curve intersection, ordered along the first curve.</summary>
    public partial class CurveIntersections : IEnumerable<IntersectionEvent>, IDisposable
    {
        private readonly List<IntersectionEvent> m_events;
        internal CurveIntersections(IEnumerable<IntersectionEvent> events) { m_events = events.OrderBy(e => e.ParameterA).ToList(); }

        public int Count => m_events.Count;
        public IntersectionEvent this[int index] => m_events[index];
        public IEnumerator<IntersectionEvent> GetEnumerator() => m_events.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public static partial class Intersection
    {
        /// <summary>Closest parameters of two infinite lines; false when they are parallel.</summary>
        public static bool LineLine(Line lineA, Line lineB, out double a, out double b)
        {
            a = b = 0;
            Vector3d u = lineA.Direction, v = lineB.Direction, w = lineA.From - lineB.From;
            double uu = u * u, uv = u * v, vv = v * v, uw = u * w, vw = v * w;
            double den = uu * vv - uv * uv;
            if (uu <= 0 || vv <= 0 || Math.Abs(den) <= 1e-12 * uu * vv) return false;
            a = (uv * vw - vv * uw) / den;
            b = (uu * vw - uv * uw) / den;
            return true;
        }

        /// <summary>Parameter on the infinite line where it crosses the plane; false when parallel.</summary>
        public static bool LinePlane(Line line, Plane plane, out double lineParameter)
        {
            lineParameter = 0;
            double d0 = plane.DistanceTo(line.From), d1 = plane.DistanceTo(line.To);
            if (Math.Abs(d0 - d1) <= 1e-12 * Math.Max(1, line.Length)) return false;
            lineParameter = d0 / (d0 - d1);
            return true;
        }

        /// <summary>Points where the curve crosses or touches the plane; null when there is none.</summary>
        public static CurveIntersections CurvePlane(Curve curve, Plane plane, double tolerance)
        {
            if (curve == null || !plane.IsValid) return null;
            double tol = tolerance > 0 ? tolerance : RhinoMath.ZeroTolerance;
            List<double> ts = curve.SampleParameters();
            double[] d = ts.Select(t => plane.DistanceTo(curve.PointAt(t))).ToArray();
            List<double> found = new List<double>();
            for (int i = 0; i < ts.Count; i++)
            {
                if (Math.Abs(d[i]) <= tol) { found.Add(ts[i]); continue; }
                if (i + 1 < ts.Count && Math.Abs(d[i + 1]) > tol && d[i] * d[i + 1] < 0)
                    found.Add(curve.IsPolylinear
                        ? ts[i] + (ts[i + 1] - ts[i]) * d[i] / (d[i] - d[i + 1])
                        : Bisect(t => plane.DistanceTo(curve.PointAt(t)), ts[i], ts[i + 1]));
            }
            List<IntersectionEvent> events = new List<IntersectionEvent>();
            foreach (double t in found)
            {
                Point3d p = curve.PointAt(t);
                if (events.Any(e => e.PointA.DistanceTo(p) <= tol)) continue;
                plane.ClosestParameter(p, out double s, out double u);
                events.Add(new IntersectionEvent { PointA = p, PointB = plane.ClosestPoint(p), ParameterA = t, ParameterB = s });
            }
            return events.Count == 0 ? null : new CurveIntersections(events);
        }

        /// <summary>
        /// Points where two curves come within the tolerance of each other (0.001 when the tolerance is
        /// not positive); an empty collection when they don't meet.
        /// </summary>
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            if (curveA == null || curveB == null) return null;
            double tol = tolerance > 0 ? tolerance : 0.001;
            List<double> ta = curveA.SampleParameters(), tb = curveB.SampleParameters();
            List<Point3d> pa = ta.Select(curveA.PointAt).ToList(), pb = tb.Select(curveB.PointAt).ToList();
            List<IntersectionEvent> events = new List<IntersectionEvent>();
            for (int i = 0; i + 1 < pa.Count; i++)
            {
                BoundingBox boxA = new BoundingBox(new[] { pa[i], pa[i + 1] });
                boxA.Inflate(tol);
                for (int j = 0; j + 1 < pb.Count; j++)
                {
                    if (!Overlaps(boxA, pb[j], pb[j + 1])) continue;
                    SegmentSegment(pa[i], pa[i + 1], pb[j], pb[j + 1], out double fa, out double fb);
                    double sa = ta[i] + fa * (ta[i + 1] - ta[i]), sb = tb[j] + fb * (tb[j + 1] - tb[j]);
                    if (!curveA.IsPolylinear || !curveB.IsPolylinear) Refine(curveA, curveB, ref sa, ref sb);
                    Point3d a = curveA.PointAt(sa), b = curveB.PointAt(sb);
                    if (a.DistanceTo(b) > tol) continue;
                    if (events.Any(e => e.PointA.DistanceTo(a) <= tol)) continue;
                    events.Add(new IntersectionEvent { PointA = a, PointB = b, ParameterA = sa, ParameterB = sb });
                }
            }
            return new CurveIntersections(events);
        }

        private static bool Overlaps(BoundingBox box, Point3d p, Point3d q)
        {
            BoundingBox s = new BoundingBox(new[] { p, q });
            return s.Min.X <= box.Max.X && s.Max.X >= box.Min.X && s.Min.Y <= box.Max.Y && s.Max.Y >= box.Min.Y
                && s.Min.Z <= box.Max.Z && s.Max.Z >= box.Min.Z;
        }

        /// <summary>Closest points of two segments, as fractions along each.</summary>
        internal static void SegmentSegment(Point3d p0, Point3d p1, Point3d q0, Point3d q1, out double s, out double t)
        {
            Vector3d d1 = p1 - p0, d2 = q1 - q0, r = p0 - q0;
            double a = d1 * d1, e = d2 * d2, f = d2 * r;
            s = t = 0;
            if (a <= 1e-24 && e <= 1e-24) return;
            if (a <= 1e-24) { t = Clamp(f / e); return; }
            double c = d1 * r;
            if (e <= 1e-24) { s = Clamp(-c / a); return; }
            double b = d1 * d2, den = a * e - b * b;
            s = den > 1e-24 * a * e ? Clamp((b * f - c * e) / den) : 0;
            t = (b * s + f) / e;
            if (t < 0) { t = 0; s = Clamp(-c / a); }
            else if (t > 1) { t = 1; s = Clamp((b - c) / a); }
        }

        private static double Clamp(double x) => x < 0 ? 0 : x > 1 ? 1 : x;

        /// <summary>Newton steps towards the closest points of the two exact curves.</summary>
        private static void Refine(Curve a, Curve b, ref double sa, ref double sb)
        {
            Interval da = a.Domain, db = b.Domain;
            for (int k = 0; k < 30; k++)
            {
                Vector3d r = a.PointAt(sa) - b.PointAt(sb);
                if (r.Length < 1e-12) return;
                Vector3d ua = a.DerivativeAt(sa), ub = b.DerivativeAt(sb);
                double m11 = ua * ua, m12 = -(ua * ub), m22 = ub * ub, r1 = -(ua * r), r2 = ub * r;
                double det = m11 * m22 - m12 * m12;
                if (Math.Abs(det) <= 1e-18) return;
                double x = (r1 * m22 - m12 * r2) / det, y = (m11 * r2 - m12 * r1) / det;
                sa = Math.Max(da.Min, Math.Min(da.Max, sa + x));
                sb = Math.Max(db.Min, Math.Min(db.Max, sb + y));
                if (Math.Abs(x) + Math.Abs(y) < 1e-14) return;
            }
        }

        private static double Bisect(Func<double, double> f, double a, double b)
        {
            double fa = f(a);
            for (int k = 0; k < 80; k++)
            {
                double m = 0.5 * (a + b), fm = f(m);
                if (fa * fm <= 0) b = m; else { a = m; fa = fm; }
            }
            return 0.5 * (a + b);
        }
    }
}
