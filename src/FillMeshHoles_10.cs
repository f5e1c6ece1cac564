/*
 * Caps the open boundaries of a mesh. When the planar input (default true) is set, each naked-edge
 * loop gets its own flat patch; otherwise RhinoCommon's FillHoles is used. Closed meshes pass
 * through unchanged.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Meshes
{
    /// <summary>
    /// Fill Mesh Holes
    /// </summary>
    public class FillMeshHoles_10 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 10;

        /// <summary>
        /// Initializes a new instance of the FillMeshHoles class.
        /// </summary>
        public FillMeshHoles_10()
          : base(T.ComponentName(), T.ComponentName(), T.ComponentName(), ID.SubCategory00(), ID.Verb00())
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            LicenseCheck.LicenceCheck.Notify();
            if (LicenseCheck.License.invalid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, LicenseCheck.License.WM);
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(T.InputMesh(), T.InputMesh(), T.InputMesh_Desc(), GH_ParamAccess.item);
            pManager.AddBooleanParameter(T.Planar_Name(), T.Planar_Name(), T.Planar_Desc(), GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(T.InputMesh(), T.InputMesh(), T.OutputMesh_Desc(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            // Without a mesh the solve ends with no output.
            if (!DA.GetData(0, ref mesh))
                return;
            var planar = true;
            DA.GetData(1, ref planar);

            // A closed mesh has no naked edges, so it is returned as is without being copied.
            if (mesh.IsClosed)
            {
                DA.SetData(0, mesh);
                return;
            }

            // Working on a duplicate keeps the edits off the mesh instance supplied upstream.
            mesh = mesh.DuplicateMesh();
            if (planar)
            {
                // Each naked-edge loop becomes its own patch appended to the mesh. Append adds the
                // patch as separate vertices and faces, so patches are not welded to the existing
                // boundary.
                foreach (Polyline polyline in mesh.GetNakedEdges())
                {
                    var addMesh = Mesh.CreateFromClosedPolyline(polyline);
                    mesh.Append(addMesh);
                }
                // The patches come from boundary loops with their own winding, so orientation is
                // unified before vertex normals are recomputed.
                mesh.UnifyNormals();
                mesh.RebuildNormals();
            }
            else
                mesh.FillHoles();

            DA.SetData(0, mesh);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
            => Utilities.FillMeshHoles_10;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(T.ID_10());
    }
}
