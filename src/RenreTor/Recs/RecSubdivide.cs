/*
 * Grasshopper component that splits a rectangle curve into a grid of cells and outputs them as a
 * data tree. SolveInstance reads the two counts and clamps them to at least 1. It then casts the
 * curve with TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec and hands the polyline and counts to
 * TalvaRel.brileLor.Rec.Subdivide, which builds the tree. AddedToDocument runs
 * HandlerAssembly.Initialize each time an instance is placed and may post a notice on the
 * component.
 */
using RenreTor.Components;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using RenreTor.Midi;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor.Recs
{
    public class RecSubdivide_12 : GH_Component, ICategoryIndexed
    {
		public override System.Guid ComponentGuid
        {
            get
            {
                return new System.Guid(ARCHIVE.SubdivideGuid());
            }
        }
        public ushort CategoryIndex { get { return 12; } }
        public RecSubdivide_12()
            : base(ARCHIVE.SubdivideName(), ARCHIVE.SubdivideNickname(), ARCHIVE.SubdivideDescription(), ARCHIVE.Category(), ARCHIVE.SubCategory())
        {
        }

        /// <summary>
        /// Runs when the component is added to a document: HandlerAssembly.Initialize is called
        /// first, and only when EncryptionManager.nv is true does ARCHIVE.NoticeMessage get
        /// attached as a runtime message.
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
            pManager.AddCurveParameter(ARCHIVE.RecCurveParam(), ARCHIVE.SubCategory(), ARCHIVE.RecCurveDescription(), GH_ParamAccess.item);
            pManager.AddIntegerParameter(ARCHIVE.UCountParam(), ARCHIVE.UCountParam(), ARCHIVE.UCountDescription(), GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter(ARCHIVE.VCountParam(), ARCHIVE.VCountParam(), ARCHIVE.VCountDescription(), GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ARCHIVE.CellsTreeParam(), ARCHIVE.CellsTreeParam(), ARCHIVE.CellsTreeDescription(), GH_ParamAccess.tree);
		}

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);

            int i = 1;
            int j = 1;

            DA.GetData(1, ref i);
            DA.GetData(2, ref j);

            // Counts below 1 are raised to 1, so 0 or -3 both act as 1 and Subdivide never
            // receives a zero or negative count; with both counts at 1 the request is a single
            // cell.
            if (i < 1)
            {
                i = 1;
            }

            if (j < 1)
            {
                j = 1;
            }
            
            // Counts are clamped before the cast, but a failed cast still returns without setting
            // the tree output.
            Polyline pline = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(crv);
            if (pline == null)
            {
                return;
            }

            // The tree's branch layout comes entirely from Subdivide; this method passes it
            // through unchanged as a tree output.
            DataTree<Polyline> polylines = TalvaRel.brileLor.Rec.Subdivide(pline, i, j);

            DA.SetDataTree(0, polylines);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.SubdivideIcon();
            }
        }
    }
}
