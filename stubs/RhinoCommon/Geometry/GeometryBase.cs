// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: the geometry base classes.
using System;
using System.Collections.Generic;
using Rhino.DocObjects;

namespace Rhino.Runtime
{
    public abstract partial class CommonObject : IDisposable
    {
        private Dictionary<string, string> m_userStrings;

        public virtual bool IsValid => true;
        public bool Disposed { get; private set; }
        public void Dispose() { Disposed = true; }

        public bool SetUserString(string key, string value)
        {
            if (key == null) return false;
            if (m_userStrings == null) m_userStrings = new Dictionary<string, string>();
            if (value == null) m_userStrings.Remove(key); else m_userStrings[key] = value;
            return true;
        }

        public string GetUserString(string key) =>
            key != null && m_userStrings != null && m_userStrings.TryGetValue(key, out string v) ? v : null;

        public int UserStringCount => m_userStrings?.Count ?? 0;

        public System.Collections.Specialized.NameValueCollection GetUserStrings()
        {
            var c = new System.Collections.Specialized.NameValueCollection();
            if (m_userStrings != null) foreach (var kv in m_userStrings) c.Add(kv.Key, kv.Value);
            return c;
        }

        protected void CopyUserStringsFrom(CommonObject other)
        {
            if (other?.m_userStrings != null) m_userStrings = new Dictionary<string, string>(other.m_userStrings);
        }
    }

    public static partial class HostUtils
    {
        public static bool RunningOnWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;
        public static bool RunningOnOSX => false;
        public static bool RunningInRhino => false;
    }
}

namespace Rhino.DocObjects
{
    [Flags]
    public enum ObjectType : uint
    {
        None = 0, Point = 1, PointSet = 2, Curve = 4, Surface = 8, Brep = 0x10, Mesh = 0x20, Light = 0x100,
        Annotation = 0x200, InstanceDefinition = 0x800, InstanceReference = 0x1000, TextDot = 0x2000,
        Grip = 0x4000, Detail = 0x8000, Hatch = 0x10000, MorphControl = 0x20000, SubD = 0x40000,
        BrepLoop = 0x80000, PolysrfFilter = 0x200000, EdgeFilter = 0x400000, PolyedgeFilter = 0x800000,
        MeshVertex = 0x1000000, MeshEdge = 0x2000000, MeshFace = 0x4000000, Cage = 0x8000000, Phantom = 0x10000000,
        ClipPlane = 0x20000000, Extrusion = 0x40000000, AnyObject = 0xFFFFFFFF
    }
}

namespace Rhino.Geometry
{
    public abstract partial class GeometryBase : Runtime.CommonObject
    {
        public abstract ObjectType ObjectType { get; }

        /// <summary>Moves, rotates, scales or deforms the geometry in place.</summary>
        public abstract bool Transform(Transform xform);

        public abstract GeometryBase Duplicate();

        public virtual GeometryBase DuplicateShallow() => Duplicate();

        /// <summary>The geometry's points, used for boxes; subclasses give their defining points.</summary>
        protected abstract IEnumerable<Point3d> BoxPoints();

        public BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(BoxPoints());

        public BoundingBox GetBoundingBox(Transform xform) => new BoundingBox(BoxPoints(), xform);

        /// <summary>The box around the geometry in the plane's coordinates.</summary>
        public BoundingBox GetBoundingBox(Plane plane)
        {
            BoundingBox b = BoundingBox.Empty;
            foreach (Point3d p in BoxPoints())
            {
                plane.RemapToPlaneSpace(p, out Point3d q);
                b.Union(q);
            }
            return b;
        }

        /// <summary>The box in the plane's coordinates, and the same box in world space.</summary>
        public BoundingBox GetBoundingBox(Plane plane, out Box worldBox)
        {
            BoundingBox b = GetBoundingBox(plane);
            worldBox = new Box(plane, b);
            return b;
        }

        public bool Translate(Vector3d translationVector) => Transform(Geometry.Transform.Translation(translationVector));
        public bool Translate(double x, double y, double z) => Translate(new Vector3d(x, y, z));
        public bool Scale(double scaleFactor) => Transform(Geometry.Transform.Scale(Point3d.Origin, scaleFactor));
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) =>
            Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));

        public virtual bool IsDeformable => true;
        public virtual bool MakeDeformable() => true;
        public bool HasBrepForm => this is Brep || this is Surface || this is Extrusion;
    }

    /// <summary>A single point object.</summary>
    public partial class Point : GeometryBase
    {
        public Point(Point3d location) { Location = location; }
        public Point3d Location { get; set; }
        public override ObjectType ObjectType => ObjectType.Point;
        public override bool IsValid => Location.IsValid;
        public override bool Transform(Transform xform) { Point3d p = Location; p.Transform(xform); Location = p; return true; }
        public override GeometryBase Duplicate() { Point p = new Point(Location); p.CopyUserStringsFrom(this); return p; }
        protected override IEnumerable<Point3d> BoxPoints() { yield return Location; }
    }
}

namespace Rhino.Geometry
{
    /// <summary>A deformation of space; Morph moves the geometry's defining points through MorphPoint.</summary>
    public abstract partial class SpaceMorph
    {
        public double Tolerance { get; set; }
        public bool QuickPreview { get; set; }
        public bool PreserveStructure { get; set; }

        public abstract Point3d MorphPoint(Point3d point);

        public bool Morph(GeometryBase geometry)
        {
            switch (geometry)
            {
                case Point p: p.Location = MorphPoint(p.Location); return true;
                case Mesh m:
                    for (int i = 0; i < m.m_vertices.Count; i++) m.m_vertices[i] = (Point3f)MorphPoint(m.m_vertices[i]);
                    if (m.m_normals.Count > 0) m.RebuildNormals();
                    return true;
                case PolylineCurve pc:
                    for (int i = 0; i < pc.PointCount; i++) pc.SetPoint(i, MorphPoint(pc.Point(i)));
                    return true;
                case NurbsCurve nc:
                    for (int i = 0; i < nc.Points.Count; i++) nc.Points.SetPoint(i, MorphPoint(nc.Points[i].Location));
                    return true;
                case Brep b: return b.MorphFaces(this);
            }
            return false;
        }
    }
}
