/*
 * Builds regular polygons in the XY plane, and merges coincident vertices across a set of
 * polylines into one shared point list. IndexPoints turns polylines into index lists over a
 * deduplicated point list, and RebuildPolylines turns those lists back into polylines. Used
 * together, the two weld vertices that lie within the tolerance returned by
 * TalvaRel.brileLor.Evaluate.PolylineTolerance.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace RenreTor.Shared
{
    internal static class PolygonUtil
    {
        /// <summary>
        /// Starts at (fRadius, 0, 0) and rotates the radial vector 30° about Z after each point,
        /// giving 12 vertices counter-clockwise around the origin; the first vertex is not repeated
        /// at the end.
        /// </summary>
        public static Polyline CreateDodecagon(double fRadius)
        {
            Vector3d vtCurrentRadial = new Vector3d(fRadius, 0.0, 0.0);
            List<Point3d> ptList = new List<Point3d>();
            for (int i = 0; i < 12; i++)
            {
                ptList.Add(new Point3d(vtCurrentRadial));
                vtCurrentRadial.Rotate(Math.PI / 6, Vector3d.ZAxis);
            }
            return new Polyline(ptList);
        }

        public static Polyline CreatePolygon(double fRadius, int nSegments, Point3d plCenter)
        {
            Vector3d vtCurrentRadial = new Vector3d(fRadius, 0.0, 0.0);
            List<Point3d> ptList = new List<Point3d>();
            // With nSegments of 4 the step is 90°, so the vertices land at center plus (r,0,0),
            // (0,r,0), (-r,0,0) and (0,-r,0); a count of zero runs no iterations and returns an
            // empty polyline.
            double fDeltaAngle = (Math.PI * 2) / nSegments;
            for (int i = 0; i < nSegments; i++)
            {
                ptList.Add(plCenter + vtCurrentRadial);
                vtCurrentRadial.Rotate(fDeltaAngle, Vector3d.ZAxis);
            }
            return new Polyline(ptList);
        }

        public static double IndexPoints(out List<List<int>> indices, out List<Point3d> ptAll, out List<int> ptMapping, List<Polyline> polylines)
        {

            indices = new List<List<int>>();
            ptAll = new List<Point3d>();
            ptMapping = new List<int>();

            var tolerance = TalvaRel.brileLor.Evaluate.PolylineTolerance(polylines);
       
            // One index list per input polyline is created up front, so indices[i] can be filled
            // in polyline order below.
            for (var i = 0; i < polylines.Count; i++)
            {
                var indL = new List<int>();
                indices.Add(indL);
            }

            var toleranceSquared = tolerance * tolerance;
            var nextIndex = 0;
            for (var i = 0; i < polylines.Count; i++)
            {
                var pol = polylines[i];
                foreach (var pt in pol)
                {
                    int index = -1;
                    // Linear search over every kept point, where the first one strictly within
                    // tolerance wins. A closed polyline's last vertex therefore reuses its first
                    // vertex's index, and a vertex shared by two polylines gets one index.
                    for (var j = 0; j < ptAll.Count; j++)
                    {
                        var corePt = ptAll[j];
                        if (corePt.DistanceToSquared(pt) < toleranceSquared)
                        {
                            index = j;
                            ptMapping.Add(index);
                            break;
                        }
                    }
                    // With no match the point becomes a new representative; nextIndex equals
                    // ptAll.Count - 1 right after the add, so it names that point.
                    if (index == -1)
                    {
                        ptAll.Add(pt);
                        index = nextIndex;
                        nextIndex++;
                    }

                    indices[i].Add(index);
                }
            }
            return tolerance;
        }

        /// <summary>
        /// Inverse of IndexPoints: each index list becomes a polyline of representative points, so
        /// merged vertices snap to the first-seen position.
        /// </summary>
        public static List<Polyline> RebuildPolylines(List<List<int>> indices, List<Point3d> ptAll)
        {
            var result = new List<Polyline>();

            foreach (var segi in indices)
            {
                var seg = new Polyline();
                foreach (var j in segi)
                    seg.Add(ptAll[j]);
                result.Add(seg);
            }

            return result;
        }
    }
}
