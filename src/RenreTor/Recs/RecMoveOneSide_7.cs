/*
 * Moves one side of a rectangle outline by a vector. The curve is cast to a rectangular polyline,
 * an integer picks a side, and that side's corner points are shifted before the polyline is
 * returned. A curve that does not cast raises an error and produces nothing.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenreTor.Midi;
using System;
using System.Drawing;

namespace RenreTor.Recs
{
    public class RecMoveOneSide_7 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 7;

        public RecMoveOneSide_7()
          : base(ComponentLang._0X3F8C, ComponentLang._0X3F98, ComponentLang._0X3F87, CCategory._0XD83E, CCategory._0X339C)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            CHelper.Check();
            if (CData.nv)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ComponentLang._0X3FA6);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ComponentLang._0X3F8D, ComponentLang._0X339C, ComponentLang._0X3F8D, GH_ParamAccess.item);
            pManager.AddVectorParameter(ComponentLang._0X0BB5, ComponentLang._0X0BB5, ComponentLang._0X0DAB, GH_ParamAccess.item, Vector3d.Zero);
            pManager.AddIntegerParameter(ComponentLang._0X33B4, ComponentLang._0X33B4, ComponentLang._0X33CB, GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ComponentLang._0X3F8D, ComponentLang._0X339C, ComponentLang._0X3F8D, GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);
            Polyline poly = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(crv);
            if (poly == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ComponentLang._0X3F8F);
                return;
            }

            Vector3d vec = Vector3d.Zero;
            DA.GetData(1, ref vec);
            // An invalid vector is treated as zero, so the rectangle comes back unmoved instead of
            // the solve stopping.
            if (!vec.IsValid) vec = Vector3d.Zero;

            int ofsIdx = 0;
            DA.GetData(2, ref ofsIdx);
            // The double modulo wraps any integer, including negatives, into 0..3. For example, -1
            // gives (-1 + 4) % 4 = 3, and 6 gives 2.
            int mod4Res = (ofsIdx % 4 + 4) % 4;
            switch (mod4Res)
            {
                // Side 0 runs from corner 0 to corner 1. Index 4 is moved together with index 0 as
                // the closing copy of the first point, so the outline stays closed.
                case 0:
                    poly[0] += vec;
                    poly[1] += vec;
                    poly[4] += vec;
                    break;
                case 1:
                    poly[1] += vec;
                    poly[2] += vec;
                    break;
                case 2:
                    poly[2] += vec;
                    poly[3] += vec;
                    break;
                // Side 3 runs from corner 3 back to corner 0, so closing point 4 moves as well.
                case 3:
                    poly[3] += vec;
                    poly[4] += vec;
                    poly[0] += vec;
                    break;
                // The wrap above leaves only 0 to 3, so this branch is never taken.
                default:
                    break;
            }
            DA.SetData(0, poly);
        }

        protected override Bitmap Icon => CBitmap._0X1207;

        public override Guid ComponentGuid => new Guid(ComponentLang._0X3F8A);
    }
}
