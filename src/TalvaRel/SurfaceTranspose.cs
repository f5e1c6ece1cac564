/*
 * Swaps a surface's U and V parameter directions by converting it to a NURBS surface and
 * transposing that surface.
 */
using RenreTor.Midi;
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino;
using GH_IO.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;

namespace TalvaRel
{
    public class SurfaceTranspose : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 4;

        public SurfaceTranspose() : base("Transpose Srf", "Transpose Srf",
            "Transposes a surface in place", "ZenveDor", "Surface") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "Surface", 
                "Surface", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "Surface", 
                "Surface", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Surface srf = null;

            // Missing or null input leaves the output empty, as does a surface that cannot be
            // converted to NURBS.
            if (!DA.GetData(0, ref srf) || srf == null) return;

            var nurb = srf.ToNurbsSurface();
            if (nurb == null) return;

            // With inPlace true, the converted surface itself is transposed and returned. The
            // shape stays the same, while the parameterization changes and the normal reverses.
            DA.SetData(0, nurb.Transpose(true));
        }

        protected override System.Drawing.Bitmap Icon => TalvaRel.Properties.Resources.TransposeSrfIcon_24x24;
        public override Guid ComponentGuid => new Guid("14a3dd1e-aa5d-44b9-8e83-ed69fae1e740");
    }
}
