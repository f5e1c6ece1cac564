/*
 * Reshapes curves and lines in several independent ways. It lifts a NURBS curve's control points
 * in Z in proportion to how far along the curve they sit. It clips lines against boundary curves
 * flattened onto a plane, and moves control points onto breps and then meshes. It also closes two
 * curves into one loop. TrimLines flattens the caller's boundary curves in place, and
 * ProjectControlPoints replaces the caller's list entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace RenreTor.Tools
{
    internal static class CurveEditing
    {
        /// <summary>
        /// Each control point after the first rises by r times the share of curve length up to its
        /// Greville parameter, while the first point stays put. For example, with segment lengths 2
        /// and 2 and r = 4, the three points rise by 0, 2 and 4.
        /// </summary>
        public static NurbsCurve RaiseAlongLength(Curve c, double r)
        {
            if (r == 0) return c.ToNurbsCurve();

            NurbsCurve nc = c.ToNurbsCurve();
            double[] ts = nc.GrevilleParameters();
            double[] dists = ts.ToArray();
            dists[0] = 0;

            for (int i = 1; i < ts.Length; i++)
                dists[i] = nc.GetLength(new Interval(ts[i - 1], ts[i]));

            double total = dists.Sum();
            double[] zs = dists.ToArray();
            double temp = 0;

            for (int i = 1; i < ts.Length; i++)
            {
                temp += dists[i];
                zs[i] = temp * r / total;

                Point3d p;
                nc.Points.GetPoint(i, out p);
                p.Z += zs[i];
                nc.Points.SetPoint(i, p, nc.Points.GetWeight(i));
            }

            return nc;
        }

        public static List<Line> TrimLines(Plane p, List<Curve> vc, List<Line> vl, bool m)
        {
            List<Line> lnLs = new List<Line>();

            BoundingBox bb = BoundingBox.Empty;
            // The projection is applied to the input curves themselves, so the caller sees them
            // flattened afterwards.
            Transform xf = Transform.PlanarProjection(p);
            for (int i = 0; i < vc.Count; i++)
            {
                vc[i].Transform(xf);
                bb.Union(vc[i].GetBoundingBox(false));
            }

            for (int i = 0; i < vl.Count; i++)
            {
                Line ln = vl[i];
                // Joining the line's box to the boundary box lets the extended line reach every
                // boundary curve.
                BoundingBox bbox = bb;
                bbox.Union(ln.BoundingBox);
                ln.ExtendThroughBox(bbox);
                Curve crv = ln.ToNurbsCurve();
                crv.Transform(xf);

                List<double> cs = new List<double>();
                foreach (Curve c in vc)
                {
                    CurveIntersections cIs = Intersection.CurveCurve(crv, c, 0, 0);
                    foreach (IntersectionEvent cI in cIs) cs.Add(cI.ParameterA);
                }

                // A line that meets no boundary is kept unchanged.
                if (cs.Count == 0)
                { lnLs.Add(vl[i]); continue; }

                // With a single hit, the piece from the hit to the original end beyond it is kept.
                // A hit past To (tp ≥ 1) extends the line to cp, and a hit before From (tp ≤ 0)
                // starts it at cp. A hit inside keeps the To side when m is true and the From side
                // otherwise.
                if (cs.Count == 1)
                {
                    Point3d cp = ln.PointAt(cs[0]);
                    double tp = vl[i].ClosestParameter(cp);
                    if (tp >= 1) lnLs.Add(new Line(vl[i].From, cp));
                    else if (tp <= 0) lnLs.Add(new Line(cp, vl[i].To));
                    else if (m) lnLs.Add(new Line(cp, vl[i].To));
                    else lnLs.Add(new Line(vl[i].From, cp));
                    continue;
                }

                // With two or more hits, the two nearest the original line's midpoint bound the
                // result. They are ordered so the new line runs the same way as the extended line.
                double t = ln.ClosestParameter(vl[i].PointAt(0.5));
                cs = cs.OrderBy(x => Math.Abs(x - t)).ToList();
                double t0, t1;
                if (cs[0] < cs[1]) { t0 = cs[0]; t1 = cs[1]; }
                else { t0 = cs[1]; t1 = cs[0]; }
                lnLs.Add(new Line(ln.PointAt(t0), ln.PointAt(t1)));
            }
            return lnLs;
        }

        /// <summary>
        /// Projects the control points of given curves onto given surfaces along a certain vector 
        /// and modifies those control points according to the project result.
        /// </summary>
        /// <param name="mtrs"> Curves whose control points need projecting. </param>
        /// <param name="v"> The vector to project along. </param>
        /// <param name="ms"> Meshes to project to. </param>
        /// <param name="bs"> Breps to project to. </param>
        public static void ProjectControlPoints(List<Curve> mtrs, Vector3d v, List<Mesh> ms, List<Brep> bs)
        {
            for (int i = 0; i < mtrs.Count; i++)
            {
                NurbsCurve clone = mtrs[i].ToNurbsCurve();
                Polyline cp = clone.Points.ControlPolygon();
                Point3d[] pts;

                // Brep hits update the polygon first, and mesh hits then overwrite the same
                // indices. The returned index arrays map each hit back to its polygon corner.
                pts = Intersection.ProjectPointsToBrepsEx(bs, cp, v, 1.0e-4, out int[] bi);
                if (pts != null)
                    for (int j = 0; j < pts.Length; j++)
                        cp[bi[j]] = pts[j];

                pts = Intersection.ProjectPointsToMeshesEx(ms, cp, v, 1.0e-4, out int[] mi);
                if (pts != null)
                    for (int j = 0; j < pts.Length; j++)
                        cp[mi[j]] = pts[j];

                // Each control point keeps its original weight, so only the positions change.
                for (int j = 0; j < clone.Points.Count; j++)
                    clone.Points.SetPoint(j, cp[j], clone.Points.GetWeight(j));
                mtrs[i] = clone;
            }
        }

        /// <summary>
        /// Takes 2 curves, and creates an enclosed curve by joining their ends, and outputs that.
        /// </summary>
        public static Curve[] JoinEnds(Curve c0, Curve c1)
        {
            // Lines between the two start points and the two end points close the pair into a
            // loop, though the join can still yield several curves.
            return Curve.JoinCurves(new List<Curve>() { c0, c1,
                new Line(c0.PointAtStart, c1.PointAtStart).ToNurbsCurve(),
                new Line(c0.PointAtEnd, c1.PointAtEnd).ToNurbsCurve()});
        }
    }
}
