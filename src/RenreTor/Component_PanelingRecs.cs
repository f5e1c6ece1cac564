/*
 * Splits a rectangular boundary into panel outlines, then offsets them and builds meshes from
 * them. The boundary's first four polyline points feed a `CreatePanelingPolyline`, which is
 * divided by the repeat lists. Each resulting face is divided again by the hole lists. From the
 * final outlines the component derives offset outlines, one mesh per panel thickened along its
 * normal, and one combined mesh of quads. `PanelingRecs_Method_Data` chooses the division mode for
 * both passes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper;
using Grasshopper.GUI;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

using System.Windows.Forms;

namespace TalvaRel
{
    public class PanelingRecs : GH_Component, ICategoryIndex
    {
        //設計分類
        public ushort CategoryIndex => 7;
        public PanelingRecs() : base(Tag.NickName_PanelingRecs, Tag.NickName_Panel, Tag.PanelingRecs_Des, Tag.Cate_RenreTor, Tag.Rhino_Offset14) { }
        public override void AddedToDocument(GH_Document document)
        {
            // Runs the shared initialisation each time the component is placed, then shows a
            // remark if `Component_Access.noAccess` is set.
            Component_Initialization.internetInitilization();
            if (Component_Access.noAccess == true)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                    Tag.Generic_Check_noAccess);
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Tag.Curve, Tag.Curve_Boundary, Tag.Panel, GH_ParamAccess.item);
            pManager.AddNumberParameter(Tag.Panel_OffsetDistance, Tag.Panel_OffsetDistance_Des, Tag.Panel_OffsetDistance, GH_ParamAccess.item, 1);
            pManager.AddNumberParameter(Tag.Panel_Height, Tag.Panel_Height_Des, Tag.Panel_Height, GH_ParamAccess.item, 1);
            pManager.AddNumberParameter(Tag.Panel_Depth, Tag.Panel_Depth_Des, Tag.Panel_Depth, GH_ParamAccess.item, 1);
            //repeat count
            pManager.AddNumberParameter(Tag.Panel_Repeat_Count, Tag.Panel_Repeat_Count_Des, Tag.Panel_Repeat_Count, GH_ParamAccess.list);
            pManager[4].Optional = true;
            //repeat height
            pManager.AddNumberParameter(Tag.Panel_Repeat_Height, Tag.Panel_Repeat_Height_Des, Tag.Panel_Repeat_Height, GH_ParamAccess.list);
            pManager[5].Optional = true;
            //hole count
            pManager.AddNumberParameter(Tag.Panel_hole_Count, Tag.Panel_hole_Count_Des, Tag.Panel_hole_Count, GH_ParamAccess.list);
            pManager[6].Optional = true;
            //hole height
            pManager.AddNumberParameter(Tag.Panel_hole_Height, Tag.Panel_hole_Height_Des, Tag.Panel_hole_Height, GH_ParamAccess.list);
            pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Tag.Curve_Panels, Tag.Curve_Panels, Tag.Curve_Panels, GH_ParamAccess.list);
            pManager.AddCurveParameter(Tag.Curve_Panels_Offset, Tag.Curve_Panels_Offset, Tag.Curve_Panels_Offset, GH_ParamAccess.list);
            pManager.AddMeshParameter(Tag.Mesh_AllPanel, Tag.Mesh_AllPanel, Tag.Mesh_AllPanel, GH_ParamAccess.item);
            pManager.AddMeshParameter(Tag.Mesh_EachPanel, Tag.Mesh_EachPanel, Tag.Mesh_EachPanel, GH_ParamAccess.list);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve input_curve = null;
            DA.GetData(0, ref input_curve);

            // The boundary must convert to a polyline with at least four points; anything else
            // reports an error and produces no output.
            if (input_curve == null || !input_curve.TryGetPolyline(out Polyline input_polyline) || input_polyline.Count < 4)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Tag.MsgError_Input_Curve_Wrong1_Rec);
                return;
            }

            // 獲取面板的四個角落點
            Point3d directionPoint1 = input_polyline[0]; // 第一個點
            Point3d directionPoint2 = input_polyline[1]; // 第二個點
            Point3d directionPoint3 = input_polyline[2]; // 第三個點
            Point3d directionPoint4 = input_polyline[3]; // 第四個點

            // 獲取面板偏移距離
            double offset = 1.0;
            DA.GetData(1, ref offset);

            // 獲取面板高度
            double panelHeight = 1.0;
            // `panelHeight` is read from input 3 and `panelDepth` from input 2; `panelHeight` sets
            // the mesh thickness and `panelDepth` goes to the offset call.
            DA.GetData(3, ref panelHeight);

            // 獲取面板厚度
            double panelDepth = 1.0;
            DA.GetData(2, ref panelDepth);

            // 規格種類
            List<double> list_RepeatCount = new List<double>();
            DA.GetDataList(4, list_RepeatCount);
            // 寬度
            List<double> list_RepeatHeight = new List<double>();
            DA.GetDataList(5, list_RepeatHeight);

            // Z hole種類
            List<double> list_HoleCount = new List<double>();
            DA.GetDataList(6, list_HoleCount);
            // Z hole寬度
            List<double> list_HoleHeight = new List<double>();
            DA.GetDataList(7, list_HoleHeight);

            // 創建面板實例
            CreatePanelingPolyline panel = new CreatePanelingPolyline(
                directionPoint1, directionPoint2, directionPoint3, directionPoint4);

            // 設定Z方向要幾種寬度
            //panel
            PanelingRecs_Method_Data(ref panel, list_RepeatHeight, list_RepeatCount);
            List<Polyline> panelPolylines = panel.GetFaces();

            //panelCut
            List<Polyline> outputPolylines = new List<Polyline>();
            foreach (Polyline panelPolyline in panelPolylines)
            {
                // The second pass treats each panel face as a new boundary and divides it by the
                // hole inputs, with `_HoleTF` cleared.
                CreatePanelingPolyline panelCut = new CreatePanelingPolyline(panelPolyline) { _HoleTF = false };
                PanelingRecs_Method_Data(ref panelCut, list_HoleHeight, list_HoleCount);

                // 取得面板列表
                outputPolylines.AddRange(panelCut.GetFaces());
            }

            if (outputPolylines.Count > 0)
            {
                // 輸出結果
                DA.SetDataList(0, outputPolylines);

                List<Polyline> outputPolylines_offset = new List<Polyline>();

                // A negative offset or depth skips offsetting: the raw outlines become the
                // "offset" set for the combined mesh below, while outputs 1 and 3 stay empty.
                if (offset < 0 || panelDepth < 0)
                {
                    outputPolylines_offset = outputPolylines;
                }
                else
                {
                    List<Mesh> outputMesh = new List<Mesh>();
                    //輸出Panel Face
                    foreach (var item in outputPolylines)
                    {
                        outputPolylines_offset.Add(
                            Tool_OffsetCurve.OffsetCurve(item, offset, panelDepth));
                    }
                    DA.SetDataList(1, outputPolylines_offset);

                    // A zero height skips the per-panel meshes, but the offset outlines are still
                    // output.
                    if (panelHeight != 0)
                    {
                        //輸出Panel Mesh
                        for (int j = 0; j < outputPolylines.Count; j++)
                        {
                            // 計算偏移方向
                            Vector3d offsetDirection = Tool_Vecter.NormalVector(outputPolylines[j]) * panelHeight * 0.5;

                            // 創建正向偏移變換
                            Transform plusTransform = Transform.Translation(offsetDirection);
                            Polyline plusOriginalPolyline = outputPolylines[j].Duplicate();
                            Polyline plusOffsetPolyline = outputPolylines_offset[j].Duplicate();

                            // 創建反向偏移變換
                            Polyline minusOriginalPolyline = outputPolylines[j].Duplicate();
                            Polyline minusOffsetPolyline = outputPolylines_offset[j].Duplicate();
                            // 將多段線透過偏移變換後再反向移動回去
                            plusOriginalPolyline.Transform(plusTransform);
                            plusOffsetPolyline.Transform(plusTransform);
                            // 將多段線透過偏移變換後再反向移動回去
                            plusTransform = Transform.Translation(-offsetDirection);
                            minusOriginalPolyline.Transform(plusTransform);
                            minusOffsetPolyline.Transform(plusTransform);

                            // 創建網格
                            List<Polyline> outerSurfaceCrvLoops = new List<Polyline>() { minusOriginalPolyline, minusOffsetPolyline, plusOffsetPolyline, plusOriginalPolyline };
                            Mesh panelMesh = Tool_Surface.Create_Surface(outerSurfaceCrvLoops, true);
                            outputMesh.Add(panelMesh);


                        }
                        DA.SetDataList(3, outputMesh);
                    }
                }

                //輸出f
                Mesh m_CreateMesh = new Mesh();

                // Each outline adds four vertices and one quad; C# evaluates the increments left
                // to right, so the first face uses 0,1,2,3 and the second uses 4,5,6,7.
                int m_index = 0;
                foreach (Polyline item in outputPolylines_offset)
                {
                    // Each outline must have at least four points, and only the first four become
                    // vertices.
                    m_CreateMesh.Vertices.Add(item[0]);
                    m_CreateMesh.Vertices.Add(item[1]);
                    m_CreateMesh.Vertices.Add(item[2]);
                    m_CreateMesh.Vertices.Add(item[3]);
                    m_CreateMesh.Faces.AddFace(m_index++, m_index++, m_index++, m_index++);
                }
                m_CreateMesh.Normals.ComputeNormals();
                m_CreateMesh.FaceNormals.ComputeFaceNormals();
                DA.SetData(2, m_CreateMesh);
            }

        }

        /// <summary>
        /// Chooses how a panel is divided: height values take priority over counts, and within each
        /// list one value and several values call different setters.
        /// </summary>
        private void PanelingRecs_Method_Data(ref CreatePanelingPolyline panel,
            List<double> heightList, List<double> countList)
        {
            if (heightList.Count == 1)
            {
                panel.SetAverageZ(heightList[0]);
            }
            else if (heightList.Count > 1)
            {
                panel.SetStrateedZ(heightList);
            }
            else if (countList.Count > 1)
            {
                panel.SetDirhect_Lenght_Width(countList);
            }
            else if (countList.Count == 1)
            {
                // A single count is truncated and raised to at least 1; e.g. 2.7 gives 2 divisions
                // and 0 gives 1.
                panel.SetFixedNumZ(Math.Max(1, (int)countList[0]));
            }
            else
                panel.SetFixedNumZ(1);

        }
        protected override Bitmap Icon { get { return SVNmango_Image.Component_PanelingRecs(); } }
        public override Guid ComponentGuid { get { return new Guid(Tag.GUID_PanelingRecs); } }
    }
}
