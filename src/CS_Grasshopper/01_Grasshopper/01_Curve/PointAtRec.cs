/*
 * Maps points given in a rectangle's own coordinates back onto the rectangle. One input is in XY
 * values and one in UV values, and each output is resolved independently. Either point input may
 * be left at Point3d.Unset. An unset point, or a curve that will not convert to a polyline, makes
 * that output just echo the input value.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace RenreTor
{
    public class PointAtRec : GH_Component, IComponentCategory
    {

        #region 설정

        public ushort CategoryIndex => (ushort)0x4;

        public PointAtRec()
          : base(
               Texts.PointAtRecName(),
               Texts.PointAtRecNickname(),
               Texts.PointAtRecDescription(),
               Texts.Category(),
               Texts.Curve()
           )
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Texts.Rectangle(), Texts.Curve(), Texts.Rectangle(), GH_ParamAccess.item);
            // Point3d.Unset as the default makes both points optional. An unset point fails
            // IsValid and is skipped below.
            pManager.AddPointParameter(Texts.PointXY(), Texts.PointXY(), Texts.PointXY(), GH_ParamAccess.item, Point3d.Unset);
            pManager.AddPointParameter(Texts.PointUV(), Texts.PointUV(), Texts.PointUV(), GH_ParamAccess.item, Point3d.Unset);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter(Texts.PointFromXY(), Texts.PointFromXY(), Texts.PointFromXYDescription(), GH_ParamAccess.item);
            pManager.AddPointParameter(Texts.PointFromUV(), Texts.PointFromUV(), Texts.PointFromUVDescription(), GH_ParamAccess.item);
        }

        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region 입력

            Curve curve = null;
            DA.GetData(0, ref curve);

            Point3d point_XY = Point3d.Unset;
            Point3d point_UV = Point3d.Unset;
            DA.GetData(1, ref point_XY);
            DA.GetData(2, ref point_UV);


            // When conversion fails, both points fall through unchanged to the outputs.
            Polyline p = CurveConverter.ToPolyline(curve);
            if (p != null)
            {

                if (point_XY.IsValid)
                    point_XY = RectangleTools.PointAt(p, point_XY.X, point_XY.Y);

                if (point_UV.IsValid)
                    point_UV = RectangleTools.PointAtUV(p, point_UV);

            }



            #endregion

            #region 출력

            // Each output is either the mapped point, the untouched input, or Unset if nothing was
            // connected.
            DA.SetData(0, point_XY);
            DA.SetData(1, point_UV);

            #endregion

        }


        #region 설정

        protected override System.Drawing.Bitmap Icon => RenreTor.Properties.Resources.Point_At_Rec;
        public override Guid ComponentGuid => new Guid(Texts.PointAtRecGuid());

        #endregion



    }
}
