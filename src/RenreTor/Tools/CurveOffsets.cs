using Rhino.Collections;
using Rhino.Geometry;
using System;
using BO = RenreTor.Properties.Resources;

namespace RenreTor.Tools
{
    internal static class CurveOffsets
    {
        /// <summary>
        /// Takes a single curve, and generates two curves that are parallel to that curve.
        /// </summary>
        /// <param name="c"> Curve to offset. </param>
        /// <param name="d"> Distance to offset by. </param>
        /// <param name="e"> The plane of the offseting operation. </param>
        public static Curve[] OffsetCurve(Curve c, double d, Plane e)
        {
            Curve[] crs;
            if (c.IsClosed)
            {
                // Forcing clockwise orientation in e makes the sign of d pick the same side for
                // every closed curve. This reverses the caller's curve in place.
                if (c.ClosedCurveOrientation(e) == CurveOrientation.CounterClockwise) c.Reverse();
                crs = c.Offset(e, d, 0.001, CurveOffsetCornerStyle.Sharp);
            }
            else
            {
                // Open curves have no orientation, so the center of the control polygon serves as
                // the direction point for the offset.
                Point3d pt = c.ToNurbsCurve().Points.ControlPolygon().CenterPoint();
                crs = c.Offset(pt, e.ZAxis, d, 0.001, CurveOffsetCornerStyle.Sharp);
            }
            return crs;
        }

        /// <summary>
        /// Moves the first four corners of a rectangle towards each other along its sides,
        /// leaving gaps at its corners.
        /// </summary>
        /// <param name="c"> Input polyline. </param>
        /// <param name="d"> For each side of a rectangular tube, one pipe will be put in the center. 
        /// This denotes the distance from the end of that pipe to the nearest corner. </param>
        /// <param name="e"> Short (width) side gap. </param>
        /// <returns> Polyline shifted so that it meets specific criteria. </returns>
        public static Polyline ShrinkRectangle(Polyline c, double d, double e)
        {
            // Reads indices 0 to 3, so c needs at least four points.
            Point3d pt0 = c[0], pt1 = c[1], pt2 = c[2], pt3 = c[3];
            ShrinkCorners(ref pt0, ref pt1, ref pt2, ref pt3, d, e);
            // The result is a four-point open polyline when the moved first and last corners lie
            // within about 0.032 of each other (squared distance under 1e-3), or when the input
            // had only four points. Otherwise it is closed with a fifth point.
            if (pt3.DistanceToSquared(pt0) < 1e-3 || c.Count == 4)
            {
                Polyline p = new Polyline(4);
                p.Add(pt0);
                p.Add(pt1);
                p.Add(pt2);
                p.Add(pt3);
                return p;
            }

            Polyline q = new Polyline(5);
            q.Add(pt0);
            q.Add(pt1);
            q.Add(pt2);
            q.Add(pt3);
            q.Add(pt0);

            return q;
        }

        /// <summary>
        /// Moves the four corners of a rectangle towards each other along its sides.
        /// </summary>
        /// <param name="c0"> Point of first corner. </param>
        /// <param name="c1"> Point of second corner. </param>
        /// <param name="c2"> Point of third corner. </param>
        /// <param name="c3"> Point of fourth corner. </param>
        /// <param name="p"> For each side of a rectangular tube, one pipe will be put in the center. 
        /// This denotes the distance from the end of that pipe to the nearest corner. </param>
        /// <param name="s"> Short (width) side gap. </param>
        public static void ShrinkCorners(ref Point3d c0, ref Point3d c1, ref Point3d c2, ref Point3d c3, double p, double s)
        {
            // Each move is capped at 40% of the current side length, so the two ends of a side
            // travel at most 80% together and never cross. For example, a side of 10 with p = 6
            // moves each end by 4, leaving 2.
            Vector3d vec = c0 - c1;
            double len = vec.Length * 0.4;
            vec.Unitize();
            vec *= Math.Min(p, len);
            c1 = c1 + vec;
            c0 = c0 - vec;

            vec = c2 - c3;
            len = vec.Length * 0.4;
            vec.Unitize();
            vec *= Math.Min(p, len);
            c3 = c3 + vec;
            c2 = c2 - vec;

            // The s moves start from the corners already shifted by the p moves. A zero-length
            // side leaves its corners in place.
            vec = c3 - c0;
            len = vec.Length * 0.4;
            vec.Unitize();
            vec *= Math.Min(s, len);
            c0 = c0 + vec;
            c3 = c3 - vec;

            vec = c2 - c1;
            len = vec.Length * 0.4;
            vec.Unitize();
            vec *= Math.Min(s, len);
            c1 = c1 + vec;
            c2 = c2 - vec;
        }

        /// <summary>
        /// Moves each corner along its two adjacent sides. With right angles, each shift equals the
        /// inset of the side it leaves: n insets side 0-1, o side 2-3, m side 3-0 and p side 1-2.
        /// For example, a 10 by 4 rectangle with all four at 1 becomes 8 by 2. r[4] is rewritten to
        /// close the result, so c needs five points.
        /// </summary>
        public static Polyline InsetRectangle(Polyline c, double m, double n, double p, double o)
        {
            Polyline r = c.Duplicate();

            Vector3d vec = r[1] - r[0];
            vec.Unitize();
            Vector3d ivec = -vec;
            Vector3d vec2 = r[2] - r[1];
            vec2.Unitize();
            Vector3d ivec2 = -vec2;
            Vector3d vec3 = r[3] - r[2];
            vec3.Unitize();
            Vector3d ivec3 = -vec3;
            Vector3d vec4 = r[3] - r[0];
            vec4.Unitize();
            Vector3d ivec4 = -vec4;

            vec *= m;
            ivec3 *= m;
            vec2 *= n;
            vec4 *= n;
            vec3 *= p;
            ivec *= p;
            ivec4 *= o;
            ivec2 *= o;

            r[0] += vec + vec4;
            r[1] += ivec + vec2;
            r[2] += ivec2 + vec3;
            r[3] += ivec4 + ivec3;
            r[4] = r[0];
            return r;
        }

        /// <summary>
        /// Each amount is a distance measured along v, because a side vector is scaled by the
        /// amount over its projection onto v. For example, a side of length 10 at 60 degrees to v
        /// projects to 5, so bu = 2 moves the corner 4 along that side. Sides perpendicular to v
        /// project to zero and are left alone.
        /// </summary>
        public static Polyline TrimRectangle(Polyline c, Vector3d v, double al, double au, double bl, double bu)
        {
            Polyline r = c.Duplicate();
            // A zero v cannot be unitized, so an unchanged copy is returned.
            if (!v.Unitize()) return r;

            // Side vectors come from the unmoved corners, so later moves do not change the scale
            // of earlier ones.
            Vector3d av = r[1] - r[0];
            Vector3d bv = r[3] - r[2];
            Vector3d ad2 = r[3] - r[0];
            Vector3d bd2 = r[2] - r[1];

            // bu moves r0 towards r1 and r3 towards r2, and au moves r1 towards r0 and r2 towards
            // r3. al moves r0 towards r3 and r1 towards r2, and bl moves r3 towards r0 and r2
            // towards r1. r[4] tracks r[0] to keep the polyline closed.
            double lenA = Math.Abs(av * v);
            if (lenA != 0)
            {
                double f = bu / lenA;
                r[0] += av * f;
                r[4] = r[0];
            }
            double lenB = Math.Abs(bv * v);
            if (lenB != 0)
            {
                double f = bu / lenB;
                r[3] -= bv * f;
            }

            if (lenA != 0)
            {
                double f = au / lenA;
                r[1] -= av * f;
            }
            if (lenB != 0)
            {
                double f = au / lenB;
                r[2] += bv * f;
            }

            double lenD = Math.Abs(ad2 * v);
            if (lenD != 0)
            {
                double f = al / lenD;
                r[0] += ad2 * f;
                r[4] = r[0];
            }
            double lenD2 = Math.Abs(bd2 * v);
            if (lenD2 != 0)
            {
                double f = al / lenD2;
                r[1] += bd2 * f;
            }
            if (lenD != 0)
            {
                double f = bl / lenD;
                r[3] -= ad2 * f;
            }
            if (lenD2 != 0)
            {
                double f = bl / lenD2;
                r[2] -= bd2 * f;
            }

            return r;
        }

        /// <summary>
        /// h offsets control points instead of the curve, and v offsets to both sides by plus and
        /// minus o instead of one side. A closed bo returns the two curves separately, and an open
        /// one returns them joined by lines between their ends.
        /// </summary>
        public static Curve[] CreateOutline(Curve bo, double o, Plane p, bool h, bool v, out string wrn)
        {
            // wrn starts as the default resource text and becomes BO.겹침_감지 when an Offset call
            // returns more than one piece. Only the first piece is used.
            wrn = BO.대표가_만든_것;

            if (h)
            {
                if (v)
                {
                    // If the control polygon has fewer than two points, both curves come back as
                    // unmoved copies.
                    OffsetControlPoints(bo.ToNurbsCurve(), o, p, out NurbsCurve lnu0, out NurbsCurve lnu);
                    if (bo.IsClosed) return new Curve[] { lnu0, lnu };
                    return CurveEditing.JoinEnds(lnu0, lnu);
                }

                NurbsCurve nc0 = bo.ToNurbsCurve();
                NurbsCurve nc1 = new NurbsCurve(nc0);
                OffsetControlPoints(ref nc1, o, p);
                if (bo.IsClosed) return new Curve[] { nc0, nc1 };
                return CurveEditing.JoinEnds(nc0, nc1);
            }

            // The offset tolerance scales with the distance, so o = 5 gives 0.05.
            double tol = o * 0.01;
            if (v)
            {
                Curve[] xlnu0 = bo.Offset(p, o, tol, CurveOffsetCornerStyle.Sharp);
                // A failed offset on either side returns null rather than a partial outline.
                if (xlnu0 == null || xlnu0.Length == 0) return null;
                if (xlnu0.Length > 1) wrn = BO.겹침_감지;
                Curve lnu0 = xlnu0[0];
                Curve[] xlnu1 = bo.Offset(p, -o, tol, CurveOffsetCornerStyle.Sharp);
                if (xlnu1 == null || xlnu1.Length == 0) return null;
                if (xlnu1.Length > 1) wrn = BO.겹침_감지;
                Curve lnu1 = xlnu1[0];
                if (bo.IsClosed) return new Curve[] { lnu0, lnu1 };
                return CurveEditing.JoinEnds(lnu0, lnu1);
            }

            Curve[] lx = bo.Offset(p, o, tol, CurveOffsetCornerStyle.Sharp);
            if (lx == null || lx.Length == 0) return null;
            if (lx.Length > 1) wrn = BO.겹침_감지;
            Curve l = lx[0];
            // The one-sided result holds bo itself, not a copy.
            if (bo.IsClosed) return new Curve[] { bo, l };
            return CurveEditing.JoinEnds(bo, l);
        }

        /// <summary>
        /// Moves the control points of a NURBS curve sideways by a distance within a plane.
        /// </summary>
        /// <param name="n"> The NURBS curve to modify. </param>
        /// <param name="l1"> Distance to move the control points by. </param>
        /// <param name="l2"> Plane in which the control points are moved. </param>
        /// <returns> True if the curve has a usable control polygon. </returns>
        public static bool OffsetControlPoints(ref NurbsCurve n, double l1, Plane l2)
        {
            Polyline ctrl = n.Points.ControlPolygon();
            if (ctrl != null && ctrl.Count >= 2)
            {
                bool isperiodic = n.IsPeriodic;

                for (int i = 0; i < n.Points.Count; i++)
                {
                    int j = i;
                    // A periodic curve repeats its first Degree control points at the end, and the
                    // modulus maps each repeat onto its original so both move identically. For
                    // example, 7 points at degree 3 give j = 0, 1, 2, 3, 0, 1, 2.
                    if (isperiodic) j %= n.Points.Count - n.Degree;

                    Point3d pt = OffsetCorner(ctrl, j, l1, l2);
                    ControlPoint cp = n.Points[i];
                    cp.Location = pt;
                    n.Points[i] = cp;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// q is offset by +t and r by -t, one point per input point. With fewer than two points,
        /// both are null and false is returned.
        /// </summary>
        public static bool OffsetPolyline(Polyline p, double t, Plane h, out Polyline q, out Polyline r)
        {
            if (p != null && p.Count >= 2)
            {
                q = new Polyline(p.Count);
                r = new Polyline(p.Count);

                for (int i = 0; i < p.Count; i++)
                {
                    Point3d pt0 = OffsetCorner(p, i, t, h);
                    Point3d pt1 = OffsetCorner(p, i, -t, h);
                    q.Add(pt0);
                    r.Add(pt1);
                }
                return true;
            }
            else
            {
                q = null;
                r = null;
                return false;
            }
        }

        public static bool OffsetControlPoints(NurbsCurve n, double t, Plane h, out NurbsCurve r, out NurbsCurve l)
        {
            Polyline ctrl = n.Points.ControlPolygon();
            // r and l are set to copies before the check, so they are non-null even when false is
            // returned.
            r = new NurbsCurve(n);
            l = new NurbsCurve(n);
            
            if (ctrl != null && ctrl.Count >= 2)
            {
                bool isperiodic = n.IsPeriodic;
                // Work with control points of curve as Polyline.
                for (int i = 0; i < n.Points.Count; i++)
                {
                    int j = i;
                    if (isperiodic) j %= n.Points.Count - n.Degree;

                    Point3d pt0 = OffsetCorner(ctrl, j, t, h);
                    Point3d pt1 = OffsetCorner(ctrl, j, -t, h);
                    ControlPoint cp0 = r.Points[i];
                    ControlPoint cp1 = l.Points[i];
                    cp0.Location = pt0;
                    cp1.Location = pt1;
                    r.Points[i] = cp0;
                    l.Points[i] = cp1;
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Moves a corner of a polyline sideways by a certain distance within a plane,
        /// along the bisector of the segments that meet at that corner.
        /// </summary>
        /// <param name="p"> The polyline </param>
        /// <param name="i"> Corner index </param>
        /// <param name="t"> Distance to translate the corner by. </param>
        /// <param name="h"> Plane in which the translation must occur. </param>
        /// <returns> The translated corner. </returns>
        private static Point3d OffsetCorner(Polyline p, int i, double t, Plane h)
        {
            bool c = p.IsClosed;
            Vector3d vec1 = GetPreviousDirection(p, i, c);
            Vector3d vec2 = GetNextDirection(p, i, c);
            // a is the turning angle between the incoming and outgoing directions. A full reversal
            // would need an infinite shift, so that corner is left in place.
            double a = Vector3d.VectorAngle(vec1, vec2);
            if (a >= Math.PI) return p[i];

            // The sum of the unit directions bisects the corner. After projection into h, a
            // quarter turn about h.ZAxis makes it the corner normal, and flipping the sign of t
            // picks the other side.
            Vector3d vec = vec1 + vec2;
            vec.Transform(Transform.PlanarProjection(h));
            vec.Rotate(-0.5 * Math.PI, h.ZAxis);

            // If the bisector vanishes after projection, the corner stays put.
            if (!vec.Unitize()) return p[i];

            // Dividing by cos(a/2) keeps both adjacent segments at distance t. For example, a
            // right-angle turn gives t times about 1.414, while a straight run or an open end,
            // where both directions match, gives t.
            double d = t / Math.Cos(0.5*a);
            vec *= d;
            return p[i] + vec;
        }

        /// <summary>
        /// Get the vector of the segment at the given index backwards.
        /// </summary>
        /// <param name="p"> The polyline of which we are looking for a segment. </param>
        /// <param name="i"> Index of the segment's point. </param>
        /// <param name="c"> Whether the polyline is closed </param>
        /// <returns> Unitized vector of that segment. </returns>
        private static Vector3d GetPreviousDirection(Polyline p, int i, bool c)
        {
            // Go towards the origin first.
            for (int j = i - 1; j > int.MinValue; j--)
            {
                // Walks back past coincident points until a non-zero segment is found, so repeated
                // vertices never yield a zero direction.
                int k = j;
                if (k < 0)
                {
                    // The first point of an open polyline has no predecessor, so its outgoing
                    // direction stands in.
                    if (!c) return GetNextDirection(p, i, false);
                    // If closed curve, we can loop back.
                    k += p.Count - 1;
                }                

                // Adding Count - 1 skips the last point, which repeats the first in a closed
                // polyline: with 5 points, j = -1 gives k = 3. Reaching i again means every other
                // point coincides with p[i].
                if (k == i) return Vector3d.Unset;

                Vector3d vec = p[i] - p[k];
                if (vec.Unitize()) return vec;
            }
            return Vector3d.Unset;
        }

        /// <summary>
        /// Get the vector of the segment at the given index forwards.
        /// </summary>
        /// <param name="p"> The polyline of which we are looking for a segment. </param>
        /// <param name="i"> Index of the segment's point. </param>
        /// <param name="c"> Whether the polyline is closed </param>
        /// <returns> Unitized vector of that segment. </returns>
        private static Vector3d GetNextDirection(Polyline p, int i, bool c)
        {
            // Go towards the end first.
            for (int j = i + 1; j < int.MaxValue; j++)
            {
                // This mirrors the backward walk. The last point of an open polyline borrows its
                // incoming direction, and a closed polyline wraps by Count - 1 so the repeated
                // first point is skipped: with 5 points, j = 5 gives k = 1.
                int k = j;
                if (k >= p.Count)
                {
                    if (!c) return GetPreviousDirection(p, i, false);
                    // If closed curve, we can loop back.
                    k -= p.Count - 1;
                }

                if (k == i) return Vector3d.Unset;

                Vector3d vec = p[k] - p[i];
                if (vec.Unitize()) return vec;
            }
            return Vector3d.Unset;
        }
    }
}
