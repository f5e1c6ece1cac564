/*
 * Edits surfaces and breps. Shrink trims a surface inward by a distance along each direction. The
 * Reparameterize overloads reset domains to 0–1, and CutBrep splits a brep with planes sized to
 * its bounding box.
 */
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace TalvaRel.torbeRa
{
    public static class Modify
    {
        public static Surface Shrink(Surface srf, double offsetU,　double offsetV)
        {
            var uParam = srf.Domain(0);
            var vParam = srf.Domain(1);

            // The offset is turned into a fraction of the length of the U isocurve at mid-V. For L
            // = 10 and offsetU = 1, t is 0.1 and the U domain keeps its 10%–90% span.
            double L = srf.IsoCurve(0, vParam.ParameterAt(0.5)).GetLength(0.0001);
            // Capping t at 0.4 keeps at least the middle 20% of each direction, so large offsets
            // never invert the interval.
            double t = System.Math.Min(0.4, offsetU / L );
            uParam = uParam.ParameterIntervalAt(new Interval(t, 1 - t));

            // The V length is measured at the middle of the U domain that was just trimmed.
            L = srf.IsoCurve(1, uParam.ParameterAt(0.5)).GetLength(0.0001);
            t = System.Math.Min(0.4,offsetV / L );
            vParam = vParam.ParameterIntervalAt(new Interval(t, 1 - t));

            return srf.Trim(uParam, vParam);
        }

        public static void Reparameterize(ref Surface srf)
        {
            var uParam = srf.Domain(0);
            var vParam = srf.Domain(1);

            // Domains that are already exactly 0–1 are left untouched.
            if (!(uParam.T0 == 0 && uParam.T1 == 1 && vParam.T0 == 0 && vParam.T1 == 1))
            {
                srf.SetDomain(0, new Interval(0, 1));
                srf.SetDomain(1, new Interval(0, 1));
            }
        }

        public static void Reparameterize(ref List<Surface> srfs)
        {
            for (int i = 0; i < srfs.Count; i++)
            {
                var srf = srfs[i];

                var uParam = srf.Domain(0);
                var vParam = srf.Domain(1);

                if (!(uParam.T0 == 0 && uParam.T1 == 1 && vParam.T0 == 0 && vParam.T1 == 1))
                {
                    srf.SetDomain(0, new Interval(0, 1));
                    srf.SetDomain(1, new Interval(0, 1));
                }

                // The element is the same object that SetDomain changed, so writing it back leaves
                // the list's contents as they were.
                srfs[i] = srf;
            }
        }


        /// <summary>
        /// 切断手に分割する
        /// </summary>
        public static List<Brep> CutBrep(List<Plane> sortedCutters, Brep brep)
        {
            var boundBox = brep.GetBoundingBox(false);

            var cutters = sortedCutters.Select(c =>
            {
                // Each plane becomes a finite surface that covers the brep's box, so every cutter
                // reaches across the whole brep.
                var plane = PlaneSurface.CreateThroughBox(c, boundBox).ToBrep();

                return plane;
            }
            ).ToArray();

            // 0.000001 is the intersection tolerance used for the split.
            var result = brep.Split(cutters, 0.000001);

            return result.ToList();
        }

    }
}
