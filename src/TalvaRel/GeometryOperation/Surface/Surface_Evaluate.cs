/*
 * Sorts a brep's surfaces by height. Each surface is evaluated at the middle of its parameter
 * domain, and that point's Z is compared with the lowest and highest Z of the brep's bounding box.
 * GetSides keeps the surfaces near neither level, GetTopAndBottom keeps those near each level, and
 * both copy the chosen indices into new breps.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace TalvaRel.torbeRa
{
    public static class Evaluate
    {
        public static void GetSides(Brep brep, out Brep side)
        {
            BoundingBox bbox = brep.GetBoundingBox(true);
            double bottom = bbox.Min.Z;
            double top = bbox.Max.Z;

            var sideSrfIndices = new List<int>();
            int index = 0;
            foreach (var srf in brep.Surfaces)
            {
                var midPt = srf.PointAt(srf.Domain(0).Mid, srf.Domain(1).Mid);

                // 0.01 is an absolute distance in model units. A surface whose midpoint lies
                // within it of the top or the bottom is left out.
                if (!(System.Math.Abs(midPt.Z - bottom) < 0.01 || System.Math.Abs(midPt.Z - top) < 0.01)) sideSrfIndices.Add(index);

                index++;
            }

            side = brep.DuplicateSubBrep(sideSrfIndices);
        }
        public static void GetTopAndBottom(Brep brep, out Brep top, out Brep buttom)
        {
            BoundingBox bbox = brep.GetBoundingBox(true);
            double bottom = bbox.Min.Z;
            double top_ = bbox.Max.Z;

            var bottomSrfIndices = new List<int>();
            var topSrfIndices = new List<int>();
            int index = 0;
            foreach (var srf in brep.Surfaces)
            {
                var midPt = srf.PointAt(srf.Domain(0).Mid, srf.Domain(1).Mid);

                if (System.Math.Abs(midPt.Z - bottom) < 0.01) bottomSrfIndices.Add(index);
                // The two checks are independent, so on a brep thinner than 0.01 a surface can
                // land in both results.
                if (System.Math.Abs(midPt.Z - top_) < 0.01) topSrfIndices.Add(index);

                index++;
            }

            buttom = brep.DuplicateSubBrep(bottomSrfIndices);
            top = brep.DuplicateSubBrep(topSrfIndices);
        }
    }
}
