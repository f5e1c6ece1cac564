/*
 * Converts a rectangle curve into a mesh. The curve is first passed to
 * SubdivideUtils.GetOrderedRectangle. A null result ends the solve with no output and no message.
 * Otherwise, the polyline goes to MeshUtils.ConvertPolylinesToMesh, and the mesh it returns is set
 * on the only output.
 */
using RenreTor.Properties;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;

namespace RenreTor
{
    public class RecToMesh : GH_Component, AbbrevationUtils.I_DevAbbreviator
    {
        /// <summary>
        /// Fixed index, distinct from the other components in this document.
        /// </summary>
        public ushort CategoryIndex => 14;

        public RecToMesh() : base(Defs.RecToMesh.Name, Defs.RecToMesh.Nickname, Defs.RecToMesh.Description, Defs.Tabs.RenreTor, Defs.SubCategories.CurvePoint) { }

        /// <summary>
        /// Registers an abbreviation on placement and, if the beta setting is on, adds a
        /// blank-level label.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            AbbrevationUtils.devAbbreviator.AddAbbreviation();

            if (Properties.Settings.Default.EnableBetaComponents2)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Defs.SubCategories.LabelBetaComponents);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.RecToMesh.input_CRV, Defs.SubCategories.CurvePoint, Defs.RecToMesh.input_CRV, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(Defs.SubCategories.Mesh, Defs.SubCategories.Mesh, Defs.SubCategories.Mesh, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get Data
            Curve input_CRV = null;
            DA.GetData(Defs.RecToMesh.input_CRV, ref input_CRV);
            Polyline polyLine = SubdivideUtils.GetOrderedRectangle(input_CRV);
            // Unlike the split components, a rejected curve gives no warning here.
            if (polyLine == null)
            {
                return;
            }
            Mesh mesh = MeshUtils.ConvertPolylinesToMesh(polyLine);
            DA.SetData(0, mesh);
        }
        protected override System.Drawing.Bitmap Icon => Resources.RecToMesh;
        public override Guid ComponentGuid => new Guid(Defs.RecToMesh.Guid);
    }
}
