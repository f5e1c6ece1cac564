/*
 * Grasshopper component that offsets one mesh by a number (default 1.0) with a boolean option
 * (default true). It hands the work to 촤.춅.촤 and outputs the result.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

using a;using 촤;namespace RenreTor.Meshes
{
    public class OffsetMesh_7 : GH_Component, 촏
    {
        public ushort CategoryIndex => 7; public OffsetMesh_7() : base(ar.촠쵫(), ar.촞촜(), ar.촞촜(), ar.촤(), ar.촠쵷()) { }

        public override void AddedToDocument(GH_Document document)
        {
            // Same insertion step as the other components: run 촤.춄.쵫() and post a level-255
            // message when 촩.nv is set.
            촤.춄.쵫(); if (촩.nv) { AddRuntimeMessage((GH_RuntimeMessageLevel)255, ar.쵱춅()); }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(ar.촠쵷(), ar.촠쵷(), ar.촞춋(), GH_ParamAccess.item);
            pManager.AddNumberParameter(ar.촞쵚(), ar.촞쵝(), ar.촞쵚(), GH_ParamAccess.item, 1.0);
            pManager.AddBooleanParameter(ar.촞촯(), ar.촞촯(), ar.촞촯(), GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        { pManager.AddMeshParameter(ar.촠쵷(), ar.촠쵷(), ar.촠쵷(), GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null; var value = 1.0; var flag = true;
            DA.GetData(0, ref mesh); DA.GetData(1, ref value); DA.GetData(2, ref flag);

            // The call runs when a mesh is present or the value is exactly zero; the value is
            // narrowed to float, so 1.000000001 arrives as 1. Otherwise the null mesh is output as
            // is.
            if (value == 0.0 || null != mesh) DA.SetData(0, mesh = 촤.춅.촤(mesh, (float)value, flag));
            else DA.SetData(0, mesh);
        }

        protected override System.Drawing.Bitmap Icon => 촤.쵣.촺();
        public override Guid ComponentGuid => new Guid(ar.촫촤());
    }
}
