// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: points projected along a direction
// onto meshes and breps. Each point's line (both ways along the direction) is met with the mesh
// triangles; breps are met through the triangulation of their faces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public static partial class Intersection
    {
        /// <summary>Every hit of each point's projection line; indices name the point each hit came from.</summary>
        public static Point3d[] ProjectPointsToMeshesEx(IEnumerable<Mesh> meshes, IEnumerable<Point3d> points, Vector3d direction, double tolerance, out int[] indices)
        {
            indices = null;
            if (meshes == null || points == null || !direction.IsValid || direction.IsZero) return null;
            return Project(meshes.Where(m => m != null).ToList(), points.ToList(), direction, tolerance, out indices);
        }

        public static Point3d[] ProjectPointsToBrepsEx(IEnumerable<Brep> breps, IEnumerable<Point3d> points, Vector3d direction, double tolerance, out int[] indices)
        {
            indices = null;
            if (breps == null || points == null || !direction.IsValid || direction.IsZero) return null;
            return Project(breps.Where(b => b != null).Select(b => b.ToMesh()).ToList(), points.ToList(), direction, tolerance, out indices);
        }

        private static Point3d[] Project(List<Mesh> meshes, List<Point3d> points, Vector3d direction, double tolerance, out int[] indices)
        {
            double tol = Math.Max(tolerance, RhinoMath.ZeroTolerance);
            List<Point3d> hits = new List<Point3d>();
            List<int> from = new List<int>();
            for (int i = 0; i < points.Count; i++)
            {
                List<Point3d> mine = new List<Point3d>();
                foreach (Mesh m in meshes)
                    foreach (MeshFace f in m.m_faces)
                    {
                        int[] idx = f.Indices();
                        for (int k = 1; k + 1 < idx.Length; k++)
                        {
                            if (!LineTriangle(points[i], direction, m.m_vertices[idx[0]], m.m_vertices[idx[k]], m.m_vertices[idx[k + 1]], out Point3d p)) continue;
                            if (mine.Any(q => q.DistanceTo(p) <= tol)) continue;
                            mine.Add(p);
                        }
                    }
                hits.AddRange(mine);
                from.AddRange(mine.Select(_ => i));
            }
            indices = from.ToArray();
            return hits.ToArray();
        }

        /// <summary>Where the infinite line through the point along the direction crosses the triangle.</summary>
        private static bool LineTriangle(Point3d origin, Vector3d direction, Point3d a, Point3d b, Point3d c, out Point3d hit)
        {
            hit = Point3d.Unset;
            Vector3d e1 = b - a, e2 = c - a;
            Vector3d p = Vector3d.CrossProduct(direction, e2);
            double det = e1 * p;
            if (Math.Abs(det) <= 1e-14 * e1.Length * e2.Length * direction.Length) return false;
            Vector3d s = origin - a;
            double u = (s * p) / det;
            if (u < -1e-12 || u > 1 + 1e-12) return false;
            Vector3d q = Vector3d.CrossProduct(s, e1);
            double v = (direction * q) / det;
            if (v < -1e-12 || u + v > 1 + 1e-12) return false;
            double t = (e2 * q) / det;
            hit = origin + t * direction;
            return true;
        }
    }
}
