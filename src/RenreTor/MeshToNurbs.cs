/*
 * Converts a mesh into breps. With Split on, the mesh is divided into disjoint pieces and each
 * piece goes to an ngon-based helper whose breps are all collected in piece order. With Split off,
 * the whole mesh goes to a different helper and yields a single list entry.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;

namespace TalvaRel
{
    public class MeshToNurbs : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 5;

        public MeshToNurbs() : base("Mesh to NURBS", "NURBS", "Mesh to NURBS", "Surface", "Mesh") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", "Mesh", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Split Disjoint Pieces", "Split", "Determines if the output should be 1 Brep per disjointed input piece.", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Brep", "Brep", "Brep", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Mesh mesh = null;

            bool splitBrep = true;
            DA.GetData(1, ref splitBrep);
            DA.GetData(0, ref mesh);
            // A missing mesh ends the solve with no output.
            if (mesh == null)
                return;

            var meshes = mesh.SplitDisjointPieces();
            var result = new List<Rhino.Geometry.Brep>();

            if (splitBrep)
            {
                // Each piece may add several breps, so the output count need not equal the piece
                // count.
                foreach (var m in meshes)
                    result.AddRange(torbeRa.Create.BrepFromNgonsMesh(m));
            }
            else
            {
                // The whole input mesh is used here, not the split pieces.
                result.Add(torbeRa.Create.BrepFromMesh(mesh));
            }

            DA.SetDataList(0, result);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.MeshToNurbs;

        public override Guid ComponentGuid => new Guid(Properties.Resources.MESH_TO_NURBS_GUID);
    }
}
