/*
 * Prepares meshes for minimal-surface style relaxation and edits them in place. MinimalSurfaceData
 * records which vertex indices stay fixed and which must move to target points. Tools_EvenMesh
 * fills such a record from naked edges or from curves near the vertices, and Union merges several
 * records into one. The other helpers change the mesh directly: smoothing with reprojection onto a
 * reference mesh, merging interior vertices with five or four neighbours into a neighbour,
 * swapping shared edges for shorter diagonals, and subdividing polylines along a fitted curve.
 * Index lists and vertex arrays passed in must follow the order of mesh.Vertices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Collections;
using Rhino.Geometry;

namespace TalvaRel
{
    /// <summary>
    /// Vertex constraints for one mesh. moveToPoints and movedVerticesIndex are parallel lists:
    /// entry k of moveToPoints is the target for the vertex whose index is entry k of
    /// movedVerticesIndex, so the two must always be appended together.
    /// </summary>
    public class MinimalSurfaceData
    {
        public List<Point3d> moveToPoints;
        public List<int> movedVerticesIndex;
        public List<int> anchorVerticesIndex;
        /// <summary>
        /// The mesh whose vertex numbering all three lists refer to; the constructor stores the
        /// reference it is given.
        /// </summary>
        public Mesh mesh;

        public MinimalSurfaceData(Mesh mesh)
        {
            moveToPoints = new List<Point3d>();
            movedVerticesIndex = new List<int>();
            anchorVerticesIndex = new List<int>();
            this.mesh = mesh;
        }

        /// <summary>
        /// Flattens the record for display: branch {0} holds anchor indices, {1} moved indices and
        /// {2} target points, all as text, so items in branches 1 and 2 line up one to one.
        /// </summary>
        public DataTree<string> Print()
        {
            DataTree<string> tree = new DataTree<string>();
            tree.AddRange(anchorVerticesIndex.Select(c => c.ToString()), new GH_Path(0));
            tree.AddRange(movedVerticesIndex.Select(c => c.ToString()), new GH_Path(1));
            tree.AddRange(moveToPoints.Select(c => c.ToString()), new GH_Path(2));
            return tree;
        }

        /// <summary>
        /// Merges records for meshes with equal vertex counts into one record that uses the first
        /// record's mesh. A vertex anchored in any record is anchored in the result, and every move
        /// aimed at it is dropped. When several records move the same vertex, the first record in
        /// list order wins. Returns null as soon as a record's vertex count differs from the first.
        /// At least one record is required, because datas[0] is read before any check.
        /// </summary>
        public static MinimalSurfaceData Union(List<MinimalSurfaceData> datas)
        {
            MinimalSurfaceData result = new MinimalSurfaceData(datas[0].mesh);
            // One flag per vertex. Anchors from all records are collected here first, so the move
            // pass below can test them no matter which record set them.
            bool[] anchorState = result.mesh.Vertices.Select(c => false).ToArray();
            foreach (MinimalSurfaceData item in datas)
            {
                if (result.mesh.Vertices.Count != item.mesh.Vertices.Count)
                    return null;
                foreach (int i in item.anchorVerticesIndex)
                    anchorState[i] = true;
            }
            foreach (MinimalSurfaceData item in datas)
            {
                for (int i = 0; i < item.movedVerticesIndex.Count; i++)
                {
                    int index = item.movedVerticesIndex[i];
                    // Example: if record 0 moves vertex 7 and record 1 anchors vertex 7, the move
                    // is dropped here.
                    if (anchorState[index])
                        continue;
                    // First occurrence wins, and the target is read at the same position i so that
                    // the result's two lists stay parallel.
                    if (!result.movedVerticesIndex.Contains(index))
                    {
                        result.movedVerticesIndex.Add(index);
                        result.moveToPoints.Add(item.moveToPoints[i]);
                    }
                }
            }
            // Rebuilding from the flags gives anchors in ascending index order with no duplicates,
            // even when records repeat an index.
            List<int> newAnchorIndex = new List<int>();
            for (int i = 0; i < result.mesh.Vertices.Count; i++)
                if (anchorState[i]) newAnchorIndex.Add(i);
            result.anchorVerticesIndex = newAnchorIndex;
            return result;
        }
}

public partial class Tools_EvenMesh
    {
        /// <summary>
        /// 查找最近的顶点。
        /// </summary>
        /// <param name="mesh"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static int CloseMeshVertex(Mesh mesh, Point3d pt)
        {
            // The face point nearest pt carries barycentric weights T for the face corners; the
            // corner with the largest weight is the vertex closest to the hit.
            MeshPoint meshPoint = mesh.ClosestMeshPoint(pt, 0);
            double maxValue = -1;
            int index = -1;
            double[] meshPointT = meshPoint.T;
            // Strict comparisons keep the lower corner on ties. Example: T = {0.2, 0.5, 0.3, 0}
            // picks corner 1, so the face's second vertex index is returned.
            if (meshPointT[0] > maxValue)
            {
                index = 0;
                maxValue = meshPointT[0];
            }

            if (meshPointT[1] > maxValue)
            {
                index = 1;
                maxValue = meshPointT[1];
            }

            if (meshPointT[2] > maxValue)
            {
                index = 2;
                maxValue = meshPointT[2];
            }

            if (meshPointT[3] > maxValue)
            {
                index = 3;
            }

            // Turns the winning corner number (0 to 3) into a mesh vertex index through the face's
            // corner indexer.
            return mesh.Faces[meshPoint.FaceIndex][index];
        }

        /// <summary>
        /// Starts a new record that anchors every vertex on a naked edge, so the open boundary
        /// stays fixed; the moved lists start empty.
        /// </summary>
        public static MinimalSurfaceData GetBoundaryAnchorData(Mesh mesh)
        {
            bool[] nakedEdgePointStatus = mesh.GetNakedEdgePointStatus();
            MinimalSurfaceData data = new MinimalSurfaceData(mesh);
            for (int i = 0; i < mesh.Vertices.Count; i++)
            {
                if (nakedEdgePointStatus[i])
                    data.anchorVerticesIndex.Add(i);
            }

            return data;
        }
        /// <summary>
        /// 设置网格的锚点线，会将锚点线上的顶点设置为Anchor。
        /// </summary>
        /// <param name="mesh"></param>
        /// <param name="anchorCurves"></param>
        /// <returns></returns>
        public static int SetMeshAnchorFromCurve(ref MinimalSurfaceData data, Point3d[] meshVertices, List<Curve> anchorCurves, double tolerance)
        {
            // Returns only the number of vertices anchored by this call. Position i in
            // meshVertices must be vertex i of data.mesh.
            int setCount = 0;
            for (int i = 0; i < meshVertices.Length; i++)
            {
                // Skipping existing anchors keeps anchorVerticesIndex free of duplicates and the
                // count exact.
                if (data.anchorVerticesIndex.Contains(i))
                    continue;
                // A vertex is anchored if any curve has a closest point within tolerance; which
                // curve matched is not used here.
                bool success = ClosestCurveToPoint(meshVertices[i], anchorCurves, tolerance, 
                    out int indexOfCurve, out double _);
                if (success)
                {
                    data.anchorVerticesIndex.Add(i);
                    ++setCount;
                }
            }
            return setCount;
        }

        /// <summary>
        /// 设置网格上哪些点可以移动。
        /// </summary>
        /// <param name="mesh"></param>
        /// <param name="projectToCurves"></param>
        /// <returns></returns>
        public static int SetMeshMovableAnchors(ref MinimalSurfaceData data, Point3d[] meshVertices, List<Curve> fromCurves,
            List<Curve> projectToCurves, double tolerance)
        {
            int setCount = 0;
            // Curves are paired by list position, with fromCurves[k] mapping onto
            // projectToCurves[k]. If the counts differ, nothing is added and 0 is returned.
            if (fromCurves.Count != projectToCurves.Count)
                return setCount;
            // Anchored vertices are not skipped here; Union later drops moves aimed at anchored
            // vertices.
            for (int i = 0; i < meshVertices.Length; i++)
            {
                bool success = ClosestCurveToPoint(meshVertices[i], fromCurves, tolerance,
                    out int indexOfCurve, out double fromT);
                if (success)
                {
                    // Maps by relative position along the curves, not by distance. Example: fromT
                    // = 2.5 on a domain [0,10] normalizes to 0.25; on a target domain [0,4] that
                    // is parameter 1, and the vertex is sent to the point there.
                    double normalizedT = fromCurves[indexOfCurve].Domain.NormalizedParameterAt(fromT);
                    Point3d move = projectToCurves[indexOfCurve].PointAt(projectToCurves[indexOfCurve].Domain.ParameterAt(normalizedT));
                    // The point and its index are appended together to keep the two lists
                    // parallel.
                    data.moveToPoints.Add(move);
                    data.movedVerticesIndex.Add(i);
                    ++setCount;
                }
            }
            return setCount;
        }

        /// <summary>
        /// 查找最近点所在的曲线编号及在此曲线的参数。
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="curves"></param>
        /// <param name="indexOfCurve"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static bool ClosestCurveToPoint(Point3d pt, List<Curve> curves, double tolerance, out int indexOfCurve, out double t)
        {
            // These defaults are returned when no curve qualifies: index -1, t 0, and a result of
            // false.
            indexOfCurve = -1;
            t = 0;
            double closestPointDistance = double.MaxValue;
            for (int i = 0; i < curves.Count; i++)
            {
                Curve sampleCurve = curves[i];
                if (sampleCurve == null)
                    continue;
                // The tolerance is the maximum allowed distance, so a curve whose closest point is
                // farther away reports failure and is skipped; a tolerance of 0 removes that
                // limit.
                bool success = sampleCurve.ClosestPoint(pt, out double sampleT, tolerance);
                if (success)
                {
                    double distanceSquared = pt.DistanceToSquared(sampleCurve.PointAt(sampleT));
                    // Strict less-than keeps the earlier curve on ties. Squared distances order
                    // the curves the same way as plain distances without needing a square root.
                    if (distanceSquared < closestPointDistance)
                    {
                        closestPointDistance = distanceSquared;
                        t = sampleT;
                        indexOfCurve = i;
                    }
                }
            }
            return indexOfCurve != -1;
        }

        /// <summary>
        /// 平滑网格。
        /// </summary>
        /// <param name="InputMesh">需要平滑的网格</param>
        /// <param name="ProjectMesh">需要投影的网格，若为空则默认为InputMesh网格</param>
        /// <returns></returns>
        public static Mesh SmoothMesh(Mesh InputMesh, Mesh ProjectMesh)
        {
            // Modifies InputMesh in place and returns the same instance.
            if (InputMesh == null) return null;

            Mesh ProjMesh;
            // The copy is taken before any smoothing, so with no ProjectMesh every round pulls the
            // vertices back onto the mesh's starting shape.
            if (ProjectMesh == null) ProjMesh = InputMesh.DuplicateMesh();
            else ProjMesh = ProjectMesh;

            // Runs a fixed 50 rounds. Each round takes one full-strength smoothing step with
            // boundaries fixed, then moves every vertex onto ProjMesh.
            for (int i = 0; i < 50; i++)
            {
                InputMesh.Smooth(1, true, true, true, true, SmoothingCoordinateSystem.World);
                // Positions are read after the smoothing step, so each projection starts from the
                // smoothed location.
                Point3d[] pts = InputMesh.Vertices.ToPoint3dArray();
                for (int j = 0; j < pts.Length; j++)
                    InputMesh.Vertices.SetVertex(j, ProjMesh.ClosestPoint(pts[j]));
            }

            return InputMesh;
        }

        /// <summary>
        /// 投影网格。
        /// </summary>
        /// <param name="mesh">需要投影的网格</param>
        /// <param name="projectMesh">投影平面</param>
        /// <returns></returns>
        public static Mesh ProjectMesh(Mesh inputMesh, Mesh projectMesh)
        {
            // Moves each vertex of inputMesh, in place and in a single pass, to the closest point
            // on projectMesh. With no projectMesh, the target is a copy of inputMesh itself.
            if (inputMesh == null) return null;

            Mesh ProjMesh;
            if (projectMesh == null) ProjMesh = inputMesh.DuplicateMesh();
            else ProjMesh = projectMesh;

            Point3d[] pts = inputMesh.Vertices.ToPoint3dArray();
            for (int j = 0; j < pts.Length; j++)
                inputMesh.Vertices.SetVertex(j, ProjMesh.ClosestPoint(pts[j]));

            return inputMesh;
        }

        /// <summary>
        /// 网格闭合五边。
        /// </summary>
        /// <param name="mesh">网格</param>
        /// <param name="nakedVerticesState">非边界顶点状态</param>
        /// <returns></returns>
        public static Mesh CombineFiveEdgeVertices(Mesh mesh, bool[] nakedVerticesState)
        {
            // A true entry in nakedVerticesState makes the vertex be skipped. The array needs at
            // least one entry per vertex.
            for (int i = 0; i < mesh.Vertices.Count; i++)
            {
                //非边界点
                if (nakedVerticesState[i]) continue;
                //以此顶点构成的面，含有五个顶点
                int[] conn = mesh.Vertices.GetConnectedVertices(i);
                // Only vertices with exactly five neighbours are merged. The partner must be a
                // neighbour that is not skipped and that also has five neighbours.
                if (conn != null && conn.Length == 5)
                {
                    //查找一个共边的五边形合并为一个顶点
                    foreach (int connPoints in conn)
                    {
                        if (!nakedVerticesState[connPoints] &&
                            mesh.Vertices.GetConnectedVertices(connPoints).Length == 5)
                        {
                            // Moving vertex i onto its partner's position collapses the faces
                            // between them. The topology only changes in the two calls after the
                            // loop.
                            mesh.Vertices.SetVertex(i, mesh.Vertices[connPoints]);
                            break;
                        }
                    }
                }
            }
            // Collapsed faces are culled first, then coincident vertices are combined, so each
            // moved vertex and its partner become one vertex.
            mesh.Faces.CullDegenerateFaces();
            mesh.Vertices.CombineIdentical(true, true);

            return mesh;
        }

        /// <summary>
        /// 网格剔除四边。
        /// </summary>
        /// <param name="mesh">网格</param>
        /// <param name="nakedVerticesState">非边界顶点状态</param>
        /// <returns></returns>
        public static Mesh CullFourEdgeVertices(Mesh mesh, bool[] nakedVerticesState)
        {
            // Follows the same pattern as CombineFiveEdgeVertices, for non-skipped vertices with
            // exactly four neighbours.
            for (int i = 0; i < mesh.Vertices.Count; i++)
            {
                //非边界点
                if (nakedVerticesState[i]) continue;
                //以此顶点构成的面，含有四个顶点
                int[] conn = mesh.Vertices.GetConnectedVertices(i);

                // A neighbour with six neighbours is preferred. That neighbour's entry in
                // nakedVerticesState is not consulted here.
                if (conn != null && conn.Length == 4)
                {
                    // loseV stays true when no neighbour has six neighbours; the vertex is then
                    // moved onto the first neighbour in conn.
                    bool loseV = true;
                    //查找六边形邻接点完成融合
                    foreach (int connPoints in conn)
                    {
                        if (mesh.Vertices.GetConnectedVertices(connPoints).Length == 6)
                        {
                            loseV = false;
                            mesh.Vertices.SetVertex(i, mesh.Vertices[connPoints]);
                            break;
                        }
                    }
                    //没有六边形邻接点时随便找一个融合
                    if (loseV) { mesh.Vertices.SetVertex(i, mesh.Vertices[conn[0]]); }
                }
            }

            // Culling and then combining turns each merged pair into one vertex and removes the
            // faces that collapsed.
            mesh.Faces.CullDegenerateFaces();
            mesh.Vertices.CombineIdentical(true, true);

            return mesh;
        }

        /// <summary>
        /// 交换边。
        /// </summary>
        /// <param name="mesh"></param>
        /// <returns></returns>
        public static Mesh SwapEdges(Mesh mesh)
        {
            // Flips a shared edge when the other diagonal is shorter. For each edge with exactly
            // two faces, the first topology vertex of each face that is not on the edge serves as
            // the opposite corner; for triangles this is the single vertex across the edge.
            // Example: an edge of length 3 whose opposite corners are 2 apart is swapped, while
            // corners 3 apart leave it as is.
            for (int i = 0; i < mesh.TopologyEdges.Count; i++)
            {
                double lengthOriginal = mesh.TopologyEdges.EdgeLine(i).Length;
                double lengthSwaped = 0;
                int[] connFaces = mesh.TopologyEdges.GetConnectedFaces(i);
                // Naked edges (one face) and edges shared by three or more faces are left alone.
                if (connFaces.Length == 2)
                {
                    int firstIndex = -1;
                    int secondIndex = -1;
                    IndexPair top = mesh.TopologyEdges.GetTopologyVertices(i);
                    foreach (int index in mesh.Faces.GetTopologicalVertices(connFaces[0]))
                        if (!top.Contains(index))
                        {
                            firstIndex = index;
                            break;
                        }

                    foreach (int index in mesh.Faces.GetTopologicalVertices(connFaces[1]))
                        if (!top.Contains(index))
                        {
                            secondIndex = index;
                            break;
                        }
                    if (firstIndex != -1 && secondIndex != -1)
                    {
                        lengthSwaped = mesh.TopologyVertices[firstIndex].DistanceTo(mesh.TopologyVertices[secondIndex]);
                        if (lengthOriginal > lengthSwaped)
                            mesh.TopologyEdges.SwapEdge(i);
                    }
                }
            }
            return mesh;
        }

        /// <summary>
        /// 网格平滑。
        /// </summary>
        /// <param name="mesh">需要平滑的网格</param>
        /// <param name="strength">强度</param>
        /// <param name="iter">平滑化程度</param>
        /// <returns></returns>
        public static Mesh SmoothMesh(Mesh mesh, double strength, int iter)
        {
            // Applies iter smoothing steps of the given strength in place, with boundaries fixed.
            // An iter of 0 or less returns the mesh unchanged.
            if (mesh == null) return null;

            for (int i = 0; i < iter; i++)
            {
                mesh.Smooth(strength, true, true, true, true, SmoothingCoordinateSystem.World);
            }

            return mesh;
        }

        /// <summary>
        /// 网格平滑。
        /// </summary>
        /// <param name="mesh">需要平滑的网格</param>
        /// <param name="iter">平滑化程度</param>
        /// <returns></returns>
        public static void SmoothMesh(ref Mesh mesh, Mesh projectMesh, List<int> smoothVertices, int iter)
        {
            // The copy holds the starting positions. Vertices not listed in smoothVertices are
            // reset to it after every step, so they end where they began even though Smooth moves
            // every vertex.
            Mesh lastMesh = mesh.DuplicateMesh();
            // Every index in smoothVertices must be below the vertex count.
            bool[] smoothVerticesState = mesh.Vertices.Select(c => false).ToArray();
            foreach (int index in smoothVertices)
                smoothVerticesState[index] = true;
            for (int i = 0; i < iter; i++)
            {
                // Boundaries are not fixed by Smooth here; the reset below decides which vertices
                // keep their positions.
                mesh.Smooth(1d, true, true, true, false, SmoothingCoordinateSystem.World, Plane.WorldXY);
                Point3d[] pts = mesh.Vertices.ToPoint3dArray();
                for (int j = 0; j < mesh.Vertices.Count; j++)
                {
                    // Listed vertices are projected onto projectMesh from their smoothed
                    // positions; all others return to their starting positions.
                    if (smoothVerticesState[j])
                        mesh.Vertices.SetVertex(j, projectMesh.ClosestPoint(pts[j]));
                    else
                        mesh.Vertices.SetVertex(j, lastMesh.Vertices[j]);
                }
            }
        }

        /// <summary>
        /// 对每一条polyline进行细分。
        /// </summary>
        /// <param name="roughs"></param>
        /// <param name="subDegree"></param>
        public static void SubPolylines(ref List<Polyline> roughs, int subDegree)
        {
            // The write-back is needed because SubPolyline replaces the polyline through ref with
            // a new instance instead of editing the one passed in.
            for (int i = 0; i < roughs.Count; i++)
            {
                Polyline polyline = roughs[i];
                SubPolyline(ref polyline, subDegree);
                roughs[i] = polyline;
            }
        }

        /// <summary>
        /// 细分polyline。
        /// </summary>
        /// <param name="rough"></param>
        /// <param name="subDegree"></param>
        public static void SubPolyline(ref Polyline rough, Int32 subDegree)
        {
            Polyline startPLine = new Polyline();

            // The cubic curve is fitted once through the original points, so points inserted in
            // later passes still lie on that same curve.
            Curve fitCurve = Curve.CreateInterpolatedCurve(rough.AsEnumerable(), 3);
            // Each pass doubles the segment count. Example: 4 points (3 segments) with subDegree 2
            // become 7 points, then 13. A subDegree of 0 leaves rough unchanged.
            for (int i = 0; i < subDegree; i++)
            {
                List<Point3d> nextpoints = new List<Point3d>();
                Line[] lines = rough.GetSegments();
                int count = lines.Count();
                for (int j = 0; j < count; j++)
                {
                    Line line = lines[j];
                    nextpoints.Add(line.From);

                    double crossoverT;
                    // The inserted point is the point on the fitted curve closest to the segment's
                    // midpoint, and it is placed between the segment's two ends.
                    fitCurve.ClosestPoint(line.PointAt(0.5), out crossoverT);
                    nextpoints.Add(fitCurve.PointAt(crossoverT));
                }
                // The loop adds only segment start points, so the last end point is appended here.
                nextpoints.Add(lines[count - 1].To);
                startPLine = new Polyline(nextpoints);
                rough = startPLine;
            }
        }
    }
}
