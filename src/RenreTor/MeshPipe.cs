/*
 * Turns a list of curves into pipe meshes. Each valid curve at least as long as the diameter is
 * converted to a polyline, with the diameter as the conversion argument. Any failed conversion
 * ends the whole solve. All polylines must then share one point count before they are passed,
 * together with the diameter, to a single pipe-building call that returns the mesh list.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace TalvaRel
{
    public class MeshPipe : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 3;

        public MeshPipe() : base("Mesh Pipe", "Mesh Pipe", "Mesh Pipe", "Surface", "Mesh") { }

        public override void AddedToDocument(GH_Document document)
        {
            PluginSetup.Initialize();
            if (PlatformInfo.IsNotWindows)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Properties.Resources.WINDOWS_ONLY_ERROR_MESSAGE);
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "Curves", "Optional Boundary Curve(s). You can also set a boundary in line length.", GH_ParamAccess.list);
            // Even though the input is optional, a failed GetDataList ends the solve with no
            // output.
            pManager[0].Optional = true;

            // When nothing is connected, 10.0 is used, both as the minimum curve length and as the
            // conversion argument below.
            pManager.AddNumberParameter("Pipe Diameter", "Diameter", "Max offset in radi from centrline (default = 1.0)", GH_ParamAccess.item, 10.0);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh Pipe", "Pipe", "The output mesh.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> curves = new List<Curve>();
            double diameter = 0;

            if (!DA.GetDataList(0, curves)) return;
            if (!DA.GetData(1, ref diameter)) return;

            var polys = new List<Polyline>();

            foreach (var c in curves)
            {
                // Null or invalid curves are dropped silently, without a warning.
                if (c == null || !c.IsValid) continue;
                // For example, with a diameter of 10, a curve of length 7 is skipped with a
                // warning while the remaining curves are still processed.
                if (c.GetLength() < diameter)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve(s) are smaller than the magnitude, skipping these!");
                    continue;
                }

                var polyline = brasaRo.Cast.CastCurveToPolyline(c, diameter);
                if (polyline == null || !polyline.IsValid)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The boundary curve could not be divided evenly, pipes will not be uniform!");
                    // Unlike a short curve, a failed conversion aborts the whole solve, so the
                    // other curves give no output either.
                    return;
                }
                polys.Add(polyline);
            }

            // Reached when the list held no usable curve, because each one was skipped above.
            if (polys.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Resulting polyline count is too small, using centerline only!");
                return;
            }

            // The first polyline's point count is the reference that every other polyline must
            // match.
            var test = polys[0].Count;
            if (test < 2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The magnitude for dividing the curves is too low (must result in at least 3 points)!");
                return;
            }

            foreach (var p in polys)
            {
                // For example, counts of 6, 6 and 7 abort the solve, because the pipe call takes
                // the polylines as one matched set.
                if (p.Count != test)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "One or more curves cannot be divided evenly into the same number of points, aborting!");
                    return;
                }
            }

            DA.SetDataList(0, calreRa.Create.Pipe(polys, diameter));
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.MeshPipe;

        public override Guid ComponentGuid => new Guid(Properties.Resources.MESH_PIPE_GUID);
    }
}
