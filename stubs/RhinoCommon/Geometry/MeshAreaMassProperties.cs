// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: area of a mesh (the sum of its
// faces' areas).
using System.Linq;

namespace Rhino.Geometry
{
    public partial class AreaMassProperties
    {
        public double Area { get; private set; }

        /// <summary>
        /// Only Area is set here; RhinoCommon's Compute(Mesh) also computes the centroid and
        /// moments.
        /// </summary>
        public static AreaMassProperties Compute(Mesh mesh) =>
            mesh == null ? null : new AreaMassProperties { Area = mesh.m_faces.Where(f => f.IsValid()).Sum(f => mesh.FaceArea(f)) };
    }
}
