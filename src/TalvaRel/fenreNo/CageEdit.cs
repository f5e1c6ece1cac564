/*
 * Deforms geometry by mapping a source box onto an eight-corner target cage. The source half
 * (fromPlane and the extents X, Y, Z) turns a point into box-relative coordinates from 0 to 1. The
 * target half (corners A to H) blends those coordinates trilinearly into a new position. Each
 * SetCage overload fills one half and sets its flag, and MergeFromAnotherCage can copy a missing
 * half from another instance; TransformPt and TransformGeo work only once both halves are set.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace TalvaRel.fenreNo
{
    class CageEdit
    {
        /// <summary>
        /// Index 0 marks the source box as set, index 1 the target corners.
        /// </summary>
        private bool CanCalculate { get { return validFromTo[0] && validFromTo[1]; } }

        /// <summary>
        /// Target corners in the order PtAtCage expects: A to D form the bottom face at (0,0,0),
        /// (1,0,0), (1,1,0) and (0,1,0), and E to H sit above them in the same order, matching
        /// Box.GetCorners.
        /// </summary>
        private Point3d A;
        private Point3d B;
        private Point3d C;
        private Point3d D;
        private Point3d E;
        private Point3d F;
        private Point3d G;
        private Point3d H;

        private Plane fromPlane;
        private double X;
        private double Y;
        private double Z;

        bool[] validFromTo;

        public CageEdit()
        {
            validFromTo = new bool[2];
        }

        /// <summary>
        /// Takes the first eight points as A to H; any extra points are ignored, and fewer than
        /// eight makes ElementAt throw.
        /// </summary>
        public void SetCage(IEnumerable<Point3d> points)
        {
            validFromTo[1] = true;
            A = points.ElementAt(0);
            B = points.ElementAt(1);
            C = points.ElementAt(2);
            D = points.ElementAt(3);
            E = points.ElementAt(4);
            F = points.ElementAt(5);
            G = points.ElementAt(6);
            H = points.ElementAt(7);
        }

        public void SetCage(Polyline pl)
        {
            validFromTo[1] = true;
            A = pl[0];
            B = pl[1];
            C = pl[2];
            D = pl[3];
            E = pl[4];
            F = pl[5];
            G = pl[6];
            H = pl[7];
        }

        public void SetCage(Cage cage, bool isFrom)
        {
            if (isFrom)
            {
                validFromTo[0] = true;
                if (cage.BoxOrCorners)
                {
                    fromPlane = cage.box.Plane;
                    // Box intervals need not start at zero, so the origin moves to the box's own
                    // first corner.
                    fromPlane.Origin = cage.box.PointAt(0, 0, 0);
                    X = cage.box.X.Length;
                    Y = cage.box.Y.Length;
                    Z = cage.box.Z.Length;
                }
                else
                {
                    // The frame comes from corners 0, 1 and 2, and the extents from corner 6,
                    // which is opposite corner 0. Example: the corners of a 2 by 3 by 4 block at
                    // the world origin give X = 2, Y = 3 and Z = 4.
                    fromPlane = new Plane(cage.corners[0], cage.corners[1], cage.corners[2]);
                    fromPlane.RemapToPlaneSpace(cage.corners[6], out Point3d wp);
                    X = wp.X;
                    Y = wp.Y;
                    Z = wp.Z;
                }
            }
            else
            {
                validFromTo[1] = true;
                if (cage.BoxOrCorners)
                {
                    SetCage(cage.box, false);
                }
                else
                {
                    SetCage(cage.corners);
                }
            }
        }

        public void SetCage(Box box, bool isFrom)
        {
            if (isFrom)
            {
                validFromTo[0] = true;
                fromPlane = box.Plane;
                fromPlane.Origin = box.PointAt(0, 0, 0);
                X = box.X.Length;
                Y = box.Y.Length;
                Z = box.Z.Length;
            }
            else
            {
                validFromTo[1] = true;
                SetCage(box.GetCorners());
            }
        }

        public void SetCage(BoundingBox box, bool isFromBox = true)
        {
            SetCage(new Box(box), isFromBox);
        }

        public void MergeFromAnotherCage(CageEdit importCage)
        {
            // Each half is copied only when the other instance has it and this one does not, so
            // halves already set here are kept.
            if (importCage.validFromTo[0] && !validFromTo[0])
            {
                fromPlane = importCage.fromPlane;
                X = importCage.X;
                Y = importCage.Y;
                Z = importCage.Z;
                validFromTo[0] = true;
            }

            if (importCage.validFromTo[1] && !validFromTo[1])
            {
                A = importCage.A;
                B = importCage.B;
                C = importCage.C;
                D = importCage.D;
                E = importCage.E;
                F = importCage.F;
                G = importCage.G;
                H = importCage.H;
                validFromTo[1] = true;
            }
        }


        public bool TransformGeo(List<GeometryBase> geos)
        {
            if (!CanCalculate)
                return false;

            for (int i = 0; i < geos.Count; i++)
            {
                var item = geos[i];
                // Entries are replaced in place. Types other than the six listed stay unchanged,
                // and an extrusion comes back as a Brep.
                switch (item.ObjectType)
                {
                    case Rhino.DocObjects.ObjectType.Brep:
                        var b = item as Brep;
                        geos[i] = TransformBrep(b);
                        break;

                    case Rhino.DocObjects.ObjectType.Extrusion:
                        var e = item as Extrusion;
                        geos[i] = TransformBrep(e.ToBrep());
                        break;

                    case Rhino.DocObjects.ObjectType.Mesh:
                        var m = item as Mesh;
                        geos[i] = TransformMesh(m);
                        break;

                    case Rhino.DocObjects.ObjectType.Curve:
                        var c = item as Curve;
                        geos[i] = TransformCurve(c);
                        break;

                    case Rhino.DocObjects.ObjectType.Surface:
                        var s = item as Surface;
                        geos[i] = TransformSurface(s);
                        break;

                    case Rhino.DocObjects.ObjectType.Point:
                        var p = item as Point;
                        geos[i] = new Point(TransformPt(p.Location));
                        break;
                }
            }
            return true;
        }

        Mesh TransformMesh(Mesh mesh)
        {
            // Moves the vertices of the passed mesh itself and returns that mesh, whereas the
            // other types come back as new objects.
            for(int i=0; i<mesh.Vertices.Count; i++)
            {
                Point3d tp = TransformPt((Point3d)mesh.Vertices[i]);
                mesh.Vertices.SetVertex(i, (float)tp.X, (float)tp.Y, (float)tp.Z);
            }
            return mesh;
        }


        Brep TransformBrep(Brep bp)
        {
            // Rebuilds the Brep element by element, reusing each source index. Faces refer to
            // surfaces, loops to faces, edges to vertices and 3D curves, and trims to edges and
            // loops, so the lists must be filled in this order.
            var brp = new Brep();
            for (int i = 0; i < bp.Surfaces.Count; i++)
            {
                brp.AddSurface(TransformSurface(bp.Surfaces[i]));
            }
            for (int i = 0; i < bp.Faces.Count; i++)
            {
                var nf = brp.Faces.Add(bp.Faces[i].SurfaceIndex);
                nf.OrientationIsReversed = bp.Faces[i].OrientationIsReversed;
            }
            for (int i = 0; i < bp.Curves3D.Count; i++)
            {
                brp.Curves3D.Add(TransformCurve(bp.Curves3D[i]));
            }
            for (int i = 0; i < bp.Curves2D.Count; i++)
            {
                // 2D trim curves live in each face's parameter space, which moving control points
                // leaves unchanged, so they are copied as they are.
                brp.Curves2D.Add(bp.Curves2D[i]);
            }
            for (int i = 0; i < bp.Loops.Count; i++)
            {
                brp.Loops.Add(bp.Loops[i].LoopType, brp.Faces[bp.Loops[i].Face.FaceIndex]);
            }
            for (int i = 0; i < bp.Vertices.Count; i++)
            {
                brp.Vertices.Add(TransformPt(bp.Vertices[i].Location), 0);
            }


            for (int i = 0; i < bp.Edges.Count; i++)
            {
                brp.Edges.Add(brp.Vertices[bp.Edges[i].StartVertex.VertexIndex],
                              brp.Vertices[bp.Edges[i].EndVertex.VertexIndex],
                              bp.Edges[i].EdgeCurveIndex, 0);
            }

            for (int i = 0; i < bp.Trims.Count; i++)
            {
                brp.Trims.Add(brp.Edges[bp.Trims[i].Edge.EdgeIndex], bp.Trims[i].IsReversed(), brp.Loops[bp.Trims[i].Loop.LoopIndex], bp.Trims[i].TrimCurveIndex);
            }
            brp.SetTolerancesBoxesAndFlags(false, false, false, true, false, false, false, false);

            return brp;
        }

        Surface TransformSurface(Surface surface)
        {
            // Only the NURBS control points are mapped, and weights are kept; because the cage map
            // is not linear, the result follows the mapped shape only approximately.
            var gs = surface.ToNurbsSurface();
            for (int i = 0; i < gs.Points.CountU; i++)
            {
                for (int j = 0; j < gs.Points.CountV; j++)
                {
                    gs.Points.GetPoint(i, j, out Point3d point);
                    point = TransformPt(point);
                    gs.Points.SetPoint(i, j, point, gs.Points.GetWeight(i, j));
                }
            }
            return gs;
        }

        Curve TransformCurve(Curve curve)
        {
            var gs = curve.ToNurbsCurve();
            for (int i = 0; i < gs.Points.Count; i++)
            {
                Point3d point = TransformPt(gs.Points[i].Location);
                gs.Points.SetPoint(i, point, gs.Points[i].Weight);
            }
            return gs;
        }

        public Point3d TransformPt(Point3d originPoint)
        {
            if (!CanCalculate)
                return Point3d.Unset;

            fromPlane.RemapToPlaneSpace(originPoint, out Point3d oPoint);
            // Dividing by the extents normalises to the source box, so X, Y and Z must be
            // non-zero. Example: with a 2 by 3 by 4 source at the origin, (1, 1.5, 2) becomes
            // (0.5, 0.5, 0.5), which maps to the average of the eight corners. Values outside 0 to
            // 1 extrapolate beyond the cage.
            oPoint.X /= X;
            oPoint.Y /= Y;
            oPoint.Z /= Z;
            return PtAtCage(oPoint);
        }

        Point3d PtAtCage(double x, double y, double z)
        {
            double u = 1 - x;
            double v = 1 - y;
            double w = 1 - z;
            // Each corner's weight is a product of its three factors, and the eight weights sum to
            // 1; at (1, 0, 0) only B has weight 1.
            return u * v * w * A + x * v * w * B + x * y * w * C + u * y * w * D + u * v * z * E + x * v * z * F + x * y * z * G + u * y * z * H;
        }

        Point3d PtAtCage(Point3d xyz)
        {
            return PtAtCage(xyz.X, xyz.Y, xyz.Z);
        }
    }
}
