// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: mouse callbacks, which see the mouse
// events of Rhino's views while they are enabled. There is no window: a view's Send… methods stand for
// the user's mouse, and a viewport turns a pixel into the world line under it.
using System;
using System.Collections.Generic;
using Point = System.Drawing.Point;
using Rhino.Geometry;

namespace Rhino.UI
{
    public enum MouseButton { None = 0, Left = 1, Right = 2, Middle = 4 }

    public partial class MouseCallbackEventArgs : EventArgs
    {
        internal MouseCallbackEventArgs(Display.RhinoView view, Point viewportPoint, MouseButton button)
        {
            View = view;
            ViewportPoint = viewportPoint;
            MouseButton = button;
        }

        public Display.RhinoView View { get; }
        public Point ViewportPoint { get; }
        public MouseButton MouseButton { get; }
    }

    public abstract partial class MouseCallback
    {
        private static readonly List<MouseCallback> s_enabled = new List<MouseCallback>();

        /// <summary>While enabled, the callback receives the mouse events of every view.</summary>
        public bool Enabled
        {
            get { lock (s_enabled) return s_enabled.Contains(this); }
            set
            {
                lock (s_enabled)
                {
                    s_enabled.Remove(this);
                    if (value) s_enabled.Add(this);
                }
            }
        }

        protected virtual void OnMouseDown(MouseCallbackEventArgs e) { }
        protected virtual void OnMouseUp(MouseCallbackEventArgs e) { }
        protected virtual void OnMouseMove(MouseCallbackEventArgs e) { }

        internal enum Kind { Down, Up, Move }

        /// <summary>Hands the event to each enabled callback in turn.</summary>
        internal static void Dispatch(Kind kind, MouseCallbackEventArgs e)
        {
            MouseCallback[] callbacks;
            lock (s_enabled) callbacks = s_enabled.ToArray();
            foreach (MouseCallback c in callbacks)
            {
                if (kind == Kind.Down) c.OnMouseDown(e);
                else if (kind == Kind.Up) c.OnMouseUp(e);
                else c.OnMouseMove(e);
            }
        }
    }
}

namespace Rhino.Display
{
    using Rhino.UI;

    public partial class RhinoView
    {
        /// <summary>The user presses a mouse button over the view at the pixel.</summary>
        public void SendMouseDown(Point viewportPoint, MouseButton button) => MouseCallback.Dispatch(MouseCallback.Kind.Down, new MouseCallbackEventArgs(this, viewportPoint, button));
        public void SendMouseUp(Point viewportPoint, MouseButton button) => MouseCallback.Dispatch(MouseCallback.Kind.Up, new MouseCallbackEventArgs(this, viewportPoint, button));
        public void SendMouseMove(Point viewportPoint, MouseButton button) => MouseCallback.Dispatch(MouseCallback.Kind.Move, new MouseCallbackEventArgs(this, viewportPoint, button));
    }

    public partial class RhinoViewport
    {
        /// <summary>Half the horizontal view angle: Rhino's 50 mm lens on 36 mm film.</summary>
        private static readonly double s_halfAngle = Math.Atan(18.0 / 50.0);

        /// <summary>
        /// The world line under a pixel, from the near side of the camera to beyond the target: parallel to
        /// the camera direction in a parallel projection, through the camera in a perspective one.
        /// </summary>
        public Line ClientToWorld(Point clientPoint)
        {
            Vector3d dir = CameraDirection;
            double distance = dir.Length;
            if (distance <= 0) return Line.Unset;
            dir.Unitize();
            Vector3d up = CameraUp - (CameraUp * dir) * dir;
            if (!up.Unitize()) up = Math.Abs(dir.Z) < 0.9 ? Vector3d.ZAxis - dir.Z * dir : Vector3d.YAxis - dir.Y * dir;
            up.Unitize();
            Vector3d right = Vector3d.CrossProduct(dir, up);
            double perPixel = distance * Math.Tan(s_halfAngle) / Math.Max(1, Bounds.Width * 0.5);
            double sx = clientPoint.X - Bounds.Width * 0.5;
            double sy = Bounds.Height * 0.5 - clientPoint.Y;
            Point3d onTarget = CameraTarget + sx * perPixel * right + sy * perPixel * up;
            if (IsParallelProjection) return new Line(onTarget - distance * dir, onTarget + distance * dir);
            Vector3d ray = onTarget - CameraLocation;
            return new Line(CameraLocation, CameraLocation + 2 * ray);
        }
    }
}
