/*
 * Splits a four-corner region into a row of strips along one pair of opposite edges. The caller
 * fills divideParameters through one of the SetParameter methods, optionally sets parallel and
 * subdivide01, then calls MakeSubdivide. MakeSubdivide picks two opposite edges as rails, places
 * matching division points on both, and joins consecutive pairs into closed four-point polylines.
 * subdivide01 must be settled before the distance-based setters run, because MinLength measures
 * the rails it selects.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using System.Linq;
using w = TalvaRel.brasaRo;
using wp = TalvaRel.ralvaNia.WithPoints;
using TalvaRel.brasaRo;

namespace TalvaRel.brileLor
{
    /// <summary>
    /// Divide a quadrilateral, POINTS ORDER MUST BE A01DC
    /// </summary>
    public class SubdivideQuadrilateralOneDirection
    {
        private readonly Point3d[] corners;
        public List<double> divideParameters;
        public bool parallel = false;
        public bool subdivide01 = true;

        public SubdivideQuadrilateralOneDirection(Polyline pl)
        {
            // With fewer than four points, corners stays null, so callers must supply at least
            // four points before using MinLength or MakeSubdivide.
            if (pl.Count < 4) return;
            corners = new[] { pl[0], pl[1], pl[2], pl[3] };
        }
        public SubdivideQuadrilateralOneDirection(Point3d pt0, Point3d pt1, Point3d pt2, Point3d pt3)
        {
            corners = new[] { pt0, pt1, pt2, pt3 };
        }

        //---------------------------parameters--------------------
        public void SetParameterByCount(int count)
        {
            divideParameters = RenreTor.Shared.Division.ByCount(count);
        }

        /// <summary>
        /// Returns the shorter of the two rails MakeSubdivide will use: edges 0-1 and 2-3 when
        /// subdivide01 is true, otherwise edges 0-3 and 1-2. Distance-based division is therefore
        /// measured against the shorter rail.
        /// </summary>
        private double MinLength(){
            if (subdivide01)
            {
                var length01 = corners[0].DistanceTo(corners[1]);
                var length23 = corners[2].DistanceTo(corners[3]);
                return Math.Min(length01, length23);
            }
            else
            {
                var length30 = corners[0].DistanceTo(corners[3]);
                var length12 = corners[2].DistanceTo(corners[1]);
                return Math.Min(length30, length12);

            }
        }

        public void SetParameterByDistances(List<double> distances)
        {
            var minLen = MinLength();
            divideParameters = RenreTor.Shared.Division.ByPattern(distances, minLen);
        }

        public void SetParameterByDistance(double distance)
        {
            var minLen = MinLength();
            divideParameters = RenreTor.Shared.Division.ByLength(distance, minLen);
        }

        public void SetParametersByCounts(List<double> parameters)
        {
            divideParameters = RenreTor.Shared.Division.ByWeights(parameters);
        }

        /// <summary>
        /// Run the subdivide caculation
        /// </summary>
        public List<Polyline> MakeSubdivide()
        {
            // Null, empty, or more than 200 parameters yields null instead of a list.
            if (divideParameters == null 
                || divideParameters.Count > 200 
                || divideParameters.Count == 0) return null;

            Point3d l0, l1, l2, l3;
            // The rails run from corner 0 to 1 and from 3 to 2 (or from 0 to 3 and from 1 to 2).
            // Both start on the same side, so a parameter lands at corresponding positions on
            // each.
            if (subdivide01)
            {
                l0 = corners[0];
                l1 = corners[1];
                l2 = corners[3];
                l3 = corners[2];
            }
            else
            {
                l0 = corners[0];
                l1 = corners[3];
                l2 = corners[1];
                l3 = corners[2];
            }

            List<Point3d> pl23L;
            List<Point3d> pl01L;

            // A single parameter keeps just the rail ends, so the result is one quad matching the
            // input corners.
            if (divideParameters.Count < 2)
            {
                pl01L = new List<Point3d> { l0, l1 };
                pl23L = new List<Point3d> { l2, l3 };
            }
            else
            {
                pl01L = wp.InterpolatePoints(l0, l1, divideParameters);
                pl23L = wp.InterpolatePoints(l2, l3, divideParameters);
            }
            
            if (parallel) ScaleSomeAverageLentgh(ref pl01L, ref pl23L);
            var quads = new List<Polyline>();
            // Each consecutive pair of rail points forms one strip; the count comes from the
            // second rail and relies on both lists having equal length.
            for (var i = 0; i < pl23L.Count - 1; i++)
            {
                var p0 = pl01L[i];
                var p1 = pl01L[i+1];
                
                var p2 = pl23L[i + 1];
                var p3 = pl23L[i];
                
                Polyline pl;
                // The order is reversed in the second case so a lone strip reads the corners in
                // input order either way. For example, p0,p3,p2,p1 here is corners 0,1,2,3.
                if (subdivide01)
                {
                    pl = new Polyline {p0, p1,p2,p3,p0};
                }
                else
                {
                    pl = new Polyline { p0,p3,p2,p1,p0 };
                }

                quads.Add(pl);
            }

            return quads;
        }

        /// <summary>
        /// Pulls the interior points of the longer rail toward its start by the ratio
        /// shorter/longer, keeping both ends fixed. For example, rails of 10 and 8 give a scale of
        /// 0.8, so a point 5 from the start moves to 4 and the last strip absorbs the remaining
        /// length. Equal lengths change nothing.
        /// </summary>
        private void ScaleSomeAverageLentgh(ref List<Point3d> pl01L, ref List<Point3d> pl23L)
        {
            var lengthA = pl01L[0].DistanceTo(pl01L.Last());
            var lengthB = pl23L[0].DistanceTo(pl23L.Last());
            if (lengthA > lengthB)
            {
                var scale = lengthB / lengthA;
                var centerPoint = pl01L[0];
                for (var i = 1; i < pl01L.Count - 1; i++)
                {
                    pl01L[i] = (pl01L[i] - centerPoint) * scale + centerPoint;
                }
            }
            else if (lengthA < lengthB)
            {
                var scale = lengthA / lengthB;
                var centerPoint = pl23L[0];
                for (var i = 1; i < pl23L.Count - 1; i++)
                {
                    pl23L[i] = (pl23L[i] - centerPoint) * scale + centerPoint;
                }
            }
        }
    }

    
}
