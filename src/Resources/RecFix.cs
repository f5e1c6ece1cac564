// Puts the corners of a rectangle in the order the RenreTor.Recs offset reads as top, bottom, left and
// right: clockwise as seen from the rectangle's front, starting at the top right corner.
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace RenreTor.Recs
{
    internal static class RecFix
    {
        /// <summary>
        /// The rectangle's corners clockwise as seen from its front, starting at its top right corner, so
        /// that side 3-0 is the top, 1-2 the bottom, 2-3 the left and 0-1 the right. The front faces up
        /// (world Z) when the rectangle lies flat and faces the viewer of the front view (-Y) or of the right
        /// view (+X) when it stands; up is world Z in its plane, or world Y when it lies flat.
        /// </summary>
        internal static Polyline TryFixRec(this Polyline rec)
        {
            if (rec == null || rec.Count != 5 || !rec.IsClosed) return rec;
            var corners = new List<Point3d> { rec[0], rec[1], rec[2], rec[3] };
            var normal = Vector3d.CrossProduct(corners[1] - corners[0], corners[3] - corners[0]);
            if (!normal.Unitize()) return rec;

            var front = normal;
            const double tol = 1e-9;
            if (front.Z < -tol || (front.Z <= tol && (front.Y > tol || (front.Y >= -tol && front.X < 0))))
                front = -front;

            var up = Vector3d.ZAxis - (Vector3d.ZAxis * front) * front;
            if (up.Length < 1e-6) up = Vector3d.YAxis - (Vector3d.YAxis * front) * front;
            up.Unitize();
            var right = Vector3d.CrossProduct(up, front);

            // counter-clockwise seen from the front when the corners' normal is the front
            if (normal * front > 0) corners.Reverse();

            var center = new Point3d((corners[0].X + corners[1].X + corners[2].X + corners[3].X) / 4,
                (corners[0].Y + corners[1].Y + corners[2].Y + corners[3].Y) / 4,
                (corners[0].Z + corners[1].Z + corners[2].Z + corners[3].Z) / 4);
            int start = Enumerable.Range(0, 4).OrderByDescending(i => (corners[i] - center) * (right + up)).First();

            var fixedRec = new Polyline(5);
            for (int i = 0; i < 4; i++) fixedRec.Add(corners[(start + i) % 4]);
            fixedRec.Add(fixedRec[0]);
            return fixedRec;
        }
    }
}
