// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: surfaces evaluated exactly
// (planes, bilinear and ruled NURBS grids, extrusions of curves).
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public enum IsoStatus { None = 0, X = 1, Y = 2, West = 3, South = 4, East = 5, North = 6 }

    public abstract partial class Surface : GeometryBase
    {
        public override ObjectType ObjectType => ObjectType.Surface;

        public abstract Interval Domain(int direction);
        public abstract bool SetDomain(int direction, Interval domain);
        public abstract Point3d PointAt(double u, double v);
        public abstract Surface Transpose(bool inPlace);
        public Surface Transpose() => Transpose(false);
        public abstract NurbsSurface ToNurbsSurface();

        /// <summary>Sample count per direction for boxes, areas and closest points.</summary>
        internal virtual int SampleCount(int direction) => 16;

        protected override IEnumerable<Point3d> BoxPoints()
        {
            int nu = SampleCount(0), nv = SampleCount(1);
            Interval du = Domain(0), dv = Domain(1);
            for (int i = 0; i <= nu; i++)
                for (int j = 0; j <= nv; j++)
                    yield return PointAt(du.ParameterAt((double)i / nu), dv.ParameterAt((double)j / nv));
        }

        public override bool IsValid => Domain(0).Length != 0 && Domain(1).Length != 0;
        public virtual bool IsClosed(int direction)
        {
            Interval du = Domain(0), dv = Domain(1);
            for (int k = 0; k <= 4; k++)
            {
                double s = k / 4.0;
                Point3d a = direction == 0 ? PointAt(du.T0, dv.ParameterAt(s)) : PointAt(du.ParameterAt(s), dv.T0);
                Point3d b = direction == 0 ? PointAt(du.T1, dv.ParameterAt(s)) : PointAt(du.ParameterAt(s), dv.T1);
                if (a.DistanceTo(b) > RhinoMath.ZeroTolerance) return false;
            }
            return true;
        }

        public virtual Vector3d NormalAt(double u, double v)
        {
            Interval du = Domain(0), dv = Domain(1);
            double hu = Math.Max(Math.Abs(du.Length) * 1e-6, 1e-10), hv = Math.Max(Math.Abs(dv.Length) * 1e-6, 1e-10);
            double u0 = Math.Max(du.Min, u - hu), u1 = Math.Min(du.Max, u + hu);
            double v0 = Math.Max(dv.Min, v - hv), v1 = Math.Min(dv.Max, v + hv);
            Vector3d su = PointAt(u1, v) - PointAt(u0, v), sv = PointAt(u, v1) - PointAt(u, v0);
            if (Math.Sign(du.Length) * Math.Sign(dv.Length) < 0) su = -su;
            Vector3d n = Vector3d.CrossProduct(su, sv);
            n.Unitize();
            return n;
        }

        public bool FrameAt(double u, double v, out Plane frame)
        {
            Interval du = Domain(0);
            double hu = Math.Max(Math.Abs(du.Length) * 1e-6, 1e-10);
            double u0 = Math.Max(du.Min, u - hu), u1 = Math.Min(du.Max, u + hu);
            Vector3d x = PointAt(u1, v) - PointAt(u0, v);
            Vector3d n = NormalAt(u, v);
            if (!x.Unitize() || n.IsZero) { frame = Plane.Unset; return false; }
            frame = new Plane(PointAt(u, v), x, Vector3d.CrossProduct(n, x));
            return true;
        }

        public virtual bool ClosestPoint(Point3d testPoint, out double u, out double v)
        {
            Interval du = Domain(0), dv = Domain(1);
            int n = 24;
            double best = double.MaxValue;
            u = du.T0; v = dv.T0;
            for (int i = 0; i <= n; i++)
                for (int j = 0; j <= n; j++)
                {
                    double a = du.ParameterAt((double)i / n), b = dv.ParameterAt((double)j / n);
                    double d = PointAt(a, b).DistanceToSquared(testPoint);
                    if (d < best) { best = d; u = a; v = b; }
                }
            // refine by shrinking steps
            double su = du.Length / n, sv = dv.Length / n;
            for (int it = 0; it < 60; it++)
            {
                bool moved = false;
                foreach (var (a, b) in new[] { (u + su, v), (u - su, v), (u, v + sv), (u, v - sv) })
                {
                    double ca = RhinoMath.Clamp(a, du.Min, du.Max), cb = RhinoMath.Clamp(b, dv.Min, dv.Max);
                    double d = PointAt(ca, cb).DistanceToSquared(testPoint);
                    if (d < best) { best = d; u = ca; v = cb; moved = true; }
                }
                if (!moved) { su *= 0.5; sv *= 0.5; }
            }
            return true;
        }

        public virtual Curve IsoCurve(int direction, double constantParameter)
        {
            // direction 0: the curve runs in u at v = constant; 1: runs in v at u = constant
            Interval d = Domain(direction);
            int n = SampleCount(direction);
            List<Point3d> pts = new List<Point3d>();
            for (int i = 0; i <= n; i++)
            {
                double t = d.ParameterAt((double)i / n);
                pts.Add(direction == 0 ? PointAt(t, constantParameter) : PointAt(constantParameter, t));
            }
            return SampledCurve(pts, d);
        }

        internal static Curve SampledCurve(List<Point3d> pts, Interval domain)
        {
            Curve c;
            if (new Polyline(pts).Skip(1).Take(pts.Count - 2).All(p => new Line(pts[0], pts[pts.Count - 1]).DistanceTo(p, true) <= 1e-9))
                c = new LineCurve(pts[0], pts[pts.Count - 1]);
            else
                c = Curve.CreateInterpolatedCurve(pts, 3);
            c.Domain = domain;
            return c;
        }

        public virtual Surface Trim(Interval u, Interval v) => new TrimmedSurface(this, u, v);

        public virtual Brep ToBrep() => Brep.CreateFromSurface(this);

        public bool IsPlanar() => IsPlanar(RhinoMath.ZeroTolerance);
        public virtual bool IsPlanar(double tolerance) => TryGetPlane(out Plane _, tolerance);
        public bool TryGetPlane(out Plane plane) => TryGetPlane(out plane, RhinoMath.ZeroTolerance);
        public virtual bool TryGetPlane(out Plane plane, double tolerance)
        {
            List<Point3d> pts = BoxPoints().ToList();
            Interval du = Domain(0), dv = Domain(1);
            FrameAt(du.Mid, dv.Mid, out Plane frame);
            plane = Plane.Unset;
            if (!frame.IsValid) return false;
            frame.Origin = PointAt(du.T0, dv.T0);
            double tol = Math.Max(tolerance, 1e-9);
            if (pts.Any(p => Math.Abs(frame.DistanceTo(p)) > tol)) return false;
            plane = new Plane(PointAt(du.T0, dv.T0), PointAt(du.T1, dv.T0) - PointAt(du.T0, dv.T0), frame.YAxis);
            if (plane.ZAxis * frame.ZAxis < 0) plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
            return true;
        }

        public virtual Surface Reverse(int direction)
        {
            return new TrimmedSurface(this, direction == 0 ? new Interval(Domain(0).T1, Domain(0).T0) : Domain(0),
                direction == 1 ? new Interval(Domain(1).T1, Domain(1).T0) : Domain(1));
        }

        /// <summary>The straight-ish path on the surface between two parameter points, sampled.</summary>
        public Curve ShortPath(Point2d start, Point2d end, double tolerance)
        {
            List<Point3d> pts = new List<Point3d>();
            for (int i = 0; i <= 32; i++)
            {
                double f = i / 32.0;
                pts.Add(PointAt(start.X + f * (end.X - start.X), start.Y + f * (end.Y - start.Y)));
            }
            return SampledCurve(pts, new Interval(0, 1));
        }

        /// <summary>A surface swept by moving the profile along the direction.</summary>
        public static Surface CreateExtrusion(Curve profile, Vector3d direction) => profile == null ? null : new Extrusion(profile, direction);

        public double GetArea()
        {
            int n = 24;
            Interval du = Domain(0), dv = Domain(1);
            double area = 0;
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                {
                    Point3d a = PointAt(du.ParameterAt((double)i / n), dv.ParameterAt((double)j / n));
                    Point3d b = PointAt(du.ParameterAt((double)(i + 1) / n), dv.ParameterAt((double)j / n));
                    Point3d c = PointAt(du.ParameterAt((double)(i + 1) / n), dv.ParameterAt((double)(j + 1) / n));
                    Point3d d = PointAt(du.ParameterAt((double)i / n), dv.ParameterAt((double)(j + 1) / n));
                    area += 0.5 * Vector3d.CrossProduct(b - a, c - a).Length + 0.5 * Vector3d.CrossProduct(c - a, d - a).Length;
                }
            return area;
        }
    }

    /// <summary>A surface limited to sub-intervals of another surface's domains.</summary>
    internal partial class TrimmedSurface : Surface
    {
        private readonly Surface m_base;
        private Interval m_u, m_v;
        private Interval m_du, m_dv;
        internal TrimmedSurface(Surface s, Interval u, Interval v) { m_base = (Surface)s.Duplicate(); m_u = u; m_v = v; m_du = u; m_dv = v; }
        public override Interval Domain(int direction) => direction == 0 ? m_du : m_dv;
        public override bool SetDomain(int direction, Interval domain) { if (direction == 0) m_du = domain; else m_dv = domain; return true; }
        public override Point3d PointAt(double u, double v) =>
            m_base.PointAt(m_u.ParameterAt(m_du.NormalizedParameterAt(u)), m_v.ParameterAt(m_dv.NormalizedParameterAt(v)));
        public override bool Transform(Transform xform) => m_base.Transform(xform);
        public override GeometryBase Duplicate() => new TrimmedSurface(m_base, m_u, m_v) { m_du = m_du, m_dv = m_dv };
        public override Surface Transpose(bool inPlace) => new TransposedSurface(this);
        public override NurbsSurface ToNurbsSurface() => NurbsSurface.FromGrid(this, 16, 16);
    }

    internal partial class TransposedSurface : Surface
    {
        private readonly Surface m_base;
        internal TransposedSurface(Surface s) { m_base = (Surface)s.Duplicate(); }
        public override Interval Domain(int direction) => m_base.Domain(1 - direction);
        public override bool SetDomain(int direction, Interval domain) => m_base.SetDomain(1 - direction, domain);
        public override Point3d PointAt(double u, double v) => m_base.PointAt(v, u);
        public override bool Transform(Transform xform) => m_base.Transform(xform);
        public override GeometryBase Duplicate() => new TransposedSurface(m_base);
        public override Surface Transpose(bool inPlace) => (Surface)m_base.Duplicate();
        public override NurbsSurface ToNurbsSurface() => NurbsSurface.FromGrid(this, 16, 16);
    }

    public partial class PlaneSurface : Surface
    {
        private Plane m_plane;
        private Interval m_x, m_y;
        private Interval m_du, m_dv;

        public PlaneSurface(Plane plane, Interval xExtents, Interval yExtents) { m_plane = plane; m_x = xExtents; m_y = yExtents; m_du = xExtents; m_dv = yExtents; }

        public Plane Plane => m_plane;
        public override Interval Domain(int direction) => direction == 0 ? m_du : m_dv;
        public override bool SetDomain(int direction, Interval domain) { if (direction == 0) m_du = domain; else m_dv = domain; return true; }
        public override Point3d PointAt(double u, double v) =>
            m_plane.PointAt(m_x.ParameterAt(m_du.NormalizedParameterAt(u)), m_y.ParameterAt(m_dv.NormalizedParameterAt(v)));
        public override Vector3d NormalAt(double u, double v) => m_plane.ZAxis;
        internal override int SampleCount(int direction) => 1;
        public override bool Transform(Transform xform)
        {
            Point3d o = m_plane.PointAt(m_x.T0, m_y.T0), px = m_plane.PointAt(m_x.T1, m_y.T0), py = m_plane.PointAt(m_x.T0, m_y.T1);
            o.Transform(xform); px.Transform(xform); py.Transform(xform);
            Vector3d vx = px - o, vy = py - o;
            if (vx.IsTiny() || vy.IsTiny()) return false;
            m_plane = new Plane(o, vx, vy);
            m_x = new Interval(0, vx.Length); m_y = new Interval(0, vy.Length);
            return true;
        }
        public override GeometryBase Duplicate() => new PlaneSurface(m_plane, m_x, m_y) { m_du = m_du, m_dv = m_dv };
        public override Surface Transpose(bool inPlace)
        {
            Plane p = new Plane(m_plane.Origin, m_plane.YAxis, m_plane.XAxis);
            return new PlaneSurface(p, m_y, m_x) { m_du = m_dv, m_dv = m_du };
        }
        public override NurbsSurface ToNurbsSurface()
        {
            NurbsSurface n = NurbsSurface.CreateFromCorners(PointAt(m_du.T0, m_dv.T0), PointAt(m_du.T1, m_dv.T0), PointAt(m_du.T1, m_dv.T1), PointAt(m_du.T0, m_dv.T1));
            n.SetDomain(0, m_du); n.SetDomain(1, m_dv);
            return n;
        }

        public static PlaneSurface CreateThroughBox(Plane plane, BoundingBox box)
        {
            plane.ExtendThroughBox(box, out Interval s, out Interval t);
            return new PlaneSurface(plane, s, t);
        }

        public static PlaneSurface CreateThroughBox(Line lineInPlane, Vector3d vectorInPlane, BoundingBox box) =>
            CreateThroughBox(new Plane(lineInPlane.From, lineInPlane.Direction, vectorInPlane), box);
    }

    /// <summary>A tensor-product NURBS surface: rows of control points along u, one row per v.</summary>
    public partial class NurbsSurface : Surface
    {
        internal NurbsCurve[] m_rows; // one curve in u per v control row
        internal NurbsCurve m_vShape; // carries the v degree and knots

        private NurbsSurface() { }

        public int OrderU => m_rows[0].Order;
        public int OrderV => m_vShape.Order;
        public int Degree(int direction) => direction == 0 ? m_rows[0].Degree : m_vShape.Degree;
        public NurbsSurfacePointList Points => new NurbsSurfacePointList(this);
        public NurbsSurfaceKnotList KnotsU => new NurbsSurfaceKnotList(this, 0);
        public NurbsSurfaceKnotList KnotsV => new NurbsSurfaceKnotList(this, 1);

        public static NurbsSurface Create(int dimension, bool isRational, int orderU, int orderV, int controlPointCountU, int controlPointCountV)
        {
            NurbsSurface s = new NurbsSurface();
            s.m_rows = Enumerable.Range(0, controlPointCountV).Select(_ => new NurbsCurve(orderU - 1, controlPointCountU)).ToArray();
            s.m_vShape = new NurbsCurve(orderV - 1, controlPointCountV);
            return s;
        }

        public override Interval Domain(int direction) => direction == 0 ? m_rows[0].Domain : m_vShape.Domain;
        public override bool SetDomain(int direction, Interval domain)
        {
            if (direction == 0) foreach (NurbsCurve r in m_rows) r.Domain = domain;
            else m_vShape.Domain = domain;
            return true;
        }

        internal override int SampleCount(int direction) =>
            direction == 0 ? (m_rows[0].Degree == 1 ? m_rows[0].Points.Count - 1 : 16) : (m_vShape.Degree == 1 ? m_vShape.Points.Count - 1 : 16);

        public override Point3d PointAt(double u, double v)
        {
            // evaluate each row at u (homogeneous), then run those as a curve in v
            NurbsCurve col = new NurbsCurve(m_vShape);
            for (int j = 0; j < m_rows.Length; j++)
            {
                Point3d p = m_rows[j].PointAt(u);
                double w = RowWeight(j, u);
                col.Points.SetPoint(j, p, w);
            }
            return col.PointAt(v);
        }

        private double RowWeight(int row, double u)
        {
            NurbsCurve r = m_rows[row];
            if (!r.IsRational) return 1.0;
            NurbsCurve wc = new NurbsCurve(r);
            for (int i = 0; i < wc.Points.Count; i++) wc.Points.SetPoint(i, new Point3d(r.Points[i].Weight, 0, 0), 1.0);
            return wc.PointAt(u).X;
        }

        public override bool Transform(Transform xform) { foreach (NurbsCurve r in m_rows) r.Transform(xform); return true; }

        public override GeometryBase Duplicate()
        {
            NurbsSurface s = new NurbsSurface { m_rows = m_rows.Select(r => new NurbsCurve(r)).ToArray(), m_vShape = new NurbsCurve(m_vShape) };
            s.CopyUserStringsFrom(this);
            return s;
        }

        public override NurbsSurface ToNurbsSurface() => (NurbsSurface)Duplicate();

        public override Surface Transpose(bool inPlace)
        {
            int nu = m_rows[0].Points.Count, nv = m_rows.Length;
            NurbsSurface t = Create(3, false, OrderV, OrderU, nv, nu);
            for (int i = 0; i < nu; i++)
            {
                for (int j = 0; j < nv; j++) t.m_rows[i].Points[j] = m_rows[j].Points[i];
                for (int k = 0; k < t.m_rows[i].Knots.Count; k++) t.m_rows[i].Knots[k] = m_vShape.Knots[k];
            }
            for (int k = 0; k < t.m_vShape.Knots.Count; k++) t.m_vShape.Knots[k] = m_rows[0].Knots[k];
            return t;
        }

        internal static NurbsSurface FromGrid(Surface s, int nu, int nv)
        {
            NurbsSurface r = Create(3, false, 2, 2, nu + 1, nv + 1);
            Interval du = s.Domain(0), dv = s.Domain(1);
            for (int j = 0; j <= nv; j++)
                for (int i = 0; i <= nu; i++)
                    r.m_rows[j].Points.SetPoint(i, s.PointAt(du.ParameterAt((double)i / nu), dv.ParameterAt((double)j / nv)));
            r.SetDomain(0, du); r.SetDomain(1, dv);
            return r;
        }

        /// <summary>The bilinear patch through four corners (u from a to b, v from a to d).</summary>
        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4) =>
            CreateFromCorners(corner1, corner2, corner3, corner4, 0.0);

        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4, double tolerance)
        {
            NurbsSurface s = Create(3, false, 2, 2, 2, 2);
            s.m_rows[0].Points.SetPoint(0, corner1); s.m_rows[0].Points.SetPoint(1, corner2);
            s.m_rows[1].Points.SetPoint(0, corner4); s.m_rows[1].Points.SetPoint(1, corner3);
            return s;
        }

        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3) =>
            CreateFromCorners(corner1, corner2, corner3, corner3);

        /// <summary>The surface of straight lines between matching points of two curves.</summary>
        public static NurbsSurface CreateRuledSurface(Curve curveA, Curve curveB)
        {
            if (curveA == null || curveB == null) return null;
            NurbsCurve a = curveA.ToNurbsCurve(), b = curveB.ToNurbsCurve();
            a.Domain = new Interval(0, 1); b.Domain = new Interval(0, 1);
            bool compatible = a.Degree == b.Degree && a.Points.Count == b.Points.Count && a.Knots.SequenceEqual(b.Knots);
            if (!compatible)
            {
                int n = Math.Max(32, Math.Max(a.Points.Count, b.Points.Count) * 4);
                a = new Polyline(Enumerable.Range(0, n + 1).Select(i => curveA.PointAtNormalizedLength((double)i / n))).ToNurbsCurve();
                b = new Polyline(Enumerable.Range(0, n + 1).Select(i => curveB.PointAtNormalizedLength((double)i / n))).ToNurbsCurve();
            }
            NurbsSurface s = new NurbsSurface { m_rows = new[] { a, b }, m_vShape = new NurbsCurve(1, 2) };
            return s;
        }

        public static NurbsSurface CreateExtrusion(Curve profile, Vector3d direction)
        {
            Curve top = profile.DuplicateCurve();
            top.Translate(direction);
            return CreateRuledSurface(profile, top);
        }
    }

    public partial class NurbsSurfacePointList
    {
        private readonly NurbsSurface m_s;
        internal NurbsSurfacePointList(NurbsSurface s) { m_s = s; }
        public int CountU => m_s.m_rows[0].Points.Count;
        public int CountV => m_s.m_rows.Length;
        public ControlPoint GetControlPoint(int u, int v) => m_s.m_rows[v].Points[u];
        public bool SetControlPoint(int u, int v, ControlPoint cp) { m_s.m_rows[v].Points[u] = cp; return true; }
        public bool GetPoint(int u, int v, out Point3d point) { point = m_s.m_rows[v].Points[u].Location; return true; }
        public bool SetPoint(int u, int v, Point3d point) => m_s.m_rows[v].Points.SetPoint(u, point);
        public bool SetPoint(int u, int v, Point3d point, double weight) => m_s.m_rows[v].Points.SetPoint(u, point, weight);
        public bool SetPoint(int u, int v, double x, double y, double z) => SetPoint(u, v, new Point3d(x, y, z));
        public double GetWeight(int u, int v) => m_s.m_rows[v].Points[u].Weight;
        public bool SetWeight(int u, int v, double weight) => m_s.m_rows[v].Points.SetWeight(u, weight);
    }

    public partial class NurbsSurfaceKnotList
    {
        private readonly NurbsSurface m_s;
        private readonly int m_dir;
        internal NurbsSurfaceKnotList(NurbsSurface s, int direction) { m_s = s; m_dir = direction; }
        public int Count => m_dir == 0 ? m_s.m_rows[0].Knots.Count : m_s.m_vShape.Knots.Count;
        public double this[int index]
        {
            get => m_dir == 0 ? m_s.m_rows[0].Knots[index] : m_s.m_vShape.Knots[index];
            set { if (m_dir == 0) foreach (NurbsCurve r in m_s.m_rows) r.Knots[index] = value; else m_s.m_vShape.Knots[index] = value; }
        }
    }

    /// <summary>A profile curve moved along a straight path (u along the profile, v along the path).</summary>
    public partial class Extrusion : Surface
    {
        private Curve m_profile;
        private Vector3d m_path;
        private Interval m_dv = new Interval(0, 1);
        private bool m_capped;

        internal Extrusion(Curve profile, Vector3d path) { m_profile = profile.DuplicateCurve(); m_path = path; }

        public override ObjectType ObjectType => ObjectType.Extrusion;
        public Curve Profile => m_profile;
        public Vector3d PathVector => m_path;
        public bool IsCapped => m_capped;

        /// <summary>Extrudes a planar profile along its plane's normal by the height, optionally capped.</summary>
        public static Extrusion Create(Curve planarCurve, double height, bool cap)
        {
            if (planarCurve == null || !planarCurve.TryGetPlane(out Plane plane)) return null;
            if (planarCurve.IsClosed && planarCurve.ClosedCurveOrientation(plane) == CurveOrientation.Clockwise) plane.Flip();
            return new Extrusion(planarCurve, plane.ZAxis * height) { m_capped = cap && planarCurve.IsClosed };
        }

        public static Extrusion CreateBoxExtrusion(Box box, bool cap)
        {
            Curve rect = new Rectangle3d(new Plane(box.PointAt(0, 0, 0), box.Plane.XAxis, box.Plane.YAxis), box.X.Length, box.Y.Length).ToNurbsCurve();
            return new Extrusion(new PolylineCurve(rect.Samples()), box.Plane.ZAxis * box.Z.Length) { m_capped = cap };
        }

        public override Interval Domain(int direction) => direction == 0 ? m_profile.Domain : m_dv;
        public override bool SetDomain(int direction, Interval domain) { if (direction == 0) m_profile.Domain = domain; else m_dv = domain; return true; }
        public override Point3d PointAt(double u, double v) => m_profile.PointAt(u) + m_path * m_dv.NormalizedParameterAt(v);
        internal override int SampleCount(int direction) => direction == 0 ? Math.Max(1, m_profile.SampleParameters().Count - 1) : 1;
        public override Curve IsoCurve(int direction, double constantParameter)
        {
            if (direction == 0) { Curve c = m_profile.DuplicateCurve(); c.Translate(m_path * m_dv.NormalizedParameterAt(constantParameter)); return c; }
            Point3d p = m_profile.PointAt(constantParameter);
            return new LineCurve(new Line(p, p + m_path), m_dv.T0, m_dv.T1);
        }
        public override bool Transform(Transform xform)
        {
            Point3d a = m_profile.PointAtStart, b = a + m_path;
            a.Transform(xform); b.Transform(xform);
            m_profile.Transform(xform);
            m_path = b - a;
            return true;
        }
        public override GeometryBase Duplicate() => new Extrusion(m_profile, m_path) { m_dv = m_dv, m_capped = m_capped };
        public override Surface Transpose(bool inPlace) => new TransposedSurface(this);
        public override NurbsSurface ToNurbsSurface() { NurbsSurface s = NurbsSurface.CreateExtrusion(m_profile, m_path); s.SetDomain(0, m_profile.Domain); s.SetDomain(1, m_dv); return s; }

        public override Brep ToBrep() => ToBrep(true);

        public Brep ToBrep(bool splitKinkyFaces)
        {
            Brep b = new Brep();
            if (m_profile.TryGetPolyline(out Polyline pl) && splitKinkyFaces)
            {
                for (int i = 0; i + 1 < pl.Count; i++)
                    b.AddSurfaceFace(NurbsSurface.CreateFromCorners(pl[i], pl[i + 1], pl[i + 1] + m_path, pl[i] + m_path));
            }
            else b.AddSurfaceFace(this);
            if (m_capped)
            {
                Brep[] bottom = Brep.CreatePlanarBreps(m_profile, RhinoMath.SqrtEpsilon);
                Curve top = m_profile.DuplicateCurve(); top.Translate(m_path);
                Brep[] upper = Brep.CreatePlanarBreps(top, RhinoMath.SqrtEpsilon);
                if (bottom != null) foreach (Brep x in bottom) b.Append(x);
                if (upper != null) foreach (Brep x in upper) b.Append(x);
            }
            return b;
        }
    }
}
