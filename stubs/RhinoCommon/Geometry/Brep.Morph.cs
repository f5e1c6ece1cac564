// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a brep deformed by a space morph.
// Each face's surface becomes a grid surface through its morphed sample points and its loops are
// morphed point by point (polylines through their vertices, other curves through their control points).
using System.Linq;

namespace Rhino.Geometry
{
    public partial class Brep
    {
        internal bool MorphFaces(SpaceMorph morph)
        {
            BrepFace[] faces = m_faces.ToArray();
            m_faces.Clear();
            foreach (BrepFace f in faces) m_faces.Add(f.Morphed(this, morph));
            return true;
        }
    }

    public partial class BrepFace
    {
        internal BrepFace Morphed(Brep owner, SpaceMorph morph)
        {
            NurbsSurface s = NurbsSurface.FromGrid(m_surface, SampleCount(0) == 1 ? 16 : SampleCount(0), SampleCount(1) == 1 ? 16 : SampleCount(1));
            NurbsSurfacePointList cvs = s.Points;
            for (int u = 0; u < cvs.CountU; u++)
                for (int v = 0; v < cvs.CountV; v++)
                {
                    cvs.GetPoint(u, v, out Point3d p);
                    cvs.SetPoint(u, v, morph.MorphPoint(p));
                }
            var loops = m_loops?.Select(c =>
            {
                Curve m = c.IsPolylinear ? new PolylineCurve(c.Samples()) : (Curve)c.ToNurbsCurve();
                morph.Morph(m);
                return m;
            }).ToList();
            return new BrepFace(owner, s, loops) { OrientationIsReversed = OrientationIsReversed };
        }
    }
}
