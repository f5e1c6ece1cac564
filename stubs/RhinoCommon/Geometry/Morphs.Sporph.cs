// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: the surface-to-surface morph. A point
// is found on the source surface (closest point), carried to the same normalized surface parameters on
// the target surface, and keeps its height along the surface normal.
namespace Rhino.Geometry.Morphs
{
    public partial class SporphSpaceMorph : SpaceMorph
    {
        private readonly Surface m_source;
        private readonly Surface m_target;

        public SporphSpaceMorph(Surface surface0, Surface surface1)
        {
            m_source = surface0;
            m_target = surface1;
        }

        public override Point3d MorphPoint(Point3d point)
        {
            if (m_source == null || m_target == null || !m_source.ClosestPoint(point, out double u, out double v)) return point;
            Point3d onSource = m_source.PointAt(u, v);
            double height = (point - onSource) * m_source.NormalAt(u, v);
            double nu = m_source.Domain(0).NormalizedParameterAt(u), nv = m_source.Domain(1).NormalizedParameterAt(v);
            double tu = m_target.Domain(0).ParameterAt(nu), tv = m_target.Domain(1).ParameterAt(nv);
            return m_target.PointAt(tu, tv) + height * m_target.NormalAt(tu, tv);
        }
    }
}
