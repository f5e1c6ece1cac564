/*
 * Splits a rectangle into its plane, width and height, one value per output. Unlike several
 * sibling components, it has no AddedToDocument version check.
 */
using System;
using Grasshopper;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry.Collections;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters.Hints;

namespace TalvaRel
{
    public class DeconstructRectangle : GH_Component, ICategoryComponent
    {

        public ushort CategoryIndex => 0;

        public DeconstructRectangle()
          : base(ComponentStrings.NICK_DECONSTRUCT_RECT,
                 ComponentStrings.NAME_DECONSTRUCT_RECT,
                 ComponentStrings.NICK_DECONSTRUCT_RECT,
                 ComponentStrings.SUBCATEGORY_GEOMETRY_2,
                 ComponentStrings.NAME_RECTANGLE)
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // A single rectangle is read per solve, and the rectangle nickname is used as its
            // description as well.
            pManager.AddRectangleParameter(ComponentStrings.NICK_RECT, ComponentStrings.NAME_RECTANGLE,
                ComponentStrings.NICK_RECT, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(ComponentStrings.NAME_PLANE, ComponentStrings.NAME_PLANE,
                ComponentStrings.NAME_PLANE, GH_ParamAccess.item);
            pManager.AddNumberParameter(ComponentStrings.NAME_FWIDTH, ComponentStrings.NAME_FWIDTH,
                ComponentStrings.NAME_FWIDTH, GH_ParamAccess.item);
            pManager.AddNumberParameter(ComponentStrings.NAME_HEIGHT, ComponentStrings.NAME_HEIGHT,
                ComponentStrings.NAME_HEIGHT, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The result of GetData is not checked; if no rectangle arrives, the plane, width and
            // height of Rectangle3d.Unset are what get output.
            Rectangle3d cRect = Rectangle3d.Unset; DA.GetData(0, ref cRect);
            DA.SetData(0, cRect.Plane);
            DA.SetData(1, cRect.Width);
            DA.SetData(2, cRect.Height);
        }

        protected override System.Drawing.Bitmap Icon => Icons.icon_rectspec;

        public override Guid ComponentGuid => new Guid(ComponentStrings.GUID_DECONSTRUCT_RECT);
    }


}
