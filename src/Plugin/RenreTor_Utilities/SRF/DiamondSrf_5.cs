/*
 * Builds a diamond panelling of a surface: it samples a grid of points, then makes a rhombus face
 * at every grid point whose column plus row is odd, using its neighbours to the right, above-right
 * and below-right. The grid comes either from X and Y counts (even spacing) or from explicit u and
 * v parameter lists. Points are stored row by row, so point (x,y) has index x + y*(appXCount+1) in
 * both points and the mesh vertices. Border triangles are added only when Close is true. Output 0
 * gets the mesh, output 1 the closed rhombus outlines, output 2 straight diagonal polylines traced
 * through the grid, and output 3 the odd-parity points.
 */
using RenreTor.Midi;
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
    public class DiamondSrf_5 : GH_Component, ICategoryIndexed
    {
        /// <summary>
        /// GH cat 및 subCat에서 어느 순서에 있는지 결정
        /// </summary>
        public ushort CategoryIndex { get { return 5; } }

        public DiamondSrf_5()
          : base(BOZH.NAME_DIAMONDSRF, BOZH.NAME_DIAMONDSRF_AL, BOZH.DES_DIAMONDSRF, BOZH.CATEGORY, BOZH.SUBCATEGORY)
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
            // Count mode needs both counts nonzero, so leaving either at its default 0 falls
            // through to the ratio lists.
            pManager.AddIntegerParameter(BOZH.I_XCount, BOZH.I_XCount, BOZH.I_XCount, GH_ParamAccess.item, 0); pManager[1].Optional = true;
            pManager.AddIntegerParameter(BOZH.I_YCount, BOZH.I_YCount, BOZH.I_YCount, GH_ParamAccess.item, 0); pManager[2].Optional = true;
            // Ratio values are used directly as surface parameters once the domain is 0..1, so
            // they are expected to lie in that range. Each X value makes one column and each Y
            // value makes one row.
            pManager.AddNumberParameter(BOZH.D_XRatios, BOZH.D_XRatios, BOZH.D_XRatios, GH_ParamAccess.list); pManager[3].Optional = true;
            pManager.AddNumberParameter(BOZH.D_YRatios, BOZH.D_YRatios, BOZH.D_YRatios, GH_ParamAccess.list); pManager[4].Optional = true;
            pManager.AddBooleanParameter(BOZH.B_Close, BOZH.B_Close, BOZH.B_Close, GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(BOZH.Mesh, BOZH.Mesh, BOZH.Mesh, GH_ParamAccess.item);
            pManager.AddCurveParameter(BOZH.Curve, BOZH.Curve, BOZH.Curve, GH_ParamAccess.list);
            pManager.AddCurveParameter(BOZH.Geodesic, BOZH.Geodesic, BOZH.Geodesic, GH_ParamAccess.list);
            pManager.AddPointParameter(BOZH.Point, BOZH.Point, BOZH.DES_DIAMONDSRF_Point, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Surface srf = null;
            DA.GetData(0, ref srf);
            // A missing or invalid surface ends the solve with no outputs.
            if (srf == null || !srf.IsValid)
            {
                return;
            }
            int appXCount = 0, appYCount = 0;
            List<double> xRatio = new List<Double>(), yRatio = new List<Double>();
            bool closed = true;

            DA.GetData(1, ref appXCount);
            DA.GetData(2, ref appYCount);
            DA.GetDataList(3, xRatio);
            DA.GetDataList(4, yRatio);
            DA.GetData(5, ref closed);

            // Normalising both domains lets fractions like x/appXCount and raw ratio values
            // address the surface without scaling.
            srf.SetDomain(0, new Interval(0, 1));
            srf.SetDomain(1, new Interval(0, 1));
            bool isClosed = closed;

            List<Point3d> colorLine = new List<Point3d>();
            Mesh mesh = new Mesh();

            List<Point3d> points = new List<Point3d>();

            // Counts win over ratio lists when their product is positive. X=4, Y=2 gives 5 × 3 =
            // 15 points at u = x/4, v = y/2, and Message shows which mode is active.
            if (appXCount * appYCount > 0)
            {
                base.Message = BOZH.M_XandYCount;
                for (int y = 0; y <= appYCount; y++)
                {
                    for (int x = 0; x <= appXCount; x++)
                    {
                        Point3d pt = srf.PointAt((double)x / appXCount, (double)y / appYCount);
                        mesh.Vertices.Add(pt);
                        points.Add(pt);

                        // Points with x+y odd, such as (1,0) and (0,1), have the parity the face
                        // loop uses for rhombus left corners.
                        if (x % 2 == 0 && y % 2 == 1 || x % 2 == 1 && y % 2 == 0)
                        {
                            colorLine.Add(pt);
                        }
                    }
                }
            }
            else if (xRatio.Count * yRatio.Count > 0)
            {
                base.Message = BOZH.M_XandYRatio;
                for (int y = 0; y < yRatio.Count; y++)
                {
                    for (int x = 0; x < xRatio.Count; x++)
                    {
                        Point3d pt = srf.PointAt(xRatio[x], yRatio[y]);
                        mesh.Vertices.Add(pt);
                        points.Add(pt);

                        if (x % 2 == 0 && y % 2 == 1 || x % 2 == 1 && y % 2 == 0)
                        {
                            colorLine.Add(pt);
                        }
                    }
                }
                // Turning list lengths into segment counts lets the index arithmetic below serve
                // both modes. Five X ratios give appXCount = 4, the same as an X count of 4.
                appYCount = yRatio.Count - 1;
                appXCount = xRatio.Count - 1;
            }
            else
            {
                // With neither input usable, the message is cleared and nothing is output.
                base.Message = BOZH.none;
                return;
            }

            // appXCount1 is the row length. Adding appXCount2 to an index moves one row up and one
            // column right, and adding appXCount moves one row up and one column left.
            int appXCount1 = appXCount + 1;
            int appXCount2 = appXCount + 2;

            // These are the indices where a diagonal walk must stop: the left column, the right
            // column and the interior of the top row. Walks only move upward, so the bottom row is
            // not needed.
            HashSet<int> borderPointIndexes = new HashSet<int>();

            // With appXCount = 4 and appYCount = 2 (row length 5), this adds 0, 5, 10 and 4, 9,
            // 14.
            for (int i = 0; i <= appYCount; i++) { borderPointIndexes.Add(i * appXCount1); borderPointIndexes.Add(appXCount + i * appXCount1); }
            // In the same example, this adds 11, 12 and 13 from the top row.
            for (int i = 1; i < appXCount; i++) { borderPointIndexes.Add(appYCount * (appXCount + 1) + i); }

            //인접면 스트레이트라인 생성
            List<Polyline> plineDiaSI = new List<Polyline>();
            // Up-right walks start at odd columns of the bottom row and step by appXCount2 until
            // they reach a stop index. In the 4 × 2 example, column 1 gives 1 → 7 → 13. The
            // do-while always takes at least one step.
            for (int i = 1; i < appXCount; i += 2)
            {
                Polyline polyline = new Polyline();
                int j = i;
                polyline.Add(points[j]);
                do
                {
                    j += appXCount2;
                    polyline.Add(points[j]);
                }
                while (j < points.Count && !borderPointIndexes.Contains(j));

                plineDiaSI.Add(polyline);
            }
            // Up-right walks also start from odd rows of the left column; in the example, row 1
            // gives 5 → 11.
            for (int i = 1; i < appYCount; i += 2)
            {
                Polyline polyline = new Polyline();
                int j = i * appXCount1;
                polyline.Add(points[j]);
                do
                {
                    j += appXCount2;
                    polyline.Add(points[j]);
                }
                while (j < points.Count && !borderPointIndexes.Contains(j));

                plineDiaSI.Add(polyline);
            }
            // Up-left walks start from odd bottom-row columns and step by appXCount. In the
            // example, column 1 gives 1 → 5 and column 3 gives 3 → 7 → 11.
            for (int i = 1; i < appXCount; i += 2)
            {
                Polyline polyline = new Polyline();
                int j = i;
                polyline.Add(points[j]);
                do
                {
                    j += appXCount;
                    polyline.Add(points[j]);
                }
                while (j < points.Count && !borderPointIndexes.Contains(j));

                plineDiaSI.Add(polyline);
            }

            // i*appXCount1 - 1 is the right-column point of row i-1, so start picks right-column
            // points whose x+y is odd. That is row 0 when appXCount is odd and row 1 when it is
            // even; in the example this gives 9 → 13.
            int start = 1; if (appXCount % 2 == 0) start = 2;
            for (int i = start; i <= appYCount; i += 2)
            {
                Polyline polyline = new Polyline();
                int j = i * appXCount1 - 1;
                polyline.Add(points[j]);
                do
                {
                    j += appXCount;
                    polyline.Add(points[j]);
                }
                while (j < points.Count && !borderPointIndexes.Contains(j));

                plineDiaSI.Add(polyline);
            }

            // Output 2 takes these diagonal walks.
            DA.SetDataList(2, plineDiaSI);

            List<Polyline> geodesics = new List<Polyline>();
            int intX = appXCount1;
            // Each grid point with i+j odd and i < appXCount is the left corner v0 of a rhombus.
            // Its other corners are v2 (one right, one down), v3 (two right) and v1 (one right,
            // one up). In the 4 × 2 example, (1,0) has no v2, leaving v0=1, v3=3 and v1=7.
            for (int j = 0; j <= appYCount; j++)
            {
                for (int i = 0; i < appXCount; i++)
                {
                    if (i % 2 == 0 && j % 2 == 1 || i % 2 == 1 && j % 2 == 0)
                    {
                        int v0 = i + j * intX; // Index of corner
                        int v1; // Index of next corner clockwise
                        int v2; // Index of next corner clockwise
                        int v3;
                        int vertexCount = 4;

                        // A neighbour outside the grid is marked -1 and lowers vertexCount. Border
                        // rhombi therefore become triangles, and corner ones with two missing
                        // neighbours get no face here.
                        if (j + 1 > appYCount) { v1 = -1; vertexCount--; } else v1 = i + 1 + (j + 1) * intX;
                        if (j - 1 < 0) { v2 = -1; vertexCount--; } else v2 = i + 1 + (j - 1) * intX;
                        if (i + 2 > appXCount) { v3 = -1; vertexCount--; } else v3 = i + 2 + j * intX;

                        if (vertexCount == 4)
                        {
                            // The face runs left, bottom, right, top, and the same points closed
                            // back to v0 form the outline sent to output 1.
                            mesh.Faces.AddFace(v0, v2, v3, v1);
                            geodesics.Add(new Polyline(new Point3d[] {
                                points[v0],
                                points[v2],
                                points[v3],
                                points[v1],
                                points[v0]
                            }));
                        }
                        else if (vertexCount == 3 && isClosed)
                        {
                            if (v2 < 0) mesh.Faces.AddFace(v0, v3, v1); // 아랫줄에 없는 경우
                            else if (v3 < 0) mesh.Faces.AddFace(v0, v2, v1); // 오른쪽에 없는 경우
                            else mesh.Faces.AddFace(v0, v2, v3); // 왼쪽 위에 없는 경우
                        }
                    }
                    else if (i == 0 && j % 2 == 0)
                    {
                        // Even rows of the left column are not rhombus corners; here they close
                        // the left edge with a triangle through the points below, right and above.
                        // With row length 5, row 2 gives 5, 11, 15.
                        int v1, v2, v3;
                        int vertexCount = 3;

                        if (j + 1 > appYCount) { v1 = -1; vertexCount--; } else v1 = i + (j + 1) * intX;
                        if (j - 1 < 0) { v2 = -1; vertexCount--; } else v2 = i + (j - 1) * intX;
                        v3 = i + 1 + j * intX;

                        // The bottom and top rows lack a neighbour below or above, so their
                        // left-edge triangles come from the corner faces after the loop.
                        if (vertexCount == 3 && isClosed) mesh.Faces.AddFace(v2, v3, v1);
                    }
                }
            }

            // These are the corner triangles the loops above leave out; which ones are added
            // depends on the parity of the two counts.
            if (isClosed)
            {
                // This is the bottom-left corner, e.g. 0, 1, 5 for row length 5.
                mesh.Faces.AddFace(0, 1, intX);

                if (appXCount % 2 == 0)
                {
                    // This is the bottom-right corner when appXCount is even; a count of 4 gives
                    // 3, 4, 9.
                    mesh.Faces.AddFace(appXCount - 1, appXCount, intX * 2 - 1);
                }
                else if (appYCount % 2 == 1)
                {
                    // This is the top-right corner when appXCount and appYCount are both odd;
                    // appXCount 3 and appYCount 1 give 6, 3, 7.
                    mesh.Faces.AddFace((appYCount + 1) * intX - 2, (appYCount) * intX - 1, (appYCount + 1) * intX - 1); // 반대편 엣지 가장자리
                }

                if (appYCount % 2 == 0)
                {
                    // This is the top-left corner when appYCount is even; the 4 × 2 example gives
                    // 10, 5, 11.
                    mesh.Faces.AddFace((appYCount) * intX, (appYCount - 1) * intX, 1 + appYCount * intX);

                    if (appXCount % 2 == 0)
                    {
                        // This is the top-right corner when both counts are even; the 4 × 2
                        // example gives 13, 9, 14.
                        mesh.Faces.AddFace(appXCount - 1 + appYCount * intX, appXCount + (appYCount - 1) * intX, appXCount + appYCount * intX);
                    }
                }
            }

            // Culling runs only after every index-based face has been added, and drops grid points
            // that no face uses, as happens with Close off. The point outputs come from their own
            // lists and keep every sampled point.
            mesh.Vertices.CullUnused();
            mesh.Normals.ComputeNormals();

            DA.SetData(0, mesh);
            DA.SetDataList(1, geodesics);
            DA.SetDataList(3, colorLine);

            points.Clear();
        }

        protected override System.Drawing.Bitmap Icon { get { return RenreTor.Properties.Resources.DiamondSrf; } }
        public override Guid ComponentGuid { get { return new Guid(BOZH.COMPONENTID_DIAMONDSRF); } }
    }
}
