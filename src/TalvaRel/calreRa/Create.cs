/*
 * Builds RhinoCommon meshes from polylines, rectangles and curves: lofted strips and grids, offset
 * shells, boxes, beams, capped extrusions and pipes. The loft methods share one vertex layout,
 * with one polyline per row and one point per column, and a quad between neighbouring points on
 * neighbouring rows. TwoRectangleMesh, OffsetMesh and Beam build on LoftRawMesh. Several builders
 * finish with Modify.FlipSolidOrientation so closed results face outward, and with Unweld so faces
 * meeting at sharp angles get separate normals. Beam reports its outcome as a returned string and
 * hands the mesh back through an out parameter.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using System.Linq;
using wr = TalvaRel.brasaRo;
using TalvaRel.brasaRo;

namespace TalvaRel.calreRa
{
    public static class Create
    {

        /// <summary>
        /// Lofts a strip between two polylines and drops faces of zero area, such as quads whose
        /// corresponding points coincide.
        /// </summary>
        public static Mesh TwoRectangleMesh(Polyline plOut, Polyline plIn)
        {
            var mesh = LoftRawMesh(plOut, plIn);
            var numDegenerateRemoved = 0;
            mesh.Faces.RemoveZeroAreaFaces(ref numDegenerateRemoved);
            return mesh;
        }

        /// <summary>
        /// Moves a copy of the mesh along its vertex normals by distance. fromMesh itself is welded
        /// and gets recomputed normals first, so vertex i of the copy lines up with normal i of the
        /// source.
        /// </summary>
        public static Mesh OffsetMesh(Mesh fromMesh, float distance, bool solid )
        {
            fromMesh.Vertices.CombineIdentical(true, true);
            fromMesh.Normals.ComputeNormals();
            var toMesh = fromMesh.DuplicateMesh();
            for (var i = 0; i < fromMesh.Vertices.Count; i++)
            {
                 toMesh.Vertices[i] += fromMesh.Normals[i] * distance;
            }

            // For a solid, each naked boundary of the source is lofted to the naked boundary of
            // the copy with the same index. The source is then flipped and appended as the
            // opposite face, and the result is unwelded at 1 radian; the caller's mesh stays
            // flipped afterwards.
            if (solid)
            {
                var naked = fromMesh.GetNakedEdges();
                var nakedToMesh = toMesh.GetNakedEdges();
                for (var i = 0; naked != null && nakedToMesh != null && i < nakedToMesh.Length; i++) {
                    var mesh = LoftRawMesh(naked[i], nakedToMesh[i]);
                    toMesh.Append(mesh);
                }
                fromMesh.Flip(true, true, true);
                toMesh.Append(fromMesh);
                toMesh.Unweld(1.0, true);
                // A negative distance puts the copy behind the source, so the whole shell is
                // flipped before normals are unified.
                if (distance<0) toMesh.Flip(true, true, true);

                toMesh.UnifyNormals();
            }

            return toMesh;
        }

        /// <summary>
        /// Makes one quad face from the first four points; null or fewer than four points returns
        /// null.
        /// </summary>
        public static Mesh FromRec(Polyline rec)
        {
            if (rec != null && rec.Count > 3)
            {
                var M = new Mesh();
                M.Vertices.Add(rec[0]);
                M.Vertices.Add(rec[1]);
                M.Vertices.Add(rec[2]);
                M.Vertices.Add(rec[3]);
                M.Faces.AddFace(0, 1, 2, 3);
                M.Normals.ComputeNormals();
                return M;
            }
            return null;
        }

        /// <summary>
        /// Closing needs more than two polylines and appends the first one to the caller's list, so
        /// the last row wraps back to the first. Vertex (r,c) sits at index r*numCols+c; for
        /// example, with 5 points per row, r=1 and c=1 add face 0,1,6,5. Every polyline needs as
        /// many points as the first.
        /// </summary>
        public static Mesh LoftFromPolylines(List<Polyline> pls, bool closedLoft)
        {
            closedLoft = (closedLoft && pls.Count > 2);
            if (closedLoft) pls.Add(pls[0]);
            var mesh = new Mesh();
            foreach (var pl in pls) mesh.Vertices.AddVertices(pl);
            var numCols = pls[0].Count;
            var numRows = pls.Count;
            for (var r = 1; r < numRows; r++)
            {
                for (var c = 1; c < numCols; c++)
                {
                    mesh.Faces.AddFace((r - 1) * numCols + c - 1, (r - 1) * numCols + c, r * numCols + c, r * numCols + c - 1);
                }
            }

            // Orients closed results outward, then splits vertices along edges sharper than 1
            // radian.
            Modify.FlipSolidOrientation(ref mesh);
            mesh.Unweld(1.0, true);
            return mesh;
        }

        /// <summary>
        /// Builds the same grid as LoftFromPolylines without orienting or unwelding, so callers can
        /// add faces first and orient afterwards.
        /// </summary>
        public static Mesh LoftRawMesh(List<Polyline> pls, bool closedLoft)
        {
            closedLoft = (closedLoft && pls.Count > 2);
            if (closedLoft) pls.Add(pls[0]);
            var mesh = new Mesh();
            foreach (var pl in pls) mesh.Vertices.AddVertices(pl);
            var numCols = pls[0].Count;
            var numRows = pls.Count;
            for (var r = 1; r < numRows; r++)
            {
                for (var c = 1; c < numCols; c++)
                {
                    mesh.Faces.AddFace((r - 1) * numCols + c - 1, (r - 1) * numCols + c, r * numCols + c, r * numCols + c - 1);
                }
            }
            
            return mesh;
        }

        /// <summary>
        /// Two-row loft in which point c of plA joins point c of plB at index numCols+c; plB needs
        /// at least as many points as plA.
        /// </summary>
        public static Mesh LoftRawMesh(Polyline plA, Polyline plB)
        {
            var mesh = new Mesh();
            mesh.Vertices.AddVertices(plA);
            mesh.Vertices.AddVertices(plB);
            var numCols = plA.Count;
            for (var c = 1; c < numCols; c++)
            {
                mesh.Faces.AddFace(c - 1, c , numCols + c, numCols + c -1);
            }
            return mesh;
        }

        //--------------------------------------------------
        public static void Column(Plane plane, double width, double length, Vector3d direction, out Rectangle3d rec, out Mesh column)
        {
            rec = new Rectangle3d(plane, new Interval(-0.5 * width, 0.5 * width), new Interval(-0.5 * length, 0.5 * length));
            column = null;
            if (direction.IsValid && !direction.IsZero)
            {
                var directionRec = rec;
                directionRec.Transform(Transform.Translation(direction));

                column = new Mesh();
                var pl = rec.ToPolyline();
                // ToPolyline repeats the first corner as index 4; removing it leaves four corners,
                // so vertices 0-3 form the base and 4-7 the translated top.
                pl.RemoveAt(4);
                column.Vertices.AddVertices(pl);
                pl = directionRec.ToPolyline();
                pl.RemoveAt(4);
                column.Vertices.AddVertices(pl);
                // There are six faces: the base, four sides each joining a base edge to the
                // matching top edge, and the top in reversed order.
                column.Faces.AddFace(0, 1, 2, 3);
                column.Faces.AddFace(0, 4, 5, 1);
                column.Faces.AddFace(0, 3, 7, 4);
                column.Faces.AddFace(2, 1, 5, 6);
                column.Faces.AddFace(3, 2, 6, 7);
                column.Faces.AddFace(4, 7, 6, 5);
                // Unweld at 0.1 radian gives each box face its own vertices, so the normals stay
                // flat per face.
                column.Unweld(0.1, false);
                Modify.FlipSolidOrientation(ref column);
            }
        }

        /// <summary>
        /// Sweeps a polyline approximation of the curve along direction. maxNum, the smaller of the
        /// curve length and direction length (and of offsetDistance when that is set), is passed to
        /// the curve-to-polyline cast.
        /// </summary>
        public static string Beam(Curve curve, Vector3d direction, double offsetDistance, out Mesh mesh)
        {
            mesh = null;
            if (direction.Length == 0 || !curve.IsValid) return a.cf.ajb();

            var translation = Transform.Translation(direction);
            var maxNum = Math.Min(curve.GetLength(), direction.Length);
            // A non-zero offset builds a closed tube whose rows are plA, its translated copy, the
            // translated offset, the offset, and plA again.
            if (offsetDistance != 0)
            {
                maxNum = Math.Min(offsetDistance, maxNum);
                var pl = TalvaRel.brasaRo.Cast.CastCurveToPolyline(curve, maxNum);
                if (pl == null || !pl.IsValid || pl.Count < 2) return a.cf.ajc();
                var pln = new Plane(Point3d.Origin, direction);
                if (TalvaRel.brileLor.Offset.OffsetLoose(pl, offsetDistance, pln, out Polyline plA, out Polyline plAOffseted) == false) return a.cf.ajd();

                var plB = plA.Duplicate();
                var plBOffseted = plAOffseted.Duplicate();
                plB.Transform(translation);
                plBOffseted.Transform(translation);

                var numA = plA.Count;
                mesh = LoftRawMesh(new List<Polyline> { plA, plB, plBOffseted, plAOffseted }, true);
                // An open polyline leaves the tube ends open, so two quads close them using the
                // first and the last point of each of the four rows. For example, numA=6 gives
                // faces 0,6,12,18 and 5,11,17,23.
                if (plA.IsClosed == false)
                {
                    mesh.Faces.AddFace(0, numA, 2*numA, 3*numA);
                    mesh.Faces.AddFace(numA-1, 2*numA-1, 3 * numA-1, 4*numA-1);
                }
                mesh.Vertices.CombineIdentical(true, true);
                Modify.FlipSolidOrientation(ref mesh);
                mesh.Unweld(1, true);
            }
            else
            {
                // Without an offset, the result is one open sheet between the polyline and its
                // translated copy.
                var pl = TalvaRel.brasaRo.Cast.CastCurveToPolyline(curve, maxNum);
                if (pl == null || !pl.IsValid || pl.Count < 2) return a.cf.ajc();

                var plo = pl.Duplicate();
                plo.Transform(translation);

                mesh = LoftRawMesh(new List<Polyline> { pl, plo }, false);
                mesh.Vertices.CombineIdentical(true, true);
                Modify.FlipSolidOrientation(ref mesh);
                mesh.Unweld(1, true);
            }

            return a.cf.agz();
        }

        //ExtrudeWithCap
        public static Mesh ExtrudeWithCap(Polyline polyline, Vector3d direction, bool capBool)
        {
            // The copy is reversed when its z direction has a negative dot product with direction,
            // so its orientation agrees with the extrusion before the sides are built.
            var plA = polyline.Duplicate();
            var dir0 = TalvaRel.brileLor.Evaluate.PolylineZDirection(plA);
            if (dir0 * direction < 0) plA.Reverse();
            var plB = plA.Duplicate();
            plB.Transform(Transform.Translation(direction));
            var mesh = new Mesh();
            mesh.Vertices.AddVertices(plA);
            mesh.Vertices.AddVertices(plB);
            var num = plA.Count;
            for (var i = 1; i < num; i++)
            {
                mesh.Faces.AddFace(i - 1, i, num + i, num + i - 1);
            }

            mesh.Unweld(1.0, true);


            // Caps need a closed polyline; if the cap mesh cannot be made, the sides are returned
            // alone.
            if (plA.IsClosed & capBool)
            {
                var cap = Mesh.CreateFromClosedPolyline(plA);
                if (cap == null) return mesh;
                // The cap normal is taken at the point nearest the polyline centre, and the cap is
                // flipped if that normal points along direction, so the bottom faces away. Its
                // flipped, translated copy then faces along direction as the top.
                var testDir = cap.NormalAt(cap.ClosestMeshPoint(plA.CenterPoint(), 0.0));
                if (direction * testDir > 0) cap.Flip(true, true, true);
                cap.Ngons.AddPlanarNgons(double.MaxValue);
                var capB = cap.DuplicateMesh();
                capB.Flip(true, true, true);
                capB.Translate(direction);
                mesh.Append(cap);
                mesh.Append(capB);
            }

            return mesh;
        }

        /// <summary>
        /// Builds a single-polyline pipe with a circular profile from Poly.CreateCircle.
        /// </summary>
        public static Mesh Pipe(Polyline polyline, double Radius)
        {
            return Pipe(polyline, TalvaRel.brileLor.Poly.CreateCircle(Radius));
        }

        /// <summary>
        /// The profile is built once and shared by every polyline.
        /// </summary>
        public static List<Mesh> Pipe(List<Polyline> polylines, double Radius)
        {
            var polylineCircle = TalvaRel.brileLor.Poly.CreateCircle(Radius);
            var M = new List<Mesh>();
            foreach (var polyline in polylines) M.Add(Pipe(polyline, polylineCircle));
            return M;
        }

        /// <summary>
        /// Interpolates a degree-3 curve through the polyline points and places one copy of the
        /// profile in the curve's perpendicular frame at each point.
        /// </summary>
        public static Mesh Pipe(Polyline polyline, Polyline PolylineCircle)
        {
            var vertices = new List<Point3d>();
            var crvE = Curve.CreateInterpolatedCurve(polyline.ToArray(), 3).ToNurbsCurve();

            // Frames are sampled at parameters 0,1,...,n-1, one per point. With two points, the
            // second sample is moved to the end of the curve's domain.
            var tl = new List<double>();
            for (var i = 0; i < polyline.Count; i++)
            {
                tl.Add(i);
            }
            if (polyline.Count == 2) tl[1] = crvE.Domain[1];
            var frames = crvE.GetPerpendicularFrames(tl);

            foreach (var p in frames)
            {
                var pltemp = new Polyline(PolylineCircle);
                pltemp.Transform(Transform.PlaneToPlane(Plane.WorldXY, p));
                vertices.AddRange(pltemp.ToArray());
            }

            // The face template assumes 12 vertices per ring. Face i joins i, i+1 and the same two
            // on the next ring (12 further on), and the first face wraps 11 back to 0.
            var faces = new List<int[]>();
            faces.Add(new int[] { 11, 0, 12, 23 });

            for (var i = 0; i < 11; i++)
            {
                faces.Add(new int[] { i, i + 1, i + 13, i + 12 });
            }

            var M = new Mesh();
            M.Vertices.AddVertices(vertices);
            // The template shifts by 12 per ring, giving one band of faces between each pair of
            // neighbouring frames.
            for (var j = 0; j < frames.Length - 1; j++)
            {
                var plus = j * 12;
                foreach (var f in faces)
                {
                    M.Faces.AddFace(f[0] + plus, f[1] + plus,
                                    f[2] + plus, f[3] + plus);
                }
            }

            // For a closed polyline, the first ring is moved onto the last so the tube ends meet.
            // For example, 4 frames give 48 vertices, and ring 0 copies vertices 36-47.
            if (polyline.IsClosed)
            {
                var plusTarget = M.Vertices.Count - 12;
                for (var i = 0; i < 12; i++)
                {
                    M.Vertices[i] = M.Vertices[i + plusTarget];
                }
            }

            return M;
        }

    }

}
