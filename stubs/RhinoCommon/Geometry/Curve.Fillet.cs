// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: sharp corners between two curves
// (fillets of radius 0: each curve trimmed or extended to where they meet, on the side of its pick
// point) and the removal of short segments.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Intersect;

namespace Rhino.Geometry
{
    public abstract partial class Curve
    {
        /// <summary>
        /// Trims or extends both curves to the point where they meet nearest the pick points, each keeping
        /// the side of its pick point. Only the sharp corner (radius 0) is built here; other radii give no curves.
        /// </summary>
        public static Curve[] CreateFilletCurves(Curve curve0, Point3d point0, Curve curve1, Point3d point1, double radius,
            bool join, bool trim, bool arcExtension, double tolerance, double angleTolerance)
        {
            // Any positive radius gives an empty array in this stub, where Rhino builds the fillet
            // arc between the curves; trim set to false gives an empty array here too.
            if (curve0 == null || curve1 == null || radius != 0 || !trim) return new Curve[0];
            double tol = tolerance > 0 ? tolerance : RhinoMath.SqrtEpsilon;
            BoundingBox box = curve0.GetBoundingBox(true);
            box.Union(curve1.GetBoundingBox(true));
            double reach = 2 * box.Diagonal.Length + 1;
            CurveExtensionStyle style = arcExtension ? CurveExtensionStyle.Arc : CurveExtensionStyle.Line;
            Curve ext0 = ExtendedBothWays(curve0, reach, style), ext1 = ExtendedBothWays(curve1, reach, style);
            CurveIntersections events = Intersection.CurveCurve(ext0, ext1, tol, tol);
            if (events == null || events.Count == 0) return new Curve[0];
            curve0.ClosestPoint(point0, out double p0);
            curve1.ClosestPoint(point1, out double p1);
            Point3d pick0 = curve0.PointAt(p0), pick1 = curve1.PointAt(p1);
            IntersectionEvent corner = events.OrderBy(e => e.PointA.DistanceTo(pick0) + e.PointA.DistanceTo(pick1)).First();
            Curve r0 = CornerSide(curve0, ext0, pick0, corner.ParameterA);
            Curve r1 = CornerSide(curve1, ext1, pick1, corner.ParameterB);
            if (r0 == null || r1 == null) return new Curve[0];
            if (join) return JoinCurves(new[] { r0, r1 }, tol, false);
            return new[] { r0, r1 };
        }

        private static Curve ExtendedBothWays(Curve c, double length, CurveExtensionStyle style) =>
            c.IsClosed ? c.DuplicateCurve() : c.Extend(CurveEnd.Both, length, style) ?? c.DuplicateCurve();

        /// <summary>The extended curve from the original far end up to the corner parameter, on the pick's side.</summary>
        private static Curve CornerSide(Curve original, Curve extended, Point3d pick, double s)
        {
            extended.ClosestPoint(original.PointAtStart, out double a);
            extended.ClosestPoint(original.PointAtEnd, out double b);
            extended.ClosestPoint(pick, out double p);
            if (original.IsClosed) { a = extended.Domain.T0; b = extended.Domain.T1; }
            if (s >= b || (s > a && p < s)) return extended.Trim(a, s);
            return extended.Trim(s, b);
        }

        /// <summary>Removes polyline vertices and poly-curve segments closer together than the tolerance.</summary>
        public bool RemoveShortSegments(double tolerance)
        {
            switch (this)
            {
                case PolylineCurve pl: return pl.RemoveShortSpans(tolerance);
                case PolyCurve pc: return pc.RemoveShortPieces(tolerance);
            }
            return false;
        }
    }

    public partial class PolylineCurve
    {
        internal bool RemoveShortSpans(double tolerance)
        {
            bool removed = false;
            for (int i = m_points.Count - 2; i >= 0 && m_points.Count > 2; i--)
            {
                if (m_points[i].DistanceTo(m_points[i + 1]) > tolerance) continue;
                int drop = i + 1 == m_points.Count - 1 ? i : i + 1;
                m_points.RemoveAt(drop);
                m_t.RemoveAt(drop);
                removed = true;
            }
            return removed;
        }
    }

    public partial class PolyCurve
    {
        internal bool RemoveShortPieces(double tolerance)
        {
            int before = m_segments.Count;
            if (m_segments.Count > 1) m_segments.RemoveAll(s => s.GetLength() <= tolerance);
            return m_segments.Count != before;
        }
    }
}
