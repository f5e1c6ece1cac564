/*
 * Relaxes a mesh toward a minimal surface. One or more MinimalSurfaceData inputs are merged, and
 * the moved vertices are placed at their target points. Then repeated Laplacian-style smoothing is
 * applied to every vertex that is neither anchored nor moved. Anchored and moved vertices are left
 * out of the smoothing, so they act as fixed boundary conditions. Work is done on a copy of the
 * stored mesh.
 */
using RenreTor.Minimal;
using Grasshopper.Kernel;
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
    /// 最小曲面引擎
    /// </summary>
    public class MinimalSurfaceEngine : GH_Component, IBOComponent
    {
        //interface
        public ushort CategoryIndex => 1;

        public MinimalSurfaceEngine()
        : base("MinimalSurfaceEngine", "Engine", "最小曲面引擎", CategoryName.Name(), SubCategoryName.TOOL())
        { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddScriptVariableParameter("MinimalSurfaceData", "MinimalSurfaceData", "MinimalSurfaceData", GH_ParamAccess.list); 
            pManager.AddIntegerParameter("Itorate", "I", "Itorate", GH_ParamAccess.item, 30);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<MinimalSurfaceData> datas = new List<MinimalSurfaceData>();
            int itorate = 30;
            DA.GetDataList(0, datas);
            DA.GetData(1, ref itorate);
            if (datas.Count == 0) return;
            MinimalSurfaceData data;
            if (datas.Count > 1)
            {
                // Several inputs are merged into one data object. A null result from the merge or
                // a null single input ends with an error.
                data = MinimalSurfaceData.Union(datas);
            }
            else data = datas[0];
            if (data == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EmptyError);
                return;
            }
            // DuplicateMesh gives a separate copy, so the mesh inside the input data is left
            // unchanged by the smoothing.
            Mesh mesh = data.mesh.DuplicateMesh();
            SetVertices(ref mesh, data.moveToPoints, data.movedVerticesIndex);
            // Moved vertices are placed before smoothing and excluded from it, so they keep their
            // target positions through every pass.
            var unmovedVertices = GetUnderAnchorVertices(mesh, data.anchorVerticesIndex, data.movedVerticesIndex);
            // Each Itorate call does 5 smoothing passes, so the default of 30 gives 150 passes in
            // total.
            for (int i = 0; i < itorate; i++)
            {
                Itorate(ref mesh, unmovedVertices);
            }
            DA.SetData(0, mesh);
        }

        private void SetVertices(ref Mesh mesh, List<Point3d> moveToPoints, List<int> vertexIndexes)
        {
            // The two lists are paired by position: the i-th point goes to the i-th index, so
            // vertexIndexes must be at least as long as moveToPoints.
            for (int i = 0; i < moveToPoints.Count; i++)
            {
                mesh.Vertices.SetVertex(vertexIndexes[i], moveToPoints[i]);
            }
        }
        /// <summary>
        /// Remaps each moved entry to the mesh vertex nearest its move point and snaps that vertex
        /// onto its curve. Returns how many entries changed vertex.
        /// </summary>
        private int HandleMovedVertice(ref Mesh umeshs,
            ref List<int> virtuaMovedIndexes,
            ref List<Point3d> movePoints,
            List<int> anchorIndexes,
            List<Curve> curves,
            bool[] exceptIndex)
        {
            int rechange = 0;
            HashSet<int> Counted = new HashSet<int>();
            for (int i = 0; i < virtuaMovedIndexes.Count; i++)
            {
                int mvtId = virtuaMovedIndexes[i];
                Point3d movePoint = movePoints[i];
                // Entries flagged in exceptIndex keep their vertex and are simply set to their
                // point, with no search or projection.
                if (exceptIndex[i])
                {
                    umeshs.Vertices.SetVertex(mvtId, movePoint);
                }
                else
                {
                    int index = Tools_EvenMesh.CloseMeshVertex(umeshs, movePoint);
                    // A vertex already claimed this call is not taken twice. The entry's own
                    // vertex is set to its point instead.
                    if (Counted.Contains(index))
                    {
                        umeshs.Vertices.SetVertex(mvtId, movePoint);
                        continue;
                    }
                    if (index != mvtId) rechange++;
                    virtuaMovedIndexes[i] = index;
                    Point3d pt = umeshs.Vertices.Point3dAt(index);
                    // The curve is chosen through anchorIndexes[i], so that list must run parallel
                    // to the moved lists. The vertex is projected to its closest point on that
                    // curve, and the projected point replaces the stored move point.
                    Curve c = curves[anchorIndexes[i]];
                    c.ClosestPoint(pt, out var t);
                    Point3d onCurve = c.PointAt(t);
                    movePoints[i] = onCurve;
                    umeshs.Vertices.SetVertex(index, onCurve);
                    Counted.Add(index);
                }
            }
            return rechange;
        }
        private List<int> GetUnderAnchorVertices(Mesh mesh, List<int> anchorVertices, List<int> movedVertices)
        {
            // Starts with every vertex selected and clears the anchored and moved ones. What
            // remains are the free vertices that smoothing may move.
            bool[] bools = mesh.Vertices.Select(_ => true).ToArray();
            foreach (int i in anchorVertices) bools[i] = false;
            foreach (int i in movedVertices) bools[i] = false;
            var underAnchor = new List<int>();
            for (int i = 0; i < bools.Length; i++)
            {
                if (bools[i]) underAnchor.Add(i);
            }
            return underAnchor;
        }
        private List<int> GetAnchors(Mesh mesh, List<int> anchorVertices, List<int> movedVertices, out bool[] bools)
        {
            // The out mask marks anchored and moved vertices as true. The returned list holds the
            // unmarked, free vertices.
            bools = mesh.Vertices.Select(_ => false).ToArray();
            foreach (int i in anchorVertices) bools[i] = true;
            foreach (int i in movedVertices) bools[i] = true;
            var anchors = new List<int>();
            for (int i = 0; i < bools.Length; i++)
            {
                if (!bools[i]) anchors.Add(i);
            }
            return anchors;
        }
        private List<int> GetNothings(Mesh mesh, List<int> anchorVertices, List<int> movedVertices, List<int> fixedVertices)
        {
            // Same as GetUnderAnchorVertices, with fixedVertices also excluded.
            bool[] bools = mesh.Vertices.Select(_ => true).ToArray();
            foreach (int i in anchorVertices) bools[i] = false;
            foreach (int i in movedVertices) bools[i] = false;
            foreach (int i in fixedVertices) bools[i] = false;
            var underAnchor = new List<int>();
            for (int i = 0; i < bools.Length; i++)
            {
                if (bools[i]) underAnchor.Add(i);
            }
            return underAnchor;
        }

        private void Itorate(ref Mesh mesh, List<int> targets)
        {
            for (int i = 0; i < 5; i++)
                mesh.Smooth(targets, 1, true, true, true, false, SmoothingCoordinateSystem.World, Plane.Unset);
        }
        protected override System.Drawing.Bitmap Icon => Resourcer.OphiuchusIcon;
        public override Guid ComponentGuid => new Guid(GuidKeeper.MinimalSurfaceEngine);
    }
}
