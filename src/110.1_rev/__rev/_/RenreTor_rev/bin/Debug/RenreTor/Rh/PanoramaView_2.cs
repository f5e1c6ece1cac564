/*
 * Finds objects in the active Rhino document whose bounding-box centers lie within a horizontal
 * radius of a focal point, and unrolls them from a circle around that point onto a straight line
 * with a flow-space morph. SolveInstance reads the inputs and clears every cache when their hash
 * changes. It then collects document geometry into dictionaries keyed by object id, builds the
 * morph, morphs only objects that are new or have moved, and flattens the cache into index-aligned
 * geometry and color outputs. Each id's list holds the original geometry at index 0 and morphed
 * pieces after it, and baking skips index 0. The clipping box is rebuilt on each collection pass
 * and grown by the circle and clipping rectangle used for viewport drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using RenreTor.Helper.GH;
using RenreTor.Helper.Rh.Geo;
using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Geometry.Morphs;

namespace RenreTor.Rh
{
    public class PanoramaView_2 : Component_AdditionButton, global::촤.촏
    {
        #region Vars

        /// <summary>
        /// Hash of the last focal point, pivot, length and radius; a mismatch empties every cache
        /// so all objects are collected and morphed again.
        /// </summary>
        private int inputHash;
        /// <summary>
        /// Start circle of the last flow space, drawn in the viewport and unioned into the clipping
        /// box.
        /// </summary>
        private Circle baseCircle;

        /// <summary>
        /// Parallel to geometries: entry i is the draw color of geometry i.
        /// </summary>
        private readonly List<Color> colors = new List<Color>();
        private readonly List<GeometryBase> geometries = new List<GeometryBase>();
        /// <summary>
        /// Passed to FlowSpaceMorph.QuickPreview and flipped from the component menu.
        /// </summary>
        private bool quickPreview = true;

        /// <summary>
        /// Rebuilt by CreateFlowSpace before MorphGeometry runs, because ApplyMorph reads it.
        /// </summary>
        private FlowSpaceMorph flowMorph;
        /// <summary>
        /// Vertical rectangle in the ZX plane that starts at the pivot, runs the length of the flow
        /// line and spans the clipping box height.
        /// </summary>
        private Rectangle3d clippingRectangle;
        /// <summary>
        /// Read from input 3 on every solve; when it is zero, CreateFlowSpace replaces it with the
        /// circle circumference, e.g. radius 10 gives about 62.83.
        /// </summary>
        private double flowLength;

        /// <summary>
        /// Per object id: index 0 is the document geometry as captured, later entries are morphed
        /// breps added by ApplyMorph.
        /// </summary>
        private readonly Dictionary<Guid, List<GeometryBase>> trackedGeometry = 
            new Dictionary<Guid, List<GeometryBase>>();

        /// <summary>
        /// Bounding-box center at capture time; a later center that differs by a squared distance
        /// of 0.001 or more marks the object as changed.
        /// </summary>
        private readonly Dictionary<Guid, Point3d> trackedCenters = 
            new Dictionary<Guid, Point3d>();
        /// <summary>
        /// Document attributes per id, used for output colors and reused when baking.
        /// </summary>
        private readonly Dictionary<Guid, ObjectAttributes> trackedAttributes =
            new Dictionary<Guid, ObjectAttributes>();
        /// <summary>
        /// Reset on every collection pass, then grown by in-range bounds, the circle and the
        /// clipping rectangle.
        /// </summary>
        private BoundingBox clippingBox = BoundingBox.Empty;
        /// <summary>
        /// Center input with Z forced to 0, so range checks and rotations are measured in the XY
        /// plane.
        /// </summary>
        private Point3d focalPoint;

        public ushort CategoryIndex => 2;

        #endregion

        #region Initial

        public PanoramaView_2()
        : base(
          Luda.촠쵐(),
          Luda.촠쵐(),
          Luda.촠쵐(),
          Luda.촤(),
          Luda.촠촱()) { }

        #endregion

        #region Register Input And Output Params

        /// <summary>
        /// SolveInstance reads these by index: 0 center point (default origin), 1 radius (default
        /// 0), 2 pivot, 3 flow length (default 0).
        /// </summary>
        protected override void RegisterInputParams(
          GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(
              Luda.쵕쵐(),
              Luda.쵕쵐(),
              Luda.쵕쵣(),
              GH_ParamAccess.item,
              Point3d.Origin);

            pManager.AddNumberParameter(
              Luda.쵕촔(),
              Luda.쵕촔(),
              Luda.쵕쵠(),
              GH_ParamAccess.item,
              0);

            pManager.AddPointParameter(
              Luda.쵕춂(),
              Luda.쵕춂(),
              Luda.쵕춂(),
              GH_ParamAccess.item);
            // Left unconnected, the pivot stays Point3d.Unset and SolveInstance derives one from
            // the flow radius.
            pManager[2].Optional = true;

            pManager.AddNumberParameter(
              Luda.쵕촪(),
              Luda.쵕촪(),
              Luda.쵕촷(),
              GH_ParamAccess.item,
              0);
        }

        /// <summary>
        /// Both outputs are lists kept the same length so each geometry pairs with one color.
        /// </summary>
        protected override void RegisterOutputParams(
          GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(
              Luda.쵕쵒(),
              Luda.쵕쵒(),
              Luda.쵕쵒(),
              GH_ParamAccess.list);

            pManager.AddColourParameter(
              Luda.쵕촨(),
              Luda.쵕촨(),
              Luda.쵕촨(),
              GH_ParamAccess.list);
        }

        #endregion

        #region Solve Instance

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // get inputs
            var center = Point3d.Origin;
            double radius = 0;
            DA.GetData(0, ref center);
            // Dropping Z keeps the focal point on the XY plane, matching the flattened centers
            // used in the range test.
            center.Z = 0;
            focalPoint = center;

            var pivot = Point3d.Unset;

            DA.GetData(1, ref radius);
            // Any radius at or below zero means no range limit and a flow radius taken from the
            // collected bounds.
            if (radius <= 0)
            {
                radius = 0;
            }

            DA.GetData(2, ref pivot);
            DA.GetData(3, ref flowLength);


            // Any change to these inputs alters the string that is hashed, which drops all cached
            // morph results.
            var hash = ComputeInputHash(focalPoint, pivot, flowLength, radius);
            if (hash != inputHash)
            {
                inputHash = hash;
                ClearCache();
            }

            // message
            if (quickPreview)
            {
                Message = Luda.쵕촕();
            }
            else
            {
                Message = Luda.쵕쵨();
            }

            // pull data
            var newIds = new List<Guid>();
            double flowRadius; 
            bool removed;
            // Fills newIds with objects that are new or moved, drops stale ids, and reports the
            // radius for the start circle.
            CollectDocumentGeometry(ref newIds, radius, out flowRadius, out removed);

            // message
            if (radius == 0)
            {
                Message += Luda.쵕춇();
            }
            else
            {
                Message += Luda.쵕쵙();
            }

            // early exit
            if (newIds.Count == 0)
            {
                // recompute geometry if things change
                if (removed)
                {
                    // Some ids were dropped, so the output lists must be rebuilt from what remains
                    // in the cache.
                    CollectOutput();
                }

                DA.SetDataList(0, geometries);
                DA.SetDataList(1, colors);

                // Collection reset the clipping box, so it is regrown from the last circle and
                // rectangle.
                clippingBox.Union(baseCircle.BoundingBox);
                clippingBox.Union(clippingRectangle.BoundingBox);

                return;
            }

            // message
            Message += Luda.쵕쵖();

            // error check
            if (flowRadius == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Luda.쵕쵧());
                return;
            }

            // coordinate on x-axis for unset pivot point
            if (pivot == Point3d.Unset)
            {
                // Default pivot lies on the +X side at the flow radius; focal (0,0,0) with radius
                // 5 gives (5,0,0), a point on the start circle.
                pivot = focalPoint + new Point3d(flowRadius, 0, 0);
            }

            // compute geometry
            CreateFlowSpace(flowRadius, pivot, quickPreview);
            MorphGeometry(newIds);

            CollectOutput();
            DA.SetDataList(0, geometries);
            DA.SetDataList(1, colors);
        }

        #endregion

        #region Events

        /// <summary>
        /// Adds only the morphed pieces to the document with their source object's attributes, then
        /// places every added object in one new group.
        /// </summary>
        private void OnBake(object sender, EventArgs args)
        {
            var bakedIds = new List<Guid>();
            foreach (var id in trackedGeometry.Keys)
            {
                // Skip(1) leaves out the original geometry at index 0.
                foreach (var geometry in trackedGeometry[id].Skip(1))
                {
                    // get original object attributes
                    var attributes = trackedAttributes[id];

                    // remove from group
                    attributes.RemoveFromAllGroups();

                    // add object
                    var objectId = Rhino.RhinoDoc.ActiveDoc.Objects.Add(geometry, attributes);

                    // store object guid
                    bakedIds.Add(objectId);
                }
            }

            Rhino.RhinoDoc.ActiveDoc.Groups.Add(bakedIds);
        }

        #endregion

        /// <summary>
        /// Flattens every cached list, originals included, pairing each item with its owner's draw
        /// color so both outputs stay aligned.
        /// </summary>
        void CollectOutput()
        {
            colors.Clear();
            geometries.Clear();
            foreach (var id in trackedGeometry.Keys)
            {
                foreach (var geometry in trackedGeometry[id])
                {
                    geometries.Add(geometry);
                    colors.Add(trackedAttributes[id].DrawColor(Rhino.RhinoDoc.ActiveDoc));
                }
            }
        }

        #region Get Data

        /// <summary>
        /// Joins the four inputs into one string through a format taken from Luda and hashes that
        /// string; equal inputs give equal hashes.
        /// </summary>
        private int ComputeInputHash(Point3d center, Point3d pivot, double length, double radius)
        {
            return string
              .Format(
                Luda.쵕쵞(),
                center.ToString(),
                pivot.ToString(),
                length,
                radius)
              .GetHashCode();
        }

        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            base.DrawViewportMeshes(args);

            // A locked component draws no circle or rectangle.
            if (Locked)
            {
                return;
            }

            args.Display.DrawCircle(baseCircle, Color.BlueViolet, 1);
            args.Display.DrawCurve(clippingRectangle.ToNurbsCurve(), Color.BlueViolet);
        }

        /// <summary>
        /// Adds two entries after the base items: one toggles quick preview and one bakes.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(
          System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            Menu_AppendItem(
              menu,
              Luda.쵕춀(),
              OnToggleQuickPreview);

            Menu_AppendItem(
              menu,
              Luda.쵕촗(),
              OnBake);
        }

        /// <summary>
        /// Morph results depend on the preview mode, so the cache is emptied and the re-solve sees
        /// every object as new.
        /// </summary>
        private void OnToggleQuickPreview(object sender, EventArgs args)
        {
            quickPreview = !quickPreview;
            ClearCache();
            ExpireSolution(true);
        }

        void ClearCache()
        {
            colors.Clear();
            geometries.Clear();
            trackedGeometry.Clear();
            trackedCenters.Clear();
            trackedAttributes.Clear();
        }

        /// <summary>
        /// Each id passed in holds only its original at index 0; morphed pieces are appended to
        /// that list.
        /// </summary>
        void MorphGeometry(List<Guid> ids)
        {
            foreach (var id in ids)
            {
                // get the original geometry
                var geometry = trackedGeometry[id][0];

                // geometry dependant morph
                switch (geometry.ObjectType)
                {
                    // pass-through
                    case ObjectType.Curve:
                        {
                            // Curves are not morphed and stay only as their original.
                            break;
                        }
                    // brep
                    case ObjectType.Brep:
                    case ObjectType.Extrusion:
                        {
                            // convert extrusions to brep
                            Brep brep;
                            if (geometry.ObjectType == ObjectType.Extrusion)
                            {
                                brep = (geometry as Extrusion).ToBrep();
                            }
                            else
                            {
                                brep = geometry as Brep;
                            }

                            // morph each face individually
                            for (var i = 0; i < brep.Faces.Count; i++)
                            {
                                // extract brep face
                                var face = brep.Faces[i].DuplicateFace(false);

                                // warn if the face is crossed by the vertical axis through the focal point
                                var onAxis = IntersectsFocalAxis(face, focalPoint);
                                // A face crossed by the vertical axis through the focal point gets
                                // no morphed result, only a warning.
                                if (onAxis)
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Luda.쵕춅());
                                }
                                else
                                {
                                    // check if we need to split
                                    var parts = SplitByPlane(face, new Plane(focalPoint, Vector3d.ZAxis, Vector3d.XAxis));

                                    // split into several parts
                                    if (parts != null && parts.Length > 1)
                                    {
                                        foreach (var part in parts)
                                        {
                                            var piece = part;
                                            var translation = RotateToAxis(ref piece, 0);
                                            ApplyMorph(piece, translation, id);
                                        }
                                    }
                                    // no split
                                    else
                                    {
                                        var translation = RotateToAxis(ref face, 0);
                                        ApplyMorph(face, translation, id);
                                    }
                                }
                            }

                            break;
                        }
                    // surface
                    case ObjectType.Surface:
                        {
                            var translation = RotateToAxis(ref geometry, 0);

                            var surfaceBrep = geometry as Brep;
                            ApplyMorph(surfaceBrep, translation, id);
                            break;
                        }
                    // all other types are no longer tracked
                    default:
                        {
                            trackedCenters.Remove(id);
                            trackedGeometry.Remove(id);
                            trackedAttributes.Remove(id);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Morphs the brep in place, shifts it along the flow line, then appends it to the id's
        /// cached list.
        /// </summary>
        void ApplyMorph(Brep brep, Transform translation, Guid id)
        {
            // morph
            flowMorph.Morph(brep);

            // transform
            brep.Transform(translation);

            // add to tracked geometry
            trackedGeometry[id].Add(brep);
        }

        /// <summary>
        /// Builds a flat rectangular cutter on the plane that covers the brep's bounding box and
        /// splits the brep with it at tolerance 0.1.
        /// </summary>
        private Brep[] SplitByPlane(Brep brep, Plane plane)
        {
            // create large plane within which to cut the brep
            var box = brep.GetBoundingBox(false);
            // u and v are the plane's coordinate ranges needed to span the box.
            plane.ExtendThroughBox(box, out var u, out var v);
            u.MakeIncreasing();
            v.MakeIncreasing();

            // catch working plane coordinate extents
            if (v.Length == 0)
            {
                v.T1 += 10;
                v.T0 -= 10;
            }

            // catch working plane coordinate extents
            if (u.Length == 0)
            {
                u.T1 += 10;
                u.T0 -= 10;
            }

            // initialize cutter
            var cutter =
                NurbsSurface
                .CreateFromCorners(
                    plane.PointAt(u.Min, v.Min),
                    plane.PointAt(u.Min, v.Max),
                    plane.PointAt(u.Max, v.Max),
                    plane.PointAt(u.Max, v.Min))
                .ToBrep();

            // split
            return brep.Split(cutter, 0.1);
        }

        /// <summary>
        /// Turns the geometry about the vertical axis through the focal point and returns the X
        /// shift that places it along the flow line.
        /// </summary>
        private Transform RotateToAxis(
          ref GeometryBase geometry,
          double offset)
        {
            // rotation
            // angle to x-axis
            var angle = Vector3d.VectorAngle(
                geometry.GetBoundingBox(true).Center - focalPoint,
                -Vector3d.XAxis,
                Plane.WorldXY);

            // take focal point to pivot
            geometry.Rotate(angle, Vector3d.ZAxis, focalPoint);

            // translation
            // compute x domain of flow space in radians
            offset = 0.5 - (0.5 * angle / Math.PI);
            // Angle π/2 gives 0.5 - 0.25 = 0.25, then 0.5 - 0.25 = 0.25; angle 3π/2 gives -0.25,
            // then -0.5 + 0.25 = -0.25; angle π gives 0 and no shift.
            if (offset > 0)
            {
                offset = 0.5 - offset;
            }
            else if (offset < 0)
            {
                offset = -0.5 - offset;
            }

            // translate 
            return Transform.Translation(new Vector3d(flowLength * offset, 0, 0));
        }

        /// <summary>
        /// Same computation for a brep; rotated refers to the same object, so the caller's brep is
        /// turned in place.
        /// </summary>
        private Transform RotateToAxis(
          ref Brep brep,
          double offset)
        {
            // rotation
            // angle to x-axis
            var rotated = brep;
            var angle = Vector3d.VectorAngle(
                rotated.GetBoundingBox(true).Center - focalPoint,
                -Vector3d.XAxis,
                Plane.WorldXY);

            // take focal point to pivot
            rotated.Rotate(angle, Vector3d.ZAxis, focalPoint);

            // translation
            // compute x domain of flow space in radians
            offset = 0.5 - (0.5 * angle / Math.PI);
            if (offset > 0)
            {
                offset = 0.5 - offset;
            }
            else if (offset < 0)
            {
                offset = -0.5 - offset;
            }

            // translate 
            return Transform.Translation(new Vector3d(flowLength * offset, 0, 0));
        }

        /// <summary>
        /// Tells whether the vertical line through the point passes through the brep.
        /// </summary>
        bool IntersectsFocalAxis(Brep brep, Point3d point)
        {
            var box = brep.GetBoundingBox(false);

            // check for unexpected 2D input because of bad brep closest point calculations
            // brep is parallel to xy plane
            if (box.Diagonal.Z == 0)
            {
                // For a brep with zero height, a closest point within 0.001 of the point in XY
                // counts as a hit.
                var closest = brep.ClosestPoint(point);
                closest.Z = point.Z;
                if (closest.DistanceTo(point) < 0.001)
                {
                    return true;
                }
            }
            else if (box.Diagonal.Z < 0.001)
            {
                // brep is nearly flat - extend by 10 units in both directions
                var center = box.Center;
                // A nearly flat box is stretched 10 units up and down so the test segment below
                // has length.
                center.Z += 10;
                box = BoundingBox.Union(box, center);
                center.Z -= 20;
                box = BoundingBox.Union(box, center);
            }

            // create line above input
            var axis = new Line(point, point + Vector3d.ZAxis);

            // determine extents of brep
            var start = axis.ClosestParameter(box.PointAt(0, 0, 0));
            var end = axis.ClosestParameter(box.PointAt(1, 1, 1));
            var segment = new LineCurve(axis.PointAt(start), axis.PointAt(end));

            // early exit in case the input point is outside the object's bounding box
            if (!box.Contains(segment.PointAt(0.5)))
            {
                return false;
            }

            // find intersections
            Intersection.CurveBrep(segment, brep, 0, 0, out var parameters);
            // Any curve-brep intersection counts as crossing the axis.
            return parameters.Length != 0;
        }

        #endregion

        #region Generate Geometry

        private void CreateFlowSpace(
          double radius,
          Point3d pivot,
          bool preview)
        {
            // ensure a planar start curve
            pivot.Z = 0;

            // start curve
            var circle = new Circle(focalPoint, radius);
            // Degree 3 with 20 control points; the reversal sets the circle direction that maps
            // onto the line.
            var startCurve = circle.ToNurbsCurve(3, 20);
            startCurve.Reverse();

            // end curve
            // use the circumference if no length is set
            if (flowLength == 0)
            {
                flowLength = circle.Circumference;
            }

            // The end curve runs from the pivot along +X for the flow length.
            var end = pivot + new Point3d(flowLength, 0, 0);
            var line = new Line(pivot, end);
            var endCurve = line.ToNurbsCurve();

            // clipping rectangle corners
            var lower = pivot;
            // The rectangle's corners take their heights from the clipping box, so it spans the
            // collected objects vertically.
            lower.Z = clippingBox.Min.Z;
            var upper = endCurve.PointAtEnd;
            upper.Z = clippingBox.Max.Z;
            var plane = Plane.WorldZX;
            plane.Origin = pivot;

            // generate clipping box
            clippingRectangle = new Rectangle3d(plane, lower, upper);

            baseCircle = circle;
            // preventStretching is false, so the circle's length is stretched onto the line's
            // length.
            flowMorph = new FlowSpaceMorph(startCurve, endCurve, false)
            {
                QuickPreview = preview
            };

            clippingBox.Union(circle.BoundingBox);
            clippingBox.Union(clippingRectangle.BoundingBox);
        }

        #endregion

        #region Data Tree

        /// <summary>
        /// Scans the document, records in-range objects of supported types, flags new or moved
        /// ones, and drops tracked ids that are gone or out of range.
        /// </summary>
        private void CollectDocumentGeometry(
          ref List<Guid> newIds,
          double radius,
          out double flowRadius,
          out bool removed)
        {
            // reset clipping box
            clippingBox = BoundingBox.Empty;

            // range limit
            flowRadius = 0;
            double maxDistanceSquared;
            if (radius <= 0)
            {
                // No radius means every object passes the range test.
                maxDistanceSquared = double.PositiveInfinity;
            }
            else
            {
                // Squared comparison avoids a square root: radius 20 gives 400, and a center at
                // (12,16,5) has flat squared distance 400, which fails the strict less-than.
                maxDistanceSquared = radius * radius;
            }

            // initialize a copy of the dictionary
            var stale = new Dictionary<Guid, bool>();
            // Every tracked id starts as stale; ids found in range are cleared below and the rest
            // are removed.
            foreach (var key in trackedCenters.Keys)
            {
                stale[key] = true;
            }

            // iterate
            foreach (var rhinoObject in Rhino.RhinoDoc.ActiveDoc.Objects)
            {
                // check if desired object types
                if ((rhinoObject.ObjectType == ObjectType.Brep) ||
                    (rhinoObject.ObjectType == ObjectType.Extrusion) ||
                    (rhinoObject.ObjectType == ObjectType.Surface) ||
                    (rhinoObject.ObjectType == ObjectType.Mesh) ||
                    (rhinoObject.ObjectType == ObjectType.Curve))
                {
                    // initialize geometry
                    var geometry = rhinoObject.Geometry;
                    var id = rhinoObject.Id;
                    var bounds = geometry.GetBoundingBox(false);
                    var center = bounds.Center;
                    var attributes = rhinoObject.Attributes;

                    // check if in range
                    var flat = center;
                    flat.Z = 0;
                    if (flat.DistanceToSquared(focalPoint) < maxDistanceSquared)
                    {
                        // flag geometry as still being tracked
                        stale[id] = false;

                        // extend clipping box
                        clippingBox.Union(bounds);

                        // store if new geometry
                        if (!trackedCenters.ContainsKey(id) ||
                            !(trackedCenters[id].DistanceToSquared(center) < 0.001))
                        {
                            trackedCenters[id] = center;
                            trackedGeometry[id] = new List<GeometryBase> { geometry };
                            trackedAttributes[id] = attributes;
                            newIds.Add(id);
                        }
                    }

                    // compute radius
                    if (radius <= 0)
                    {
                        // Recomputed after each supported object, so it ends as half the diagonal
                        // of the bounds gathered so far; bounds from (0,0,0) to (6,8,0) give 5.
                        flowRadius = clippingBox.Diagonal.Length * 0.5;
                    }
                    else
                    {
                        flowRadius = radius;
                    }
                }
            }

            // remove geometry that is no longer in range or in the document
            removed = false;
            foreach (var entry in stale)
            {
                if (entry.Value)
                {
                    trackedCenters.Remove(entry.Key);
                    trackedGeometry.Remove(entry.Key);
                    trackedAttributes.Remove(entry.Key);
                    removed = true;
                }
            }
        }

        #endregion

        #region Additonal UI

        /// <summary>
        /// Gives Grasshopper the box that covers the collected objects and the drawn circle and
        /// rectangle.
        /// </summary>
        public override BoundingBox ClippingBox => clippingBox;

        #endregion

        #region Properties

        protected override Bitmap Icon => Tripple.쵸();

        public override Guid ComponentGuid => new Guid(Luda.쵕촛());

        #endregion
    }
}
