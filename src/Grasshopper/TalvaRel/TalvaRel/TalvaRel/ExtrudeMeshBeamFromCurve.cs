/*
 * Builds a mesh beam from one curve, a direction vector (default world Z) and a distance (default
 * 0). It passes them to MeshUtils.ExtrudedMeshBeam, which returns a status string and the mesh
 * through an out parameter. The mesh is output only when that string equals the WR_Resource1.Error
 * resource. Any other string is raised as an error message on the component. Placing the component
 * on the canvas runs the same document check and blank-level message as the other components.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
    public class ExtrudeMeshBeamFromCurve : GH_Component, ICategoryIndexed
    {
        #region Setup

        public ushort CategoryIndex
        {
            get { return 0; }
        }

        /// <summary>
        /// Initializes a new instance of the ExtrudeMeshBeamFromCurve class.
        /// </summary>
        public ExtrudeMeshBeamFromCurve()
          : base(WR_Resource1.ExtrdueBeam_Title, WR_Resource1.ExtrdueBeam_Title, WR_Resource1.ExtrdueBeam_Description, WR_Resource1.WRCategory0, WR_Resource1.SubCategory0)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            DocumentChecker.DocChecking();
            // DocChecking runs first so that documentBool reflects the current document.
            if (DocumentState.documentBool)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, WR_Resource1.SampleWarningMessage);
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(WR_Resource1.ExtrdueBeam_InputParam0, WR_Resource1.ExtrdueBeam_InputParam0, WR_Resource1.ExtrdueBeam_InputParam0, GH_ParamAccess.item);
            pManager.AddVectorParameter(WR_Resource1.ExtrdueBeam_InputParam1, WR_Resource1.ExtrdueBeam_InputParam1, WR_Resource1.ExtrdueBeam_InputParam1, GH_ParamAccess.item, Vector3d.ZAxis);
            pManager.AddNumberParameter(WR_Resource1.ExtrdueBeam_InputParam2, WR_Resource1.ExtrdueBeam_InputParam2, WR_Resource1.ExtrdueBeam_InputParam2, GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(WR_Resource1.ExtrdueBeam_Title, WR_Resource1.ExtrdueBeam_Title, WR_Resource1.ExtrdueBeam_Title, GH_ParamAccess.item);
        }
        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            // Each GetData that fails ends the solve early, leaving the output empty. The vector
            // and distance have defaults, so in practice only the curve can be missing.
            if (!DA.GetData(0, ref curve)) return;

            Vector3d vector = Vector3d.Unset;
            if (!DA.GetData(1, ref vector)) return;

            double distance = 0;
            if (!DA.GetData(2, ref distance)) return;

            // The status string decides whether mesh is used at all. When the string does not
            // match, mesh is ignored.
            string issue = MeshUtils.ExtrudedMeshBeam(curve, vector, distance, out Mesh mesh);

            if (issue == WR_Resource1.Error) DA.SetData(0, mesh);
            else this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, issue);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return WR_Resource1.ExtrdueBeamComponentIcon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(WR_Resource1.ExtrdueBeam_Guid); }
        }
    }
}
