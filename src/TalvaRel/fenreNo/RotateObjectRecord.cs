/*
 * Turns chosen Rhino objects about their centers to follow the camera's horizontal direction, then
 * restores them. A single instance hooks the display pipeline's PreDrawObjects event.
 * AddObjectToList records each object's id, copies of its geometry and attributes, its
 * bounding-box center and a flattened facing direction. At most once per gapTime milliseconds, the
 * draw handler rotates every recorded object from its stored direction to the flattened camera
 * direction. ClearObjectList unhooks the event, rebuilds the originals and drops the instance;
 * AddObjectToList must run first because it creates the stopwatch that the other two paths read.
 */
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace TalvaRel.fenreNo
{
    class RotateObjectRecord
    {
        readonly List<Guid> guids = new List<Guid>();
        readonly List<ObjectAttributes> attributes = new List<ObjectAttributes>();
        readonly List<Vector3d> directions = new List<Vector3d>();
        readonly List<Point3d> origins = new List<Point3d>();
        readonly List<GeometryBase> originGeometries = new List<GeometryBase>();
        Stopwatch stopwatch;
        /// <summary>
        /// Minimum milliseconds between rotation passes; any draw earlier than this returns at
        /// once.
        /// </summary>
        public long gapTime = 300;
        /// <summary>
        /// Camera direction of the last pass, Unset at first, so the first pass after the wait
        /// always rotates.
        /// </summary>
        Vector3d oldVector = Vector3d.Unset;

        public static RotateObjectRecord instance;
        private RotateObjectRecord()
        {
            DisplayPipeline.PreDrawObjects += UpdateObjectsInList;
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        public static void NewInstance()
        {
            if (instance == null)
            {
                instance = new RotateObjectRecord();
            }
        }

        public void AddObjectToList(Guid id)
        {
            // Each call starts a fresh stopwatch, so the throttle window restarts whenever an
            // object is added.
            stopwatch = new Stopwatch();
            stopwatch.Start();
            RhinoObject rhinoObject = RhinoDoc.ActiveDoc.Objects.Find(id);
            if (rhinoObject == null || rhinoObject.IsDeleted)
            { return; }
            Point3d rhinoObjectCenter = rhinoObject.Geometry.GetBoundingBox(true).Center;
            if (rhinoObject.IsNormal)
            {
                Vector3d normal = Vector3d.Unset;

                switch (rhinoObject.Geometry.ObjectType)
                {
                    case ObjectType.Brep:
                        Surface surfaceB = (rhinoObject.Geometry as Brep).Surfaces[0];
                        normal = surfaceB.NormalAt(surfaceB.Domain(0).ParameterAt(0.5), surfaceB.Domain(1).ParameterAt(0.5));
                        break;

                    case ObjectType.Surface:
                        Surface surfaceS = rhinoObject.Geometry as Surface;
                        normal = surfaceS.NormalAt(surfaceS.Domain(0).ParameterAt(0.5), surfaceS.Domain(1).ParameterAt(0.5));
                        break;
                    default:
                        normal = Vector3d.YAxis;
                        break;
                }
                // Flattening keeps the direction horizontal; a surface facing straight up, normal
                // (0,0,1), becomes (0,0,0) and falls back to the Y axis.
                normal.Z = 0;
                if (!normal.IsValid || normal.IsZero)
                    normal = Vector3d.YAxis;


                // Only objects in the normal state are recorded, and their geometry and attributes
                // are copied so Recover can rebuild them as they were.
                originGeometries.Add(rhinoObject.Geometry.Duplicate());
                attributes.Add(rhinoObject.Attributes.Duplicate());
                guids.Add(id);
                directions.Add(normal);
                origins.Add(rhinoObjectCenter);
            }
        }
        public void ClearObjectList()
        {

            stopwatch.Stop();
            DisplayPipeline.PreDrawObjects -= UpdateObjectsInList;
            for (int i = 0; i < origins.Count; i++)
            {
                try
                {
                    // A failure restoring one object is swallowed so the remaining objects are
                    // still restored.
                    Recover(i);
                }
                catch
                {

                }
            }
            origins.Clear();
            directions.Clear();
            guids.Clear();
            attributes.Clear();
            originGeometries.Clear();
            instance = null;
        }
        private void UpdateObjectsInList(object sender, DrawEventArgs args)
        {

            if (stopwatch.ElapsedMilliseconds < gapTime)
                return;
            stopwatch.Restart();
            if (guids.Count > 0)
            {
                if (args.Viewport.CameraDirection != oldVector)
                {
                    oldVector = args.Viewport.CameraDirection;
                    Vector3d camHor = oldVector;
                    camHor.Z = 0;
                    // Looking straight down leaves no horizontal part, so the pass is skipped,
                    // though oldVector already holds the new direction.
                    if (!camHor.IsValid || camHor.IsZero)
                        return;

                    for (int i = 0; i < guids.Count; i++)
                    {
                        Change(i, camHor);
                    }
                }
            }
        }
        private void Recover(int index)
        {
            RhinoObject rhinoObject = RhinoDoc.ActiveDoc.Objects.Find(guids[index]);
            if (rhinoObject == null || rhinoObject.IsDeleted)
            { return; }
            if (rhinoObject.IsNormal)
            {
                // The saved copy is added back as a new object before the rotated one is deleted.
                RhinoDoc.ActiveDoc.Objects.Add(originGeometries[index], attributes[index]);
                RhinoDoc.ActiveDoc.Objects.Delete(guids[index], true);
            }
        }
        private void Change(int index, Vector3d normalZis0)
        {
            RhinoObject rhinoObject = RhinoDoc.ActiveDoc.Objects.Find(guids[index]);
            if (rhinoObject == null)
            { return; }

            if (rhinoObject.IsNormal)
            {
                Transform xform = Transform.Rotation(directions[index], normalZis0, origins[index]);
                // Storing the new direction makes the next turn start from the current pose:
                // stored (0,1,0) and camera (1,0,0) give a 90 degree turn, and (1,0,0) becomes the
                // new start.
                directions[index] = normalZis0;
                RhinoDoc.ActiveDoc.Objects.Transform(guids[index], xform, true);
            }
        }
    }
}
