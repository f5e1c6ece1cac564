/*
 * Produces MinimalSurfaceData that marks which mesh vertices stay fixed when the mesh is later
 * relaxed. If anchor curves are given, the vertices near them become anchors. Otherwise boundary
 * anchor data is taken from the mesh. The component message reports the search distance and
 * whether the boundary fallback was used. The preview draws the anchored vertices of every output
 * item as red points.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static RenreTor.Minimal.Tools_EvenMesh;

namespace RenreTor.Minimal
{
    /// <summary>
    /// 锚点
    /// </summary>
    public class MinimalAnchor : GH_Component, IBOComponent
    {
        //interface
        public ushort CategoryIndex => 0;

        public MinimalAnchor()
          : base("MinimalAnchor", "Anchor", "锚点", CategoryName.Name(), SubCategoryName.TOOL())
        { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh要求", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curves", "Curves", "锚点曲线\n No input，by default.。", GH_ParamAccess.list); pManager[1].Optional = true;
            // 0 is a sentinel, not a real distance: any value ≤ 0 is replaced in SolveInstance.
            pManager.AddNumberParameter("CloseSearchDistance", "CloseSearchDistance", "靠近锚点曲线的最大距离.\n 默认网格最小边的4倍", GH_ParamAccess.item, 0d);
        }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("MinimalSurfaceData", "MinimalSurfaceData", "MinimalSurfaceData", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            Message = AnchorDefault;
            List<Curve> anchorCurves = new List<Curve>();
            double CloseSearchDistance = 0;

            DA.GetData(0, ref mesh);
            DA.GetDataList(1, anchorCurves);
            DA.GetData(2, ref CloseSearchDistance);
            // No mesh means no output is set, and the message keeps the default text.
            if (mesh == null) return;
            if (CloseSearchDistance <= 0)
            {
                // The fallback distance comes from MinShortEdge on this mesh, and the message is
                // rewritten to show the value used.
                CloseSearchDistance = mesh.MinShortEdge();
                Message = string.Format(MinSearch, CloseSearchDistance);
            }
            MinimalSurfaceData data;
            // Vertex positions are read once into an array and passed with the curves so the
            // anchor search works on plain points.
            Point3d[] vts = mesh.Vertices.ToPoint3dArray();
            if (anchorCurves.Count > 0)
            {
                data = new MinimalSurfaceData(mesh);
                // Data is passed by ref because SetMeshAnchorFromCurve fills in or replaces the
                // data built from the mesh.
                Tools_EvenMesh.SetMeshAnchorFromCurve(ref data, vts, anchorCurves, CloseSearchDistance);
            }
            else
            {
                // Without curves a different builder is used, and the message notes that no curves
                // were given.
                data = Tools_EvenMesh.GetBoundaryAnchorData(mesh);
                Message += NoCurveInput;
            }
            DA.SetData(0, data);
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            // Iterates all output items across branches, so anchors from every solved mesh are
            // shown together.
            foreach (IGH_Goo goo in Params.Output[0].VolatileData.AllData(true))
            {
                goo.CastTo<MinimalSurfaceData>(out MinimalSurfaceData data);
                // Anchor entries are vertex indices into the stored mesh, resolved to points only
                // at draw time.
                var pts = data.anchorVerticesIndex.Select(i => data.mesh.Vertices.Point3dAt(i));
                args.Display.DrawPoints(pts, PointStyle.ControlPoint, 2, Color.Red);
            }
        }
        protected override System.Drawing.Bitmap Icon => Resourcer.Anchor;
        public override Guid ComponentGuid => new System.Guid(GuidKeeper.MinimalAnchor);
    }
}
