/*
 * Keeps chosen document objects turned toward the viewport camera about a vertical axis during a
 * display session. Begin creates or resets the single shared instance, and AddObject records each
 * object's geometry and attributes, its bounding-box center and a flattened facing direction. The
 * PreDrawObjects handler hooked in the constructor rotates the recorded objects when the camera
 * direction changes, at most once per ThrottleMilliseconds. Stop unhooks the handler, puts back
 * the recorded copy of each object still in the document and clears the instance. Begin must
 * therefore come before AddObject, and Stop ends the session.
 */
using System;
using System.Collections.Generic;
using Rhino.Display;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace RenreTor.Shared
{
    internal class FaceToScreenRotator
    {
        /// <summary>
        /// Parallel lists: index i in objectIds, attributes, directions, centers and geometries
        /// describes one object, so they are appended and cleared together.
        /// </summary>
        List<Guid> objectIds;
        List<ObjectAttributes> attributes;
        /// <summary>
        /// Each object's current horizontal facing; RotateObject overwrites it after every turn so
        /// the next rotation starts from where the object now points.
        /// </summary>
        List<Vector3d> directions;
        List<Point3d> centers;
        /// <summary>
        /// Copies taken before any rotation, used by RestoreObject to put the object back as it
        /// was.
        /// </summary>
        List<GeometryBase> geometries;
        /// <summary>
        /// Measures time since the last handled redraw and gates OnPreDrawObjects.
        /// </summary>
        System.Diagnostics.Stopwatch timer;
        public static FaceToScreenRotator Instance;
        /// <summary>
        /// Minimum milliseconds between two rotation passes; redraws inside this window are
        /// ignored.
        /// </summary>
        public long ThrottleMilliseconds = 300;
        /// <summary>
        /// Last camera direction acted on; it starts Unset, so the first eligible redraw differs
        /// from it and triggers a pass.
        /// </summary>
        Vector3d lastCameraDirection = Vector3d.Unset;
        /// <summary>
        /// Private so instances come only through Begin; the handler subscribed here stays active
        /// until Stop removes it.
        /// </summary>
        private FaceToScreenRotator()
        {
            objectIds = new List<Guid>();
            attributes = new List<ObjectAttributes>();
            directions = new List<Vector3d>();
            centers = new List<Point3d>();
            geometries = new List<GeometryBase>();
            timer = new System.Diagnostics.Stopwatch();
            DisplayPipeline.PreDrawObjects += OnPreDrawObjects;
        }
        public static void Begin()
        {
            // Reuses an existing instance and clears its lists, so a second Begin drops the
            // earlier batch without restoring those objects.
            if (Instance == null)
            {
                Instance = new FaceToScreenRotator();
            }
            Instance.centers.Clear();
            Instance.directions.Clear();
            Instance.objectIds.Clear();
            Instance.attributes.Clear();
            Instance.geometries.Clear();
        }
        /// <summary>
        /// Needs Begin to have run first; missing, deleted or non-normal objects add nothing, which
        /// keeps the parallel lists aligned.
        /// </summary>
        public void AddObject(Guid id)
        {
            // Each call starts a fresh stopwatch, so the throttle window is measured from the last
            // added object.
            timer = new System.Diagnostics.Stopwatch();
            timer.Start();
            RhinoObject rhinoObject = RhinoDoc.ActiveDoc.Objects.Find(id);
            if (rhinoObject == null || rhinoObject.IsDeleted)
            {
                return;
            }
            // This center is the pivot for every later rotation of the object.
            Point3d center = rhinoObject.Geometry.GetBoundingBox(true).Center;
            if (rhinoObject.IsNormal)
            {
                Vector3d direction = Vector3d.Unset;
                switch (rhinoObject.Geometry.ObjectType)
                {
                    case ObjectType.Surface:
                        Surface surface = (rhinoObject.Geometry as Surface);
                        // Normal at the middle of both parameter domains; for a domain of 0 to 10,
                        // ParameterAt(0.5) gives 5.
                        direction = surface.NormalAt(surface.Domain(0).ParameterAt(0.5), surface.Domain(1).ParameterAt(0.5));
                        break;
                    case ObjectType.Brep:
                        // For a brep only its first surface sets the facing direction.
                        Surface brepSurface = (rhinoObject.Geometry as Brep).Surfaces[0];
                        direction = brepSurface.NormalAt(brepSurface.Domain(0).ParameterAt(0.5), brepSurface.Domain(1).ParameterAt(0.5));
                        break;
                    default:
                        direction = Vector3d.YAxis;
                        break;
                }
                // Dropping Z keeps rotation horizontal; a normal pointing straight up becomes zero
                // here and falls back to the Y axis below.
                direction.Z = 0.0;
                if (!direction.IsValid || direction.IsZero)
                {
                    direction = Vector3d.YAxis;
                }
                // Stored before any transform so Stop can rebuild the object in its original
                // state.
                geometries.Add(rhinoObject.Geometry.Duplicate());
                attributes.Add(rhinoObject.Attributes.Duplicate());
                objectIds.Add(id);
                directions.Add(direction);
                centers.Add(center);
            }
        }
        /// <summary>
        /// Removes the handler first so no rotation runs during restore; an exception while
        /// restoring one object is swallowed so the others are still tried.
        /// </summary>
        public void Stop()
        {
            timer.Stop();
            DisplayPipeline.PreDrawObjects -= OnPreDrawObjects;
            for (int i = 0; i < centers.Count; i++)
            {
                try { RestoreObject(i); } catch { }
            }
            centers.Clear();
            directions.Clear();
            objectIds.Clear();
            attributes.Clear();
            geometries.Clear();
            // With Instance null, the next Begin builds a new object and subscribes again.
            Instance = null;
        }
        private void OnPreDrawObjects(object sender, DrawEventArgs e)
        {
            // With 300 ms, a redraw 120 ms after the last pass returns at once; the restart comes
            // before the camera check, so an unchanged camera also uses up the window.
            if (timer.ElapsedMilliseconds < ThrottleMilliseconds) { return; }
            timer.Restart();
            if (objectIds.Count > 0 && e.Viewport.CameraDirection != lastCameraDirection)
            {
                lastCameraDirection = e.Viewport.CameraDirection;
                Vector3d cameraDirection_Flatten = lastCameraDirection;
                // Flattened to match the stored directions; a camera looking straight down gives a
                // zero vector and skips the pass, though lastCameraDirection is already updated.
                cameraDirection_Flatten.Z = 0.0;
                if (!cameraDirection_Flatten.IsValid || cameraDirection_Flatten.IsZero)
                {
                    return;
                }
                for (int i = 0; i < objectIds.Count; i++)
                {
                    RotateObject(i, cameraDirection_Flatten);
                }
            }
        }
        /// <summary>
        /// Adds the stored copy as a new document object and deletes the current one, so the
        /// restored object is a separate object from the rotated one.
        /// </summary>
        private void RestoreObject(int index)
        {
            RhinoObject rhinoObject = RhinoDoc.ActiveDoc.Objects.Find(objectIds[index]);
            if (rhinoObject == null || rhinoObject.IsDeleted)
            {
                return;
            }
            if (rhinoObject.IsNormal)
            {
                RhinoDoc.ActiveDoc.Objects.Add(geometries[index], attributes[index]);
                RhinoDoc.ActiveDoc.Objects.Delete(objectIds[index], true);
            }
        }
        private void RotateObject(int index, Vector3d direction)
        {
            RhinoObject rhinoObject = RhinoDoc.ActiveDoc.Objects.Find(objectIds[index]);
            if (rhinoObject == null)
            {
                return;
            }
            if (rhinoObject.IsNormal)
            {
                // Turns the stored direction onto the camera direction about the center; stored +Y
                // and camera +X gives a 90-degree turn about a vertical axis.
                Transform rotation = Transform.Rotation(directions[index], direction, centers[index]);
                directions[index] = direction;
                // Passing true replaces the original object instead of leaving it beside a
                // transformed copy.
                RhinoDoc.ActiveDoc.Objects.Transform(objectIds[index], rotation, true);
            }
        }
    }
}
