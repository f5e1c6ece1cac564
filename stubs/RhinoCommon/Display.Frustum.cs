// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: the viewport's frustum. The view's
// height in model units at a depth equals that depth along the camera direction (for parallel views:
// the camera's distance to its target); the near plane lies a thousandth of that distance before the
// camera, facing it, with the camera's right and up as its axes.
using System;
using Rhino.Geometry;

namespace Rhino.Display
{
    public partial class RhinoViewport
    {
        /// <summary>Pixels per model unit at the point.</summary>
        public bool GetWorldToScreenScale(Point3d pointInFrustum, out double pixelsPerUnit)
        {
            pixelsPerUnit = 0;
            Vector3d dir = CameraDirection;
            double dist = dir.Length;
            if (!dir.Unitize() || !pointInFrustum.IsValid) return false;
            double depth = IsParallelProjection ? dist : (pointInFrustum - CameraLocation) * dir;
            if (depth <= 0 || Bounds.Height <= 0) return false;
            pixelsPerUnit = Bounds.Height / depth;
            return true;
        }

        public bool GetFrustumNearPlane(out Plane plane)
        {
            plane = Plane.Unset;
            Vector3d dir = CameraDirection;
            double dist = dir.Length;
            if (!dir.Unitize()) return false;
            Vector3d right = Vector3d.CrossProduct(dir, CameraUp);
            if (!right.Unitize()) return false;
            Vector3d up = Vector3d.CrossProduct(right, dir);
            plane = new Plane(CameraLocation + dir * (dist / 1000.0), right, up);
            return true;
        }
    }
}
