/*
 * Reads one brep and outputs the single lateral brep returned by the one-out-argument overload of
 * BrepTools.Extract, which decides which faces count as lateral. Nothing is output for a null
 * input.
 */
using System;
using Rhino;
using Rhino.Geometry;

using Grasshopper.Kernel;

using RenreTor.Core;


namespace RenreTor
{
    /// <summary>
    /// Component to get side surfaces of Brep
    /// </summary>
    public class BrepSide : GH_Component, ICategorized
    {
        public ushort CategoryIndex { get { return 3; } }

        public BrepSide() : base(Strings.BrepSideName(), Strings.BrepSideNickname(), Strings.BrepSideNickname(), Strings.Category(), Strings.SurfaceLabel()) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter(Strings.BrepParam(), Strings.BrepParam(), Strings.BrepParam(), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Item access, so the lateral part arrives as one brep rather than a list of faces.
            pManager.AddBrepParameter(Strings.LateralParam(), Strings.LateralParam(), Strings.LateralParam(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep Box = null;
            DA.GetData(0, ref Box);

            if(Box!=null)
            {
                Brep Lateral;
                // This overload of Extract differs from the bottom/top/middle one that
                // BrepBottomTop calls.
                BrepTools.Extract(Box, out Lateral);
                DA.SetData(0, Lateral);
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Icons.BrepSide(); }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.BrepSideId()); }
        }
    }
}
