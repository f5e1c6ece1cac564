// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a brep from a mesh, and a brep put
// together from its parts. The stand-in derives vertices, edges, loops and trims from its faces, so a brep
// built part by part gets its faces from the added surfaces (untrimmed); adding a vertex, edge, loop or
// trim finds the one those faces already give (a trimmed face with holes is not rebuilt this way).
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public partial class Brep
    {
        private List<Surface> m_addedSurfaces;

        /// <summary>One face per mesh face: planar triangles and quads trimmed to their corners, other quads bilinear.</summary>
        public static Brep CreateFromMesh(Mesh mesh, bool trimmedTriangles)
        {
            if (mesh == null || mesh.m_faces.Count == 0) return null;
            Brep b = new Brep();
            foreach (MeshFace f in mesh.m_faces)
            {
                if (!f.IsValid()) continue;
                Point3d[] c = f.Indices().Select(i => (Point3d)mesh.m_vertices[i]).ToArray();
                Brep part = c.Length == 3 ? CreateFromCornerPoints(c[0], c[1], c[2], RhinoMath.ZeroTolerance) : CreateFromCornerPoints(c[0], c[1], c[2], c[3], RhinoMath.ZeroTolerance);
                b.Append(part);
            }
            return b;
        }

        /// <summary>Adds a surface for faces to be made on; returns its index.</summary>
        public int AddSurface(Surface surface)
        {
            if (m_addedSurfaces == null) m_addedSurfaces = new List<Surface>();
            m_addedSurfaces.Add(surface);
            return m_addedSurfaces.Count - 1;
        }

        /// <summary>The surface a face added by surface index is made on.</summary>
        internal Surface SurfaceAt(int surfaceIndex) => m_addedSurfaces != null ? m_addedSurfaces[surfaceIndex] : m_faces[surfaceIndex].UnderlyingSurface();

        /// <summary>The trims' curves (the stand-in keeps trims in 3-D), indexed like the trims.</summary>
        public BrepCurveList Curves2D => new BrepCurveList(Trims.Select(t => t.TrimCurve3d.DuplicateCurve()).ToList());

        /// <summary>The stand-in keeps no tolerances, boxes or flags: everything is computed when asked for.</summary>
        public bool SetTolerancesBoxesAndFlags(bool bLazy, bool bSetVertexTolerances, bool bSetEdgeTolerances, bool bSetTrimTolerances,
            bool bSetTrimIsoFlags, bool bSetTrimTypeFlags, bool bSetLoopTypeFlags, bool bSetTrimBoxes) => IsValid;
    }
}

namespace Rhino.Geometry.Collections
{
    public partial class BrepCurveList
    {
        /// <summary>Adds the curve to this list; returns its index.</summary>
        public int Add(Curve curve)
        {
            m_curves.Add(curve);
            return m_curves.Count - 1;
        }
    }

    public partial class BrepVertexList
    {
        /// <summary>The vertex at the point (within the tolerance), else a new vertex there.</summary>
        public BrepVertex Add(Point3d point, double vertexTolerance)
        {
            double tol = System.Math.Max(vertexTolerance, RhinoMath.SqrtEpsilon);
            BrepVertex v = m_vertices.FirstOrDefault(x => x.Location.DistanceTo(point) <= tol);
            if (v == null) { v = new BrepVertex(m_vertices.Count, point); m_vertices.Add(v); }
            return v;
        }
    }

    public partial class BrepEdgeList
    {
        /// <summary>The edge joining the two vertices, or null when the faces give none.</summary>
        public BrepEdge Add(BrepVertex startVertex, BrepVertex endVertex, int curve3dIndex, double edgeTolerance)
        {
            if (startVertex == null || endVertex == null) return null;
            double tol = System.Math.Max(edgeTolerance, RhinoMath.SqrtEpsilon);
            bool At(Point3d p, BrepVertex v) => p.DistanceTo(v.Location) <= tol;
            return m_edges.FirstOrDefault(e => (At(e.PointAtStart, startVertex) && At(e.PointAtEnd, endVertex)) || (At(e.PointAtStart, endVertex) && At(e.PointAtEnd, startVertex)));
        }
    }

    public partial class BrepLoopList
    {
        /// <summary>The face's first loop of that type, or null.</summary>
        public BrepLoop Add(BrepLoopType loopType, BrepFace brepFace) => brepFace?.Loops.FirstOrDefault(l => l.LoopType == loopType);
    }

    public partial class BrepTrimList
    {
        /// <summary>The loop's trim along the edge, or null.</summary>
        public BrepTrim Add(BrepEdge edge, bool rev3d, BrepLoop loop, int trimCurveIndex) =>
            edge == null || loop == null ? null : loop.Trims.FirstOrDefault(t => edge.Matches(t.TrimCurve3d));
    }
}
