/*
 * Grasshopper component that builds meshes from a list of curves and one radius. SolveInstance
 * drops unusable curves with a warning and sends each remaining curve with the radius to 촤.쵂.촤 for
 * a polyline. It then passes all collected polylines, with the same radius, to 촤.춅.촤 in a single
 * call to fill the mesh list output. A rejected curve never stops the other curves from being
 * processed.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

using a;using 촤;namespace RenreTor.Meshes
{
    public class MeshPipe_3 : GH_Component, 촏
    {
        public ushort CategoryIndex => 3; public MeshPipe_3() : base(ar.쵡(), ar.쵡(), ar.쵡(), ar.촤(), ar.촠쵷()) { }

        public override void AddedToDocument(GH_Document document)
        {
            // Runs 촤.춄.쵫() each time the component is placed, then posts a message at level 255 if
            // 촩.nv is set.
            촤.춄.쵫(); if (촩.nv) { AddRuntimeMessage((GH_RuntimeMessageLevel)255, ar.쵱춅()); }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ar.촞촣(), ar.촞촣(), ar.촞촿(), GH_ParamAccess.list);
            // Optional, so an unconnected curve input is not reported as missing.
            pManager[0].Optional = true;
            pManager.AddNumberParameter(ar.촞쵇(), ar.촞쵇(), ar.촞쵴(), GH_ParamAccess.item, 10.0);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        { pManager.AddMeshParameter(ar.쵡(), ar.촞쵑(), ar.촞촺(), GH_ParamAccess.list); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var curv = new List<Curve>();
            var radius = 0.0;

            if (!DA.GetDataList(0, curv)) return;
            if (!DA.GetData(1, ref radius)) return;

            var mbase = new List<Polyline>();
            foreach (var cur in curv)
            {
                if (cur == null || !cur.IsValid) continue;
                // Curves shorter than one hundredth of the radius are skipped with a warning: with
                // radius 10, a curve of length 0.05 is under 0.1 and dropped.
                if (cur.GetLength() < radius * 0.01)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ar.촞촮());
                    continue;
                }
                var pip = 촤.쵂.촤(cur, radius);
                if (null == pip || !pip.IsValid)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ar.촞촭());
                    continue;
                }
                mbase.Add(pip);
            }
            if (mbase.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ar.촞쵭());
                return;
            }
            // Only the first polyline's point count is checked; below two points the whole solve
            // stops, even if later polylines are longer.
            if (mbase[0].Count < 2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ar.촞춊());
                return;
            }
            DA.SetDataList(0, 촤.춅.촤(mbase, radius));

        }

        protected override System.Drawing.Bitmap Icon => 촤.쵣.촖();
        public override Guid ComponentGuid => new Guid(ar.촞촱());
    }
}
