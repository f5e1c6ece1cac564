/*
 * Point-list utilities for interpolation, averaging and merging near-coincident points. Merging
 * keys each point by the hash of its grid-cell indices at the tolerance size; GetPointHash
 * truncates the quotients and GetPointHashHalf adds 0.5 first. The Average variants overwrite
 * points sharing a key with their mean in place, while MergeCoPoints and MergeCoPointsHalf keep
 * the first point per key in a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

namespace TalvaRel.ralvaNia
{
    public static class WithPoints
    {
        /// <summary>
        /// Point3d is a struct, so Interpolate fills pt itself; parameter 0 yields start, 1 yields
        /// end, and the output keeps the order and count of normalizedParameters.
        /// </summary>
        public static List<Point3d> InterpolatePoints(Point3d start, Point3d end, List<double> normalizedParameters)
        {
            List<Point3d> interpolatedPoints = new List<Point3d>();

            for (int i = 0; i < normalizedParameters.Count; i++)
            {
                Point3d pt = Point3d.Origin;
                pt.Interpolate(start, end, normalizedParameters[i]);
                interpolatedPoints.Add(pt);
            }

            return interpolatedPoints;
        }

        /// <summary>
        /// Sums by Point3d addition and divides by the count, enumerating points twice; (0, 0, 0)
        /// and (2, 4, 0) give (1, 2, 0).
        /// </summary>
        public static Point3d AveragePoints(IEnumerable<Point3d> points)
        {
            Point3d averagePoint = Point3d.Origin;

            int numPoints = points.Count();

            foreach (var point in points)
            {
                averagePoint += point;
            }

            // Divide by the number of points to get the average
            averagePoint = averagePoint / numPoints;

            return averagePoint;
        }

        public static void MergeCoPointsAverage(ref List<Point3d> points, double tolerance)
        {
            if (points == null || points.Count == 0)
                return;

            // Dictionary to store co-points grouped by their hash
            Dictionary<int, List<Point3d>> uniquePoints = new Dictionary<int, List<Point3d>>();

            // Store hashes to process points in the original order
            List<int> orderedHashes = new List<int>();

            foreach (var pt in points)
            {
                // The first pass groups points by key and records each point's key in input order,
                // so the second pass can write results back by index.
                int hash = GetPointHash(pt, tolerance);
                orderedHashes.Add(hash);

                if (uniquePoints.ContainsKey(hash))
                {
                    uniquePoints[hash].Add(pt); // Store all co-points in the list
                }
                else
                {
                    uniquePoints[hash] = new List<Point3d> { pt };
                }
            }

            // Update original points using their original order
            for (int i = 0; i < orderedHashes.Count; i++)
            {
                int hash = orderedHashes[i];
                // With tolerance 0.1, (0, 0, 0) and (0.02, 0, 0) share key 0_0_0: at the first,
                // the group holds two points, so their mean (0.01, 0, 0) replaces the group; at
                // the second the count is 1 and that mean is reused.
                int count = uniquePoints[hash].Count;

                if (count > 1)
                {
                    // Compute the average if multiple co-points exist
                    Point3d sum = Point3d.Origin;
                    foreach (var p in uniquePoints[hash]) sum += p;
                    sum /= count;

                    // Replace all assigned points with the average
                    uniquePoints[hash].Clear();
                    uniquePoints[hash].Add(sum);
                }

                // Assign the merged point while preserving order
                points[i] = uniquePoints[hash][0];
            }
        }

        /// <summary>
        /// Same grouping and in-place averaging as MergeCoPointsAverage, keyed by GetPointHashHalf.
        /// </summary>
        public static void MergeCoPointsAverageHalf(ref List<Point3d> points, double tolerance)
        {
            if (points == null || points.Count == 0)
                return;

            // Dictionary to store co-points grouped by their hash
            Dictionary<int, List<Point3d>> uniquePoints = new Dictionary<int, List<Point3d>>();

            // Store hashes to process points in the original order
            List<int> orderedHashes = new List<int>();

            foreach (var pt in points)
            {
                int hash = GetPointHashHalf(pt, tolerance);
                orderedHashes.Add(hash);

                if (uniquePoints.ContainsKey(hash))
                {
                    uniquePoints[hash].Add(pt); // Store all co-points in the list
                }
                else
                {
                    uniquePoints[hash] = new List<Point3d> { pt };
                }
            }

            // Update original points using their original order
            for (int i = 0; i < orderedHashes.Count; i++)
            {
                int hash = orderedHashes[i];
                int count = uniquePoints[hash].Count;

                if (count > 1)
                {
                    // Compute the average if multiple co-points exist
                    Point3d sum = Point3d.Origin;
                    foreach (var p in uniquePoints[hash]) sum += p;
                    sum /= count;

                    // Replace all assigned points with the average
                    uniquePoints[hash].Clear();
                    uniquePoints[hash].Add(sum);
                }

                // Assign the merged point while preserving order
                points[i] = uniquePoints[hash][0];
            }
        }

        public static void MergeCoPoints(ref List<Point3d> points, double tolerance)
        {
            if (points == null || points.Count == 0) return;

            HashSet<int> uniqueHashes = new HashSet<int>();
            int hash;
            List<Point3d> mergedPoints = new List<Point3d>();

            foreach (var pt in points)
            {
                // Cells are 1.5 times the tolerance; the first point reaching a key is kept and
                // later ones are dropped, so output follows input order.
                hash = GetPointHash(pt, tolerance * 1.5);
                if (!uniqueHashes.Contains(hash))
                {
                    mergedPoints.Add(pt);
                    uniqueHashes.Add(hash);
                }
            }

            // Assigning through ref points the caller's variable at the new list; the list it held
            // before is left unmodified.
            points = mergedPoints;
        }

        public static void MergeCoPointsHalf(ref List<Point3d> points, double tolerance)
        {
            if (points == null || points.Count == 0) return;

            HashSet<int> uniqueHashes = new HashSet<int>();
            int hash;
            List<Point3d> mergedPoints = new List<Point3d>();

            foreach (var pt in points)
            {
                // Same as MergeCoPoints but keyed by GetPointHashHalf.
                hash = GetPointHashHalf(pt, tolerance * 1.5);
                if (!uniqueHashes.Contains(hash))
                {
                    mergedPoints.Add(pt);
                    uniqueHashes.Add(hash);
                }
            }

            points = mergedPoints;
        }

        public static int GetPointHash(Point3d point, double tolerance)
        {
            // Casting truncates toward zero: tolerance 0.5 and (1.3, -0.2, 3.0) give quotients
            // 2.6, -0.4, 6 and key 2_0_6; index 0 covers the open range from -tolerance to
            // +tolerance.
            return ($"{(int)(point.X / tolerance)}_{(int)(point.Y / tolerance)}_{(int)(point.Z / tolerance)}").GetHashCode();
        }

        public static int GetPointHashHalf(Point3d point, double tolerance)
        {
            // Adding 0.5 before truncating rounds non-negative quotients to nearest: the same
            // point gives 3.1, 0.1, 6.5 and key 3_0_6.
            return ($"{(int)(point.X / tolerance + 0.5)}_{(int)(point.Y / tolerance + 0.5)}_{(int)(point.Z / tolerance + 0.5)}").GetHashCode();
        }
    }
}
