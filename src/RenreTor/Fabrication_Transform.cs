/*
 * Maps geometry from a source box into a target shape given by eight corner points, using
 * trilinear interpolation. The source side is a plane plus three sizes, set through Set with
 * isSource true (from a box, a bounding box or a tag); the target side is eight corners, set
 * through SetTarget or Set with isSource false. The two flags in isSet record which sides are
 * present; Apply and Morph do nothing until both are. MergeFrom copies only the sides this
 * instance lacks from another one. Apply replaces each supported geometry in its list: points are
 * mapped directly, meshes, curves and surfaces through their vertices or control points, and breps
 * are rebuilt piece by piece.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;


namespace 촤
{
    class FabricationTransform
    {
        /// <summary>
        /// Target corners, placed by Trilinear at unit-cube positions: corner0 (0,0,0), corner1
        /// (1,0,0), corner2 (1,1,0), corner3 (0,1,0), corner4 (0,0,1), corner5 (1,0,1), corner6
        /// (1,1,1), corner7 (0,1,1).
        /// </summary>
        private Point3d corner0;
        private Point3d corner1;
        private Point3d corner2, corner3, corner4, corner5, corner6, corner7;
        /// <summary>
        /// Source frame. Its origin is the source's minimum corner, so local coordinates run from 0
        /// to the sizes below.
        /// </summary>
        private Plane sourcePlane;
        private double sizeX;
        private double sizeY;
        private double sizeZ;

        /// <summary>
        /// isSet[0] means the source plane and sizes are set; isSet[1] means the eight target
        /// corners are set.
        /// </summary>
        private readonly bool[] isSet = new bool[2];
        bool IsReady => isSet[0] && isSet[1];

        /// <summary>
        /// Reads the first eight points in order, so the sequence must hold at least eight.
        /// ElementAt throws on a shorter one.
        /// </summary>
        public void SetTarget(IEnumerable<Point3d> corners)
        {
            isSet[1] = true;
            this.corner0 = corners.ElementAt(0);
            this.corner1 = corners.ElementAt(1);
            this.corner2 = corners.ElementAt(2);
            this.corner3 = corners.ElementAt(3);
            this.corner4 = corners.ElementAt(4);
            this.corner5 = corners.ElementAt(5);
            this.corner6 = corners.ElementAt(6);
            this.corner7 = corners.ElementAt(7);
        }

        /// <summary>
        /// Expects at least eight polyline points, in the same corner order that Trilinear uses.
        /// </summary>
        public void SetTarget(Polyline corners)
        {
            isSet[1] = true;
            this.corner0 = corners[0];
            this.corner1 = corners[1];
            this.corner2 = corners[2];
            this.corner3 = corners[3];
            this.corner4 = corners[4];
            this.corner5 = corners[5];
            this.corner6 = corners[6];
            this.corner7 = corners[7];
        }

        public void Set(FabricationTag tag, bool isSource)
        {
            if (isSource)
            {
                isSet[0] = true;
                if (tag.IsBox)
                {
                    sourcePlane = tag.TagBox.Plane;
                    // Box.PointAt takes normalized parameters, so (0,0,0) is the box's own minimum
                    // corner rather than its centred plane origin.
                    sourcePlane.Origin = tag.TagBox.PointAt(0, 0, 0);
                    sizeX = tag.TagBox.X.Length;
                    sizeY = tag.TagBox.Y.Length;
                    sizeZ = tag.TagBox.Z.Length;
                }
                else
                {
                    // The plane's origin is outline point 0, its X axis points toward point 1 and
                    // point 2 fixes the XY plane. Point 6, the corner opposite point 0, expressed
                    // in that plane gives the three sizes. For example, if it remaps to (2,3,4),
                    // the sizes are 2, 3 and 4.
                    this.sourcePlane = new Plane(tag.Outline[0], tag.Outline[1], tag.Outline[2]);
                    this.sourcePlane.RemapToPlaneSpace(tag.Outline[6], out var localMaxCorner);
                    sizeX = localMaxCorner.X;
                    sizeY = localMaxCorner.Y;
                    sizeZ = localMaxCorner.Z;
                }
            }
            else
            {
                isSet[1] = true;
                // A box tag supplies its eight GetCorners points. An outline tag supplies its
                // first eight points.
                if (tag.IsBox) this.Set(tag.TagBox, false);
                else this.SetTarget(tag.Outline);
            }
        }

        public void Set(Box box, bool isSource)
        {
            if (isSource)
            {
                isSet[0] = true;
                this.sourcePlane = box.Plane;
                this.sourcePlane.Origin = box.PointAt(0, 0, 0);
                sizeX = box.X.Length;
                sizeY = box.Y.Length;
                sizeZ = box.Z.Length;
            }
            else
            {
                isSet[1] = true;
                this.SetTarget(box.GetCorners());
            }
        }

        /// <summary>
        /// Converts to a world-aligned Box, so the source plane is the world XY plane moved to the
        /// bounding box minimum.
        /// </summary>
        public void Set(BoundingBox box, bool isSource = true) => this.Set(new Box(box), isSource);

        /// <summary>
        /// Never overwrites a side that is already set, so the values from the first call that set
        /// a side win.
        /// </summary>
        public void MergeFrom(FabricationTransform other)
        {
            if (other.isSet[0] && !isSet[0])
            {
                this.sourcePlane = other.sourcePlane;
                sizeX = other.sizeX;
                sizeY = other.sizeY;
                sizeZ = other.sizeZ;
                this.isSet[0] = true;
            }

            if (other.isSet[1] && !isSet[1])
            {
                this.corner0 = other.corner0;
                this.corner1 = other.corner1;
                this.corner2 = other.corner2;
                this.corner3 = other.corner3;
                this.corner4 = other.corner4;
                this.corner5 = other.corner5;
                this.corner6 = other.corner6;
                this.corner7 = other.corner7;
                this.isSet[1] = true;
            }
        }

        /// <summary>
        /// Returns false and leaves the list untouched if either side is missing. Elements are
        /// replaced in place by morphed results; other object types stay as they are. Extrusions
        /// come back as breps.
        /// </summary>
        public bool Apply(List<GeometryBase> geometries)
        {
            if (!this.IsReady) return false;
            for (int i = 0; i < geometries.Count; i++)
            {
                var j_i = geometries[i];
                switch (j_i.ObjectType)
                {
                    case ObjectType.Brep:
                        var brep = j_i as Brep;
                        geometries[i] = this.Morph(brep);
                        break;
                    case ObjectType.Extrusion:
                        var extrusion = j_i as Extrusion;
                        geometries[i] = this.Morph(extrusion.ToBrep());
                        break;
                    case ObjectType.Mesh:
                        var mesh = j_i as Mesh;
                        geometries[i] = this.Morph(mesh);
                        break;
                    case ObjectType.Curve:
                        var crv = j_i as Curve;
                        geometries[i] = this.Morph(crv);
                        break;
                    case ObjectType.Surface:
                        var sfs = j_i as Surface;
                        geometries[i] = this.Morph(sfs);
                        break;
                    case ObjectType.Point:
                        var pnt = j_i as Point;
                        geometries[i] = new Point(this.Morph(pnt.Location));
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Changes the given mesh in place. Vertices are stored as floats, so the mapped doubles
        /// are narrowed.
        /// </summary>
        private Mesh Morph(Mesh mesh)
        {
            for (int j = 0; j < mesh.Vertices.Count; ++j)
            {
                var tVec = this.Morph((Point3d)mesh.Vertices[j]);
                mesh.Vertices.SetVertex(j, (float)tVec.X, (float)tVec.Y, (float)tVec.Z);
            }
            return mesh;
        }

        /// <summary>
        /// Builds a new brep whose tables match the source index for index. The order of additions
        /// matters: faces refer to surfaces, loops to faces, edges to vertices and 3D curve
        /// indices, and trims to edges, loops and 2D curve indices. So each table must exist before
        /// the one that uses it.
        /// </summary>
        private Brep Morph(Brep source)
        {
            Brep brep = new Brep();
            for (int j = 0; j < source.Surfaces.Count; j++)
            {
                brep.AddSurface(this.Morph(source.Surfaces[j]));
            }
            for (int j = 0; j < source.Faces.Count; j++)
            {
                var face = brep.Faces.Add(source.Faces[j].SurfaceIndex);
                face.OrientationIsReversed = source.Faces[j].OrientationIsReversed;
            }
            for (int j = 0; j < source.Curves3D.Count; j++)
            {
                brep.Curves3D.Add(this.Morph(source.Curves3D[j]));
            }
            for (int j = 0; j < source.Curves2D.Count; j++)
            {
                // Trim curves live in surface parameter space. Moving control points does not
                // change that space, so the 2D curves are reused unchanged.
                brep.Curves2D.Add(source.Curves2D[j]);
            }
            for (int j = 0; j < source.Loops.Count; j++)
            {
                brep.Loops.Add(source.Loops[j].LoopType, brep.Faces[source.Loops[j].Face.FaceIndex]);
            }
            for (int j = 0; j < source.Vertices.Count; j++)
            {
                brep.Vertices.Add(this.Morph((source.Vertices[j] as Point).Location), 0.0);
            }
            for (int j = 0; j < source.Edges.Count; j++)
            {
                brep.Edges.Add(
                    brep.Vertices[source.Edges[j].StartVertex.VertexIndex],
                    brep.Vertices[source.Edges[j].EndVertex.VertexIndex],
                    source.Edges[j].EdgeCurveIndex,
                    0.0);
            }
            for (int j = 0; j < source.Trims.Count; j++)
            {
                brep.Trims.Add(
                    brep.Edges[source.Trims[j].Edge.EdgeIndex],
                    source.Trims[j].IsReversed(),
                    brep.Loops[source.Trims[j].Loop.LoopIndex],
                    source.Trims[j].TrimCurveIndex);
            }
            brep.SetTolerancesBoxesAndFlags(false, false, false, true, false, false, false, false);
            return brep;
        }

        /// <summary>
        /// Works on a NURBS copy and moves each control point, keeping its weight. The map is
        /// therefore applied to the control net, not to points on the surface.
        /// </summary>
        private Surface Morph(Surface surface)
        {
            var sfs = surface.ToNurbsSurface();
            for (int u = 0; u < sfs.Points.CountU; u++)
                for (int v = 0; v < sfs.Points.CountV; v++)
                {
                    sfs.Points.GetPoint(u, v, out var tPts);
                    tPts = Morph(tPts);
                    sfs.Points.SetPoint(u, v, tPts, sfs.Points.GetWeight(u, v));
                }

            return sfs;
        }

        /// <summary>
        /// Same control-point approach as for surfaces: a NURBS copy with each point moved and its
        /// weight kept.
        /// </summary>
        private Curve Morph(Curve curve)
        {
            var crv = curve.ToNurbsCurve();
            for (int j = 0; j < crv.Points.Count; j++)
            {
                var tPt = this.Morph(crv.Points[j].Location);
                crv.Points.SetPoint(j, tPt, crv.Points[j].Weight);
            }
            return crv;
        }

        /// <summary>
        /// Returns Point3d.Unset when not ready. Local coordinates are divided by the sizes, giving
        /// 0 to 1 inside the source box; points outside extrapolate, and a zero size gives infinite
        /// or NaN parameters. For example, with sizes 10, 20, 5 and local point (5,10,5), the
        /// parameters are (0.5,0.5,1). Then w=1 zeroes the bottom four weights, and corners 4 to 7
        /// each get weight 0.25.
        /// </summary>
        public Point3d Morph(Point3d point)
        {
            if (!this.IsReady) return Point3d.Unset;

            this.sourcePlane.RemapToPlaneSpace(point, out var localPt);
            localPt.X = localPt.X / sizeX;
            localPt.Y = localPt.Y / sizeY;
            localPt.Z = localPt.Z / sizeZ;

            var poi = this.Trilinear(localPt);

            return poi;
        }

        /// <summary>
        /// The eight weights always sum to 1, and each is 1 at its own cube vertex and 0 at the
        /// others. So parameters (1,0,0) return exactly corner1.
        /// </summary>
        private Point3d Trilinear(double u, double v, double w)
        {
            double f = 1.0 - u;
            double g = 1.0 - v;
            double h = 1.0 - w;
            return f * g * h * this.corner0 +
                u * g * h * this.corner1 +
                u * v * h * this.corner2 +
                f * v * h * this.corner3 +
                f * g * w * this.corner4 +
                u * g * w * this.corner5 +
                u * v * w * this.corner6 +
                f * v * w * this.corner7;
        }

        private Point3d Trilinear(Point3d point) => this.Trilinear(point.X, point.Y, point.Z);
    }
}
