/*
 * Builds a rectangle centred on a plane's origin, with the first length along the plane's X axis
 * and the second along its Y axis.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Recs
{
    public class PointToRec_5 : GH_Component, ILoad
    {
        public ushort CategoryIndex => 5;

        public PointToRec_5()
          : base(ComponentLang._0X3F88, ComponentLang._0X3F89, ComponentLang._0X3F89, CCategory._0XD83E, CCategory._0X339C)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter(ComponentLang._0X33A7, ComponentLang._0X33A7, ComponentLang._0X33A7, GH_ParamAccess.item);
            // The default of 10.0 gives a 10 by 10 square when the second length is left empty.
            pManager.AddNumberParameter(ComponentLang._0X33B0, ComponentLang._0X3F0B, ComponentLang._0X33B0, GH_ParamAccess.item, 10.0);
            // This input is optional so that an empty value can fall back to the first length.
            pManager.AddNumberParameter(ComponentLang._0X33B1, ComponentLang._0X33B1, ComponentLang._0X33B1, GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter(ComponentLang._0X339C, ComponentLang._0X339C, ComponentLang._0X339C, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane plane = Plane.Unset;
            double L0 = 0.0, L1 = 0.0;
            if (!DA.GetData(0, ref plane) || !DA.GetData(1, ref L0)) return;
            // A missing second length makes a square: L0 = 10 with nothing in input 2 gives
            // intervals from -5 to 5 on both axes.
            if (!DA.GetData(2, ref L1)) L1 = L0;
            // If either length is zero the product is zero, and the output stays empty.
            if (L0 * L1 == 0.0) return;

            // Each interval runs from minus half to plus half of its length, which centres the
            // rectangle on the plane origin.
            Rectangle3d rect = new Rectangle3d(plane, new Interval(-0.5 * L0, 0.5 * L0), new Interval(-0.5 * L1, 0.5 * L1));
            DA.SetData(0, rect);
        }

        protected override Bitmap Icon => CBitmap._0X121A;

        public override Guid ComponentGuid => new Guid(ComponentLang._0X574D);
    }
}
