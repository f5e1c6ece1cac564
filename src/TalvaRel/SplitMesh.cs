/*
 * Flattens a mesh and a curve onto the world XY plane and codes each mesh vertex by its side of
 * the curve, so that faces can be sorted by which sides their corners touch.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace TalvaRel
{
    public class SplitMesh
    {
        private readonly Mesh orig;
        private readonly Mesh mesh;
        private readonly Curve curve;
        private readonly List<Mesh> final;

        private short[] vertices;

        public SplitMesh(Mesh mesh, Curve curve)
        {
            var xform = Transform.ProjectAlong(Plane.WorldXY, Vector3d.ZAxis);
            
            // The caller's curve is itself transformed, while the mesh is duplicated first and
            // orig keeps the caller's mesh.
            curve.Transform(xform);

            this.curve = curve;
            orig = mesh;

            this.mesh = mesh.DuplicateMesh();

            this.mesh.Transform(xform);

            final = new List<Mesh>();
        }

        public List<Mesh> PerformSplit()
        {
            var pts = mesh.Vertices.ToPoint3dArray();

            vertices = pts.Select(TestPoint).ToArray();

            for (var i = 0; i < mesh.Faces.Count; i++)
            {
                var c = new short[3];
                var face = mesh.Faces[i];

                var v1 = vertices[face.A];
                var v2 = vertices[face.B];
                var v3 = vertices[face.C];
                var v4 = vertices[face.D];

                // c marks which vertex codes occur on the face; a triangle repeats a corner as D,
                // which marks a code already set.
                c[v1] = 1;
                c[v2] = 1;
                c[v3] = 1;
                c[v4] = 1;

                // Passes only faces with corners on both sides, that is, with both code 1 and code
                // 2.
                if (c[1] + c[2] != 2) continue;
                
            }

            return final;
        }

        private List<Point3d[]> ExtractContour(MeshFace face)
        {
            return null;
        }
        private short TestPoint(Point3d pt)
        {
            curve.ClosestPoint(pt, out var t);

            var tan = curve.TangentAt(t);
            var dir = (curve.PointAt(t) - pt);

            if (dir.Length == 0) return 0;

            var sign = (short) 1;

            // Example: tangent (1,0,0) with the point at (0,-1) gives dir (0,1,0) and cross Z 1,
            // so code 1; a point above gives code 2.
            if (Vector3d.CrossProduct(tan, dir).Z < 0) sign = 2;

            return sign;
        }
    }
}
