// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a line segment met with a mesh. The
// segment is met with each face's triangles; the points come in order along the segment.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public static partial class Intersection
    {
        /// <summary>Where the segment crosses the mesh, in order from its start; faceIds names the face of each point.</summary>
        public static Point3d[] MeshLine(Mesh mesh, Line line, out int[] faceIds)
        {
            List<(double t, Point3d p, int face)> hits = new List<(double, Point3d, int)>();
            Vector3d dir = line.Direction;
            double len2 = dir * dir;
            if (mesh != null && len2 > 0)
                for (int f = 0; f < mesh.m_faces.Count; f++)
                {
                    int[] idx = mesh.m_faces[f].Indices();
                    for (int k = 1; k + 1 < idx.Length; k++)
                    {
                        if (!LineTriangle(line.From, dir, mesh.m_vertices[idx[0]], mesh.m_vertices[idx[k]], mesh.m_vertices[idx[k + 1]], out Point3d p)) continue;
                        double t = ((p - line.From) * dir) / len2;
                        if (t < -1e-12 || t > 1 + 1e-12 || hits.Any(h => h.p.DistanceTo(p) <= RhinoMath.SqrtEpsilon)) continue;
                        hits.Add((t, p, f));
                    }
                }
            hits = hits.OrderBy(h => h.t).ToList();
            faceIds = hits.Select(h => h.face).ToArray();
            return hits.Select(h => h.p).ToArray();
        }
    }
}
