/*
 * Grasshopper component that takes one mesh plus an angle (default 0.1) and a distance (default
 * 0.01), passes them to 촓.촤 and outputs the mesh that call leaves behind.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

using a;using 촤;namespace RenreTor.Meshes
{
    public class MeshPlanarNgons_4 : GH_Component, 촏
    {
        public ushort CategoryIndex => 4; public MeshPlanarNgons_4() : base(ar.촞쵸(), ar.촞쵏(), ar.촞쵸(), ar.촤(), ar.촠쵷()) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(ar.촠쵷(), ar.촠쵷(), ar.촠쵷(), GH_ParamAccess.item);
            pManager.AddNumberParameter(ar.촞쵁(), ar.촞쵎(), ar.촞쵁(), GH_ParamAccess.item, 0.1);
            pManager.AddNumberParameter(ar.촞촳(), ar.촞촑(), ar.촞쵷(), GH_ParamAccess.item, 0.01);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        { pManager.AddMeshParameter(ar.촠쵷(), ar.촠쵷(), ar.촠쵷(), GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            double angle = 0.1;
            // The GetData results are ignored, so an unread angle or distance keeps its default;
            // only a null mesh ends the solve without output.
            double distance = 0.01; DA.GetData(0, ref mesh); DA.GetData(1, ref angle); DA.GetData(2, ref distance); if (null == mesh) return;
            // The mesh goes by ref, so the output is whatever mesh 촓.촤 leaves in the variable.
            촓.촤(ref mesh, angle, distance); DA.SetData(0, mesh);
        }

        protected override System.Drawing.Bitmap Icon => 촤.쵣.촣();
        public override Guid ComponentGuid => new Guid(ar.촞촟());
    }
}
