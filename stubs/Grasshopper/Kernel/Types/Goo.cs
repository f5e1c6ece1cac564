// Stand-in for Grasshopper (Rhino's node editor), not the real library: the goo wrappers that carry
// data between parameters, with the casts callers rely on (all through GH_Convert).
using System;
using System.Drawing;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public partial interface IGH_Goo
    {
        bool IsValid { get; }
        string IsValidWhyNot { get; }
        string TypeName { get; }
        string TypeDescription { get; }
        IGH_Goo Duplicate();
        bool CastFrom(object source);
        bool CastTo<T>(out T target);
        object ScriptVariable();
        string ToString();
    }

    public abstract partial class GH_Goo<T> : IGH_Goo
    {
        protected T m_value;

        protected GH_Goo() { }
        protected GH_Goo(T internal_data) { m_value = internal_data; }
        protected GH_Goo(GH_Goo<T> other) { if (other != null) m_value = other.m_value; }

        public virtual T Value { get => m_value; set => m_value = value; }
        public virtual bool IsValid => m_value != null;
        public virtual string IsValidWhyNot => IsValid ? string.Empty : "Invalid " + TypeName;
        public abstract string TypeName { get; }
        public abstract string TypeDescription { get; }
        public abstract IGH_Goo Duplicate();
        public virtual object ScriptVariable() => m_value;

        public virtual bool CastFrom(object source)
        {
            if (source == null) return false;
            if (GH_Convert.TryConvert(source, out T v)) { m_value = v; return true; }
            return false;
        }

        public virtual bool CastTo<Q>(out Q target)
        {
            if (this is Q self && !(m_value is Q)) { target = self; return true; }
            return GH_Convert.TryConvert(m_value, out target);
        }

        public override string ToString() => m_value == null ? "<null>" : m_value.ToString();
    }

    public partial interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
        BoundingBox GetBoundingBox(Transform xform);
        IGH_GeometricGoo DuplicateGeometry();
        IGH_GeometricGoo Transform(Transform xform);
        IGH_GeometricGoo Morph(SpaceMorph xmorph);
        Guid ReferenceID { get; set; }
        bool IsReferencedGeometry { get; }
        bool IsGeometryLoaded { get; }
    }

    public abstract partial class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T internal_data) : base(internal_data) { }

        public Guid ReferenceID { get; set; }
        public bool IsReferencedGeometry => ReferenceID != Guid.Empty;
        public bool IsGeometryLoaded => m_value != null;
        public abstract BoundingBox Boundingbox { get; }
        public abstract BoundingBox GetBoundingBox(Transform xform);
        public abstract IGH_GeometricGoo DuplicateGeometry();
        public abstract IGH_GeometricGoo Transform(Transform xform);
        public virtual IGH_GeometricGoo Morph(SpaceMorph xmorph) => null;
        public override IGH_Goo Duplicate() => DuplicateGeometry();
    }

    public partial class GH_Number : GH_Goo<double>
    {
        public GH_Number() { }
        public GH_Number(double number) : base(number) { }
        public GH_Number(GH_Number other) : base(other) { }
        public override bool IsValid => Rhino.RhinoMath.IsValidDouble(m_value);
        public override string TypeName => "Number";
        public override string TypeDescription => "A double precision floating point number";
        public override IGH_Goo Duplicate() => new GH_Number(m_value);
        public override string ToString() => m_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public partial class GH_Integer : GH_Goo<int>
    {
        public GH_Integer() { }
        public GH_Integer(int number) : base(number) { }
        public override bool IsValid => true;
        public override string TypeName => "Integer";
        public override string TypeDescription => "A 32-bit signed integer";
        public override IGH_Goo Duplicate() => new GH_Integer(m_value);
    }

    public partial class GH_Boolean : GH_Goo<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) : base(value) { }
        public override bool IsValid => true;
        public override string TypeName => "Boolean";
        public override string TypeDescription => "A boolean value (True or False)";
        public override IGH_Goo Duplicate() => new GH_Boolean(m_value);
        public override string ToString() => m_value ? "True" : "False";
    }

    public partial class GH_String : GH_Goo<string>
    {
        public GH_String() { m_value = string.Empty; }
        public GH_String(string text) : base(text) { }
        public override bool IsValid => m_value != null;
        public override string TypeName => "Text";
        public override string TypeDescription => "A text string";
        public override IGH_Goo Duplicate() => new GH_String(m_value);
    }

    public partial class GH_Guid : GH_Goo<Guid>
    {
        public GH_Guid() { }
        public GH_Guid(Guid id) : base(id) { }
        public override bool IsValid => true;
        public override string TypeName => "Guid";
        public override string TypeDescription => "A globally unique identifier";
        public override IGH_Goo Duplicate() => new GH_Guid(m_value);
    }

    public partial class GH_Colour : GH_Goo<Color>
    {
        public GH_Colour() { }
        public GH_Colour(Color colour) : base(colour) { }
        public override bool IsValid => true;
        public override string TypeName => "Colour";
        public override string TypeDescription => "An ARGB colour";
        public override IGH_Goo Duplicate() => new GH_Colour(m_value);
        public override string ToString() => $"{m_value.R},{m_value.G},{m_value.B}";
    }

    public partial class GH_Interval : GH_Goo<Interval>
    {
        public GH_Interval() { }
        public GH_Interval(Interval interval) : base(interval) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Domain";
        public override string TypeDescription => "A numeric domain (interval)";
        public override IGH_Goo Duplicate() => new GH_Interval(m_value);
        public override string ToString() => $"{m_value.T0} To {m_value.T1}";
    }

    public partial class GH_Transform : GH_Goo<Rhino.Geometry.Transform>
    {
        public GH_Transform() { m_value = Rhino.Geometry.Transform.Identity; }
        public GH_Transform(Rhino.Geometry.Transform xform) : base(xform) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Transform";
        public override string TypeDescription => "A 4x4 transformation matrix";
        public override IGH_Goo Duplicate() => new GH_Transform(m_value);
    }

    /// <summary>Wraps any object that has no goo of its own.</summary>
    public partial class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object value) : base(value is IGH_Goo g ? g.ScriptVariable() : value) { }
        public override string TypeName => m_value == null ? "Null" : m_value.GetType().Name;
        public override string TypeDescription => "A wrapped object";
        public override IGH_Goo Duplicate() => new GH_ObjectWrapper(m_value);
        public override bool CastFrom(object source) { m_value = source is IGH_Goo g ? g.ScriptVariable() : source; return true; }
    }

    public partial class GH_Point : GH_GeometricGoo<Point3d>
    {
        public GH_Point() { m_value = Point3d.Origin; }
        public GH_Point(Point3d point) : base(point) { }
        public GH_Point(GH_Point other) : base(other.m_value) { ReferenceID = other.ReferenceID; }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Point";
        public override string TypeDescription => "A 3D point";
        public override BoundingBox Boundingbox => new BoundingBox(m_value, m_value);
        public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform) { Point3d p = m_value; p.Transform(xform); return new BoundingBox(p, p); }
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Point(this);
        public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform) { Point3d p = m_value; p.Transform(xform); return new GH_Point(p); }
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{{{0}, {1}, {2}}}", m_value.X, m_value.Y, m_value.Z);
    }

    public partial class GH_Vector : GH_Goo<Vector3d>
    {
        public GH_Vector() { }
        public GH_Vector(Vector3d vector) : base(vector) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Vector";
        public override string TypeDescription => "A 3D vector";
        public override IGH_Goo Duplicate() => new GH_Vector(m_value);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{{{0}, {1}, {2}}}", m_value.X, m_value.Y, m_value.Z);
    }

    public partial class GH_Plane : GH_GeometricGoo<Plane>
    {
        public GH_Plane() { m_value = Plane.WorldXY; }
        public GH_Plane(Plane plane) : base(plane) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Plane";
        public override string TypeDescription => "A 3D plane";
        public override BoundingBox Boundingbox => new BoundingBox(m_value.Origin, m_value.Origin);
        public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform) { Point3d p = m_value.Origin; p.Transform(xform); return new BoundingBox(p, p); }
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Plane(m_value);
        public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform) { Plane p = m_value; p.Transform(xform); return new GH_Plane(p); }
    }

    public partial class GH_Line : GH_GeometricGoo<Line>
    {
        public GH_Line() { }
        public GH_Line(Line line) : base(line) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Line";
        public override string TypeDescription => "A straight line segment";
        public override BoundingBox Boundingbox => m_value.BoundingBox;
        public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform) { Line l = m_value; l.Transform(xform); return l.BoundingBox; }
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Line(m_value);
        public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform) { Line l = m_value; l.Transform(xform); return new GH_Line(l); }
    }

    public partial class GH_Circle : GH_GeometricGoo<Circle>
    {
        public GH_Circle() { }
        public GH_Circle(Circle circle) : base(circle) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Circle";
        public override string TypeDescription => "A circle";
        public override BoundingBox Boundingbox => m_value.BoundingBox;
        public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform) { Circle c = m_value; c.Transform(xform); return c.BoundingBox; }
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Circle(m_value);
        public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform) { Circle c = m_value; c.Transform(xform); return new GH_Circle(c); }
    }

    public partial class GH_Arc : GH_GeometricGoo<Arc>
    {
        public GH_Arc() { }
        public GH_Arc(Arc arc) : base(arc) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Arc";
        public override string TypeDescription => "A circular arc";
        public override BoundingBox Boundingbox => m_value.BoundingBox;
        public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform) { Arc a = m_value; a.Transform(xform); return a.BoundingBox; }
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Arc(m_value);
        public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform) { Arc a = m_value; a.Transform(xform); return new GH_Arc(a); }
    }

    public partial class GH_Rectangle : GH_GeometricGoo<Rectangle3d>
    {
        public GH_Rectangle() { }
        public GH_Rectangle(Rectangle3d rectangle) : base(rectangle) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Rectangle";
        public override string TypeDescription => "A rectangle";
        public override BoundingBox Boundingbox => m_value.BoundingBox;
        public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform) { Rectangle3d r = m_value; r.Transform(xform); return r.BoundingBox; }
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Rectangle(m_value);
        public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform) { Rectangle3d r = m_value; r.Transform(xform); return new GH_Rectangle(r); }
    }

    public partial class GH_Box : GH_GeometricGoo<Box>
    {
        public GH_Box() { }
        public GH_Box(Box box) : base(box) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Box";
        public override string TypeDescription => "An oriented box";
        public override BoundingBox Boundingbox => m_value.BoundingBox;
        public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform) { Box b = m_value; b.Transform(xform); return b.BoundingBox; }
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Box(m_value);
        public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform) { Box b = m_value; b.Transform(xform); return new GH_Box(b); }
    }

    /// <summary>Goo for geometry held by reference (curves, surfaces, breps, meshes).</summary>
    public abstract partial class GH_GeometryGoo<T> : GH_GeometricGoo<T> where T : GeometryBase
    {
        protected GH_GeometryGoo() { }
        protected GH_GeometryGoo(T value) : base(value) { }
        public override bool IsValid => m_value != null && m_value.IsValid;
        public override BoundingBox Boundingbox => m_value?.GetBoundingBox(true) ?? BoundingBox.Empty;
        public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform) => m_value?.GetBoundingBox(xform) ?? BoundingBox.Empty;
        protected abstract GH_GeometryGoo<T> Wrap(T value);
        public override IGH_GeometricGoo DuplicateGeometry() => Wrap((T)m_value?.Duplicate());
        public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform)
        {
            if (m_value == null) return null;
            T g = (T)m_value.Duplicate();
            g.Transform(xform);
            return Wrap(g);
        }
    }

    public partial class GH_Curve : GH_GeometryGoo<Curve>
    {
        public GH_Curve() { }
        public GH_Curve(Curve curve) : base(curve) { }
        public override string TypeName => "Curve";
        public override string TypeDescription => "A curve";
        protected override GH_GeometryGoo<Curve> Wrap(Curve value) => new GH_Curve(value) { ReferenceID = ReferenceID };
        public override string ToString() => m_value == null ? "Null Curve" : m_value is LineCurve ? "Line-like Curve" : m_value is PolylineCurve ? "Polyline Curve" : m_value is ArcCurve ? "Arc-like Curve" : "Curve";
    }

    public partial class GH_Surface : GH_GeometryGoo<Brep>
    {
        public GH_Surface() { }
        public GH_Surface(Brep brep) : base(brep) { }
        public GH_Surface(Surface surface) : base(surface?.ToBrep()) { }
        public override string TypeName => "Surface";
        public override string TypeDescription => "A single-face brep";
        protected override GH_GeometryGoo<Brep> Wrap(Brep value) => new GH_Surface(value) { ReferenceID = ReferenceID };
        public override string ToString() => m_value == null ? "Null Surface" : "Untrimmed Surface";
    }

    public partial class GH_Brep : GH_GeometryGoo<Brep>
    {
        public GH_Brep() { }
        public GH_Brep(Brep brep) : base(brep) { }
        public override string TypeName => "Brep";
        public override string TypeDescription => "A boundary representation";
        protected override GH_GeometryGoo<Brep> Wrap(Brep value) => new GH_Brep(value) { ReferenceID = ReferenceID };
        public override string ToString() => m_value == null ? "Null Brep" : (m_value.IsSolid ? "Closed Brep" : "Open Brep");
    }

    public partial class GH_Mesh : GH_GeometryGoo<Mesh>
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh mesh) : base(mesh) { }
        public override string TypeName => "Mesh";
        public override string TypeDescription => "A polygon mesh";
        protected override GH_GeometryGoo<Mesh> Wrap(Mesh value) => new GH_Mesh(value) { ReferenceID = ReferenceID };
        public override string ToString() => m_value == null ? "Null Mesh" : $"Mesh (V:{m_value.Vertices.Count} F:{m_value.Faces.Count})";
    }
}
