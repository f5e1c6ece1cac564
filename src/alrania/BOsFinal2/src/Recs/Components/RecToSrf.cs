/*
 * Grasshopper component that turns a rectangle curve into a NURBS surface. ConvertCurve.ToPolyline
 * converts the curve, and a null result ends the solve quietly with no output. Otherwise
 * ConvertRecSrf.ToSurface builds the surface from the polyline, and that surface goes to the
 * single output. AddedToDocument runs HandlerAssembly.Initialize when the component is placed and
 * may post a notice.
 */
using RenreTor.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor.Recs
{
    public class RecToSrf_15 : GH_Component, ICategoryComponent
    {
		public override System.Guid ComponentGuid
        {
            get
            {
                return new System.Guid(ARCHIVE.RecToSrfGuid());
            }
        }
        public ushort CategoryIndex { get { return 15; } }
        public RecToSrf_15()
            : base(ARCHIVE.RecToSrfName(), ARCHIVE.RecToSrfNickname(), ARCHIVE.RecToSrfDescription(), ARCHIVE.Category(), ARCHIVE.SubCategory())
        {
        }

        /// <summary>
        /// Each time an instance is added to a document, HandlerAssembly.Initialize runs, and
        /// ARCHIVE.NoticeMessage is attached only if EncryptionManager.nv is true.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            HandlerAssembly.Initialize();
            if (EncryptionManager.nv)
            {
                AddRuntimeMessage((GH_RuntimeMessageLevel)255, ARCHIVE.NoticeMessage());
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ARCHIVE.RecParam(), ARCHIVE.SubCategory(), ARCHIVE.RecParam(), GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
			pManager.AddSurfaceParameter(ARCHIVE.SurfaceParam(), ARCHIVE.SurfaceParam(), ARCHIVE.SurfaceParam(), GH_ParamAccess.item);
		}

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);

            Polyline pline = ConvertCurve.ToPolyline(crv);
            // No error or warning is added here, so a curve that fails to convert just leaves the
            // output unset.
            if (pline == null)
            {
                return;
            }

            // All surface construction happens in ConvertRecSrf.ToSurface; this method only
            // forwards its result.
            NurbsSurface srf = ConvertRecSrf.ToSurface(pline);
            DA.SetData(0, srf);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.RecToSrfIcon();
            }
        }
    }
}
