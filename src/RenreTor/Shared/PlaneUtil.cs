/*
 * Two ways to build a plane from an origin, a normal and a guide direction; both take the x-axis
 * as direction × normal.
 */
using Rhino.Geometry;

namespace RenreTor.Shared
{
    internal static class PlaneUtil
    {
        public static Plane CreateWithNormal(Point3d origin, Vector3d normal, Vector3d direction)
        {
            // The y-axis is recomputed as normal × x so it is perpendicular to normal; with normal
            // Z and direction (1,1,0), x is (1,-1,0), y is (1,1,0) and the plane's z is +Z.
            Vector3d xAxis = Vector3d.CrossProduct(direction, normal);
            direction = Vector3d.CrossProduct(normal, xAxis);
            return new Plane(origin, xAxis, direction);
        }
        /// <summary>
        /// Unlike CreateWithNormal, direction is not recomputed and goes to the Plane constructor
        /// as the y-axis as given.
        /// </summary>
        public static Plane CreateWithYAxis(Point3d origin, Vector3d normal, Vector3d direction)
        {
            Vector3d xAxis = Vector3d.CrossProduct(direction, normal);
            return new Plane(origin, xAxis, direction);
        }
    }
}
