namespace RenreTor
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using RenreTor.norsaDex;
    using RenreTor.Core;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Parameters;
    using Rhino.Display;
    using Rhino.DocObjects;
    using Rhino.Geometry;
    using Rhino.Geometry.Intersect;
    using Rhino;
    using Rhino.Geometry.Morphs;

    /// <summary>
    /// Represents a component that arranges input Rhino objects for panoramic views.
    /// </summary>
    public class PanoramaView : Component_AdditionButton, ICategoryIndexed
    {
        /// <summary>
        /// Hash of the inputs of the last solve; a different hash clears every per-object cache.
        /// </summary>
        private int hashCode;
        private readonly List<Color> colors = new List<Color>();
        private readonly List<GeometryBase> geometries = new List<GeometryBase>();
        private bool drawDesignCurvesToRhinoView = true;
        private Circle designCurve;
        /// <summary>
        /// Keyed by Rhino object id. Index 0 holds the source geometry until GooberizeObjects
        /// replaces it with morphed pieces; curves keep only their source.
        /// </summary>
        private readonly Dictionary<Guid, List<GeometryBase>> geometry = new Dictionary<Guid, List<GeometryBase>>();
        private readonly Dictionary<Guid, Point3d> centers = new Dictionary<Guid, Point3d>();
        private readonly Dictionary<Guid, ObjectAttributes> atts = new Dictionary<Guid, ObjectAttributes>();
        private FlowSpaceMorph morph;
        private Rectangle3d debugRectangle;
        /// <summary>
        /// Reset in IdentifyObjects to the captured objects, then widened by the design circle and
        /// debug rectangle; served as the clipping box.
        /// </summary>
        private BoundingBox cache = BoundingBox.Empty;
        /// <summary>
        /// Read from input 3 on every solve; 0 is replaced in CreateDesignCurves by the circle's
        /// own circumference.
        /// </summary>
        private double circumference;
        private Point3d center;

        public ushort CategoryIndex => 2;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PanoramaView()
            : base(Panorama.Panorama_NickName, Panorama.Panorama_NickName, Panorama.Panorama_NickName, OvenTool.ToolName, OvenTool.ToolSubCategory)
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(Panorama.Panorama_P_0_Name, Panorama.Panorama_P_0_Name, Panorama.Panorama_P_0_Description, GH_ParamAccess.item, Point3d.Origin);
            pManager.AddNumberParameter(Panorama.Panorama_P_1_Name, Panorama.Panorama_P_1_Name, Panorama.Panorama_P_1_Description, GH_ParamAccess.item, 0);
            pManager.AddPointParameter(Panorama.Panorama_P_2_Name, Panorama.Panorama_P_2_Name, Panorama.Panorama_P_2_Name, GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddNumberParameter(Panorama.Panorama_P_3_Name, Panorama.Panorama_P_3_Name, Panorama.Panorama_P_3_Description, GH_ParamAccess.item, 0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Panorama.Panorama_O_0_Name, Panorama.Panorama_O_0_Name, Panorama.Panorama_O_0_Name, GH_ParamAccess.list);
            pManager.AddColourParameter(Panorama.Panorama_O_1_Name, Panorama.Panorama_O_1_Name, Panorama.Panorama_O_1_Name, GH_ParamAccess.list);
        }

        // Quite a bit of code, but basically works like this:
        // See if the new set of inputs hashes to the same value as last solve.
        // If not, clear all the caches.
        // See how many objects will get pulled into the morph process -- also used by the debug mode.
        // *If* none, output what is cached and return.
        // Otherwise, we have enough info to move on to the expensive processing steps:
        // Build the design curves
        // Morph
        // Move
        // Return
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Input
            var viewCenter = Point3d.Origin;
            var desiredCircumference = 0.0;
            DA.GetData(0, ref viewCenter);
            viewCenter.Z = 0.0;
            center = viewCenter;

            var targetCenter = Point3d.Unset;
            DA.GetData(1, ref desiredCircumference);
            // Negative values count as 0, which captures every supported object and sizes the
            // circle from their bounding box.
            if (desiredCircumference <= 0) desiredCircumference = 0;
            DA.GetData(2, ref targetCenter);
            DA.GetData(3, ref circumference);

            // Determine if this is the same as last solve.
            // If not, start over.
            var currentHash = this.GetHash(viewCenter, targetCenter, circumference, desiredCircumference);
            if (currentHash != hashCode)
            {
                hashCode = currentHash;
                ClearCaches();
            }

            // Determine how many objects we will gob up with this pass, also used by debug mode.
            if (drawDesignCurvesToRhinoView)
                Message = Panorama.Msg_PreviewOn;
            else
                Message = Panorama.Msg_PreviewOff;

            var liveGobbledIds = new List<Guid>();
            this.IdentifyObjects(liveGobbledIds, desiredCircumference, out var scale, out var needsCleanUp);

            if (desiredCircumference == 0)
                Message += Panorama.Msg_Radius_0;
            else
                Message += Panorama.Msg_Radius_1;

            // *If* there's nothing in the scene, obviously we can return output.
            if (liveGobbledIds.Count == 0)
            {
                // liveGobbledIds holds only new or moved objects, so an empty list means the
                // cached morph results still hold; the preview is rebuilt only when an object left
                // range.
                if (needsCleanUp) ClearPreview();
                DA.SetDataList(0, geometries);
                DA.SetDataList(1, colors);
                cache.Union(designCurve.BoundingBox);
                cache.Union(debugRectangle.BoundingBox);
                return;
            }

            Message += Panorama.Msg_ObjectCount;

            // Guard against ridiculous input; abort if there's objects but a user error.
            if (scale == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Panorama.Msg_TooSmall);
                return;
            }

            // Defaults to the point one radius along +X from the view center.
            if (targetCenter == Point3d.Unset)
                targetCenter = this.center + new Point3d(scale, 0, 0);

            // Must run before GooberizeObjects, which uses the morph built here.
            CreateDesignCurves(scale, targetCenter, drawDesignCurvesToRhinoView);

            this.GooberizeObjects(liveGobbledIds);

            ClearPreview();

            // *If* there is, we can expect the size of the geometries and the colors collection to be populated.
            DA.SetDataList(0, geometries);
            DA.SetDataList(1, colors);
        }
        
        #region Add bake button
        /// <summary>
        /// Method to bake the morphed guys.
        /// </summary>
        private void Doc_BakePanorama(Object sender, EventArgs e)
        {
            var bakedIds = new List<Guid>(100);
            foreach (var guid in geometry.Keys)
            {
                foreach (var geom in geometry[guid])
                {
                    var att = atts[guid];
                    // Group memberships are dropped so the baked pieces belong only to the single
                    // group added below.
                    att.RemoveFromAllGroups();
                    var newId = RhinoDoc.ActiveDoc.Objects.Add(geom, att);
                    bakedIds.Add(newId);
                }
            }
            
            RhinoDoc.ActiveDoc.Groups.Add(bakedIds);
        }
        #endregion

        #region Preview button
        /// <summary>
        /// Method to refill the preview geometry and colors from the cached morphed objects.
        /// </summary>
        private void ClearPreview()
        {
            colors.Clear();
            geometries.Clear();

            foreach (var id in geometry.Keys)
            {
                foreach (var geom in geometry[id])
                {
                    geometries.Add(geom);
                    colors.Add(atts[id].DrawColor(RhinoDoc.ActiveDoc));
                }
            }
        }
        #endregion

        #region Hash Code
        /// <summary>
        /// Method to hash all the inputs into a single value. If the result of this method is the same as last solve then, well, there's
        /// no point in morphing again.
        /// </summary>
        private int GetHash(Point3d vc, Point3d tc, double c, double dc)
        {
            return
                (string.Format(Panorama.Panorama_Args_Hash,
                    vc.ToString(), tc.ToString(), c, dc))
                    .GetHashCode();
        }
        #endregion

        #region Preview method
        /// <summary>
        /// Method to draw out the curved and straight development surfaces to help debug as debugging commands can't run in the GH context.
        /// Since the user can't see the clipping area of the selected objects, this shows that based on the overriden BoundingBox.
        /// It also shows the design surfaces to push around the selected objects.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            base.DrawViewportMeshes(args);
            if (Locked) return;
            args.Display.DrawCircle(designCurve, Color.BlueViolet);
            args.Display.DrawCurve(debugRectangle.ToNurbsCurve(), Color.BlueViolet);
        }
        #endregion

        #region Context menu code
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, Panorama.Panorama_Menu_0_Preview, DupDoc_Preview);
            Menu_AppendItem(menu, Panorama.Panorama_Menu_1_Bake, this.Doc_BakePanorama);
        }

        /// <summary>
        /// Turns preview on and off.
        /// </summary>
        private void DupDoc_Preview(Object sender, EventArgs e)
        {
            drawDesignCurvesToRhinoView = !drawDesignCurvesToRhinoView;
            // The inputs and their hash do not change here, so caches are cleared to force every
            // object to be morphed again with the new preview setting.
            ClearCaches();
            this.ExpireSolution(true);
        }

        /// <summary>
        /// Brute method to cleanup all of the cached objects.
        /// </summary>
        private void ClearCaches()
        {
            colors.Clear();
            geometries.Clear();

            geometry.Clear();
            centers.Clear();
            atts.Clear();
        }
        #endregion
        
        #region Move from URP to URO
        /// <summary>
        /// Iterates through all gobbled objects and morphs and pushes them out.
        /// </summary>
        /// <param name="geometryIds"></param>
        private void GooberizeObjects(List<Guid> geometryIds)
        {
            foreach (var objId in geometryIds)
            {
                var rhinoObject = geometry[objId][0];
                Transform move;
                // Curves continue before their source is removed, so they are output unmorphed at
                // their original position.
                if (rhinoObject.ObjectType == ObjectType.Curve)
                    continue;
                geometry[objId].RemoveAt(0);
                if (rhinoObject.ObjectType == ObjectType.Surface)
                {
                    // The surface is rotated before ToBrep so the brep inherits the rotation; the
                    // translation is applied after the morph.
                    move = MorphAndMove(ref rhinoObject, 0);
                    MorphAndMoveBrep(((Surface)rhinoObject).ToBrep(), move, objId);
                    continue;
                }
                Brep brep;
                if (rhinoObject.ObjectType == ObjectType.Extrusion)
                    brep = ((Extrusion)rhinoObject).ToBrep();
                else if (rhinoObject.ObjectType == ObjectType.Brep)
                    brep = (Brep)rhinoObject;
                else
                {
                    // Any other captured type, meshes included, is dropped from every cache and
                    // produces no output.
                    geometry.Remove(objId);
                    atts.Remove(objId);
                    centers.Remove(objId);
                    continue;
                }

                for (var f = 0; f < brep.Faces.Count; f++)
                {
                    var face = brep.Faces[f].DuplicateFace(false);
                    // A face that the vertical axis through the center passes through has no
                    // single angle, so it is skipped with a warning.
                    if (IsOnAxisOfCenterPoint(face, center))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Panorama.Msg_AxialFace);
                        continue;
                    }

                    // The plane's normal is Z × X = Y, so this is the vertical plane y = center.Y;
                    // cutting there keeps each piece on one side of -X, where the measured angle
                    // wraps between 0 and 2π.
                    var pieces = Split(face, new Plane(center, Vector3d.ZAxis, Vector3d.XAxis));
                    if (pieces != null && pieces.Length > 1)
                    {
                        foreach (var piece in pieces)
                        {
                            var piecesBrep = piece;
                            move = MorphAndMove(ref piecesBrep, 0);
                            MorphAndMoveBrep(piecesBrep, move, objId);
                        }
                    }
                    else
                    {
                        move = MorphAndMove(ref face, 0);
                        MorphAndMoveBrep(face, move, objId);
                    }
                }
            }
        }

        /// <summary>
        /// Morphs and moves the piece.
        /// </summary>
        private void MorphAndMoveBrep(Brep brep, Transform move, Guid guid)
        {
            morph.Morph(brep);
            brep.Transform(move);
            geometry[guid].Add(brep);
        }

        /// <summary>
        /// Splits the Brep so as to cross the horizon.
        /// </summary>
        private Brep[] Split(Brep brep, Plane boundingPlane)
        {
            var thinBoundingBox = brep.GetBoundingBox(false);
            boundingPlane.ExtendThroughBox(thinBoundingBox, out var x, out var y);
            x.MakeIncreasing();
            y.MakeIncreasing();

            // A face flat across one plane direction gives a zero-length interval; widening it by
            // 10 each way gives the cutter area, e.g. [3, 3] becomes [-7, 13].
            if (y.Length == 0)
            {
                y.T1 += 10;
                y.T0 -= 10;
            }
            if (x.Length == 0)
            {
                x.T1 += 10;
                x.T0 -= 10;
            }

            var cutGeometryA = boundingPlane.PointAt(x.Min, y.Min);
            var cutGeometryB = boundingPlane.PointAt(x.Min, y.Max);
            var cutGeometryC = boundingPlane.PointAt(x.Max, y.Max);
            var cutGeometryD = boundingPlane.PointAt(x.Max, y.Min);

            var cutGeometry = NurbsSurface.CreateFromCorners(cutGeometryA, cutGeometryB, cutGeometryC, cutGeometryD);

            var cutter = cutGeometry.ToBrep();
            // The caller treats null or fewer than two pieces as an unsplit face.
            var pieces = brep.Split(cutter, 0.1);

            return pieces;
        }

        /// <summary>
        /// Calculates the amount to move the object.
        /// </summary>
        private Transform MorphAndMove(ref GeometryBase geometry, double rad)
        {
            // Angle in [0, 2π] from the direction to the object's center to -X; rotating by that
            // angle about Z turns that direction onto -X before the morph.
            var angle = Vector3d.VectorAngle(geometry.GetBoundingBox(true).Center - center, -Vector3d.XAxis, Plane.WorldXY);
            geometry.Rotate(angle, Vector3d.ZAxis, center);

            // rad ends as angle/2π below half a turn, angle/2π - 1 above it, and 0 at exactly
            // half: π/2 gives 0.25 and 3π/2 gives -0.25, a shift of ±circumference/4.
            rad = 0.5 - (0.5 * angle) / Math.PI;
            if (rad > 0)
                rad = 0.5 - rad;
            else if (rad < 0)
                rad = -0.5 - rad;

            return Transform.Translation(new Vector3d(circumference * rad, 0, 0));
        }

        /// <summary>
        /// Calculates the amount to move the object.
        /// </summary>
        private Transform MorphAndMove(ref Brep geometry, double rad)
        {
            var angle = Vector3d.VectorAngle(geometry.GetBoundingBox(true).Center - center, -Vector3d.XAxis, Plane.WorldXY);
            geometry.Rotate(angle, Vector3d.ZAxis, center);

            rad = 0.5 - (0.5 * angle) / Math.PI;
            if (rad > 0)
                rad = 0.5 - rad;
            else if (rad < 0)
                rad = -0.5 - rad;

            return Transform.Translation(new Vector3d(circumference * rad, 0, 0));
        }
        #endregion

        #region Axial analysis
        /// <summary>
        /// Determines if the piece of Brep is along the central axis.
        /// </summary>
        private bool IsOnAxisOfCenterPoint(Brep geometry, Point3d center)
        {
            var bb = geometry.GetBoundingBox(false);

            if (bb.Diagonal.Z == 0)
            {
                var ba = geometry.ClosestPoint(center);
                ba.Z = center.Z;
                if (ba.DistanceTo(center) < 0.001) return true;
            }
            else if (bb.Diagonal.Z < 0.001)
            {
                // A box thinner than 0.001 in Z is stretched 10 up and down from its center so the
                // axis segment below has length.
                var a = bb.Center;
                a.Z += 10;
                bb = BoundingBox.Union(bb, a);
                a.Z -= 20;
                bb = BoundingBox.Union(bb, a);
            }

            var ray = new Line(center, center + Vector3d.ZAxis);

            var t0 = ray.ClosestParameter(bb.PointAt(0, 0, 0));
            var t1 = ray.ClosestParameter(bb.PointAt(1, 1, 1));
            var axi = new LineCurve(ray.PointAt(t0), ray.PointAt(t1));

            // The segment's midpoint lies in the box only when the center's plan position is
            // inside it; a zero-tolerance intersection then decides.
            if (!bb.Contains(axi.PointAt(0.5))) return false;

            var int0 = Intersection.CurveBrep(axi, geometry, 0, 0, out _);

            return int0.Length != 0;
        }
        #endregion

        #region Design curves and morph
        /// <summary>
        /// Method to set the curved and straight surfaces to push against.
        /// </summary>
        private void CreateDesignCurves(double scale, Point3d target, bool preview)
        {
            target.Z = 0;
            var myCircle = new Circle(center, scale);
            // Reversed so the ring runs clockwise in plan; the flow morph maps the ring onto the
            // flat line, so this direction sets the mapping's orientation.
            var ring = myCircle.ToNurbsCurve(3, 20);
            ring.Reverse();

            // With 0, the flat line is the unrolled ring: scale 10 gives length 2π·10 ≈ 62.83.
            if (circumference == 0)
                circumference = myCircle.Circumference;
            var flat = new Line(target, target + new Point3d(circumference, 0, 0)).ToNurbsCurve();

            var minZ = target;
            // At this point cache covers only the captured objects, so the debug rectangle spans
            // their Z range, from target to the flat line's end.
            minZ.Z = cache.Min.Z;
            var maxZ = flat.PointAtEnd;
            maxZ.Z = cache.Max.Z;
            var plane = Plane.WorldZX;
            plane.Origin = target;
            debugRectangle = new Rectangle3d(plane, minZ, maxZ);

            designCurve = myCircle;
            morph = new FlowSpaceMorph(ring, flat, false)
            {
                QuickPreview = preview,
            };

            cache.Union(myCircle.BoundingBox);
            cache.Union(debugRectangle.BoundingBox);
        }

        /// <summary>
        /// Method to identify the objects that are gobbled by the component.
        /// </summary>
        private void IdentifyObjects(List<Guid> liveGobbledIds, double desiredCircumference, out double scale, out bool needsCleanUp)
        {
            cache = BoundingBox.Empty;
            scale = 0;
            double epsilon;
            // epsilon is a squared plan distance: a desired value of 5 captures objects whose
            // bounding-box center lies within 5 of the center in plan (25 squared).
            if (desiredCircumference <= 0) epsilon = double.PositiveInfinity;
            else epsilon = desiredCircumference * desiredCircumference;

            // Every previously captured id starts as removable; ids still in range are cleared
            // below and the rest are dropped.
            var keep = new Dictionary<Guid, bool>();
            foreach (var id in centers.Keys)
                keep[id] = true;

            foreach (var curObject in RhinoDoc.ActiveDoc.Objects)
            {
                if (curObject.ObjectType != ObjectType.Brep
                    && curObject.ObjectType != ObjectType.Extrusion
                    && curObject.ObjectType != ObjectType.Surface
                    && curObject.ObjectType != ObjectType.Mesh
                    && curObject.ObjectType != ObjectType.Curve
                    ) continue;

                var curObjectGeometry = curObject.Geometry;
                var id = curObject.Id;
                var curObjectBoundingBox = curObjectGeometry.GetBoundingBox(false);
                var center2 = curObjectBoundingBox.Center;
                var curObjectAttribute = curObject.Attributes;
                var center3D = center2;
                center3D.Z = 0;

                if (center3D.DistanceToSquared(center) < epsilon)
                {
                    keep[id] = false;
                    cache.Union(curObjectBoundingBox);

                    // Reprocessed only when new or when its center moved more than √0.001 ≈ 0.032
                    // in any direction.
                    if (!centers.ContainsKey(id) || !(centers[id].DistanceToSquared(center2) < 0.001))
                    {
                        centers[id] = center2;
                        geometry[id] = new List<GeometryBase> { curObjectGeometry };
                        atts[id] = curObjectAttribute;
                        liveGobbledIds.Add(id);
                    }
                }

                // Recomputed per object, so the last pass wins; with no supported objects scale
                // stays 0.
                if (desiredCircumference <= 0)
                    scale = cache.Diagonal.Length * 0.5;
                else
                    scale = desiredCircumference;
            }

            needsCleanUp = false;
            foreach (var entry in keep)
                if (entry.Value)
                {
                    centers.Remove(entry.Key);
                    geometry.Remove(entry.Key);
                    atts.Remove(entry.Key);
                    needsCleanUp = true;
                }
        }
        #endregion

        public override BoundingBox ClippingBox => cache;

        protected override Bitmap Icon => Resources.PanoramaIcon();

        public override Guid ComponentGuid => Guid.Parse(Panorama.Panorama_Guid);
    }
}
