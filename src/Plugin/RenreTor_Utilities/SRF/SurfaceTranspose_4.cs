/*
 * Converts the incoming surface to NURBS and outputs it with its u and v directions swapped.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;

using Rhino.Geometry;
using RenreTor.Helper.GH;

namespace RenreTor.Srf
{
    public class SurfaceTranspose_4 : GH_Component, ICategoryIndex
    {
        /// <summary>
        /// GH cat 및 subCat에서 어느 순서에 있는지 결정
        /// </summary>
        public ushort CategoryIndex { get { return 4; } }

        public SurfaceTranspose_4()
          : base(BOZH.NAME_Transpose, BOZH.NAME_Transpose_AL, BOZH.DES_Transpose, BOZH.CATEGORY, BOZH.SUBCATEGORY)
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) { pManager.AddSurfaceParameter(BOZH.Surface, BOZH.Surface, BOZH.Surface, GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddSurfaceParameter(BOZH.Surface, BOZH.Surface, BOZH.Surface, GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Surface srf = null;
            DA.GetData(0, ref srf);
            if (srf == null) return;
            NurbsSurface nurbsSrf = srf.ToNurbsSurface();
            // A null surface or a failed NURBS conversion ends the solve with nothing output.
            if (nurbsSrf == null) return;
            // Transposing in place changes the converted NURBS surface, which is what gets output.
            DA.SetData(0, nurbsSrf.Transpose(true));
        }

        protected override System.Drawing.Bitmap Icon { get { return RenreTor.Properties.Resources.SrfTranspose; } }
        public override Guid ComponentGuid { get { return new Guid(BOZH.COMPONENTID_Transpose); } }
    }
}
