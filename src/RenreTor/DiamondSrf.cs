/*
 * Samples a surface on a grid of (N+1)×(M+1) points, either evenly by counts or at given
 * parameters, and builds a diamond-pattern mesh from it. Points are stored row by row at index i +
 * j·(N+1), and boundary marking, diagonal polylines, diamond faces and corner triangles all work
 * on those indices. Diamonds are centred on points where i + j is even, and their corners are the
 * odd-parity points, which are also output. With the boundary flag set, edge half-diamonds and
 * corner triangles fill the border.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Geometry;

using Grasshopper.Kernel;

using RenreTor.Core;


namespace RenreTor
{
    /// <summary>
    /// Component to make triangle or diamond mesh patterns given the number of row/col
    /// </summary>
    public class DiamondSrf : GH_Component, ICategorized
    {
        public override void AddedToDocument(GH_Document document)
        {
            PluginInfo.Check();
            if (PluginStatus.ShowNotice)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Strings.NoticeMessage());
        }

        public ushort CategoryIndex { get { return 5; } }

        public DiamondSrf() : base(Strings.DiamondSrfName(), Strings.DiamondSrfNickname(), Strings.DiamondSrfDescription(), Strings.Category(), Strings.SurfaceLabel()) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter(Strings.SurfaceLabel(), Strings.SurfaceNickname(), Strings.SurfaceLabel(), GH_ParamAccess.item);
            // Counts default to 0, which sends the solve to the parameter lists. The lists are
            // used only when the product N·M is not positive.
            pManager.AddIntegerParameter(Strings.UCountParam(), Strings.UCountParam(), Strings.UCountParam(), GH_ParamAccess.item, 0);
            pManager[1].Optional = true;
            pManager.AddIntegerParameter(Strings.VCountParam(), Strings.VCountParam(), Strings.VCountParam(), GH_ParamAccess.item, 0);
            pManager[2].Optional = true;
            pManager.AddNumberParameter(Strings.UParametersParam(), Strings.UParametersParam(), Strings.UParametersParam(), GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddNumberParameter(Strings.VParametersParam(), Strings.VParametersParam(), Strings.VParametersParam(), GH_ParamAccess.list);
            pManager[4].Optional = true;
            pManager.AddBooleanParameter(Strings.OnBoundaryParam(), Strings.OnBoundaryParam(), Strings.OnBoundaryDescription(), GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(Strings.MeshParam(), Strings.MeshParam(), Strings.MeshParam(), GH_ParamAccess.item);
            pManager.AddCurveParameter(Strings.DiamondCurvesParam(), Strings.DiamondCurvesParam(), Strings.DiamondCurvesParam(), GH_ParamAccess.list);
            pManager.AddCurveParameter(Strings.DiagonalCurvesParam(), Strings.DiagonalCurvesParam(), Strings.DiagonalCurvesParam(), GH_ParamAccess.list);
            pManager.AddPointParameter(Strings.PointsParam(), Strings.PointsParam(), Strings.PointsDescription(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Surface S = null;
            DA.GetData(0, ref S); if (S == null || !S.IsValid) return;

            int N = 0;
            int M = 0;
            var PU = new List<double>();
            var PV = new List<double>();
            var OnBoundary = true;

            DA.GetData(1, ref N);
            DA.GetData(2, ref M);
            DA.GetDataList(3, PU);
            DA.GetDataList(4, PV);
            DA.GetData(5, ref OnBoundary);

            // Both directions are reparameterized to 0..1, so i/N in count mode and the raw list
            // values in parameter mode are normalized parameters; PU = {0, 0.5, 1} spans the whole
            // surface in U. This changes the domain of S itself.
            S.SetDomain(0, new Interval(0.0, 1.0));
            S.SetDomain(1, new Interval(0.0, 1.0));

            bool On = OnBoundary;
            List<Point3d> pts = new List<Point3d>();
            Mesh mesh = new Mesh();
            List<Point3d> vertices = new List<Point3d>();
            // With N = M = 2 there are 9 points: indices 0–2 on the bottom row, 3–5 in the middle
            // and 6–8 on top, sampled at u, v in {0, 0.5, 1}.
            if (N * M > 0)
            {
                Message = Strings.CountModeMessage();
                for (int j = 0; j <= M; j++)
                {
                    for (int i = 0; i <= N; i++)
                    {
                        Point3d D = S.PointAt((double)i / (double)N, (double)j / (double)M);
                        mesh.Vertices.Add(D);
                        vertices.Add(D);
                        // Points with i + j odd are kept; in the 3×3 grid these are 1, 3, 5 and 7.
                        if ((i % 2 == 0 && j % 2 == 1) ||
                            (i % 2 == 1 && j % 2 == 0))
                            pts.Add(D);
                    }
                }
            }
            else if (PU.Count * PV.Count > 0)
            {
                Message = Strings.ParameterModeMessage();
                for (int j = 0; j < PV.Count; j++)
                {
                    for (int i = 0; i < PU.Count; i++)
                    {
                        Point3d D = S.PointAt(PU[i], PV[j]);
                        mesh.Vertices.Add(D);
                        vertices.Add(D);
                        if ((i % 2 == 0 && j % 2 == 1) ||
                            (i % 2 == 1 && j % 2 == 0))
                            pts.Add(D);
                    }
                }
                // Resetting N and M to the last index lets every step below treat parameter mode
                // exactly like count mode.
                M = PV.Count - 1;
                N = PU.Count - 1;
            }
            else
            {
                Message = Strings.NoInputMessage();
                return;
            }
            // L is the row length. Adding K steps one column right and one row up, and adding N (L
            // − 1) steps one column left and one row up.
            int L = N + 1;
            int K = N + 2;
            // Walks stop at the marked points: the left and right columns and the interior of the
            // top row. The bottom row is left unmarked because walks start there. For N = M = 2
            // the set is {0, 2, 3, 5, 6, 7, 8}.
            var VoidPoints = new HashSet<int>();
            int h = N;
            for (int i = 0; i <= M; i++)
            {
                VoidPoints.Add(i * L);
                VoidPoints.Add(h + i * L);
            }
            for (int i = 1; i < N; i++)
            {
                VoidPoints.Add(M * (N + 1) + i);
            }

            List<Polyline> c1 = new List<Polyline>();
            // These are up-right walks from odd bottom-row points. For N = 2 the walk starts at 1
            // and steps by 4 to 5 on the right column, giving 1–5. The next loop starts from odd
            // rows of the left column, giving 3–7.
            for (int i = 1; i < N; i += 2)
            {
                Polyline temp = new Polyline();
                int v = i;
                temp.Add(vertices[v]);
                do
                {
                    v = v + K;
                    temp.Add(vertices[v]);
                } while (v < vertices.Count && !VoidPoints.Contains(v));
                c1.Add(temp);
            }
            for (int i = 1; i < M; i+=2)
            {
                Polyline temp = new Polyline();
                int v = i * L;
                temp.Add(vertices[v]);
                do
                {
                    v = v + K;
                    temp.Add(vertices[v]);
                } while (v < vertices.Count && !VoidPoints.Contains(v));
                c1.Add(temp);
            }
            // These are up-left walks from odd bottom-row points using step N, giving 1–3 in the
            // 3×3 grid.
            for (int i = 1; i < N; i += 2)
            {
                Polyline temp = new Polyline();
                int v = i;
                temp.Add(vertices[v]);
                do
                {
                    v = v + N;
                    temp.Add(vertices[v]);
                } while (v < vertices.Count && !VoidPoints.Contains(v));
                c1.Add(temp);
            }

            // Up-left walks start on the right column at (N, i − 1), index i·L − 1, and must start
            // on an odd-parity point. That point has parity N + i − 1, so i begins at 1 for odd N
            // and at 2 for even N. The 3×3 grid gives 5–7, closing the diamond 1–5–7–3.
            int _Start = 1;
            if (N % 2 == 0)
                _Start = 2;
            for (int i = _Start; i <= M; i += 2)
            {
                Polyline temp = new Polyline();
                int v = i * L - 1;
                temp.Add(vertices[v]);
                do
                {
                    v = v + N;
                    temp.Add(vertices[v]);
                } while (v < vertices.Count && !VoidPoints.Contains(v));
                c1.Add(temp);
            }
            DA.SetDataList(2, c1);


            // curve on surface
            var CurvesOnSurface = new List<Polyline>();

            int _K = L;
            for (int j = 0; j <= M; j++)
            {
                for (int i = 0; i < N; i++)
                {
                    // An odd-parity point d is the left tip of a diamond whose other corners are b
                    // below right, c two columns right and a above right. Each corner that falls
                    // off the grid lowers _V from 4.
                    if ((i % 2 == 0 && j % 2 == 1) ||
                    (i % 2 == 1 && j % 2 == 0))
                    {
                        int _d = i + j * _K;
                        int _a, _b, _c;
                        int _V = 4;
                        if (j + 1 > M)
                        {
                            _a = -1; _V--;
                        }
                        else
                        {
                            _a = i + 1 + (j + 1) * _K;
                        }

                        if (j - 1 < 0)
                        {
                            _b = -1; _V--;
                        }
                        else
                        {
                            _b = i + 1 + (j - 1) * _K;
                        }

                        if (i + 2 > N)
                        {
                            _c = -1; _V--;
                        }
                        else
                        {
                            _c = i + 2 + j * _K;
                        }

                        // A full diamond becomes the quad d, b, c, a (left, bottom, right, top,
                        // counterclockwise in u, v) plus a closed curve. In the 3×3 grid only d =
                        // 3 qualifies, giving face 3, 1, 5, 7.
                        if (_V == 4)
                        {
                            mesh.Faces.AddFace(_d, _b, _c, _a);
                            CurvesOnSurface.Add(new Polyline(new Point3d[] {
                                vertices[_d], vertices[_b], vertices[_c], vertices[_a], vertices[_d] }));
                        }
                        else if (_V == 3 && On == true)
                        {
                            // With one corner missing and the flag on, the remaining three points
                            // form a half-diamond along the bottom, top or right edge, and no
                            // curve is recorded for it. With two missing, as at d = 1 or d = 7 in
                            // the 3×3 grid, nothing is added.
                            if (_b < 0)
                                mesh.Faces.AddFace(_d, _c, _a);
                            else if (_c < 0)
                                mesh.Faces.AddFace(_d, _b, _a);
                            else
                                mesh.Faces.AddFace(_d, _b, _c);
                        }

                    }
                    else
                    {
                        // Even points in column 0 are the left tip of a half-diamond on the left
                        // edge, made from the point above, the point below and the point to the
                        // right. Both neighbours exist only for even rows with 1 ≤ j ≤ M − 1, for
                        // example j = 2 when M ≥ 3.
                        if (i == 0 && j % 2 == 0)
                        {
                            int _V = 3;
                            int _a, _b, _c;
                            if (j + 1 > M)
                            {
                                _a = -1; _V--;
                            }
                            else
                            {
                                _a = i + (j + 1) * _K;
                            }

                            if (j - 1 < 0)
                            {
                                _b = -1; _V--;
                            }
                            else
                            {
                                _b = i + (j - 1) * _K;
                            }

                            _c = i + 1 + j * _K;
                            if (_V == 3 && On == true)
                                mesh.Faces.AddFace(_b, _c, _a);
                        }
                    }
                }
            }

            // Diamonds never reach corners whose point has even parity, so triangles fill them:
            // (0,0) always, (N,0) for even N, (0,M) for even M, and (N,M) for even N + M. The 3×3
            // grid gets 0,1,3; 1,2,5; 6,3,7 and 7,5,8, which with the middle quad cover the
            // surface.
            if (On)
            {
                mesh.Faces.AddFace(0, 1, _K);

                if (N % 2 == 0)
                    mesh.Faces.AddFace(N - 1, N, _K * 2 - 1);
                else if (M % 2 == 1)
                    mesh.Faces.AddFace((M + 1) * _K - 2, M * _K - 1, (M + 1) * _K - 1);

                if (M % 2 == 0)
                {
                    mesh.Faces.AddFace(M * _K, (M - 1) * _K, 1 + M * _K);
                    if (N % 2 == 0)
                        mesh.Faces.AddFace(N - 1 + M * _K, N + (M - 1) * _K, N + M * _K);
                }
            }

            // Without boundary faces, border vertices such as the corners are unreferenced and are
            // removed here. The curve and point outputs read from the separate vertices list, so
            // they are unaffected.
            mesh.Vertices.CullUnused();
            mesh.Normals.ComputeNormals();
            DA.SetData(0, mesh);
            DA.SetDataList(1, CurvesOnSurface);
            DA.SetDataList(3, pts);
            vertices.Clear();
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Icons.DiamondSrf(); }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.DiamondSrfId()); }
        }
    }
}
