/*
 * Grasshopper component that turns a rectangle curve into a mesh. The curve goes through
 * ConvertCurve.ToPolyline; when that gives null the solve stops with no output, and otherwise
 * ConvertRec.ToMesh builds the mesh that is returned. AddedToDocument runs
 * HandlerAssembly.Initialize on placement and may show a notice.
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
    public class RecToMesh_14 : GH_Component, ICategoryComponent
    {
		public override System.Guid ComponentGuid
        {
            get
            {
                return new System.Guid(ARCHIVE.RecToMeshGuid());
            }
        }
        public ushort CategoryIndex { get { return 14; } }
        public RecToMesh_14()
            : base(ARCHIVE.RecToMeshName(), ARCHIVE.RecToMeshNickname(), ARCHIVE.RecToMeshDescription(), ARCHIVE.Category(), ARCHIVE.SubCategory())
        {
        }

        /// <summary>
        /// On placement, HandlerAssembly.Initialize is called, then ARCHIVE.NoticeMessage is posted
        /// as a runtime message only when EncryptionManager.nv is true.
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
			pManager.AddMeshParameter(ARCHIVE.MeshParam(), ARCHIVE.MeshParam(), ARCHIVE.MeshParam(), GH_ParamAccess.item);
		}

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);

            Polyline pline = ConvertCurve.ToPolyline(crv);
            // A curve that does not convert leaves the mesh output empty and shows no message.
            if (pline == null)
            {
                return;
            }

            // The mesh comes entirely from ConvertRec.ToMesh and is passed to the output as
            // returned.
            Mesh mesh = ConvertRec.ToMesh(pline);
            DA.SetData(0, mesh);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.RecToMeshIcon();
            }
        }
    }
}
