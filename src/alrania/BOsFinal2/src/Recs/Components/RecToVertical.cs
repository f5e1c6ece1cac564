/*
 * Grasshopper component that re-orients a rectangle curve against a direction vector and outputs
 * the adjusted polyline. SolveInstance reads the vector and the curve, converts the curve with
 * ConvertCurve.ToPolyline, and stops with no output on null. A zero vector is replaced with the
 * world Z axis, and then RecHandler.Align rewrites the polyline in place using that vector. The
 * constructor sets Hidden, so the component's preview starts switched off.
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
    public class RecToVertical_1 : GH_Component, ICategoryComponent
    {
		public override System.Guid ComponentGuid
        {
            get
            {
                return new System.Guid(ARCHIVE.ToVerticalGuid());
            }
        }
        public ushort CategoryIndex { get { return 1; } }
        public RecToVertical_1()
            : base(ARCHIVE.ToVertical(), ARCHIVE.ToVerticalNickname(), ARCHIVE.ToVertical(), ARCHIVE.Category(), ARCHIVE.SubCategory())
        {
            // Hidden on a Grasshopper component turns off its viewport preview, so new instances
            // do not draw their output until preview is enabled.
            Hidden = true;
        }

        /// <summary>
        /// Runs on placement: HandlerAssembly.Initialize first, then ARCHIVE.NoticeMessage as a
        /// runtime message only when EncryptionManager.nv is true.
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
            pManager.AddVectorParameter(ARCHIVE.VectorParam(), ARCHIVE.VectorParam(), ARCHIVE.VectorDescription(), GH_ParamAccess.item, Vector3d.ZAxis);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ARCHIVE.ToVerticalNickname(), ARCHIVE.ToVerticalNickname(), ARCHIVE.RecParam(), GH_ParamAccess.item);
		}

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            Vector3d opt = Vector3d.ZAxis;
            // The vector is read before the curve; order does not matter because each input has
            // its own index.
            DA.GetData(1, ref opt);
            DA.GetData(0, ref crv);

            Polyline pline = ConvertCurve.ToPolyline(crv);
            if (pline == null)
            {
                return;
            }

            // The registered default already covers an unconnected input; this check also catches
            // an explicit zero vector, which gives no direction, and falls back to world Z.
            if (opt.IsZero)
            {
                opt = Vector3d.ZAxis;
            }

            // Align receives the polyline by ref, so its changes are made in place and the same
            // pline is then sent to the output.
            RecHandler.Align(ref pline, opt);

            DA.SetData(0, pline);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.RecToVerticalIcon();
            }
        }
    }
}
