/*
 * Offsets the four edges of a rectangle-like polyline along a user-given direction vector instead
 * of the rectangle's own axes. It then emits the offset shape and up to two strips between the old
 * and new edges. It reads a curve, requires a usable direction, and reads four offset amounts. It
 * encodes which amounts are nonzero into a case key and builds the strips from fixed corner
 * indices of the input and offset polylines. Any failed check returns early with no outputs set.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenreTor.Midi;
using RenreTor.Localization;

namespace RenreTor
{
    public class OffsetRecEdgeByVector : GH_Component, ICategoryIndexed
    {

        #region 설정

        public ushort CategoryIndex => (ushort)0x3;

        public OffsetRecEdgeByVector() : base(
            Texts.OffsetRecEdgeByVectorName(),
            Texts.OffsetRecEdgeByVectorName(),
            Texts.OffsetRecEdgeByVectorDescription(),
            Texts.Category(),
            Texts.Curve()
            ) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Texts.Curve(), Texts.Curve(), Texts.Rectangle(), GH_ParamAccess.item);

            pManager.AddNumberParameter(Texts.OffsetX(), Texts.OffsetXNickname(), Texts.OffsetX(), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(Texts.OffsetXNegative(), Texts.OffsetXNegativeNickname(), Texts.OffsetXNegative(), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(Texts.OffsetY(), Texts.OffsetYNickname(), Texts.OffsetY(), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(Texts.OffsetYNegative(), Texts.OffsetYNegativeNickname(), Texts.OffsetYNegative(), GH_ParamAccess.item, 0.0);

            pManager.AddVectorParameter(Texts.Direction(), Texts.Direction(), Texts.DirectionDescription(), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Texts.Curve(), Texts.Curve(), Texts.OffsetRectangleDescription(), GH_ParamAccess.item);
            pManager.AddCurveParameter(Texts.FirstStrip(), Texts.FirstStrip(), Texts.FirstStripDescription(), GH_ParamAccess.item);
            pManager.AddCurveParameter(Texts.SecondStrip(), Texts.SecondStrip(), Texts.SecondStripDescription(), GH_ParamAccess.item);


        }

        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region 입력

            Curve curve = null;
            DA.GetData(0, ref curve);


            // A null result means the curve is not accepted as a four-cornered polyline. The
            // component then stops with nothing output.
            Polyline p = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(curve);
            if (p == null)
                return;



            // The direction has no registered default. An unconnected input makes GetData return
            // false, and unset or zero vectors are rejected too, each by returning before any
            // output.
            Vector3d directionVector = Vector3d.Unset;

            if (DA.GetData(5, ref directionVector) == false)
                return;
            if (directionVector.IsValid == false)
                return;
            if (directionVector.IsZero == true)
                return;




            double offset_x = 0.0;
            double offset_x_neg = 0.0;
            double offset_y = 0.0;
            double offset_y_neg = 0.0;

            // Missing amounts keep 0.0, which counts as "no offset" in the case key.
            DA.GetData(1, ref offset_x);
            DA.GetData(2, ref offset_x_neg);
            DA.GetData(3, ref offset_y);
            DA.GetData(4, ref offset_y_neg);

            #endregion

            #region 전처리


            /// 오프셋의 방향과 자리에 따라 계산식이 달라진다.


            short caseKey = 0;
            // Same digit scheme as OffsetRecByEdge. For example, offset_y = 1 and offset_y_neg = 2
            // give 100 + 1000 = 1100.
            if (offset_x != 0) caseKey++;
            if (offset_x_neg != 0) caseKey += 10;
            if (offset_y != 0) caseKey += 100;
            if (offset_y_neg != 0) caseKey += 1000;


            #endregion


            #region 출력

            // The arguments go Y negative, X negative, Y, X, which differs from both the input
            // order and the order used by RectangleOffset.Offset.
            Polyline offseted = TalvaRel.brileLor.Offset.OffsetQuadPointByDirection(p, directionVector, offset_y_neg, offset_x_neg, offset_y, offset_x);





            DA.SetData(0, offseted);

            // The strips index corners 0 to 3 of both polylines. Unhandled keys, such as 1 + 100 =
            // 101, leave outputs 1 and 2 unset.
            switch (caseKey)
            {

                case 1:
                    // The strip is closed by repeating p[0]. It spans edge p[0]–p[3] and offset
                    // corners 0 and 3.
                    DA.SetData(1, new Polyline()
                    {
                        p[0],
                        offseted[0],
                        offseted[3],
                        p[3],
                        p[0]
                    });
                    break;
                case 10:
                    DA.SetData(1, new Polyline()
                    {
                        offseted[1],
                        p[1],
                        p[2],
                        offseted[2],
                        offseted[1]
                    });
                    break;
                // Both X offsets are nonzero. The case-1 strip goes to output 1 and the case-10
                // strip to output 2.
                case 11:
                    DA.SetData(1, new Polyline()
                    {
                        p[0],
                        offseted[0],
                        offseted[3],
                        p[3],
                        p[0]
                    });
                    DA.SetData(2, new Polyline()
                    {
                        offseted[1],
                        p[1],
                        p[2],
                        offseted[2],
                        offseted[1]
                    });
                    break;
                case 100:
                    DA.SetData(1, new Polyline()
                    {
                        offseted[3],
                        offseted[2],
                        p[2],
                        p[3],
                        offseted[3]
                    });
                    break;
                case 1000:
                    DA.SetData(1, new Polyline()
                    {
                        p[0],
                        p[1],
                        offseted[1],
                        offseted[0],
                        p[0],
                    });
                    break;
                // Both Y offsets are nonzero, which combines the case-100 and case-1000 strips.
                case 1100:
                    DA.SetData(1, new Polyline()
                    {
                        offseted[3],
                        offseted[2],
                        p[2],
                        p[3],
                        offseted[3]
                    });
                    DA.SetData(2, new Polyline()
                    {
                        p[0],
                        p[1],
                        offseted[1],
                        offseted[0],
                        p[0],
                    });
                    break;

            }


            #endregion


        }




        #region 설정

        protected override System.Drawing.Bitmap Icon => RenreTor.Properties.Resources.Offset_Rec_Edge_By_Vector;
        /// <summary>
        /// Saved definitions find this component by its GUID, so the value from Texts must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid(Texts.OffsetRecEdgeByVectorGuid());

        #endregion






    }
}
