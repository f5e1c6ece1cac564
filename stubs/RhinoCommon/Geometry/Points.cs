// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: points and vectors
// with the plain math RenreTor's callers use.
using System;
using System.Globalization;

namespace Rhino.Geometry
{
    [Serializable]
    public partial struct Point3d : IEquatable<Point3d>, IComparable<Point3d>
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(Vector3d v) : this(v.X, v.Y, v.Z) { }
        public Point3d(Point3f p) : this(p.X, p.Y, p.Z) { }
        public Point3d(Point3d p) : this(p.X, p.Y, p.Z) { }

        public static Point3d Origin => new Point3d(0, 0, 0);
        public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);
        public double MaximumCoordinate => Math.Max(Math.Abs(X), Math.Max(Math.Abs(Y), Math.Abs(Z)));

        public double this[int index]
        {
            get => index == 0 ? X : index == 1 ? Y : index == 2 ? Z : throw new IndexOutOfRangeException();
            set { if (index == 0) X = value; else if (index == 1) Y = value; else if (index == 2) Z = value; else throw new IndexOutOfRangeException(); }
        }

        public double DistanceTo(Point3d other) => Math.Sqrt(DistanceToSquared(other));
        public double DistanceToSquared(Point3d other)
        {
            double dx = X - other.X, dy = Y - other.Y, dz = Z - other.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        public void Transform(Transform xform)
        {
            double w = xform.M30 * X + xform.M31 * Y + xform.M32 * Z + xform.M33;
            if (w == 0) w = 1;
            double x = (xform.M00 * X + xform.M01 * Y + xform.M02 * Z + xform.M03) / w;
            double y = (xform.M10 * X + xform.M11 * Y + xform.M12 * Z + xform.M13) / w;
            double z = (xform.M20 * X + xform.M21 * Y + xform.M22 * Z + xform.M23) / w;
            X = x; Y = y; Z = z;
        }

        public void Interpolate(Point3d pA, Point3d pB, double t)
        {
            X = pA.X + t * (pB.X - pA.X);
            Y = pA.Y + t * (pB.Y - pA.Y);
            Z = pA.Z + t * (pB.Z - pA.Z);
        }

        public bool EpsilonEquals(Point3d other, double epsilon) =>
            Math.Abs(X - other.X) <= epsilon && Math.Abs(Y - other.Y) <= epsilon && Math.Abs(Z - other.Z) <= epsilon;

        public static Point3d FromPoint3f(Point3f p) => new Point3d(p.X, p.Y, p.Z);
        public static Point3d Add(Point3d a, Vector3d b) => a + b;
        public static Vector3d Subtract(Point3d a, Point3d b) => a - b;

        public static Point3d operator +(Point3d a, Point3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3d operator +(Point3d a, Vector3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3d operator +(Vector3d a, Point3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3d operator +(Point3d a, Vector3f b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator -(Point3d a, Vector3d b) => new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator -(Point3d a) => new Point3d(-a.X, -a.Y, -a.Z);
        public static Point3d operator *(Point3d a, double t) => new Point3d(a.X * t, a.Y * t, a.Z * t);
        public static Point3d operator *(double t, Point3d a) => new Point3d(a.X * t, a.Y * t, a.Z * t);
        public static Point3d operator /(Point3d a, double t) => new Point3d(a.X / t, a.Y / t, a.Z / t);
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public static bool operator <(Point3d a, Point3d b) => a.CompareTo(b) < 0;
        public static bool operator >(Point3d a, Point3d b) => a.CompareTo(b) > 0;
        public static implicit operator Point3d(Point3f p) => new Point3d(p.X, p.Y, p.Z);
        public static explicit operator Point3d(Vector3d v) => new Point3d(v.X, v.Y, v.Z);
        public static implicit operator Point4d(Point3d p) => new Point4d(p.X, p.Y, p.Z, 1.0);

        public int CompareTo(Point3d other)
        {
            if (X != other.X) return X < other.X ? -1 : 1;
            if (Y != other.Y) return Y < other.Y ? -1 : 1;
            if (Z != other.Z) return Z < other.Z ? -1 : 1;
            return 0;
        }

        public bool Equals(Point3d other) => this == other;
        public override bool Equals(object obj) => obj is Point3d p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
        public string ToString(string format, IFormatProvider provider) =>
            string.Format(provider, "{0},{1},{2}", X.ToString(format, provider), Y.ToString(format, provider), Z.ToString(format, provider));

        public static bool TryParse(string text, out Point3d point)
        {
            point = Unset;
            if (string.IsNullOrWhiteSpace(text)) return false;
            string[] parts = text.Trim('{', '}', '(', ')', ' ').Split(',');
            if (parts.Length != 3) return false;
            if (!double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double x)) return false;
            if (!double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double y)) return false;
            if (!double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double z)) return false;
            point = new Point3d(x, y, z);
            return true;
        }
    }

    [Serializable]
    public partial struct Vector3d : IEquatable<Vector3d>, IComparable<Vector3d>
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(Point3d p) : this(p.X, p.Y, p.Z) { }
        public Vector3d(Vector3d v) : this(v.X, v.Y, v.Z) { }
        public Vector3d(Vector3f v) : this(v.X, v.Y, v.Z) { }

        public static Vector3d Zero => new Vector3d(0, 0, 0);
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Unset => new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);

        public double this[int index]
        {
            get => index == 0 ? X : index == 1 ? Y : index == 2 ? Z : throw new IndexOutOfRangeException();
            set { if (index == 0) X = value; else if (index == 1) Y = value; else if (index == 2) Z = value; else throw new IndexOutOfRangeException(); }
        }

        public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double SquareLength => X * X + Y * Y + Z * Z;
        public bool IsZero => X == 0 && Y == 0 && Z == 0;
        public bool IsUnitVector => Math.Abs(Length - 1.0) <= RhinoMath.SqrtEpsilon;
        public bool IsTiny(double tolerance) => Math.Abs(X) <= tolerance && Math.Abs(Y) <= tolerance && Math.Abs(Z) <= tolerance;
        public bool IsTiny() => IsTiny(RhinoMath.ZeroTolerance);

        public bool Unitize()
        {
            double l = Length;
            if (l <= 0 || !IsValid) return false;
            X /= l; Y /= l; Z /= l;
            return true;
        }

        public void Reverse() { X = -X; Y = -Y; Z = -Z; }

        public void Transform(Transform xform)
        {
            double x = xform.M00 * X + xform.M01 * Y + xform.M02 * Z;
            double y = xform.M10 * X + xform.M11 * Y + xform.M12 * Z;
            double z = xform.M20 * X + xform.M21 * Y + xform.M22 * Z;
            X = x; Y = y; Z = z;
        }

        /// <summary>Rotates this vector about the axis by the angle in radians (right hand rule).</summary>
        public bool Rotate(double angleRadians, Vector3d rotationAxis)
        {
            if (rotationAxis.IsZero) return false;
            Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, Point3d.Origin));
            return true;
        }

        /// <summary>Sets this vector to one perpendicular to the given one.</summary>
        public bool PerpendicularTo(Vector3d other)
        {
            if (other.IsZero) return false;
            Vector3d n = other; n.Unitize();
            Vector3d a = Math.Abs(n.X) <= Math.Abs(n.Y) && Math.Abs(n.X) <= Math.Abs(n.Z) ? XAxis
                       : Math.Abs(n.Y) <= Math.Abs(n.Z) ? YAxis : ZAxis;
            Vector3d p = a - (a * n) * n;
            p.Unitize();
            p *= other.Length;
            X = p.X; Y = p.Y; Z = p.Z;
            return true;
        }

        /// <summary>1 parallel, -1 anti-parallel, 0 neither.</summary>
        public int IsParallelTo(Vector3d other, double angleTolerance)
        {
            double l = Length * other.Length;
            if (l <= 0) return 0;
            double c = (this * other) / l;
            double cosTol = Math.Cos(angleTolerance);
            if (c >= cosTol) return 1;
            if (c <= -cosTol) return -1;
            return 0;
        }
        public int IsParallelTo(Vector3d other) => IsParallelTo(other, RhinoMath.ToRadians(1.0));

        public bool IsPerpendicularTo(Vector3d other, double angleTolerance)
        {
            double l = Length * other.Length;
            if (l <= 0) return false;
            return Math.Abs((this * other) / l) <= Math.Sin(angleTolerance);
        }
        public bool IsPerpendicularTo(Vector3d other) => IsPerpendicularTo(other, RhinoMath.ToRadians(1.0));

        public static Vector3d CrossProduct(Vector3d a, Vector3d b) =>
            new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        public static double Multiply(Vector3d a, Vector3d b) => a * b;
        public static Vector3d Multiply(Vector3d a, double t) => a * t;
        public static Vector3d Add(Vector3d a, Vector3d b) => a + b;
        public static Vector3d Subtract(Vector3d a, Vector3d b) => a - b;
        public static Vector3d Negate(Vector3d a) => -a;
        public static Vector3d Divide(Vector3d a, double t) => a / t;

        /// <summary>Angle in radians between two vectors, 0..pi.</summary>
        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            if (!a.Unitize() || !b.Unitize()) return RhinoMath.UnsetValue;
            double d = Math.Max(-1.0, Math.Min(1.0, a * b));
            return Math.Acos(d);
        }

        /// <summary>Angle in radians measured in the plane from a to b, 0..2pi.</summary>
        public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
        {
            Vector3d pa = a - (a * plane.ZAxis) * plane.ZAxis;
            Vector3d pb = b - (b * plane.ZAxis) * plane.ZAxis;
            if (!pa.Unitize() || !pb.Unitize()) return RhinoMath.UnsetValue;
            double ang = Math.Atan2(CrossProduct(pa, pb) * plane.ZAxis, pa * pb);
            if (ang < 0) ang += 2 * Math.PI;
            return ang;
        }

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(Vector3d a, double t) => new Vector3d(a.X * t, a.Y * t, a.Z * t);
        public static Vector3d operator *(double t, Vector3d a) => new Vector3d(a.X * t, a.Y * t, a.Z * t);
        public static double operator *(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3d operator /(Vector3d a, double t) => new Vector3d(a.X / t, a.Y / t, a.Z / t);
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public static explicit operator Vector3d(Point3d p) => new Vector3d(p.X, p.Y, p.Z);
        public static implicit operator Vector3d(Vector3f v) => new Vector3d(v.X, v.Y, v.Z);

        public int CompareTo(Vector3d other)
        {
            if (X != other.X) return X < other.X ? -1 : 1;
            if (Y != other.Y) return Y < other.Y ? -1 : 1;
            if (Z != other.Z) return Z < other.Z ? -1 : 1;
            return 0;
        }
        public bool EpsilonEquals(Vector3d other, double epsilon) =>
            Math.Abs(X - other.X) <= epsilon && Math.Abs(Y - other.Y) <= epsilon && Math.Abs(Z - other.Z) <= epsilon;
        public bool Equals(Vector3d other) => this == other;
        public override bool Equals(object obj) => obj is Vector3d v && this == v;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
    }

    [Serializable]
    public partial struct Point3f : IEquatable<Point3f>
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public Point3f(float x, float y, float z) { X = x; Y = y; Z = z; }
        public static Point3f Origin => new Point3f(0, 0, 0);
        public static Point3f Unset => new Point3f(RhinoMath.UnsetSingle, RhinoMath.UnsetSingle, RhinoMath.UnsetSingle);
        public bool IsValid => X != RhinoMath.UnsetSingle && Y != RhinoMath.UnsetSingle && Z != RhinoMath.UnsetSingle;
        public double DistanceTo(Point3f other) => ((Point3d)this).DistanceTo(other);
        public void Transform(Transform xform) { Point3d p = this; p.Transform(xform); this = (Point3f)p; }
        public static explicit operator Point3f(Point3d p) => new Point3f((float)p.X, (float)p.Y, (float)p.Z);
        public static Point3f operator +(Point3f a, Vector3f b) => new Point3f(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3f operator -(Point3f a, Point3f b) => new Vector3f(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static bool operator ==(Point3f a, Point3f b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3f a, Point3f b) => !(a == b);
        public bool Equals(Point3f other) => this == other;
        public override bool Equals(object obj) => obj is Point3f p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
    }

    [Serializable]
    public partial struct Vector3f
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public Vector3f(float x, float y, float z) { X = x; Y = y; Z = z; }
        public static Vector3f Zero => new Vector3f(0, 0, 0);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public bool Unitize()
        {
            double l = Length;
            if (l <= 0) return false;
            X = (float)(X / l); Y = (float)(Y / l); Z = (float)(Z / l);
            return true;
        }
        public static explicit operator Vector3f(Vector3d v) => new Vector3f((float)v.X, (float)v.Y, (float)v.Z);
        public static Vector3f operator *(Vector3f a, float t) => new Vector3f(a.X * t, a.Y * t, a.Z * t);
        public static Vector3f operator +(Vector3f a, Vector3f b) => new Vector3f(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3f operator -(Vector3f a) => new Vector3f(-a.X, -a.Y, -a.Z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
    }

    [Serializable]
    public partial struct Point2d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public Point2d(double x, double y) { X = x; Y = y; }
        public double DistanceTo(Point2d other) => Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y);
    }

    [Serializable]
    public partial struct Point2f
    {
        public float X { get; set; }
        public float Y { get; set; }
        public Point2f(float x, float y) { X = x; Y = y; }
        public Point2f(double x, double y) { X = (float)x; Y = (float)y; }
    }

    [Serializable]
    public partial struct Point4d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double W { get; set; }
        public Point4d(double x, double y, double z, double w) { X = x; Y = y; Z = z; W = w; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", X, Y, Z, W);
    }
}
