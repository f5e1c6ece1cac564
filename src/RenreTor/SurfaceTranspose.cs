/*
 * Swaps the U and V directions of a surface by converting it to a NURBS surface and transposing
 * that object in place. A missing input or a failed conversion leaves the output unset.
 */
using System;
using Rhino;
using Rhino.Geometry;

using Grasshopper.Kernel;

using RenreTor.Core;


namespace RenreTor
{
    /// <summary>
    /// Change U and V of surface
    /// </summary>
    public class SurfaceTranspose : GH_Component, ICategorized
    {
        public ushort CategoryIndex { get { return 4; } }

        public SurfaceTranspose() : base(Strings.SurfaceTransposeName(), Strings.SurfaceTransposeNickname(), Strings.SurfaceTransposeDescription(), Strings.Category(), Strings.SurfaceLabel()) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter(Strings.SurfaceLabel(), Strings.SurfaceLabel(), Strings.SurfaceLabel(), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter(Strings.SurfaceLabel(), Strings.SurfaceLabel(), Strings.SurfaceLabel(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Surface S = null;
            if (!DA.GetData(0, ref S) || S == null) return;

            // ToNurbsSurface returns a new object, so the in-place transpose below does not alter
            // the input surface.
            NurbsSurface nS = S.ToNurbsSurface();
            if (nS == null) return;
            // Swapping the parameter directions also reverses the surface normal, because the
            // normal is the cross product of the U and V derivatives taken in that order.
            DA.SetData(0, nS.Transpose(true));
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Icons.SurfaceTranspose(); }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.SurfaceTransposeId()); }
        }
    }
}
