// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: an orthonormal frame.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry
{
    [Serializable]
    public partial struct Plane : IEquatable<Plane>
    {
        private Point3d m_origin;
        private Vector3d m_x, m_y, m_z;

        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            m_origin = origin;
            Vector3d x = xDirection; x.Unitize();
            Vector3d z = Vector3d.CrossProduct(xDirection, yDirection); z.Unitize();
            Vector3d y = Vector3d.CrossProduct(z, x); y.Unitize();
            m_x = x; m_y = y; m_z = z;
        }

        public Plane(Point3d origin, Vector3d normal)
        {
            m_origin = origin;
            Vector3d z = normal; z.Unitize();
            Vector3d x = Vector3d.Zero; x.PerpendicularTo(z); x.Unitize();
            Vector3d y = Vector3d.CrossProduct(z, x); y.Unitize();
            m_x = x; m_y = y; m_z = z;
        }

        public Plane(Point3d a, Point3d b, Point3d c) : this(a, b - a, c - a) { }

        public Plane(double a, double b, double c, double d)
        {
            Vector3d n = new Vector3d(a, b, c);
            double l = n.Length;
            Point3d o = l > 0 ? new Point3d(-d * a / (l * l), -d * b / (l * l), -d * c / (l * l)) : Point3d.Origin;
            this = new Plane(o, n);
        }

        public Plane(Plane other) { this = other; }

        public Point3d Origin { get => m_origin; set => m_origin = value; }
        public double OriginX { get => m_origin.X; set => m_origin.X = value; }
        public double OriginY { get => m_origin.Y; set => m_origin.Y = value; }
        public double OriginZ { get => m_origin.Z; set => m_origin.Z = value; }
        public Vector3d XAxis { get => m_x; set => m_x = value; }
        public Vector3d YAxis { get => m_y; set => m_y = value; }
        public Vector3d ZAxis { get => m_z; set => m_z = value; }
        public Vector3d Normal => m_z;

        public static Plane WorldXY => new Plane { m_origin = Point3d.Origin, m_x = Vector3d.XAxis, m_y = Vector3d.YAxis, m_z = Vector3d.ZAxis };
        public static Plane WorldYZ => new Plane { m_origin = Point3d.Origin, m_x = Vector3d.YAxis, m_y = Vector3d.ZAxis, m_z = Vector3d.XAxis };
        public static Plane WorldZX => new Plane { m_origin = Point3d.Origin, m_x = Vector3d.ZAxis, m_y = Vector3d.XAxis, m_z = Vector3d.YAxis };
        public static Plane Unset => new Plane { m_origin = Point3d.Unset, m_x = Vector3d.Unset, m_y = Vector3d.Unset, m_z = Vector3d.Unset };

        public bool IsValid
        {
            get
            {
                if (!m_origin.IsValid || !m_x.IsValid || !m_y.IsValid || !m_z.IsValid) return false;
                if (Math.Abs(m_x.Length - 1) > 1e-6 || Math.Abs(m_y.Length - 1) > 1e-6 || Math.Abs(m_z.Length - 1) > 1e-6) return false;
                return Math.Abs(m_x * m_y) < 1e-6 && Math.Abs(m_y * m_z) < 1e-6 && Math.Abs(m_z * m_x) < 1e-6;
            }
        }

        public Point3d PointAt(double u, double v) => m_origin + u * m_x + v * m_y;
        public Point3d PointAt(double u, double v, double w) => m_origin + u * m_x + v * m_y + w * m_z;

        public double[] GetPlaneEquation() => new[] { m_z.X, m_z.Y, m_z.Z, -(m_z.X * m_origin.X + m_z.Y * m_origin.Y + m_z.Z * m_origin.Z) };
        public double ValueAt(Point3d p) => (p - m_origin) * m_z;
        public double DistanceTo(Point3d p) => (p - m_origin) * m_z;

        public Point3d ClosestPoint(Point3d p) => p - ((p - m_origin) * m_z) * m_z;

        public bool ClosestParameter(Point3d p, out double s, out double t)
        {
            Vector3d v = p - m_origin;
            s = v * m_x;
            t = v * m_y;
            return true;
        }

        public bool RemapToPlaneSpace(Point3d ptSample, out Point3d ptPlane)
        {
            Vector3d v = ptSample - m_origin;
            ptPlane = new Point3d(v * m_x, v * m_y, v * m_z);
            return true;
        }

        public bool Transform(Transform xform)
        {
            if (!xform.IsValid) return false;
            Point3d o = m_origin; o.Transform(xform);
            Point3d px = m_origin + m_x; px.Transform(xform);
            Point3d py = m_origin + m_y; py.Transform(xform);
            Vector3d x = px - o, y = py - o;
            if (x.IsTiny() || y.IsTiny()) return false;
            this = new Plane(o, x, y);
            return true;
        }

        public bool Translate(Vector3d delta) { m_origin += delta; return true; }

        public bool Rotate(double angle, Vector3d axis) => Rotate(angle, axis, m_origin);
        public bool Rotate(double angle, Vector3d axis, Point3d centerOfRotation) =>
            Transform(Geometry.Transform.Rotation(angle, axis, centerOfRotation));

        public void Flip()
        {
            Vector3d x = m_x;
            m_x = m_y; m_y = x; m_z = -m_z;
        }

        public Plane Clone() => this;

        public bool ExtendThroughBox(BoundingBox box, out Interval s, out Interval t)
        {
            s = Interval.Unset; t = Interval.Unset;
            if (!box.IsValid) return false;
            double s0 = double.MaxValue, s1 = double.MinValue, t0 = double.MaxValue, t1 = double.MinValue;
            foreach (Point3d c in box.GetCorners())
            {
                ClosestParameter(c, out double u, out double v);
                s0 = Math.Min(s0, u); s1 = Math.Max(s1, u); t0 = Math.Min(t0, v); t1 = Math.Max(t1, v);
            }
            s = new Interval(s0, s1); t = new Interval(t0, t1);
            return true;
        }

        public bool ExtendThroughBox(Box box, out Interval s, out Interval t) => ExtendThroughBox(box.BoundingBox, out s, out t);

        /// <summary>Least squares plane through the points (normal from the smallest spread).</summary>
        public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane)
        {
            plane = Unset;
            List<Point3d> pts = new List<Point3d>(points);
            if (pts.Count < 3) return PlaneFitResult.Failure;
            Point3d c = Point3d.Origin;
            foreach (Point3d p in pts) c += p;
            c /= pts.Count;
            double[,] m = new double[3, 3];
            foreach (Point3d p in pts)
            {
                Vector3d d = p - c;
                for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) m[i, j] += d[i] * d[j];
            }
            Vector3d normal = SmallestEigenVector(m);
            if (normal.IsZero) return PlaneFitResult.Failure;
            // the normal points up (or along +X, +Y when the points stand vertical)
            if (normal.Z < -1e-9 || (Math.Abs(normal.Z) <= 1e-9 && (normal.X < -1e-9 || (Math.Abs(normal.X) <= 1e-9 && normal.Y < 0)))) normal = -normal;
            plane = new Plane(c, normal);
            double max = 0;
            foreach (Point3d p in pts) max = Math.Max(max, Math.Abs(plane.DistanceTo(p)));
            return max <= RhinoMath.SqrtEpsilon ? PlaneFitResult.Success : PlaneFitResult.Inconclusive;
        }

        private static Vector3d SmallestEigenVector(double[,] m)
        {
            // the smallest eigenvalue in closed form; its vector is the widest cross product of two rows of m - λI
            double q = (m[0, 0] + m[1, 1] + m[2, 2]) / 3;
            double p1 = m[0, 1] * m[0, 1] + m[0, 2] * m[0, 2] + m[1, 2] * m[1, 2];
            double p2 = (m[0, 0] - q) * (m[0, 0] - q) + (m[1, 1] - q) * (m[1, 1] - q) + (m[2, 2] - q) * (m[2, 2] - q) + 2 * p1;
            double pp = Math.Sqrt(p2 / 6);
            if (pp > 0)
            {
                double[,] bm = new double[3, 3];
                for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) bm[i, j] = (m[i, j] - (i == j ? q : 0)) / pp;
                double det = bm[0, 0] * (bm[1, 1] * bm[2, 2] - bm[1, 2] * bm[2, 1]) - bm[0, 1] * (bm[1, 0] * bm[2, 2] - bm[1, 2] * bm[2, 0])
                           + bm[0, 2] * (bm[1, 0] * bm[2, 1] - bm[1, 1] * bm[2, 0]);
                double phi = Math.Acos(Math.Max(-1, Math.Min(1, det / 2))) / 3;
                double smallest = q + 2 * pp * Math.Cos(phi + 2 * Math.PI / 3);
                Vector3d r0 = new Vector3d(m[0, 0] - smallest, m[0, 1], m[0, 2]);
                Vector3d r1 = new Vector3d(m[1, 0], m[1, 1] - smallest, m[1, 2]);
                Vector3d r2 = new Vector3d(m[2, 0], m[2, 1], m[2, 2] - smallest);
                Vector3d best = new[] { Vector3d.CrossProduct(r0, r1), Vector3d.CrossProduct(r0, r2), Vector3d.CrossProduct(r1, r2) }
                    .OrderByDescending(x => x.Length).First();
                if (best.Length > 1e-9 * pp * pp && best.Unitize()) return best;
            }
            // no single smallest direction: inverse power iteration on the shifted matrix
            double trace = m[0, 0] + m[1, 1] + m[2, 2];
            double[,] a = new double[3, 3];
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) a[i, j] = (i == j ? trace : 0) - m[i, j];
            Vector3d v = new Vector3d(0.3, 0.5, 0.8);
            for (int k = 0; k < 100; k++)
            {
                Vector3d w = new Vector3d(a[0, 0] * v.X + a[0, 1] * v.Y + a[0, 2] * v.Z,
                                          a[1, 0] * v.X + a[1, 1] * v.Y + a[1, 2] * v.Z,
                                          a[2, 0] * v.X + a[2, 1] * v.Y + a[2, 2] * v.Z);
                if (!w.Unitize()) return trace == 0 ? Vector3d.ZAxis : v;
                v = w;
            }
            return v;
        }

        public static bool operator ==(Plane a, Plane b) => a.m_origin == b.m_origin && a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z;
        public static bool operator !=(Plane a, Plane b) => !(a == b);
        public bool Equals(Plane other) => this == other;
        public bool EpsilonEquals(Plane other, double epsilon) =>
            m_origin.EpsilonEquals(other.m_origin, epsilon) && m_x.EpsilonEquals(other.m_x, epsilon) &&
            m_y.EpsilonEquals(other.m_y, epsilon) && m_z.EpsilonEquals(other.m_z, epsilon);
        public override bool Equals(object obj) => obj is Plane p && this == p;
        public override int GetHashCode() => m_origin.GetHashCode() ^ m_z.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Origin={0} XAxis={1}, YAxis={2}, ZAxis={3}", m_origin, m_x, m_y, m_z);
    }

    public enum PlaneFitResult { Success = 0, Inconclusive = 1, Failure = -1 }
}
