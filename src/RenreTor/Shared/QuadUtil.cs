/*
 * Geometry helpers for closed quadrilaterals given as five-point polylines (corners 0 to 3 plus a
 * repeated start) and for rectangles. They cover bilinear evaluation, splitting a quad in two by a
 * plane or a projected curve, rotating the start vertex, and subdividing into grids of cells. The
 * split methods and AlignStart rely on corner order, with edges 0-1, 1-2, 2-3 and 3-0 at polyline
 * parameters 0 to 4. The Subdivide overloads and DivideRectangle, through DivideRectangleRow,
 * return DataTrees with one branch per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace RenreTor.Shared
{
    internal static class QuadUtil
    {
        /// <summary>
        /// Bilinear: u runs along edges 0-1 and 3-2, then v blends between those two points; u = v
        /// = 0.5 gives the average of the four corners.
        /// </summary>
        public static Point3d Evaluate(Polyline quad, double u, double v)
        {
            var ptA = Point3d.Origin;
            var ptB = Point3d.Origin;
            ptA.Interpolate(quad[0], quad[1], u);
            ptB.Interpolate(quad[3], quad[2], u);
            ptA.Interpolate(ptA, ptB, v);
            return ptA;
        }


        public static Point3d ToSurfaceParameters(Polyline quad, Point3d point)
        {
            // Returns (u, v, 0) in the parameter domain of a surface spanned by the four corners;
            // if ClosestPoint fails, the input point comes back unchanged.
            if (NurbsSurface.CreateFromCorners(quad[0], quad[1], quad[2], quad[3]).ClosestPoint(point, out var u, out var v))
            {
                point.X = u;
                point.Y = v;
                point.Z = 0;
            }

            return point;
        }

        public static bool SplitByPlane(Polyline quad, Plane plane, out Polyline first, out Polyline second)
        {
            first = second = null;

            var r = Intersection.CurvePlane(quad.ToPolylineCurve(), plane, 0.00001);

            // Only exactly two crossings are handled; no hit or more hits return false with both
            // outputs null.
            if (r is not { Count: 2 })
                return false;

            var t0 = r[0].ParameterA;
            var t1 = r[1].ParameterA;

            if (t1 < t0)
            {
                var tmp = t1;
                t1 = t0;
                t0 = tmp;
            }

            // A parameter on the polyline curve is edge index plus fraction, so the midpoint of
            // the two hits tells which edges are cut. For example, t0 0.5 and t1 2.5 give 1.5
            // (edges 0-1 and 2-3), while t0 1.5 and t1 3.5 give 2.5 (edges 1-2 and 3-0).
            var mid = (t0 + t1) / 2;

            if (1 < mid)
            {
                if (mid < 2)
                {
                    // Cut across edges 0-1 and 2-3: first keeps corners 0 and 3, second keeps
                    // corners 1 and 2, and both are closed.
                    var ptA = quad.PointAt(t0);
                    var ptB = quad.PointAt(t1);
                    first = new Polyline(5)
                    {
                        quad[0],
                        ptA,
                        ptB,
                        quad[3],
                        quad[0]
                    };

                    second = new Polyline(5)
                    {
                        ptA,
                        quad[1],
                        quad[2],
                        ptB,
                        ptA
                    };

                    return true;
                }

                if (mid < 3)
                {
                    // Cut across edges 1-2 and 3-0: first keeps corners 0 and 1, second keeps
                    // corners 2 and 3.
                    var ptA = quad.PointAt(t0);
                    var ptB = quad.PointAt(t1);
                    first = new Polyline(5)
                    {
                        quad[0],
                        quad[1],
                        ptA,
                        ptB,
                        quad[0]
                    };

                    second = new Polyline(5)
                    {
                        ptB,
                        ptA,
                        quad[2],
                        quad[3],
                        ptB
                    };

                    return true;
                }
            }

            // A midpoint of 1 or less, or of 3 or more, returns false.
            return false;
        }

        public static bool SplitByCurve(Polyline quad, Curve cutter, Plane plane, out Polyline first, out Polyline second)
        {
            first = second = null;

            var boundary = quad.ToPolylineCurve();
            var cutterCopy = cutter.DuplicateCurve();

            // Both curves are flattened onto plane, so a cutter above or below the quad still
            // crosses it in plan. Projecting the boundary keeps its parameters, so the ParameterA
            // values are evaluated on the unprojected quad, which puts the split points on the
            // original 3D edges.
            var projection = Transform.PlanarProjection(plane);

            boundary.Transform(projection);
            cutterCopy.Transform(projection);

            var r = Intersection.CurveCurve(boundary, cutterCopy, 0.00001, 0.00001);

            if (r is not { Count: 2 })
                return false;

            var t0 = r[0].ParameterA;
            var t1 = r[1].ParameterA;

            if (t1 < t0)
            {
                var tmp = t1;
                t1 = t0;
                t0 = tmp;
            }

            // Same case choice and output layout as SplitByPlane.
            var mid = (t0 + t1) / 2;

            if (1 < mid)
            {
                if (mid < 2)
                {
                    var ptA = quad.PointAt(t0);
                    var ptB = quad.PointAt(t1);
                    first = new Polyline(5)
                    {
                        quad[0],
                        ptA,
                        ptB,
                        quad[3],
                        quad[0]
                    };

                    second = new Polyline(5)
                    {
                        ptA,
                        quad[1],
                        quad[2],
                        ptB,
                        ptA
                    };

                    return true;
                }

                if (mid < 3)
                {
                    var ptA = quad.PointAt(t0);
                    var ptB = quad.PointAt(t1);
                    first = new Polyline(5)
                    {
                        quad[0],
                        quad[1],
                        ptA,
                        ptB,
                        quad[0]
                    };

                    second = new Polyline(5)
                    {
                        ptB,
                        ptA,
                        quad[2],
                        quad[3],
                        ptB
                    };

                    return true;
                }
            }

            return false;
        }

        public static void AlignStart(ref Polyline quad)
        {
            AlignStart(ref quad, Vector3d.ZAxis);
        }

        public static void AlignStart(ref Polyline quad, Vector3d direction)
        {
            // Expects a closed quad of five points, the last repeating the first.
            if (quad.Count < 5) return;

            var dp = double.MaxValue;
            var minI = 0;

            var i = 0;
            // Picks the edge whose midpoint has the smallest dot product with direction, which is
            // the lowest edge for the Z default; the strict < keeps the first edge on ties.
            foreach (var pt in quad.GetSegments().Select(l => l.PointAt(0.5)))
            {
                var dotprd = new Vector3d(pt) * direction;
                if (dotprd < dp)
                {
                    minI = i;
                    dp = dotprd;
                }

                i++;
            }


            if (minI == 0)
            {
                return;
            }

            // Drops the closing point, rotates so the chosen edge starts at index 0, then closes
            // again: minI 2 turns q0, q1, q2, q3 into q2, q3, q0, q1, q2.
            quad.RemoveAt(4);
            quad = new Polyline(quad.Skip(minI).Concat(quad.Take(minI)));
            quad.Add(quad[0]);
        }

        public static DataTree<Rectangle3d> DivideRectangle(List<double> fracU, List<double> fracV, Rectangle3d rect)
        {
            var columnList = new DataTree<Rectangle3d>();

            // One branch per consecutive pair of fracV values, so n values give n-1 rows and fewer
            // than two give an empty tree.
            for (var i = 1; i < fracV.Count; i++)
            {
                var angRectPath = new GH_Path(i - 1);
                var angRectList = DivideRectangleRow(fracU, fracV[i - 1], fracV[i], rect);

                columnList.AddRange(angRectList, angRectPath);
            }

            return columnList;
        }

        public static List<Rectangle3d> DivideRectangleRow(List<double> fracU, double tx, double ty,
            Rectangle3d rect)
        {
            var angRectList = new List<Rectangle3d>();

            var refPlane = rect.Plane;

            for (var i = 1; i < fracU.Count; i++)
            {
                // Each cell spans fracU[i-1] to fracU[i] in the first rectangle parameter and tx
                // to ty in the second, built from two opposite corners on the source rectangle's
                // plane.
                var angRect = new Rectangle3d(refPlane,
                    rect.PointAt(fracU[i - 1],
                        ty), rect.PointAt(fracU[i], tx));

                angRectList.Add(angRect);
            }

            return angRectList;
        }

        // vectors: AB, CD
        public static bool TryCreateRectangle(Point3d A, Point3d B, Point3d C, Point3d D, ref Rectangle3d rect)
        {
            var av = B - A;
            var cv = D - C;
            // AB and CD must be perpendicular under an absolute dot-product test, so the allowed
            // angle shrinks as the vectors get longer; on failure rect is left as passed in.
            if (Math.Abs(av * cv) > 0.00001 || av.IsZero || cv.IsZero)
            {
                return false;
            }

            var axisLine = new Line(A, B);
            // The plane origin is C projected onto the infinite line AB, with X along AB and Y
            // along CD. With A (0,0), B (10,0), C (4,2) and D (4,5): the origin is (4,0), d1 is
            // (0,2), d2 is (-4,0), and the corners are (10,2) and (0,5).
            var axisPt = axisLine.ClosestPoint(C, false);
            var d1 = C - axisPt;
            var d2 = A - axisPt;
            rect = new Rectangle3d(new Plane(axisPt, av, cv), B + d1, D + d2);
            return true;
        }

        public static void ShiftStart(ref Polyline quad)
        {
            // Moves the start one vertex forward on closed polylines, so q0, q1, q2, q3, q0
            // becomes q1, q2, q3, q0, q1; open polylines are left unchanged.
            if (quad.IsClosed)
            {
                var p = new Polyline();
                for (var i = 1; i < quad.Count - 1; i++)
                {
                    p.Add(quad[i]);
                }

                p.Add(quad[0]);
                p.Add(p[0]);
                quad = p;
            }
        }
        public static DataTree<Polyline> Subdivide(Line line1, Line line2, List<double> fracL, List<double> fracW)
        {
     
            List<List<Point3d>> pts = new List<List<Point3d>>();
            // Builds a point grid: each fracW value picks a point on both lines by normalized Line
            // parameter, and each fracL value interpolates between that pair.
            for(var i = 0; i < fracW.Count; i++)
            {
                double w = fracW[i];

                Point3d pt1 = line1.PointAt(w);
                Point3d pt2 = line2.PointAt(w);
                List<Point3d> ptL = new List<Point3d>();

                for(int j = 0; j < fracL.Count; j++)
                {
                    double l = fracL[j];
                    Point3d pt = Point3d.Unset;
                    pt.Interpolate(pt1, pt2, l);
                    ptL.Add(pt);
                }
               pts.Add(ptL);
            }

            DataTree<Polyline> k = new DataTree<Polyline>();
            // Row i becomes branch i with fracL.Count-1 closed cells, each ordered along the row
            // and then back along the next row.
            for (var i = 0; i < fracW.Count - 1; i++)
            {
                GH_Path path = new GH_Path(i);
                for (var j = 0; j < fracL.Count - 1; j++)
                {
                    Polyline pL = new Polyline(5) { pts[i][j], pts[i][j+1], pts[i+1][j+1], pts[i+1][j], pts[i][j] };
                    k.Add(pL,path);
                }
            }
            return k;
        }

        public static DataTree<Polyline> Subdivide(Polyline polyline, List<double> divL, List<double> divW)
        {
            // Rails run from corner 0 to 3 and from 1 to 2, so divW spaces rows along those edges
            // and divL spaces points across, from the 0-3 edge to the 1-2 edge.
            var line1 = new Line(polyline[0], polyline[3]);
            var line2 = new Line(polyline[1], polyline[2]);

            return Subdivide(line1, line2, divL, divW);
        }

        public static DataTree<Polyline> Subdivide(Polyline polyline, int countL, int countW)
        {
            var line1 = new Line(polyline[0], polyline[3]);
            var line2 = new Line(polyline[1], polyline[2]);

            var divL = Division.ByCount(countL);
            var divW = Division.ByCount(countW);

            return Subdivide(line1, line2, divL, divW);
        }

        /// <summary>
        /// A fraction of zero or less averages edges 0-1 and 3-2, and any positive value averages
        /// 0-3 and 1-2. A 10 by 4 quad whose 0-1 edge is 10 long gives 10 for 0 and 4 for 1.
        /// </summary>
        public static double AverageLength(int fraction, Polyline quad)
        {
            if (fraction <= 0)
                return .5 * (quad[0].DistanceTo(quad[1])
                             + quad[3].DistanceTo(quad[2]));
            return .5 * (quad[0].DistanceTo(quad[3])
                         + quad[1].DistanceTo(quad[2]));
        }
    }
}
