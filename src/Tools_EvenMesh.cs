/*
 * Static mesh helpers that find the vertex nearest a point and fill MinimalSurfaceData anchor and
 * move lists from naked edges or from curves within a tolerance. Others snap vertices back onto a
 * reference mesh after smoothing, collapse interior vertices with four or five neighbours, flip
 * edges toward the shorter diagonal, and densify polylines along an interpolated curve. Most mesh
 * methods change the mesh passed in and return that same instance. Vertex and flag arrays passed
 * in are expected to follow the mesh's own vertex order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace RenreTor
{
    public class Tools_EvenMesh
    {



        /// <summary>
        /// Picks the face corner with the largest barycentric weight at the closest mesh point;
        /// strict comparisons let ties go to the earlier corner. Example: weights (0.2, 0.7, 0.1,
        /// 0) select corner B, that is mesh.Faces[f][1].
        /// </summary>
        public static int CloseMeshVertex(Mesh mesh, Point3d pt)
        {
            MeshPoint many = mesh.ClosestMeshPoint(pt, 0);

            double maxWeight = -1;
            int maxIndex = -1;

            var ws = many.T;
            if (ws[0] > maxWeight)
            {
                maxIndex = 0;
                maxWeight = ws[0];
            }
            if (ws[1] > maxWeight)
            {
                maxIndex = 1;
                maxWeight = ws[1];
            }
            if (ws[2] > maxWeight)
            {
                maxIndex = 2;
                maxWeight = ws[2];
            }
            if (ws[3] > maxWeight)
            {
                maxIndex = 3;
            }
            return mesh.Faces[many.FaceIndex][maxIndex];
        }

        public static MinimalSurfaceData GetBoundaryAnchorData(Mesh mesh)
        {
            // Every vertex on a naked edge becomes an anchor, and the returned data has no moved
            // vertices.
            var fixPoints = mesh.GetNakedEdgePointStatus();
            var anchorData = new MinimalSurfaceData(mesh);
            for (int i = 0; i < mesh.Vertices.Count; i++)
            {
                if (fixPoints[i])
                {
                    anchorData.anchorVerticesIndex.Add(i);
                }
            }
            return anchorData;
        }
        /// <summary>
        /// Adds each vertex that is not yet an anchor and lies within tolerance of any curve, then
        /// returns how many were added. Existing anchors stay, so calling this after
        /// GetBoundaryAnchorData extends the boundary set.
        /// </summary>
        public static int SetMeshAnchorFromCurve(ref MinimalSurfaceData data, Point3d[] meshVertices, List<Curve> anchorCurves, double tolerance)
        {
            var added = 0;

            for (int i = 0; i < meshVertices.Length; i++)
            {
                if (!data.anchorVerticesIndex.Contains(i) && ClosestCurveToPoint(meshVertices[i], anchorCurves, tolerance, out int indexOfCurve, out double t))
                {
                    data.anchorVerticesIndex.Add(i);
                    added++;
                }
            }
            return added;
        }



        /// <summary>
        /// Each vertex near a from-curve is paired with the point at the same normalized parameter
        /// on the matching target curve. Example: t = 2.5 on a domain of [0,10] is 0.25, which
        /// gives parameter 1 on a target domain of [0,4]. Lists of different sizes add nothing.
        /// Anchors are not checked here; Union drops them later.
        /// </summary>
        public static int SetMeshMovableAnchors(ref MinimalSurfaceData data, Point3d[] meshVertices, List<Curve> fromCurves, List<Curve> projectToCurves, double tolerance)
        {
            var added = 0;
            if (fromCurves.Count != projectToCurves.Count)
            {
                return added;
            }
            for (int i = 0; i < meshVertices.Length; i++)
            {
                if (ClosestCurveToPoint(meshVertices[i], fromCurves, tolerance, out int indexOfCurve, out double t))
                {
                    var pt = projectToCurves[indexOfCurve].PointAt(projectToCurves[indexOfCurve].Domain.ParameterAt(fromCurves[indexOfCurve].Domain.NormalizedParameterAt(t)));
                    data.moveToPoints.Add(pt);
                    data.movedVerticesIndex.Add(i);
                    added++;
                }
            }
            return added;
        }

        /// <summary>
        /// Curves that are null or farther away than the tolerance are skipped. Among the rest, the
        /// smallest squared distance wins, and ties keep the earlier curve. Returns false, with
        /// index −1 and t = 0, when no curve qualifies.
        /// </summary>
        public static bool ClosestCurveToPoint(Point3d pt, List<Curve> curves, double tolerance, out int indexOfCurve, out double t)
        {
            indexOfCurve = -1;
            t = 0;
            var minDist = double.MaxValue;
            for (int i = 0; i < curves.Count; i++)
            {
                var curve = curves[i];

                if (curve is null)
                {
                    continue;
                }

                if (curve.ClosestPoint(pt, out double tt, tolerance))
                {
                    var dist = pt.DistanceToSquared(curve.PointAt(tt));
                    if (dist < minDist)
                    {
                        minDist = dist;
                        t = tt;
                        indexOfCurve = i;
                    }
                }

            }
            return indexOfCurve != -1;
        }



        /// <summary>
        /// Runs 50 rounds of full-strength smoothing with boundary vertices held. After each round
        /// every vertex is snapped back onto the reference mesh, so the shape cannot drift off it.
        /// Without a reference, a copy of the input taken before smoothing is used.
        /// </summary>
        public static Mesh SmoothMesh(Mesh InputMesh, Mesh ProjectMesh)
        {
            if (InputMesh is null)
                return null;

            Mesh projectMesh;

            if (ProjectMesh is null)
                projectMesh = InputMesh.DuplicateMesh();
            else
                projectMesh = ProjectMesh;

            for (int i = 0; i < 50; i++)
            {

                InputMesh.Smooth(1, true, true, true, true, SmoothingCoordinateSystem.World);
                var pts = InputMesh.Vertices.ToPoint3dArray();
                for (int j = 0; j < pts.Length; j++)
                {
                    InputMesh.Vertices.SetVertex(j, projectMesh.ClosestPoint(pts[j]));
                }

            }
            return InputMesh;
        }

        /// <summary>
        /// Snaps every vertex once to the closest point on the target. With no target, the mesh is
        /// snapped to a copy of itself, which leaves the vertices where they are.
        /// </summary>
        public static Mesh ProjectMesh(Mesh inputMesh, Mesh projectMesh)
        {
            if (inputMesh is null) return null;

            Mesh goalMesh;

            if (projectMesh is null)
                goalMesh = inputMesh.DuplicateMesh();
            else
                goalMesh = projectMesh;

            var pts = inputMesh.Vertices.ToPoint3dArray();
            for (int j = 0; j < pts.Length; j++)
            {
                inputMesh.Vertices.SetVertex(j, goalMesh.ClosestPoint(pts[j]));
            }
            return inputMesh;
        }

        /// <summary>
        ///   five edge vertice set same position with adjecent vertice 
        /// </summary>
        /// <param name="mesh"></param>
        /// <param name="nakedVerticesState"></param>
        public static Mesh CombineFiveEdgeVertices(Mesh mesh, bool[] nakedVerticesState)
        {
            // An interior vertex with exactly five neighbours is moved onto the first interior
            // neighbour that also has five, so adjacent five-valent vertices collapse to one
            // point. nakedVerticesState needs one flag per vertex.
            for (int i = 0; i < mesh.Vertices.Count; i++)
            {
                if (nakedVerticesState[i])
                    continue;

                var info = mesh.Vertices.GetConnectedVertices(i);
                if (info is null || info.Length != 5)
                    continue;
                foreach (var id in info)
                {
                    if (nakedVerticesState[id])
                        continue;
                    if (mesh.Vertices.GetConnectedVertices(id).Length == 5)
                    {
                        mesh.Vertices.SetVertex(i, mesh.Vertices[id]);
                        break;
                    }
                }
            }


            // Connectivity stays as in the input during the loop. These two calls then remove the
            // faces that collapsed and merge the now coincident vertices.
            mesh.Faces.CullDegenerateFaces();
            mesh.Vertices.CombineIdentical(true, true);
            return mesh;
        }


        /// <summary>
        /// four edge vertices become naked vertices 
        /// </summary>
        /// <param name="mesh"></param>
        /// <param name="nakedVerticesState"></param>
        public static Mesh CullFourEdgeVertices(Mesh mesh, bool[] nakedVerticesState)
        {
            // Each interior vertex with four neighbours moves onto the first neighbour that has
            // six connections, naked or not, or otherwise onto its first neighbour, so every such
            // vertex is collapsed.
            for (int i = 0; i < mesh.Vertices.Count; i++)
            {
                if (nakedVerticesState[i])
                    continue;

                var info = mesh.Vertices.GetConnectedVertices(i);
                if (info is null || info.Length != 4)
                    continue;

                var needAfterTreatment = true;
                foreach (var id in info)
                {
                    if (mesh.Vertices.GetConnectedVertices(id).Length == 6)
                    {
                        needAfterTreatment = false;
                        mesh.Vertices.SetVertex(i, mesh.Vertices[id]);
                        break;
                    }
                }

                if (needAfterTreatment)
                {
                    mesh.Vertices.SetVertex(i, mesh.Vertices[info[0]]);
                }
            }



            mesh.Faces.CullDegenerateFaces();
            mesh.Vertices.CombineIdentical(true, true);
            return mesh;
        }


        /// <summary>
        /// For each edge shared by two faces, the code finds the corner of each face that is not on
        /// the edge. The edge is swapped when it is longer than the line between those two corners.
        /// Example: an edge of length 2 whose opposite corners are 1.5 apart is swapped. Edges are
        /// visited in index order, and each length is read after any earlier swaps.
        /// </summary>
        public static Mesh SwapEdges(Mesh mesh)
        {
            for (int i = 0; i < mesh.TopologyEdges.Count; i++)
            {
                var len = mesh.TopologyEdges.EdgeLine(i).Length;
                var faceIndices = mesh.TopologyEdges.GetConnectedFaces(i);
                if (faceIndices.Length == 2)
                {

                    int vertice1 = -1;
                    int vertice2 = -1;
                    var edgeVertices = mesh.TopologyEdges.GetTopologyVertices(i);
                    var face1Vertices = mesh.Faces.GetTopologicalVertices(faceIndices[0]);
                    var face2Vertices = mesh.Faces.GetTopologicalVertices(faceIndices[1]);

                    foreach (var v in face1Vertices)
                    {
                        if (!edgeVertices.Contains(v))
                        {
                            vertice1 = v;
                            break;
                        }
                    }

                    foreach (var v in face2Vertices)
                    {
                        if (!edgeVertices.Contains(v))
                        {
                            vertice2 = v;
                            break;
                        }
                    }

                    if (vertice1 != -1 && vertice2 != -1)
                    {
                        var opplen = mesh.TopologyVertices[vertice1].DistanceTo(mesh.TopologyVertices[vertice2]);

                        if (len > opplen)
                        {
                            mesh.TopologyEdges.SwapEdge(i);
                        }
                    }




                }
            }




            return mesh;
        }

        /// <summary>
        /// Smooths the whole mesh iter times at the given strength with boundaries held; an iter of
        /// 0 or less returns the mesh unchanged.
        /// </summary>
        public static Mesh SmoothMesh(Mesh mesh, double strength, int iter)
        {
            if (mesh is null)
                return null;

            for (int i = 0; i < iter; i++)
            {
                mesh.Smooth(strength, true, true, true, true, SmoothingCoordinateSystem.World);
            }
            return mesh;

        }

        /// <summary>
        /// staticVerticeState is true for the listed vertices. Only those are smoothed and snapped
        /// onto projectMesh each round, while every other vertex is reset to its starting position.
        /// Boundaries are not fixed here, so a listed boundary vertex can move too.
        /// </summary>
        public static void SmoothMesh(ref Mesh mesh, Mesh projectMesh, List<int> smoothVertices, int iter)
        {

            var backupMesh = mesh.DuplicateMesh();
            var staticVerticeState = mesh.Vertices.Select(m => false).ToArray();

            foreach (var index in smoothVertices)
            {
                staticVerticeState[index] = true;
            }

            for (int i = 0; i < iter; i++)
            {

                mesh.Smooth(1, true, true, true, false, SmoothingCoordinateSystem.World, Plane.WorldXY);
                var pts = mesh.Vertices.ToPoint3dArray();
                for (int j = 0; j < mesh.Vertices.Count; j++)
                {
                    if (staticVerticeState[j])
                    {
                        mesh.Vertices.SetVertex(j, projectMesh.ClosestPoint(pts[j]));
                    }
                    else
                    {
                        mesh.Vertices.SetVertex(j, backupMesh.Vertices[j]);
                    }
                }
            }



        }

        /// <summary>
        /// The write-back is needed because SubPolyline replaces the polyline object through its
        /// ref parameter rather than filling the old one.
        /// </summary>
        public static void SubPolylines(ref List<Polyline> roughs, int subDegree)
        {
            for (int i = 0; i < roughs.Count; i++)
            {
                var rough = roughs[i];
                SubPolyline(ref rough, subDegree);
                roughs[i] = rough;
            }
        }

        /// <summary>
        /// The degree-3 interpolated curve is built once from the input points. Each round keeps
        /// every segment start and inserts the curve point closest to that segment's midpoint,
        /// doubling the segment count. Example: 3 points (2 segments) with a subDegree of 2 become
        /// 4 and then 8 segments, or 9 points. A subDegree of 0 leaves rough unchanged.
        /// </summary>
        public static void SubPolyline(ref Polyline rough, int subDegree)
        {
            Polyline result = new Polyline();
            var crv = Curve.CreateInterpolatedCurve(rough.AsEnumerable(), 3);
            for (int j = 0; j < subDegree; j++)
            {
                var subPoints = new List<Point3d>();
                var segments = rough.GetSegments();
                var count = segments.Count();

                for (int i = 0; i < count; i++)
                {
                    var segLine = segments[i];
                    subPoints.Add(segLine.From);
                    crv.ClosestPoint(segLine.PointAt(0.5), out double t);
                    subPoints.Add(crv.PointAt(t));
                }
                subPoints.Add(segments[count - 1].To);

                result = new Polyline(subPoints);

                rough = result;
            }

        }
    }
}
