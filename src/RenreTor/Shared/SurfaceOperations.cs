/*
 * Works on surfaces and breps. It trims a surface inward by margins measured along its middle
 * isocurves, resets surface domains to 0..1, and splits a brep with planes, returning the pieces
 * from lowest to highest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino;

namespace RenreTor.Shared
{
    static class SurfaceOperations
    {
        /// <summary>
        /// Each margin becomes a fraction of the isocurve length through the middle of the other
        /// direction, capped at 0.4 so that at least 20% of each domain remains. For example, a
        /// length of 100 and a margin of 10 give 0.1, so the U domain is trimmed to its 0.1 to 0.9
        /// span.
        /// </summary>
        public static Surface ShrinkSurface(Surface surface, double marginU, double marginV)
        {
            Interval Ru = surface.Domain(0);
            var l_1 = surface.IsoCurve(0, surface.Domain(1).ParameterAt(0.5)).GetLength(0.0001);
            var f_u = Math.Min(.4, marginU / l_1) / 1;
            Ru = Ru.ParameterIntervalAt(new Interval(f_u, 1 - f_u));

            Interval Rv = surface.Domain(1);
            var l_2 = surface.IsoCurve(1, surface.Domain(0).ParameterAt(0.5)).GetLength(0.0001);
            var f_v = Math.Min(.4, marginV / l_2) / 1;
            Rv = Rv.ParameterIntervalAt(new Interval(f_v, 1 - f_v));

            return surface.Trim(Ru, Rv);
        }

        /// <summary>
        /// Changes the passed surface in place, and only when either domain is not already 0..1.
        /// </summary>
        public static void NormalizeDomain(ref Surface surface)
        {
            Interval dom1 = surface.Domain(0);
            Interval dom2 = surface.Domain(1);

            if (dom1.T0 != 0 || dom1.T1 != 1 || dom2.T0 != 0 || dom2.T1 != 1)
            {
                surface.SetDomain(0, new Interval(0, 1));
                surface.SetDomain(1, new Interval(0, 1));
            }
        }

        /// <summary>
        /// Applies the same in-place reset to every surface in the list.
        /// </summary>
        public static void NormalizeDomains(ref List<Surface> surfaces)
        {
            for (int i = 0; i < surfaces.Count; i++)
            {
                var itm = surfaces[i];
                Interval Ru = itm.Domain(0);
                Interval Rv = itm.Domain(1);

                if (Ru.T0 != 0 || Ru.T1 != 1 || Rv.T0 != 0 || Rv.T1 != 1)
                {
                    itm.SetDomain(0, new Interval(0, 1));
                    itm.SetDomain(1, new Interval(0, 1));
                }
                surfaces[i] = itm;
            }
        }

        /// <summary>
        /// Each plane becomes a planar surface large enough to cover the brep's bounding box. The
        /// brep is split by all of them at the document's absolute tolerance, and the pieces are
        /// ordered by the Z of their bounding-box centres, lowest first.
        /// </summary>
        public static List<Brep> SplitByPlanes(List<Plane> planes, Brep brep)
        {
            var bbox = brep.GetBoundingBox(false);

            var planeBreps = planes.Select(plane =>
                PlaneSurface.CreateThroughBox(plane, bbox).ToBrep()).ToArray();

            return brep.Split(planeBreps,
                RhinoDoc.ActiveDoc.ModelAbsoluteTolerance).OrderBy(q =>
                 q.GetBoundingBox(true).Center.Z).ToList();
        }
    }
}
