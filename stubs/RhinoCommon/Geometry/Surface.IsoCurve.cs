// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: the iso curves of a NURBS surface,
// exact: a NURBS curve of the surface's degree and knots in its direction, with control points blended
// from the surface's control points at the constant parameter.
namespace Rhino.Geometry
{
    public partial class NurbsSurface
    {
        public override Curve IsoCurve(int direction, double constantParameter)
        {
            if (direction == 1)
            {
                // runs in v at u = constant: each row evaluated at u
                NurbsCurve alongV = new NurbsCurve(m_vShape);
                for (int j = 0; j < m_rows.Length; j++)
                    alongV.Points.SetPoint(j, m_rows[j].PointAt(constantParameter), RowWeight(j, constantParameter));
                return alongV;
            }
            // runs in u at v = constant: each column of control points evaluated at v
            NurbsCurve alongU = new NurbsCurve(m_rows[0]);
            for (int i = 0; i < alongU.Points.Count; i++)
            {
                NurbsCurve column = new NurbsCurve(m_vShape), weights = new NurbsCurve(m_vShape);
                for (int j = 0; j < m_rows.Length; j++)
                {
                    ControlPoint cp = m_rows[j].Points[i];
                    column.Points.SetPoint(j, cp.Location, cp.Weight);
                    weights.Points.SetPoint(j, new Point3d(cp.Weight, 0, 0), 1.0);
                }
                alongU.Points.SetPoint(i, column.PointAt(constantParameter), weights.PointAt(constantParameter).X);
            }
            return alongU;
        }
    }
}
