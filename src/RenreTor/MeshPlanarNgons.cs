/*
 * Adds ngons to a mesh by passing it to a modify helper along with the distance threshold and the
 * angle threshold, converted from degrees to radians, and outputs the resulting mesh.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using System;

namespace TalvaRel
{
    public class MeshPlanarNgons : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 4;

        public MeshPlanarNgons() : base("Mesh Planar Ngons", "Ngon Mesh",
            "Mesh Planar Ngons", 
            "Surface", "Mesh") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", "Mesh", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Threshold", "Distance", "Distance Threshold", GH_ParamAccess.item, 0.1);
            pManager.AddNumberParameter("Angle Threshold", "Angle", "Angle threshold in Degrees.", GH_ParamAccess.item, 0.01);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", "Mesh", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Mesh mesh = null;

            // These defaults match the registered defaults, so they stand if reading an input
            // fails.
            double distanceT = 0.1;
            double angleT = 0.01;

            DA.GetData(0, ref mesh);
            DA.GetData(1, ref distanceT);
            DA.GetData(2, ref angleT);

            // With a null mesh the component gives no output.
            if (mesh != null)
            {
                // For example, 0.01 degrees becomes about 0.000175 radians. Because the mesh is
                // passed by ref, whatever the helper leaves in the variable is what gets output.
                calreRa.Modify.AddNgons(ref mesh, Rhino.RhinoMath.ToRadians(angleT), distanceT);
                DA.SetData(0, mesh);
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Planarize;

        public override Guid ComponentGuid => new Guid(Properties.Resources.MESH_PLANAR_NGONS_GUID);
    }
}
