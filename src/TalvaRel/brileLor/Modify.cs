/*
 * Reshapes Rhino geometry through four independent static helpers: ramping a curve's control
 * points up by a height, trimming or extending lines against boundary curves in a projection
 * plane, moving a curve's control points onto breps and meshes, and joining two curves into a
 * loop. They share no state and need no call order. ExtendLinesToBoundaries projects the caller's
 * boundary curves in place, and ProjectCurveLoose replaces each entry of the list it is given with
 * a new NURBS curve.
 */
using Grasshopper;
using Grasshopper.Kernel.Data;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System.Collections.Generic;
using System.Linq;
using TalvaRel.brasaRo;

namespace TalvaRel.brileLor
{
    public static class Modify
    {
        /// <summary>
        /// Raises each control point by height times the share of arc length reached at its
        /// Greville parameter, so control point 0 stays put and the last rises by the full height.
        /// Example: Greville points at arc lengths 0, 3, 7 and 10 give Z offsets 0, 0.3h, 0.7h and
        /// h.
        /// </summary>
        public static NurbsCurve ElevateLoose(Curve crv, double height)
        {
            if (height == 0)
            {
                return crv.ToNurbsCurve();
            }
            var x = crv.ToNurbsCurve();
            double[] ts = x.GrevilleParameters();

            var ls = ts.ToArray();
            ls[0] = 0;
            for (int i = 1; i < ts.Length; i++)
            {
                ls[i] = x.GetLength(new Interval(ts[i - 1], ts[i]));
            }
            double count = ls.Sum();
            var prs = ls.ToArray();

            double count1 = 0;
            for (int i = 1; i < ts.Length; i++)
            {
                count1 += ls[i];
                prs[i] = (count1 * height) / count;

                x.Points.GetPoint(i, out Point3d pt);
                pt.Z += prs[i];
                // The existing weight is passed back so only the position changes.
                x.Points.SetPoint(i, pt, x.Points.GetWeight(i));
            }

            return x;
        }

        /// <summary>
        /// Each line is extended across the boundaries' box, intersected with the projected
        /// boundaries, and cut to the hits: no hit keeps the line as given, one hit moves one end
        /// to it, and two or more keep the span between the two hits nearest the line's midpoint.
        /// </summary>
        public static List<Line> ExtendLinesToBoundaries(Plane projectPlane, List<Curve> boundaries, List<Line> lines, bool whichSideWhenOneLineTrim)
        {
            List<Line> returnLines = new List<Line>();

            var boundingBox = BoundingBox.Empty;
            Transform transform = Transform.PlanarProjection(projectPlane);

            for (int i = 0; i < boundaries.Count; i++)
            {
                // Projects the caller's curves in place, so they stay flattened after the call.
                boundaries[i].Transform(transform);
                boundingBox.Union(boundaries[i].GetBoundingBox(false));
            }

            //bounding
            for (int i = 0; i < lines.Count; i++)
            {
                Line li = lines[i];

                //extend line

                var box = boundingBox;
                box.Union(li.BoundingBox);
                li.ExtendThroughBox(box);

                var crv = li.ToNurbsCurve();
                // A planar projection is affine, so parameters found on the projected curve are
                // those of the unprojected one; the code evaluates them on li.
                crv.Transform(transform);

                var pars = new List<double>();

                foreach (var crop in boundaries)
                {
                    var cis = Rhino.Geometry.Intersect.Intersection.CurveCurve(crv, crop, 0.0, 0.0);
                    foreach (var ci in cis)
                    {
                        pars.Add(ci.ParameterA);
                    }
                }

                if (pars.Count == 0)
                {
                    returnLines.Add(lines[i]);
                }
                else
                {
                    if (pars.Count == 1)
                    {
                        var pt = li.PointAt(pars[0]);
                        // pa is measured on the original line: 1 or more means the hit is at or
                        // past its end, 0 or less at or before its start, and the line is
                        // lengthened to the hit instead of cut.
                        var pa = lines[i].ClosestParameter(pt);

                        if (pa >= 1.0)
                        {
                            returnLines.Add(new Line(lines[i].From, pt));
                        }
                        else if (pa <= 0.0)
                        {
                            returnLines.Add(new Line(pt, lines[i].To));
                        }
                        else
                        {
                            // A hit inside the line: true keeps the part from the hit to To, false
                            // the part from From to the hit.
                            if (whichSideWhenOneLineTrim)
                            {
                                returnLines.Add(new Line(pt, lines[i].To));
                            }
                            else
                            {
                                returnLines.Add(new Line(lines[i].From, pt));
                            }
                        }
                    }
                    else
                    {
                        var centerCrossParameter = li.ClosestParameter(lines[i].PointAt(0.5));

                        // Orders hits by distance from the midpoint's parameter; hits at 0.1, 0.4
                        // and 0.8 around 0.5 keep 0.4 to 0.8.
                        pars = pars.OrderBy((c) => { return System.Math.Abs(c - centerCrossParameter); }).ToList();

                        double s0;
                        double s1;
                        if (pars[0] < pars[1])
                        {
                            s0 = pars[0];
                            s1 = pars[1];
                        }
                        else
                        {
                            s0 = pars[1];
                            s1 = pars[0];
                        }
                        returnLines.Add(new Line(li.PointAt(s0), li.PointAt(s1)));
                    }
                }
            }
            return returnLines;
        }

        /// <summary>
        /// Control points are projected along direction onto the breps, then the possibly moved
        /// points onto the meshes; the index arrays map each hit back to its control point, so
        /// points without a hit keep their place, and with several hits the last one written wins.
        /// </summary>
        public static void ProjectCurveLoose(List<Curve> curves, Vector3d direction, List<Mesh> meshes, List<Brep> breps)
        {
            for (int i = 0; i < curves.Count; i++)
            {
                var c0 = curves[i].ToNurbsCurve();
                var pts = c0.Points.ControlPolygon();

                var surfacePts = Intersection.ProjectPointsToBrepsEx(breps, pts, direction, 0.0001, out var indexSurface);
                if (surfacePts != null)
                {
                    for (int j = 0; j < surfacePts.Length; j++)
                    {
                        pts[indexSurface[j]] = surfacePts[j];
                    }
                }

                var meshPts = Intersection.ProjectPointsToMeshesEx(meshes, pts, direction, 0.0001, out var indexMesh);
                if (meshPts != null)
                {
                    for (int j = 0; j < meshPts.Length; j++)
                    {
                        pts[indexMesh[j]] = meshPts[j];
                    }
                }

                for (int j = 0; j < c0.Points.Count; j++)
                {
                    c0.Points.SetPoint(j, pts[j]);
                }
                curves[i] = c0;
            }
        }

        /// <summary>
        /// Returns what Curve.JoinCurves builds from both curves plus the start-to-start and
        /// end-to-end lines.
        /// </summary>
        public static Curve[] ConnectTwoCurveEnds(Curve c1, Curve c2)
        {
            var cs = new List<Curve>
            {
                c1,
                c2,
                new Line(c1.PointAtStart, c2.PointAtStart).ToNurbsCurve(),
                new Line(c1.PointAtEnd, c2.PointAtEnd).ToNurbsCurve()
            };

            return Curve.JoinCurves(cs);
        }
    }
}
