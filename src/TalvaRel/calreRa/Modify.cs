/*
 * Edits meshes in place through ref parameters, either orienting closed meshes outward or grouping
 * planar faces into ngons.
 */
using Rhino.Geometry;

namespace TalvaRel.calreRa
{
    public static class Modify
    {
        //flip mesh's normals, when mesh is solid, syn normals to out side
        public static void FlipSolidOrientation(ref Mesh mesh)
        {
            mesh.UnifyNormals();
            mesh.Normals.ComputeNormals();
            if(mesh.SolidOrientation() == -1) mesh.Flip(true, true, true);
        }

        /// <summary>
        /// A positive weldAngleBeforeNgon welds by that angle and merges coincident vertices before
        /// planar faces are grouped within ngonTolerance.
        /// </summary>
        public static void AddNgons(ref Mesh mesh, double weldAngleBeforeNgon, double ngonTolerance)
        {
            if (weldAngleBeforeNgon > 0.0)
            {
                mesh.Weld(weldAngleBeforeNgon);
                mesh.Vertices.CombineIdentical(true, true);
            }
            mesh.Ngons.AddPlanarNgons(ngonTolerance);
        }
    }
}
