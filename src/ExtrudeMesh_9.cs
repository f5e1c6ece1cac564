using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Meshes
{ 
    /// <summary>
    /// Extrude Mesh
    /// </summary>
    public class ExtrudeMesh_9 : GH_Component, ID.ICategoryIndex
    {
        public ushort CategoryIndex => 9;

        /// <summary>
        /// Initializes a new instance of the ExtrudeMesh class.
        /// </summary>
        public ExtrudeMesh_9()
          : base(T.ComponentName(), T.ComponentName(), T.Description(), ID.SubCategory00(), ID.Verb00())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(T.InputMesh(), T.InputMesh(), T.Description_shared(), GH_ParamAccess.item);
            // When no vector is supplied the extrusion goes one unit along world Z.
            pManager.AddVectorParameter(T.Vector(), T.Vector(), T.Vector(), GH_ParamAccess.item, Vector3d.ZAxis);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(T.InputMesh(), T.InputMesh(), T.Description_shared(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            DA.GetData(0, ref mesh);
            var vector = Vector3d.ZAxis;
            DA.GetData(1, ref vector);

            // Only a valid open mesh is extruded. A null, invalid or already closed mesh leaves
            // the output empty.
            if (mesh != null && mesh.IsValid && !mesh.IsClosed)
            {
                // The offset distance is the vector's length and its direction is the vector.
                // Solidify joins the offset to the original, giving a closed mesh.
                Mesh outMesh = mesh.Offset(vector.Length, true, vector);
                // A result of -1 means the solid's normals point inward. Flipping vertex normals,
                // face normals and face orientation turns it outward.
                if(outMesh != null && outMesh.SolidOrientation() == -1)
                {
                    outMesh.Flip(true, true, true);
                }
                DA.SetData(0, outMesh);
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
            => Utilities.ExtrudeMesh_9;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(T.ID_9());
    }
}
