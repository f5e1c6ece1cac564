/*
 * Offsets a four-corner outline by a vector on up to four sides, and returns closed strips between
 * the original corners and the offset corners. SolveInstance converts the input curve to a
 * polyline and stops if the vector is missing, invalid or zero. It then reads four lengths, packs
 * which of them are nonzero into a decimal code, and hands the lengths to MRecOffset.OffByVector.
 * The offset outline goes to output 0. The code then chooses which strip polylines, if any, fill
 * outputs 1 and 2.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Recs
{
    public class OffsetRecEdgeByVector_3 : GH_Component, ILoad
    {
        public ushort CategoryIndex => 3;

        public OffsetRecEdgeByVector_3()
          : base(ComponentLang._0X3F91, ComponentLang._0X3F91, ComponentLang._0XCD18, CCategory._0XD83E, CCategory._0X339C)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ComponentLang._0X339C, ComponentLang._0X339C, ComponentLang._0X339D, GH_ParamAccess.item);
            pManager.AddNumberParameter(ComponentLang._0X339F, ComponentLang._0X33A0, ComponentLang._0X339F, GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(ComponentLang._0X33A1, ComponentLang._0X33A2, ComponentLang._0X33A1, GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(ComponentLang._0X33A3, ComponentLang._0X33A4, ComponentLang._0X33A3, GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(ComponentLang._0X33A5, ComponentLang._0X33A6, ComponentLang._0X33A5, GH_ParamAccess.item, 0.0);
            pManager.AddVectorParameter(ComponentLang._0X0BAD, ComponentLang._0X0BAD, ComponentLang._0X0EF6, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ComponentLang._0X339C, ComponentLang._0X339C, ComponentLang._0X33A8, GH_ParamAccess.item);
            pManager.AddCurveParameter(ComponentLang._0X33AA, ComponentLang._0X33AA, ComponentLang._0X33AB, GH_ParamAccess.item);
            pManager.AddCurveParameter(ComponentLang._0X33AD, ComponentLang._0X33AD, ComponentLang._0X33AE, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            DA.GetData(0, ref curve);
            Polyline poly = curve.ToPolyline();
            // A failed conversion ends the solve with no output set.
            if (poly == null) return;
            Vector3d vec = Vector3d.Unset;
            if (!DA.GetData(5, ref vec) || !vec.IsValid || vec.IsZero) return;

            // A length input left unconnected keeps its 0.0 default, which the code below reads as
            // that side not being offset.
            double len0 = 0.0, len1 = 0.0, len2 = 0.0, len3 = 0.0;
            DA.GetData(1, ref len0);
            DA.GetData(2, ref len1);
            DA.GetData(3, ref len2);
            DA.GetData(4, ref len3);

            // Each nonzero length sets its own decimal digit: len0 the ones, len1 the tens, len2
            // the hundreds and len3 the thousands. For example, len0 = 2 and len1 = 5 with the
            // others zero gives 11. The largest code, 1111, fits in a short.
            short lenCounter = 0;
            if (len0 != 0.0) ++lenCounter;
            if (len1 != 0.0) lenCounter += 10;
            if (len2 != 0.0) lenCounter += 100;
            if (len3 != 0.0) lenCounter += 1000;

            // The lengths go in the order len0, len3, len1, len2, not in input order, so any
            // change to the inputs or to OffByVector must keep this mapping.
            Polyline offPoly = MRecOffset.OffByVector(poly, vec, len0, len3, len1, len2);
            DA.SetData(0, offPoly);

            // Only codes 1, 10, 11, 100, 1000 and 1100 produce strips. Any other mix, such as 101
            // from len0 and len2, leaves outputs 1 and 2 unset while output 0 still holds the
            // offset outline.
            switch (lenCounter)
            {
                // With only len0 set, one strip spans corners 0 and 3 of both outlines, closed by
                // repeating its first point as the fifth.
                case 1:
                    DA.SetData(1, new Polyline(5)
                    {
                        poly[0],
                        offPoly[0],
                        offPoly[3],
                        poly[3],
                        poly[0],
                    });
                    break;

                // With only len1 set, the strip spans corners 1 and 2.
                case 10:
                    DA.SetData(1, new Polyline(5)
                    {
                        offPoly[1],
                        poly[1],
                        poly[2],
                        offPoly[2],
                        offPoly[1],
                    });
                    break;

                // With len0 and len1 set, the strips of cases 1 and 10 go to outputs 1 and 2.
                case 11:
                    DA.SetData(1, new Polyline(5)
                    {
                        poly[0],
                        offPoly[0],
                        offPoly[3],
                        poly[3],
                        poly[0],
                    });
                    DA.SetData(2, new Polyline(5)
                    {
                        offPoly[1],
                        poly[1],
                        poly[2],
                        offPoly[2],
                        offPoly[1],
                    });
                    break;

                // With only len2 set, the strip spans corners 2 and 3.
                case 100:
                    DA.SetData(1, new Polyline(5)
                    {
                        offPoly[3],
                        offPoly[2],
                        poly[2],
                        poly[3],
                        offPoly[3],
                    });
                    break;

                // With only len3 set, the strip spans corners 0 and 1.
                case 1000:
                    DA.SetData(1, new Polyline(5)
                    {
                        poly[0],
                        poly[1],
                        offPoly[1],
                        offPoly[0],
                        poly[0],
                    });
                    break;

                // With len2 and len3 set, the case 100 strip goes to output 1 and the case 1000
                // strip to output 2.
                case 1100:
                    DA.SetData(1, new Polyline(5)
                    {
                        offPoly[3],
                        offPoly[2],
                        poly[2],
                        poly[3],
                        offPoly[3],
                    });
                    DA.SetData(2, new Polyline(5)
                    {
                        poly[0],
                        poly[1],
                        offPoly[1],
                        offPoly[0],
                        poly[0],
                    });
                    break;
            }
        }

        protected override Bitmap Icon => CBitmap._0X1202;

        public override Guid ComponentGuid => new Guid(ComponentLang._0X3F8B);
    }
}
