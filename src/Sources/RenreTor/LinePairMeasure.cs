/*
 * Builds measurement lines between pairs of straight curves in a data tree. Solve visits each
 * curve branch and reads the pair branches for which IsAncestor reports the curve path. Each pair
 * holds two indices into the curve branch. MeasureBetween turns a pair of linear curves into a
 * connecting line plus their midpoints. When a branch yields exactly one measure, two side
 * measures offset out from its bounding box are added as well. The shared offset field is set at
 * the start of Solve and read by the helpers, so they depend on Solve running first.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

namespace RenreTor.Utilities
{
    internal class LinePairMeasure
    {
        private double offset;

        /// <summary>
        /// Writes three lazy LINQ sequences of lines, start points and end points into the ref
        /// objects, with matching indices across the three.
        /// </summary>
        private void Solve(DataTree<int> pairs, DataTree<Curve> curves, double distance, ref object lines, ref object startPoints, ref object endPoints)
        {
            offset = distance;
            var measures = new List<Measure>();
            for (int i = 0; i < curves.BranchCount; i++)
            {
                GH_Path curvePath = curves.Paths[i];
                List<Curve> branch = curves.Branch(curvePath);
                var branchMeasures = new List<Measure>();
                foreach (GH_Path pairPath in pairs.Paths)
                {
                    int generations = 0;
                    if (pairPath.IsAncestor(curvePath, ref generations))
                    {
                        List<int> pair = pairs.Branch(pairPath);
                        // A pair is skipped unless it holds exactly two indices that are both
                        // below the branch count.
                        if (pair.Count == 2 && pair[0] < branch.Count && pair[1] < branch.Count)
                        {
                            Curve curveA = branch[pair[0]];
                            Curve curveB = branch[pair[1]];
                            Measure measure = MeasureBetween(curveA, curveB);
                            if (measure != null)
                            {
                                branchMeasures.Add(measure);
                            }
                        }
                    }
                }
                // Side measures go in before the branch's own measure, and only when the branch
                // produced exactly one measure.
                if (branchMeasures.Count == 1)
                {
                    measures.AddRange(SideMeasures(branchMeasures[0]));
                }
                measures.AddRange(branchMeasures);
            }
            lines = measures.Select(m => m.Line);
            startPoints = measures.Select(m => m.PointA);
            endPoints = measures.Select(m => m.PointB);
        }

        private Measure[] SideMeasures(Measure measure)
        {
            var sides = new List<Measure>();
            if (measure == null)
            {
                return sides.ToArray();
            }
            sides.Add(OffsetFromBox(measure.LineA, measure.Box));
            sides.Add(OffsetFromBox(measure.LineB, measure.Box));
            return sides.ToArray();
        }

        private Measure OffsetFromBox(Line line, BoundingBox box)
        {
            Line moved = line;
            // This vector runs from the box center to the nearest point on the infinite line, so
            // the translation pushes the line away from the center by offset. If the center lies
            // on the line, the vector is zero and the line does not move.
            Vector3d direction = moved.ClosestPoint(box.Center, false) - box.Center;
            direction.Unitize();
            moved.Transform(Transform.Translation(direction * offset));
            var measure = new Measure();
            measure.Line = moved;
            // The side measure's points are the ends of the unmoved line, not of the offset one.
            measure.PointA = line.From;
            measure.PointB = line.To;
            return measure;
        }

        private Measure MeasureBetween(Curve curveA, Curve curveB)
        {
            // Non-linear curves at tolerance 0.001 give null, which Solve skips.
            if (curveA.IsLinear(0.001) && curveB.IsLinear(0.001))
            {
                Line lineA = new Line(curveA.PointAtStart, curveA.PointAtEnd);
                Line lineB = new Line(curveB.PointAtStart, curveB.PointAtEnd);
                // Midpoints are taken before lineA is extended, so they belong to the original
                // segments.
                Point3d midA = lineA.PointAt(0.5);
                Point3d midB = lineB.PointAt(0.5);
                BoundingBox box = lineA.BoundingBox;
                box.Union(lineB.BoundingBox);
                box.Inflate(offset);
                // Example: lineA (0,0,0)-(10,0,0), lineB (0,5,0)-(10,5,0) and offset 2 give a box
                // of (-2,-2,-2)-(12,7,2). lineA then becomes (-2,0,0)-(12,0,0), and the connection
                // runs from (-2,0,0) to (-2,5,0).
                lineA.ExtendThroughBox(box);
                Point3d start = lineA.From;
                Point3d end = lineB.ClosestPoint(start, false);
                Line connection = new Line(start, end);
                var measure = new Measure();
                measure.Line = connection;
                measure.PointA = midA;
                measure.PointB = midB;
                measure.LineA = lineA;
                measure.LineB = lineB;
                measure.Box = box;
                return measure;
            }
            return null;
        }

        private class Measure
        {
            public Line Line;
            public Point3d PointA;
            public Point3d PointB;
            public Line LineA;
            public Line LineB;
            public BoundingBox Box;
        }
    }
}
