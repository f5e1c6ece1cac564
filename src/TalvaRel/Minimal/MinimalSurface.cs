/*
 * Turns minimal-surface data into a smoothed mesh. SolveInstance merges several data items with
 * MinimalSurfaceData.Union, or uses the single item, and copies its mesh. It moves the listed
 * vertices to their target points. Mesh.Smooth then relaxes every vertex that is neither an anchor
 * nor a moved vertex, while those stay fixed. With five smoothing passes per iteration, the
 * default of 30 iterations gives 150 passes.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenreTor.Midi;
using TalvaRel.Minimal;
using static TalvaRel.norsaDex.Tools;

namespace TalvaRel.Minimal
{
    /// <summary>
    /// Reads data produced upstream and outputs only the resulting mesh; the mesh held by the input
    /// data is not edited, because all changes go to a copy.
    /// </summary>
    public class MinimalSurfaceEngine : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 1;
        /// <summary>
        /// Initializes a new instance of the MinimalSurfaceEngine class.
        /// </summary>
        public MinimalSurfaceEngine()
          : base("Even Mesh", "EvenMesh",
              "极小曲面计算引擎",
              "WR Tools", "Mesh")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // List access lets several data items be merged into one solve.
            pManager.AddScriptVariableParameter("Minimal_Surface_Data", "Minimal_Surface_Data", "Minimal_Surface_Data", GH_ParamAccess.list);
            // Number of outer iterations; 0 or less skips smoothing and outputs the mesh with only
            // the target moves applied.
            pManager.AddIntegerParameter("Minimal_LoopTime", "Minimal_LoopTime", "Minimal_LoopTime", GH_ParamAccess.item, 30);// 迭代次数
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Minimal_Surface", "Minimal_Surface", "Minimal_Surface", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<MinimalSurfaceData> mesh_inputs = new List<MinimalSurfaceData>();
            int interation = 30;

            DA.GetDataList(0, mesh_inputs);// 总连接数据组，包含边界条件
            DA.GetData(1, ref interation);// 迭代次数

            // With no data the solve ends with no output and no message.
            if (mesh_inputs.Count == 0)
                return;

            MinimalSurfaceData mesh_input;
            if (mesh_inputs.Count > 1)
            {
                mesh_input = MinimalSurfaceData.Union(mesh_inputs);
            }
            else
                mesh_input = mesh_inputs[0];

            // Catches a null from Union as well as a null single item, and reports an error
            // instead of reaching the mesh access below.
            if (mesh_input == null)
            {/* 避免计算极限情况 */
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "没有需要计算的曲面！");
                return;
            }
            // Working on a copy keeps the mesh inside the data item unchanged by the moves and the
            // smoothing.
            Mesh Innovative_Mesh = mesh_input.mesh.DuplicateMesh();

            // Target points are applied before the smoothing set is computed; moveToPoints[i] goes
            // to vertex movedVerticesIndex[i], so the index list must be at least as long as the
            // point list.
            Tools_MinimalPoints(ref Innovative_Mesh, mesh_input.moveToPoints, mesh_input.movedVerticesIndex);/* 锚定点处理 */

            // Example: a mesh of 10 vertices with anchors {0, 1} and moved {5} leaves {2, 3, 4, 6,
            // 7, 8, 9} free to smooth; the list is built once because the fixed set does not
            // change between iterations.
            List<int> smoothVerticesIndex = Tools_MinimalSmoothVertices(Innovative_Mesh, mesh_input.anchorVerticesIndex, mesh_input.movedVerticesIndex);/* engine allow smooth point */
            for (int i = 0; i < interation; i++)/* 每一次迭代光滑五次 */
                Tools_MinimalMesh_Anchorless(ref Innovative_Mesh, smoothVerticesIndex);/* 仅处理不是定点的顶点的光滑处理 */
            DA.SetData(0, Innovative_Mesh);
        }
        private void Tools_MinimalPoints(ref Mesh Innovative_Mesh, List<Point3d> list_Points, List<int> verticesIndex)
        {
            for (int i = 0; i < list_Points.Count; i++)
            {
                Innovative_Mesh.Vertices.SetVertex(verticesIndex[i], list_Points[i]);
            }
        }

        private int Tools_EvenMesh_AnchorEngine(ref Mesh Innovative_Mesh, ref List<int> list_Indexs, ref List<Point3d> list_Points, List<int> correlaX, List<Curve> correlaC, bool[] IsMoved)
        {/* 吸附锚点到最近的网格顶点，并投影到对应曲线上，返回发生改变的锚点数 */
            int power = 0;
            HashSet<int> vertexMemory = new HashSet<int>();/* 判断过的锚点 */
            for (int i = 0; i < list_Indexs.Count; i++)
            {
                int pileup = list_Indexs[i];
                Point3d cube_pile = list_Points[i];
                if (IsMoved[i])
                {
                    Innovative_Mesh.Vertices.SetVertex(pileup, cube_pile);
                    continue;
                }
                int vertex = Tools_EvenMesh.CloseMeshVertex(Innovative_Mesh, cube_pile);
                {
                    if (vertexMemory.Contains(vertex))
                    {
                        Innovative_Mesh.Vertices.SetVertex(pileup, cube_pile);// 已占用的顶点保留原本的锚定值
                        continue;
                    }
                    if (vertex != pileup)
                        power++;// 累计发生改变的锚点

                    list_Indexs[i] = vertex; // 新的锚定信息
                    Point3d pile = Innovative_Mesh.Vertices.Point3dAt(vertex);
                    Curve curve = correlaC[correlaX[i]];
                    curve.ClosestPoint(pile, out var t_param); // 曲线上的最近参数
                    pile = curve.PointAt(t_param); // 投影到曲线上
                    list_Points[i] = pile;
                    Innovative_Mesh.Vertices.SetVertex(vertex, pile);
                    vertexMemory.Add(vertex);
                }
            }
            return power;
        }
        /// <summary>
        /// Marks every vertex smoothable, clears anchors and moved vertices, and returns the
        /// remaining indices in ascending order; an index outside the vertex range throws.
        /// </summary>
        private List<int> Tools_MinimalSmoothVertices(Mesh Innovative_Mesh, List<int> anchor, List<int> move)
        {// 筛选可光滑的顶点
            bool[] isSmoothnesVertices = Innovative_Mesh.Vertices.Select(_ => true).ToArray();
            foreach (int i in anchor)
                isSmoothnesVertices[i] = false;
            foreach (int i in move)
                isSmoothnesVertices[i] = false;

            List<int> smoothVerticesIndex = new List<int>();
            for (int i = 0; i < isSmoothnesVertices.Length; i++)
                if (isSmoothnesVertices[i])
                    smoothVerticesIndex.Add(i);
            return smoothVerticesIndex;
        }
        private List<int> Tools_MinimalSmoothVertices(Mesh Innovative_Mesh, List<int> anchor, List<int> move, out bool[] array)
        {// 筛选可光滑的顶点，并输出固定顶点标记
            bool[] isSmoothnesVertices = Innovative_Mesh.Vertices.Select(_ => false).ToArray();
            foreach (int i in anchor)
                isSmoothnesVertices[i] = true;
            foreach (int i in move)
                isSmoothnesVertices[i] = true;

            List<int> smoothVerticesIndex = new List<int>();
            for (int i = 0; i < isSmoothnesVertices.Length; i++)
                if (!isSmoothnesVertices[i])
                    smoothVerticesIndex.Add(i);
            array = isSmoothnesVertices;
            return smoothVerticesIndex;
        }
        private List<int> Tools_MinimalSmoothVertices(Mesh Innovative_Mesh, List<int> anchor, List<int> move, List<int> except)
        {// 筛选可光滑的顶点
            bool[] isSmoothnesVertices = Innovative_Mesh.Vertices.Select(_ => true).ToArray();
            foreach (int i in anchor)
                isSmoothnesVertices[i] = false;
            foreach (int i in move)
                isSmoothnesVertices[i] = false;
            foreach (int i in except)
                isSmoothnesVertices[i] = false;

            List<int> smoothVerticesIndex = new List<int>();
            for (int i = 0; i < isSmoothnesVertices.Length; i++)
                if (isSmoothnesVertices[i])
                    smoothVerticesIndex.Add(i);
            return smoothVerticesIndex;
        }
        /// <summary>
        /// Only the listed vertices move, so the fixed vertices act as boundary conditions that the
        /// free ones relax toward over the five passes.
        /// </summary>
        private void Tools_MinimalMesh_Anchorless(ref Mesh Innovative_Mesh, List<int> smoothVerticesIndex)
        {
            for (int i = 0; i < 5; i++)
            {
                // Factor 1 on X, Y and Z in world coordinates; bFixBoundaries is false, so mesh
                // boundary vertices are smoothed too unless they are in the fixed set.
                Innovative_Mesh.Smooth(smoothVerticesIndex, 1, true, true, true, false, SmoothingCoordinateSystem.World, Plane.Unset);
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return TalvaRel.Properties.Resources.Soldalix;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{39de0d92-f074-4cdf-b10c-884967385992}"); }
        }
    }
}
