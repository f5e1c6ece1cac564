// Joins the vertices of several meshes or polylines that lie within a radius of each other.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace RenreTor
{
    internal static partial class MeshVertexTools
    {
        /// <summary>The shortest edge over all the meshes: the largest radius that keeps each mesh's own vertices apart.</summary>
        internal static double GetSmallestVertexDistance(List<Mesh> meshes)
        {
            double d = double.MaxValue;
            foreach (Mesh mesh in meshes)
                for (int i = 0; i < mesh.TopologyEdges.Count; i++)
                {
                    double l = mesh.TopologyEdges.EdgeLine(i).Length;
                    if (l > 0 && l < d) d = l;
                }
            return d == double.MaxValue ? 0 : d;
        }
    }

    internal static partial class AlignCurveVertices
    {
        /// <summary>The shortest segment over all the polylines: the largest radius that keeps each one's own vertices apart.</summary>
        internal static double GetSmallestVertexDistance(List<Polyline> polylines)
        {
            double d = double.MaxValue;
            foreach (Polyline pl in polylines)
                for (int i = 1; i < pl.Count; i++)
                {
                    double l = pl[i - 1].DistanceTo(pl[i]);
                    if (l > 0 && l < d) d = l;
                }
            return d == double.MaxValue ? 0 : d;
        }
    }

    internal static partial class VertexAlignment
    {
        /// <summary>Moves every point to the average of the points closer to it than the radius (itself included).</summary>
        internal static void Combine(ref List<Point3d> points, double radius)
        {
            List<Point3d> source = points;
            points = source.Select(p =>
            {
                List<Point3d> near = source.Where(q => q.DistanceTo(p) < radius).ToList();
                return near.Count == 0 ? p : new Point3d(near.Average(q => q.X), near.Average(q => q.Y), near.Average(q => q.Z));
            }).ToList();
        }

        /// <summary>Gives points closer than the radius one location: each takes the first such point before it.</summary>
        internal static void Distribute(ref List<Point3d> points, double radius)
        {
            for (int i = 0; i < points.Count; i++)
                for (int j = 0; j < i; j++)
                    if (points[j].DistanceTo(points[i]) < radius)
                    {
                        points[i] = points[j];
                        break;
                    }
        }
    }
}
