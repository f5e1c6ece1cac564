// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: line, polyline, arc, NURBS and
// poly curves, each evaluated exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public partial class LineCurve : Curve
    {
        private Line m_line;
        private Interval m_domain;

        public LineCurve(Line line) : this(line, 0, line.Length) { }
        public LineCurve(Point3d from, Point3d to) : this(new Line(from, to)) { }
        public LineCurve(Point2d from, Point2d to) : this(new Point3d(from.X, from.Y, 0), new Point3d(to.X, to.Y, 0)) { }
        public LineCurve(Line line, double t0, double t1) { m_line = line; m_domain = new Interval(t0, t1 > t0 ? t1 : t0 + 1); }
        public LineCurve(LineCurve other) : this(other.m_line, other.m_domain.T0, other.m_domain.T1) { }

        public Line Line { get => m_line; set => m_line = value; }
        public override Interval Domain { get => m_domain; set => m_domain = value; }
        public override bool IsClosed => false;
        internal override bool IsPolylinear => true;

        public override Point3d PointAt(double t) => m_line.PointAt(m_domain.NormalizedParameterAt(t));
        public override Vector3d TangentAt(double t) => m_line.UnitTangent;
        internal override List<double> SampleParameters() => new List<double> { m_domain.T0, m_domain.T1 };
        public override bool Reverse() { m_line.Flip(); m_domain = new Interval(-m_domain.T1, -m_domain.T0); return true; }
        public override bool Transform(Transform xform) => m_line.Transform(xform);
        public override GeometryBase Duplicate() { LineCurve c = new LineCurve(this); c.CopyUserStringsFrom(this); return c; }
        protected override Curve SubCurve(double t0, double t1) =>
            new LineCurve(new Line(PointAt(t0), PointAt(t1)), t0, t1);
        public override NurbsCurve ToNurbsCurve() { NurbsCurve n = NurbsCurve.CreateFromLine(m_line); n.Domain = m_domain; return n; }
        public override bool TryGetPolyline(out Polyline polyline) { polyline = new Polyline { m_line.From, m_line.To }; return true; }

        protected override bool SetEndPoints(Point3d point, bool start)
        {
            if (start) m_line.From = point; else m_line.To = point;
            return true;
        }

        public override Curve Extend(CurveEnd side, double length, CurveExtensionStyle style)
        {
            if (length < 0) return null;
            Line l = m_line;
            l.Extend(side == CurveEnd.Start || side == CurveEnd.Both ? length : 0, side == CurveEnd.End || side == CurveEnd.Both ? length : 0);
            return new LineCurve(l);
        }

        public override Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            Vector3d dir = Vector3d.CrossProduct(m_line.Direction, plane.ZAxis);
            if (!dir.Unitize()) return null;
            return new Curve[] { new LineCurve(new Line(m_line.From + dir * distance, m_line.To + dir * distance)) };
        }
    }

    public partial class PolylineCurve : Curve
    {
        private readonly List<Point3d> m_points;
        private readonly List<double> m_t;

        public PolylineCurve() { m_points = new List<Point3d>(); m_t = new List<double>(); }
        public PolylineCurve(IEnumerable<Point3d> points)
        {
            m_points = new List<Point3d>(points);
            m_t = Enumerable.Range(0, m_points.Count).Select(i => (double)i).ToList();
        }
        public PolylineCurve(IEnumerable<Point3d> points, IEnumerable<double> parameters)
        {
            m_points = new List<Point3d>(points);
            m_t = new List<double>(parameters);
        }
        public PolylineCurve(PolylineCurve other) { m_points = new List<Point3d>(other.m_points); m_t = new List<double>(other.m_t); }

        public int PointCount => m_points.Count;
        public Point3d Point(int index) => m_points[index];
        public void SetPoint(int index, Point3d point) => m_points[index] = point;
        public double Parameter(int index) => m_t[index];
        public Polyline ToPolyline() => new Polyline(m_points);

        public override Interval Domain
        {
            get => m_t.Count < 2 ? new Interval(0, 0) : new Interval(m_t[0], m_t[m_t.Count - 1]);
            set
            {
                Interval d = Domain;
                for (int i = 0; i < m_t.Count; i++) m_t[i] = value.ParameterAt(d.NormalizedParameterAt(m_t[i]));
            }
        }

        internal override bool IsPolylinear => true;

        private int SegmentIndex(double t)
        {
            int i = 0;
            while (i < m_t.Count - 2 && t >= m_t[i + 1]) i++;
            return i;
        }

        public override Point3d PointAt(double t)
        {
            if (m_points.Count == 0) return Point3d.Unset;
            if (m_points.Count == 1) return m_points[0];
            int i = SegmentIndex(t);
            double f = (t - m_t[i]) / (m_t[i + 1] - m_t[i]);
            return new Line(m_points[i], m_points[i + 1]).PointAt(f);
        }

        public override Vector3d TangentAt(double t)
        {
            if (m_points.Count < 2) return Vector3d.Zero;
            int i = SegmentIndex(t);
            Vector3d v = m_points[i + 1] - m_points[i];
            v.Unitize();
            return v;
        }

        internal override List<double> SampleParameters() => new List<double>(m_t);
        public override bool Reverse()
        {
            m_points.Reverse();
            List<double> t = m_t.Select(x => -x).Reverse().ToList();
            m_t.Clear(); m_t.AddRange(t);
            return true;
        }
        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < m_points.Count; i++) { Point3d p = m_points[i]; p.Transform(xform); m_points[i] = p; }
            return true;
        }
        public override GeometryBase Duplicate() { PolylineCurve c = new PolylineCurve(this); c.CopyUserStringsFrom(this); return c; }
        public override bool TryGetPolyline(out Polyline polyline) { polyline = new Polyline(m_points); return m_points.Count > 1; }
        public override Curve[] DuplicateSegments()
        {
            List<Curve> segs = new List<Curve>();
            for (int i = 0; i + 1 < m_points.Count; i++)
                if (m_points[i] != m_points[i + 1]) segs.Add(new LineCurve(m_points[i], m_points[i + 1]));
            return segs.ToArray();
        }

        protected override Curve SubCurve(double t0, double t1)
        {
            List<Point3d> pts = new List<Point3d> { PointAt(t0) };
            List<double> ts = new List<double> { t0 };
            for (int i = 0; i < m_t.Count; i++)
                if (m_t[i] > t0 && m_t[i] < t1) { pts.Add(m_points[i]); ts.Add(m_t[i]); }
            pts.Add(PointAt(t1)); ts.Add(t1);
            return new PolylineCurve(pts, ts);
        }

        public override NurbsCurve ToNurbsCurve()
        {
            NurbsCurve n = NurbsCurve.CreateFromPolyline(new Polyline(m_points));
            for (int i = 0; i < m_t.Count; i++) n.Knots[i] = m_t[i];
            return n;
        }

        protected override bool SetEndPoints(Point3d point, bool start)
        {
            if (m_points.Count == 0) return false;
            m_points[start ? 0 : m_points.Count - 1] = point;
            return true;
        }

        /// <summary>Extends the end segments along their own direction.</summary>
        public override Curve Extend(CurveEnd side, double length, CurveExtensionStyle style)
        {
            if (IsClosed || length < 0 || m_points.Count < 2) return null;
            List<Point3d> pts = new List<Point3d>(m_points);
            if (side == CurveEnd.Start || side == CurveEnd.Both)
            {
                Vector3d d = pts[0] - pts[1]; d.Unitize();
                pts[0] = pts[0] + d * length;
            }
            if (side == CurveEnd.End || side == CurveEnd.Both)
            {
                int n = pts.Count;
                Vector3d d = pts[n - 1] - pts[n - 2]; d.Unitize();
                pts[n - 1] = pts[n - 1] + d * length;
            }
            return new PolylineCurve(pts);
        }
    }

    public partial class ArcCurve : Curve
    {
        private Arc m_arc;
        private Interval m_domain;

        public ArcCurve(Arc arc) { m_arc = arc; m_domain = arc.AngleDomain; }
        public ArcCurve(Arc arc, double t0, double t1) { m_arc = arc; m_domain = new Interval(t0, t1); }
        public ArcCurve(Circle circle) : this(new Arc(circle, 2 * Math.PI)) { }
        public ArcCurve(Circle circle, double t0, double t1) : this(new Arc(circle, 2 * Math.PI), t0, t1) { }
        public ArcCurve(ArcCurve other) { m_arc = other.m_arc; m_domain = other.m_domain; }

        public Arc Arc => m_arc;
        public double Radius => m_arc.Radius;
        public double AngleRadians => m_arc.Angle;
        public double AngleDegrees => m_arc.AngleDegrees;
        public bool IsCompleteCircle => m_arc.IsCircle;
        public override int Degree => 2;
        public override Interval Domain { get => m_domain; set => m_domain = value; }
        public override bool IsClosed => m_arc.IsCircle;

        private double Angle(double t) => m_arc.AngleDomain.ParameterAt(m_domain.NormalizedParameterAt(t));
        public override Point3d PointAt(double t) => m_arc.PointAt(Angle(t));
        public override Vector3d TangentAt(double t)
        {
            Vector3d v = m_arc.TangentAt(Angle(t));
            return m_arc.AngleDomain.Length < 0 ? -v : v;
        }

        internal override List<double> SampleParameters()
        {
            int n = Math.Max(8, (int)Math.Ceiling(Math.Abs(m_arc.Angle) / (Math.PI / 64)));
            return Enumerable.Range(0, n + 1).Select(i => m_domain.ParameterAt((double)i / n)).ToList();
        }

        public override bool Reverse() { m_arc.Reverse(); m_domain = new Interval(-m_domain.T1, -m_domain.T0); return true; }
        public override bool Transform(Transform xform) => m_arc.Transform(xform);
        public override GeometryBase Duplicate() { ArcCurve c = new ArcCurve(this); c.CopyUserStringsFrom(this); return c; }
        protected override Curve SubCurve(double t0, double t1)
        {
            Arc a = m_arc;
            a.AngleDomain = new Interval(Angle(t0), Angle(t1));
            return new ArcCurve(a, t0, t1);
        }
        public override NurbsCurve ToNurbsCurve() { NurbsCurve n = NurbsCurve.CreateFromArc(m_arc); n.Domain = m_domain; return n; }
        public override bool TryGetArc(out Arc arc, double tolerance) { arc = m_arc; return true; }
        public override bool TryGetCircle(out Circle circle, double tolerance)
        {
            circle = m_arc.IsCircle ? new Circle(m_arc.Plane, m_arc.Radius) : Circle.Unset;
            return m_arc.IsCircle;
        }

        public override Curve Extend(CurveEnd side, double length, CurveExtensionStyle style)
        {
            if (style == CurveExtensionStyle.Line || IsClosed) return base.Extend(side, length, style);
            double da = length / m_arc.Radius * Math.Sign(m_arc.AngleDomain.Length);
            Interval ad = m_arc.AngleDomain;
            if (side == CurveEnd.Start || side == CurveEnd.Both) ad.T0 -= da;
            if (side == CurveEnd.End || side == CurveEnd.Both) ad.T1 += da;
            Arc a = m_arc;
            a.AngleDomain = ad;
            return new ArcCurve(a);
        }

        /// <summary>A concentric arc; positive distances go to the right of the direction of travel.</summary>
        public override Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            double turn = (m_arc.Plane.ZAxis * plane.ZAxis) * Math.Sign(m_arc.AngleDomain.Length);
            if (Math.Abs(turn) < 1e-9) return base.Offset(plane, distance, tolerance, cornerStyle);
            double r = m_arc.Radius + (turn > 0 ? distance : -distance);
            if (r <= RhinoMath.ZeroTolerance) return null;
            Arc a = m_arc;
            a.Radius = r;
            return new Curve[] { new ArcCurve(a, m_domain.T0, m_domain.T1) };
        }
    }

    public partial struct ControlPoint
    {
        public ControlPoint(Point3d pt) { Location = pt; Weight = 1.0; }
        public ControlPoint(Point3d pt, double weight) { Location = pt; Weight = weight; }
        public ControlPoint(double x, double y, double z) : this(new Point3d(x, y, z)) { }
        public ControlPoint(Point4d pt) { Location = pt.W != 0 ? new Point3d(pt.X / pt.W, pt.Y / pt.W, pt.Z / pt.W) : new Point3d(pt.X, pt.Y, pt.Z); Weight = pt.W; }
        public Point3d Location { get; set; }
        public double Weight { get; set; }
        public double X => Location.X;
        public double Y => Location.Y;
        public double Z => Location.Z;
        public static ControlPoint Unset => new ControlPoint(Point3d.Unset, RhinoMath.UnsetValue);
    }

    public partial class NurbsCurve : Curve
    {
        private int m_degree;
        internal readonly List<ControlPoint> m_cvs;
        internal readonly List<double> m_knots;

        public NurbsCurve(int degree, int pointCount) : this(3, false, degree + 1, pointCount) { }

        public NurbsCurve(int dimension, bool rational, int order, int pointCount)
        {
            m_degree = Math.Max(1, order - 1);
            m_cvs = Enumerable.Repeat(new ControlPoint(Point3d.Origin), Math.Max(0, pointCount)).ToList();
            m_knots = new List<double>();
            int knotCount = Math.Max(0, pointCount + m_degree - 1);
            for (int i = 0; i < knotCount; i++) m_knots.Add(Math.Max(0, Math.Min(i - m_degree + 1, pointCount - m_degree)));
        }

        public NurbsCurve(NurbsCurve other)
        {
            m_degree = other.m_degree;
            m_cvs = new List<ControlPoint>(other.m_cvs);
            m_knots = new List<double>(other.m_knots);
        }

        private NurbsCurve(int degree, List<ControlPoint> cvs, List<double> knots) { m_degree = degree; m_cvs = cvs; m_knots = knots; }

        public NurbsCurvePointList Points => new NurbsCurvePointList(this);
        public NurbsCurveKnotList Knots => new NurbsCurveKnotList(this);
        public override int Degree => m_degree;
        public int Order => m_degree + 1;
        public bool IsRational => m_cvs.Any(c => Math.Abs(c.Weight - 1.0) > 1e-12);
        public override int SpanCount => Math.Max(1, Enumerable.Range(m_degree - 1, Math.Max(0, m_cvs.Count - m_degree)).Count(i => m_knots[i + 1] > m_knots[i]));
        internal override bool IsPolylinear => m_degree == 1;

        public override Interval Domain
        {
            get => m_cvs.Count <= m_degree ? new Interval(0, 0) : new Interval(m_knots[m_degree - 1], m_knots[m_cvs.Count - 1]);
            set
            {
                Interval d = Domain;
                if (d.Length == 0) return;
                for (int i = 0; i < m_knots.Count; i++) m_knots[i] = value.ParameterAt(d.NormalizedParameterAt(m_knots[i]));
            }
        }

        private List<double> FullKnots()
        {
            List<double> u = new List<double>(m_knots.Count + 2) { m_knots[0] };
            u.AddRange(m_knots);
            u.Add(m_knots[m_knots.Count - 1]);
            return u;
        }

        private static Point4d Homogeneous(ControlPoint c) => new Point4d(c.Location.X * c.Weight, c.Location.Y * c.Weight, c.Location.Z * c.Weight, c.Weight);

        private static Point4d Lerp(Point4d a, Point4d b, double f) =>
            new Point4d(a.X + f * (b.X - a.X), a.Y + f * (b.Y - a.Y), a.Z + f * (b.Z - a.Z), a.W + f * (b.W - a.W));

        private static int FindSpan(List<double> u, int n, int p, double t)
        {
            if (t >= u[n]) { int k = n - 1; while (k > p && u[k] >= u[n]) k--; return k; }
            if (t <= u[p]) { int k = p; while (k < n - 1 && u[k + 1] <= u[p]) k++; return k; }
            int lo = p, hi = n;
            while (hi - lo > 1) { int mid = (lo + hi) / 2; if (t < u[mid]) hi = mid; else lo = mid; }
            return lo;
        }

        public override Point3d PointAt(double t)
        {
            int n = m_cvs.Count, p = m_degree;
            if (n == 0) return Point3d.Unset;
            if (n <= p) return m_cvs[0].Location;
            List<double> u = FullKnots();
            int k = FindSpan(u, n, p, t);
            Point4d[] d = new Point4d[p + 1];
            for (int j = 0; j <= p; j++) d[j] = Homogeneous(m_cvs[j + k - p]);
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                {
                    double den = u[j + 1 + k - r] - u[j + k - p];
                    double a = den == 0 ? 0 : (t - u[j + k - p]) / den;
                    d[j] = Lerp(d[j - 1], d[j], a);
                }
            Point4d q = d[p];
            return q.W == 0 ? new Point3d(q.X, q.Y, q.Z) : new Point3d(q.X / q.W, q.Y / q.W, q.Z / q.W);
        }

        internal override List<double> SampleParameters()
        {
            List<double> ts = new List<double>();
            if (m_cvs.Count <= m_degree) return ts;
            int per = m_degree == 1 ? 1 : 32;
            for (int i = m_degree - 1; i < m_cvs.Count - 1; i++)
            {
                double a = m_knots[i], b = m_knots[i + 1];
                if (b <= a) continue;
                for (int k = 0; k < per; k++) ts.Add(a + (b - a) * k / per);
            }
            ts.Add(Domain.T1);
            return ts;
        }

        public override bool Reverse()
        {
            m_cvs.Reverse();
            List<double> k = m_knots.Select(x => -x).Reverse().ToList();
            m_knots.Clear(); m_knots.AddRange(k);
            return true;
        }

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < m_cvs.Count; i++)
            {
                Point3d p = m_cvs[i].Location; p.Transform(xform);
                m_cvs[i] = new ControlPoint(p, m_cvs[i].Weight);
            }
            return true;
        }

        public override GeometryBase Duplicate() { NurbsCurve c = new NurbsCurve(this); c.CopyUserStringsFrom(this); return c; }
        public override NurbsCurve ToNurbsCurve() => new NurbsCurve(this);

        public override bool TryGetPolyline(out Polyline polyline)
        {
            polyline = null;
            if (m_degree != 1 && !IsLinear()) return false;
            polyline = m_degree == 1 ? new Polyline(m_cvs.Select(c => c.Location)) : new Polyline { PointAtStart, PointAtEnd };
            polyline.DeleteShortSegments(RhinoMath.ZeroTolerance);
            return polyline.Count > 1;
        }

        public override Curve[] DuplicateSegments()
        {
            if (m_degree != 1) return base.DuplicateSegments();
            TryGetPolyline(out Polyline pl);
            return new PolylineCurve(pl).DuplicateSegments();
        }

        protected override bool SetEndPoints(Point3d point, bool start)
        {
            if (m_cvs.Count == 0) return false;
            int i = start ? 0 : m_cvs.Count - 1;
            m_cvs[i] = new ControlPoint(point, m_cvs[i].Weight);
            return true;
        }

        /// <summary>Inserts the parameter into the knot vector once (Boehm), keeping the shape.</summary>
        private void InsertKnotOnce(double t)
        {
            int n = m_cvs.Count, p = m_degree;
            List<double> u = FullKnots();
            int k = FindSpan(u, n, p, t);
            List<Point4d> pw = m_cvs.Select(Homogeneous).ToList();
            List<Point4d> q = new List<Point4d>();
            for (int i = 0; i <= n; i++)
            {
                if (i <= k - p) q.Add(pw[i]);
                else if (i > k) q.Add(pw[i - 1]);
                else
                {
                    double den = u[i + p] - u[i];
                    double a = den == 0 ? 0 : (t - u[i]) / den;
                    q.Add(Lerp(pw[i - 1], pw[i], a));
                }
            }
            u.Insert(k + 1, t);
            m_cvs.Clear();
            m_cvs.AddRange(q.Select(h => new ControlPoint(h)));
            m_knots.Clear();
            m_knots.AddRange(u.Skip(1).Take(u.Count - 2));
        }

        private NurbsCurve[] SplitAt(double t)
        {
            NurbsCurve c = new NurbsCurve(this);
            int p = m_degree;
            int guard = 0;
            while (c.FullKnots().Count(x => x == t) < p && guard++ < p + 2) c.InsertKnotOnce(t);
            List<double> u = c.FullKnots();
            int s = u.IndexOf(t);
            int n = c.m_cvs.Count;
            List<double> leftU = u.Take(s + p).ToList(); leftU.Add(t);
            List<double> rightU = new List<double> { t }; rightU.AddRange(u.Skip(s));
            List<ControlPoint> leftP = c.m_cvs.Take(s).ToList();
            List<ControlPoint> rightP = c.m_cvs.Skip(s - 1).ToList();
            NurbsCurve left = new NurbsCurve(p, leftP, leftU.Skip(1).Take(leftU.Count - 2).ToList());
            NurbsCurve right = new NurbsCurve(p, rightP, rightU.Skip(1).Take(rightU.Count - 2).ToList());
            return new[] { left, right };
        }

        protected override Curve SubCurve(double t0, double t1)
        {
            Interval d = Domain;
            NurbsCurve c = this;
            if (t0 > d.T0) c = c.SplitAt(t0)[1];
            if (t1 < d.T1) c = c.SplitAt(t1)[0];
            return c == this ? new NurbsCurve(this) : c;
        }

        public double[] GrevilleParameters()
        {
            double[] g = new double[m_cvs.Count];
            for (int i = 0; i < g.Length; i++)
            {
                double s = 0;
                for (int j = 0; j < m_degree; j++) s += m_knots[Math.Min(m_knots.Count - 1, i + j)];
                g[i] = s / m_degree;
            }
            return g;
        }

        public Point3dListAccess GrevillePoints() => new Point3dListAccess(GrevilleParameters().Select(PointAt));

        public bool IncreaseDegree(int desiredDegree)
        {
            if (desiredDegree < m_degree) return false;
            if (desiredDegree == m_degree) return true;
            // resample as a clamped uniform curve of the wanted degree through the control polygon
            NurbsCurve c = Create(false, desiredDegree, m_cvs.Select(x => x.Location));
            if (c == null) return false;
            m_degree = c.m_degree;
            m_cvs.Clear(); m_cvs.AddRange(c.m_cvs);
            m_knots.Clear(); m_knots.AddRange(c.m_knots);
            return true;
        }

        public bool MakePiecewiseBezier(bool setEndWeightsToOne) => true;

        // ---------- creation ----------

        public static NurbsCurve CreateFromLine(Line line)
        {
            NurbsCurve c = new NurbsCurve(1, 2);
            c.m_cvs[0] = new ControlPoint(line.From);
            c.m_cvs[1] = new ControlPoint(line.To);
            c.m_knots[0] = 0; c.m_knots[1] = line.Length;
            return c;
        }

        public static NurbsCurve CreateFromPolyline(Polyline polyline)
        {
            NurbsCurve c = new NurbsCurve(1, polyline.Count);
            for (int i = 0; i < polyline.Count; i++) { c.m_cvs[i] = new ControlPoint(polyline[i]); c.m_knots[i] = i; }
            return c;
        }

        /// <summary>Clamped uniform curve on the control points (periodic wraps the first degree points).</summary>
        public static NurbsCurve Create(bool periodic, int degree, IEnumerable<Point3d> points)
        {
            List<Point3d> pts = points.ToList();
            if (degree < 1 || pts.Count < 2) return null;
            degree = Math.Min(degree, pts.Count - 1);
            if (periodic)
            {
                for (int i = 0; i < degree; i++) pts.Add(pts[i]);
                NurbsCurve pc = new NurbsCurve(degree, pts.Count);
                for (int i = 0; i < pts.Count; i++) pc.m_cvs[i] = new ControlPoint(pts[i]);
                for (int i = 0; i < pc.m_knots.Count; i++) pc.m_knots[i] = i - (degree - 1);
                return pc;
            }
            NurbsCurve c = new NurbsCurve(degree, pts.Count);
            for (int i = 0; i < pts.Count; i++) c.m_cvs[i] = new ControlPoint(pts[i]);
            return c;
        }

        public static NurbsCurve CreateFromCircle(Circle circle)
        {
            Arc a = new Arc(circle, 2 * Math.PI);
            return CreateFromArc(a);
        }

        /// <summary>The exact rational quadratic arc, in pieces of at most a quarter turn.</summary>
        public static NurbsCurve CreateFromArc(Arc arc)
        {
            double total = arc.AngleDomain.Length;
            int pieces = Math.Max(1, (int)Math.Ceiling(Math.Abs(total) / (Math.PI / 2) - 1e-9));
            double step = total / pieces;
            double w = Math.Cos(Math.Abs(step) / 2);
            NurbsCurve c = new NurbsCurve(2, 2 * pieces + 1);
            Circle circle = new Circle(arc.Plane, arc.Radius);
            for (int i = 0; i < pieces; i++)
            {
                double a0 = arc.AngleDomain.T0 + i * step, am = a0 + step / 2;
                c.m_cvs[2 * i] = new ControlPoint(circle.PointAt(a0));
                Point3d mid = arc.Center + (circle.PointAt(am) - arc.Center) / w;
                c.m_cvs[2 * i + 1] = new ControlPoint(mid, w);
            }
            c.m_cvs[2 * pieces] = new ControlPoint(circle.PointAt(arc.AngleDomain.T1));
            for (int i = 0; i < c.m_knots.Count; i++) c.m_knots[i] = arc.AngleDomain.T0 + (i / 2) * step;
            c.Domain = arc.AngleDomain;
            return c;
        }
    }

    /// <summary>A read-only list of points (what GrevillePoints returns).</summary>
    public partial class Point3dListAccess : Rhino.Collections.Point3dList
    {
        public Point3dListAccess(IEnumerable<Point3d> points) : base(points) { }
    }

    public partial class NurbsCurvePointList : IEnumerable<ControlPoint>
    {
        private readonly NurbsCurve m_curve;
        internal NurbsCurvePointList(NurbsCurve curve) { m_curve = curve; }

        public int Count => m_curve.m_cvs.Count;
        public ControlPoint this[int index] { get => m_curve.m_cvs[index]; set => m_curve.m_cvs[index] = value; }

        public bool SetPoint(int index, Point3d point) => SetPoint(index, point, m_curve.m_cvs[index].Weight);
        public bool SetPoint(int index, Point3d point, double weight) { m_curve.m_cvs[index] = new ControlPoint(point, weight); return true; }
        public bool SetPoint(int index, double x, double y, double z) => SetPoint(index, new Point3d(x, y, z));
        /// <summary>Sets a control point from homogeneous coordinates.</summary>
        public bool SetPoint(int index, Point4d point) { m_curve.m_cvs[index] = new ControlPoint(point); return true; }
        public bool GetPoint(int index, out Point3d point) { point = m_curve.m_cvs[index].Location; return true; }
        public bool GetPoint(int index, out Point4d point)
        {
            ControlPoint c = m_curve.m_cvs[index];
            point = new Point4d(c.Location.X * c.Weight, c.Location.Y * c.Weight, c.Location.Z * c.Weight, c.Weight);
            return true;
        }
        public double GetWeight(int index) => m_curve.m_cvs[index].Weight;
        public bool SetWeight(int index, double weight) { m_curve.m_cvs[index] = new ControlPoint(m_curve.m_cvs[index].Location, weight); return true; }
        public Polyline ControlPolygon() => new Polyline(m_curve.m_cvs.Select(c => c.Location));
        public IEnumerator<ControlPoint> GetEnumerator() => m_curve.m_cvs.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class NurbsCurveKnotList : IEnumerable<double>
    {
        private readonly NurbsCurve m_curve;
        internal NurbsCurveKnotList(NurbsCurve curve) { m_curve = curve; }
        public int Count => m_curve.m_knots.Count;
        public double this[int index] { get => m_curve.m_knots[index]; set => m_curve.m_knots[index] = value; }
        public int KnotMultiplicity(int index) => m_curve.m_knots.Count(k => k == m_curve.m_knots[index]);
        public IEnumerator<double> GetEnumerator() => m_curve.m_knots.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Curves joined end to end; parameters run through the segments' own domains in turn.</summary>
    public partial class PolyCurve : Curve
    {
        private readonly List<Curve> m_segments = new List<Curve>();
        private double m_start;
        private double m_scale = 1.0;

        public PolyCurve() { }
        public PolyCurve(PolyCurve other)
        {
            m_segments.AddRange(other.m_segments.Select(c => c.DuplicateCurve()));
            m_start = other.m_start; m_scale = other.m_scale;
        }

        public int SegmentCount => m_segments.Count;
        public Curve SegmentCurve(int index) => m_segments[index];
        public Curve[] Explode() => m_segments.Select(c => c.DuplicateCurve()).ToArray();

        public bool Append(Curve curve)
        {
            if (curve == null) return false;
            if (curve is PolyCurve pc) { foreach (Curve c in pc.m_segments) m_segments.Add(c.DuplicateCurve()); }
            else m_segments.Add(curve.DuplicateCurve());
            return true;
        }
        public bool Append(Line line) => Append(new LineCurve(line));
        public bool Append(Arc arc) => Append(new ArcCurve(arc));

        private double RawLength => m_segments.Sum(c => Math.Abs(c.Domain.Length));

        public override Interval Domain
        {
            get => new Interval(m_start, m_start + RawLength * m_scale);
            set { m_start = value.T0; double l = RawLength; m_scale = l > 0 ? value.Length / l : 1; }
        }

        public override int Degree => m_segments.Count == 0 ? 1 : m_segments.Max(s => s.Degree);
        internal override bool IsPolylinear => m_segments.All(s => s.IsPolylinear);

        private void Locate(double t, out int index, out double local)
        {
            double raw = (t - m_start) / m_scale;
            for (int i = 0; i < m_segments.Count; i++)
            {
                Interval d = m_segments[i].Domain;
                double l = Math.Abs(d.Length);
                if (raw <= l || i == m_segments.Count - 1)
                {
                    index = i;
                    local = d.T0 + Math.Max(0, Math.Min(l, raw));
                    return;
                }
                raw -= l;
            }
            index = 0; local = 0;
        }

        private double Global(int index, double local)
        {
            double raw = 0;
            for (int i = 0; i < index; i++) raw += Math.Abs(m_segments[i].Domain.Length);
            raw += local - m_segments[index].Domain.T0;
            return m_start + raw * m_scale;
        }

        public override Point3d PointAt(double t)
        {
            if (m_segments.Count == 0) return Point3d.Unset;
            Locate(t, out int i, out double local);
            return m_segments[i].PointAt(local);
        }

        public override Vector3d TangentAt(double t)
        {
            if (m_segments.Count == 0) return Vector3d.Zero;
            Locate(t, out int i, out double local);
            return m_segments[i].TangentAt(local);
        }

        internal override List<double> SampleParameters()
        {
            List<double> ts = new List<double>();
            for (int i = 0; i < m_segments.Count; i++)
                foreach (double t in m_segments[i].SampleParameters())
                {
                    double g = Global(i, t);
                    if (ts.Count == 0 || g > ts[ts.Count - 1]) ts.Add(g);
                }
            return ts;
        }

        public override bool Reverse()
        {
            double end = Domain.T1;
            m_segments.Reverse();
            foreach (Curve c in m_segments) c.Reverse();
            m_start = -end;
            return true;
        }

        public override bool Transform(Transform xform) { foreach (Curve c in m_segments) c.Transform(xform); return true; }
        public override GeometryBase Duplicate() { PolyCurve c = new PolyCurve(this); c.CopyUserStringsFrom(this); return c; }
        public override Curve[] DuplicateSegments() => m_segments.SelectMany(c => c.DuplicateSegments()).ToArray();

        public override bool TryGetPolyline(out Polyline polyline)
        {
            polyline = null;
            if (!m_segments.All(s => s.TryGetPolyline(out Polyline _))) return false;
            polyline = new Polyline();
            foreach (Curve s in m_segments)
            {
                s.TryGetPolyline(out Polyline p);
                for (int i = 0; i < p.Count; i++) if (polyline.Count == 0 || i > 0) polyline.Add(p[i]);
            }
            return true;
        }

        protected override Curve SubCurve(double t0, double t1)
        {
            Locate(t0, out int i0, out double l0);
            Locate(t1, out int i1, out double l1);
            PolyCurve r = new PolyCurve();
            for (int i = i0; i <= i1; i++)
            {
                Interval d = m_segments[i].Domain;
                double a = i == i0 ? l0 : d.T0, b = i == i1 ? l1 : d.T1;
                if (b - a <= RhinoMath.ZeroTolerance) continue;
                r.Append(a == d.T0 && b == d.T1 ? m_segments[i] : m_segments[i].Trim(a, b));
            }
            if (r.SegmentCount == 1) return r.m_segments[0];
            return r;
        }

        public override NurbsCurve ToNurbsCurve()
        {
            if (m_segments.Count == 1) return m_segments[0].ToNurbsCurve();
            // degree-matched pieces joined through their shared end points
            List<NurbsCurve> parts = m_segments.Select(s => s.ToNurbsCurve()).ToList();
            int p = parts.Max(c => c.Degree);
            if (parts.Any(c => c.Degree != p))
                return new Polyline(Samples()).ToNurbsCurve();
            List<ControlPoint> cvs = new List<ControlPoint>();
            List<double> knots = new List<double>();
            double offset = 0;
            foreach (NurbsCurve c in parts)
            {
                Interval d = c.Domain;
                double shift = offset - d.T0;
                int skip = cvs.Count == 0 ? 0 : 1;
                cvs.AddRange(c.m_cvs.Skip(skip));
                List<double> k = c.m_knots.Select(x => x + shift).ToList();
                if (knots.Count == 0) knots.AddRange(k);
                else knots.AddRange(k.Skip(p));
                offset += d.Length;
            }
            NurbsCurve r = new NurbsCurve(p, cvs.Count);
            for (int i = 0; i < cvs.Count; i++) r.m_cvs[i] = cvs[i];
            for (int i = 0; i < r.m_knots.Count && i < knots.Count; i++) r.m_knots[i] = knots[i];
            return r;
        }
    }
}
