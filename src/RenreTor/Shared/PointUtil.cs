/*
 * Point helpers for interpolation, averaging and grid-based snapping. The merge and
 * duplicate-removal methods bucket points by a key from CellKey or RoundedCellKey, which hash the
 * integer cell coordinates formatted into a string. Merging replaces each point in place with its
 * cell's average, while removal keeps only the first point seen in each cell.
 */
using Rhino.Geometry;
using Rhino.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTor.Shared
{
    internal static class PointUtil
    {
        /// <summary>
        /// Each parameter t gives the point at that fraction from start to end; t = 0.25 from
        /// (0,0,0) to (4,0,0) gives (1,0,0).
        /// </summary>
        public static List<Point3d> PointsBetween(Point3d start, Point3d end, List<double> parameters)
        {
            List<Point3d> points = new List<Point3d>();
            for (int i = 0; i < parameters.Count; i++)
            {
                Point3d point = Point3d.Origin;
                point.Interpolate(start, end, parameters[i]);
                points.Add(point);
            }
            return points;
        }
        public static Point3d Average(IEnumerable<Point3d> points)
        {
            Point3d sum = Point3d.Origin;
            // The sequence is enumerated twice, once to count and once to sum; an empty sequence
            // divides by a zero count.
            int count = points.Count();
            foreach (Point3d point in points)
            {
                sum += point;
            }
            return sum / count;
        }
        /// <summary>
        /// The first pass groups points by cell key and records each point's key in input order;
        /// the second gives point i its cell's average.
        /// </summary>
        public static void MergeInCells(ref List<Point3d> points, double size)
        {
            if (points == null || points.Count == 0)
            {
                return;
            }
            Dictionary<int, List<Point3d>> groups = new Dictionary<int, List<Point3d>>();
            List<int> keys = new List<int>();
            foreach (Point3d point in points)
            {
                int key = CellKey(point, size);
                keys.Add(key);
                if (groups.ContainsKey(key))
                {
                    groups[key].Add(point);
                }
                else
                {
                    groups[key] = new List<Point3d> { point };
                }
            }
            for (int i = 0; i < keys.Count; i++)
            {
                int key = keys[i];
                int count = groups[key].Count;
                // The first visit to a cell with several members collapses its list to the one
                // average, so later members see a count of 1 and reuse it; with size 1, (0.1,0,0)
                // and (0.3,0,0) both become (0.2,0,0).
                if (count > 1)
                {
                    Point3d average = Point3d.Origin;
                    foreach (Point3d member in groups[key])
                    {
                        average += member;
                    }
                    average /= count;
                    groups[key].Clear();
                    groups[key].Add(average);
                }
                points[i] = groups[key][0];
            }
        }
        /// <summary>
        /// Same merging as MergeInCells, keyed by RoundedCellKey so cells are centered on multiples
        /// of size.
        /// </summary>
        public static void MergeInRoundedCells(ref List<Point3d> points, double size)
        {
            if (points == null || points.Count == 0)
            {
                return;
            }
            Dictionary<int, List<Point3d>> groups = new Dictionary<int, List<Point3d>>();
            List<int> keys = new List<int>();
            foreach (Point3d point in points)
            {
                int key = RoundedCellKey(point, size);
                keys.Add(key);
                if (groups.ContainsKey(key))
                {
                    groups[key].Add(point);
                }
                else
                {
                    groups[key] = new List<Point3d> { point };
                }
            }
            for (int i = 0; i < keys.Count; i++)
            {
                int key = keys[i];
                int count = groups[key].Count;
                if (count > 1)
                {
                    Point3d average = Point3d.Origin;
                    foreach (Point3d member in groups[key])
                    {
                        average += member;
                    }
                    average /= count;
                    groups[key].Clear();
                    groups[key].Add(average);
                }
                points[i] = groups[key][0];
            }
        }
        /// <summary>
        /// Cells are 1.5 times size; the first point in each cell is kept, later ones are dropped,
        /// and the caller's list is replaced by a new one.
        /// </summary>
        public static void RemoveDuplicatesInCells(ref List<Point3d> points, double size)
        {
            if (points == null || points.Count == 0)
            {
                return;
            }
            HashSet<int> seen = new HashSet<int>();
            List<Point3d> result = new List<Point3d>();
            foreach (Point3d point in points)
            {
                int key = CellKey(point, size * 1.5);
                if (!seen.Contains(key))
                {
                    result.Add(point);
                    seen.Add(key);
                }
            }
            points = result;
        }
        /// <summary>
        /// Same removal as RemoveDuplicatesInCells, using rounded cells of 1.5 times size.
        /// </summary>
        public static void RemoveDuplicatesInRoundedCells(ref List<Point3d> points, double size)
        {
            if (points == null || points.Count == 0)
            {
                return;
            }
            HashSet<int> seen = new HashSet<int>();
            List<Point3d> result = new List<Point3d>();
            foreach (Point3d point in points)
            {
                int key = RoundedCellKey(point, size * 1.5);
                if (!seen.Contains(key))
                {
                    result.Add(point);
                    seen.Add(key);
                }
            }
            points = result;
        }
        public static int CellKey(Point3d point, double size)
        {
            // Each coordinate divided by size is truncated toward zero; with size 1, x = 2.7 gives
            // 2 and x = -0.5 gives 0.
            return string.Format(a.ar.촠쵵(), (int)(point.X / size), (int)(point.Y / size), (int)(point.Z / size)).GetHashCode();
        }
        public static int RoundedCellKey(Point3d point, double size)
        {
            // Adding 0.5 before truncating rounds to the nearest cell; with size 1, x = 2.7 gives
            // 3 and x = 2.4 gives 2.
            return string.Format(a.ar.촠쵵(), (int)(point.X / size + 0.5), (int)(point.Y / size + 0.5), (int)(point.Z / size + 0.5)).GetHashCode();
        }
    }
}
