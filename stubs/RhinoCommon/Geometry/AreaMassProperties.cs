// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: the area of a closed planar curve
// (its polyline samples, as a polygon in the curve's plane) and of a mesh (the sum of its faces).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public partial class AreaMassProperties
    {
        private AreaMassProperties(double area) { Area = area; }

        public double Area { get; }

        /// <summary>Null when the curve is not closed and planar.</summary>
        public static AreaMassProperties Compute(Curve closedPlanarCurve)
        {
            if (closedPlanarCurve == null || !closedPlanarCurve.IsClosed || !closedPlanarCurve.TryGetPlane(out Plane plane)) return null;
            List<Point3d> pts = closedPlanarCurve.Samples();
            if (pts.Count > 0 && pts[0].DistanceTo(pts[pts.Count - 1]) > RhinoMath.ZeroTolerance) pts.Add(pts[0]);
            return new AreaMassProperties(Math.Abs(BrepFace.PolygonArea(pts, plane)));
        }

        public static AreaMassProperties Compute(Mesh mesh)
        {
            if (mesh == null || mesh.m_faces.Count == 0) return null;
            return new AreaMassProperties(mesh.m_faces.Sum(f => mesh.FaceArea(f)));
        }
    }
}
