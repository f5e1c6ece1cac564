// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a 4x4 transformation matrix.
using System;

namespace Rhino.Geometry
{
    public enum TransformSimilarityType { OrientationReversing = -1, NotSimilarity = 0, OrientationPreserving = 1 }

    [Serializable]
    public partial struct Transform : IEquatable<Transform>
    {
        public double M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33;

        public Transform(double diagonalValue)
        {
            this = default;
            M00 = M11 = M22 = diagonalValue;
            M33 = 1.0;
        }

        public static Transform Identity => new Transform(1.0);
        public static Transform ZeroTransformation => new Transform { M33 = 1.0 };
        public static Transform Unset
        {
            get
            {
                Transform t = new Transform();
                for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) t[r, c] = RhinoMath.UnsetValue;
                return t;
            }
        }

        public double this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return M00; case 1: return M01; case 2: return M02; case 3: return M03;
                    case 4: return M10; case 5: return M11; case 6: return M12; case 7: return M13;
                    case 8: return M20; case 9: return M21; case 10: return M22; case 11: return M23;
                    case 12: return M30; case 13: return M31; case 14: return M32; case 15: return M33;
                }
                throw new IndexOutOfRangeException();
            }
            set
            {
                switch (row * 4 + column)
                {
                    case 0: M00 = value; break; case 1: M01 = value; break; case 2: M02 = value; break; case 3: M03 = value; break;
                    case 4: M10 = value; break; case 5: M11 = value; break; case 6: M12 = value; break; case 7: M13 = value; break;
                    case 8: M20 = value; break; case 9: M21 = value; break; case 10: M22 = value; break; case 11: M23 = value; break;
                    case 12: M30 = value; break; case 13: M31 = value; break; case 14: M32 = value; break; case 15: M33 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public bool IsValid
        {
            get
            {
                for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) if (!RhinoMath.IsValidDouble(this[r, c])) return false;
                return true;
            }
        }

        public bool IsIdentity => this == Identity;

        public double Determinant
        {
            get
            {
                double[,] m = ToArray();
                return Det4(m);
            }
        }

        public TransformSimilarityType SimilarityType
        {
            get
            {
                if (M30 != 0 || M31 != 0 || M32 != 0 || M33 != 1) return TransformSimilarityType.NotSimilarity;
                Vector3d x = new Vector3d(M00, M10, M20), y = new Vector3d(M01, M11, M21), z = new Vector3d(M02, M12, M22);
                double lx = x.Length, ly = y.Length, lz = z.Length;
                if (lx <= 0) return TransformSimilarityType.NotSimilarity;
                double tol = 1e-9 * Math.Max(1, lx);
                if (Math.Abs(lx - ly) > tol || Math.Abs(lx - lz) > tol) return TransformSimilarityType.NotSimilarity;
                if (Math.Abs(x * y) > tol * lx || Math.Abs(y * z) > tol * lx || Math.Abs(z * x) > tol * lx) return TransformSimilarityType.NotSimilarity;
                return Vector3d.CrossProduct(x, y) * z > 0 ? TransformSimilarityType.OrientationPreserving : TransformSimilarityType.OrientationReversing;
            }
        }

        public static Transform Translation(Vector3d motion) => Translation(motion.X, motion.Y, motion.Z);
        public static Transform Translation(double dx, double dy, double dz)
        {
            Transform t = Identity;
            t.M03 = dx; t.M13 = dy; t.M23 = dz;
            return t;
        }

        public static Transform Scale(Point3d anchor, double scaleFactor) => Scale(new Plane(anchor, Vector3d.XAxis, Vector3d.YAxis), scaleFactor, scaleFactor, scaleFactor);

        public static Transform Scale(Plane plane, double xScaleFactor, double yScaleFactor, double zScaleFactor)
        {
            Transform s = Identity;
            s.M00 = xScaleFactor; s.M11 = yScaleFactor; s.M22 = zScaleFactor;
            return ChangeBasis(plane, Plane.WorldXY) * s * ChangeBasis(Plane.WorldXY, plane);
        }

        /// <summary>Rotation by the angle in radians about the axis through the center.</summary>
        public static Transform Rotation(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) =>
            Rotation(Math.Sin(angleRadians), Math.Cos(angleRadians), rotationAxis, rotationCenter);

        public static Transform Rotation(double angleRadians, Point3d rotationCenter) =>
            Rotation(angleRadians, Vector3d.ZAxis, rotationCenter);

        public static Transform Rotation(double sinAngle, double cosAngle, Vector3d rotationAxis, Point3d rotationCenter)
        {
            Vector3d a = rotationAxis;
            if (!a.Unitize()) return Identity;
            double s = sinAngle, c = cosAngle, t = 1 - c;
            Transform r = Identity;
            r.M00 = t * a.X * a.X + c; r.M01 = t * a.X * a.Y - s * a.Z; r.M02 = t * a.X * a.Z + s * a.Y;
            r.M10 = t * a.X * a.Y + s * a.Z; r.M11 = t * a.Y * a.Y + c; r.M12 = t * a.Y * a.Z - s * a.X;
            r.M20 = t * a.X * a.Z - s * a.Y; r.M21 = t * a.Y * a.Z + s * a.X; r.M22 = t * a.Z * a.Z + c;
            return Translation(new Vector3d(rotationCenter)) * r * Translation(-new Vector3d(rotationCenter));
        }

        /// <summary>The rotation that turns the start direction into the end direction about the center.</summary>
        public static Transform Rotation(Vector3d startDirection, Vector3d endDirection, Point3d rotationCenter)
        {
            Vector3d a = startDirection, b = endDirection;
            if (!a.Unitize() || !b.Unitize()) return Identity;
            Vector3d axis = Vector3d.CrossProduct(a, b);
            double sin = axis.Length, cos = a * b;
            if (sin < 1e-12)
            {
                if (cos > 0) return Identity;
                Vector3d p = Vector3d.Zero; p.PerpendicularTo(a);
                return Rotation(Math.PI, p, rotationCenter);
            }
            return Rotation(sin, cos, axis, rotationCenter);
        }

        public static Transform Rotation(Vector3d x0, Vector3d y0, Vector3d z0, Vector3d x1, Vector3d y1, Vector3d z1) =>
            PlaneToPlane(new Plane(Point3d.Origin, x0, y0), new Plane(Point3d.Origin, x1, y1));

        /// <summary>Maps the first plane's frame onto the second's.</summary>
        public static Transform PlaneToPlane(Plane plane0, Plane plane1)
        {
            return ChangeBasis(plane1, Plane.WorldXY) * ChangeBasis(Plane.WorldXY, plane0);
        }

        /// <summary>Turns coordinates in plane0's frame into coordinates in plane1's frame (WorldXY's frame is world coordinates).</summary>
        public static Transform ChangeBasis(Plane plane0, Plane plane1)
        {
            // world point of plane0 coordinates (a,b,c): O0 + a X0 + b Y0 + c Z0; expressed in plane1: dot with axes
            Transform f0 = Identity; // plane0 coords -> world
            f0.M00 = plane0.XAxis.X; f0.M01 = plane0.YAxis.X; f0.M02 = plane0.ZAxis.X; f0.M03 = plane0.Origin.X;
            f0.M10 = plane0.XAxis.Y; f0.M11 = plane0.YAxis.Y; f0.M12 = plane0.ZAxis.Y; f0.M13 = plane0.Origin.Y;
            f0.M20 = plane0.XAxis.Z; f0.M21 = plane0.YAxis.Z; f0.M22 = plane0.ZAxis.Z; f0.M23 = plane0.Origin.Z;
            Transform g1 = Identity; // world -> plane1 coords
            Vector3d o = new Vector3d(plane1.Origin);
            g1.M00 = plane1.XAxis.X; g1.M01 = plane1.XAxis.Y; g1.M02 = plane1.XAxis.Z; g1.M03 = -(plane1.XAxis * o);
            g1.M10 = plane1.YAxis.X; g1.M11 = plane1.YAxis.Y; g1.M12 = plane1.YAxis.Z; g1.M13 = -(plane1.YAxis * o);
            g1.M20 = plane1.ZAxis.X; g1.M21 = plane1.ZAxis.Y; g1.M22 = plane1.ZAxis.Z; g1.M23 = -(plane1.ZAxis * o);
            return g1 * f0;
        }

        public static Transform Mirror(Plane mirrorPlane)
        {
            Vector3d n = mirrorPlane.ZAxis;
            Transform m = Identity;
            m.M00 = 1 - 2 * n.X * n.X; m.M01 = -2 * n.X * n.Y; m.M02 = -2 * n.X * n.Z;
            m.M10 = -2 * n.Y * n.X; m.M11 = 1 - 2 * n.Y * n.Y; m.M12 = -2 * n.Y * n.Z;
            m.M20 = -2 * n.Z * n.X; m.M21 = -2 * n.Z * n.Y; m.M22 = 1 - 2 * n.Z * n.Z;
            Vector3d o = new Vector3d(mirrorPlane.Origin);
            return Translation(o) * m * Translation(-o);
        }

        public static Transform Mirror(Point3d pointOnMirrorPlane, Vector3d normalToMirrorPlane) =>
            Mirror(new Plane(pointOnMirrorPlane, normalToMirrorPlane));

        /// <summary>Projection onto the plane along its normal.</summary>
        public static Transform PlanarProjection(Plane plane) => ProjectAlong(plane, plane.ZAxis);

        /// <summary>Projection onto the plane along the direction.</summary>
        public static Transform ProjectAlong(Plane plane, Vector3d direction)
        {
            Vector3d n = plane.ZAxis, d = direction;
            double dn = d * n;
            if (Math.Abs(dn) < 1e-15) return Unset;
            // p' = p - ((p - o).n / d.n) d
            Vector3d o = new Vector3d(plane.Origin);
            double on = o * n;
            Transform t = Identity;
            t.M00 = 1 - d.X * n.X / dn; t.M01 = -d.X * n.Y / dn; t.M02 = -d.X * n.Z / dn; t.M03 = d.X * on / dn;
            t.M10 = -d.Y * n.X / dn; t.M11 = 1 - d.Y * n.Y / dn; t.M12 = -d.Y * n.Z / dn; t.M13 = d.Y * on / dn;
            t.M20 = -d.Z * n.X / dn; t.M21 = -d.Z * n.Y / dn; t.M22 = 1 - d.Z * n.Z / dn; t.M23 = d.Z * on / dn;
            return t;
        }

        /// <summary>The linear map about the plane's origin that sends the plane's X, Y and Z axes to x, y and z.</summary>
        public static Transform Shear(Plane plane, Vector3d x, Vector3d y, Vector3d z)
        {
            Transform toPlane = ChangeBasis(Plane.WorldXY, plane);
            Transform s = Identity;
            s.M00 = x.X; s.M01 = y.X; s.M02 = z.X;
            s.M10 = x.Y; s.M11 = y.Y; s.M12 = z.Y;
            s.M20 = x.Z; s.M21 = y.Z; s.M22 = z.Z;
            Vector3d o = new Vector3d(plane.Origin);
            return Translation(o) * s * toPlane;
        }

        public bool TryGetInverse(out Transform inverseTransform)
        {
            double[,] m = ToArray();
            double[,] inv = new double[4, 4];
            for (int i = 0; i < 4; i++) inv[i, i] = 1;
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 4; r++) if (Math.Abs(m[r, col]) > Math.Abs(m[pivot, col])) pivot = r;
                if (Math.Abs(m[pivot, col]) < 1e-300) { inverseTransform = Unset; return false; }
                if (pivot != col)
                    for (int k = 0; k < 4; k++)
                    {
                        (m[col, k], m[pivot, k]) = (m[pivot, k], m[col, k]);
                        (inv[col, k], inv[pivot, k]) = (inv[pivot, k], inv[col, k]);
                    }
                double p = m[col, col];
                for (int k = 0; k < 4; k++) { m[col, k] /= p; inv[col, k] /= p; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == col) continue;
                    double f = m[r, col];
                    if (f == 0) continue;
                    for (int k = 0; k < 4; k++) { m[r, k] -= f * m[col, k]; inv[r, k] -= f * inv[col, k]; }
                }
            }
            inverseTransform = FromArray(inv);
            return true;
        }

        public Transform Transpose()
        {
            Transform t = new Transform();
            for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) t[r, c] = this[c, r];
            return t;
        }

        public static Transform Multiply(Transform a, Transform b) => a * b;

        public static Transform operator *(Transform a, Transform b)
        {
            Transform t = new Transform();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a[r, k] * b[k, c];
                    t[r, c] = s;
                }
            return t;
        }

        public static Point3d operator *(Transform t, Point3d p) { p.Transform(t); return p; }
        public static Vector3d operator *(Transform t, Vector3d v) { v.Transform(t); return v; }

        private double[,] ToArray()
        {
            double[,] m = new double[4, 4];
            for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) m[r, c] = this[r, c];
            return m;
        }

        private static Transform FromArray(double[,] m)
        {
            Transform t = new Transform();
            for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) t[r, c] = m[r, c];
            return t;
        }

        private static double Det3(double a, double b, double c, double d, double e, double f, double g, double h, double i) =>
            a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);

        private static double Det4(double[,] m)
        {
            double det = 0;
            for (int c = 0; c < 4; c++)
            {
                int c0 = c == 0 ? 1 : 0, c1 = c <= 1 ? 2 : 1, c2 = c <= 2 ? 3 : 2;
                double minor = Det3(m[1, c0], m[1, c1], m[1, c2], m[2, c0], m[2, c1], m[2, c2], m[3, c0], m[3, c1], m[3, c2]);
                det += (c % 2 == 0 ? 1 : -1) * m[0, c] * minor;
            }
            return det;
        }

        public static bool operator ==(Transform a, Transform b)
        {
            for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) if (a[r, c] != b[r, c]) return false;
            return true;
        }
        public static bool operator !=(Transform a, Transform b) => !(a == b);
        public bool Equals(Transform other) => this == other;
        public override bool Equals(object obj) => obj is Transform t && this == t;
        public override int GetHashCode() => M00.GetHashCode() ^ M11.GetHashCode() ^ M22.GetHashCode() ^ M03.GetHashCode();
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "R0=({0},{1},{2},{3}), R1=({4},{5},{6},{7}), R2=({8},{9},{10},{11}), R3=({12},{13},{14},{15})",
            M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33);
    }
}
