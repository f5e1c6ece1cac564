/*
 * Helpers that project points onto a line or onto a set of polylines.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace RenreTor.Shared
{
    internal static class ProjectionUtil
    {
        /// <summary>
        /// Projects each point to its line parameter, sorts, and keeps only values strictly between
        /// 0 and 1 inside the fixed ends; projections 1.2, 0.6 and 0.3 give 0, 0.3, 0.6, 1.
        /// Repeated values are kept.
        /// </summary>
        public static List<double> SplitParametersOnLine(List<Point3d> points, Line line)
        {
            List<double> parameters = new List<double> { 0 };
            foreach (double parameter in points.Select(point => { return line.ClosestParameter(point); }).OrderBy(value => value))
            {
                if (parameter > 0.0 && parameter < 1.0)
                {
                    parameters.Add(parameter);
                }
            }
            parameters.Add(1.0);
            return parameters;
        }
        /// <summary>
        /// An empty array returns the point itself; otherwise squared distances to each polyline's
        /// closest point are compared, and the first nearest wins a tie.
        /// </summary>
        public static Point3d ClosestPointOnPolylines(Point3d point, Polyline[] polylines)
        {
            if (polylines.Length == 0)
            {
                return point;
            }
            Point3d closest = point;
            double distance = double.MaxValue;
            foreach (Point3d candidate in polylines.Select(polyline => { return polyline.ClosestPoint(point); }))
            {
                double candidateDistance = point.DistanceToSquared(candidate);
                if (candidateDistance < distance)
                {
                    distance = candidateDistance;
                    closest = candidate;
                }
            }
            return closest;
        }
    }
}
