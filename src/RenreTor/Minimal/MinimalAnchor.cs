/*
 * Computes anchor vertices on a mesh and outputs them as one MinAnchData item, then draws the
 * chosen vertices as red points in the viewport. The mesh is required; guide curves are optional.
 * A search distance of zero or below is replaced by MeshUtil.Offset of the mesh. With curves,
 * Anch.Iter works from the mesh vertex positions; without them, Anch.Start builds the data from
 * the mesh alone and a warning is appended to the message.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreTor.Minimal
{
    public class MinimalAnchor_0 : GH_Component, AssemblyInfo.IComponentIndex
    {
        public ushort CategoryIndex { get { return 0; } }
        public MinimalAnchor_0() : base(components.MinimalAnchor, components.MinimalAnchorNick, components.MinimalAnchorDesc, components.Category, components.MinimalAnchorCat) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(choose.mesh, choose.mesh, choose.mesh, GH_ParamAccess.item);
            pManager.AddCurveParameter("GuidCurves", "Guide Curves", "Curves used to calculte search distnce for anchor points", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager.AddNumberParameter("SearchDistance", "Min Dist", "Minimum distance between anchor points", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("AnchorMesh", "AnchorMesh", "AnchorMesh", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            this.Message = components.GetOrthoCplaneSol;
            var closedCvs = new List<Curve>();
            double searchDistance = 0;

            // Read results are discarded: a missing mesh is caught by the null check, missing
            // curves leave the list empty, and a missing distance keeps 0.
            _ = DA.GetData<Mesh>(0, ref mesh);
            _ = DA.GetDataList<Curve>(1, closedCvs);
            _ = DA.GetData<double>(2, ref searchDistance);

            if(mesh == null)
                return;

            // Zero is the input's default, so leaving it unset means a distance derived from the
            // mesh, and the message reports the value used.
            if(searchDistance <= 0)
            {
                searchDistance = MeshUtil.Offset(mesh);
                this.Message = string.Format(components.MAmessage_SD_Warning, searchDistance);
            }

            MinAnchData anchors;
            var inputPts = mesh.Vertices.ToPoint3dArray();

            if(closedCvs.Count > 0)
            {
                anchors = new MinAnchData(mesh);
                // Anch.Iter fills the data object through ref, using every mesh vertex position,
                // the curves and the distance.
                Anch.Iter(ref anchors, inputPts, closedCvs, searchDistance);
            }
            else
            {
                // The search distance, even when derived above, is not passed on in this branch.
                anchors = Anch.Start(mesh);
                this.Message += components.MAmessage_ES_Warning;
            }

            DA.SetData(0, anchors);
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            // Each output item is cast to MinAnchData, and its idx entries are used as mesh vertex
            // indices; the points are drawn as red control points of size 2.
            foreach(IGH_Goo goo in Params.Output[0].VolatileData.AllData(true))
            {
                goo.CastTo(out MinAnchData min);
                IEnumerable<Point3d> pointsFinal = min.idx.Select(i => min.mesh.Vertices.Point3dAt(i));
                args.Display.DrawPoints(pointsFinal, PointStyle.ControlPoint, 2, Color.Red);
            }
        }
        protected override System.Drawing.Bitmap Icon => AtollGH.Properties.Resources.MinAnch;
        public override Guid ComponentGuid => new Guid("35f48497-a42e-411d-b30a-93e9dcb34c33");
    }
}
