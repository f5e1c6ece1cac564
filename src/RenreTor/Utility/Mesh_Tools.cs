/*
 * Collects mesh editing helpers that work on Rhino meshes in place. The boundary helpers build a
 * MeshBoundary: NakedBoundary fixes naked-edge vertices, AddFixedVertices and AddTargetVertices
 * add vertices that lie within tolerance of guide curves, and both rely on ClosestCurve. The
 * remaining methods smooth or pull vertices onto a reference mesh or surface, collapse interior
 * vertices of valence four or five, swap edges, shrink, and subdivide polylines along an
 * interpolated curve. Most return the same mesh object they were given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;

namespace RenreTor.Utility
{
    internal class MeshTools
    {
        /// <summary>
        /// Finds the face nearest the point with no distance limit, then returns the face corner
        /// with the largest barycentric weight in T. With strict comparisons, ties go to the
        /// earlier corner. Example: T = (0.2, 0.5, 0.3, 0) picks corner 1, the face's B vertex.
        /// </summary>
        public static int ClosestVertexIndex(Mesh mesh, Point3d curvePoint)
        {
            var closePoint = mesh.ClosestMeshPoint(curvePoint, 0);
            double maxValue = -1;
            var vertexIndex = -1;
            var PointT = closePoint.T;
            if (PointT[0] > maxValue)
            {
                vertexIndex = 0;
                maxValue = PointT[0];
            }

            if (PointT[1] > maxValue)
            {
                vertexIndex = 1;
                maxValue = PointT[1];
            }

            if (PointT[2] > maxValue)
            {
                vertexIndex = 2;
                maxValue = PointT[2];
            }

            if (PointT[3] > maxValue)
                vertexIndex = 3;
            return mesh.Faces[closePoint.FaceIndex][vertexIndex];
        }

        /// <summary>
        /// Only the fixed list is filled; targets stay empty.
        /// </summary>
        public static MeshBoundary NakedBoundary(Mesh mesh)
        {
            var NakedEdgesPoint = mesh.GetNakedEdgePointStatus();
            var data = new MeshBoundary(mesh);
            for (var i = 0; i < mesh.Vertices.Count; i++)
                if (NakedEdgesPoint[i])
                    data.FixedIndices.Add(i);
            return data;
        }

        /// <summary>
        /// Skips vertices already fixed and returns how many were newly added. Array positions are
        /// taken as vertex indices.
        /// </summary>
        public static int AddFixedVertices(ref MeshBoundary boundryPoint, Point3d[] meshVertices, List<Curve> boundries, double tolerance)
        {
            var num = 0;
            for (var i = 0; i < meshVertices.Length; i++)
                if (!boundryPoint.FixedIndices.Contains(i))
                {
                    int curveIndex;
                    double param;
                    var isClose = ClosestCurve(meshVertices[i], boundries, tolerance, out curveIndex, out param);
                    if (isClose)
                    {
                        boundryPoint.FixedIndices.Add(i);
                        num++;
                    }
                }

            return num;
        }

        /// <summary>
        /// boundries and covcaveboundries are paired by position, and mismatched counts add nothing
        /// and return 0. Each close vertex's curve parameter is evaluated on the paired curve, so
        /// the two curves' parameterisations decide where the target lands. Fixed vertices are not
        /// excluded here; Merge filters them later.
        /// </summary>
        public static int AddTargetVertices(ref MeshBoundary boundryPoint, Point3d[] meshVertices, List<Curve> boundries,
            List<Curve> covcaveboundries, double tolerance)
        {
            var num = 0;
            if (boundries.Count != covcaveboundries.Count)
                return num;
            for (var i = 0; i < meshVertices.Length; i++)
            {
                int curveIndex;
                double param;
                var isClose = ClosestCurve(meshVertices[i], boundries, tolerance, out curveIndex, out param);
                if (isClose)
                {
                    var point = covcaveboundries[curveIndex].PointAt(param);
                    boundryPoint.TargetPoints.Add(point);
                    boundryPoint.TargetIndices.Add(i);
                    num++;
                }
            }

            return num;
        }

        /// <summary>
        /// ClosestPoint with a maximum distance returns false beyond tolerance, so far curves and
        /// null entries are skipped. The nearest remaining curve wins by squared distance, and the
        /// result is false when none qualify.
        /// </summary>
        public static bool ClosestCurve(Point3d targetPoint, List<Curve> boundries, double tolerance,
            out int curveIndex, out double tParam)
        {
            curveIndex = -1;
            tParam = 0;
            var distance = double.MaxValue;
            for (var i = 0; i < boundries.Count; i++)
            {
                var c = boundries[i];
                double t;
                if (c == null || !c.ClosestPoint(targetPoint, out t, tolerance)) continue;
                var d = targetPoint.DistanceToSquared(c.PointAt(t));
                if (!(d < distance)) continue;
                distance = d;
                tParam = t;
                curveIndex = i;
            }

            return curveIndex != -1;
        }

        /// <summary>
        /// Modifies and returns refMesh. When rhinoMesh is null, the reference is a copy taken
        /// before any smoothing, so the mesh is pulled back toward its starting shape. Each of the
        /// 50 rounds smooths once with boundaries fixed, then projects every vertex onto the
        /// reference.
        /// </summary>
        public static Mesh SmoothToMesh(Mesh refMesh, Mesh rhinoMesh)
        {
            if (refMesh == null)
                return null;

            var refMesh2 = rhinoMesh ?? refMesh.DuplicateMesh();
            for (var i = 0; i < 50; i++)
            {
                refMesh.Smooth(1, true, true, true, true, SmoothingCoordinateSystem.World);
                var vertices = refMesh.Vertices.ToPoint3dArray();
                for (var j = 0; j < vertices.Length; j++)
                    refMesh.Vertices.SetVertex(j, refMesh2.ClosestPoint(vertices[j]));
            }

            return refMesh;
        }

        public static Mesh PullToMesh(Mesh refMesh, Mesh rhinoMesh)
        {
            if (refMesh == null)
                return null;
            // With no rhinoMesh, the copy equals refMesh at this moment.
            var refMesh2 = rhinoMesh ?? refMesh.DuplicateMesh();
            var vertices = refMesh.Vertices.ToPoint3dArray();
            for (var i = 0; i < vertices.Length; i++) refMesh.Vertices.SetVertex(i, refMesh2.ClosestPoint(vertices[i]));

            return refMesh;
        }

        /// <summary>
        /// boundryStatus is indexed by vertex and must cover every vertex. An interior vertex with
        /// five neighbours is moved onto its first interior neighbour that also has five. Faces
        /// made degenerate by that move are culled, and the coincident vertices are merged.
        /// </summary>
        public static Mesh CollapseValenceFive(Mesh mesh, bool[] boundryStatus)
        {
            for (var i = 0; i < mesh.Vertices.Count; i++)
                if (!boundryStatus[i])
                {
                    var meshVertexConnectedWith = mesh.Vertices.GetConnectedVertices(i);
                    if (meshVertexConnectedWith != null && meshVertexConnectedWith.Length == 5)
                        foreach (var j in meshVertexConnectedWith)
                            if (!boundryStatus[j] && mesh.Vertices.GetConnectedVertices(j).Length == 5)
                            {
                                mesh.Vertices.SetVertex(i, mesh.Vertices[j]);
                                break;
                            }
                }

            mesh.Faces.CullDegenerateFaces();
            mesh.Vertices.CombineIdentical(true, true);
            return mesh;
        }

        public static Mesh CollapseValenceFour(Mesh mesh, bool[] boundryStatus)
        {
            for (var i = 0; i < mesh.Vertices.Count; i++)
                if (!boundryStatus[i])
                {
                    var meshVertexConnectedWith = mesh.Vertices.GetConnectedVertices(i);
                    var flag = true;
                    if (meshVertexConnectedWith != null && meshVertexConnectedWith.Length == 4)
                    {
                        // Prefers a neighbour of valence six and otherwise falls back to the first
                        // neighbour. Unlike the valence-five case, neighbours' boundary flags are
                        // not checked.
                        foreach (var j in meshVertexConnectedWith)
                            if (mesh.Vertices.GetConnectedVertices(j).Length == 6)
                            {
                                flag = false;
                                mesh.Vertices.SetVertex(i, mesh.Vertices[j]);
                                break;
                            }

                        if (flag)
                            mesh.Vertices.SetVertex(i, mesh.Vertices[meshVertexConnectedWith[0]]);
                    }
                }

            mesh.Faces.CullDegenerateFaces();
            mesh.Vertices.CombineIdentical(true, true);
            return mesh;
        }

        public static Mesh SwapLongEdges(Mesh m)
        {
            for (var i = 0; i < m.TopologyEdges.Count; i++)
            {
                var num = m.TopologyEdges.EdgeLine(i).Length;
                double num2 = 0;
                var connectedFaces = m.TopologyEdges.GetConnectedFaces(i);
                // Only edges shared by exactly two faces are considered. Each face's first
                // topology vertex not on the edge is taken as the opposite corner.
                if (connectedFaces.Length == 2)
                {
                    var key = -1;
                    var key2 = -1;
                    var topologyVertices = m.TopologyEdges.GetTopologyVertices(i);
                    foreach (var item in m.Faces.GetTopologicalVertices(connectedFaces[0]))
                    {
                        if (topologyVertices.Contains(item))
                            continue;

                        key = item;
                        break;
                    }

                    foreach (var item2 in m.Faces.GetTopologicalVertices(connectedFaces[1]))
                    {
                        if (topologyVertices.Contains(item2))
                            continue;

                        key2 = item2;
                        break;
                    }

                    if (key == -1 || key2 == -1)
                        continue;

                    num2 = m.TopologyVertices[key].DistanceTo(m.TopologyVertices[key2]);
                    // Swaps when the edge is longer than the diagonal between the opposite
                    // corners. Example: edge 2.0 against diagonal 1.5 swaps.
                    if (num > num2)
                        m.TopologyEdges.SwapEdge(i);
                }
            }

            return m;
        }

        /// <summary>
        /// Applies shrinkSmoothCount smoothing passes at the given strength with boundaries fixed.
        /// A count of zero returns the mesh unchanged.
        /// </summary>
        public static Mesh Shrink(Mesh mesh, double strength, int shrinkSmoothCount)
        {
            if (mesh == null)
                return null;

            for (var i = 0; i < shrinkSmoothCount; i++) mesh.Smooth(strength, true, true, true, true, SmoothingCoordinateSystem.World);
            return mesh;
        }

        public static void SmoothBoundary(ref Mesh cageMesh, Mesh surface, List<int> boundrySmooth, int crvSmoothCount)
        {
            // meshReal is a snapshot of the starting positions. Each round, only flagged vertices
            // keep their smoothed position, projected onto the surface, while all others are
            // reset. Smoothing here does not fix boundaries, so boundary vertices can move when
            // flagged.
            var meshReal = cageMesh.DuplicateMesh();
            var array = cageMesh.Vertices.Select(a => false).ToArray();
            foreach (var key in boundrySmooth) array[key] = true;
            for (var i = 0; i < crvSmoothCount; i++)
            {
                cageMesh.Smooth(1, true, true, true, false, SmoothingCoordinateSystem.World, Plane.WorldXY);
                var vertices = cageMesh.Vertices.ToPoint3dArray();
                for (var j = 0; j < cageMesh.Vertices.Count; j++)
                    if (array[j])
                        cageMesh.Vertices.SetVertex(j, surface.ClosestPoint(vertices[j]));
                    else
                        cageMesh.Vertices.SetVertex(j, meshReal.Vertices[j]);
            }
        }

        /// <summary>
        /// Replaces each list entry with its subdivided copy, because Polyline is passed by ref per
        /// element.
        /// </summary>
        public static void SubdividePolylines(ref List<Polyline> crvs, int itr)
        {
            for (var i = 0; i < crvs.Count; i++)
            {
                var data = crvs[i];
                SubdividePolyline(ref data, itr);
                crvs[i] = data;
            }
        }

        public static void SubdividePolyline(ref Polyline poly, int itr)
        {
            var newData = new Polyline();
            // The interpolated curve is built once from the input points, and every iteration
            // snaps new points onto it. Each pass keeps all vertices and inserts the curve point
            // closest to each segment midpoint, so n points become 2n-1. Example: 3 points become
            // 5, then 9.
            var curve = Curve.CreateInterpolatedCurve(poly.AsEnumerable(), 3);
            for (var i = 0; i < itr; i++)
            {
                var newPoly = new List<Point3d>();
                var segment = poly.GetSegments();
                var Seglength = segment.Count();
                for (var j = 0; j < Seglength; j++)
                {
                    var line = segment[j];
                    newPoly.Add(line.From);

                    double midT;
                    curve.ClosestPoint(line.PointAt(0.5), out midT);
                    newPoly.Add(curve.PointAt(midT));
                }

                newPoly.Add(segment[Seglength - 1].To);
                newData = new Polyline(newPoly);
                poly = newData;
            }
        }
    }
}
