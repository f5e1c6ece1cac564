/*
 * Sorts generic inputs into two lists according to the side of a plane on which their bounding-box
 * centre lies. Each item is converted to geometry only for the test, and the original goo is what
 * gets output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using WRDevHelpers;
using WRDevHelpers.HelpText;

namespace TalvaRel
{
    //Component to sort geometry by the side of a plane it lies on

    public class PlaneFilter : GH_Component, IWRDevComponent
    {
        public ushort CategoryIndex => 7;
        public PlaneFilter() : base(CONST_GH.B_PLANEFILTER, CONST_GH.N_PLANEFILTER, CONST_GH.B_PLANEFILTER,
            CONST_GH.CLASS_GEOMETRY_GH, CONST_GH.A_PLANEFILTER_GH) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(CONST_GH.S_GEO, CONST_GH.S_GEO, CONST_GH.B_PLANEFILTER_LIST, GH_ParamAccess.list);
            pManager.AddPlaneParameter(CONST_GH.B_PLANE, CONST_GH.B_PLANE, CONST_GH.B_PLANE, GH_ParamAccess.item, Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(CONST_GH.N_POS, CONST_GH.N_POS, CONST_GH.DESCR_POS, GH_ParamAccess.list);
            pManager.AddGeometryParameter(CONST_GH.N_NEG, CONST_GH.N_NEG, CONST_GH.DESCR_NEG, GH_ParamAccess.list);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_Goo> geos = new List<IGH_Goo>();
            Plane pl = Plane.WorldXY;
            // If either input is missing, the solve returns before any output is set.
            if (!DA.GetDataList(0, geos)) return;
            if (!DA.GetData(1, ref pl)) return;


            Message = CONST_GH.EMPTY;

            var posGeo = new List<IGH_Goo>();
            var negGeo = new List<IGH_Goo>();

            foreach (var goo in geos)
            {
                // Items that cannot be converted are left out of both outputs.
                var geo = TypeCasting.ConvertToGeoBase(goo);
                if (geo == null) continue;
                // ValueAt is the plane equation at the point, and positive means the normal side.
                // With WorldXY, a centre at z = 2 goes to the first list, and a centre at exactly
                // z = 0 goes to the second. GetBoundingBox(false) asks for the fast, non-tight
                // box.
                if (pl.ValueAt(geo.GetBoundingBox(false).Center) > 0) posGeo.Add(goo);
                else negGeo.Add(goo);
            }
            DA.SetDataList(0, posGeo);
            DA.SetDataList(1, negGeo);
        }

        protected override Bitmap Icon => UserDataOptionParser.GetPlaneFilterBitmap();
        public override Guid ComponentGuid => new Guid(CONST_GH.ID_PLANEFILTER);
    }
}
