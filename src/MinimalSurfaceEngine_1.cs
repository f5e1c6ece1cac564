/*
 * Takes one or more BHC.AnchorMesh values and joins them when there are several. It then copies
 * the original mesh, moves the anchored vertices to their anchor points, and repeatedly smooths
 * every vertex that is neither an anchor nor listed in Holes. Anchor and hole vertices are left
 * out of the list handed to Smooth, so they keep their positions while the rest settle. The index
 * helpers share one pattern: a per-vertex flag array is set from index lists and then collected
 * back into a list of indices.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreTor.Minimal
{
    /// <summary>
    /// Minimal Surface Engine
    /// </summary>
    public class MinimalSurfaceEngine_1 : GH_Component, ID.ICategoryIndex
    {
        public ushort CategoryIndex => 1;

        /// <summary>
        /// Initializes a new instance of the MinimalSurfaceEngine class.
        /// </summary>
        public MinimalSurfaceEngine_1()
          : base(T.ComponentName(), T.ComponentNickname(), T.Description(), ID.SubCategory10(), ID.Verb10())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Anchor objects arrive through a script variable parameter and are cast to
            // BHC.AnchorMesh by GetDataList.
            pManager.AddScriptVariableParameter(T.Anchors(), T.Anchors(), T.Anchors(), GH_ParamAccess.list);
            // The default is 30 iterations. Each iteration runs five smoothing passes, so the
            // default gives 150 passes.
            pManager.AddIntegerParameter(T.Iterations(), T.Iterations_Desc(), T.Iterations(), GH_ParamAccess.item, 30);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(T.Output(), T.OutputNickname(), T.Output(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var anchors = new List<BHC.AnchorMesh>();
            var iterations = 30;

            // Get
            DA.GetDataList(0, anchors);
            DA.GetData(1, ref iterations);

            // Check
            if (anchors.Count == 0) return;
            BHC.AnchorMesh anchorMesh;
            // Several anchor meshes are merged into one. A failed join, or a null single entry, is
            // caught by the null check below.
            if (anchors.Count > 1)
                anchorMesh = BHC.AnchorMesh.Join(anchors);
            else
                anchorMesh = anchors[0];
            if (anchorMesh == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, T.AnchorJoinFailed());
                return;
            }

            // Solve
            var mesh = anchorMesh.Original.DuplicateMesh();
            // Only the duplicate is edited, so the anchor mesh's Original keeps its vertex
            // positions.
            MoveAnchors(ref mesh, anchorMesh.Anchors, anchorMesh.Indices);
            // Holes is passed as the first index list. This means both hole and anchor vertices
            // are excluded from the list that Relax smooths.
            var outer = OuterMeshVertices(mesh, anchorMesh.Holes, anchorMesh.Indices);
            for (var i = 0; i < iterations; i++)
                Relax(ref mesh, outer);

            //Out
            DA.SetData(0, mesh);
        }

        /// <summary>
        /// Pairs anchors and indices by position: anchor i moves vertex indices[i]. The indices
        /// list therefore needs at least as many entries as anchors.
        /// </summary>
        private void MoveAnchors(ref Mesh mesh, List<Point3d> anchors, List<int> indices)
        {
            for (var i = 0; i < anchors.Count; i++)
            {
                var point = anchors[i];
                mesh.Vertices.SetVertex(indices[i], point);
            }
        }

        /// <summary>
        /// For each anchor that is not immune, takes the index GetClosestPoint returns, projects
        /// that vertex onto the curve chosen by anchorLines[i], and writes the projected point into
        /// both anchors and the mesh. Immune anchors, and anchors whose returned index was already
        /// claimed, are only written at their current index. The return value counts anchors whose
        /// index changed. For example, an anchor at index 5 whose returned index is 7 adds one to
        /// the count and leaves indices[i] as 7.
        /// </summary>
        private int FusedAnchors(ref Mesh mesh, ref List<int> indices, ref List<Point3d> anchors, List<int> anchorLines, List<Curve> curves, bool[] imuneAnchors)
        {
            var fused = 0;
            var checkDupedAnchors = new HashSet<int>();
            for (var i = 0; i < indices.Count; i++)
            {
                var index = indices[i];
                var anchor = anchors[i];
                if (imuneAnchors[i])
                {
                    mesh.Vertices.SetVertex(index, anchor);
                    continue;
                }
                var closest = mesh.GetClosestPoint(anchor);
                // Only the first anchor to claim a vertex moves it here. Later anchors keep their
                // own index, so through this path two anchors never drive the same vertex.
                if(checkDupedAnchors.Contains(closest))
                {
                    mesh.Vertices.SetVertex(index, anchor);
                    continue;
                }
                if (closest != index) fused++;
                indices[i] = closest;
                var closestPoint = mesh.Vertices.Point3dAt(closest);

                var curve = curves[anchorLines[i]];
                curve.ClosestPoint(closestPoint, out double parameter);

                var pointToArrive = curve.PointAt(parameter);

                anchors[i] = pointToArrive;
                mesh.Vertices.SetVertex(closest, pointToArrive);
                checkDupedAnchors.Add(closest);
            }
            return fused;
        }

        /// <summary>
        /// Returns the vertices that appear in neither index list. Duplicate indices are harmless,
        /// but an index at or past the vertex count throws.
        /// </summary>
        private List<int> OuterMeshVertices(Mesh mesh, List<int> curveIndices, List<int> anchorIndices)
        {
            var startingArray = mesh.Vertices.Select(x => true).ToArray();
            foreach (var ci in curveIndices)
                startingArray[ci] = false;
            foreach (var ai in anchorIndices)
                startingArray[ai] = false;

            var final = new List<int>();
            for (var i = 0; i < startingArray.Length; i++)
                if (startingArray[i])
                    final.Add(i);
            return final;
        }

        /// <summary>
        /// Gives the same list as the overload above and also returns the flag array, where true
        /// marks a hole or anchor vertex.
        /// </summary>
        private List<int> OuterMeshVertices(Mesh mesh, List<int> curveIndices, List<int> anchorIndices, out bool[] startingArray)
        {
            var iterationArr = mesh.Vertices.Select(x => false).ToArray();
            foreach (var ci in curveIndices)
                iterationArr[ci] = true;
            foreach (var ai in anchorIndices)
                iterationArr[ai] = true;

            var final = new List<int>();
            for (var i = 0; i < iterationArr.Length; i++)
                if(!iterationArr[i])
                    final.Add(i);

            startingArray = iterationArr;
            return final;
        }

        /// <summary>
        /// Works like OuterMeshVertices but also drops interiorVertices, leaving only the vertices
        /// that appear in none of the three lists.
        /// </summary>
        private List<int> AllVertices(Mesh mesh, List<int> curveIndices, List<int> anchorIndices, List<int> interiorVertices)
        {
            var iterationArr = mesh.Vertices.Select(x => true).ToArray();
            foreach (var ci in curveIndices)
                iterationArr[ci] = false;
            foreach (var ai in anchorIndices)
                iterationArr[ai] = false;
            foreach (var iv in interiorVertices)
                iterationArr[iv] = false;

            var final = new List<int>();
            for (var i = 0; i < iterationArr.Length; i++)
                if (iterationArr[i])
                    final.Add(i);
            return final;
        }

        /// <summary>
        /// The indices in fixedPoints are the ones Smooth moves. Each call runs five passes with
        /// factor 1 on all three axes, in world coordinates, without fixing boundaries.
        /// </summary>
        private void Relax(ref Mesh mesh, List<int> fixedPoints)
        {
            for (var i = 0; i < 5; i++)
                mesh.Smooth(fixedPoints, 1, true, true, true, false, SmoothingCoordinateSystem.World, Plane.Unset);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
            => Utilities.MinimalSurfaceEngine_1;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(T.ID_1());
    }
}
