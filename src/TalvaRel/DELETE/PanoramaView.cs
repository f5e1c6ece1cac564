/*
 * Flattens Rhino document objects lying around a source point onto a straight strip. Their parts
 * are flowed from a circle onto a line, and the component outputs the pieces with each object's
 * draw color. SolveInstance hashes the inputs and clears every cache when they change.
 * GetFilteredGeometryGuids then reports only objects that are new or have moved, and
 * ReplaceObjectsInDocument morphs just those, so unchanged objects keep their earlier pieces. The
 * caches are keyed by document object id and share one bounding box, which also serves as the
 * clipping box. A menu command adds the morphed pieces to the document as one group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Morphs;
using Rhino.Geometry.Intersect;
using Rhino.Collections;
using Rhino.DocObjects;
using System.Linq;
using TalvaRel.norsaDex;
using CurveCrafterHopPlugin;
using RenreTor.Midi;

namespace TalvaRel {
    public class PanoramaView : Component_AdditionButton, ICategoryIndexed {
        /// <summary>
        /// Parallel lists: entry i of DisplayColors is the draw color of geometry i in
        /// DisplayGeometrys, and Replace refills both together.
        /// </summary>
        private List<Color> DisplayColors = new List<Color>();
        private List<GeometryBase> DisplayGeometrys = new List<GeometryBase>();
        private Circle SrcCircle;
        private FlowSpaceMorph FlowSpaceMorph;
        private Rectangle3d SrcRectangle;
        /// <summary>
        /// Passed to the morph as QuickPreview and flipped from the component menu.
        /// </summary>
        private bool IsEdit = true;
        private Point3d srcPoint = new Point3d(0, 0, 0);
        /// <summary>
        /// Hash of the last inputs; a mismatch drops all cached results.
        /// </summary>
        private int srcHashCode = 0;
        /// <summary>
        /// Target strip length, read from input on each solve; when it is 0,
        /// InitializeMorphParameters sets it to the circle's circumference.
        /// </summary>
        private double SrcLength = 0;
        /// <summary>
        /// Per object id, this holds the original geometry until the object is morphed, then only
        /// its morphed pieces; curves keep just their original.
        /// </summary>
        private Dictionary<Guid, List<GeometryBase>> GeometryBaseByGuid = new Dictionary<Guid, List<GeometryBase>>();
        /// <summary>
        /// Bounding-box center seen when the object was cached, used to spot moved objects.
        /// </summary>
        private Dictionary<Guid, Point3d> CentersByGuid = new Dictionary<Guid, Point3d>();
        private Dictionary<Guid, ObjectAttributes> Attributes = new Dictionary<Guid, ObjectAttributes>();
        /// <summary>
        /// Reset on every solve, then grown by the objects in range and by the guide circle and
        /// rectangle.
        /// </summary>
        private BoundingBox boundingBox = BoundingBox.Empty;
        public ushort CategoryIndex => 2;
        public PanoramaView() : base(Language.PanoramaView, Language.PanoramaView, Language.PanoramaView, Language.Category_General, Language.Subcategory_Surface) { }
        // 注册参数
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddPointParameter(Language.SrcPoint, Language.SrcPoint, Language.SrcPointDescription, GH_ParamAccess.item, Point3d.Origin);
            pManager.AddNumberParameter(Language.Radius, Language.Radius, Language.RadiusDescription, GH_ParamAccess.item, 0.0);
            pManager.AddPointParameter(Language.StartPoint, Language.StartPoint, Language.StartPoint, GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddNumberParameter(Language.Length, Language.Length, Language.LengthDescription, GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter(Language.Geometry, Language.Geometry, Language.Geometry, GH_ParamAccess.list);
            pManager.AddColourParameter(Language.Colors, Language.Colors, Language.Colors, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Point3d srcPoint = Point3d.Origin;
            double radius = 0.0;
            DA.GetData(0, ref srcPoint);
            // The source point is flattened to Z = 0 because all range tests and rotations are
            // done in plan.
            srcPoint.Z = 0.0;
            this.srcPoint = srcPoint;
            Point3d startPoint = Point3d.Unset;
            DA.GetData(1, ref radius);
            // A negative radius becomes 0, which GetFilteredGeometryGuids reads as no range limit.
            if (radius <= 0) radius = 0;
            DA.GetData(2, ref startPoint);
            DA.GetData(3, ref SrcLength);
            // Any change to the point, start point, length or radius invalidates every morphed
            // result, so the caches are emptied and every object in range is morphed again.
            int hashCode = GetHashCode(this.srcPoint, startPoint, SrcLength, radius);
            if (hashCode != srcHashCode) {
                srcHashCode = hashCode;
                ClearCache();
            }
            if (IsEdit) Message = Language.PlaneLocationEditing;
            else Message = Language.PlaneLocationEdited;
            // 获取所有GeometryBase
            List<Guid> ids = new List<Guid>();
            double searchRadius;
            bool expired;
            // ids receives only objects that are new or moved. searchRadius is the morph circle's
            // radius: the input radius, or half the diagonal of the objects' box when none is
            // given. expired says a cached object left the range.
            GetFilteredGeometryGuids(ref ids, radius, out searchRadius, out expired);
            if (radius == 0.0) Message += Language.OnlyChangePlaneLocation;
            else Message += Language.SearchRadius;
            // With nothing to morph, the cache is reused, and the output lists are rebuilt only
            // when something dropped out. The previous guides are added to the freshly reset box
            // so they are not clipped.
            if (ids.Count == 0) {
                if (expired) Replace();
                DA.SetDataList(0, DisplayGeometrys);
                DA.SetDataList(1, DisplayColors);
                boundingBox.Union(SrcCircle.BoundingBox);
                boundingBox.Union(SrcRectangle.BoundingBox);
            } else {
                Message += Language.ObjectsInRange;
                // With no input radius, this is zero only when the boxes of all in-range objects
                // shrink to one point.
                if (searchRadius == 0.0) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Language.CylindricalRadiusIs0);
                } else {
                    // The default start point lies on the circle in the +X direction; for example,
                    // source (0,0,0) and radius 5 give (5,0,0).
                    if (startPoint == Point3d.Unset) startPoint = srcPoint + new Point3d(searchRadius, 0, 0);
                    InitializeMorphParameters(searchRadius, startPoint, IsEdit);
                    // ReplaceObjectsInDocument only appends pieces to the cache, and Replace then
                    // flattens the whole cache, old and new, into the outputs.
                    ReplaceObjectsInDocument(ids);
                    Replace();
                    DA.SetDataList(0, DisplayGeometrys);
                    DA.SetDataList(1, DisplayColors);
                }

            }
        }

        //菜单触发的事件，把变形后的几何体添加到文档中并成组
        private void SelectionDoubleClickMorph(object sender, EventArgs e) {
            // Adds every cached non-curve geometry, which means the morphed pieces, to the active
            // document with its source object's attributes, then groups all the new objects
            // together. Curves are skipped because their entry holds the unmorphed original.
            List<Guid> ids = new List<Guid>();
            foreach (var id in GeometryBaseByGuid.Keys) {
                foreach (var geometry in GeometryBaseByGuid[id].Where(geometry => geometry.ObjectType != ObjectType.Curve)) {
                    //取得id对应的属性
                    var attr = Attributes[id];
                    // Detaching the attributes from their groups leaves the added copies in the
                    // new group only.
                    attr.RemoveFromAllGroups();
                    // 添加替换用的新几何体
                    var newId = RhinoDoc.ActiveDoc.Objects.Add(geometry, attr);
                    ids.Add(newId);
                };
            }
            RhinoDoc.ActiveDoc.Groups.Add(ids);
        }

        private void Replace() {
            // Rebuilds the outputs from the whole cache with one color per geometry, so an object
            // cut into three pieces adds its color three times.
            DisplayColors.Clear();
            DisplayGeometrys.Clear();
            foreach (Guid id in GeometryBaseByGuid.Keys) {
                foreach (GeometryBase geometry in GeometryBaseByGuid[id]) {
                    DisplayGeometrys.Add(geometry);
                    DisplayColors.Add(Attributes[id].DrawColor(RhinoDoc.ActiveDoc));
                }
            }
        }
        //获取一个Hashcode，用于判断是否需要重新计算
        private int GetHashCode(Point3d srcPoint, Point3d startPoint, double length, double radius) {
            // Joins the text forms of the inputs into one string and hashes it, so equal inputs
            // give equal hashes within a process.
            return $"{srcPoint.ToString()}{startPoint.ToString()}{length}{radius}".GetHashCode();
        }

        //绘制方便编辑的预览
        public override void DrawViewportMeshes(IGH_PreviewArgs args) {
            base.DrawViewportMeshes(args);
            // The guide circle and rectangle are hidden while the component is locked.
            if (Locked) return;
            args.Display.DrawCircle(SrcCircle, Color.BlueViolet, 1);
            args.Display.DrawCurve(SrcRectangle.ToNurbsCurve(), Color.BlueViolet, 1);
        }
        //追押附加菜单项
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, Language.ChangeEditState, ChangeEditState);
            Menu_AppendItem(menu, Language.ApplyToTableObject, SelectionDoubleClickMorph);
        }
        #region FlowMorph
        private void ChangeEditState(object sender, EventArgs e) {
            //取反是否编辑平面
            IsEdit = !IsEdit;
            // Clearing the caches makes the forced solve morph every object again with the new
            // QuickPreview mode.
            ClearCache();
            ExpireSolution(true);
        }
        private void ClearCache() {
            DisplayColors.Clear();
            DisplayGeometrys.Clear();
            GeometryBaseByGuid.Clear();
            CentersByGuid.Clear();
            Attributes.Clear();
        }

        private void ReplaceObjectsInDocument(List<Guid> ids) {
            Transform m;
            Brep brep;
            // Each listed object's entry holds just its original geometry at this point; morphed
            // pieces are appended to that same entry.
            foreach (var id in ids) {
                var geometry = GeometryBaseByGuid[id][0];
                // Non-curves drop the original so their entry ends up holding only pieces, while
                // curves keep theirs and are shown unmorphed.
                if (geometry.ObjectType != ObjectType.Curve) GeometryBaseByGuid[id].RemoveAt(0);
                switch (geometry.ObjectType) {
                    case ObjectType.Extrusion:
                        var extrusion = geometry as Extrusion;
                        brep = extrusion.ToBrep();
                        break;
                    case ObjectType.Brep:
                        brep = geometry as Brep;
                        break;
                    case ObjectType.Curve:
                        continue;
                    case ObjectType.Surface:
                        m = GetCenterAndTransform(ref geometry);
                        var surface = geometry as Brep;
                        CreateMorph(surface, m, id);
                        continue;
                    // Other types, including the meshes the filter accepts, are removed from every
                    // cache and so are not shown.
                    default:
                        GeometryBaseByGuid.Remove(id);
                        CentersByGuid.Remove(id);
                        Attributes.Remove(id);
                        continue;
                }
                // Faces are handled one at a time so that faces on different sides of the source
                // point get their own rotation and offset.
                for (int i = 0; i < brep.Faces.Count; i++) {
                    Brep face = brep.Faces[i].DuplicateFace(false);
                    var isSrcFace = IsPointOnBrep(face, srcPoint);
                    // A face lying over the source point in plan is left out, and a remark is
                    // added.
                    if (isSrcFace) AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Language.TheFaceCannotBeConvertedAtTheOriginPoint);
                    else {
                        // Plane(srcPoint, Z, X) is the vertical plane through the source point
                        // parallel to world X. A face crossing it is cut there so that each part
                        // lies on one side.
                        var breps = SplitBrepByPlane(face, new Plane(srcPoint, Vector3d.ZAxis, Vector3d.XAxis));
                        //卷绕1个面
                        if (breps != null && breps.Length > 1) {
                            for (int j = 0; j < breps.Length; j++) {
                                var brep2 = breps[j];
                                m = GetCenterAndTransform(ref brep2);
                                CreateMorph(brep2, m, id);
                            }
                        } else {
                            m = GetCenterAndTransform(ref face);
                            CreateMorph(face, m, id);
                        }
                    }
                }
            }
        }

        // 提取公共变形操作
        private void CreateMorph(Brep brep, Transform transform, Guid guid) {
            // The order matters: the piece has already been rotated into place by
            // GetCenterAndTransform, is flowed from the circle onto the line here, and only then
            // shifted along X by the returned offset.
            FlowSpaceMorph.Morph(brep);
            brep.Transform(transform);
            GeometryBaseByGuid[guid].Add(brep);
        }

        private Brep[] SplitBrepByPlane(Brep brep, Plane plane) {
            // Builds a flat cutter covering the plane's span of the brep's box and splits the brep
            // with it at 0.1 tolerance. The result may be null, or hold a single piece when
            // nothing is cut.
            var box = brep.GetBoundingBox(false);
            plane.ExtendThroughBox(box, out Interval ix, out Interval iy);
            ix.MakeIncreasing();
            iy.MakeIncreasing();
            // A zero-length interval, for a face with no extent along one plane axis, is widened
            // by 10 each way so the cutter has area.
            if (iy.Length == 0) {
                iy.T1 += 10;
                iy.T0 -= 10;
            }
            if (ix.Length == 0) {
                ix.T1 += 10;
                ix.T0 -= 10;
            }
            //创建一个跟平面一样大小的小矩形
            var cylinder = NurbsSurface.CreateFromCorners(plane.PointAt(ix.Min, iy.Min), plane.PointAt(ix.Min, iy.Max), plane.PointAt(ix.Max, iy.Max), plane.PointAt(ix.Max, iy.Min));
            var cylinderSurface = cylinder.ToBrep();
            return brep.Split(cylinderSurface, 0.1);
        }

        private Transform GetCenterAndTransform(ref GeometryBase geometry, double angle = 0) {
            // Rotates the geometry about Z through the source point by the angle from its center's
            // direction to −X, so every piece meets the morph at the same place. It returns a
            // translation along X equal to that angle's share of a turn times SrcLength.
            var center = geometry.GetBoundingBox(true).Center;
            //计算出来对应的弧度值
            var radian = Vector3d.VectorAngle(center - srcPoint, -Vector3d.XAxis, Plane.WorldXY);
            //计算出偏转位置
            geometry.Rotate(radian, Vector3d.ZAxis, srcPoint);
            //转换成长度比例
            angle = 0.5 - 0.5 * radian / Math.PI;
            // For a radian value r, these branches give r/(2π) when r < π and r/(2π) − 1 when r >
            // π. For example, r = π/2 gives 0.25, and r = 3π/2 gives −0.25; with SrcLength 40
            // these are shifts of 10 and −10. When r = 0 or r = π the result is 0.
            if (angle > 0) {
                angle = 0.5 - angle;
            } else if (angle < 0) {
                angle = -0.5 - angle;
            }
            Vector3d translate = new Vector3d(SrcLength * angle, 0, 0);
            return Transform.Translation(translate);
        }
        private Transform GetCenterAndTransform(ref Brep geometry, double angle = 0) {
            // Does the same as the GeometryBase overload; the cast lets the rotation act on the
            // brep that was passed in.
            var brep = geometry as GeometryBase;
            var center = brep.GetBoundingBox(true).Center;
            //计算出来对应的弧度值
            var radian = Vector3d.VectorAngle(center - srcPoint, -Vector3d.XAxis, Plane.WorldXY);
            //计算出偏转位置
            brep.Rotate(radian, Vector3d.ZAxis, srcPoint);
            //转换成长度比例
            angle = 0.5 - 0.5 * radian / Math.PI;
            if (angle > 0) {
                angle = 0.5 - angle;
            } else if (angle < 0) {
                angle = -0.5 - angle;
            }
            Vector3d translate = new Vector3d(SrcLength * angle, 0, 0);
            return Transform.Translation(translate);
        }

        private bool IsPointOnBrep(Brep brep, Point3d point) {
            // Tests in plan whether the point lies over the brep. A brep flat at one height first
            // tries the XY distance to its closest point, below 0.001. Otherwise a vertical
            // segment through the point, spanning the box's height, is intersected with the brep.
            var box = brep.GetBoundingBox(false);
            if (box.Diagonal.Z == 0) {
                //如果所有的点都在z为0的平面上，那么就直接判断点是否在平面上
                var closestPoint = brep.ClosestPoint(point);
                closestPoint.Z = point.Z;
                if (closestPoint.DistanceTo(point) < 0.001) return true;
            } else {
                //如果z很小，那么就把包围盒在z方向上扩大，之后用竖直线段与brep求交来判断
                if (box.Diagonal.Z < 0.001) {
                    var center = box.Center;
                    center.Z += 10;
                    box = BoundingBox.Union(box, center);
                    center.Z -= 20;
                    box = BoundingBox.Union(box, center);
                }
            }
            var vec = new Line(point, point + Vector3d.ZAxis);
            // The parameters of the box's min and max corners on the vertical line give the
            // segment's span; for a point at Z 0 and a box from Z 2 to Z 5, the segment runs from
            // Z 2 to Z 5.
            var ix = vec.ClosestParameter(box.PointAt(0, 0, 0));
            var iy = vec.ClosestParameter(box.PointAt(1, 1, 1));
            var vec2 = new LineCurve(vec.PointAt(ix), vec.PointAt(iy));
            // If the segment's midpoint falls outside the box, the point is outside it in plan and
            // the intersection is skipped.
            if (!box.Contains(vec2.PointAt(0.5))) return false;
            Intersection.CurveBrep(vec2, brep, 0.0, 0.0, out double[] parameters);
            return (parameters.Length != 0);
        }

        private void InitializeMorphParameters(double radius, Point3d startPoint, bool quickPreview) {
            // Builds the guide circle, and a reversed degree-3 curve of it as the morph source.
            // The target is a line of SrcLength running along +X from the flattened start point.
            startPoint.Z = 0;
            var plane = new Circle(srcPoint, radius);
            var circle = plane.ToNurbsCurve(3, 20);
            circle.Reverse();
            // An unset length falls back to the circumference, so radius 10 gives about 62.83 and
            // the strip keeps the circle's scale.
            if (SrcLength == 0) SrcLength = plane.Circumference;
            var line = new Line(startPoint, startPoint + new Point3d(SrcLength, 0, 0)).ToNurbsCurve();
            var p1 = startPoint;
            // The guide rectangle stands in the XZ plane. It runs from the start point at the
            // objects' lowest Z to the line's end at their highest Z; boundingBox already holds
            // this solve's in-range objects.
            p1.Z = boundingBox.Min.Z;
            var p2 = line.PointAtEnd;
            p2.Z = boundingBox.Max.Z;
            var wp = Plane.WorldZX;
            wp.Origin = startPoint;
            SrcRectangle = new Rectangle3d(wp, p1, p2);
            SrcCircle = plane;
            FlowSpaceMorph = new FlowSpaceMorph(circle, line, false) { QuickPreview = quickPreview };
            boundingBox.Union(plane.BoundingBox);
            boundingBox.Union(SrcRectangle.BoundingBox);
        }
        //获取文档中的所有物件
        private void GetFilteredGeometryGuids(ref List<Guid> ids, double searchRadius, out double length, out bool expired) {
            // Finds the supported document objects whose box center lies within the radius of the
            // source point in plan. Only objects not yet cached, or moved, are cached and
            // returned; cached objects no longer in range are evicted.
            boundingBox = BoundingBox.Empty;
            length = 0;
            double rr;
            // A radius of 0 or less means no limit, and comparing squared distances avoids square
            // roots.
            if (searchRadius <= 0) rr = double.PositiveInfinity;
            else rr = searchRadius * searchRadius;
            Dictionary<Guid, bool> removeIds = new Dictionary<Guid, bool>();
            // Every cached id starts marked for removal and is unmarked when found in range.
            foreach (Guid key in CentersByGuid.Keys) {
                removeIds[key] = true;
            }
            foreach (var rhinoObject in RhinoDoc.ActiveDoc.Objects) {
                //过滤掉不支持类型的Rhino对象
                if (rhinoObject.ObjectType != ObjectType.Brep &&
                    rhinoObject.ObjectType != ObjectType.Extrusion &&
                    rhinoObject.ObjectType != ObjectType.Surface &&
                    rhinoObject.ObjectType != ObjectType.Mesh &&
                    rhinoObject.ObjectType != ObjectType.Curve
                ) continue;
                var geometry = rhinoObject.Geometry;
                var id = rhinoObject.Id;
                var box = geometry.GetBoundingBox(false);
                var center = box.Center;
                var attr = rhinoObject.Attributes;
                //过滤掉不在半径范围内的Rhino对象
                var flatCenter = center;
                flatCenter.Z = 0;
                if (flatCenter.DistanceToSquared(srcPoint) < rr) {
                    removeIds[id] = false;
                    boundingBox.Union(box);
                    //先判断是否已经存储和点是否没有变化
                    if (CentersByGuid.ContainsKey(id) && CentersByGuid[id].DistanceToSquared(center) < 0.001) continue;
                    CentersByGuid[id] = center;
                    GeometryBaseByGuid[id] = new List<GeometryBase> { geometry };
                    Attributes[id] = attr;
                    ids.Add(id);
                }
                // Without a radius, the morph radius is half the diagonal of the in-range box; a
                // 30 by 40 plan box of zero height gives 25.
                if (searchRadius <= 0) length = boundingBox.Diagonal.Length * 0.5;
                else length = searchRadius;
            }
            expired = false;
            //删除不在半径范围内的Rhino对象
            foreach (KeyValuePair<Guid, bool> keyValuePair in removeIds) {
                if (keyValuePair.Value) {
                    CentersByGuid.Remove(keyValuePair.Key);
                    GeometryBaseByGuid.Remove(keyValuePair.Key);
                    Attributes.Remove(keyValuePair.Key);
                    expired = true;
                }
            }
        }
        //允许编辑的外部框，用于裁剪模型
        public override BoundingBox ClippingBox => boundingBox;
        #endregion
        //绘制一个控制图标
        protected override System.Drawing.Bitmap Icon => Resources_Developer.T20_PanoramaView;
        public override Guid ComponentGuid => new Guid(Language.PanoramaViewGUID);

    }
}
