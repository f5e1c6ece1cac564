/*
 * Builds a rectangle centred on the origin of an input plane from a width and an optional height.
 * A missing height makes the rectangle square.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper;
using Grasshopper.GUI;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using RenreTor.Midi;


namespace TalvaRel
{
    public class PointToRec : GH_Component, ICategoryIndexed
    {
        //設計分類
        public ushort CategoryIndex => 5;
        public PointToRec() : base(Tag.RecPlane, Tag.RecPlane_Nick, Tag.RecPlane_Nick, Tag.Cate_RenreTor, Tag.Rec) { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter(Tag.Plane, Tag.Plane, Tag.Plane, GH_ParamAccess.item);
            pManager.AddNumberParameter(Tag.Scale, Tag.Rec_Width, Tag.Rec_Width, GH_ParamAccess.item, 10);
            pManager.AddNumberParameter(Tag.Rec_Height, Tag.Rec_Height_Des, Tag.Rec_Height, GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter(Tag.Rec, Tag.Rec, Tag.Rec, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane inputPlane = Plane.Unset;
            double inputWidth = 0;
            double inputHeight = 0;
            if (!DA.GetData(0, ref inputPlane)) return;
            if (!DA.GetData(1, ref inputWidth)) return;
            // The optional height falls back to the width; e.g. width 4 alone gives intervals
            // [-2,2] in both directions.
            if (!DA.GetData(2, ref inputHeight)) inputHeight = inputWidth;
            // A zero width or height ends the solve without output, since the rectangle would be
            // degenerate.
            if (inputWidth * inputHeight == 0) return;

            // The intervals are symmetric about zero, so the plane's origin is the rectangle's
            // centre and its X and Y axes set the sides.
            DA.SetData(0, new Rectangle3d(inputPlane, new Interval(- 0.5 * inputWidth, 0.5 * inputWidth), new Interval(- 0.5 * inputHeight, 0.5 * inputHeight)));




        }
        protected override System.Drawing.Bitmap Icon { get { return SVNmango_Image.Component_PointToRec(); } }
        public override Guid ComponentGuid { get { return new Guid(Tag.GUID_RecPlane); } }
    }
}
