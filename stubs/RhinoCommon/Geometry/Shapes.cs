// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: rectangles, circles, arcs and boxes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry
{
    public enum PointContainment { Unset = 0, Inside = 1, Outside = 2, Coincident = 3 }

    [Serializable]
    public partial struct Rectangle3d
    {
        private Plane m_plane;
        private Interval m_x, m_y;

        public Rectangle3d(Plane plane, double width, double height) : this(plane, new Interval(0, width), new Interval(0, height)) { }
        public Rectangle3d(Plane plane, Interval width, Interval height) { m_plane = plane; m_x = width; m_y = height; }
        public Rectangle3d(Plane plane, Point3d cornerA, Point3d cornerB)
        {
            m_plane = plane;
            plane.ClosestParameter(cornerA, out double s0, out double t0);
            plane.ClosestParameter(cornerB, out double s1, out double t1);
            m_x = new Interval(s0, s1);
            m_y = new Interval(t0, t1);
        }

        public static Rectangle3d Unset => new Rectangle3d(Plane.Unset, Interval.Unset, Interval.Unset);

        public Plane Plane { get => m_plane; set => m_plane = value; }
        public Interval X { get => m_x; set => m_x = value; }
        public Interval Y { get => m_y; set => m_y = value; }
        public double Width => Math.Abs(m_x.Length);
        public double Height => Math.Abs(m_y.Length);
        public double Area => Width * Height;
        public double Circumference => 2 * (Width + Height);
        public bool IsValid => m_plane.IsValid && m_x.IsValid && m_y.IsValid;
        public Point3d Center => m_plane.PointAt(m_x.Mid, m_y.Mid);
        public BoundingBox BoundingBox => new BoundingBox(new[] { Corner(0), Corner(1), Corner(2), Corner(3) });

        /// <summary>Corners counter-clockwise in the plane: (X.T0,Y.T0), (X.T1,Y.T0), (X.T1,Y.T1), (X.T0,Y.T1).</summary>
        public Point3d Corner(int index)
        {
            switch (index)
            {
                case 0: return m_plane.PointAt(m_x.T0, m_y.T0);
                case 1: return m_plane.PointAt(m_x.T1, m_y.T0);
                case 2: return m_plane.PointAt(m_x.T1, m_y.T1);
                case 3: return m_plane.PointAt(m_x.T0, m_y.T1);
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>Point at normalized parameters along the width and height.</summary>
        public Point3d PointAt(double x, double y) => m_plane.PointAt(m_x.ParameterAt(x), m_y.ParameterAt(y));

        /// <summary>Point along the boundary: 0 = corner 0, 1 = corner 1, … 4 = corner 0 again.</summary>
        public Point3d PointAt(double t)
        {
            t = RhinoMath.Wrap(t, 0, 4);
            int i = (int)Math.Floor(t);
            if (i > 3) i = 3;
            return new Line(Corner(i), Corner((i + 1) % 4)).PointAt(t - i);
        }

        public void MakeIncreasing() { m_x.MakeIncreasing(); m_y.MakeIncreasing(); }

        public bool Transform(Transform xform)
        {
            Point3d a = Corner(0), b = Corner(1), d = Corner(3);
            a.Transform(xform); b.Transform(xform); d.Transform(xform);
            Vector3d vx = b - a, vy = d - a;
            if (vx.IsTiny() || vy.IsTiny()) return false;
            this = new Rectangle3d(new Plane(a, vx, vy), new Interval(0, vx.Length), new Interval(0, vy.Length));
            return true;
        }

        public PointContainment Contains(Point3d pt) => Contains(pt, RhinoMath.ZeroTolerance);
        public PointContainment Contains(Point3d pt, double tolerance)
        {
            m_plane.ClosestParameter(pt, out double s, out double t);
            Interval x = m_x, y = m_y; x.MakeIncreasing(); y.MakeIncreasing();
            if (s < x.T0 - tolerance || s > x.T1 + tolerance || t < y.T0 - tolerance || t > y.T1 + tolerance) return PointContainment.Outside;
            if (s < x.T0 + tolerance || s > x.T1 - tolerance || t < y.T0 + tolerance || t > y.T1 - tolerance) return PointContainment.Coincident;
            return PointContainment.Inside;
        }

        public Point3d ClosestPoint(Point3d point) => ToPolyline().ClosestPoint(point);

        public Polyline ToPolyline() => new Polyline { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) };
        public NurbsCurve ToNurbsCurve() => ToPolyline().ToNurbsCurve();

        /// <summary>The rectangle through four corner points when they form one.</summary>
        public static Rectangle3d CreateFromPolyline(IEnumerable<Point3d> polyline)
        {
            List<Point3d> p = new List<Point3d>(polyline);
            if (p.Count == 5 && p[0].DistanceTo(p[4]) <= RhinoMath.ZeroTolerance) p.RemoveAt(4);
            if (p.Count != 4) return Unset;
            Vector3d x = p[1] - p[0], y = p[3] - p[0];
            if (x.IsTiny() || y.IsTiny()) return Unset;
            return new Rectangle3d(new Plane(p[0], x, y), new Interval(0, x.Length), new Interval(0, y.Length));
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "R:{0} (W:{1} H:{2})", m_plane.Origin, Width, Height);
    }

    [Serializable]
    public partial struct Circle
    {
        public Circle(double radius) : this(Plane.WorldXY, radius) { }
        public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
        public Circle(Point3d center, double radius) : this(new Plane(center, Vector3d.XAxis, Vector3d.YAxis), radius) { }
        public Circle(Plane plane, Point3d center, double radius) { plane.Origin = center; Plane = plane; Radius = radius; }

        /// <summary>The circle through three points.</summary>
        public Circle(Point3d a, Point3d b, Point3d c)
        {
            Vector3d ab = b - a, ac = c - a;
            Vector3d n = Vector3d.CrossProduct(ab, ac);
            double n2 = n * n;
            if (n2 <= 0) { this = Unset; return; }
            Vector3d toCenter = (Vector3d.CrossProduct(n, ab) * (ac * ac) + Vector3d.CrossProduct(ac, n) * (ab * ab)) / (2 * n2);
            Point3d center = a + toCenter;
            Vector3d x = a - center;
            Plane = new Plane(center, x, Vector3d.CrossProduct(n, x));
            Radius = toCenter.Length;
        }

        public static Circle Unset => new Circle(Plane.Unset, RhinoMath.UnsetValue);

        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public double Diameter { get => 2 * Radius; set => Radius = value / 2; }
        public Point3d Center { get => Plane.Origin; set { Plane p = Plane; p.Origin = value; Plane = p; } }
        public Vector3d Normal => Plane.ZAxis;
        public double Circumference => 2 * Math.PI * Math.Abs(Radius);
        public bool IsValid => Plane.IsValid && RhinoMath.IsValidDouble(Radius) && Radius > 0;
        public BoundingBox BoundingBox
        {
            get
            {
                Vector3d x = Plane.XAxis, y = Plane.YAxis;
                Vector3d r = new Vector3d(Math.Sqrt(x.X * x.X + y.X * y.X), Math.Sqrt(x.Y * x.Y + y.Y * y.Y), Math.Sqrt(x.Z * x.Z + y.Z * y.Z)) * Math.Abs(Radius);
                return new BoundingBox(Center - r, Center + r);
            }
        }

        public Point3d PointAt(double t) => Plane.Origin + Radius * Math.Cos(t) * Plane.XAxis + Radius * Math.Sin(t) * Plane.YAxis;
        public Vector3d TangentAt(double t) { Vector3d v = -Math.Sin(t) * Plane.XAxis + Math.Cos(t) * Plane.YAxis; v.Unitize(); return v; }

        public bool ClosestParameter(Point3d testPoint, out double t)
        {
            Plane.ClosestParameter(testPoint, out double s, out double u);
            t = (s == 0 && u == 0) ? 0 : Math.Atan2(u, s);
            if (t < 0) t += 2 * Math.PI;
            return true;
        }

        public Point3d ClosestPoint(Point3d testPoint) { ClosestParameter(testPoint, out double t); return PointAt(t); }

        public bool Transform(Transform xform)
        {
            Plane p = Plane;
            Point3d rx = Plane.Origin + Plane.XAxis * Radius; rx.Transform(xform);
            if (!p.Transform(xform)) return false;
            Radius = rx.DistanceTo(p.Origin);
            Plane = p;
            return true;
        }

        public void Reverse() { Plane p = Plane; p.YAxis = -p.YAxis; p.ZAxis = -p.ZAxis; Plane = p; }

        public NurbsCurve ToNurbsCurve() => NurbsCurve.CreateFromCircle(this);
        public NurbsCurve ToNurbsCurve(int degree, int cvCount) => NurbsCurve.CreateFromCircle(this);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Circle C:{0} R:{1}", Center, Radius);
    }

    [Serializable]
    public partial struct Arc
    {
        public Arc(Circle circle, double angleRadians) : this(circle, new Interval(0, angleRadians)) { }
        public Arc(Circle circle, Interval angleIntervalRadians) { Plane = circle.Plane; Radius = circle.Radius; AngleDomain = angleIntervalRadians; }
        public Arc(Plane plane, double radius, double angleRadians) { Plane = plane; Radius = radius; AngleDomain = new Interval(0, angleRadians); }
        public Arc(Point3d center, double radius, double angleRadians) : this(new Plane(center, Vector3d.ZAxis), radius, angleRadians) { }

        /// <summary>The arc from start through the interior point to end.</summary>
        public Arc(Point3d startPoint, Point3d pointOnInterior, Point3d endPoint)
        {
            Circle c = new Circle(startPoint, pointOnInterior, endPoint);
            if (!c.IsValid) { this = Unset; return; }
            c.ClosestParameter(pointOnInterior, out double tm);
            c.ClosestParameter(endPoint, out double te);
            if (tm > te) { c.Reverse(); c.ClosestParameter(endPoint, out te); }
            Plane = c.Plane; Radius = c.Radius; AngleDomain = new Interval(0, te);
        }

        /// <summary>The arc from start, leaving along the tangent, to end.</summary>
        public Arc(Point3d pointA, Vector3d tangentA, Point3d pointB)
        {
            Vector3d chord = pointB - pointA;
            Vector3d n = Vector3d.CrossProduct(tangentA, chord);
            if (!n.Unitize()) { this = Unset; return; }
            Vector3d toCenter = Vector3d.CrossProduct(n, tangentA); toCenter.Unitize();
            double r = (chord * chord) / (2 * (chord * toCenter));
            Point3d center = pointA + toCenter * r;
            Vector3d x = pointA - center;
            Plane pl = new Plane(center, x, tangentA);
            Plane = pl; Radius = Math.Abs(r);
            Circle c = new Circle(pl, Radius);
            c.ClosestParameter(pointB, out double te);
            AngleDomain = new Interval(0, te);
        }

        public static Arc Unset => new Arc { Plane = Plane.Unset, Radius = RhinoMath.UnsetValue, AngleDomain = Interval.Unset };

        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public Interval AngleDomain { get; set; }
        public double StartAngle => AngleDomain.T0;
        public double EndAngle => AngleDomain.T1;
        public double Angle => AngleDomain.Length;
        public double AngleDegrees => RhinoMath.ToDegrees(Angle);
        public double Diameter => 2 * Radius;
        public Point3d Center => Plane.Origin;
        public double Circumference => 2 * Math.PI * Radius;
        public double Length => Math.Abs(Angle * Radius);
        public bool IsValid => Plane.IsValid && Radius > 0 && AngleDomain.IsValid && AngleDomain.Length != 0;
        public bool IsCircle => Math.Abs(Math.Abs(Angle) - 2 * Math.PI) <= RhinoMath.ZeroTolerance;
        public Point3d StartPoint => PointAt(StartAngle);
        public Point3d MidPoint => PointAt(AngleDomain.Mid);
        public Point3d EndPoint => PointAt(EndAngle);
        public BoundingBox BoundingBox
        {
            get
            {
                BoundingBox b = BoundingBox.Empty;
                for (int i = 0; i <= 64; i++) b.Union(PointAt(AngleDomain.ParameterAt(i / 64.0)));
                return b;
            }
        }

        public Point3d PointAt(double t) => new Circle(Plane, Radius).PointAt(t);
        public Vector3d TangentAt(double t) => new Circle(Plane, Radius).TangentAt(t);

        public double ClosestParameter(Point3d testPoint)
        {
            new Circle(Plane, Radius).ClosestParameter(testPoint, out double t);
            while (t < AngleDomain.Min) t += 2 * Math.PI;
            if (AngleDomain.IncludesParameter(t)) return t;
            return PointAt(AngleDomain.T0).DistanceTo(testPoint) <= PointAt(AngleDomain.T1).DistanceTo(testPoint) ? AngleDomain.T0 : AngleDomain.T1;
        }

        public Point3d ClosestPoint(Point3d testPoint) => PointAt(ClosestParameter(testPoint));

        public bool Transform(Transform xform)
        {
            Circle c = new Circle(Plane, Radius);
            if (!c.Transform(xform)) return false;
            Plane = c.Plane; Radius = c.Radius;
            return true;
        }

        public void Reverse()
        {
            Circle c = new Circle(Plane, Radius);
            c.Reverse();
            Plane = c.Plane;
            AngleDomain = new Interval(-AngleDomain.T1, -AngleDomain.T0);
        }

        public NurbsCurve ToNurbsCurve() => NurbsCurve.CreateFromArc(this);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Arc C:{0} R:{1} A:{2}", Center, Radius, Angle);
    }

    [Serializable]
    public partial struct Box
    {
        public Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize) { Plane = basePlane; X = xSize; Y = ySize; Z = zSize; }
        public Box(BoundingBox bbox) : this(Plane.WorldXY, bbox) { }

        /// <summary>A box in the plane's frame whose intervals are those of a box given in plane coordinates.</summary>
        public Box(Plane basePlane, BoundingBox boundingbox)
        {
            Plane = basePlane;
            X = new Interval(boundingbox.Min.X, boundingbox.Max.X);
            Y = new Interval(boundingbox.Min.Y, boundingbox.Max.Y);
            Z = new Interval(boundingbox.Min.Z, boundingbox.Max.Z);
        }

        /// <summary>The plane-aligned box that holds the points.</summary>
        public Box(Plane basePlane, IEnumerable<Point3d> points)
        {
            Plane = basePlane;
            BoundingBox b = BoundingBox.Empty;
            foreach (Point3d p in points) { basePlane.RemapToPlaneSpace(p, out Point3d q); b.Union(q); }
            X = new Interval(b.Min.X, b.Max.X);
            Y = new Interval(b.Min.Y, b.Max.Y);
            Z = new Interval(b.Min.Z, b.Max.Z);
        }

        public Box(Plane basePlane, GeometryBase geometry) : this(basePlane, geometry.GetBoundingBox(basePlane)) { }

        public static Box Empty => new Box(Plane.WorldXY, Interval.Unset, Interval.Unset, Interval.Unset);
        public static Box Unset => new Box(Plane.Unset, Interval.Unset, Interval.Unset, Interval.Unset);

        public Plane Plane { get; set; }
        public Interval X { get; set; }
        public Interval Y { get; set; }
        public Interval Z { get; set; }
        public bool IsValid => Plane.IsValid && X.IsValid && Y.IsValid && Z.IsValid;
        public Point3d Center => Plane.PointAt(X.Mid, Y.Mid, Z.Mid);
        public double Volume => Math.Abs(X.Length * Y.Length * Z.Length);
        public double Area => 2 * Math.Abs(X.Length * Y.Length) + 2 * Math.Abs(Y.Length * Z.Length) + 2 * Math.Abs(Z.Length * X.Length);
        public BoundingBox BoundingBox => new BoundingBox(GetCorners());

        /// <summary>Point at normalized parameters of the three intervals.</summary>
        public Point3d PointAt(double x, double y, double z) => Plane.PointAt(X.ParameterAt(x), Y.ParameterAt(y), Z.ParameterAt(z));

        /// <summary>Corners: bottom (Z.T0) counter-clockwise from (X.T0,Y.T0), then top.</summary>
        public Point3d[] GetCorners() => new[]
        {
            PointAt(0, 0, 0), PointAt(1, 0, 0), PointAt(1, 1, 0), PointAt(0, 1, 0),
            PointAt(0, 0, 1), PointAt(1, 0, 1), PointAt(1, 1, 1), PointAt(0, 1, 1),
        };

        public void Union(Point3d point)
        {
            Plane.RemapToPlaneSpace(point, out Point3d q);
            Interval x = X, y = Y, z = Z;
            x.Grow(q.X); y.Grow(q.Y); z.Grow(q.Z);
            X = x; Y = y; Z = z;
        }

        public bool Contains(Point3d point) => Contains(point, false);
        public bool Contains(Point3d point, bool strict)
        {
            Plane.RemapToPlaneSpace(point, out Point3d q);
            return X.IncludesParameter(q.X, strict) && Y.IncludesParameter(q.Y, strict) && Z.IncludesParameter(q.Z, strict);
        }

        public Point3d ClosestPoint(Point3d point)
        {
            Plane.RemapToPlaneSpace(point, out Point3d q);
            return Plane.PointAt(RhinoMath.Clamp(q.X, X.Min, X.Max), RhinoMath.Clamp(q.Y, Y.Min, Y.Max), RhinoMath.Clamp(q.Z, Z.Min, Z.Max));
        }

        public bool Transform(Transform xform)
        {
            Point3d[] c = GetCorners();
            Point3d o = c[0], px = c[1], py = c[3], pz = c[4];
            o.Transform(xform); px.Transform(xform); py.Transform(xform); pz.Transform(xform);
            Vector3d vx = px - o, vy = py - o, vz = pz - o;
            Plane p = new Plane(o, vx, vy);
            if (!p.IsValid) return false;
            double zl = vz * p.ZAxis;
            Plane = p; X = new Interval(0, vx.Length); Y = new Interval(0, vy.Length); Z = new Interval(0, zl);
            return true;
        }

        public void MakeValid() { Interval x = X, y = Y, z = Z; x.MakeIncreasing(); y.MakeIncreasing(); z.MakeIncreasing(); X = x; Y = y; Z = z; }

        public Brep ToBrep() => Brep.CreateFromBox(this);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Box {0} ({1} x {2} x {3})", Plane.Origin, X.Length, Y.Length, Z.Length);
    }
}
