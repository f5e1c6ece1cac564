/*
 * Converts Grasshopper inputs (goo wrappers, data-access lists and curves) into RhinoCommon
 * polylines, lines, points, breps, meshes and an offset vector. Curves become polylines by exact
 * extraction where the curve already is one, and otherwise by sampling with tolerances taken from
 * a given length or from the curve's own control points. The methods keep no state beyond the
 * shared angle tolerance. Failure shows up as null, Point3d.Unset, an empty list, or a false
 * return with a message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalvaRel.brileLor;


namespace TalvaRel.brasaRo
{
    public static class Cast
    {
        /// <summary>
        /// Angle tolerance, in radians as RhinoCommon expects, passed to every Curve.ToPolyline
        /// call in this class.
        /// </summary>
        public const double angleTolerange = 0.01;

        /// <summary>
        /// The input may be a vector, used as given, or a number, used as a length along the
        /// polyline's Z direction; info always carries a message for the caller.
        /// </summary>
        public static bool GetCurveOffsetZVectorFromVectororLength(Polyline pl, IGH_Goo gH_Goo, out string info, out Vector3d direction)
        {

            direction = Vector3d.Unset;
            if (gH_Goo == null)
            {
                info = "没有偏移";
                return false;
            }

            //1判断输入是否是向量
            if (GH_Convert.ToVector3d(gH_Goo, ref direction, GH_Conversion.Both))
            {
                if (!direction.IsValid || direction.IsZero)
                {
                    info = "无效的输入向量";
                    return false;
                }
            }
            else
            {
                //2判断输入是否是数
                if (GH_Convert.ToDouble(gH_Goo, out double length, GH_Conversion.Both))
                {
                    // Zero counts as success with a zero vector, and the polyline's direction is
                    // never computed in that case.
                    if (length == 0)
                    {
                        info = "偏移值为0";
                        direction = Vector3d.Zero;
                        return true;
                    }
                    //计算z轴方向
                    direction = Evaluate.PolylineZDirection(pl);
                    if (direction.IsZero)
                    {
                        info = "曲线为平面曲线无法计算偏移方向";
                        return false;
                    }
                    // The direction is scaled by the number, so a negative length points the other
                    // way.
                    direction *= length;
                }
                else
                {
                    // Neither a vector nor a number could be read from the input.
                    info = "无偏移";
                    return false;
                }
            }

            info = "偏移成功";
            return true;
        }

        /// <summary>
        /// Items that cannot be cast are dropped, so the result may be shorter than the input and
        /// indices do not line up.
        /// </summary>
        public static List<Polyline> CastPolylineFromGoo(List<IGH_GeometricGoo> goos)
        {
            List<Polyline> polylines = new List<Polyline>();
            foreach (var g in goos)
            {
                Polyline p = CastPolylineFromGoo(g);
                if (p != null)
                    polylines.Add(p);
            }
            return polylines;
        }

        public static Polyline CastPolylineFromGoo(IGH_GeometricGoo goo)
        {
            if (goo.CastTo<Polyline>(out Polyline p))
                return p;
            return null;
        }

        /// <summary>
        /// Tolerance is a tenth of minSegmentLength, so minSegmentLength 2.0 gives chord tolerance
        /// 0.2 with segments at least 2.0 long; the final 0 sets no maximum segment length.
        /// </summary>
        public static Polyline CastCurveToPolyline(Curve curve, double minSegmentLength)
        {
            if (curve == null)
                return null;

            if (!curve.TryGetPolyline(out Polyline p))
            {
                p = curve.ToPolyline(minSegmentLength * 0.1, angleTolerange, minSegmentLength, 0).ToPolyline();
            }

            return p;
        }

        /// <summary>
        /// Sorts mixed geometry into breps and meshes; extrusions and surfaces are converted to
        /// breps, and closed curves become meshes through a polyline.
        /// </summary>
        public static bool CastGeometryToBrepAndMesh(
            List<GeometryBase> geos,
            out List<Mesh> groundMeshes,
            out List<Brep> groundBreps
        )
        {
            groundBreps = new List<Brep>();
            groundMeshes = new List<Mesh>();

            foreach (var g in geos)
            {
                if (g == null)
                    continue;

                switch (g)
                {
                    case Brep b:
                        groundBreps.Add(b);
                        break;

                    case Extrusion e:
                        groundBreps.Add(e.ToBrep());
                        break;

                    case Surface s:
                        groundBreps.Add(s.ToBrep());
                        break;

                    case Curve c:
                        // Open curves are skipped, as is any type not listed here.
                        if (c.IsClosed)
                        {
                            groundMeshes.Add(Mesh.CreateFromClosedPolyline(CastCurveToPolyline(c)));
                        }
                        break;

                    case Mesh m:
                        groundMeshes.Add(m);
                        break;
                }
            }

            // False only when nothing at all was collected.
            if (groundBreps.Count + groundMeshes.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike CastCurveToPolyline, this never approximates and returns null for any curve that
        /// is not already a polyline.
        /// </summary>
        public static Polyline TryCastCurveToPolyline(Curve curve)
        {
            if (curve == null)
                return null;

            if (!curve.TryGetPolyline(out Polyline p))
                return null;

            return p;
        }

        public static Polyline CurveToControlPolygon(Curve curve)
        {
            if (curve == null)
                return null;

            if (!curve.TryGetPolyline(out Polyline p))
            {
                // For a non-polyline curve this yields the NURBS control polygon, which generally
                // does not lie on the curve.
                p = curve.ToNurbsCurve().Points.ControlPolygon();
            }

            return p;
        }

        public static Polyline TryCastCurveToPolyRec(Curve curve)
        {
            if (curve == null)
                return null;

            if (!curve.TryGetPolyline(out Polyline p))
                return null;

            // Accepts only a closed polyline with four corners, the first repeated as the fifth
            // point; no angle check is made, so any closed quadrilateral passes.
            if (p.Count != 5 || !p.IsClosed)
                return null;

            return p;
        }

        public static Polyline CastCurveToPolyline(Curve curve)
        {
            if (curve == null)
                return null;

            if (!curve.TryGetPolyline(out Polyline p))
            {
                // Holds squared distances until the loop ends, so only one square root is taken.
                double minSegmentLength = double.MaxValue;

                //找到控制点之间的最小距离
                Polyline cp = curve.ToNurbsCurve().ToNurbsCurve().Points.ControlPolygon();
                // Example: control points (0,0,0), (3,4,0), (3,5,0) give squared gaps 25 and 1, so
                // the minimum is 1, its root 1, and tolerance and minimum length both 0.1.
                for (int i = 1; i < cp.Count; i++)
                {
                    double d = cp[i].DistanceToSquared(cp[i - 1]);
                    if (d < minSegmentLength)
                    {
                        minSegmentLength = d;
                    }
                }
                minSegmentLength = Math.Sqrt(minSegmentLength);

                p = curve.ToPolyline(minSegmentLength * 0.1, angleTolerange, minSegmentLength * 0.1, 0).ToNurbsCurve().Points.ControlPolygon();

                // Makes a closed curve give a closed polyline by setting the last point to the
                // first.
                if (curve.IsClosed && !p.IsClosed)
                    p.Last = p.First;
            }
            return p;
        }

        public static List<GeometryBase> CastToGeometryBase(List<IGH_Goo> goos, bool containsNull = true)
        {
            List<GeometryBase> geometryBases = new List<GeometryBase>();
            foreach (var g in goos)
            {
                GeometryBase geometryBase = CastToGeometryBase(g);
                // With containsNull true, failed casts stay as null entries so the output keeps
                // the input's index order.
                if (containsNull)
                    geometryBases.Add(geometryBase);
                else if (geometryBase != null)
                    geometryBases.Add(geometryBase);
            }
            return geometryBases;
        }

        public static List<Line> CastDataAccessToLines(IGH_DataAccess DA, int index)
        {
            List<Curve> crvs = new List<Curve>();
            List<Line> lines = new List<Line>();
            if (!DA.GetDataList(index, crvs))
                return lines;

            foreach (var crv in crvs)
            {
                if (crv == null || !crv.IsValid)
                    continue;

                // Only the endpoints are kept, so a curved input becomes its straight chord.
                lines.Add(new Line(crv.PointAtStart, crv.PointAtEnd));
            }

            return lines;
        }

        public static List<Polyline> CastDataAccessToPolylineList(IGH_DataAccess DA, int index)
        {
            List<Curve> crvs = new List<Curve>();
            List<Polyline> polylines = new List<Polyline>();
            if (!DA.GetDataList(index, crvs))
                return polylines;

            foreach (var crv in crvs)
            {
                if (crv == null || !crv.IsValid)
                    continue;

                // Curves that are not exact polylines are dropped without approximation.
                if (crv.TryGetPolyline(out Polyline p))
                {
                    polylines.Add(p);
                }
            }

            return polylines;
        }

        public static GeometryBase CastToGeometryBase(IGH_Goo goo)
        {
            if (goo == null)
                return null;

            // The fallbacks are tried in order and the first match wins; lines, arcs and circles
            // become NURBS curves, a box becomes a brep and a point is wrapped as Point geometry.
            if (!goo.CastTo(out GeometryBase geo))
            {
                if (goo.CastTo(out Rectangle3d reo))
                    geo = reo.ToNurbsCurve();
                else if (goo.CastTo(out Line l))
                    geo = l.ToNurbsCurve();
                else if (goo.CastTo(out Arc a))
                    geo = a.ToNurbsCurve();
                else if (goo.CastTo(out Circle c))
                    geo = c.ToNurbsCurve();
                else if (goo.CastTo(out Box b))
                    geo = b.ToBrep();
                else if (goo.CastTo(out Point3d p3))
                    geo = new Point(p3);
            }

            return geo;
        }

        public static Point3d CastToPoint(IGH_Goo goo)
        {
            if (goo == null)
                return Point3d.Unset;

            // Shapes are reduced to a representative point: the center for rectangles, circles,
            // boxes and arcs, the origin for planes, and the midpoint for lines.
            if (!goo.CastTo(out Point3d p3))
            {
                if (goo.CastTo(out Rectangle3d reo))
                    p3 = reo.Center;
                else if (goo.CastTo(out Plane pl))
                    p3 = pl.Origin;
                else if (goo.CastTo(out Circle c))
                    p3 = c.Center;
                else if (goo.CastTo(out Box b))
                    p3 = b.Center;
                else if (goo.CastTo(out Line l))
                    p3 = l.PointAt(0.5);
                else if (goo.CastTo(out Arc a))
                    p3 = a.Center;
                else
                    p3 = Point3d.Unset;
            }

            return p3;
        }

    }
}
