/*
 * Builds, splits, reorders and subdivides quadrilaterals stored as closed five-point polylines,
 * where vertex i sits at polyline parameter i, so edge k spans parameters k to k+1. The split
 * methods intersect the outline with a plane or a projected curve, accept only cuts through two
 * opposite edges as checked by OppositeEdgesMidParameter, and rebuild two closed quads from the
 * corners and the two cut points. Subdivide turns two side lines into a grid of cells with one
 * data tree branch per row, and the Rectangle3d helpers do the same for plane-aligned rectangles.
 */
using Grasshopper;
using Grasshopper.Kernel.Data;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System.Collections.Generic;
using System.Linq;
using TalvaRel.brasaRo;

namespace TalvaRel.brileLor
{
    public static class Rec
    {
        /// <summary>
        /// Bilinear interpolation: x runs along edges 0-1 and 3-2, and y runs between those two
        /// points. For example, x 0.5 with y 0 gives the midpoint of edge 0-1, and x 1 with y 1
        /// gives vertex 2.
        /// </summary>
        public static Point3d PointAtQuadrilateral(Polyline pl, double x, double y)
        {
            var pt = Point3d.Origin;
            var pt1 = Point3d.Origin;
            pt.Interpolate(pl[0], pl[1], x);
            pt1.Interpolate(pl[3], pl[2], x);
            pt.Interpolate(pt, pt1, y);
            return pt;
        }

        /// <summary>
        /// Packs the surface parameters of the closest point into X and Y with Z set to 0, or
        /// returns pt unchanged when the search fails.
        /// </summary>
        public static Point3d ParameterAtQuadrilateral(Polyline pl, Point3d pt)
        {
            var surface = NurbsSurface.CreateFromCorners(pl[0], pl[1], pl[2], pl[3]);
            if (surface.ClosestPoint(pt, out var x, out var y))
            {
                pt.X = x;
                pt.Y = y;
                pt.Z = 0;
            }
            return pt;
        }

        /// <summary>
        /// On any failure both outputs stay null and the result is false.
        /// </summary>
        public static bool QuadrilateralSplit(Polyline rec, Plane sideSplitPlane, out Polyline rec1, out Polyline rec2)
        {
            rec1 = null;
            rec2 = null;

            var rec_pl = rec.ToPolylineCurve();

            var rec_isc = Intersection.CurvePlane(rec_pl, sideSplitPlane, 1e-5);
            if (rec_isc == null)
            {
                return false;
            }

            if (rec_isc.Count != 2)
            {
                return false;
            }

            var rec_cp0t = rec_isc[0].ParameterA;
            var rec_cp1t = rec_isc[1].ParameterA;

            // Sorting lets the edge test assume t0 <= t1.
            if (rec_cp1t < rec_cp0t)
            {
                (rec_cp1t, rec_cp0t) = (rec_cp0t, rec_cp1t);
            }

            var rec_cp_half_length = OppositeEdgesMidParameter(rec_cp0t, rec_cp1t);

            // The cut runs from edge 0-1 to edge 2-3, giving one piece with vertices 0 and 3 and
            // one with vertices 1 and 2; for example, t0 0.5 and t1 2.5 give mid 1.5.
            if (rec_cp_half_length > 1 && rec_cp_half_length < 2)
            {
                var rec_pt0 = rec.PointAt(rec_cp0t);
                var rec_pt1 = rec.PointAt(rec_cp1t);

                var rec1_pl = new Polyline(5)
                {
                    rec[0],
                    rec_pt0,
                    rec_pt1,
                    rec[3],
                    rec[0]
                };
                rec1 = rec1_pl;

                var rec2_pl = new Polyline(5)
                {
                    rec_pt0,
                    rec[1],
                    rec[2],
                    rec_pt1,
                    rec_pt0
                };
                rec2 = rec2_pl;

                return true;
            }
            else if (rec_cp_half_length >= 2 && rec_cp_half_length < 3)
            {
                var rec_pt0 = rec.PointAt(rec_cp0t);
                var rec_pt1 = rec.PointAt(rec_cp1t);

                var rec1_pl = new Polyline(5)
                {
                    rec[0],
                    rec[1],
                    rec_pt0,
                    rec_pt1,
                    rec[0]
                };
                rec1 = rec1_pl;

                var rec2_pl = new Polyline(5)
                {
                    rec_pt1,
                    rec_pt0,
                    rec[2],
                    rec[3],
                    rec_pt1
                };
                rec2 = rec2_pl;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Works like the plane overload, but the outline and a copy of the curve are first
        /// flattened onto projectPlane, so the caller's curve is untouched.
        /// </summary>
        public static bool QuadrilateralSplit(Polyline rec, Curve sideSplitCurve, Plane projectPlane,
                  out Polyline rec1, out Polyline rec2)
        {
            rec1 = null;
            rec2 = null;

            var rec_pl = rec.ToPolylineCurve();
            var sideSplitCrv = sideSplitCurve.DuplicateCurve();

            var xform = Transform.PlanarProjection(projectPlane);
            rec_pl.Transform(xform);
            sideSplitCrv.Transform(xform);

            var rec_isc = Intersection.CurveCurve(rec_pl, sideSplitCrv, 1e-5, 1e-5);
            if (rec_isc == null)
            {
                return false;
            }

            if (rec_isc.Count != 2)
            {
                return false;
            }

            var rec_cp0t = rec_isc[0].ParameterA;
            var rec_cp1t = rec_isc[1].ParameterA;

            if (rec_cp1t < rec_cp0t)
            {
                (rec_cp1t, rec_cp0t) = (rec_cp0t, rec_cp1t);
            }

            var rec_cp_half_length = OppositeEdgesMidParameter(rec_cp0t, rec_cp1t);

            if (rec_cp_half_length > 1 && rec_cp_half_length < 2)
            {
                // The cut points are evaluated on rec, not on the projection, so they lie on the
                // unprojected outline.
                var rec_pt0 = rec.PointAt(rec_cp0t);
                var rec_pt1 = rec.PointAt(rec_cp1t);

                var rec1_pl = new Polyline(5)
                {
                    rec[0],
                    rec_pt0,
                    rec_pt1,
                    rec[3],
                    rec[0]
                };
                rec1 = rec1_pl;

                var rec2_pl = new Polyline(5)
                {
                    rec_pt0,
                    rec[1],
                    rec[2],
                    rec_pt1,
                    rec_pt0
                };
                rec2 = rec2_pl;

                return true;
            }
            else if (rec_cp_half_length >= 2 && rec_cp_half_length < 3)
            {
                var rec_pt0 = rec.PointAt(rec_cp0t);
                var rec_pt1 = rec.PointAt(rec_cp1t);

                var rec1_pl = new Polyline(5)
                {
                    rec[0],
                    rec[1],
                    rec_pt0,
                    rec_pt1,
                    rec[0]
                };
                rec1 = rec1_pl;

                var rec2_pl = new Polyline(5)
                {
                    rec_pt1,
                    rec_pt0,
                    rec[2],
                    rec[3],
                    rec_pt1
                };
                rec2 = rec2_pl;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the mean of the sorted parameters, or -1 when that mean lies in (1,2) or [2,3)
        /// but the parameters are not on the matching opposite edges. Callers accept only those two
        /// ranges, so 0.5 and 3.5 (mean 2.0 but t0 &lt; 1, so -1) fail, as do 0.5 and 1.5 (mean
        /// 1.0).
        /// </summary>
        private static double OppositeEdgesMidParameter(double t0, double t1)
        {
            var mid = (t0 + t1) / 2;
            if (mid > 1 && mid < 2 && (t0 > 1 || t1 < 2 || t1 > 3)) return -1;
            if (mid >= 2 && mid < 3 && (t0 < 1 || t0 > 2 || t1 < 3)) return -1;
            return mid;
        }

        public static void MakeVertical(ref Polyline pl)
        {
            MakeVertical(ref pl, Vector3d.ZAxis);
        }

        /// <summary>
        /// Rotates the vertex order so that the edge whose midpoint has the smallest dot product
        /// with direction becomes edge 0-1, then re-closes the outline; if edge 2-3 wins, vertices
        /// 0,1,2,3 become 2,3,0,1. Index 4 is dropped as the closing duplicate, so exactly five
        /// points are expected.
        /// </summary>
        public static void MakeVertical(ref Polyline pl, Vector3d direction)
        {
            if (pl.Count < 5)
            {
                return;
            }

            var crt_solution = double.MaxValue;
            var axis_start_index = 0;
            var index = 0;
            foreach (var seg in pl.GetSegments().Select(c => c.PointAt(0.5)))
            {
                var num = new Vector3d(seg) * direction;
                // Strict comparison keeps the earliest edge on ties.
                if (num < crt_solution)
                {
                    axis_start_index = index;
                    crt_solution = num;
                }
                index++;
            }

            if (axis_start_index == 0) return;

            pl.RemoveAt(4);
            pl = new Polyline(pl.Skip(axis_start_index).Concat(pl.Take(axis_start_index)));
            pl.Add(pl[0]);
        }

        /// <summary>
        /// Fewer than two tys give an empty tree.
        /// </summary>
        public static DataTree<Rectangle3d> SubdivideWithParameters(List<double> txs, List<double> tys, Rectangle3d coordinateRec)
        {
            // from bottom to top, building levels, 0 is the bottom;

            var re = new DataTree<Rectangle3d>();
            for (int i = 1; i < tys.Count; i++)
            {
                var ghp = new Grasshopper.Kernel.Data.GH_Path(i - 1);
                var data = SubdivideWithParameters(txs,
                    tys[i - 1],
                    tys[i],
                    coordinateRec);

                re.AddRange(data, ghp);
            }

            return re;
        }

        public static List<Rectangle3d> SubdivideWithParameters(List<double> txs, double ty0, double ty1, Rectangle3d coordinateRec)
        {
            var rets = new List<Rectangle3d>();

            var crtp = coordinateRec.Plane;

            for (int i = 1; i < txs.Count; i++)
            {
                // Each pair of neighbouring txs gives one cell, with opposite corners taken from
                // coordinateRec at (txs[i-1], ty1) and (txs[i], ty0).
                var rec = new Rectangle3d(crtp, coordinateRec.PointAt(txs[i - 1], ty1), coordinateRec.PointAt(txs[i], ty0));
                rets.Add(rec);
            }

            return rets;
        }

        /// <summary>
        /// Needs perpendicular, non-zero directions, checked with an unnormalised dot product, so
        /// the 1e-5 tolerance scales with the lengths; on failure rec keeps its value. Example: A
        /// (0,0)-(4,0) and B (1,2)-(1,5) give foot (1,0), C (0,2), D (-1,0), and corners (4,2) and
        /// (0,5).
        /// </summary>
        public static bool AreaIntersectFromTwoLines(Point3d liA0, Point3d liA1, Point3d liB0, Point3d liB1, ref Rectangle3d rec)
        {
            Vector3d A = liA1 - liA0;
            Vector3d B = liB1 - liB0;

            if (System.Math.Abs(A * B) > 1e-5 || A.IsZero || B.IsZero)
            {
                return false;
            }

            Line liza = new Line(liA0, liA1);
            // The foot of liB0 lies on the infinite line through A; C and D shift each line's far
            // end onto the other's extent.
            Point3d closestPoint = liza.ClosestPoint(liB0, false);

            Vector3d C = liB0 - closestPoint;
            Vector3d D = liA0 - closestPoint;

            rec = new Rectangle3d(new Plane(closestPoint, A, B), liA1 + C, liB1 + D);

            return true;
        }

        /// <summary>
        /// Closed input p0,p1,p2,p3,p0 becomes p1,p2,p3,p0,p1; open polylines stay as they are.
        /// </summary>
        public static void ShiftClosedRec(ref Polyline pl)
        {
            if (pl.IsClosed)
            {
                var pl_temp = new Polyline();

                for (int i = 1; i < pl.Count - 1; i++)
                {
                    pl_temp.Add(pl[i]);
                }
                pl_temp.Add(pl[0]);

                pl_temp.Add(pl_temp[0]);

                pl = pl_temp;
            }
        }

        /// <summary>
        /// Row i lies between liL and liR at Y parameter i, and column j lies at X parameter j
        /// along that row. Cell (i,j) is closed from rows i and i+1 and columns j and j+1, and goes
        /// into branch i. For example, X 0, 0.5, 1 with Y 0, 1 give one branch of two cells.
        /// </summary>
        public static DataTree<Polyline> Subdivide(Line liL, Line liR, List<double> normalizedParametersX, List<double> normalizedParametersY)
        {
            List<List<Point3d>> points = new List<List<Point3d>>();

            //获得所有点
            for (int i = 0; i < normalizedParametersY.Count; i++)
            {
                var t0 = normalizedParametersY[i];
                var pt0 = liL.PointAt(t0);
                var pt1 = liR.PointAt(t0);
                List<Point3d> line = new List<Point3d>(normalizedParametersX.Count);

                for (int j = 0; j < normalizedParametersX.Count; j++)
                {
                    var tx = normalizedParametersX[j];
                    Point3d pt2 = Point3d.Unset;
                    pt2.Interpolate(pt0, pt1, tx);
                    line.Add(pt2);
                }
                points.Add(line);
            }

            // 拼装线框

            var x = new DataTree<Polyline>();

            for (int i = 0; i < normalizedParametersY.Count - 1; i++)
            {
                var ghp = new Grasshopper.Kernel.Data.GH_Path(i);
                for (int j = 0; j < normalizedParametersX.Count - 1; j++)
                {
                    Polyline line = new Polyline(5);
                    line.Add(points[i][j]);
                    line.Add(points[i][j + 1]);
                    line.Add(points[i + 1][j + 1]);
                    line.Add(points[i + 1][j]);
                    line.Add(points[i][j]);
                    x.Add(line, ghp);
                }
            }
            return x;
        }

        /// <summary>
        /// Edge 0-3 is the left side and edge 1-2 the right, so X runs along edge 0-1 and Y along
        /// edge 0-3.
        /// </summary>
        public static DataTree<Polyline> Subdivide(Polyline quadrilateral, List<double> normalizedParametersX, List<double> normalizedParametersY)
        {
            var lineSideL = new Line(quadrilateral[0], quadrilateral[3]);
            var lineSideR = new Line(quadrilateral[1], quadrilateral[2]);

            return Subdivide(lineSideL, lineSideR, normalizedParametersX, normalizedParametersY);
        }

        public static DataTree<Polyline> Subdivide(Polyline quadrilateral, int xCount, int yCount)
        {
            var lineSideL = new Line(quadrilateral[0], quadrilateral[3]);
            var lineSideR = new Line(quadrilateral[1], quadrilateral[2]);

            return Subdivide(
                lineSideL,
                lineSideR,
                RenreTor.Shared.Division.ByCount(xCount),
                RenreTor.Shared.Division.ByCount(yCount));
        }

        /// <summary>
        /// A positive direction averages edges 0-3 and 1-2, the Y sides in Subdivide; zero or a
        /// negative value averages edges 0-1 and 3-2.
        /// </summary>
        public static double GetEdgeAverageLength(int direction, Polyline rec)
        {
            if (direction > 0)
            {
                return (rec[0].DistanceTo(rec[3]) + rec[1].DistanceTo(rec[2])) * 0.5;
            }
            else
            {
                return (rec[0].DistanceTo(rec[1]) + rec[3].DistanceTo(rec[2])) * 0.5;
            }
        }
    }
}
