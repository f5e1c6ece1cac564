/*
 * Grasshopper component that turns a mesh into breps. The mesh is split into disjoint pieces, and
 * each piece goes through 촷.촠 or 촷.촤 depending on a boolean input. All results are gathered into
 * one brep list.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

using a;using 촤;namespace RenreTor.Meshes
{
    public class MeshToNurbs_5 : GH_Component, 촏
    {
        public ushort CategoryIndex => 5; public MeshToNurbs_5() : base(ar.촞촶(), ar.촞촘(), ar.촞촶(), ar.촤(), ar.촠쵷()) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(ar.촠쵷(), ar.촠쵷(), ar.촠쵷(), GH_ParamAccess.item);
            pManager.AddBooleanParameter(ar.촞쵘(), ar.촞촾(), ar.촞춁(), GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        { pManager.AddBrepParameter(ar.촞쵺(), ar.촞쵺(), ar.촞쵺(), GH_ParamAccess.list); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            bool single = true;
            DA.GetData(1, ref single);
            // The boolean is read first, but a null mesh still sets no output at all rather than
            // an empty list.
            DA.GetData(0, ref mesh);

            if (null != mesh)
            {
                var list = new List<Brep>();
                var meshes = mesh.SplitDisjointPieces();

                // When the flag is true (the default), each piece can add any number of breps
                // through AddRange; when false, each piece adds exactly one entry.
                if (single) foreach (var m in meshes) list.AddRange(촷.촠(m));
                else foreach (var m in meshes) list.Add(촷.촤(m));

                DA.SetDataList(0, list);
            }
        }

        protected override System.Drawing.Bitmap Icon => 촤.쵣.춋();
        public override Guid ComponentGuid => new Guid(ar.촞쵼());
    }
}
