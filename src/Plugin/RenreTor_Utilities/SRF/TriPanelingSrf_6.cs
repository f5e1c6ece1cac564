/*
 * Samples an evenly spaced (xCount+1) × (yCount+1) grid on the surface after normalising its
 * domains, and outputs the grid as polylines in both directions plus a mesh. With Close off, the
 * mesh has one quad per cell. With Close on, each cell is split into two triangles along a
 * diagonal chosen by Downward, and polylines along those diagonals go to output 3. Mesh vertices
 * are added row by row from the second polyline family, so grid point (i,j) has index
 * j*(xCount+1)+i, which the face loop relies on. Extract adds up/down sliders for the Close and
 * Downward inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Geometry;
using RenreTor.Helper.GH;

namespace RenreTor.Srf
{
    public class TriPanelingSrf_6 : Component_ClickIcon, ICategoryIndex
    {
        /// <summary>
        /// GH cat 및 subCat에서 어느 순서에 있는지 결정
        /// </summary>
        public ushort CategoryIndex { get { return 6; } }

        public TriPanelingSrf_6()
          : base(BOZH.NAME_TriPaneling, BOZH.NAME_TriPaneling_AL, BOZH.DES_TriPaneling, BOZH.CATEGORY, BOZH.SUBCATEGORY)
        {
        }

        /// <summary>
        /// Calls UpdateChecker.Check and, when PluginInfo.IsPreview is set, shows a blank-level
        /// runtime message.
        /// </summary>
        public override void AddedToDocument(GH_Document document)//gh파일이 열리는 경우에도 호출됨. 
        {
            UpdateChecker.Check();
            if (PluginInfo.IsPreview)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, BOZH.PreviewVersion);
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter(BOZH.Surface, BOZH.Surface, BOZH.Surface, GH_ParamAccess.item);
            pManager.AddIntegerParameter(BOZH.Srf_XCount, BOZH.Srf_XCount, BOZH.Srf_XCount, GH_ParamAccess.item, 2);
            pManager.AddIntegerParameter(BOZH.Srf_YCount, BOZH.Srf_YCount, BOZH.Srf_YCount, GH_ParamAccess.item, 2);
            pManager.AddBooleanParameter(BOZH.Srf_Close, BOZH.Srf_Close, BOZH.Srf_Close, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(BOZH.Srf_Downward, BOZH.Srf_Downward, BOZH.DES_TriPaneling_Input_Downward, GH_ParamAccess.item, false);
        }
        public override void Extract(float paramHeight, float componentWidth, GH_Document document)
        {
            UISlider.CreateUpDownSlider(document, Params.Input[3], -componentWidth * 0.5f, 0, out _, out _, BOZH.Srf_CloseSlider, true);
            UISlider.CreateUpDownSlider(document, Params.Input[4], -componentWidth * 0.5f, 0, out _, out _, BOZH.Srf_Downward, false);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(BOZH.Ouput_Mesh, BOZH.Ouput_Mesh, BOZH.Ouput_Mesh, GH_ParamAccess.item);
            pManager.AddCurveParameter(BOZH.Ouput_PolylineX, BOZH.Ouput_PolylineX, BOZH.Ouput_PolylineX, GH_ParamAccess.list);
            pManager.AddCurveParameter(BOZH.Ouput_PolylineY, BOZH.Ouput_PolylineY, BOZH.Ouput_PolylineY, GH_ParamAccess.list);
            pManager.AddCurveParameter(BOZH.Ouput_PolylineDiagonal, BOZH.Ouput_PolylineDiagonal, BOZH.Ouput_PolylineDiagonal, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Surface srf = null;
            int xCount = 0;
            int yCount = 0;
            bool closed = false;
            bool downward = false;

            DA.GetData(0, ref srf);
            DA.GetData(1, ref xCount);
            DA.GetData(2, ref yCount);
            DA.GetData(3, ref closed);
            DA.GetData(4, ref downward);

            // A zero count ends the solve with no outputs, since the counts are the divisors of
            // the grid fractions below.
            if (srf == null || !srf.IsValid || xCount * yCount == 0)
                return;

            srf.SetDomain(0, new Interval(0, 1));
            srf.SetDomain(1, new Interval(0, 1));


            List<Polyline> x = new List<Polyline>();
            List<Polyline> y = new List<Polyline>();
            Mesh mesh = new Mesh();

            // x[i] holds the points at u = i/xCount for every v, so x[i][j] is grid point (i,j).
            // With xCount 2, the u values are 0, 0.5 and 1.
            for (int i = 0; i <= xCount; i++)
            {
                double xt = (double)i / xCount;
                Polyline polylineX = new Polyline(xCount + 1);

                for (int j = 0; j <= yCount; j++)
                {
                    double yt = (double)j / yCount;
                    polylineX.Add(srf.PointAt(xt, yt));
                }
                x.Add(polylineX);
            }

            DA.SetDataList(1, x);

            // Each y[j] is row j gathered from the x polylines. Appending rows in order gives
            // index j*(xCount+1)+i, so (1,1) is 4 when xCount is 2.
            for (int j = 0; j <= yCount; j++)
            {
                Polyline polylineY = new Polyline(yCount + 1);
                for (int i = 0; i <= xCount; i++)
                {
                    polylineY.Add(x[i][j]);
                }
                y.Add(polylineY);
                mesh.Vertices.AddVertices(polylineY);
            }

            DA.SetDataList(2, y);

            for (int j = 0; j < yCount; j++)
            {
                int rowStart = j * (xCount + 1);
                int nextRowStart = (j + 1) * (xCount + 1);

                for (int i = 0; i < xCount; i++)
                {
                    if (!closed)
                    {
                        // Open mode makes one quad per cell through (i,j), (i+1,j), (i+1,j+1),
                        // (i,j+1).
                        mesh.Faces.AddFace(rowStart + i, rowStart + i + 1, nextRowStart + i + 1, nextRowStart + i);
                    }
                    else
                    {
                        if (downward)
                        {
                            // Downward splits along (i,j)–(i+1,j+1); with xCount 2, the first cell
                            // becomes 0,1,4 and 0,4,3.
                            mesh.Faces.AddFace(rowStart + i, rowStart + i + 1, nextRowStart + i + 1);
                            mesh.Faces.AddFace(rowStart + i, nextRowStart + i + 1, nextRowStart + i);
                        }
                        else
                        {
                            // Otherwise the split runs along (i+1,j)–(i,j+1), and the first cell
                            // becomes 0,1,3 and 4,3,1.
                            mesh.Faces.AddFace(rowStart + i, rowStart + i + 1, nextRowStart + i);
                            mesh.Faces.AddFace(nextRowStart + i + 1, nextRowStart + i, rowStart + i + 1);
                        }
                    }
                }
            }

            DA.SetData(0, mesh);

            if (closed)
            {
                // The diagonal walks index s[a][b] with a along the longer side. When yCount is
                // larger, the counts are swapped and y is used, since y[a][b] is grid point (b,a).
                // After this, xCount ≥ yCount.
                var s = x;
                bool swap = false;

                if (yCount > xCount)
                {
                    int tmp = yCount; yCount = xCount; xCount = tmp;
                    s = y;
                    swap = true;
                }

                List<Polyline> plineDia = new List<Polyline>();
                //역방향 상 대각선 아랫줄-윗줄연결 polyline
                for (int xh = 1; xh <= xCount; xh++)
                {
                    // The first family has one diagonal per a = xh on the b = 0 side, capped at
                    // yCount steps. Without Downward it walks s[xh-i][i], matching the
                    // (i+1,j)–(i,j+1) split; with xCount = yCount = 2, xh = 2 gives s[2][0],
                    // s[1][1], s[0][2].
                    var s_count = Math.Min(xh, yCount); // 인덱스 벗어나지 않도록 처리
                    Polyline tempPline = new Polyline(s_count + 1);

                    for (int i = 0; i <= s_count; i++)
                    {
                        if (downward) tempPline.Add(s[xCount - xh + i][i]);
                        else tempPline.Add(s[xh - i][i]);
                    }
                    plineDia.Add(tempPline);
                }

                //역방향 상 대각선 윗줄-아랫줄연결 polyline
                for (int xh = yCount - 1; xh > 0; xh--)
                {
                    // The second family holds the diagonals ending on the b = yCount side that the
                    // first loop did not reach, and here s_count equals xh. With xCount = yCount =
                    // 2 and no Downward, xh = 1 gives s[2][1], s[1][2].
                    var s_count = Math.Min(xh, yCount); // 인덱스 벗어나지 않도록 처리
                    Polyline tempPline = new Polyline(s_count + 1);

                    for (int i = s_count; i >= 0; i--)
                    {
                        if (downward) tempPline.Add(s[xh - i][yCount - i]);
                        else tempPline.Add(s[xCount - xh + i][yCount - i]);
                    }
                    plineDia.Add(tempPline);
                }

                // After a swap, the order of the diagonal list is reversed.
                if(swap)
                    plineDia.Reverse();

                // Output 3 is only set when Close is on.
                DA.SetDataList(3, plineDia);
            }
        }

        protected override System.Drawing.Bitmap Icon { get { return RenreTor.Properties.Resources.TriPaneling; } }
        public override Guid ComponentGuid { get { return new Guid(BOZH.COMPONENTID_TriPaneling); } }
    }
}
