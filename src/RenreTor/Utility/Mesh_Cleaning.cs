/*
 * Normalises mesh orientation and cleanup. Orient makes normals consistent and flips the mesh when
 * the solid-orientation test reports -1 (inward for a closed mesh). Clean optionally welds near
 * vertices, groups planar faces into ngons and rebuilds normals.
 */
using Rhino.Geometry;

namespace RenreTor.Utility
{
    internal static class MeshCleaning
    {
        public static void Orient(ref Mesh mesh)
        {
            mesh.UnifyNormals();
            mesh.Normals.ComputeNormals();
            if (mesh.SolidOrientation() == -1)
                mesh.Flip(true, true, true);
        }

        public static void Clean(ref Mesh mesh, double lengthWeldtol, double radNgonPlanertol)
        {
            // A tolerance of zero or less skips aligning and combining vertices entirely.
            if (lengthWeldtol > 0)
            {
                mesh.Vertices.Align(lengthWeldtol, null);
                mesh.Vertices.CombineIdentical(false, true);
            }

            mesh.Ngons.AddPlanarNgons(radNgonPlanertol);
            mesh.UnifyNormals();
            mesh.RebuildNormals();
        }
    }
}
