/*
 * Builds regular polygons in a plane parallel to world XY. It also converts polylines to and from
 * a shared point table in which vertices closer than a tolerance merge into one index.
 * PlsToPointsList takes that tolerance from Evaluate.PolylineTolerance and returns it. Its
 * polylineSeq and pointsRec outputs are what PlsFromPointsList expects, and a round trip snaps
 * each merged vertex to the first point seen there.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
namespace TalvaRel.brileLor
{
    public static class Poly
    {

        /// <summary>
        /// 12面的圆，半径约为radius
        /// </summary>
        /// <param name="Radius"></param>
        /// <returns></returns>
        public static Polyline CreateCircle(double Radius)
        {
            // Vertices sit exactly Radius from the world origin, 30° apart. The first point is not
            // repeated, so the result is open, with twelve points and eleven segments.
            Vector3d val = new Vector3d(Radius, 0.0, 0.0);
            List<Point3d> list = new List<Point3d>();
            for (int i = 0; i < 12; i++)
            {
                list.Add(new Point3d(val));
                val.Rotate(Math.PI / 6.0, Vector3d.ZAxis);
            }
            return new Polyline(list);
        }

        public static Polyline CreateCircle(double radius, int subdivide, Point3d origin)
        {
            Vector3d val = new Vector3d(radius, 0.0, 0.0);
            List<Point3d> list = new List<Point3d>();
            // The step is a full turn divided by subdivide, e.g. 60° for 6. A subdivide of zero or
            // less never runs the loop and returns an empty polyline; otherwise the last point is
            // not repeated, as above.
            var angle = 2.0 * Math.PI / subdivide;
            for (int i = 0; i < subdivide; i++)
            {
                list.Add(origin + val);
                val.Rotate(angle, Vector3d.ZAxis);
            }
            return new Polyline(list);
        }


        /// <summary>
        /// 由polylines还原为PointsList（getseq）
        /// </summary>
        /// <param name="polylineSeq"></param>
        /// <param name="pointsRec"></param>
        /// <param name="intersectIds"></param>
        /// <param name="polylines"></param>
        /// <returns>阈值，用于比较形线是否可以链接</returns>
        public static double PlsToPointsList(out List<List<int>> polylineSeq, out List<Point3d> pointsRec, out List<int> intersectIds, List<Polyline> polylines)
        {
            polylineSeq = new List<List<int>>();
            pointsRec = new List<Point3d>();
            intersectIds = new List<int>();
            double tolerance = Evaluate.PolylineTolerance(polylines);
            for (int i = 0; i < polylines.Count; i++)
                polylineSeq.Add(new List<int>());
            // Comparing squared distances avoids a square root for every pair.
            double squareTol = tolerance * tolerance;
            int pointCount = 0;
            for (int j = 0; j < polylines.Count; j++)
            {
                Polyline crv = polylines[j];
                foreach (Point3d point in crv)
                {
                    int pointIndex = -1;
                    // Each vertex is tested against every point kept so far and joins the first
                    // one within tolerance. Cost grows with the square of the vertex count, and
                    // which point wins depends on input order.
                    for (int k = 0; k < pointsRec.Count; k++)
                    {
                        if (pointsRec[k].DistanceToSquared(point) < squareTol)
                        {
                            pointIndex = k;
                            // One entry is added per merged vertex. A point shared by three
                            // polylines therefore appears twice, and a closed polyline's repeated
                            // end adds its own start index.
                            intersectIds.Add(pointIndex);
                            break;
                        }
                    }
                    if (pointIndex == -1)
                    {
                        pointsRec.Add(point);
                        // New points are numbered in order of first appearance; e.g. a three-point
                        // polyline then one starting at its end give index lists [0,1,2] and
                        // [2,3,…].
                        pointIndex = pointCount;
                        pointCount++;
                    }
                    polylineSeq[j].Add(pointIndex);
                }
            }
            return tolerance;
        }

        /// <summary>
        /// 由points和id列表还原出列表polyline
        /// </summary>
        /// <param name="polylineSeq"></param>
        /// <param name="pointsRec"></param>
        public static List<Polyline> PlsFromPointsList(List<List<int>> polylineSeq, List<Point3d> pointsRec)
        {
            List<Polyline> polylines = new List<Polyline>();
            foreach (List<int> ptIdx in polylineSeq)
            {
                // Each index is looked up in pointsRec, so every index must be in range; each
                // output has as many points as its index list.
                Polyline pl = new Polyline();
                foreach (int idx in ptIdx)
                    pl.Add(pointsRec[idx]);
                polylines.Add(pl);
            }
            return polylines;
        }
    }

}
