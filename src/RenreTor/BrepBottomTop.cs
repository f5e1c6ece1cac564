/*
 * Reads one brep and passes it to BrepTools.Extract, which fills bottom, top and middle breps.
 * These are written to outputs 0, 1 and 2 in that order, and a null input leaves all three unset.
 */
using System;
using Rhino;
using Rhino.Geometry;

using Grasshopper.Kernel;

using RenreTor.Core;


namespace RenreTor
{
    /// <summary>
    /// Component to get surfaces at top and bottom of Brep
    /// </summary>
    public class BrepBottomTop : GH_Component, ICategorized
    {
        public ushort CategoryIndex { get { return 1; } }

        public BrepBottomTop() : base(Strings.BrepBottomTopName(), Strings.BrepBottomTopNickname(), Strings.BrepBottomTopDescription(), Strings.Category(), Strings.SurfaceLabel()) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter(Strings.BrepParam(), Strings.BrepParam(), Strings.BrepParam(), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Registration order fixes the indices 0, 1 and 2 that SolveInstance uses with
            // SetData, so these three lines and the SetData calls must stay in step.
            pManager.AddBrepParameter(Strings.BottomBrepParam(), Strings.BottomBrepParam(), Strings.BottomBrepParam(), GH_ParamAccess.item);
            pManager.AddBrepParameter(Strings.TopBrepParam(), Strings.TopBrepParam(), Strings.TopBrepParam(), GH_ParamAccess.item);
            pManager.AddBrepParameter(Strings.MiddleBrepParam(), Strings.MiddleBrepParam(), Strings.MiddleBrepParam(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep Box = null;
            DA.GetData(0, ref Box);

            if(Box!=null)
            {
                Brep Bottom, Top, Middle;
                // BrepTools.Extract alone decides how the brep is divided among the three parts.
                // This component only routes the out values, so output order has to match the
                // order of the out arguments.
                BrepTools.Extract(Box, out Bottom, out Top, out Middle);
                DA.SetData(0, Bottom);
                DA.SetData(1, Top);
                DA.SetData(2, Middle);
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get{ return Icons.BrepBottomTop(); }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.BrepBottomTopId()); }
        }
    }
}
