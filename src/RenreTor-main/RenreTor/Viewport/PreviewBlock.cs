/*
 * Grasshopper component that takes a block definition or block instance and either outputs its
 * geometry or draws a custom preview of it. In default mode SolveInstance outputs the geometry,
 * moved by the instance's Xform for instances, and a plane placed by that transform. In custom
 * mode it outputs only the plane and stores one Info_Block per item in 결과 (box edges, axis arrows,
 * scale labels), which DrawViewportWires draws instead of the standard preview.
 * BeforeSolveInstance resets 결과 and cb, SolveInstance grows cb, and ClippingBox returns cb. The
 * menu toggles the mode and edits three drawing settings, which Write and Read store in the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using a;
using 쾵;
using System.Windows.Forms;


using Rhino;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using GH_IO.Serialization;

namespace RenreTor
{
    public class PreviewBlock : GH_Component, 쾴
    {
        public ushort CategoryIndex => (ushort)8;

        // Toggle상태 저장    
        private bool useCustomPreview = false;

        /// <summary>
        /// Text height and arrowhead size of the custom preview; 0 or less drops the labels and
        /// sizes the arrowheads by line width instead.
        /// </summary>
        private double previewArrowScale = 1.0;
        /// <summary>
        /// Line width of the axis arrows; 0 hides them.
        /// </summary>
        private int previewArrowWidth = 3;
        /// <summary>
        /// Line width of the box edges; 0 hides them.
        /// </summary>
        private int previewBBOXWidth = 2;

        /// <summary>
        /// Filled by SolveInstance only in custom mode and read by DrawViewportWires.
        /// </summary>
        private readonly List<Info_Block> 결과 = new List<Info_Block>();
        /// <summary>
        /// Union of everything output or drawn in the current solution; returned by ClippingBox.
        /// </summary>
        private BoundingBox cb = BoundingBox.Empty;

        public PreviewBlock() : base(aq.퀜퀊(), aq.퀜쾡(), aq.퀜퀊(), aq.쾵(), aq.쿡퀒())
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            쾳.쾽();

            if (쿉.yb)
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, aq.쿡쿢());
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(aq.퀜쿓(), aq.퀜퀐(), aq.퀜쿖(), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(aq.퀜쿎(), aq.퀜쾧(), aq.퀜쾱(), GH_ParamAccess.list);
            pManager.AddPlaneParameter(aq.퀜쿵(), aq.쿡퀇(), aq.퀜쾭(), GH_ParamAccess.item);
        }

        /// <summary>
        /// In custom mode the menu shows the mode item plus three label and text-box pairs. Each
        /// label item is also wired to Menu_DoClick, so clicking any of them toggles the mode as
        /// well.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);

            if (useCustomPreview)
            {
                Menu_AppendItem(menu, aq.퀜퀗(), Menu_DoClick);
                Menu_AppendSeparator(menu);

                //Arrow_Scale
                Menu_AppendItem(menu, aq.퀜퀀(), Menu_DoClick);
                GH_MenuTextBox.KeyDownEventHandler ARROW_boxValue_KeyDown = PreviewArrowScale_KeyDown;
                GH_MenuTextBox.TextChangedEventHandler ARROW_boxValue_TextChanged = PreviewArrowScale_TextChanged;

                Menu_AppendTextItem(menu, previewArrowScale.ToString(), ARROW_boxValue_KeyDown, ARROW_boxValue_TextChanged, true);

                //Arrow_Width
                Menu_AppendItem(menu, aq.퀜퀄(), Menu_DoClick);
                GH_MenuTextBox.TextChangedEventHandler ARROW_boxValueWidth_TextChanged = PreviewArrowWidth_TextChanged;

                // The two width boxes reuse the arrow-scale key handler, which has an empty body.
                Menu_AppendTextItem(menu, previewArrowWidth.ToString(), ARROW_boxValue_KeyDown, ARROW_boxValueWidth_TextChanged, true);

                // BBOX_Width
                Menu_AppendItem(menu, aq.퀜쿋(), Menu_DoClick);
                GH_MenuTextBox.TextChangedEventHandler BBOX_boxValueWidth_TextChanged = PreviewBBOXWidth_TextChanged;
                Menu_AppendTextItem(menu, previewBBOXWidth.ToString(), ARROW_boxValue_KeyDown, BBOX_boxValueWidth_TextChanged, true);
            }
            else
                Menu_AppendItem(menu, aq.퀜쿦(), Menu_DoClick);


        }
        private void PreviewArrowScale_KeyDown(GH_MenuTextBox c, KeyEventArgs d)
        {
        }
        /// <summary>
        /// Parses the box on every edit. Unparsable text is ignored, negatives clamp to 0, and only
        /// a changed value redraws the preview; e.g. typing -2 stores 0, which switches to
        /// width-based arrowheads with no labels.
        /// </summary>
        private void PreviewArrowScale_TextChanged(GH_MenuTextBox c, string d)
        {

            if (double.TryParse(c.Text, out var arrowScale))
            {
                arrowScale = Math.Max(arrowScale, 0);
                if (arrowScale != previewArrowScale)
                {
                    previewArrowScale = arrowScale;
                    ExpirePreview(true);
                }
            }



        }
        /// <summary>
        /// Same rules for an integer width: "5" sets 5, while "2.5" fails int.TryParse and keeps
        /// the old width.
        /// </summary>
        private void PreviewArrowWidth_TextChanged(GH_MenuTextBox c, string d)
        {
            if (int.TryParse(c.Text, out var arrowWidth))
            {
                arrowWidth = Math.Max(arrowWidth, 0);
                if (arrowWidth != previewArrowWidth)
                {
                    previewArrowWidth = arrowWidth;
                    ExpirePreview(true);
                }
            }
        }
        /// <summary>
        /// Box edge width follows the same parse, clamp and change check; 0 stops the edges being
        /// drawn.
        /// </summary>
        private void PreviewBBOXWidth_TextChanged(GH_MenuTextBox c, string d)
        {
            if (int.TryParse(c.Text, out var bboxWidth))
            {
                bboxWidth = Math.Max(bboxWidth, 0);
                if (bboxWidth != previewBBOXWidth)
                {
                    previewBBOXWidth = bboxWidth;
                    ExpirePreview(true);
                }
            }
        }

        /// <summary>
        /// Flips the mode and recomputes rather than only redrawing, because the mode changes what
        /// SolveInstance outputs.
        /// </summary>
        private void Menu_DoClick(object c, EventArgs d)
        {
            useCustomPreview = !useCustomPreview;
            ExpireSolution(true);
        }



        /// <summary>
        /// Resets the per-solution state before any item is solved; SolveInstance only adds to it.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            결과.Clear();
            cb = BoundingBox.Empty;


        }



        /// <summary>
        /// Input 0 has item access, so this runs once per item, and each call adds to 결과 and cb.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region 외형
            Message = useCustomPreview ? aq.퀜퀗() : aq.퀜쿦();
            #endregion


            #region ((BLOCK))
            IGH_Goo source = null;//소스
            DA.GetData(0, ref source);
            // An empty input returns before either branch and leaves the outputs unset.
            if (null == source) return;   //Goo가 비어있으면 종료




            // A definition is tried before an instance reference.
            if (source.CastTo<InstanceDefinition>(out InstanceDefinition idef))
            {
                List<GeometryBase> Geometry = new();
                List<GeometryBase> Attributes = new();
                // 퀉.쾵 receives the definition, an identity transform and both lists by ref; the
                // code below reads Geometry.
                퀉.쾵(idef, Transform.Identity, ref Geometry, ref Attributes, true);


                // Custom mode for a definition builds a World XY box around the geometry's
                // accurate bounding boxes with an identity transform, so the arrows start at the
                // world origin.
                if (useCustomPreview)
                {



                    BoundingBox box_bb = BoundingBox.Empty;
                    foreach (var geo in Geometry)
                    {
                        box_bb.Union(geo.GetBoundingBox(true));
                    }

                    cb.Union(box_bb);

                    결과.Add(new Info_Block(
                        new Box(Plane.WorldXY, box_bb),
                                box_bb.GetEdges(),
                                Transform.Identity));





                    // In custom mode only the plane is set; output 0 gets no geometry.
                    DA.SetData(1, Plane.WorldXY);
                }
                else
                {
                    // GetBoundingBox(false) gives a fast box, which only serves to grow the
                    // clipping box.
                    foreach (var g in Geometry)
                        cb.Union(g.GetBoundingBox(false));


                    DA.SetDataList(0, Geometry);
                    DA.SetData(1, Plane.WorldXY);
                }
            }//EndIdefinition


            else if (source.CastTo<InstanceReferenceGeometry>(out InstanceReferenceGeometry iref))
            {
                // P starts as World XY and is later moved by the instance transform to mark the
                // insertion frame.
                Plane P = Plane.WorldXY;


                if (useCustomPreview)
                {
                    List<GeometryBase> Geometry = new();
                    List<GeometryBase> Attributes = new();
                    // The definition is looked up by ParentIdefId in the active Rhino document and
                    // expanded without a transform; the instance's Xform is applied afterwards
                    // inside Info_Block.
                    퀉.쾵(RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(iref.ParentIdefId), Transform.Identity, ref Geometry, ref Attributes, true);


                    BoundingBox box_bb = BoundingBox.Empty;
                    foreach (var geo in Geometry)
                    {
                        box_bb.Union(geo.GetBoundingBox(true));
                    }

                    var box = new Box(P, box_bb);
                    var box_info = new Info_Block(box, box_bb.GetEdges(), iref.Xform);


                    // cb takes the untransformed box, the transformed edges, the instance's own
                    // box and the moved origin, so clipping covers both the definition space and
                    // the placed instance.
                    cb.Union(box_bb);
                    결과.Add(box_info);


                    foreach (var f in box_info.bboxLines)
                        cb.Union(f.BoundingBox);

                    cb.Union(iref.GetBoundingBox(false));


                    P.Transform(iref.Xform);

                    cb.Union(P.Origin);


                    DA.SetData(1, P);
                }
                else
                {
                    InstanceDefinition idefiref = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(iref.ParentIdefId);
                    List<GeometryBase> Geometry = new();
                    List<GeometryBase> Attributes = new();


                    Transform xform_iref = iref.Xform;
                    // Default mode passes iref.Xform to 퀉.쾵, so the output geometry sits where the
                    // instance is placed.
                    퀉.쾵(idefiref, xform_iref, ref Geometry, ref Attributes, true);


                    foreach (var g in Geometry)
                        cb.Union(g.GetBoundingBox(false));


                    DA.SetDataList(0, Geometry);
                    // The plane gets the same transform and marks the instance's origin and
                    // orientation.
                    P.Transform(xform_iref);
                    DA.SetData(1, P);
                }
            }//EndIref
            #endregion

        }//EndSlveInstance
        #region 뷰포트draw
        /// <summary>
        /// Returning cb keeps custom drawing that is not part of the output geometry inside the
        /// viewport clipping range.
        /// </summary>
        public override BoundingBox ClippingBox { get => cb; }




        // _시각화, 자세히 보기, 미리보기
        public override bool IsPreviewCapable => true;




        /// <summary>
        /// For each stored block this draws the gray edges, then one arrow per axis index 0..2. An
        /// arrow is skipped when its width is 0 or less, or when its line is invalid or has zero
        /// length.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (useCustomPreview)
            {
                foreach (var box in 결과)
                {
                    if (previewBBOXWidth > 0)
                        args.Display.DrawLines(box.bboxLines.AsEnumerable(), Color.Gray, previewBBOXWidth);



                    for (int dexXYZ = 0; dexXYZ < 3; dexXYZ++)
                    {
                        if (previewArrowWidth <= 0)
                            continue;
                        if (!box.arrows[dexXYZ].IsValid)
                            continue;
                        if (box.arrows[dexXYZ].Direction.Length <= 0)
                            continue;




                        args.Display.DrawLine(box.arrows[dexXYZ], Info_Block.axisColors[dexXYZ], previewArrowWidth);
                        if (0 < previewArrowScale)
                        {
                            var textPlane = box.labelPlanes[dexXYZ];
                            // Lifts the label along its plane's Y axis by 0.3 times the scale;
                            // e.g. a scale of 2 moves the text 0.6 units from the arrow tip.
                            textPlane.Origin = textPlane.Origin += box.labelPlanes[dexXYZ].YAxis * previewArrowScale * 0.3;


                            args.Display.Draw3dText(
                                                          box.labels[dexXYZ],
                                                          Info_Block.axisColors[dexXYZ],
                                                          textPlane,
                                                          previewArrowScale,
                                                          aq.쿡쾰(),
                                                          false,
                                                          false,
                                                          Rhino.DocObjects.TextHorizontalAlignment.Right,
                                                          Rhino.DocObjects.TextVerticalAlignment.Bottom);

                            // The arrowhead is sized in world units by previewArrowScale, with a
                            // screen size of 0.
                            args.Display.DrawArrowHead(box.arrows[dexXYZ].To, box.arrows[dexXYZ].Direction, Info_Block.axisColors[dexXYZ], 0, previewArrowScale);
                        }
                        else
                        {
                            // With no scale, the arrowhead is sized in pixels at ten times the
                            // line width; e.g. width 3 gives 30.
                            args.Display.DrawArrowHead(box.arrows[dexXYZ].To, box.arrows[dexXYZ].Direction, Info_Block.axisColors[dexXYZ], Math.Max(previewArrowWidth * 10, 0), 0);
                        }
                    }//포문

                }//포포문
            }//FalseCondition
            else
            {
                // Default mode uses Grasshopper's standard preview of the output geometry.
                base.DrawViewportWires(args);

            }
        }




        #endregion
        #region _BoxInfo




        #region (매개변수저장용변수)
        /// <summary>
        /// Precomputes everything DrawViewportWires needs for one block: arrows, labels and label
        /// planes indexed 0..2 for X, Y and Z, plus the box edges carried by the instance
        /// transform.
        /// </summary>
        private struct Info_Block
        {
            public Line[] arrows;      //Arrows
            public string[] labels;     //Number
            public Plane[] labelPlanes;      //Locator
            public Line[] bboxLines;      //BBOX

            public Plane basePlane;               //Position와Orientation       
            public Info_Block(Box box, Line[] edges, Transform xform)
            {
                basePlane = box.Plane;


                Point3d org = basePlane.Origin;
                // Sizes are the upper ends of the box intervals, measured from the plane origin
                // rather than as interval lengths. A zero is raised to 0.001 so every arrow has
                // some length before it is transformed.
                double sizeX = box.X.Max, sizeY = box.Y.Max, sizeZ = box.Z.Max;
                if (sizeX == 0)
                    sizeX = 0.001;
                if (sizeY == 0)
                    sizeY = 0.001;
                if (sizeZ == 0)
                    sizeZ = 0.001;


                Point3d xPt = basePlane.PointAt(sizeX, 0, 0);
                Point3d yPt = basePlane.PointAt(0, sizeY, 0);
                Point3d zPt = basePlane.PointAt(0, 0, sizeZ);




                // From here locationX holds the origin and locationY, locationZ and locationW hold
                // the X, Y and Z tips.
                var locationX = org;
                var locationY = xPt;
                var locationZ = yPt;
                var locationW = zPt;




                List<Line> boundigbox = new();
                foreach (var edge in edges)
                {
                    Point3d p1 = edge.From;
                    Point3d p2 = edge.To;




                    // Each edge endpoint is moved by xform; an identity transform leaves the edges
                    // where they are.
                    p1.Transform(xform);
                    p2.Transform(xform);




                    boundigbox.Add(new Line(p1, p2));
                }


                bboxLines = boundigbox.ToArray();


                basePlane.Transform(xform);
                locationX.Transform(xform);
                locationY.Transform(xform);
                locationZ.Transform(xform);
                locationW.Transform(xform);


                // Arrow lengths before the transform, equal to sizeX, sizeY and sizeZ after the
                // 0.001 raise.
                var globalXsize = org.DistanceTo(xPt);
                var globalYsize = org.DistanceTo(yPt);
                var globalZsize = org.DistanceTo(zPt);


                // Each label is the arrow's transformed length divided by its original length,
                // i.e. the scale along that axis; e.g. an X tip at 10 under a transform that
                // doubles X gives 20 / 10 = 2.
                var localXsize = locationX.DistanceTo(locationY) / globalXsize;
                var localYsize = locationX.DistanceTo(locationZ) / globalYsize;
                var localZsize = locationX.DistanceTo(locationW) / globalZsize;


                // Any axis whose original length is 0 gets a label value of 0.
                if (globalXsize == 0)
                    localXsize = 0;
                if (globalYsize == 0)
                    localYsize = 0;
                if (globalZsize == 0)
                    localZsize = 0;


                arrows = new Line[]
                {new Line(locationX, locationY),
                 new Line(locationX, locationZ),
                 new Line(locationX, locationW),
                };


                labels = new string[]
                {
                    string.Format(aq.쿾쾟(), localXsize),
                    string.Format(aq.쿾쾟(),  localYsize),
                    string.Format(aq.쿾쾟(), localZsize)
                };

                // Each label plane sits at its arrow's tip. Its first direction sets the reading
                // direction and its second sets the "up" used for the offset in DrawViewportWires:
                // X uses arrows X and Z, while Y and Z use their own arrow and the reversed X
                // arrow.
                labelPlanes = new Plane[]{ new Plane(locationY, arrows[0].Direction, arrows[2].Direction),
                                  new Plane(locationZ, arrows[1].Direction, -arrows[0].Direction),
                                  new Plane(locationW, arrows[2].Direction, -arrows[0].Direction)};
            }


            /// <summary>
            /// Indexed in step with arrows: 0 red for X, 1 green for Y, 2 blue for Z.
            /// </summary>
            public static System.Drawing.Color[] axisColors = new Color[] { Color.Red, Color.Green, Color.Blue };
        }//BlockInfo
        #endregion
        #endregion
        #region Data저장
        /// <summary>
        /// Stores the three drawing settings under their keys before the base component data.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            writer.SetDouble(aq.퀜쿜(), previewArrowScale);
            writer.SetInt32(aq.퀜퀁(), previewArrowWidth);
            writer.SetInt32(aq.퀜쿢(), previewBBOXWidth);


            return base.Write(writer);
        }
        /// <summary>
        /// A missing key falls back to the field's initial value (1, 3 or 2), so files without
        /// these entries still load.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            if (!reader.TryGetDouble(aq.퀜쿜(), ref previewArrowScale))
            {
                previewArrowScale = 1;
            }


            if (!reader.TryGetInt32(aq.퀜퀁(), ref previewArrowWidth))
            {
                previewArrowWidth = 3;
            }


            if (!reader.TryGetInt32(aq.퀜쿢(), ref previewBBOXWidth))
            {
                previewBBOXWidth = 2;
            }


            return base.Read(reader);
        }
        #endregion
        #region Append

        protected override System.Drawing.Bitmap Icon => 퀓.쾟();


        public override System.Guid ComponentGuid => new System.Guid(aq.퀜퀋());

        #endregion
    }//Class
}//E-Namespace
