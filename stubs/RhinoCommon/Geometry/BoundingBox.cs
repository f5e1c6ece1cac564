// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: intervals and axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry
{
    [Serializable]
    public partial struct Interval : IEquatable<Interval>
    {
        public Interval(double t0, double t1) { T0 = t0; T1 = t1; }
        public Interval(Interval other) { T0 = other.T0; T1 = other.T1; }

        public double T0 { get; set; }
        public double T1 { get; set; }
        public static Interval Unset => new Interval(RhinoMath.UnsetValue, RhinoMath.UnsetValue);

        public double this[int index]
        {
            get => index == 0 ? T0 : index == 1 ? T1 : throw new IndexOutOfRangeException();
            set { if (index == 0) T0 = value; else if (index == 1) T1 = value; else throw new IndexOutOfRangeException(); }
        }

        public double Min => Math.Min(T0, T1);
        public double Max => Math.Max(T0, T1);
        public double Mid => 0.5 * (T0 + T1);
        public double Length => T1 - T0;
        public bool IsValid => RhinoMath.IsValidDouble(T0) && RhinoMath.IsValidDouble(T1);
        public bool IsSingleton => IsValid && T0 == T1;
        public bool IsIncreasing => IsValid && T0 < T1;
        public bool IsDecreasing => IsValid && T0 > T1;

        public double ParameterAt(double normalizedParameter) => T0 + normalizedParameter * (T1 - T0);
        public double NormalizedParameterAt(double intervalParameter) => T1 == T0 ? 0 : (intervalParameter - T0) / (T1 - T0);
        public Interval ParameterIntervalAt(Interval normalizedInterval) => new Interval(ParameterAt(normalizedInterval.T0), ParameterAt(normalizedInterval.T1));
        public Interval NormalizedIntervalAt(Interval intervalParameter) => new Interval(NormalizedParameterAt(intervalParameter.T0), NormalizedParameterAt(intervalParameter.T1));

        public bool IncludesParameter(double t) => IncludesParameter(t, false);
        public bool IncludesParameter(double t, bool strict) => strict ? (t > Min && t < Max) : (t >= Min && t <= Max);
        public bool IncludesInterval(Interval interval) => IncludesParameter(interval.T0) && IncludesParameter(interval.T1);

        public void MakeIncreasing() { if (T0 > T1) Swap(); }
        public void Swap() { double t = T0; T0 = T1; T1 = t; }
        public void Reverse() { double t = T0; T0 = -T1; T1 = -t; }
        public void Grow(double value)
        {
            if (!IsValid) { T0 = T1 = value; return; }
            if (IsDecreasing) Swap();
            if (value < T0) T0 = value;
            if (value > T1) T1 = value;
        }

        public static Interval FromUnion(Interval a, Interval b) => new Interval(Math.Min(a.Min, b.Min), Math.Max(a.Max, b.Max));
        public static Interval FromIntersection(Interval a, Interval b)
        {
            double t0 = Math.Max(a.Min, b.Min), t1 = Math.Min(a.Max, b.Max);
            return t0 <= t1 ? new Interval(t0, t1) : Unset;
        }

        public static Interval operator +(Interval a, double n) => new Interval(a.T0 + n, a.T1 + n);
        public static Interval operator -(Interval a, double n) => new Interval(a.T0 - n, a.T1 - n);
        public static Interval operator *(Interval a, double n) => new Interval(a.T0 * n, a.T1 * n);
        public static bool operator ==(Interval a, Interval b) => a.T0 == b.T0 && a.T1 == b.T1;
        public static bool operator !=(Interval a, Interval b) => !(a == b);
        public bool Equals(Interval other) => this == other;
        public bool EpsilonEquals(Interval other, double epsilon) => Math.Abs(T0 - other.T0) <= epsilon && Math.Abs(T1 - other.T1) <= epsilon;
        public override bool Equals(object obj) => obj is Interval i && this == i;
        public override int GetHashCode() => T0.GetHashCode() ^ (T1.GetHashCode() * 397);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", T0, T1);
    }

    [Serializable]
    public partial struct BoundingBox
    {
        private Point3d m_min, m_max;

        public BoundingBox(Point3d min, Point3d max) { m_min = min; m_max = max; }
        public BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
            : this(new Point3d(minX, minY, minZ), new Point3d(maxX, maxY, maxZ)) { }

        public BoundingBox(IEnumerable<Point3d> points)
        {
            this = Empty;
            foreach (Point3d p in points) Union(p);
        }

        public BoundingBox(IEnumerable<Point3d> points, Transform xform)
        {
            this = Empty;
            foreach (Point3d p in points) { Point3d q = p; q.Transform(xform); Union(q); }
        }

        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 1, 1), new Point3d(-1, -1, -1));
        public static BoundingBox Unset => new BoundingBox(Point3d.Unset, Point3d.Unset);

        public Point3d Min { get => m_min; set => m_min = value; }
        public Point3d Max { get => m_max; set => m_max = value; }
        public bool IsValid => m_min.IsValid && m_max.IsValid && m_min.X <= m_max.X && m_min.Y <= m_max.Y && m_min.Z <= m_max.Z;
        public Point3d Center => 0.5 * (m_min + new Vector3d(m_max));
        public Vector3d Diagonal => m_max - m_min;
        public double Volume => IsValid ? (m_max.X - m_min.X) * (m_max.Y - m_min.Y) * (m_max.Z - m_min.Z) : 0;
        public double Area
        {
            get
            {
                if (!IsValid) return 0;
                Vector3d d = Diagonal;
                return 2 * (d.X * d.Y + d.Y * d.Z + d.Z * d.X);
            }
        }

        public bool IsDegenerate(double tolerance) => IsValid && (Diagonal.X <= tolerance || Diagonal.Y <= tolerance || Diagonal.Z <= tolerance);

        public Point3d PointAt(double tx, double ty, double tz) => new Point3d(
            m_min.X + tx * (m_max.X - m_min.X), m_min.Y + ty * (m_max.Y - m_min.Y), m_min.Z + tz * (m_max.Z - m_min.Z));

        public Point3d Corner(bool minX, bool minY, bool minZ) => new Point3d(minX ? m_min.X : m_max.X, minY ? m_min.Y : m_max.Y, minZ ? m_min.Z : m_max.Z);

        /// <summary>Corners: bottom (z min) counter-clockwise from min, then top.</summary>
        public Point3d[] GetCorners()
        {
            if (!IsValid) return null;
            return new[]
            {
                new Point3d(m_min.X, m_min.Y, m_min.Z), new Point3d(m_max.X, m_min.Y, m_min.Z),
                new Point3d(m_max.X, m_max.Y, m_min.Z), new Point3d(m_min.X, m_max.Y, m_min.Z),
                new Point3d(m_min.X, m_min.Y, m_max.Z), new Point3d(m_max.X, m_min.Y, m_max.Z),
                new Point3d(m_max.X, m_max.Y, m_max.Z), new Point3d(m_min.X, m_max.Y, m_max.Z),
            };
        }

        public Line[] GetEdges()
        {
            Point3d[] c = GetCorners();
            if (c == null) return null;
            return new[]
            {
                new Line(c[0], c[1]), new Line(c[1], c[2]), new Line(c[2], c[3]), new Line(c[3], c[0]),
                new Line(c[4], c[5]), new Line(c[5], c[6]), new Line(c[6], c[7]), new Line(c[7], c[4]),
                new Line(c[0], c[4]), new Line(c[1], c[5]), new Line(c[2], c[6]), new Line(c[3], c[7]),
            };
        }

        public bool Contains(Point3d point) => Contains(point, false);
        public bool Contains(Point3d point, bool strict)
        {
            if (!IsValid || !point.IsValid) return false;
            if (strict)
                return point.X > m_min.X && point.X < m_max.X && point.Y > m_min.Y && point.Y < m_max.Y && point.Z > m_min.Z && point.Z < m_max.Z;
            return point.X >= m_min.X && point.X <= m_max.X && point.Y >= m_min.Y && point.Y <= m_max.Y && point.Z >= m_min.Z && point.Z <= m_max.Z;
        }
        public bool Contains(BoundingBox box) => Contains(box, false);
        public bool Contains(BoundingBox box, bool strict) => box.IsValid && Contains(box.Min, strict) && Contains(box.Max, strict);

        public Point3d ClosestPoint(Point3d point) => ClosestPoint(point, false);
        public Point3d ClosestPoint(Point3d point, bool includeInterior)
        {
            Point3d c = new Point3d(
                Math.Max(m_min.X, Math.Min(m_max.X, point.X)),
                Math.Max(m_min.Y, Math.Min(m_max.Y, point.Y)),
                Math.Max(m_min.Z, Math.Min(m_max.Z, point.Z)));
            if (includeInterior || !Contains(point, true)) return c;
            // inside: push to the nearest face
            double[] d = { point.X - m_min.X, m_max.X - point.X, point.Y - m_min.Y, m_max.Y - point.Y, point.Z - m_min.Z, m_max.Z - point.Z };
            int k = 0;
            for (int i = 1; i < 6; i++) if (d[i] < d[k]) k = i;
            switch (k)
            {
                case 0: c.X = m_min.X; break; case 1: c.X = m_max.X; break;
                case 2: c.Y = m_min.Y; break; case 3: c.Y = m_max.Y; break;
                case 4: c.Z = m_min.Z; break; default: c.Z = m_max.Z; break;
            }
            return c;
        }

        public Point3d FurthestPoint(Point3d point) => new Point3d(
            point.X - m_min.X > m_max.X - point.X ? m_min.X : m_max.X,
            point.Y - m_min.Y > m_max.Y - point.Y ? m_min.Y : m_max.Y,
            point.Z - m_min.Z > m_max.Z - point.Z ? m_min.Z : m_max.Z);

        public void Inflate(double amount) => Inflate(amount, amount, amount);
        public void Inflate(double xAmount, double yAmount, double zAmount)
        {
            if (!IsValid) return;
            m_min = new Point3d(m_min.X - xAmount, m_min.Y - yAmount, m_min.Z - zAmount);
            m_max = new Point3d(m_max.X + xAmount, m_max.Y + yAmount, m_max.Z + zAmount);
        }

        public void Union(Point3d point)
        {
            if (!point.IsValid) return;
            if (!IsValid) { m_min = point; m_max = point; return; }
            m_min = new Point3d(Math.Min(m_min.X, point.X), Math.Min(m_min.Y, point.Y), Math.Min(m_min.Z, point.Z));
            m_max = new Point3d(Math.Max(m_max.X, point.X), Math.Max(m_max.Y, point.Y), Math.Max(m_max.Z, point.Z));
        }

        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            Union(other.Min);
            Union(other.Max);
        }

        public static BoundingBox Union(BoundingBox a, BoundingBox b) { a.Union(b); return a; }
        public static BoundingBox Union(BoundingBox box, Point3d point) { box.Union(point); return box; }

        public static BoundingBox Intersection(BoundingBox a, BoundingBox b)
        {
            if (!a.IsValid || !b.IsValid) return Empty;
            Point3d min = new Point3d(Math.Max(a.Min.X, b.Min.X), Math.Max(a.Min.Y, b.Min.Y), Math.Max(a.Min.Z, b.Min.Z));
            Point3d max = new Point3d(Math.Min(a.Max.X, b.Max.X), Math.Min(a.Max.Y, b.Max.Y), Math.Min(a.Max.Z, b.Max.Z));
            BoundingBox r = new BoundingBox(min, max);
            return r.IsValid ? r : Empty;
        }

        public bool Transform(Transform xform)
        {
            if (!IsValid) return false;
            this = new BoundingBox(GetCorners(), xform);
            return true;
        }

        public Box ToBox() => new Box(this);
        public Brep ToBrep() => new Box(this).ToBrep();

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0} - {1}", m_min, m_max);
    }
}
