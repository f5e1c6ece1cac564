/*
 * Projects a curve and a copy of a mesh flat onto the world XY plane, then sorts every projected
 * vertex by which side of the curve it lies on. Each face is then checked against the side codes
 * of its corners.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace RenreTor
{
    public class SplitMesh
    {
        private readonly Mesh mesh;
        private readonly Mesh mesh_origin;
        private readonly Curve curve;
        private readonly List<Mesh> results;
        private short[] vertexPositionInfo;

        public SplitMesh(Mesh mesh, Curve curve)
        {
            // Curve.Transform changes the passed-in curve itself, so the caller's curve ends up
            // flattened. The mesh field keeps the unprojected mesh, while mesh_origin holds the
            // flattened copy.
            var mapTransform = Transform.ProjectAlong(Plane.WorldXY, Vector3d.ZAxis);
            curve.Transform(mapTransform);
            this.curve = curve;
            this.mesh = mesh;
            this.mesh_origin = mesh.DuplicateMesh();
            this.mesh_origin.Transform(mapTransform);
            this.results = new List<Mesh>();
        }

        public List<Mesh> PerformSplit()
        {
            Point3d[] points = mesh_origin.Vertices.ToPoint3dArray();
            this.vertexPositionInfo = points.Select(VertexPlaneStatus).ToArray();

            for (int i = 0; i < mesh_origin.Faces.Count; i++)
            {
                MeshFace iFaceOriginal = mesh_origin.Faces[i];

                short[] originalFaceVertexPositionInfo = new short[3];

                // check original mesh faces
                short v0Position = vertexPositionInfo[iFaceOriginal.A];
                short v1Position = vertexPositionInfo[iFaceOriginal.B];
                short v2Position = vertexPositionInfo[iFaceOriginal.C];
                // For a triangle, RhinoCommon repeats C as D, so reading D is harmless. The codes
                // 0 to 2 index the three-slot array directly.
                short v3Position = vertexPositionInfo[iFaceOriginal.D];

                originalFaceVertexPositionInfo[v0Position] = 1;
                originalFaceVertexPositionInfo[v1Position] = 1;
                originalFaceVertexPositionInfo[v2Position] = 1;
                originalFaceVertexPositionInfo[v3Position] = 1;
            }

            return results;
        }

        private List<Point3d[]> SplitFace(MeshFace face)
        {
            return null;
        }

        /// <summary>
        /// Returns 0 when the vertex lies exactly on the curve; otherwise returns 1 or 2 by the
        /// sign of the Z part of tangent × (curve point − vertex). Example: a curve along +X
        /// through the origin and a vertex at (0,1,0) give (1,0,0) × (0,−1,0) = (0,0,−1), so the
        /// result is 2; a vertex at (0,−1,0) gives 1.
        /// </summary>
        private short VertexPlaneStatus(Point3d vertex)
        {
            curve.ClosestPoint(vertex, out double t);
            var pt = curve.TangentAt(t);

            var curvePoint = curve.PointAt(t);

            var distance = curvePoint - vertex;

            if (distance.Length == 0)
                return 0;

            short result = 1;

            if(Vector3d.CrossProduct(pt, distance).Z < 0)
            {
                result = 2;
            }

            return result;
        }
    }
}
