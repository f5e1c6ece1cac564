/*
 * Previews a block, given either as a definition or as a placed instance, and works in one of two
 * modes. In the normal mode it explodes the block into world geometry and outputs that geometry
 * together with the block's base plane. In gizmo mode it outputs only the plane and draws the
 * block's bounding edges plus red, green and blue axis arrows, each labelled with the scale the
 * instance transform applies. BeforeSolveInstance clears blockMeshes and the clipping box,
 * SolveInstance fills them, and ClippingBox and DrawViewportWires read them. The context menu
 * switches modes and edits three display settings, and those settings are saved with the file.
 */
using RenreTor.Helper.GH;
using RenreTor.Midi;
using RenreTor.Shared;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.UI;

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace RenreTor.Block
{
    /// <summary>
    /// The mode flag is changed only through the context menu and is not written to the file,
    /// unlike the three display settings.
    /// </summary>
    public class PreviewBlock_8 : GH_Component, ICategoryIndexed
    {
        // V 인터페이스를 구현하여 컴포넌트의 카테고리 인덱스를 지정합니다.
        public ushort CategoryIndex => 8;

        // 기즈모(좌표계 표시)의 표시 여부를 나타내는 필드입니다.
        bool 기즈모;

        // 기즈모 화살표의 길이를 나타내는 필드입니다.
        double 화살표길이 = 1;

        // 기즈모 메쉬 경계면의 굵기를 나타내는 필드입니다.
        int 메쉬경계면굵기 = 3;

        // 기즈모 모서리의 굵기를 나타내는 필드입니다.
        int 모서리굵기 = 2;

        // 블록 관련 메쉬 정보를 저장하는 리스트입니다.
        readonly List<BlockMesh> blockMeshes = new List<BlockMesh>();

        // 화면 표시를 위한 경계 상자입니다.
        BoundingBox 화면표시 = BoundingBox.Empty;
        public PreviewBlock_8()
          : base("PreviewBlock", ARGB2.DimensionPreview(),
              "PreviewBlock", ARGB2.OOO, ARGB2.BlockPreview())
        { }
        public override void AddedToDocument(GH_Document document)
        {
            // input
            Langauge.Add();
            // process
            if (InstalledPlugIns.Not)
            {
                // Error when no Plug-In is installed
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.PlugInRequestMessage());
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Accepts any data; SolveInstance acts only on values that cast to a block definition
            // or to a block instance, and quietly ignores anything else.
            pManager.AddGenericParameter(Texts.Input_BlockCache, Texts.Input_BlockCache_NN, Texts.Input_BlockCache_Description, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Receives exploded geometry only in the normal mode; gizmo mode leaves this output
            // empty.
            pManager.AddGeometryParameter(Texts.Output_Breps, Texts.Output_Breps_NN, Texts.Output_Breps_Description, GH_ParamAccess.tree);
            pManager.AddPlaneParameter(Texts.Output_Plane, Texts.Output_Plane_NN, Texts.Output_Plane_Description, GH_ParamAccess.item);
        }
        /// <summary>
        /// 컨텍스트 메뉴에 추가 항목을 덧붙입니다.
        /// 기즈모 표시 설정 및 기즈모 세부사항 관련 항목을 추가합니다.
        /// </summary>
        /// <param name="menu">추가 메뉴 항목을 덧붙일 ToolStripDropDown.</param>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            // In gizmo mode every plain item here, including the labels above the three text
            // boxes, is wired to OnGizmoToggled, so clicking any of them switches back to the
            // normal mode.
            if (기즈모)
            {
                GH_DocumentObject.Menu_AppendItem(menu, Texts.Menu_Gizmo, OnGizmoToggled);
                GH_DocumentObject.Menu_AppendSeparator(menu);
                GH_DocumentObject.Menu_AppendItem(menu, "Detail", OnGizmoToggled);
                GH_MenuTextBox.KeyDownEventHandler keyDown = new GH_MenuTextBox.KeyDownEventHandler(OnMenuKeyDown);
                GH_MenuTextBox.TextChangedEventHandler arrowLengthChanged = new GH_MenuTextBox.TextChangedEventHandler(OnArrowLengthChanged);
                // Each text box opens with the current setting, and its change handler reads the
                // edited text back from textBox.Text.
                GH_DocumentObject.Menu_AppendTextItem(menu, 화살표길이.ToString(), keyDown, arrowLengthChanged, true);
                GH_DocumentObject.Menu_AppendItem(menu, "Mesh Boundary Width", OnGizmoToggled);
                GH_MenuTextBox.TextChangedEventHandler boundaryWidthChanged = new GH_MenuTextBox.TextChangedEventHandler(OnBoundaryWidthChanged);
                GH_DocumentObject.Menu_AppendTextItem(menu, 메쉬경계면굵기.ToString(), keyDown, boundaryWidthChanged, true);
                GH_DocumentObject.Menu_AppendItem(menu, "Mesh Edge Width", OnGizmoToggled);
                GH_MenuTextBox.TextChangedEventHandler edgeWidthChanged = new GH_MenuTextBox.TextChangedEventHandler(OnEdgeWidthChanged);
                GH_DocumentObject.Menu_AppendTextItem(menu, 모서리굵기.ToString(), keyDown, edgeWidthChanged, true);
            }
            else
                GH_DocumentObject.Menu_AppendItem(menu, Texts.Menu_Preview, OnGizmoToggled);
        }

        /// <summary>
        /// 메뉴 텍스트 상자에서 키가 눌렸을 때 호출됩니다.
        /// </summary>
        /// <param name="textBox">메뉴 텍스트 상자.</param>
        /// <param name="e">키 이벤트 인수.</param>
        void OnMenuKeyDown(GH_MenuTextBox textBox, KeyEventArgs e) { }

        /// <summary>
        /// 텍스트 값이 변경되면 입력을 검증하고 업데이트합니다.
        /// </summary>
        /// <param name="textBox">메뉴 텍스트 상자.</param>
        /// <param name="text">변경된 텍스트 값.</param>
        void OnArrowLengthChanged(GH_MenuTextBox textBox, String text)
        {
            double value;
            // Text that does not parse is ignored and negative values are clamped to 0. Only a
            // changed value expires the preview, which redraws without re-solving because this
            // setting affects drawing alone.
            if (double.TryParse(textBox.Text, out value))
            {
                value = Math.Max(value, 0);
                if (value != 화살표길이)
                {
                    화살표길이 = value;
                    ExpirePreview(true);
                }
            }
        }

        /// <summary>
        /// 텍스트 값이 변경되면 입력을 검증하고 업데이트합니다.
        /// </summary>
        /// <param name="textBox">메뉴 텍스트 상자.</param>
        /// <param name="text">변경된 텍스트 값.</param>
        void OnBoundaryWidthChanged(GH_MenuTextBox textBox, String text)
        {
            int value;
            // A width of 0 turns off the coloured axis lines, arrowheads and labels, because
            // DrawViewportWires checks for a value above zero.
            if (int.TryParse(textBox.Text, out value))
            {
                value = Math.Max(value, 0);
                if (value != 메쉬경계면굵기)
                {
                    메쉬경계면굵기 = value;
                    ExpirePreview(true);
                }
            }
        }

        /// <summary>
        /// 텍스트 값이 변경되면 입력을 검증하고 업데이트합니다.
        /// </summary>
        /// <param name="textBox">메뉴 텍스트 상자.</param>
        /// <param name="text">변경된 텍스트 값.</param>
        void OnEdgeWidthChanged(GH_MenuTextBox textBox, String text)
        {
            int value;
            // An edge width of 0 skips drawing the grey bounding-box edges.
            if (int.TryParse(textBox.Text, out value))
            {
                value = Math.Max(value, 0);
                if (value != 모서리굵기)
                {
                    모서리굵기 = value;
                    ExpirePreview(true);
                }
            }
        }

        /// <summary>
        /// 기즈모 표시 상태를 전환하고 미리보기를 업데이트합니다.
        /// 기즈모 표시 상태를 토글하고 문서의 솔루션을 갱신합니다.
        /// </summary>
        /// <param name="sender">이벤트가 발생한 오브젝트.</param>
        /// <param name="e">이벤트 인수.</param>
        void OnGizmoToggled(object sender, EventArgs e)
        {
            // A full re-solve is needed here rather than a redraw, because the mode decides which
            // outputs SolveInstance fills.
            기즈모 = !기즈모;
            ExpireSolution(true);
        }

        /// <summary>
        /// 컴포넌트가 솔루션을 계산하기 전에 초기화 작업을 수행합니다.
        /// 블록 정보를 저장한 리스트와 렌더링 영역 정보를 초기화합니다.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            // SolveInstance only adds to these, so without this reset the gizmos and clipping
            // extents from earlier solutions would pile up.
            blockMeshes.Clear();
            화면표시 = BoundingBox.Empty;
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Message = 기즈모 ? Texts.Menu_Gizmo : Texts.Menu_Preview;

            IGH_Goo goo = null;
            DA.GetData(0, ref goo);
            // A missing or null input leaves both outputs empty.
            if (goo == null) return;

            // Definition branch: the geometry is exploded untransformed; only curveList is used,
            // and an empty list ends the solve with no output.
            if (goo.CastTo(out InstanceDefinition cache))
            {
                List<GeometryBase> curveList = new List<GeometryBase>();
                List<GeometryBase> brepList = new List<GeometryBase>();
                BlockOperations.ExplodeBlock(cache, Transform.Identity, ref curveList, ref brepList, false);
                if (curveList.Count == 0) return;

                // The gizmo is built from the World XY box around all exploded geometry, with an
                // identity transform, so every scale label reads 1 in the Mark_ScaleFormat format.
                if (기즈모)
                {
                    BoundingBox bGeo = BoundingBox.Empty;
                    foreach (GeometryBase curve in curveList)
                        bGeo.Union(curve.GetBoundingBox(true));
                    화면표시.Union(bGeo);
                    Box b = new Box(Plane.WorldXY, bGeo);
                    BlockMesh blockMesh = new BlockMesh(b, bGeo.GetEdges(), Transform.Identity);

                    // Adds the axis lines to the clipping box so arrows that reach past the
                    // geometry are not clipped.
                    화면표시.Union(blockMesh.GetAxisBoundingBox());
                    blockMeshes.Add(blockMesh);
                    DA.SetData(1, Plane.WorldXY);
                    return;
                }

                // The fast, non-tight bounding box is enough here, since it only widens the
                // viewport clipping region.
                foreach (GeometryBase curve in curveList)
                    화면표시.Union(curve.GetBoundingBox(false));
                DA.SetDataList(0, curveList);
                DA.SetData(1, Plane.WorldXY);
                return;
            }

            // Instance branch: the definition is looked up by ParentIdefId in the active Rhino
            // document, not in a document passed to the component.
            if (goo.CastTo(out InstanceReferenceGeometry instance))
            {
                Plane basePlane = Plane.WorldXY;
                if (기즈모)
                {
                    List<GeometryBase> curveList = new List<GeometryBase>();
                    List<GeometryBase> brepList = new List<GeometryBase>();
                    // The geometry stays in definition space; the instance transform is passed to
                    // BlockMesh instead, so its edges and axes are moved there.
                    BlockOperations.ExplodeBlock(RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(instance.ParentIdefId), Transform.Identity, ref curveList, ref brepList, false);
                    if (curveList.Count == 0) return;

                    BoundingBox bGeo = BoundingBox.Empty;
                    foreach (GeometryBase curve in curveList)
                        bGeo.Union(curve.GetBoundingBox(true));
                    Box b = new Box(basePlane, bGeo);
                    BlockMesh blockMesh = new BlockMesh(b, bGeo.GetEdges(), instance.Xform);

                    // The clipping box takes the untransformed box, the transformed edges, the
                    // instance's own box and the moved plane origin, so the gizmo is covered
                    // wherever it lands.
                    화면표시.Union(bGeo);
                    blockMeshes.Add(blockMesh);

                    foreach (Line line in blockMesh.RenderEdges)
                    {
                        화면표시.Union(line.BoundingBox);
                    }

                    화면표시.Union(instance.GetBoundingBox(false));
                    // The output plane is World XY carried by the instance transform, which places
                    // its origin at the block's insertion point.
                    basePlane.Transform(instance.Xform);
                    화면표시.Union(basePlane.Origin);
                    DA.SetData(1, basePlane);
                    return;
                }

                InstanceDefinition entity = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(instance.ParentIdefId);
                List<GeometryBase> instanceCurves = new List<GeometryBase>();
                List<GeometryBase> instanceBreps = new List<GeometryBase>();
                Transform transform = instance.Xform;
                // In the normal mode the instance transform is applied while exploding, so the
                // output geometry sits where the instance is placed.
                BlockOperations.ExplodeBlock(entity, transform, ref instanceCurves, ref instanceBreps, false);
                foreach (GeometryBase curve in instanceCurves)
                    화면표시.Union(curve.GetBoundingBox(false));
                DA.SetDataList(0, instanceCurves);
                basePlane.Transform(transform);
                DA.SetData(1, basePlane);
                return;
            }
        }

        /// <summary>
        /// 뷰포트 화면 표시를 위한 경계 상자를 반환합니다.
        /// </summary>
        public override BoundingBox ClippingBox => 화면표시;

        /// <summary>
        /// 미리보기 기능이 활성화되었는지 여부를 반환합니다.
        /// </summary>
        public override bool IsPreviewCapable => true;

        /// <summary>
        /// 뷰포트에 와이어프레임을 그리는 기능을 수행합니다.
        /// 기즈모가 활성화된 경우 메쉬의 경계면과 모서리, 그리고 평면 정보를 그리고,
        /// 그렇지 않은 경우 기본 와이어프레임 드로잉 메서드를 호출합니다.
        /// </summary>
        /// <param name="args">IGH_PreviewArgs 객체로 뷰포트 미리보기와 관련된 정보를 포함합니다.</param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Gizmo drawing uses only the cached blockMeshes; the normal mode falls back to the
            // default preview of the outputs.
            if (기즈모)
            {
                foreach (BlockMesh blockMesh in blockMeshes)
                {
                    if (모서리굵기 > 0)
                    {
                        args.Display.DrawLines(blockMesh.RenderEdges, Color.Gray, 모서리굵기);
                    }
                    // Index 0, 1 and 2 stand for X, Y and Z, and match the order of
                    // RenderEdgesByReference, RenderPlanes, RenderText and RenderColor.
                    for (int i = 0; i < 3; i++)
                    {
                        if (메쉬경계면굵기 > 0 && blockMesh.RenderEdgesByReference[i].IsValid)
                        {
                            // An axis the transform squashed to zero length has no direction, so
                            // neither it nor its arrowhead is drawn.
                            if (blockMesh.RenderEdgesByReference[i].Direction.Length > 0.0)
                            {
                                args.Display.DrawLine(blockMesh.RenderEdgesByReference[i], BlockMesh.RenderColor[i], 메쉬경계면굵기);
                                if (화살표길이 > 0.0)
                                {
                                    Plane lPlane = blockMesh.RenderPlanes[i];
                                    // Moves the label origin up the label plane's Y axis by 0.3 ×
                                    // the arrow length, so the text sits clear of the axis line.
                                    lPlane.Origin = lPlane.Origin = lPlane.Origin + (lPlane.YAxis * 화살표길이 * 0.3);
                                    args.Display.Draw3dText(blockMesh.RenderText[i], BlockMesh.RenderColor[i], lPlane, 화살표길이, Texts.Font_Display, false, false, TextHorizontalAlignment.Right, TextVerticalAlignment.Bottom);
                                    // The arrowhead is sized in world units, equal to the arrow
                                    // length, with no screen-size part.
                                    args.Display.DrawArrowHead(blockMesh.RenderEdgesByReference[i].To, blockMesh.RenderEdgesByReference[i].Direction, BlockMesh.RenderColor[i], 0.0, 화살표길이);
                                }
                                else
                                {
                                    // With the arrow length at 0 there are no labels, and the
                                    // arrowhead is sized on screen instead: ten times the boundary
                                    // width, so a width of 3 gives 30.
                                    args.Display.DrawArrowHead(blockMesh.RenderEdgesByReference[i].To, blockMesh.RenderEdgesByReference[i].Direction, BlockMesh.RenderColor[i], 메쉬경계면굵기 * 10, 0.0);
                                }
                            }

                        }
                    }
                }
            }
            else
            {
                base.DrawViewportWires(args);
            }
        }

        /// <summary>
        /// 설정값(화살표 길이, 메쉬 경계면 굵기, 모서리 굵기)을 파일에 저장합니다.
        /// </summary>
        /// <param name="writer">설정값을 기록할 GH_IO.Serialization.GH_IWriter 객체.</param>
        /// <returns>기본 클래스의 저장 결과.</returns>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Each key is paired with one field, and Read has to use the same pairs or saved
            // settings land in the wrong field.
            writer.SetDouble(Texts.JSON_Length, 화살표길이);
            writer.SetInt32(Texts.JSON_EdgeWidth, 메쉬경계면굵기);
            writer.SetInt32(Texts.JSON_EdgeLength, 모서리굵기);
            return base.Write(writer);
        }

        /// <summary>
        /// 설정값(화살표 길이, 메쉬 경계면 굵기, 모서리 굵기)을 파일에서 읽어옵니다.
        /// </summary>
        /// <param name="reader">설정값을 읽을 GH_IO.Serialization.GH_IReader 객체.</param>
        /// <returns>기본 클래스의 읽기 결과.</returns>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Keys missing from a file fall back to 1, 3 and 2, the same values as the field
            // initialisers.
            if (!reader.TryGetDouble(Texts.JSON_Length, ref 화살표길이)) 화살표길이 = 1d;
            if (!reader.TryGetInt32(Texts.JSON_EdgeWidth, ref 메쉬경계면굵기)) 메쉬경계면굵기 = 3;
            if (!reader.TryGetInt32(Texts.JSON_EdgeLength, ref 모서리굵기)) 모서리굵기 = 2;
            return base.Read(reader);
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Images.Preview;
        /// <summary>
        /// Saved documents find this component by this Guid, so changing it breaks how existing
        /// files load.
        /// </summary>
        public override Guid ComponentGuid => new Guid(GUID.Preview);

        /// <summary>
        /// 각 축(X, Y, Z)에 대해 구성된 기즈모(축, 레이블, 평면, 색상)를 저장할 때 사용하는 내부 구조체
        /// </summary>
        struct BlockMesh
        {
            /// <summary>
            /// Axis lines X, Y and Z, all starting at the transformed origin.
            /// </summary>
            public Line[] RenderEdgesByReference;
            public string[] RenderText;
            public Plane[] RenderPlanes;
            /// <summary>
            /// Static and shared by every gizmo, one colour per axis index.
            /// </summary>
            public static Color[] RenderColor = { Color.Red, Color.Green, Color.Blue };
            /// <summary>
            /// The bounding-box edges after the transform, drawn in grey.
            /// </summary>
            public Line[] RenderEdges;
            public Plane Plane;

            /// <summary>
            /// Union of the three axis lines only; the grey edges are not included.
            /// </summary>
            public BoundingBox GetAxisBoundingBox()
            {
                BoundingBox box = BoundingBox.Empty;
                foreach (var item in RenderEdgesByReference)
                {
                    box.Union(item.BoundingBox);
                }
                return box;
            }
            public BlockMesh(Box box, Line[] edges, Transform transform)
            {
                Plane = box.Plane;

                Point3d point00 = Plane.Origin;
                // Each axis is as long as the box's far extent along that plane axis, or 3 when
                // that extent is not positive. A box from (-2,1,0) to (4,5,2) gives lengths 4, 5
                // and 2, while a box lying wholly at negative X gives 3.
                double xVal = box.X.Max; if (xVal <= 0) xVal = 3.0;
                double yVal = box.Y.Max; if (yVal <= 0) yVal = 3.0;
                double zVal = box.Z.Max; if (zVal <= 0) zVal = 3.0;
                Point3d point0x = Plane.PointAt(xVal, 0, 0);
                Point3d point0y = Plane.PointAt(0, yVal, 0);
                Point3d point0z = Plane.PointAt(0, 0, zVal);

                Point3d point00_t = point00;
                Point3d point0x_t = point0x;
                Point3d point0y_t = point0y;
                Point3d point0z_t = point0z;

                List<Line> renderEdges = new List<Line>();
                foreach (Line line in edges)
                {
                    Point3d a = line.From;
                    Point3d b = line.To;
                    a.Transform(transform); b.Transform(transform);
                    renderEdges.Add(new Line(a, b));
                }
                RenderEdges = renderEdges.ToArray();

                // The untransformed points are kept so that the distance ratios below compare each
                // axis before and after the transform.
                Plane.Transform(transform);
                point00_t.Transform(transform);
                point0x_t.Transform(transform);
                point0y_t.Transform(transform);
                point0z_t.Transform(transform);

                double d_x_all = point00.DistanceTo(point0x);
                double d_y_all = point00.DistanceTo(point0y);
                double d_z_all = point00.DistanceTo(point0z);
                // Scale per axis is transformed length ÷ original length: an X axis of 4 stretched
                // to 8 gives 2, which is formatted into the label.
                double d_x_apply = point00_t.DistanceTo(point0x_t) / d_x_all;
                double d_y_apply = point00_t.DistanceTo(point0y_t) / d_y_all;
                double d_z_apply = point00_t.DistanceTo(point0z_t) / d_z_all;
                // A zero original length forces the ratio to 0 instead of leaving a division by
                // zero.
                if (d_x_all == 0) d_x_apply = 0;
                if (d_y_all == 0) d_y_apply = 0;
                if (d_z_all == 0) d_z_apply = 0;

                RenderEdgesByReference = new Line[]
                {
                new Line(point00_t, point0x_t),
                new Line(point00_t, point0y_t),
                new Line(point00_t, point0z_t)
                };
                RenderText = new string[]
                {
                string.Format(Texts.Mark_ScaleFormat, d_x_apply),
                string.Format(Texts.Mark_ScaleFormat, d_y_apply),
                string.Format(Texts.Mark_ScaleFormat, d_z_apply),
                };
                // Label planes sit at each axis tip, with their X along that axis. X text stands
                // in the X–Z plane, and the Y and Z text use minus X as their second direction.
                RenderPlanes = new Plane[3]
                {
                new Plane(point0x_t,RenderEdgesByReference[0].Direction, RenderEdgesByReference[2].Direction ),
                new Plane(point0y_t,RenderEdgesByReference[1].Direction, -RenderEdgesByReference[0].Direction ),
                new Plane(point0z_t,RenderEdgesByReference[2].Direction, -RenderEdgesByReference[0].Direction ),
                };
            }
        }
    }
}
