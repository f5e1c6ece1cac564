/*
 * Prepares a minimal-surface data package from a mesh and two parallel curve lists, and previews
 * its moved vertices. SolveInstance reads the inputs and falls back to the input curves when no
 * anchor curves are given. A bias ratio of zero or less is replaced by a value derived from the
 * mesh. The mesh vertices, curves and ratio then go to Tools_EvenMesh.SetMeshMovableAnchors, which
 * fills the package. DrawViewportWires reads the output package back and draws the vertices listed
 * in movedVerticesIndex.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Display;
using System;
using System.Collections.Generic;
using System.Linq;
using static TalvaRel.StringTable;

namespace TalvaRel.Minimal
{
    public class MovableAnchors : GH_Component, GH.Util.IGH_InitCode
    {
        public ushort CategoryIndex => 2;

        public MovableAnchors() : base(bMovableAnchors, bMovableAnchors, bMovableAnchorsDescription, bComponentCategories, bMinimal_SurfaceSolver)
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(bInMesh, bInMesh, bInMesh, GH_ParamAccess.item);
            pManager.AddCurveParameter(bInInputCurves, bInInputCurves, bInInputCurves, GH_ParamAccess.list);
            pManager.AddCurveParameter(bInAnchorCurves, bInAnchorCurves, bInAnchorCurves, GH_ParamAccess.list);
            // The anchor list is optional, so leaving it empty triggers the fallback to the input
            // curves in SolveInstance.
            pManager[2].Optional = true;
            // The default of 0 means the bias ratio is derived from the mesh.
            pManager.AddNumberParameter(bInBiasRatio, bInBiasRatio, bInBiasRatio, GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(bOutPackage, bOutPackage, bOutPackage, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh inMesh = null;
            // The message is reset on every solve so that a previously derived bias ratio is not
            // shown after a positive ratio is supplied.
            Message = bDefaultMessage;

            List<Curve> inputCurves = new List<Curve>();
            List<Curve> anchorCurves = new List<Curve>();
            double biasRatio = 0;

            //DA.GetData
            DA.GetData(0, ref inMesh);
            DA.GetDataList(1, inputCurves);
            DA.GetDataList(2, anchorCurves);
            DA.GetData(3, ref biasRatio);

            // The anchor list then refers to the same list as the input curves, so the count check
            // below always passes in this case.
            if (anchorCurves.Count == 0) anchorCurves = inputCurves;

            //Check inputs
            if (inMesh == null || inputCurves.Count != anchorCurves.Count) return;

            if (biasRatio <= 0)
            {
                // Any ratio of zero or less, including the default, is replaced by the tolerance
                // computed from the mesh, and the value used is shown on the component.
                biasRatio = MinSurfRelaxer.GetTolColide(inMesh);
                Message = string.Format(bBiasRatioMessage, biasRatio);
            }

            MinimalSurfaceData package = new MinimalSurfaceData(inMesh);
            Point3d[] vertices = inMesh.Vertices.ToPoint3dArray();

            Tools_EvenMesh.SetMeshMovableAnchors(ref package, vertices, inputCurves, anchorCurves, biasRatio);

            DA.SetData(0, package);
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            Grasshopper.Kernel.Data.IGH_StructureEnumerator enumerator = Params.Output[0].VolatileData.AllData(true);
            foreach (IGH_Goo item in enumerator)
            {
                MinimalSurfaceData data;
                item.CastTo(out data);
                // Maps each stored vertex index back to its point on the package's own mesh.
                var pts = data.movedVerticesIndex.Select(x => data.mesh.Vertices.Point3dAt(x));
                args.Display.DrawPoints(pts, PointStyle.ControlPoint, 2, System.Drawing.Color.Yellow);
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.movableanchors24;

        public override Guid ComponentGuid => new Guid(bMovableAnchorsGuid);
    }
}
