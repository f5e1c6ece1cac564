using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTor.Tools
{
    internal static class CurveAnalysis
    {
        /// <summary>
        /// Checks the tangent directions at the ends of curves.
        /// </summary>
        /// <param name="c"> One of the curves. </param>
        /// <param name="d"> The other curves. </param>
        /// <returns> True if all 4 tangent directions are roughly the same. </returns>
        public static bool HaveSameDirection(Curve c, Curve d)
        {
            return (c.TangentAtStart * d.TangentAtStart > 0) && (c.TangentAtEnd * d.TangentAtEnd > 0);
        }
        /// <summary>
        /// Takes a Polyline and returns the normal vector of the plane that best agrees to all points of that Polyline.
        /// </summary>
        /// <param name="c"> Polyline that defines the plane. </param>
        /// <returns> Vector representing the plane's normal. </returns>
        public static Vector3d GetNormal(Polyline c)
        {
            Vector3d normal = Vector3d.Zero;

            double count = c.Count;
            if (count < 3) return normal;

            // A closed five-point polyline is a quadrilateral whose first point repeats, so two
            // edges from its first corner give the normal.
            if (c.IsClosed && count == 5)
            {
                normal = Vector3d.CrossProduct(c[1] - c[0], c[3] - c[0]);
                normal.Unitize();
                return normal;
            }

            List<Vector3d> diffVectors = new List<Vector3d>();
            for(int i = 1; i < count; i++)
                diffVectors.Add(c[i] - c[i - 1]);
            if (c.IsClosed)
                diffVectors.Add(diffVectors[0]);
            else
                count--;

            // Closed input reuses the first edge so the last corner's cross product is included;
            // open input drops the loop end so the index stays within the edge list. For example,
            // a closed six-point polyline sums five cross products.
            for (int i = 1; i < count; i++)
                normal += Vector3d.CrossProduct(diffVectors[i - 1], diffVectors[i]);

            normal.Unitize();
            return normal;
        }
        /// <summary>
        /// Takes a list of polylines, and returns a twentieth of the mean length of their segments.
        /// </summary>
        /// <param name="c"> List of polylines. </param>
        /// <returns> A twentieth of the mean segment length. </returns>
        public static double GetSpacing(List<Polyline> c)
        {
            double total = 0, count = 0;
            foreach (Polyline pl in c)
            {
                total += pl.Length;
                count += pl.SegmentCount;
            }
            // For example, a total length of 40 over 8 segments gives 0.05 * 40 / 8 = 0.25.
            return 0.05 * total / count;
        }

        public static List<double> DivideFrom(Curve c, double t, double length)
        {
            if (!c.Domain.IncludesParameter(t)) return null;

            Interval r = c.Domain;
            r.T1 = t; Interval l = c.Domain;
            l.T0 = t;
            double[] v1;
            // A zero-length side adds no divisions, and a null division result becomes empty.
            if (r.Length > 0)
            {
                NurbsCurve dup = c.ToNurbsCurve(r);
                dup.Reverse();
                v1 = dup.DivideByLength(length, false) ?? new double[0];
            }
            else
                v1 = new double[0];

            double[] v2;
            if (l.Length > 0)
                v2 = c.ToNurbsCurve(l).DivideByLength(length, false) ?? new double[0];
            else
                v2 = new double[0];

            // The output runs from the divisions before t, negated and reversed, then t itself,
            // then the divisions after t.
            List<double> lnL = v1.Select(x => -x).ToList();
            lnL.Reverse();
            lnL.Add(t);
            lnL.AddRange(v2);

            return lnL;
        }
    }
}
