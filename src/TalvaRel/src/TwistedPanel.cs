/*
 * Turns a surface into a diamond panel mesh by sampling a grid, evenly from N and M or at explicit
 * U and V parameters, and indexing that flat grid. From it come diamond quads, optional boundary
 * triangles, the diagonal polylines along the diamond edges and the checkerboard of diamond tip
 * points. All later steps assume vertex index row*(N+1)+column.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TalvaRel.Properties;
using TalvaRel.Utilities;
using TalvaRel.norsaDex;

namespace TalvaRel
{
	public class DiamondSrf : GH_Component, ICategoryIndex
	{
		public ushort CategoryIndex => 5;

		public DiamondSrf()
			: base(Resources.CalreRaDiamond_Name, Resources.CalreRaDiamond_NickName, Resources.CalreRaDiamond_Description, Resources.CategoryName, Resources.SubCategoryName_Paneling)
		{
		}

		public override void AddedToDocument(GH_Document document)
		{
			GH_ComponentHelpers.CheckExpireDay();
			if (GH_ComponentHelpers.SetExpired)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Resources.WarningMessage_Expired);
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddSurfaceParameter(Resources.GH_Parameter_Srf_Name, Resources.GH_Parameter_Srf_Name, Resources.GH_Parameter_Srf_Description, GH_ParamAccess.item);
			pManager.AddIntegerParameter(Resources.GH_Parameter_N_Name, Resources.GH_Parameter_N_Name, Resources.GH_Parameter_N_Description, GH_ParamAccess.item, 2);
			pManager[1].Optional = true;
			pManager.AddIntegerParameter(Resources.GH_Parameter_M_Name, Resources.GH_Parameter_M_Name, Resources.GH_Parameter_M_Description, GH_ParamAccess.item, 2);
			pManager[2].Optional = true;
			// The U and V lists are read only when N*M is not positive, for example when N or M is
			// wired to 0.
			pManager.AddNumberParameter(Resources.GH_Parameter_U_Name, Resources.GH_Parameter_U_Name, Resources.GH_Parameter_U_Description, GH_ParamAccess.list);
			pManager[3].Optional = true;
			pManager.AddNumberParameter(Resources.GH_Parameter_V_Name, Resources.GH_Parameter_V_Name, Resources.GH_Parameter_V_Description, GH_ParamAccess.list);
			pManager[4].Optional = true;
			pManager.AddBooleanParameter(Resources.GH_Parameter_usTriAngle_Name, Resources.GH_Parameter_usTriAngle_Name, Resources.GH_Parameter_usTriAngle_Description, GH_ParamAccess.item, true);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddMeshParameter(Resources.GH_Parameter_Mesh_Output_Name, Resources.GH_Parameter_Mesh_Output_Name, Resources.GH_Parameter_Mesh_Output_Name, GH_ParamAccess.item);
			pManager.AddCurveParameter(Resources.GH_Parameter_UIsoCurve_Name, Resources.GH_Parameter_UIsoCurve_Name, Resources.GH_Parameter_UIsoCurve_Name, GH_ParamAccess.list);
			pManager.AddCurveParameter(Resources.GH_Parameter_VIsoCurve_Name, Resources.GH_Parameter_VIsoCurve_Name, Resources.GH_Parameter_VIsoCurve_Name, GH_ParamAccess.list);
			pManager.AddPointParameter(Resources.GH_Parameter_Vertex_Name, Resources.GH_Parameter_Vertex_Name, Resources.GH_Parameter_Vertex_Description, GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Surface inSrf = null;
			DA.GetData(0, ref inSrf);
			if (inSrf == null || !inSrf.IsValid)
				return;
			int N = 0;
			int M = 0;
			var U = new List<double>();
			var V = new List<double>();
			var tri = true;
			DA.GetData(1, ref N);
			DA.GetData(2, ref M);
			DA.GetDataList(3, U);
			DA.GetDataList(4, V);
			DA.GetData(5, ref tri);
			inSrf.SetDomain(0, new Interval(0, 1));
			inSrf.SetDomain(1, new Interval(0, 1));
			var ifAddIsoCurve = tri;
			var pts = new List<Point3d>();
			var mesh = new Mesh();
			var isoPts = new List<Point3d>();
			if (N * M > 0)
			{
				Message = Resources.MessageN_M;
				for (int i = 0; i <= M; i++)
				{
					for (int j = 0; j <= N; j++)
					{
						// Row i, column j is stored at i*(N+1)+j in both the mesh and isoPts;
						// points with i+j odd are diamond tips, for N=M=2 indices 1, 3, 5 and 7.
						var pt = inSrf.PointAt((double)j / N, (double)i / M);
						mesh.Vertices.Add(pt);
						isoPts.Add(pt);

						if ((j % 2 == 0 && i % 2 == 1) || (j % 2 == 1 && i % 2 == 0))
							pts.Add(pt);
					}
				}
			}
			else if (U.Count * V.Count > 0)
			{
				Message = Resources.MessageU_V;
				for (int i = 0; i < V.Count; i++)
				{
					for (int j = 0; j < U.Count; j++)
					{
						var pt = inSrf.PointAt(U[j], V[i]);
						mesh.Vertices.Add(pt);
						isoPts.Add(pt);
						if ((j % 2 == 0 && i % 2 == 1) || (j % 2 == 1 && i % 2 == 0))
							pts.Add(pt);
					}
				}
				// Rewriting N and M as the last column and row index lets the isoline and face
				// code treat both sampling modes alike.
				M = V.Count - 1;
				N = U.Count - 1;
			}
			else
			{
				Message = Resources.ErrorMessage;
				return;
			}

			//isoline
			var NN = N + 1;
			var Nn = N + 2;
			// v4line holds the stop indices: the left column i*NN, the right column N+i*NN and the
			// top row's interior; every walk below starts on the bottom row or a side and moves
			// upward.
			var v4line = new HashSet<int>();
			var index = N;
			for (var i = 0; i <= M; i++)
			{
				v4line.Add(i * NN);
				v4line.Add(index + i * NN);
			}

			for (var i = 1; i < N; i++)
				v4line.Add(M * (N + 1) + i);

			var pis0 = new List<Polyline>();
			// Adding Nn=N+2 steps one row up and one column right until a boundary index; for
			// N=M=2, with stops {0,2,3,5,6,7,8}, the walk from 1 gives [1,5], and the next loop's
			// walk from 3 gives [3,7].
			for (var i = 1; i < N; i += 2)
			{
				var polyline = new Polyline();
				var index2 = i;
				polyline.Add(isoPts[index2]);
				do
				{
					index2 += Nn;
					polyline.Add(isoPts[index2]);
				} while (index2 < isoPts.Count && !v4line.Contains(index2));

				pis0.Add(polyline);
			}

			for (var i = 1; i < M; i += 2)
			{
				var polyline = new Polyline();
				var tmp1 = i * NN;
				polyline.Add(isoPts[tmp1]);
				do
				{
					tmp1 += Nn;
					polyline.Add(isoPts[tmp1]);
				} while (tmp1 < isoPts.Count && !v4line.Contains(tmp1));

				pis0.Add(polyline);
			}

			// Adding N=NN-1 steps one row up and one column left; for N=M=2 this gives [1,3].
			for (var i = 1; i < N; i += 2)
			{
				var polyline = new Polyline();
				var tmp1 = i;
				polyline.Add(isoPts[tmp1]);
				do
				{
					tmp1 += N;
					polyline.Add(isoPts[tmp1]);
				} while (tmp1 < isoPts.Count && !v4line.Contains(tmp1));

				pis0.Add(polyline);
			}

			// i*NN-1 is the right-column point of row i-1, and the start row follows N's parity so
			// each walk starts on a tip point; for N=M=2, i=2 gives [5,7].
			var tmpIndex = 1;
			if (N % 2 == 0)
				tmpIndex = 2;
			for (var i = tmpIndex; i <= M; i += 2)
			{
				var polyline = new Polyline();
				var tmp1 = i * NN - 1;
				polyline.Add(isoPts[tmp1]);
				do
				{
					tmp1 += N;
					polyline.Add(isoPts[tmp1]);
				} while (tmp1 < isoPts.Count && !v4line.Contains(tmp1));

				pis0.Add(polyline);
			}

			DA.SetDataList(2, pis0);

			var pis = new List<Polyline>();

			var allN = NN;
			for (var i = 0; i <= M; i++)
			{
				for (var j = 0; j < N; j++)
				{
					// For tip a at (j,i), b is one up-right, c one down-right and d two to the
					// right, and f counts those that exist; with N=M=2, i=1, j=0 gives the quad
					// (3,1,5,7), and only full diamonds get a closed outline in pis.
					if ((j % 2 == 0 && i % 2 == 1) || (j % 2 == 1 && i % 2 == 0))
					{
						var a = j + i * allN;
						int b, c, d;
						var f = 4;
						if (i + 1 > M)
						{
							b = -1;
							f -= 1;
						}
						else
						{
							b = j + 1 + (i + 1) * allN;
						}

						if (i - 1 < 0)
						{
							c = -1;
							f -= 1;
						}
						else
						{
							c = j + 1 + (i - 1) * allN;
						}

						if (j + 2 > N)
						{
							d = -1;
							f -= 1;
						}
						else
						{
							d = j + 2 + i * allN;
						}

						if (f == 4)
						{
							mesh.Faces.AddFace(a, c, d, b);
							pis.Add(new Polyline(new[] { isoPts[a], isoPts[c], isoPts[d], isoPts[b], isoPts[a] }));
						}
						else if (f == 3 && ifAddIsoCurve)
						{
							if (c < 0)
							{
								mesh.Faces.AddFace(a, d, b);
							}
							else if (d < 0)
							{
								mesh.Faces.AddFace(a, c, b);
							}
							else
							{
								mesh.Faces.AddFace(a, c, d);
							}
						}
					}
					else if (j == 0 && i % 2 == 0)
					{
						//面不规则情况
						var f = 3;
						int a, d;
						if (i + 1 > M)
						{
							a = -1;
							f -= 1;
						}
						else
						{
							a = j + (i + 1) * allN;
						}

						if (i - 1 < 0)
						{
							d = -1;
							f -= 1;
						}
						else
						{
							d = j + (i - 1) * allN;
						}

						var b = j + 1 + i * allN;

						if (f == 3 && ifAddIsoCurve)
						{
							mesh.Faces.AddFace(d, b, a);
						}
					}
				}
			}

			// Fills grid corners the loops skip; for N=M=2 this adds (0,1,3), (1,2,5), (6,3,7) and
			// (7,5,8).
			if (ifAddIsoCurve)
			{
				mesh.Faces.AddFace(0, 1, NN);
				if (N % 2 == 0)
					mesh.Faces.AddFace(N - 1, N, NN + NN - 1);
				else if (M % 2 == 1)
					mesh.Faces.AddFace((M + 1) * NN - 2, M * NN - 1, (M + 1) * NN - 1);
				if (M % 2 == 0)
				{
					mesh.Faces.AddFace(M * NN, (M - 1) * NN, 1 + M * NN);
					if (N % 2 == 0)
						mesh.Faces.AddFace((N - 1) + M * NN, N + (M - 1) * NN, N + M * NN);
				}
			}

			// Culling removes unused grid points such as diamond centres and renumbers mesh
			// vertices; isoPts, pts and the polylines hold their own Point3d values.
			mesh.Vertices.CullUnused();
			mesh.Normals.ComputeNormals();
			DA.SetData(0, mesh);
			DA.SetDataList(1, pis);

			//顶点
			DA.SetDataList(3, pts);
			isoPts.Clear();
		}

		protected override System.Drawing.Bitmap Icon => Resources.DiamondPanel;

		public override Guid ComponentGuid => new Guid(Resources.Guid_CalreRaDiamond);
	}
}
