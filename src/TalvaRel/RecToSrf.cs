/*
 * Turns a rectangle curve into a NURBS surface by converting it with Geo.GetPolyFromCrv and
 * passing the polyline to Bm.QuaSurface. AddedToDocument runs the shared version check.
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
    public class RecToSrf : GH_Component, ICategoryComponent
    {
        public ushort CategoryIndex => 15;

        public RecToSrf()
          : base(ComponentStrings.NICK_RECT_TO_SRF,
                 ComponentStrings.NAME_RECT_TO_SRF,
                 ComponentStrings.INFO_RECT_TO_SRF,
                 ComponentStrings.SUBCATEGORY_GEOMETRY_2,
                 ComponentStrings.NAME_RECTANGLE)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            ComputeInterface.SetRhinoVersion();
            if (InterStr.NEWER_RELEASE)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ComponentStrings.MSG_OLD_VERSION);
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // A single curve is read per solve, and the rectangle nickname is used as its
            // description as well.
            pManager.AddCurveParameter(ComponentStrings.NICK_RECTANGLE, ComponentStrings.NAME_RECTANGLE,
                ComponentStrings.NICK_RECTANGLE, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter(ComponentStrings.NAME_FACE, ComponentStrings.NAME_FACE,
                ComponentStrings.NAME_FACE, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve inPUT = null; DA.GetData(0, ref inPUT); Polyline pLine = Geo.GetPolyFromCrv(inPUT);
            // A curve that does not convert to a polyline ends the solve with no output.
            if (pLine == null) { return; }

            NurbsSurface nSurface = Bm.QuaSurface(pLine);
            
            // The surface from Bm.QuaSurface is set on the output as returned.
            DA.SetData(0, nSurface);

        }


        protected override System.Drawing.Bitmap Icon => Icons.icon_RecToSrf;

        public override Guid ComponentGuid => new Guid(ComponentStrings.GUID_RECT_TO_SRF);
    }
}
