/*
 * Curve helpers: one turns points into sorted parameters on a line framed by 0 and 1, the other
 * picks the nearest point over several polylines by brute force.
 */
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

namespace TalvaRel.ralvaNia
{
    public static class WithCrvs
    {
        public static List<double> ParametersOnFinitLine(List<Point3d> points, Line li)
        {
            List<double> normalizedParameters = new List<double>()
            {
                0.0

            }; // Force start

            // Get only parameters between (0,1) excluding existing ones
            var parameters = points
                .Select(c => li.ClosestParameter(c))
                .OrderBy(c => c);

            foreach (var item in parameters)
            {
                // Only parameters strictly inside (0, 1) are kept, so points projecting onto or
                // past an end add nothing and 0.0 and 1.0 appear once; equal inner parameters are
                // each kept.
                if (item > 0.0 && item < 1.0)
                    normalizedParameters.Add(item);
            }

            // Force end
            normalizedParameters.Add(1.0);

            return normalizedParameters;
        }

        public static Point3d ClosestPtOnPolylines(Point3d p, Polyline[] pls)
        {
            if (pls.Length == 0)
                return p;

            // Find closest point to all polylines using brute force
            Point3d closest_pt = p;
            double dist = double.MaxValue;
            double temp;
            foreach (var pt in pls.Select(c => c.ClosestPoint(p)))
            {
                // Squared distances avoid square roots; on a tie the earlier polyline's point
                // stays.
                temp = p.DistanceToSquared(pt);
                if (temp < dist)
                {
                    dist = temp;
                    closest_pt = pt;
                }
            }

            return closest_pt;
        }
    }
}
