/*
 * Builds planes at a point, taking x as the cross product of the given y direction and normal.
 */
using Rhino.Geometry;

namespace TalvaRel.wrPlane
{
    public static class CreatePlane
    {
        public static Plane FromZY(Point3d pt, Vector3d normal, Vector3d yAxis)
        {
            Vector3d xppp = Vector3d.CrossProduct(yAxis, normal);
            // Recomputing y as normal × x makes it perpendicular to the normal, so the plane's z
            // follows normal.
            yAxis = Vector3d.CrossProduct(normal, xppp);
            return new Plane(pt, xppp, yAxis);
        }

        public static Plane FromYZ(Point3d pt, Vector3d normal, Vector3d yAxis)
        {
            Vector3d xppp = Vector3d.CrossProduct(yAxis, normal);
            return new Plane(pt, xppp, yAxis);
        }
    }
}
