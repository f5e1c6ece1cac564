/*
 * Samples a surface on an (n+1) by (m+1) grid of normalized parameters and builds two families of
 * polylines, a quad or triangle mesh and, when triangulating, the diagonal polylines. The first
 * family is sampled directly. The second is its transpose and also supplies the mesh vertices.
 * Faces and diagonals are then built by indexing into those lists.
 */
using RenreTor.Midi;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TalvaRel.Properties;
using TalvaRel.Utilities;
using TalvaRel.norsaDex;

namespace TalvaRel
{
	public class TriPanelingSrf : Component_ClickIcon, ICategoryIndexed
	{
		public ushort CategoryIndex => 6;

		public TriPanelingSrf()
			: base(Properties.Resources.Name_NORSADEX_TriGrid, Properties.Resources.NickName_NORSADEX_TriGrid, Properties.Resources.Description_NORSADEX_TriGrid, Properties.Resources.CategoryName, Properties.Resources.SubCategoryName_Paneling)
		{
		}

		public override void AddedToDocument(GH_Document document)
		{
			GH_ComponentHelpers.CheckExpireDay();
			if(GH_ComponentHelpers.SetExpired)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Properties.Resources.WarningMessage_Expired);
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddSurfaceParameter(Properties.Resources.GH_Parameter_Surface, Properties.Resources.GH_Parameter_Surface, Properties.Resources.GH_Parameter_Surface, GH_ParamAccess.item);
			// n and m count grid cells in the two parameter directions, so the grid holds
			// (n+1)*(m+1) samples; both default to 2.
			pManager.AddIntegerParameter(Properties.Resources.GH_Parameter_n, Properties.Resources.GH_Parameter_n, Properties.Resources.GH_Parameter_n, GH_ParamAccess.item, 2);
			pManager.AddIntegerParameter(Properties.Resources.GH_Parameter_m, Properties.Resources.GH_Parameter_m, Properties.Resources.GH_Parameter_m, GH_ParamAccess.item, 2);
			pManager.AddBooleanParameter(Properties.Resources.GH_Parameter_ToTriangulate_Name, Properties.Resources.GH_Parameter_ToTriangulate_Name, Properties.Resources.GH_Parameter_ToTriangulate_Name, GH_ParamAccess.item, false);
			pManager.AddBooleanParameter(Properties.Resources.GH_Parameter_FirstTriangleRule_Name, Properties.Resources.GH_Parameter_FirstTriangleRule_Name, Properties.Resources.GH_Parameter_FirstTriangleRule_Description, GH_ParamAccess.item, false);
		}

		/// <summary>
		/// Places extracted components for the triangulate and first-triangle-rule inputs, each
		/// offset left by half the component width; the two calls differ in caption and in the
		/// final flag.
		/// </summary>
		public override void Extract(float paramHeight, float componentWidth, GH_Document document)
		{
			document.FindExtractComponents(Params.Input[3], -(componentWidth * 0.5f), 0, out var scd, out var scp_0, Properties.Resources.Panel_ControlGrids, true);

			document.FindExtractComponents(Params.Input[4], -(componentWidth * 0.5f), 0, out var _, out var _, Properties.Resources.GH_Parameter_FirstTriangleRule_Name, false);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddMeshParameter(Properties.Resources.GH_Parameter_Mesh, Properties.Resources.GH_Parameter_Mesh, Properties.Resources.GH_Parameter_Mesh, GH_ParamAccess.item);
			pManager.AddCurveParameter(Properties.Resources.GH_Parameter_UCurves, Properties.Resources.GH_Parameter_UCurves, Properties.Resources.GH_Parameter_UCurves, GH_ParamAccess.list);
			pManager.AddCurveParameter(Properties.Resources.GH_Parameter_VCurves, Properties.Resources.GH_Parameter_VCurves, Properties.Resources.GH_Parameter_VCurves, GH_ParamAccess.list);
			pManager.AddCurveParameter(Properties.Resources.GH_Parameter_XCurves, Properties.Resources.GH_Parameter_XCurves, Properties.Resources.GH_Parameter_XCurves, GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Surface inSrf = null;
			var n = 0;
			var m = 0;

			var toTri = false;
			var firstTriPlane = false;

			DA.GetData(0, ref inSrf);
			DA.GetData(1, ref n);
			DA.GetData(2, ref m);

			DA.GetData(3, ref toTri);
			DA.GetData(4, ref firstTriPlane);

			// A zero in either count returns before any output is set.
			if (inSrf == null || !inSrf.IsValid || n * m == 0)
				return;

			// Reparameterizing both directions to [0,1] makes i/n and j/m below valid parameters;
			// this changes the surface object read from the input.
			inSrf.SetDomain(0, new Interval(0, 1));
			inSrf.SetDomain(1, new Interval(0, 1));

			var uCurves = new List<Polyline>();
			var vCurves = new List<Polyline>();

			var mesh = new Mesh();
			// Row i holds m+1 points at first parameter i/n and second parameter j/m; with n=m=2,
			// row 1 samples (0.5,0), (0.5,0.5) and (0.5,1).
			for (var i = 0; i <= n; i++)
			{
				var v = (double)i / n;
				var pis = new Polyline(n + 1);

				for (var j = 0; j <= m; j++)
				{
					var u = (double)j / m;

					pis.Add(inSrf.PointAt(v, u));
				}

				uCurves.Add(pis);
			}

			DA.SetDataList(1, uCurves);

			// vCurves[i][j] equals uCurves[j][i], and adding each column's points in order makes
			// mesh vertex i*(n+1)+j that same point, which the face indices below rely on.
			for (var i = 0; i <= m; i++)
			{
				var pis = new Polyline(m + 1);

				for (var j = 0; j <= n; j++)
				{
					pis.Add(uCurves[j][i]);
				}

				vCurves.Add(pis);
				mesh.Vertices.AddVertices(pis);
			}

			DA.SetDataList(2, vCurves);

			// A cell's corners are index1+j and index1+j+1 on one vertex column and index2+j and
			// index2+j+1 on the next; for n=m=2 the first cell is 0,1,4,3, split along 0-4 when
			// firstTriPlane is true and along 1-3 otherwise.
			for (var i = 0; i < m; i++)
			{
				var index1 = i * (n + 1);
				var index2 = (i + 1) * (n + 1);
				for (var j = 0; j < n; j++)
				{
					if (toTri)
					{
						if (firstTriPlane)
						{
							mesh.Faces.AddFace(index1 + j, index1 + j + 1, index2 + j + 1);
							mesh.Faces.AddFace(index1 + j, index2 + j + 1, index2 + j);
						}
						else
						{
							mesh.Faces.AddFace(index1 + j, index1 + j + 1, index2 + j);
							mesh.Faces.AddFace(index2 + j + 1, index2 + j, index1 + j + 1);
						}
					}
					else
					{
						mesh.Faces.AddFace(index1 + j, index1 + j + 1, index2 + j + 1, index2 + j);
					}
				}
			}

			DA.SetData(0, mesh);

			if (toTri)
			{
				// After the optional swap n is the larger count and tvCurves holds n+1 polylines
				// of m+1 points, so tvCurves[row][col] stays in range for row<=n, col<=m.
				var tvCurves = uCurves;
				var changeLine = false;
				if (m > n)
				{
					//边长判断，小于*且旋转需要换曲线
					var t = m;
					m = n;
					n = t;
					tvCurves = vCurves;

					changeLine = true;
				}

				// |\/|\
				// |/\|/
				// |\/|\
				#region 绘制对角线 /
				var xLine = new List<Polyline>();

				// Each diagonal keeps row+col constant, or row-col with firstTriPlane; this loop
				// emits those starting in column 0, capped at m+1 points. With n=m=2 and
				// firstTriPlane false it yields [1][0]-[0][1] and [2][0]-[1][1]-[0][2].
				for (var i = 1; i <= n; i++)
				{
					var tmpIndex = Math.Min(i, m);
					var polyline = new Polyline(tmpIndex + 1);
					for (var j = 0; j <= tmpIndex; j++)
					{
						if (firstTriPlane)
						{
							polyline.Add(tvCurves[n - i + j][j]);
						}
						else
						{
							polyline.Add(tvCurves[i - j][j]);
						}
					}
					xLine.Add(polyline);
				}

				// The remaining diagonals end in column m; in the same example i=1 gives
				// [2][1]-[1][2], and neither loop emits the single-point corner diagonals.
				for (var i = m - 1; i > 0; i--)
				{
					var tmpIndex = Math.Min(i, m);
					var polyline = new Polyline(tmpIndex + 1);

					for (var j = tmpIndex; j >= 0; j--)
					{
						if (firstTriPlane)
						{
							polyline.Add(tvCurves[i - j][m - j]);
						}
						else
						{
							polyline.Add(tvCurves[n - i + j][m - j]);
						}
					}
					xLine.Add(polyline);
				}
				#endregion

				// Only the order of the diagonals in the list is reversed, not the points inside
				// each polyline.
				if (changeLine) xLine.Reverse();
				DA.SetDataList(3, xLine);
			}
		}

		protected override System.Drawing.Bitmap Icon => Properties.Resources.TriPaneling;

		public override Guid ComponentGuid => new Guid(Properties.Resources.Guid_NORSADEX_TriGrid);
	}
}
