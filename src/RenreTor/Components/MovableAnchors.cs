/*
 * Builds MinimalSurfaceData whose moved vertices are driven toward target curves, for use by the
 * smoothing engine. Each target curve pairs with an anchor curve by position. When no anchor
 * curves are given, the target curves themselves are used. The search distance defaults the same
 * way as in the fixed-anchor component. The preview shows the moved vertices as yellow points.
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
using RenreTor.Midi;
using TalvaRel;
using static TalvaRel.Tools_EvenMesh;

namespace RenreTor.Minimal
{
    /// <summary>
    /// 可动态的锚点
    /// </summary>
    public class MovableAnchors : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 2;

        public MovableAnchors()
          : base("MovableAnchors", "MovableAnchors", "可动态的锚点", CategoryName.Name(), SubCategoryName.TOOL())
        { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh要求", GH_ParamAccess.item);
            // Required list, and its count sets how many anchor curves must be supplied.
            pManager.AddCurveParameter("TargetCurves", "TargetCurves", "目标曲线", GH_ParamAccess.list);
            pManager.AddCurveParameter("Curves", "Curves", "锚点曲线\n No input，by default.。", GH_ParamAccess.list); pManager[2].Optional = true;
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
            List<Curve> targetCurves = new List<Curve>();
            List<Curve> anchorCurves = new List<Curve>();
            double CloseSearchDistance = 0;

            DA.GetData(0, ref mesh);
            DA.GetDataList(1, targetCurves);
            DA.GetDataList(2, anchorCurves);
            DA.GetData(3, ref CloseSearchDistance);
            // Reusing the target list makes the counts match, so the check below passes whenever
            // anchors are omitted.
            if(anchorCurves.Count == 0)
            {
                anchorCurves = targetCurves;
            }
            // Mismatched curve counts end the solve with no output, because the curves are paired
            // by index.
            if (mesh == null || targetCurves.Count != anchorCurves.Count) return;
            if (CloseSearchDistance <= 0)
            {
                // Any non-positive input is replaced by MinShortEdge of the mesh, and the value
                // used is shown in the message.
                CloseSearchDistance = mesh.MinShortEdge();
                Message = string.Format(MinSearch, CloseSearchDistance);
            }
            MinimalSurfaceData data = new MinimalSurfaceData(mesh);
            Point3d[] vts = mesh.Vertices.ToPoint3dArray();
            // Starts from data built on the input mesh and passes the vertex positions and both
            // curve lists in. SetMeshMovableAnchors fills in the moved-vertex data by ref.
            Tools_EvenMesh.SetMeshMovableAnchors(ref data, vts, targetCurves, anchorCurves, CloseSearchDistance);
            DA.SetData(0, data);
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            foreach (IGH_Goo goo in Params.Output[0].VolatileData.AllData(true))
            {
                goo.CastTo<MinimalSurfaceData>(out MinimalSurfaceData data);
                // Only the moved vertices are drawn here, not the fixed anchors, so the preview
                // shows which vertices the target curves will pull.
                var pts = data.movedVerticesIndex.Select(i => data.mesh.Vertices.Point3dAt(i));
                args.Display.DrawPoints(pts, PointStyle.ControlPoint, 2, Color.Yellow);
            }
        }
        protected override System.Drawing.Bitmap Icon => Resourcer.Freedom;
        public override Guid ComponentGuid => new System.Guid(GuidKeeper.MovableAnchors);
    }
}
