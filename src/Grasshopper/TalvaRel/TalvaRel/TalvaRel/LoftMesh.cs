/*
 * Lofts a list of curves into a single mesh. The curves are read as polylines through
 * Utils.GetPolylines and passed with the closed flag (default false) to MeshUtils.ExtrudeMesh. At
 * least two polylines are needed. Placing the component on the canvas runs the same document check
 * and blank-level message as the other components.
 */
using System;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
    public class LoftMesh : GH_Component, ICategoryIndexed
    {
        #region Setup

        public ushort CategoryIndex
        {
            get { return 2; }
        }

        /// <summary>
        /// Initializes a new instance of the LoftMesh class.
        /// </summary>
        public LoftMesh()
          : base(WR_Resource1.Loft_Title, WR_Resource1.Loft_Title, WR_Resource1.Loft_Title, WR_Resource1.WRCategory0, WR_Resource1.SubCategory2)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            DocumentChecker.DocChecking();
            // The flag is checked only after DocChecking has run, so it reflects the current
            // document.
            if (DocumentState.documentBool)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, WR_Resource1.SampleWarningMessage);
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(WR_Resource1.Loft_InputParam, WR_Resource1.Loft_InputParam, WR_Resource1.Loft_InputParam, GH_ParamAccess.list);
            pManager.AddBooleanParameter(WR_Resource1.LoftClosedParam, WR_Resource1.LoftClosedParam, WR_Resource1.LoftClosedParam, GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(WR_Resource1.Loft_OutputParam, WR_Resource1.Loft_OutputParam, WR_Resource1.Loft_OutputParam, GH_ParamAccess.item);
        }
        #endregion


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool closed = false;
            var polyCrvs = Utils.GetPolylines(DA, 0); //check for valid inputs
            // With fewer than two polylines the solve ends before reading the closed flag, and the
            // output stays empty.
            if (polyCrvs.Count < 2) return;
            DA.GetData(1, ref closed);

            var loftMesh = MeshUtils.ExtrudeMesh(polyCrvs, closed);
            DA.SetData(0, loftMesh);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return WR_Resource1.LoftMeshComponentIcon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(WR_Resource1.Loft_Guid); }
        }
    }
}
