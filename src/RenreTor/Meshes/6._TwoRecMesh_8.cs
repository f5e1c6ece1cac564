/*
 * Grasshopper component that meshes the strip between two curves. Both curves go through
 * CastCurveToPolyline. When both polylines exist and have the same point count,
 * MeshOperations.CleanStripBetween builds the output mesh.
 */
using RenreTor.Midi;
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

using a;using RenreTor.Shared;namespace RenreTor.Meshes
{
    public class TwoRecMesh_8 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 8; public TwoRecMesh_8() : base(ar.촫촠(), ar.촫춌(), ar.촫쵱(), ar.촤(), ar.촠쵷()) { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ar.촫쵻(), ar.촫쵫(), ar.촫쵕(), GH_ParamAccess.item);
            pManager.AddCurveParameter(ar.촫쵪(), ar.촫촞(), ar.촫촫(), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        { pManager.AddMeshParameter(ar.촠쵷(), ar.촠쵷(), ar.촠쵷(), GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve r = null; Curve r2 = null;
            // If either curve is missing, the solve ends silently; only a failed conversion or a
            // count mismatch raises the error below.
            if (DA.GetData(0, ref r) && DA.GetData(1, ref r2))
            {
                var pl = TalvaRel.brasaRo.Cast.CastCurveToPolyline(r); var pl2 = TalvaRel.brasaRo.Cast.CastCurveToPolyline(r2);
                // Equal counts are required, so a 5-point and a 6-point polyline are rejected.
                if (null != pl && null != pl2 && pl.Count == pl2.Count)
                {
                    DA.SetData(0, RenreTor.Shared.MeshOperations.CleanStripBetween(pl, pl2));
                    return;
                }

                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ar.촫쵓());
            }
        }

        protected override System.Drawing.Bitmap Icon => RenreTor.Shared.ComponentIcons.TwoRecMesh();
        public override Guid ComponentGuid => new Guid(ar.촫쵉());
    }
}
