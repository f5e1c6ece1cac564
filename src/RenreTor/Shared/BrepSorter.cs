/*
 * Sorts a brep's parts by height. The faces near the bottom, top and middle of its Z range are
 * copied into separate sub-breps, and so are the parts lying away from both Z extremes.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace RenreTor.Shared
{
    static class BrepSorter
    {
        /// <summary>
        /// A surface is a side when the point at its domain midpoint is at least 0.01 from both the
        /// minimum and maximum Z. For example, in a box spanning Z 0 to 3, a side whose midpoint is
        /// at Z 1.5 is kept, and a cap at Z 3 is left out.
        /// </summary>
        public static void ExtractSides(Brep brep, out Brep sides)
        {
            var bbox = brep.GetBoundingBox(true);
            var minZ = bbox.Min.Z;
            var maxZ = bbox.Max.Z;

            var indices = new List<int>();
            int i = 0;
            foreach (var f in brep.Surfaces)
            {
                var centreZ = f.PointAt(f.Domain(0).Mid,
                    f.Domain(1).Mid).Z;
                if (Math.Abs(centreZ - minZ) >= .01 &&
                    Math.Abs(centreZ - maxZ) >= .01)
                    indices.Add(i);
                i++;
            }
            sides = brep.DuplicateSubBrep(indices);
        }

        public static void SplitByHeight(Brep brep,
            out Brep top, out Brep bottom, out Brep middle)
        {
            var bbox = brep.GetBoundingBox(true);
            var minZ = bbox.Min.Z;
            var maxZ = bbox.Max.Z;
            var rangeZ = new Interval(minZ, maxZ);

            var bottom_f = new List<int>();
            var top_f = new List<int>();
            var middle_f = new List<int>();

            int i = 0;
            foreach (var f in brep.Faces)
            {
                var centreZ = f.GetBoundingBox(true).Center.Z;
                // Normalizes the face's bounding-box centre over the brep's Z range. In a range of
                // 0 to 10, a centre at 0.5 gives 0.05 and goes to bottom, a centre at 9.5 gives
                // 0.95 and goes to top, and anything between 0.1 and 0.9 goes to middle.
                double centrePar = rangeZ.NormalizedParameterAt(centreZ);

                if (centrePar < 0.1)
                    bottom_f.Add(i);
                else if (centrePar > 0.9)
                    top_f.Add(i);
                else
                    middle_f.Add(i);
                i++;
            }

            bottom = brep.DuplicateSubBrep(bottom_f);
            top = brep.DuplicateSubBrep(top_f);
            middle = brep.DuplicateSubBrep(middle_f);
        }
    }
}
