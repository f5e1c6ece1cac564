// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: the curve base class. Every curve
// is evaluated exactly (PointAt); length, division, closest point, containment and offsets work on the
// curve's polyline samples, which are its exact vertices for lines and polylines.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public enum CurveEnd { None = 0, Start = 1, End = 2, Both = 3 }
    public enum CurveExtensionStyle { Line = 0, Arc = 1, Smooth = 2 }
    public enum CurveOffsetCornerStyle { None = 0, Sharp = 1, Round = 2, Smooth = 3, Chamfer = 4 }
    public enum CurveOrientation { Undefined = 0, Clockwise = -1, CounterClockwise = 1 }
    public enum CurveKnotStyle { Uniform = 0, Chord = 1, ChordSquareRoot = 2, UniformPeriodic = 3, ChordPeriodic = 4, ChordSquareRootPeriodic = 5 }
    public enum BlendContinuity { Position = 0, Tangency = 1, Curvature = 2 }

    public abstract partial class Curve : GeometryBase
    {
        public override ObjectType ObjectType => ObjectType.Curve;

        public abstract Interval Domain { get; set; }
        public abstract Point3d PointAt(double t);
        /// <summary>Reverses the direction; the domain [a, b] becomes [-b, -a].</summary>
        public abstract bool Reverse();

        /// <summary>The curve between two increasing parameters, of the same kind where the kind allows.</summary>
        protected abstract Curve SubCurve(double t0, double t1);

        public abstract NurbsCurve ToNurbsCurve();

        /// <summary>Sample parameters, ordered, from start to end; exact vertices for polylinear curves.</summary>
        internal abstract List<double> SampleParameters();

        /// <summary>True when the samples are the curve's exact vertices (lines and polylines).</summary>
        internal virtual bool IsPolylinear => false;

        public Curve DuplicateCurve() => (Curve)Duplicate();

        public Point3d PointAtStart => PointAt(Domain.T0);
        public Point3d PointAtEnd => PointAt(Domain.T1);
        public Vector3d TangentAtStart => TangentAt(Domain.T0);
        public Vector3d TangentAtEnd => TangentAt(Domain.T1);
        public virtual int Degree => 1;
        public virtual int SpanCount => Math.Max(1, SampleParameters().Count - 1);
        public virtual bool IsPeriodic => false;

        public override bool IsValid
        {
            get
            {
                Interval d = Domain;
                if (!d.IsValid || d.Length <= 0) return false;
                return GetLength() > RhinoMath.ZeroTolerance;
            }
        }

        public virtual bool IsClosed
        {
            get
            {
                List<Point3d> pts = Samples();
                return pts.Count > 2 && pts[0].DistanceTo(pts[pts.Count - 1]) <= RhinoMath.ZeroTolerance && GetLength() > 0;
            }
        }

        public bool IsClosable(double tolerance) => !IsClosed && PointAtStart.DistanceTo(PointAtEnd) <= tolerance && Samples().Count > 2;

        protected override IEnumerable<Point3d> BoxPoints() => Samples();

        internal List<Point3d> Samples() => SampleParameters().Select(PointAt).ToList();

        // ---------- evaluation ----------

        public virtual Vector3d TangentAt(double t)
        {
            Interval d = Domain;
            double h = Math.Max(Math.Abs(d.Length) * 1e-7, 1e-10);
            double a = Math.Max(d.Min, t - h), b = Math.Min(d.Max, t + h);
            Vector3d v = PointAt(b) - PointAt(a);
            if (!v.Unitize()) return Vector3d.Zero;
            return v;
        }

        public Vector3d DerivativeAt(double t)
        {
            Interval d = Domain;
            double h = Math.Max(Math.Abs(d.Length) * 1e-6, 1e-10);
            double a = Math.Max(d.Min, t - h), b = Math.Min(d.Max, t + h);
            return (PointAt(b) - PointAt(a)) / (b - a);
        }

        public virtual Vector3d CurvatureAt(double t)
        {
            Interval d = Domain;
            double h = Math.Max(Math.Abs(d.Length) * 1e-4, 1e-8);
            double a = Math.Max(d.Min, t - h), b = Math.Min(d.Max, t + h);
            Vector3d ta = TangentAt(a), tb = TangentAt(b);
            double s = PointAt(a).DistanceTo(PointAt(b));
            if (s <= 0) return Vector3d.Zero;
            Vector3d k = (tb - ta) / s;
            return k;
        }

        public bool FrameAt(double t, out Plane plane)
        {
            Vector3d x = TangentAt(t);
            Vector3d k = CurvatureAt(t);
            Vector3d y = k - (k * x) * x;
            if (!y.Unitize())
            {
                if (TryGetPlane(out Plane cp)) y = Vector3d.CrossProduct(cp.ZAxis, x);
                else y.PerpendicularTo(x);
            }
            plane = new Plane(PointAt(t), x, y);
            return x.Length > 0;
        }

        /// <summary>A plane at the point whose Z axis is the tangent.</summary>
        public bool PerpendicularFrameAt(double t, out Plane plane)
        {
            Vector3d z = TangentAt(t);
            if (z.IsZero) { plane = Plane.Unset; return false; }
            Vector3d x;
            if (TryGetPlane(out Plane cp) && !IsLinear())
                x = Vector3d.CrossProduct(cp.ZAxis, z);
            else
            {
                x = Vector3d.Zero;
                x.PerpendicularTo(z);
            }
            plane = new Plane(PointAt(t), x, Vector3d.CrossProduct(z, x));
            return true;
        }

        public Plane[] GetPerpendicularFrames(IEnumerable<double> parameters)
        {
            List<Plane> planes = new List<Plane>();
            foreach (double t in parameters)
                if (PerpendicularFrameAt(t, out Plane p)) planes.Add(p);
            return planes.ToArray();
        }

        // ---------- length ----------

        public double GetLength() => GetLength(Domain);
        public double GetLength(double fractionalTolerance) => GetLength();

        public double GetLength(Interval subdomain)
        {
            List<double> ts = SampleParameters();
            double a = subdomain.Min, b = subdomain.Max;
            double len = 0;
            Point3d prev = PointAt(a);
            foreach (double t in ts)
            {
                if (t <= a || t >= b) continue;
                Point3d p = PointAt(t);
                len += prev.DistanceTo(p);
                prev = p;
            }
            return len + prev.DistanceTo(PointAt(b));
        }

        /// <summary>Parameter at the given arc length from the start.</summary>
        public bool LengthParameter(double segmentLength, out double t) => LengthParameter(segmentLength, out t, 1e-8);

        public bool LengthParameter(double segmentLength, out double t, double fractionalTolerance)
        {
            List<double> ts = SampleParameters();
            t = Domain.T0;
            double total = GetLength();
            if (segmentLength < -RhinoMath.SqrtEpsilon * Math.Max(1, total) || segmentLength > total + RhinoMath.SqrtEpsilon * Math.Max(1, total)) return false;
            double walked = 0;
            for (int i = 1; i < ts.Count; i++)
            {
                Point3d a = PointAt(ts[i - 1]), b = PointAt(ts[i]);
                double l = a.DistanceTo(b);
                if (walked + l >= segmentLength && l > 0)
                {
                    double f = (segmentLength - walked) / l;
                    t = ts[i - 1] + Math.Max(0, Math.Min(1, f)) * (ts[i] - ts[i - 1]);
                    return true;
                }
                walked += l;
            }
            t = Domain.T1;
            return true;
        }

        public bool NormalizedLengthParameter(double s, out double t) => LengthParameter(s * GetLength(), out t);

        public double[] NormalizedLengthParameters(double[] s, double absoluteTolerance)
        {
            double total = GetLength();
            double[] r = new double[s.Length];
            for (int i = 0; i < s.Length; i++) LengthParameter(s[i] * total, out r[i]);
            return r;
        }

        public Point3d PointAtLength(double length) => LengthParameter(length, out double t) ? PointAt(t) : Point3d.Unset;
        public Point3d PointAtNormalizedLength(double length) => NormalizedLengthParameter(length, out double t) ? PointAt(t) : Point3d.Unset;

        // ---------- division ----------

        public double[] DivideByCount(int segmentCount, bool includeEnds)
        {
            if (segmentCount < 1) return null;
            double total = GetLength();
            if (total <= 0) return null;
            bool closed = IsClosed;
            List<double> r = new List<double>();
            for (int k = 0; k <= segmentCount; k++)
            {
                if (!includeEnds && (k == 0 || k == segmentCount)) continue;
                if (closed && k == segmentCount) continue;
                LengthParameter(total * k / segmentCount, out double t);
                if (k == 0) t = Domain.T0;
                if (k == segmentCount) t = Domain.T1;
                r.Add(t);
            }
            return r.ToArray();
        }

        public double[] DivideByCount(int segmentCount, bool includeEnds, out Point3d[] points)
        {
            double[] ts = DivideByCount(segmentCount, includeEnds);
            points = ts?.Select(PointAt).ToArray();
            return ts;
        }

        public double[] DivideByLength(double segmentLength, bool includeEnds)
        {
            if (segmentLength <= 0) return null;
            double total = GetLength();
            List<double> r = new List<double>();
            if (includeEnds) r.Add(Domain.T0);
            int n = (int)Math.Floor(total / segmentLength + 1e-9);
            for (int k = 1; k <= n; k++)
            {
                double s = k * segmentLength;
                if (s > total + 1e-9) break;
                if (Math.Abs(s - total) <= 1e-9 * Math.Max(1, total))
                {
                    if (includeEnds && !IsClosed) r.Add(Domain.T1);
                    break;
                }
                LengthParameter(s, out double t);
                r.Add(t);
            }
            return r.Count == 0 ? null : r.ToArray();
        }

        public double[] DivideByLength(double segmentLength, bool includeEnds, out Point3d[] points)
        {
            double[] ts = DivideByLength(segmentLength, includeEnds);
            points = ts?.Select(PointAt).ToArray();
            return ts;
        }

        public Point3d[] DivideEquidistant(double distance)
        {
            double[] ts = DivideByLength(distance, true);
            return ts?.Select(PointAt).ToArray();
        }

        // ---------- closest point ----------

        public bool ClosestPoint(Point3d testPoint, out double t) => ClosestPoint(testPoint, out t, 0.0);

        public bool ClosestPoint(Point3d testPoint, out double t, double maximumDistance)
        {
            List<double> ts = SampleParameters();
            t = Domain.T0;
            if (ts.Count == 0) return false;
            double best = double.MaxValue;
            int bestSeg = 0;
            for (int i = 0; i + 1 < ts.Count; i++)
            {
                Line l = new Line(PointAt(ts[i]), PointAt(ts[i + 1]));
                double f = l.Length > 0 ? Math.Max(0, Math.Min(1, l.ClosestParameter(testPoint))) : 0;
                double d = l.PointAt(f).DistanceToSquared(testPoint);
                if (d < best) { best = d; t = ts[i] + f * (ts[i + 1] - ts[i]); bestSeg = i; }
            }
            if (ts.Count == 1) { t = ts[0]; best = PointAt(t).DistanceToSquared(testPoint); }
            if (!IsPolylinear && ts.Count > 1)
            {
                // refine on the neighbouring samples by golden section
                double a = ts[Math.Max(0, bestSeg - 1)], b = ts[Math.Min(ts.Count - 1, bestSeg + 2)];
                double g = (Math.Sqrt(5) - 1) / 2;
                double c = b - g * (b - a), d = a + g * (b - a);
                for (int k = 0; k < 80; k++)
                {
                    if (PointAt(c).DistanceToSquared(testPoint) < PointAt(d).DistanceToSquared(testPoint)) { b = d; }
                    else { a = c; }
                    c = b - g * (b - a); d = a + g * (b - a);
                }
                double tr = 0.5 * (a + b);
                double dr = PointAt(tr).DistanceToSquared(testPoint);
                if (dr <= best) { t = tr; best = dr; }
            }
            if (maximumDistance > 0 && Math.Sqrt(best) > maximumDistance) return false;
            return true;
        }

        // ---------- shape queries ----------

        public bool IsLinear() => IsLinear(RhinoMath.ZeroTolerance);
        public bool IsLinear(double tolerance)
        {
            List<Point3d> pts = Samples();
            if (pts.Count < 2) return false;
            Line l = new Line(pts[0], pts[pts.Count - 1]);
            if (l.Length <= tolerance) return false;
            return pts.All(p => l.DistanceTo(p, true) <= Math.Max(tolerance, 1e-9));
        }

        public bool IsPolyline() => TryGetPolyline(out Polyline _);

        public virtual bool TryGetPolyline(out Polyline polyline)
        {
            polyline = null;
            return false;
        }

        public bool IsPlanar() => IsPlanar(RhinoMath.ZeroTolerance);
        public bool IsPlanar(double tolerance) => TryGetPlane(out Plane _, tolerance);
        public bool IsInPlane(Plane testPlane) => IsInPlane(testPlane, RhinoMath.ZeroTolerance);
        public bool IsInPlane(Plane testPlane, double tolerance) => Samples().All(p => Math.Abs(testPlane.DistanceTo(p)) <= Math.Max(tolerance, 1e-9));

        public bool TryGetPlane(out Plane plane) => TryGetPlane(out plane, RhinoMath.ZeroTolerance);

        public bool TryGetPlane(out Plane plane, double tolerance)
        {
            List<Point3d> pts = Samples();
            plane = Plane.Unset;
            if (pts.Count < 2) return false;
            if (IsLinear(Math.Max(tolerance, 1e-9)))
            {
                Vector3d x = pts[pts.Count - 1] - pts[0];
                Vector3d n = Vector3d.CrossProduct(x, Vector3d.ZAxis);
                if (n.IsTiny(1e-12)) n = Vector3d.CrossProduct(x, Vector3d.XAxis);
                n = Vector3d.CrossProduct(n, x);
                if (n.Z < 0) n = -n;
                plane = new Plane(pts[0], x, Vector3d.CrossProduct(n, x));
                return true;
            }
            if (Plane.FitPlaneToPoints(pts, out Plane fit) == PlaneFitResult.Failure) return false;
            double tol = Math.Max(tolerance, 1e-9 * Math.Max(1, GetBoundingBox(true).Diagonal.Length));
            if (pts.Any(p => Math.Abs(fit.DistanceTo(p)) > tol)) return false;
            plane = new Plane(pts[0], fit.ZAxis);
            return true;
        }

        public bool IsArc() => IsArc(RhinoMath.ZeroTolerance);
        public virtual bool IsArc(double tolerance) => TryGetArc(out Arc _, tolerance);
        public bool IsCircle() => IsCircle(RhinoMath.ZeroTolerance);
        public virtual bool IsCircle(double tolerance) => TryGetCircle(out Circle _, tolerance);
        public bool TryGetArc(out Arc arc) => TryGetArc(out arc, RhinoMath.ZeroTolerance);
        public bool TryGetCircle(out Circle circle) => TryGetCircle(out circle, RhinoMath.ZeroTolerance);

        public virtual bool TryGetArc(out Arc arc, double tolerance)
        {
            arc = Arc.Unset;
            if (IsPolylinear || IsLinear(tolerance)) return false;
            Arc a = new Arc(PointAtStart, PointAt(Domain.Mid), PointAtEnd);
            if (!a.IsValid) return false;
            double tol = Math.Max(tolerance, 1e-6 * a.Radius);
            if (Samples().Any(p => Math.Abs(p.DistanceTo(a.Center) - a.Radius) > tol || Math.Abs(a.Plane.DistanceTo(p)) > tol)) return false;
            arc = a;
            return true;
        }

        public virtual bool TryGetCircle(out Circle circle, double tolerance)
        {
            circle = Circle.Unset;
            if (!IsClosed || IsPolylinear) return false;
            Interval d = Domain;
            Circle c = new Circle(PointAt(d.T0), PointAt(d.ParameterAt(1.0 / 3)), PointAt(d.ParameterAt(2.0 / 3)));
            if (!c.IsValid) return false;
            double tol = Math.Max(tolerance, 1e-6 * c.Radius);
            if (Samples().Any(p => Math.Abs(p.DistanceTo(c.Center) - c.Radius) > tol || Math.Abs(c.Plane.DistanceTo(p)) > tol)) return false;
            circle = c;
            return true;
        }

        public CurveOrientation ClosedCurveOrientation() => ClosedCurveOrientation(Vector3d.ZAxis);
        public CurveOrientation ClosedCurveOrientation(Plane upPlane) => ClosedCurveOrientation(upPlane.ZAxis);

        public CurveOrientation ClosedCurveOrientation(Vector3d upDirection)
        {
            if (!IsClosed) return CurveOrientation.Undefined;
            List<Point3d> pts = Samples();
            Vector3d area = Vector3d.Zero;
            for (int i = 0; i + 1 < pts.Count; i++) area += Vector3d.CrossProduct(new Vector3d(pts[i]), new Vector3d(pts[i + 1]));
            double s = area * upDirection;
            if (Math.Abs(s) <= 1e-15) return CurveOrientation.Undefined;
            return s > 0 ? CurveOrientation.CounterClockwise : CurveOrientation.Clockwise;
        }

        public PointContainment Contains(Point3d testPoint) => Contains(testPoint, Plane.WorldXY, RhinoMath.SqrtEpsilon);
        public PointContainment Contains(Point3d testPoint, Plane plane) => Contains(testPoint, plane, RhinoMath.SqrtEpsilon);

        /// <summary>Where the point lies against the closed curve, both seen in the plane.</summary>
        public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
        {
            if (!IsClosed) return PointContainment.Unset;
            List<Point3d> pts = Samples();
            List<Point2d> poly = new List<Point2d>();
            foreach (Point3d p in pts) { plane.ClosestParameter(p, out double s, out double t); poly.Add(new Point2d(s, t)); }
            plane.ClosestParameter(testPoint, out double x, out double y);
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                Point2d a = poly[i], b = poly[j];
                Line seg = new Line(new Point3d(a.X, a.Y, 0), new Point3d(b.X, b.Y, 0));
                if (seg.DistanceTo(new Point3d(x, y, 0), true) <= Math.Max(tolerance, 1e-12)) return PointContainment.Coincident;
                if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X) inside = !inside;
            }
            return inside ? PointContainment.Inside : PointContainment.Outside;
        }

        // ---------- new curves from this one ----------

        public Curve Trim(double t0, double t1)
        {
            Interval d = Domain;
            if (t0 > t1 && IsClosed)
            {
                Curve a = t0 < d.T1 ? SubCurve(t0, d.T1) : null;
                Curve b = t1 > d.T0 ? SubCurve(d.T0, t1) : null;
                if (a == null) return b;
                if (b == null) return a;
                Curve[] joined = JoinCurves(new[] { a, b }, RhinoMath.SqrtEpsilon, true);
                return joined.Length == 1 ? joined[0] : null;
            }
            double lo = Math.Max(d.Min, Math.Min(t0, t1)), hi = Math.Min(d.Max, Math.Max(t0, t1));
            if (hi - lo <= RhinoMath.ZeroTolerance * Math.Max(1, Math.Abs(d.Length))) return null;
            return SubCurve(lo, hi);
        }

        public Curve Trim(Interval domain) => Trim(domain.T0, domain.T1);

        /// <summary>Removes the length from one end (or from both with CurveEnd.Both).</summary>
        public Curve Trim(CurveEnd side, double length)
        {
            double total = GetLength();
            double s0 = 0, s1 = total;
            if (side == CurveEnd.Start || side == CurveEnd.Both) s0 = length;
            if (side == CurveEnd.End || side == CurveEnd.Both) s1 = total - length;
            if (s0 >= s1) return null;
            LengthParameter(s0, out double t0);
            LengthParameter(s1, out double t1);
            return Trim(t0, t1);
        }

        public Curve[] Split(double t)
        {
            Interval d = Domain;
            if (t <= d.Min || t >= d.Max) return null;
            return new[] { SubCurve(d.T0, t), SubCurve(t, d.T1) };
        }

        public Curve[] Split(IEnumerable<double> t)
        {
            Interval d = Domain;
            List<double> ps = t.Where(x => x > d.Min && x < d.Max).Distinct().OrderBy(x => x).ToList();
            if (ps.Count == 0) return new[] { DuplicateCurve() };
            List<double> cuts = new List<double> { d.T0 };
            cuts.AddRange(ps);
            cuts.Add(d.T1);
            List<Curve> pieces = new List<Curve>();
            for (int i = 0; i + 1 < cuts.Count; i++) pieces.Add(SubCurve(cuts[i], cuts[i + 1]));
            return pieces.ToArray();
        }

        public NurbsCurve ToNurbsCurve(Interval subdomain)
        {
            Curve c = Trim(subdomain);
            return c?.ToNurbsCurve();
        }

        /// <summary>The curve's samples as a polyline curve.</summary>
        public PolylineCurve ToPolyline(double tolerance, double angleTolerance, double minimumLength, double maximumLength)
        {
            Polyline pl = new Polyline(Samples());
            if (maximumLength > 0)
            {
                Polyline dense = new Polyline { pl[0] };
                for (int i = 1; i < pl.Count; i++)
                {
                    double l = pl[i - 1].DistanceTo(pl[i]);
                    int n = Math.Max(1, (int)Math.Ceiling(l / maximumLength - 1e-9));
                    for (int k = 1; k <= n; k++) dense.Add(new Line(pl[i - 1], pl[i]).PointAt((double)k / n));
                }
                pl = dense;
            }
            if (minimumLength > 0 && pl.Count > 2) pl.DeleteShortSegments(minimumLength * 0.5);
            return new PolylineCurve(pl);
        }

        public PolylineCurve ToPolyline(int mainSegmentCount, int subSegmentCount, double maxAngleRadians, double maxChordLengthRatio,
            double maxAspectRatio, double tolerance, double minEdgeLength, double maxEdgeLength, bool keepStartPoint)
            => ToPolyline(tolerance, maxAngleRadians, minEdgeLength, maxEdgeLength);

        public virtual Curve[] DuplicateSegments() => new[] { DuplicateCurve() };

        public bool SetStartPoint(Point3d point) => SetEndPoints(point, true);
        public bool SetEndPoint(Point3d point) => SetEndPoints(point, false);
        protected virtual bool SetEndPoints(Point3d point, bool start) => false;

        public bool ChangeClosedCurveSeam(double t)
        {
            if (!IsClosed) return false;
            Curve c = Trim(t, t == Domain.T0 ? Domain.T1 : t);
            return c != null;
        }

        /// <summary>Extends the curve at one end (or both) by the length; null for closed curves.</summary>
        public virtual Curve Extend(CurveEnd side, double length, CurveExtensionStyle style)
        {
            if (IsClosed || length < 0) return null;
            if (length == 0) return DuplicateCurve();
            List<Curve> parts = new List<Curve>();
            if (side == CurveEnd.Start || side == CurveEnd.Both)
                parts.Add(new LineCurve(PointAtStart - TangentAtStart * length, PointAtStart));
            parts.Add(DuplicateCurve());
            if (side == CurveEnd.End || side == CurveEnd.Both)
                parts.Add(new LineCurve(PointAtEnd, PointAtEnd + TangentAtEnd * length));
            Curve[] joined = JoinCurves(parts, RhinoMath.SqrtEpsilon, true);
            return joined.Length == 1 ? joined[0] : null;
        }

        public Curve Extend(double t0, double t1)
        {
            Interval d = Domain;
            double before = t0 < d.T0 ? (d.T0 - t0) / Math.Max(d.Length, 1e-12) * GetLength() : 0;
            double after = t1 > d.T1 ? (t1 - d.T1) / Math.Max(d.Length, 1e-12) * GetLength() : 0;
            Curve c = this;
            if (before > 0) c = c.Extend(CurveEnd.Start, before, CurveExtensionStyle.Line);
            if (c != null && after > 0) c = c.Extend(CurveEnd.End, after, CurveExtensionStyle.Line);
            return c == this ? DuplicateCurve() : c;
        }

        public Curve Extend(Interval domain) => Extend(domain.T0, domain.T1);

        // ---------- offsets ----------

        /// <summary>Offsets in the plane; positive distances go to the right of the direction of travel.</summary>
        public virtual Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            Polyline pl = new Polyline(Samples());
            Polyline off = OffsetPolyline(pl, plane.ZAxis, distance, IsClosed);
            if (off == null) return null;
            return new Curve[] { new PolylineCurve(off) };
        }

        public Curve[] Offset(Point3d directionPoint, Vector3d normal, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            ClosestPoint(directionPoint, out double t);
            Vector3d side = Vector3d.CrossProduct(TangentAt(t), normal);
            if ((directionPoint - PointAt(t)) * side < 0) distance = -distance;
            return Offset(new Plane(PointAtStart, normal), distance, tolerance, cornerStyle);
        }

        /// <summary>Each segment moved by the distance to its right (tangent × normal); corners meet sharp.</summary>
        internal static Polyline OffsetPolyline(Polyline pl, Vector3d normal, double distance, bool closed)
        {
            List<Point3d> pts = new List<Point3d>(pl);
            if (closed && pts.Count > 1 && pts[0].DistanceTo(pts[pts.Count - 1]) <= RhinoMath.ZeroTolerance) pts.RemoveAt(pts.Count - 1);
            for (int i = pts.Count - 1; i > 0; i--) if (pts[i].DistanceTo(pts[i - 1]) <= RhinoMath.ZeroTolerance) pts.RemoveAt(i);
            int n = pts.Count;
            if (n < 2) return null;
            int segCount = closed ? n : n - 1;
            Line[] segs = new Line[segCount];
            for (int i = 0; i < segCount; i++)
            {
                Point3d a = pts[i], b = pts[(i + 1) % n];
                Vector3d dir = Vector3d.CrossProduct(b - a, normal);
                dir.Unitize();
                segs[i] = new Line(a + dir * distance, b + dir * distance);
            }
            Polyline r = new Polyline();
            for (int i = 0; i < n; i++)
            {
                if (!closed && i == 0) { r.Add(segs[0].From); continue; }
                if (!closed && i == n - 1) { r.Add(segs[segCount - 1].To); continue; }
                Line prev = segs[(i - 1 + segCount) % segCount], next = segs[i % segCount];
                r.Add(MeetLines(prev, next, normal));
            }
            if (closed) r.Add(r[0]);
            return r;
        }

        private static Point3d MeetLines(Line a, Line b, Vector3d normal)
        {
            Vector3d da = a.Direction, db = b.Direction;
            Vector3d c = Vector3d.CrossProduct(da, db);
            if (c.Length <= 1e-12 * da.Length * db.Length) return a.To;
            // solve a.From + s da = b.From + u db in the plane of the two directions
            Vector3d w = b.From - a.From;
            double s = (Vector3d.CrossProduct(w, db) * c) / (c * c);
            return a.From + s * da;
        }

        // ---------- statics ----------

        /// <summary>Joins curves end to end where their ends lie within the tolerance.</summary>
        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves) => JoinCurves(inputCurves, RhinoMath.SqrtEpsilon, false);
        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance) => JoinCurves(inputCurves, joinTolerance, false);

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance, bool preserveDirection)
        {
            if (inputCurves == null) return new Curve[0];
            double tol = joinTolerance > 0 ? joinTolerance : RhinoMath.SqrtEpsilon;
            List<Curve> pool = inputCurves.Where(c => c != null).Select(c => c.DuplicateCurve()).ToList();
            List<Curve> result = new List<Curve>();
            while (pool.Count > 0)
            {
                List<Curve> chain = new List<Curve> { pool[0] };
                pool.RemoveAt(0);
                bool grew = true;
                while (grew && !ChainClosed(chain, tol))
                {
                    grew = false;
                    Point3d start = chain[0].PointAtStart, end = chain[chain.Count - 1].PointAtEnd;
                    for (int i = 0; i < pool.Count; i++)
                    {
                        Curve c = pool[i];
                        if (c.PointAtStart.DistanceTo(end) <= tol) { chain.Add(c); }
                        else if (!preserveDirection && c.PointAtEnd.DistanceTo(end) <= tol) { c.Reverse(); chain.Add(c); }
                        else if (c.PointAtEnd.DistanceTo(start) <= tol) { chain.Insert(0, c); }
                        else if (!preserveDirection && c.PointAtStart.DistanceTo(start) <= tol) { c.Reverse(); chain.Insert(0, c); }
                        else continue;
                        pool.RemoveAt(i);
                        grew = true;
                        break;
                    }
                }
                result.Add(MergeChain(chain, tol));
            }
            return result.ToArray();
        }

        private static bool ChainClosed(List<Curve> chain, double tol) =>
            chain.Count > 1 && chain[0].PointAtStart.DistanceTo(chain[chain.Count - 1].PointAtEnd) <= tol;

        private static Curve MergeChain(List<Curve> chain, double tol)
        {
            if (chain.Count == 1) return chain[0];
            if (chain.All(c => c.TryGetPolyline(out Polyline _)))
            {
                Polyline pl = new Polyline();
                foreach (Curve c in chain)
                {
                    c.TryGetPolyline(out Polyline p);
                    for (int i = 0; i < p.Count; i++)
                        if (pl.Count == 0 || i > 0) pl.Add(p[i]);
                }
                if (pl[0].DistanceTo(pl[pl.Count - 1]) <= tol) pl[pl.Count - 1] = pl[0];
                return new PolylineCurve(pl);
            }
            PolyCurve poly = new PolyCurve();
            foreach (Curve c in chain) poly.Append(c);
            return poly;
        }

        public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree) =>
            CreateInterpolatedCurve(points, degree, CurveKnotStyle.Uniform);

        public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree, CurveKnotStyle knots) =>
            CreateInterpolatedCurve(points, degree, knots, Vector3d.Unset, Vector3d.Unset);

        /// <summary>A curve through the points: a polyline for degree 1, else a C1 cubic through every point.</summary>
        public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree, CurveKnotStyle knots, Vector3d startTangent, Vector3d endTangent)
        {
            List<Point3d> pts = points.ToList();
            if (pts.Count < 2) return null;
            if (degree <= 1 || pts.Count == 2) return new Polyline(pts).ToNurbsCurve();
            bool closed = pts[0].DistanceTo(pts[pts.Count - 1]) <= RhinoMath.ZeroTolerance;
            int n = pts.Count;
            Vector3d[] tangents = new Vector3d[n];
            for (int i = 0; i < n; i++)
            {
                Point3d prev = i > 0 ? pts[i - 1] : (closed ? pts[n - 2] : pts[0]);
                Point3d next = i < n - 1 ? pts[i + 1] : (closed ? pts[1] : pts[n - 1]);
                tangents[i] = (next - prev) * (i == 0 || i == n - 1 ? (closed ? 0.5 : 1.0) : 0.5);
            }
            if (startTangent.IsValid && !startTangent.IsZero) { Vector3d t = startTangent; t.Unitize(); tangents[0] = t * pts[0].DistanceTo(pts[1]); }
            if (endTangent.IsValid && !endTangent.IsZero) { Vector3d t = endTangent; t.Unitize(); tangents[n - 1] = t * pts[n - 2].DistanceTo(pts[n - 1]); }
            // each span a cubic Bezier (Hermite form), joined with triple knots
            NurbsCurve nc = new NurbsCurve(3, 3 * (n - 1) + 1);
            for (int i = 0; i < n - 1; i++)
            {
                nc.Points.SetPoint(3 * i, pts[i]);
                nc.Points.SetPoint(3 * i + 1, pts[i] + tangents[i] / 3);
                nc.Points.SetPoint(3 * i + 2, pts[i + 1] - tangents[i + 1] / 3);
            }
            nc.Points.SetPoint(3 * (n - 1), pts[n - 1]);
            for (int i = 0; i < nc.Knots.Count; i++) nc.Knots[i] = i / 3;
            return nc;
        }

        public static Curve CreateControlPointCurve(IEnumerable<Point3d> points, int degree) => NurbsCurve.Create(false, degree, points);
        public static Curve CreateControlPointCurve(IEnumerable<Point3d> points) => NurbsCurve.Create(false, 3, points);

        public static Curve ProjectToPlane(Curve curve, Plane plane)
        {
            Curve c = curve.DuplicateCurve();
            c.Transform(Geometry.Transform.PlanarProjection(plane));
            return c;
        }

        /// <summary>Largest and smallest distances between two curves, from their samples.</summary>
        public static bool GetDistancesBetweenCurves(Curve curveA, Curve curveB, double tolerance,
            out double maxDistance, out double maxDistanceParameterA, out double maxDistanceParameterB,
            out double minDistance, out double minDistanceParameterA, out double minDistanceParameterB)
        {
            maxDistance = 0; maxDistanceParameterA = 0; maxDistanceParameterB = 0;
            minDistance = double.MaxValue; minDistanceParameterA = 0; minDistanceParameterB = 0;
            if (curveA == null || curveB == null) return false;
            // each curve's samples against the other curve, as parameter pairs (on A, on B)
            var pairs = curveA.SampleParameters().Select(ta => { curveB.ClosestPoint(curveA.PointAt(ta), out double tb); return (ta, tb); })
                .Concat(curveB.SampleParameters().Select(tb => { curveA.ClosestPoint(curveB.PointAt(tb), out double ta); return (ta, tb); }));
            foreach ((double ta, double tb) in pairs)
            {
                double d = curveA.PointAt(ta).DistanceTo(curveB.PointAt(tb));
                if (d > maxDistance) { maxDistance = d; maxDistanceParameterA = ta; maxDistanceParameterB = tb; }
                if (d < minDistance) { minDistance = d; minDistanceParameterA = ta; minDistanceParameterB = tb; }
            }
            return true;
        }
    }
}
