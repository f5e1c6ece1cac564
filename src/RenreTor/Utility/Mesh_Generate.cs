/*
 * Projects a mesh and a boundary curve flat onto world XY along Z, then labels every projected
 * vertex by which side of the curve it lies on. Split computes those labels into vertexSides and
 * walks each face, marking in a three-slot array which side codes its corners use. It then returns
 * the segments list.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace RenreTor.Utility
{
    internal class MeshGenerate
    {
        private readonly Mesh sourceMesh;
        private readonly Mesh projectedMesh;
        private readonly Curve boundary;
        private readonly List<Mesh> segments;
        private short[] vertexSides;

        public MeshGenerate(Mesh mesh, Curve boundry)
        {
            // The ProjectAlong transform flattens Z, so the side test below works in plan. The
            // passed curve itself is transformed, and the caller's curve ends up flattened.
            var plane = global::Rhino.Geometry.Transform.ProjectAlong(Plane.WorldXY, Vector3d.ZAxis);
            boundry.Transform(plane);
            boundary = boundry;

            sourceMesh = mesh;
            // Only the duplicate is flattened; sourceMesh keeps the caller's original geometry.
            projectedMesh = mesh.DuplicateMesh();
            projectedMesh.Transform(plane);

            segments = new List<Mesh>();
        }

        public List<Mesh> Split()
        {
            var points = projectedMesh.Vertices.ToPoint3dArray();
            vertexSides = points.Select(a => SideOf(a)).ToArray();

            for (var i = 0; i < projectedMesh.Faces.Count; i++)
            {
                var face = projectedMesh.Faces[i];
                // Indexed by side code 0, 1 or 2. For a triangle, D equals C, so four writes still
                // cover three corners.
                var loop = new short[3];
                var p1 = vertexSides[face.A];
                var p2 = vertexSides[face.B];
                var p3 = vertexSides[face.C];
                var p4 = vertexSides[face.D];

                loop[p1] = 1;
                loop[p2] = 1;
                loop[p3] = 1;
                loop[p4] = 1;
            }

            return segments;
        }

        private List<Point3d[]> SplitFace(MeshFace face)
        {
            return null;
        }

        /// <summary>
        /// Returns 0 when the point lies exactly on the curve. Otherwise it returns 1 or 2 from the
        /// sign of the Z component of tangent crossed with the vector from the point to its closest
        /// curve point. Which code means left depends on the curve direction.
        /// </summary>
        private short Side(Point3d point)
        {
            double param;
            boundary.ClosestPoint(point, out param);
            var tangent = boundary.TangentAt(param);
            var RealVector = boundary.PointAt(param) - point;
            if (RealVector.Length == 0)
                return 0;

            short value = 1;
            if (Vector3d.CrossProduct(tangent, RealVector).Z < 0)
                value = 2;
            return value;
        }

        private short SideOf(Point3d a)
        {
            return Side(a);
        }
    }
}
