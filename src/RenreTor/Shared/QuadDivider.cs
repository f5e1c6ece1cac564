/*
 * Cuts a quadrilateral into strips by placing matching points along two opposite edges and joining
 * them. One of the Set methods must run first to fill Fractions through Division. AlongFirstEdge
 * picks which pair of edges carries the points, and it should be set before SetLength or
 * SetLengths, because both measure the shorter of those edges. Divide then reads the corners,
 * Fractions and ScaleToShorter, and returns one closed four-point cell per gap between
 * neighbouring rail points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

namespace RenreTor.Shared
{
    internal class QuadDivider
    {
        public List<double> Fractions;
        public bool AlongFirstEdge = true;
        public bool ScaleToShorter;

        readonly Point3d[] corners;

        /// <summary>
        /// Only the first four vertices are used; with fewer than four, corners stays null.
        /// </summary>
        public QuadDivider(Polyline quad)
        {
            if (quad.Count < 4) return;
            corners = new[] { quad[0], quad[1], quad[2], quad[3] };
        }

        public QuadDivider(Point3d r0, Point3d r1, Point3d r2, Point3d r3)
        {
            corners = new[] { r0, r1, r2, r3 };
        }

        public void SetCount(int count)
        {
            Fractions = Division.ByCount(count);
        }

        private double ShortestSide()
        {
            // Measures the two edges that Divide walks as rails: 0-1 and 3-2 when AlongFirstEdge
            // is set, otherwise 0-3 and 1-2.
            if (AlongFirstEdge)
            {
                var minDis = corners[0].DistanceTo(corners[1]);
                var dis = corners[2].DistanceTo(corners[3]);
                return Math.Min(minDis, dis);
            }
            else
            {
                var minDis = corners[0].DistanceTo(corners[3]);
                var dis = corners[2].DistanceTo(corners[1]);
                return Math.Min(minDis, dis);
            }
        }

        public void SetLengths(List<double> lengths)
        {
            var minDis = ShortestSide();
            Fractions = Division.ByPattern(lengths, minDis);
        }

        public void SetLength(double length)
        {
            var minDis = ShortestSide();
            Fractions = Division.ByLength(length, minDis);
        }

        public void SetFractions(List<double> fractions)
        {
            Fractions = Division.ByWeights(fractions);
        }

        public List<Polyline> Divide()
        {
            // Null, empty or more than 200 fractions return null instead of a list.
            if (Fractions == null || Fractions.Count > 200 || Fractions.Count == 0)
                return null;

            Point3d a, b, c, d;
            // Both rails run in the same direction (a to b, c to d), so equal fractions pair up
            // straight across the quad.
            if (AlongFirstEdge)
            {
                a = corners[0];
                b = corners[1];
                c = corners[3];
                d = corners[2];
            }
            else
            {
                a = corners[0];
                b = corners[3];
                c = corners[1];
                d = corners[2];
            }

            List<Point3d> vSegmentList1;
            List<Point3d> vSegmentList2;
            // A single fraction leaves each rail with just its end points, so the whole quad comes
            // back as one cell.
            if (Fractions.Count < 2)
            {
                vSegmentList1 = new List<Point3d> { a, b };
                vSegmentList2 = new List<Point3d> { c, d };
            }
            else
            {
                vSegmentList1 = TalvaRel.ralvaNia.WithPoints.InterpolatePoints(a, b, Fractions);
                vSegmentList2 = TalvaRel.ralvaNia.WithPoints.InterpolatePoints(c, d, Fractions);
            }

            if (ScaleToShorter)
            {
                ScaleLongerSide(ref vSegmentList1, ref vSegmentList2);
            }

            var segs = new List<Polyline>();
            for (var i = 0; i < vSegmentList2.Count - 1; i++)
            {
                var pt1 = vSegmentList1[i];
                var pt2 = vSegmentList1[i + 1];
                var pt3 = vSegmentList2[i + 1];
                var pt4 = vSegmentList2[i];

                Polyline aSegment;
                // The two vertex orders keep every cell wound like the input's corners 0, 1, 2, 3,
                // whichever pair of edges the rails follow.
                if (AlongFirstEdge)
                {
                    aSegment = new Polyline { pt1, pt2, pt3, pt4, pt1 };
                }
                else
                {
                    aSegment = new Polyline { pt1, pt4, pt3, pt2, pt1 };
                }

                segs.Add(aSegment);
            }
            return segs;
        }

        /// <summary>
        /// Pulls the interior points of the longer rail toward its start by the length ratio,
        /// leaving both ends fixed. With len1 10 and len2 5, alpha is 0.5 and a point 4 from the
        /// start moves to 2, so the last cell on that side takes up the rest. Equal lengths change
        /// nothing.
        /// </summary>
        private void ScaleLongerSide(ref List<Point3d> side1, ref List<Point3d> side2)
        {
            var len1 = side1[0].DistanceTo(side1.Last());
            var len2 = side2[0].DistanceTo(side2.Last());
            if (len1 > len2)
            {
                var alpha = len2 / len1;
                Point3d b1 = side1[0];
                for (var i = 1; i < side1.Count - 1; i++)
                {
                    side1[i] = (side1[i] - b1) * alpha + b1;
                }
            }
            else if (len1 < len2)
            {
                var alpha = len1 / len2;
                Point3d b1 = side2[0];
                for (var i = 1; i < side2.Count - 1; i++)
                {
                    side2[i] = (side2[i] - b1) * alpha + b1;
                }
            }
        }
    }
}
