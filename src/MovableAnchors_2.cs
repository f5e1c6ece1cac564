/*
 * Builds a BHC.AnchorMesh from an input mesh and two matched curve lists. The mesh vertices, both
 * lists and a tolerance are handed to DoInversions.GetAnchors, which receives the anchor mesh by
 * reference. The result is output as a single generic item. The preview draws the anchor-indexed
 * vertices of each output item as yellow control points.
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
    /// <summary>
    /// Movable Anchors
    /// </summary>
    public class MovableAnchors_2 : GH_Component, ID.ICategoryIndex
    {
        public ushort CategoryIndex => 2;

        /// <summary>
        /// Initializes a new instance of the MovableAnchors class.
        /// </summary>
        public MovableAnchors_2()
          : base(T.ComponentName(), T.ComponentName(), T.Description(), ID.SubCategory10(), ID.Verb10())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(T.InputMesh(), T.InputMesh(), T.InputMesh(), GH_ParamAccess.item);
            pManager.AddCurveParameter(T.InputCrvA(), T.InputCrv_Desc(), T.InputCrvA(), GH_ParamAccess.list);
            pManager.AddCurveParameter(T.InputCrvB(), T.InputCrvB(), T.InputCrvB(), GH_ParamAccess.list);
            // Only the second curve list is optional; when it is empty it is replaced by the first
            // list.
            pManager[2].Optional = true;
            pManager.AddNumberParameter(T.Tolerance(), T.Tolerance_Desc(), T.Tolerance(), GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(T.Anchors(), T.Anchors(), T.Anchors(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh inputMesh = null;
            Message = T.NoMessage();

            var curveASet = new System.Collections.Generic.List<Curve>();
            var curveBSet = new System.Collections.Generic.List<Curve>();
            var tolerance = 0.0;

            // Get
            DA.GetData(0, ref inputMesh);
            DA.GetDataList(1, curveASet);
            DA.GetDataList(2, curveBSet);
            DA.GetData(3, ref tolerance);

            // Check
            if (curveBSet.Count == 0)
                curveBSet = curveASet;
            if (inputMesh == null)
                return;
            // Lists of different lengths stop the solve. When the second list was empty it now
            // shares the first list, so the counts match.
            if (curveASet.Count != curveBSet.Count)
                return;
            // Any non-positive value, including the default 0, is replaced by the mesh's average
            // edge length and reported in Message.
            if (tolerance <= 0)
            {
                tolerance = MeshEdgeLength.GetAverageEdgeLength(inputMesh);
                Message = string.Format(T.NoToleranceSet_1(), tolerance);
            }

            // Solve
            var anchorMesh = new BHC.AnchorMesh(inputMesh);
            var points = inputMesh.Vertices.ToPoint3dArray();
            // GetAnchors receives the anchor mesh by reference and may replace it before it is
            // output.
            DoInversions.GetAnchors(ref anchorMesh, points, curveASet, curveBSet, tolerance);
            DA.SetData(0, anchorMesh);
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            // Reads every item currently held by the anchor output, so the preview reflects the
            // last solve.
            var anchors = Params.Output[0].VolatileData.AllData(true);
            foreach(IGH_Goo goo in anchors)
            {
                goo.CastTo(out BHC.AnchorMesh anchorMesh);
                // Points are taken from Original at the anchor indices, so they show the input
                // vertex positions rather than any moved locations.
                IEnumerable<Point3d> points = anchorMesh.Indices.Select((i) => anchorMesh.Original.Vertices.Point3dAt(i));
                // Each point is drawn as a size-2 control-point marker in yellow.
                args.Display.DrawPoints(points, PointStyle.ControlPoint, 2, Color.Yellow);
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
            => Utilities.MovableAnchors_2;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(T.ID_2());
    }
}
