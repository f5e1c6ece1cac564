// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: the flow along a curve. A point is found
// on the base curve (closest point), carried to the point at the same length (the same share of the length
// when stretching is allowed) on the target curve, and keeps its offsets in the curve's frame there. The
// frame of a curve at a point: the tangent, the world Z made perpendicular to it (world X when the tangent
// is vertical), and their cross product.
using System;

namespace Rhino.Geometry.Morphs
{
    public partial class FlowSpaceMorph : SpaceMorph
    {
        private readonly Curve m_curve0;
        private readonly Curve m_curve1;
        private readonly bool m_preventStretching;

        public FlowSpaceMorph(Curve curve0, Curve curve1, bool preventStretching)
        {
            m_curve0 = curve0?.DuplicateCurve();
            m_curve1 = curve1?.DuplicateCurve();
            m_preventStretching = preventStretching;
        }

        public override Point3d MorphPoint(Point3d point)
        {
            if (m_curve0 == null || m_curve1 == null || !m_curve0.ClosestPoint(point, out double t0)) return point;
            double length0 = m_curve0.GetLength(), length1 = m_curve1.GetLength();
            if (length0 <= 0 || length1 <= 0) return point;
            double along = m_curve0.GetLength(new Interval(m_curve0.Domain.T0, t0));
            double target = m_preventStretching ? Math.Min(along, length1) : along / length0 * length1;
            if (!m_curve1.LengthParameter(target, out double t1)) return point;
            Point3d on0 = m_curve0.PointAt(t0);
            Frame(m_curve0, t0, out Vector3d x0, out Vector3d y0, out Vector3d z0);
            Frame(m_curve1, t1, out Vector3d x1, out Vector3d y1, out Vector3d z1);
            Vector3d v = point - on0;
            return m_curve1.PointAt(t1) + (v * x0) * x1 + (v * y0) * y1 + (v * z0) * z1;
        }

        private static void Frame(Curve curve, double t, out Vector3d x, out Vector3d y, out Vector3d z)
        {
            x = curve.TangentAt(t);
            x.Unitize();
            z = Math.Abs(x * Vector3d.ZAxis) > 0.999 ? Vector3d.XAxis : Vector3d.ZAxis;
            z = z - (z * x) * x;
            z.Unitize();
            y = Vector3d.CrossProduct(z, x);
        }
    }
}
