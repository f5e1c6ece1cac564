/*
 * Converts Grasshopper inputs and Rhino curves into polylines, lines, meshes, breps, points and
 * direction vectors. Several curve helpers share one ladder: they use the curve as-is when it is
 * already a polyline, and otherwise fall back to a control polygon or a tessellation whose
 * settings come from the curve. Failure is reported by returning null, Point3d.Unset, an empty
 * list or false, so callers must check what comes back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Runtime;
using AG = a.ar;

namespace RenreTor.Shared
{
    static internal class GeometryConvert
    {
        /// <summary>
        /// Passed as the angle tolerance argument of Curve.ToPolyline in both tessellation calls.
        /// </summary>
        public const double ms = 0.01;

        /// <summary>
        /// d is either a vector, used as it is, or a number that scales the normal of polyline c. e
        /// is assigned on every return path, and x holds the resulting direction.
        /// </summary>
        public static bool TryGetDirection(Polyline c, IGH_Goo d, out string e, out Vector3d x)
        {
            x = Vector3d.Unset;
            if (d == null)
            {
                e = AG.촠춃();
                return false;
            }
            if (GH_Convert.ToVector3d(d, ref x, GH_Conversion.Secondary))
            {
                if (!x.IsValid || x.IsZero)
                {
                    e = AG.촠쵬();
                    return false;
                }
            }
            else if (GH_Convert.ToDouble(d, out var a, GH_Conversion.Secondary))
            {
                // A zero number is accepted and gives the zero vector without computing any
                // normal.
                if (a == 0)
                {
                    e = AG.촠촽();
                    x = Vector3d.Zero;
                    return true;
                }

                // Fails when the helper returns a zero normal. Otherwise a number 2 doubles the
                // normal and a negative number reverses it.
                x = RenreTor.Tools.CurveAnalysis.GetNormal(c);
                if (x.IsZero)
                {
                    e = AG.촠촦();
                    return false;
                }

                x *= a;
            }
            else
            {
                e = AG.촠촬();
                return false;
            }

            e = AG.촞();
            return true;
        }

        public static List<Polyline> ToPolylines(List<IGH_GeometricGoo> c)
        {
            var d = new List<Polyline>();
            foreach (var a in c)
            {
                var polyline = ToPolyline(a);
                if (polyline != null)
                {
                    d.Add(polyline);
                }
            }

            return d;
        }

        public static Polyline ToPolyline(IGH_GeometricGoo c)
        {
            if (c.CastTo<Polyline>(out var a))
            {
                return a;
            }

            return null;
        }

        public static Polyline ToPolyline(Curve c, double d)
        {
            if (c == null)
            {
                return null;
            }

            // A curve that is exactly a polyline keeps its vertices. Any other curve is
            // tessellated with tolerance d*0.1, minimum segment length d and maximum length 0.
            if (!c.TryGetPolyline(out var polyline))
            {
                polyline = c.ToPolyline(d * 0.1, ms, d, 0).ToPolyline();
            }

            return polyline;
        }

        public static bool SplitMeshesAndBreps(List<GeometryBase> c, out List<Mesh> d, out List<Brep> e)
        {
            e = new List<Brep>();
            d = new List<Mesh>();
            foreach (var gb in c)
            {
                if (gb == null)
                {
                    continue;
                }

                // Extrusions and surfaces are turned into breps, and closed curves are meshed
                // through ApproximatePolyline. Open curves, nulls and any other geometry type are
                // skipped.
                switch (gb)
                {
                    case Brep brep:
                        e.Add(brep);
                        break;
                    case Extrusion extrusion:
                        e.Add(extrusion.ToBrep());
                        break;
                    case Surface surface:
                        e.Add(surface.ToBrep());
                        break;
                    case Curve curve:
                    {
                        if (!curve.IsClosed)
                        {
                            // This continue moves on to the next item of the foreach, not out of
                            // the switch.
                            continue;
                        }

                        d.Add(Mesh.CreateFromClosedPolyline(ApproximatePolyline(curve)));
                        break;
                    }
                    case Mesh mesh:
                        d.Add(mesh);
                        break;
                }
            }

            // False means nothing usable was found, even when the input list was not empty.
            if (e.Count + d.Count == 0)
            {
                return false;
            }

            return true;
        }

        public static Polyline AsPolyline(Curve c)
        {
            if (c == null)
            {
                return null;
            }

            // Unlike ToPolyline(Curve, double), this does no approximation, so a curve that is not
            // a polyline gives null.
            if (!c.TryGetPolyline(out var polyline))
            {
                return null;
            }

            return polyline;
        }

        public static Polyline ToControlPolygon(Curve c)
        {
            if (c == null)
            {
                return null;
            }

            if (!c.TryGetPolyline(out var polyline))
            {
                // The fallback uses the NURBS control points, which generally lie off the curve
                // itself.
                polyline = c.ToNurbsCurve().Points.ControlPolygon();
            }

            return polyline;
        }

        public static Polyline AsQuad(Curve c)
        {
            if (c == null)
            {
                return null;
            }

            if (!c.TryGetPolyline(out var polyline))
            {
                return null;
            }

            // A closed quad repeats its first vertex at the end, so four corners make five points.
            if (polyline.Count != 5 || !polyline.IsClosed)
            {
                return null;
            }

            return polyline;
        }

        public static Polyline ApproximatePolyline(Curve c)
        {
            if (c == null || !c.IsValid)
            {
                return null;
            }

            // This changes the caller's curve itself before testing whether it is a polyline.
            c.RemoveShortSegments(0.001);
            if (c.TryGetPolyline(out var p))
            {
                return p;
            }

            var min = double.MaxValue;
            double sum = 0;
            // min takes the shortest control-polygon edge. sum becomes a size measure: the square
            // root of the summed squared edge lengths, divided by the point count.
            var polyline = c.ToNurbsCurve().ToNurbsCurve().Points.ControlPolygon();
            for (var i = 1; i < polyline.Count; i++)
            {
                var d = polyline[i].DistanceToSquared(polyline[i - 1]);
                sum += d;
                if (d < min)
                {
                    min = d;
                }
            }

            min = Math.Sqrt(min);
            sum = Math.Sqrt(sum) / polyline.Count;
            // Keeps the minimum segment length from becoming zero when control points coincide.
            if (min < 0.00001)
            {
                min = 0.01;
            }

            try
            {
                // For example, control edges of 3 and 4 over 3 points give min 3 and sum 5/3. That
                // makes the tolerance about 0.47 and the minimum segment length 0.3, with maximum
                // 0.
                p = c.ToPolyline((min + sum) * 0.1, ms, min * 0.1, 0).ToNurbsCurve().Points.ControlPolygon();
                // Closed input must give a closed polyline, because SplitMeshesAndBreps builds a
                // closed-polyline mesh from the result. The end is therefore snapped onto the
                // start.
                if (c.IsClosed && !p.IsClosed)
                {
                    p.Last = p.First;
                }
            }
            catch
            {
                return null;
            }

            return p;
        }

        public static List<GeometryBase> ToGeometries(List<IGH_Goo> c, bool d = true)
        {
            var re = new List<GeometryBase>();
            foreach (var a in c)
            {
                var g = ToGeometry(a);
                // With d true, nulls are kept so that output index i still matches input index i.
                // With d false, items that can't be converted are dropped.
                if (d)
                {
                    re.Add(g);
                }
                else
                {
                    if (g != null)
                    {
                        re.Add(g);
                    }
                }
            }

            return re;
        }

        public static List<Line> GetLines(IGH_DataAccess c, int d)
        {
            var a = new List<Curve>();
            var re = new List<Line>();
            // d is the component input index. A read that fails returns an empty list.
            if (!c.GetDataList(d, a))
            {
                return re;
            }

            foreach (var c1 in a)
            {
                if (c1 == null || !c1.IsValid)
                {
                    continue;
                }

                // Only the endpoints are kept, so an arc or a polyline becomes its chord.
                re.Add(new Line(c1.PointAtStart, c1.PointAtEnd));
            }

            return re;
        }

        public static List<Polyline> GetPolylines(IGH_DataAccess c, int d)
        {
            var a = new List<Curve>();
            var re = new List<Polyline>();
            if (!c.GetDataList(d, a))
            {
                return re;
            }

            foreach (var c1 in a)
            {
                if (c1 == null || !c1.IsValid)
                {
                    continue;
                }

                // Curves that are not exactly polylines are skipped without notice, and no
                // approximation is tried.
                if (c1.TryGetPolyline(out var p))
                {
                    re.Add(p);
                }
            }

            return re;
        }

        public static GeometryBase ToGeometry(IGH_Goo c)
        {
            if (c == null)
            {
                return null;
            }

            // Real geometry is taken first. Rectangles, lines, arcs and circles become NURBS
            // curves, a box becomes a brep, and a point becomes a Point object.
            if (c.CastTo<GeometryBase>(out var a))
            {
                return a;
            }

            if (c.CastTo<Rectangle3d>(out var r3d))
            {
                return r3d.ToNurbsCurve();
            }

            if (c.CastTo<Line>(out var l))
            {
                return l.ToNurbsCurve();
            }

            if (c.CastTo<Arc>(out var arc))
            {
                return arc.ToNurbsCurve();
            }

            if (c.CastTo<Circle>(out var cir))
            {
                return cir.ToNurbsCurve();
            }

            if (c.CastTo<Box>(out var box))
            {
                return box.ToBrep();
            }

            if (c.CastTo<Point3d>(out var p3d))
            {
                return new Rhino.Geometry.Point(p3d);
            }

            return null;
        }

        /// <summary>
        /// Returns one representative point: the point itself, a centre, a plane origin or a line
        /// midpoint. An arc gives its circle centre, which is not on the arc.
        /// </summary>
        public static Point3d ToPoint(IGH_Goo c)
        {
            if (c == null)
            {
                return Point3d.Unset;
            }

            if (c.CastTo<Point3d>(out var a))
            {
                return a;
            }

            if (c.CastTo<Rectangle3d>(out var r3d))
            {
                return r3d.Center;
            }

            if (c.CastTo<Plane>(out var p))
            {
                return p.Origin;
            }

            if (c.CastTo<Circle>(out var cir))
            {
                return cir.Center;
            }

            if (c.CastTo<Box>(out var box))
            {
                return box.Center;
            }

            if (c.CastTo<Line>(out var l))
            {
                return l.PointAt(0.5);
            }

            if (c.CastTo<Arc>(out var arc))
            {
                return arc.Center;
            }

            return Point3d.Unset;
        }
    }
}
