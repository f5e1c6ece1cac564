// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: area of a closed planar curve (its
// polyline samples, as a polygon in the curve's plane).
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public partial class AreaMassProperties
    {
        /// <summary>Null when the curve is not closed and planar.</summary>
        public static AreaMassProperties Compute(Curve closedPlanarCurve)
        {
            if (closedPlanarCurve == null || !closedPlanarCurve.IsClosed || !closedPlanarCurve.TryGetPlane(out Plane plane)) return null;
            List<Point3d> pts = closedPlanarCurve.Samples();
            if (pts.Count > 0 && pts[0].DistanceTo(pts[pts.Count - 1]) > RhinoMath.ZeroTolerance) pts.Add(pts[0]);
            return new AreaMassProperties { Area = Math.Abs(BrepFace.PolygonArea(pts, plane)) };
        }
    }
}
