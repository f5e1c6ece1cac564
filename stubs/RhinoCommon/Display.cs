// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library. There is no renderer: the display
// pipeline records each draw call (kind, geometry, colour) so that what a redraw draws can be read back.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum PointStyle { Simple = 0, ControlPoint = 1, ActivePoint = 2, X = 3, RoundSimple = 4, RoundControlPoint = 5, RoundActivePoint = 6, Square = 7 }

    /// <summary>One recorded draw call.</summary>
    public partial class DrawRecord
    {
        public DrawRecord(string kind, object geometry, Color color) { Kind = kind; Geometry = geometry; Color = color; }
        public string Kind { get; }
        public object Geometry { get; }
        public Color Color { get; }
        public override string ToString() => Kind + ": " + Geometry;
    }

    public partial class DisplayPipeline
    {
        private readonly List<DrawRecord> m_drawn = new List<DrawRecord>();

        public DisplayPipeline(RhinoViewport viewport) { Viewport = viewport; }

        public RhinoViewport Viewport { get; }
        public IReadOnlyList<DrawRecord> Drawn => m_drawn;
        public int DefaultCurveThickness => 2;

        private void Record(string kind, object geometry, Color color) => m_drawn.Add(new DrawRecord(kind, geometry, color));

        public void DrawPoint(Point3d point, Color color) => Record("Point", point, color);
        public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) => Record("Point", point, color);
        public void DrawPoints(IEnumerable<Point3d> points, PointStyle style, int radius, Color color) { foreach (Point3d p in points) Record("Point", p, color); }
        public void DrawLine(Line line, Color color) => Record("Line", line, color);
        public void DrawLine(Line line, Color color, int thickness) => Record("Line", line, color);
        public void DrawLine(Point3d from, Point3d to, Color color) => Record("Line", new Line(from, to), color);
        public void DrawLine(Point3d from, Point3d to, Color color, int thickness) => Record("Line", new Line(from, to), color);
        public void DrawLines(IEnumerable<Line> lines, Color color) { foreach (Line l in lines) Record("Line", l, color); }
        public void DrawLines(IEnumerable<Line> lines, Color color, int thickness) { foreach (Line l in lines) Record("Line", l, color); }
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color) => Record("Polyline", new Polyline(polyline), color);
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color, int thickness) => Record("Polyline", new Polyline(polyline), color);
        public void DrawCurve(Curve curve, Color color) => Record("Curve", curve, color);
        public void DrawCurve(Curve curve, Color color, int thickness) => Record("Curve", curve, color);
        public void DrawCircle(Circle circle, Color color) => Record("Circle", circle, color);
        public void DrawCircle(Circle circle, Color color, int thickness) => Record("Circle", circle, color);
        public void DrawArc(Arc arc, Color color) => Record("Arc", arc, color);
        public void DrawArc(Arc arc, Color color, int thickness) => Record("Arc", arc, color);
        public void DrawBox(BoundingBox box, Color color) => Record("Box", box, color);
        public void DrawBox(BoundingBox box, Color color, int thickness) => Record("Box", box, color);
        public void DrawBox(Box box, Color color) => Record("Box", box, color);
        public void DrawBox(Box box, Color color, int thickness) => Record("Box", box, color);
        public void DrawArrow(Line line, Color color) => Record("Arrow", line, color);
        public void DrawArrow(Line line, Color color, double screenSize, double relativeSize) => Record("Arrow", line, color);
        public void DrawArrowHead(Point3d tip, Vector3d direction, Color color, double screenSize, double worldSize) => Record("ArrowHead", new Line(tip - direction, tip), color);
        public void DrawDirectionArrow(Point3d location, Vector3d direction, Color color) => Record("ArrowHead", new Line(location, location + direction), color);
        public void DrawMarker(Point3d tip, Vector3d direction, Color color) => Record("Marker", new Line(tip - direction, tip), color);
        public void DrawMarker(Point3d tip, Vector3d direction, Color color, int thickness) => Record("Marker", new Line(tip - direction, tip), color);
        public void DrawMarker(Point3d tip, Vector3d direction, Color color, int thickness, double size) => Record("Marker", new Line(tip - direction, tip), color);
        public void DrawMarker(Point3d tip, Vector3d direction, Color color, int thickness, double size, double rotationAngle) => Record("Marker", new Line(tip - direction, tip), color);
        public void DrawMeshWires(Mesh mesh, Color color) => Record("MeshWires", mesh, color);
        public void DrawMeshWires(Mesh mesh, Color color, int thickness) => Record("MeshWires", mesh, color);
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => Record("MeshShaded", mesh, material?.Diffuse ?? Color.Empty);
        public void DrawMeshFalseColors(Mesh mesh) => Record("MeshFalseColors", mesh, Color.Empty);
        public void DrawBrepWires(Brep brep, Color color) => Record("BrepWires", brep, color);
        public void DrawBrepWires(Brep brep, Color color, int wireDensity) => Record("BrepWires", brep, color);
        public void DrawBrepShaded(Brep brep, DisplayMaterial material) => Record("BrepShaded", brep, material?.Diffuse ?? Color.Empty);
        public void Draw2dRectangle(Rectangle rectangle, Color strokeColor, int thickness, Color fillColor) => Record("Rectangle2d", rectangle, fillColor);
        public void Draw2dText(string text, Color color, Point2d screenCoordinate, bool middleJustified) => Record("Text2d", text, color);
        public void Draw2dText(string text, Color color, Point2d screenCoordinate, bool middleJustified, int height) => Record("Text2d", text, color);
        public void Draw2dText(string text, Color color, Point3d worldCoordinate, bool middleJustified, int height) => Record("Text2d", text, color);
        public void Draw3dText(string text, Color color, Plane textPlane, double height, string fontface) => Record("Text3d", text, color);
        public void Draw3dText(string text, Color color, Plane textPlane, double height, string fontface, bool bold, bool italic) => Record("Text3d", text, color);
        public void Draw3dText(string text, Color color, Plane textPlane, double height, string fontface, bool bold, bool italic,
            DocObjects.TextHorizontalAlignment horizontalAlignment, DocObjects.TextVerticalAlignment verticalAlignment) => Record("Text3d", text, color);
        public void DrawDot(Point3d worldPosition, string text, Color dotColor, Color textColor) => Record("Dot", text, dotColor);
        public void DrawDot(Point3d worldPosition, string text) => Record("Dot", text, Color.Black);

        public static event EventHandler<CalculateBoundingBoxEventArgs> CalculateBoundingBox;
        public static event EventHandler<DrawEventArgs> PreDrawObjects;
        public static event EventHandler<DrawEventArgs> PostDrawObjects;
        public static event EventHandler<DrawEventArgs> DrawForeground;
        public static event EventHandler<DrawEventArgs> DrawOverlay;

        /// <summary>Runs one frame: raises the pipeline's events in Rhino's order.</summary>
        internal void DrawFrame(RhinoDoc doc)
        {
            m_drawn.Clear();
            DrawEventArgs e = new DrawEventArgs(this, doc);
            CalculateBoundingBox?.Invoke(this, new CalculateBoundingBoxEventArgs(this, doc));
            PreDrawObjects?.Invoke(this, e);
            PostDrawObjects?.Invoke(this, e);
            DrawForeground?.Invoke(this, e);
            DrawOverlay?.Invoke(this, e);
        }
    }

    public partial class DrawEventArgs : EventArgs
    {
        internal DrawEventArgs(DisplayPipeline display, RhinoDoc doc) { Display = display; RhinoDoc = doc; }
        public DisplayPipeline Display { get; }
        public RhinoViewport Viewport => Display.Viewport;
        public RhinoDoc RhinoDoc { get; }
    }

    public partial class CalculateBoundingBoxEventArgs : DrawEventArgs
    {
        internal CalculateBoundingBoxEventArgs(DisplayPipeline display, RhinoDoc doc) : base(display, doc) { }
        public BoundingBox BoundingBox { get; private set; } = BoundingBox.Empty;
        public void IncludeBoundingBox(BoundingBox box) { BoundingBox b = BoundingBox; b.Union(box); BoundingBox = b; }
    }

    public partial class DisplayMaterial
    {
        public DisplayMaterial() { }
        public DisplayMaterial(Color diffuse) { Diffuse = diffuse; }
        public DisplayMaterial(Color diffuse, double transparency) { Diffuse = diffuse; Transparency = transparency; }
        public Color Diffuse { get; set; } = Color.White;
        public Color BackDiffuse { get; set; } = Color.White;
        public double Transparency { get; set; }
        public double BackTransparency { get; set; }
    }

    public partial class RhinoViewport
    {
        internal RhinoViewport(string name) { Name = name; }
        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; set; }
        public Point3d CameraLocation { get; set; } = new Point3d(0, 0, 100);
        public Point3d CameraTarget { get; set; } = Point3d.Origin;
        public Vector3d CameraDirection => CameraTarget - CameraLocation;
        public Vector3d CameraUp { get; set; } = Vector3d.YAxis;
        public Rectangle Bounds { get; set; } = new Rectangle(0, 0, 800, 600);
        public Size Size { get => Bounds.Size; set => Bounds = new Rectangle(Bounds.Location, value); }
        public bool IsParallelProjection { get; set; } = true;
        private DocObjects.ConstructionPlane m_cplane = new DocObjects.ConstructionPlane { Plane = Plane.WorldXY };

        public DocObjects.ConstructionPlane GetConstructionPlane() => m_cplane;
        public void SetConstructionPlane(Plane plane) => m_cplane = new DocObjects.ConstructionPlane { Plane = plane };
        public void SetConstructionPlane(DocObjects.ConstructionPlane cplane) => m_cplane = cplane;

        public bool SetCameraLocation(Point3d cameraLocation, bool updateTargetLocation) { CameraLocation = cameraLocation; return true; }
        public bool SetCameraTarget(Point3d targetLocation, bool updateCameraLocation) { CameraTarget = targetLocation; return true; }
        public void SetCameraLocations(Point3d targetLocation, Point3d cameraLocation) { CameraTarget = targetLocation; CameraLocation = cameraLocation; }
    }

    public partial class RhinoView
    {
        internal RhinoView(RhinoDoc doc, string name) { Document = doc; ActiveViewport = new RhinoViewport(name); MainViewport = ActiveViewport; DisplayPipeline = new DisplayPipeline(ActiveViewport); }
        public RhinoDoc Document { get; }
        public RhinoViewport ActiveViewport { get; }
        public RhinoViewport MainViewport { get; }
        public Guid ActiveViewportID => ActiveViewport.Id;
        public DisplayPipeline DisplayPipeline { get; }
        public Rectangle ClientRectangle => ActiveViewport.Bounds;
        public Size Size => ActiveViewport.Size;

        /// <summary>Draws one frame into the view's pipeline.</summary>
        public void Redraw() => DisplayPipeline.DrawFrame(Document);
    }
}

namespace Rhino.DocObjects
{
    public enum TextHorizontalAlignment { Left = 0, Center = 1, Right = 2, Auto = 3 }
    public enum TextVerticalAlignment { Top = 0, MiddleOfTop = 1, BottomOfTop = 2, Middle = 3, MiddleOfBottom = 4, Bottom = 5, BottomOfBoundingBox = 6 }

    public partial class ConstructionPlane
    {
        public Plane Plane { get; set; } = Plane.WorldXY;
        public string Name { get; set; }
        public double GridSpacing { get; set; } = 1.0;
    }
}

namespace Rhino
{
    using Rhino.Display;

    /// <summary>The model that Rhino holds in memory; ActiveDoc is the one document here.</summary>
    public partial class RhinoDoc
    {
        private static RhinoDoc s_active;

        public RhinoDoc() { Views = new DocObjects.Tables.ViewTable(this); }

        public static RhinoDoc ActiveDoc { get => s_active ?? (s_active = new RhinoDoc()); set => s_active = value; }

        public Guid RuntimeSerialNumber { get; } = Guid.NewGuid();
        public string Name { get; set; } = "Untitled";
        public string Path { get; set; }
        public double ModelAbsoluteTolerance { get; set; } = 0.001;
        public double ModelAngleToleranceRadians { get; set; } = RhinoMath.ToRadians(1.0);
        public double ModelAngleToleranceDegrees { get => RhinoMath.ToDegrees(ModelAngleToleranceRadians); set => ModelAngleToleranceRadians = RhinoMath.ToRadians(value); }
        public double ModelRelativeTolerance { get; set; } = 0.01;
        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;
        public DocObjects.Tables.ViewTable Views { get; }
    }

    /// <summary>Rhino's command line; here it is standard output.</summary>
    public static partial class RhinoApp
    {
        public static void WriteLine(string message) => Console.WriteLine(message);
        public static void WriteLine(string format, params object[] args) => Console.WriteLine(format, args);
        public static void Write(string message) => Console.Write(message);
        public static Version Version => new Version(7, 0);
        public static int ExeServiceRelease => 0;
        public static string Name => "Rhinoceros (stand-in)";
    }
}

namespace Rhino.DocObjects.Tables
{
    using Rhino.Display;

    public partial class ViewTable : IEnumerable<RhinoView>
    {
        private readonly List<RhinoView> m_views = new List<RhinoView>();
        internal ViewTable(RhinoDoc doc)
        {
            Document = doc;
            m_views.Add(new RhinoView(doc, "Perspective"));
            ActiveView = m_views[0];
        }
        public RhinoDoc Document { get; }
        public RhinoView ActiveView { get; set; }
        public bool RedrawEnabled { get; set; } = true;
        public int Count => m_views.Count;
        public RhinoView[] GetViewList(bool includeStandardViews, bool includePageViews) => m_views.ToArray();

        /// <summary>Redraws every view: each runs one frame of its display pipeline.</summary>
        public void Redraw() { if (RedrawEnabled) foreach (RhinoView v in m_views) v.Redraw(); }

        public IEnumerator<RhinoView> GetEnumerator() => m_views.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
