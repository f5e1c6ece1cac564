// Stand-in for Grasshopper (Rhino's node editor), not the real library: conversions between goo,
// plain values and geometry, as parameters and casts use them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public enum GH_Conversion { Primary = 0, Secondary = 1, Both = 2 }

    public static partial class GH_Convert
    {
        private static object Unwrap(object o)
        {
            while (o is IGH_Goo g)
            {
                object v = g.ScriptVariable();
                if (ReferenceEquals(v, o)) break;
                o = v;
            }
            return o;
        }

        /// <summary>Converts a value (goo or plain) to the wanted type: numbers, text, booleans, geometry and goo.</summary>
        public static bool TryConvert<Q>(object source, out Q target)
        {
            target = default;
            if (source is Q direct && !(source is IGH_Goo && !typeof(IGH_Goo).IsAssignableFrom(typeof(Q)))) { target = direct; return true; }
            object v = Unwrap(source);
            if (v == null) return false;
            if (v is Q q) { target = q; return true; }
            Type t = typeof(Q);
            object r = null;
            bool ok = false;
            if (typeof(IGH_Goo).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
            {
                IGH_Goo goo = (IGH_Goo)Activator.CreateInstance(t);
                ok = goo.CastFrom(v); r = goo;
            }
            else if (t == typeof(IGH_Goo)) { r = ToGoo(v); ok = r != null; }
            else if (t == typeof(IGH_GeometricGoo)) { r = ToGeometricGoo(v); ok = r != null; }
            else if (t == typeof(double)) { ok = ToDouble(v, out double d, GH_Conversion.Both); r = d; }
            else if (t == typeof(int)) { ok = ToInt32(v, out int i, GH_Conversion.Both); r = i; }
            else if (t == typeof(bool)) { ok = ToBoolean(v, out bool b, GH_Conversion.Both); r = b; }
            else if (t == typeof(string)) { ok = ToString(v, out string s, GH_Conversion.Both); r = s; }
            else if (t == typeof(Point3d)) { ok = ToPoint3d(v, out Point3d p, GH_Conversion.Both); r = p; }
            else if (t == typeof(Vector3d)) { ok = ToVector3dValue(v, out Vector3d x, GH_Conversion.Both); r = x; }
            else if (t == typeof(Plane)) { ok = ToPlaneValue(v, out Plane p, GH_Conversion.Both); r = p; }
            else if (t == typeof(Line)) { ok = ToLineValue(v, out Line l, GH_Conversion.Both); r = l; }
            else if (t == typeof(Polyline)) { ok = ToPolyline(v, out Polyline pl); r = pl; }
            else if (t == typeof(Circle)) { ok = ToCircleValue(v, out Circle c, GH_Conversion.Both); r = c; }
            else if (t == typeof(Arc)) { ok = ToArcValue(v, out Arc a, GH_Conversion.Both); r = a; }
            else if (t == typeof(Rectangle3d)) { ok = ToRectangle3dValue(v, out Rectangle3d rc, GH_Conversion.Both); r = rc; }
            else if (t == typeof(Box)) { ok = ToBox(v, out Box bx, GH_Conversion.Both); r = bx; }
            else if (t == typeof(BoundingBox)) { ok = ToBox(v, out Box bx, GH_Conversion.Both); r = bx.BoundingBox; }
            else if (t == typeof(Interval)) { ok = ToInterval(v, out Interval iv, GH_Conversion.Both); r = iv; }
            else if (t == typeof(Rhino.Geometry.Transform)) { ok = v is Rhino.Geometry.Transform; r = v; }
            else if (t == typeof(Color)) { ok = ToColor(v, out Color col, GH_Conversion.Both); r = col; }
            else if (t == typeof(Guid)) { ok = ToGUID(v, out Guid g); r = g; }
            else if (t == typeof(Curve) || t == typeof(NurbsCurve) || t == typeof(PolylineCurve) || t == typeof(LineCurve) || t == typeof(ArcCurve))
            {
                Curve crv = null;
                ok = ToCurve(v, ref crv, GH_Conversion.Both);
                if (ok && !t.IsInstanceOfType(crv)) { crv = t == typeof(NurbsCurve) ? crv.ToNurbsCurve() : null; ok = crv != null; }
                r = crv;
            }
            else if (t == typeof(Surface)) { Surface s = null; ok = ToSurface(v, ref s, GH_Conversion.Both); r = s; }
            else if (t == typeof(Brep)) { Brep b = null; ok = ToBrep(v, ref b, GH_Conversion.Both); r = b; }
            else if (t == typeof(Mesh)) { Mesh m = null; ok = ToMesh(v, ref m, GH_Conversion.Both); r = m; }
            else if (t == typeof(GeometryBase)) { r = ToGeometryBase(v); ok = r != null; }
            else if (t == typeof(Rhino.Geometry.Point)) { ok = ToPoint3d(v, out Point3d p, GH_Conversion.Both); r = ok ? new Rhino.Geometry.Point(p) : null; }
            if (ok && r is Q result) { target = result; return true; }
            return false;
        }

        public static bool ToDouble(object data, out double destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = 0;
            switch (v)
            {
                case double d: destination = d; return true;
                case float f: destination = f; return true;
                case int i: destination = i; return true;
                case long l: destination = l; return true;
                case bool b: destination = b ? 1 : 0; return true;
                case string s: return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out destination);
            }
            return false;
        }

        public static bool ToDouble_Primary(object data, ref double destination) { bool ok = ToDouble(data, out double d, GH_Conversion.Primary); if (ok) destination = d; return ok; }
        public static bool ToDouble_Secondary(object data, ref double destination) { bool ok = ToDouble(data, out double d, GH_Conversion.Secondary); if (ok) destination = d; return ok; }

        public static bool ToInt32(object data, out int destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = 0;
            switch (v)
            {
                case int i: destination = i; return true;
                case double d: if (!Rhino.RhinoMath.IsValidDouble(d)) return false; destination = (int)Math.Round(d, MidpointRounding.AwayFromZero); return true;
                case float f: destination = (int)Math.Round(f, MidpointRounding.AwayFromZero); return true;
                case long l: destination = (int)l; return true;
                case bool b: destination = b ? 1 : 0; return true;
                case string s:
                    if (int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out destination)) return true;
                    if (double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double x)) { destination = (int)Math.Round(x, MidpointRounding.AwayFromZero); return true; }
                    return false;
            }
            return false;
        }

        public static bool ToBoolean(object data, out bool destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = false;
            switch (v)
            {
                case bool b: destination = b; return true;
                case int i: destination = i != 0; return true;
                case double d: destination = d != 0; return true;
                case string s:
                    string t = s.Trim().ToLowerInvariant();
                    if (t == "true" || t == "yes" || t == "1") { destination = true; return true; }
                    if (t == "false" || t == "no" || t == "0") { destination = false; return true; }
                    return false;
            }
            return false;
        }

        public static bool ToString(object data, out string destination, GH_Conversion type)
        {
            destination = null;
            if (data == null) return false;
            if (data is IGH_Goo g) { object v = g.ScriptVariable(); destination = v is string s ? s : g.ToString(); return destination != null; }
            destination = data is double d ? d.ToString(CultureInfo.InvariantCulture) : data.ToString();
            return true;
        }

        public static bool ToGUID(object data, out Guid destination)
        {
            object v = Unwrap(data);
            destination = Guid.Empty;
            if (v is Guid g) { destination = g; return true; }
            return v is string s && Guid.TryParse(s, out destination);
        }

        public static bool ToColor(object data, out Color destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Color.Empty;
            if (v is Color c) { destination = c; return true; }
            if (v is int i) { destination = Color.FromArgb(i); return true; }
            if (v is string s)
            {
                string[] p = s.Split(',');
                if (p.Length >= 3 && p.All(x => int.TryParse(x.Trim(), out _)))
                {
                    int[] n = p.Select(x => int.Parse(x.Trim())).ToArray();
                    destination = n.Length == 4 ? Color.FromArgb(n[0], n[1], n[2], n[3]) : Color.FromArgb(n[0], n[1], n[2]);
                    return true;
                }
                Color named = Color.FromName(s.Trim());
                if (named.IsKnownColor) { destination = named; return true; }
            }
            return false;
        }

        public static bool ToInterval(object data, out Interval destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Interval.Unset;
            if (v is Interval i) { destination = i; return true; }
            if (ToDouble(v, out double d, type) && !(v is string s0 && s0.Contains("To"))) { destination = new Interval(0, d); return true; }
            if (v is string s)
            {
                string[] p = s.Split(new[] { "To", "to" }, StringSplitOptions.None);
                if (p.Length == 2 && ToDouble(p[0], out double a, type) && ToDouble(p[1], out double b, type)) { destination = new Interval(a, b); return true; }
            }
            return false;
        }

        public static bool ToPoint3d(object data, out Point3d destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Point3d.Unset;
            switch (v)
            {
                case Point3d p: destination = p; return true;
                case Point3f f: destination = f; return true;
                case Rhino.Geometry.Point pt: destination = pt.Location; return true;
                case Plane pl: destination = pl.Origin; return true;
                case Circle c: destination = c.Center; return true;
                case Arc a: destination = a.Center; return true;
                case Vector3d vec: destination = new Point3d(vec); return true;
                case string s: return Point3d.TryParse(s.Replace("{", "").Replace("}", ""), out destination);
            }
            return false;
        }

        public static Point3d ToPoint3d(object data) => ToPoint3d(data, out Point3d p, GH_Conversion.Both) ? p : Point3d.Unset;
        public static Point3d ToPoint(object data) => ToPoint3d(data);

        public static bool ToVector3d(object data, ref Vector3d destination, GH_Conversion type)
        {
            bool ok = ToVector3dValue(data, out Vector3d v, type);
            if (ok) destination = v;
            return ok;
        }

        internal static bool ToVector3dValue(object data, out Vector3d destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Vector3d.Unset;
            switch (v)
            {
                case Vector3d x: destination = x; return true;
                case Vector3f f: destination = f; return true;
                case Point3d p: destination = new Vector3d(p); return true;
                case Line l: destination = l.Direction; return true;
                case string s: if (Point3d.TryParse(s.Replace("{", "").Replace("}", ""), out Point3d q)) { destination = new Vector3d(q); return true; } return false;
            }
            return false;
        }

        public static bool ToPlane(object data, ref Plane destination, GH_Conversion type)
        {
            bool ok = ToPlaneValue(data, out Plane p, type);
            if (ok) destination = p;
            return ok;
        }

        internal static bool ToPlaneValue(object data, out Plane destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Plane.Unset;
            switch (v)
            {
                case Plane p: destination = p; return true;
                case Point3d pt: destination = new Plane(pt, Vector3d.XAxis, Vector3d.YAxis); return true;
                case Rhino.Geometry.Point gp: destination = new Plane(gp.Location, Vector3d.XAxis, Vector3d.YAxis); return true;
                case Circle c: destination = c.Plane; return true;
                case Arc a: destination = a.Plane; return true;
                case Rectangle3d r: destination = r.Plane; destination.Origin = r.Corner(0); return true;
                case Box b: destination = b.Plane; return true;
                case Curve crv: return crv.TryGetPlane(out destination);
                case Surface s: return s.TryGetPlane(out destination);
                case Brep br: return br.Faces.Count == 1 && br.Faces[0].TryGetPlane(out destination);
            }
            return false;
        }

        public static bool ToLine(object data, ref Line destination, GH_Conversion type)
        {
            bool ok = ToLineValue(data, out Line l, type);
            if (ok) destination = l;
            return ok;
        }

        internal static bool ToLineValue(object data, out Line destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Line.Unset;
            switch (v)
            {
                case Line l: destination = l; return true;
                case LineCurve lc: destination = lc.Line; return true;
                case Curve c when c.IsLinear(): destination = new Line(c.PointAtStart, c.PointAtEnd); return true;
                case Polyline pl when pl.Count == 2: destination = new Line(pl[0], pl[1]); return true;
            }
            return false;
        }

        public static bool ToPolyline(object data, out Polyline destination)
        {
            object v = Unwrap(data);
            destination = null;
            switch (v)
            {
                case Polyline p: destination = p.Duplicate(); return true;
                case Curve c: return c.TryGetPolyline(out destination);
                case Line l: destination = new Polyline { l.From, l.To }; return true;
                case Rectangle3d r: destination = r.ToPolyline(); return true;
            }
            return false;
        }

        public static bool ToCircle(object data, ref Circle destination, GH_Conversion type)
        {
            bool ok = ToCircleValue(data, out Circle c, type);
            if (ok) destination = c;
            return ok;
        }

        internal static bool ToCircleValue(object data, out Circle destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Circle.Unset;
            switch (v)
            {
                case Circle c: destination = c; return true;
                case Arc a when a.IsCircle: destination = new Circle(a.Plane, a.Radius); return true;
                case Curve crv: return crv.TryGetCircle(out destination);
            }
            return false;
        }

        public static bool ToArc(object data, ref Arc destination, GH_Conversion type)
        {
            bool ok = ToArcValue(data, out Arc a, type);
            if (ok) destination = a;
            return ok;
        }

        internal static bool ToArcValue(object data, out Arc destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Arc.Unset;
            switch (v)
            {
                case Arc a: destination = a; return true;
                case Circle c: destination = new Arc(c, 2 * Math.PI); return true;
                case Curve crv: return crv.TryGetArc(out destination);
            }
            return false;
        }

        public static bool ToRectangle3d(object data, ref Rectangle3d destination, GH_Conversion type)
        {
            bool ok = ToRectangle3dValue(data, out Rectangle3d r, type);
            if (ok) destination = r;
            return ok;
        }

        /// <summary>Rectangles, and closed four-sided polylines whose corners are right angles.</summary>
        internal static bool ToRectangle3dValue(object data, out Rectangle3d destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Rectangle3d.Unset;
            if (v is Rectangle3d r) { destination = r; return true; }
            Polyline pl = null;
            if (v is Polyline p) pl = p;
            else if (v is Curve c && !c.TryGetPolyline(out pl)) pl = null;
            if (pl == null || !pl.IsClosed || pl.Count != 5) return false;
            for (int i = 0; i < 4; i++)
            {
                Vector3d a = pl[(i + 1) % 4] - pl[i], b = pl[(i + 2) % 4] - pl[(i + 1) % 4];
                if (Math.Abs(a * b) > 1e-6 * a.Length * b.Length) return false;
            }
            destination = Rectangle3d.CreateFromPolyline(pl);
            return destination.IsValid;
        }

        public static bool ToBox(object data, out Box destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            destination = Box.Unset;
            switch (v)
            {
                case Box b: destination = b; return true;
                case BoundingBox bb: destination = new Box(bb); return true;
                case GeometryBase g: destination = new Box(g.GetBoundingBox(true)); return destination.IsValid;
            }
            return false;
        }

        public static bool ToBox_Primary(object data, ref Box destination) { bool ok = ToBox(data, out Box b, GH_Conversion.Primary); if (ok) destination = b; return ok; }

        public static bool ToCurve(object data, ref Curve destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            Curve c = null;
            switch (v)
            {
                case Curve crv: c = crv; break;
                case Line l: if (l.IsValid) c = new LineCurve(l); break;
                case Polyline pl: if (pl.Count > 1) c = new PolylineCurve(pl); break;
                case Circle ci: if (ci.IsValid) c = new ArcCurve(ci); break;
                case Arc a: if (a.IsValid) c = new ArcCurve(a); break;
                case Rectangle3d r: if (r.IsValid) c = r.ToPolyline().ToPolylineCurve(); break;
            }
            if (c == null) return false;
            destination = c;
            return true;
        }

        public static bool ToCurve_Primary(object data, ref Curve destination) => ToCurve(data, ref destination, GH_Conversion.Primary);
        public static bool ToCurve_Secondary(object data, ref Curve destination) => ToCurve(data, ref destination, GH_Conversion.Secondary);

        public static bool ToSurface(object data, ref Surface destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            Surface s = null;
            switch (v)
            {
                case Surface srf: s = srf; break;
                case Brep b when b.Faces.Count == 1: s = b.Faces[0].UnderlyingSurface(); break;
            }
            if (s == null) return false;
            destination = s;
            return true;
        }

        public static bool ToSurface_Primary(object data, ref Surface destination) => ToSurface(data, ref destination, GH_Conversion.Primary);

        public static bool ToBrep(object data, ref Brep destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            Brep b = null;
            switch (v)
            {
                case Brep br: b = br; break;
                case Surface s: b = s.ToBrep(); break;
                case Box bx: b = bx.ToBrep(); break;
                case Rectangle3d r: b = Brep.CreatePlanarBreps(r.ToNurbsCurve(), Rhino.RhinoMath.SqrtEpsilon)?.FirstOrDefault(); break;
                case Curve c when c.IsClosed && c.IsPlanar(): b = Brep.CreatePlanarBreps(c, Rhino.RhinoMath.SqrtEpsilon)?.FirstOrDefault(); break;
            }
            if (b == null) return false;
            destination = b;
            return true;
        }

        public static bool ToMesh(object data, ref Mesh destination, GH_Conversion type)
        {
            object v = Unwrap(data);
            Mesh m = null;
            switch (v)
            {
                case Mesh mesh: m = mesh; break;
                case Brep b: m = JoinedMesh(Mesh.CreateFromBrep(b, MeshingParameters.Default)); break;
                case Surface s: m = JoinedMesh(Mesh.CreateFromBrep(s.ToBrep(), MeshingParameters.Default)); break;
                case Box bx: m = Mesh.CreateFromBox(bx, 1, 1, 1); break;
            }
            if (m == null) return false;
            destination = m;
            return true;
        }

        private static Mesh JoinedMesh(Mesh[] pieces)
        {
            if (pieces == null || pieces.Length == 0) return null;
            Mesh m = new Mesh();
            m.Append(pieces);
            return m;
        }

        public static GeometryBase ToGeometryBase(object data)
        {
            object v = Unwrap(data);
            switch (v)
            {
                case GeometryBase g: return g;
                case Point3d p: return new Rhino.Geometry.Point(p);
                case Box b: return b.ToBrep();
                case Plane _: return null;
            }
            Curve c = null;
            if (ToCurve(v, ref c, GH_Conversion.Both)) return c;
            return null;
        }

        /// <summary>The goo that carries a value of this kind.</summary>
        public static IGH_Goo ToGoo(object data)
        {
            switch (data)
            {
                case null: return null;
                case IGH_Goo g: return g;
                case double d: return new GH_Number(d);
                case float f: return new GH_Number(f);
                case int i: return new GH_Integer(i);
                case bool b: return new GH_Boolean(b);
                case string s: return new GH_String(s);
                case Guid id: return new GH_Guid(id);
                case Color col: return new GH_Colour(col);
                case Interval iv: return new GH_Interval(iv);
                case Rhino.Geometry.Transform x: return new GH_Transform(x);
                case Vector3d v: return new GH_Vector(v);
            }
            IGH_GeometricGoo geo = ToGeometricGoo(data);
            if (geo != null) return geo;
            return new GH_ObjectWrapper(data);
        }

        public static IGH_GeometricGoo ToGeometricGoo(object data)
        {
            switch (data)
            {
                case null: return null;
                case IGH_GeometricGoo g: return g;
                case IGH_Goo other: return ToGeometricGoo(other.ScriptVariable() is IGH_Goo ? null : other.ScriptVariable());
                case Point3d p: return new GH_Point(p);
                case Rhino.Geometry.Point pt: return new GH_Point(pt.Location);
                case Plane pl: return new GH_Plane(pl);
                case Line l: return new GH_Line(l);
                case Circle c: return new GH_Circle(c);
                case Arc a: return new GH_Arc(a);
                case Rectangle3d r: return new GH_Rectangle(r);
                case Box b: return new GH_Box(b);
                case Polyline poly: return new GH_Curve(new PolylineCurve(poly));
                case Curve crv: return new GH_Curve(crv);
                case Brep br: return new GH_Brep(br);
                case Surface s: return new GH_Surface(s);
                case Mesh m: return new GH_Mesh(m);
            }
            return null;
        }
    }
}
