/*
 * Static mesh builders for strips, lofts, boxes, extrusions, offsets and pipe sweeps made from
 * polylines. Strips, lofts, extrusions and sweeps stack each polyline's vertices as a row in one
 * vertex list and join consecutive rows with quads whose indices come from row and column offsets.
 * Loft, StripBetween and Sweep are cores reused by the other methods. Several results are finished
 * by welding identical vertices, unwelding sharp edges or passing through FlipSolidOrientation.
 */
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTor.Shared
{
    internal static class MeshOperations
    {
        /// <summary>
        /// Drops faces under 0.001 area, welds coincident vertices and compacts, so the strip has
        /// no slivers or unused vertices before normals are rebuilt.
        /// </summary>
        public static Mesh CleanStripBetween(Polyline first, Polyline second)
        {
            Mesh mesh = StripBetween(first, second);
            RemoveSmallFaces(ref mesh, 0.001);
            mesh.Vertices.CombineIdentical(true, true);
            mesh.Compact();
            mesh.RebuildNormals();
            return mesh;
        }
        /// <summary>
        /// Collects the indices of faces under minArea, then removes them from the highest index
        /// down so each removal leaves the indices still to be removed unchanged.
        /// </summary>
        public static void RemoveSmallFaces(ref Mesh mesh, double minArea)
        {
            MeshFaceList faces = mesh.Faces;
            MeshVertexList vertices = mesh.Vertices;
            List<int> smallFaces = new List<int>();
            for (int i = 0; i < faces.Count; i++)
            {
                MeshFace face = faces[i];
                double area = 0.0;
                if (face.IsTriangle)
                {
                    Point3d pointA = vertices[face.A];
                    Point3d pointB = vertices[face.B];
                    Point3d pointC = vertices[face.C];
                    Vector3d ab = pointB - pointA;
                    Vector3d ac = pointC - pointA;
                    // Triangle area is half the cross product length; legs (1,0,0) and (0,1,0)
                    // give 0.5.
                    area = Vector3d.CrossProduct(ab, ac).Length * 0.5;
                }
                else
                {
                    Point3d pointA = vertices[face.A];
                    Point3d pointB = vertices[face.B];
                    Point3d pointC = vertices[face.C];
                    Point3d pointD = vertices[face.D];
                    Vector3d ab = pointB - pointA;
                    Vector3d ac = pointC - pointA;
                    // A quad is split along diagonal AC into triangles ABC and ACD; a unit square
                    // gives 0.5 + 0.5 = 1.
                    double firstArea = Vector3d.CrossProduct(ab, ac).Length * 0.5;
                    Vector3d ad = pointD - pointA;
                    double secondArea = Vector3d.CrossProduct(ac, ad).Length * 0.5;
                    area = firstArea + secondArea;
                }
                if (area < minArea)
                {
                    smallFaces.Add(i);
                }
            }
            for (int i = smallFaces.Count - 1; i >= 0; i--)
            {
                mesh.Faces.RemoveAt(smallFaces[i]);
            }
        }
        /// <summary>
        /// Welds the input so each vertex has one normal, then moves every vertex of the copy along
        /// that normal by distance. The input mesh itself is welded and, when solid, also flipped.
        /// </summary>
        public static Mesh Offset(Mesh mesh, float distance, bool solid)
        {
            mesh.Vertices.CombineIdentical(true, true);
            Mesh offset = mesh.DuplicateMesh();
            for (int i = 0; i < mesh.Vertices.Count; i++)
            {
                // Indexing the input's normals by vertex works because the offset is a duplicate
                // with the same vertex order.
                offset.Vertices[i] += mesh.Normals[i] * distance;
            }
            if (solid)
            {
                // Edge i of the input is paired with edge i of the offset, so both naked-edge
                // lists must come back in matching order and direction for the side strips to line
                // up.
                Polyline[] edges = mesh.GetNakedEdges();
                Polyline[] offsetEdges = offset.GetNakedEdges();
                for (int i = 0; edges != null && offsetEdges != null && i < offsetEdges.Length; i++)
                {
                    Mesh side = StripBetween(edges[i], offsetEdges[i]);
                    offset.Append(side);
                }
                // The flipped input becomes the opposite shell of the closed result, facing away
                // from the offset shell.
                mesh.Flip(true, true, true);
                offset.Append(mesh);
                // Splits vertices along edges whose faces meet at more than 1 radian (about 57
                // degrees), giving creases separate normals.
                offset.Unweld(1.0, true);
                // A negative distance places the offset on the other side, inverting the shell, so
                // it is flipped back.
                if (distance < 0f)
                {
                    offset.Flip(true, true, true);
                }
                offset.UnifyNormals();
            }
            offset.RebuildNormals();
            return offset;
        }
        /// <summary>
        /// Only the first four points are used; a closed four-corner polyline has five points and
        /// its repeated last point is ignored. Null or fewer than four points returns null.
        /// </summary>
        public static Mesh QuadFromPolyline(Polyline polyline)
        {
            if (polyline != null && polyline.Count > 3)
            {
                Mesh mesh = new Mesh
                {
                    Vertices =
                    {
                        polyline[0],
                        polyline[1],
                        polyline[2],
                        polyline[3]
                    }
                };
                mesh.Faces.AddFace(0, 1, 2, 3);
                mesh.Normals.ComputeNormals();
                return mesh;
            }
            return null;
        }
        public static Mesh LoftOriented(List<Polyline> polylines, bool closed)
        {
            // Closing needs at least three polylines and appends the first one again to the
            // caller's list, so that list grows by one on each closed call.
            closed = closed && polylines.Count > 2;
            if (closed)
            {
                polylines.Add(polylines[0]);
            }
            Mesh mesh = new Mesh();
            foreach (Polyline polyline in polylines)
            {
                mesh.Vertices.AddVertices(polyline);
            }
            // Every polyline must have the first one's count; row i, column j is vertex i*columns
            // + j, so with 4 columns the face at i=1, j=1 uses 0, 1, 5, 4.
            int columns = polylines[0].Count;
            int rows = polylines.Count;
            for (int i = 1; i < rows; i++)
            {
                for (int j = 1; j < columns; j++)
                {
                    mesh.Faces.AddFace((i - 1) * columns + j - 1, (i - 1) * columns + j, i * columns + j, i * columns + j - 1);
                }
            }
            // The grid is then reoriented by FlipSolidOrientation and unwelded at 1 radian.
            TalvaRel.calreRa.Modify.FlipSolidOrientation(ref mesh);
            mesh.Unweld(1.0, true);
            return mesh;
        }
        /// <summary>
        /// Same grid of quads as LoftOriented, with no reorientation or unwelding; ExtrudeCurve
        /// builds on this form.
        /// </summary>
        public static Mesh Loft(List<Polyline> polylines, bool closed)
        {
            closed = closed && polylines.Count > 2;
            if (closed)
            {
                polylines.Add(polylines[0]);
            }
            Mesh mesh = new Mesh();
            foreach (Polyline polyline in polylines)
            {
                mesh.Vertices.AddVertices(polyline);
            }
            int columns = polylines[0].Count;
            int rows = polylines.Count;
            for (int i = 1; i < rows; i++)
            {
                for (int j = 1; j < columns; j++)
                {
                    mesh.Faces.AddFace((i - 1) * columns + j - 1, (i - 1) * columns + j, i * columns + j, i * columns + j - 1);
                }
            }
            return mesh;
        }
        /// <summary>
        /// Both polylines must have equal counts; the second row starts at index count, so with
        /// count 3 the faces are (0,1,4,3) and (1,2,5,4).
        /// </summary>
        public static Mesh StripBetween(Polyline first, Polyline second)
        {
            Mesh mesh = new Mesh();
            mesh.Vertices.AddVertices(first);
            mesh.Vertices.AddVertices(second);
            int count = first.Count;
            for (int i = 1; i < count; i++)
            {
                mesh.Faces.AddFace(i - 1, i, count + i, count + i - 1);
            }
            mesh.RebuildNormals();
            return mesh;
        }
        public static void RectangleAndBox(Plane plane, double width, double height, Vector3d extrusion, out Rectangle3d rectangle, out Mesh box)
        {
            // The rectangle is centered on the plane origin; box stays null unless extrusion is a
            // valid nonzero vector.
            rectangle = new Rectangle3d(plane, new Interval(-0.5 * width, 0.5 * width), new Interval(-0.5 * height, 0.5 * height));
            box = null;
            if (extrusion.IsValid && !extrusion.IsZero)
            {
                Rectangle3d top = rectangle;
                top.Transform(Transform.Translation(extrusion));
                box = new Mesh();
                Polyline corners = rectangle.ToPolyline();
                // ToPolyline gives a closed five-point polyline; removing index 4 drops the
                // repeated first corner, so the bottom adds vertices 0 to 3 and the top 4 to 7.
                corners.RemoveAt(4);
                box.Vertices.AddVertices(corners);
                corners = top.ToPolyline();
                corners.RemoveAt(4);
                box.Vertices.AddVertices(corners);
                // Six quads: bottom, top (4,7,6,5) and four sides, each joining a bottom edge to
                // the matching top edge.
                box.Faces.AddFace(0, 1, 2, 3);
                box.Faces.AddFace(0, 4, 5, 1);
                box.Faces.AddFace(0, 3, 7, 4);
                box.Faces.AddFace(2, 1, 5, 6);
                box.Faces.AddFace(3, 2, 6, 7);
                box.Faces.AddFace(4, 7, 6, 5);
                // Splits vertices along every box edge, since its faces meet at 90 degrees, well
                // above 0.1 radian.
                box.Unweld(0.1, false);
                TalvaRel.calreRa.Modify.FlipSolidOrientation(ref box);
            }
        }
        /// <summary>
        /// Returns a status string and the mesh through out; mesh stays null on every early return.
        /// A nonzero thickness builds a four-sided closed section swept along direction, while zero
        /// builds a single open wall.
        /// </summary>
        public static string ExtrudeCurve(Curve curve, Vector3d direction, double thickness, out Mesh mesh)
        {
            mesh = null;
            if (direction.Length == 0 || !curve.IsValid)
            {
                return a.ar.촠쵮();
            }
            Transform translation = Transform.Translation(direction);
            // The length passed to CastCurveToPolyline is capped by the curve length and the
            // direction length, and by thickness when thickness is nonzero.
            double length = Math.Min(curve.GetLength(), direction.Length);
            if (thickness != 0)
            {
                length = Math.Min(thickness, length);
                Polyline path = TalvaRel.brasaRo.Cast.CastCurveToPolyline(curve, length);
                if (path == null || !path.IsValid || path.Count < 2)
                {
                    return a.ar.촠쵊();
                }
                Plane plane = new Plane(Point3d.Origin, direction);
                Polyline p1, p2;
                if (!TalvaRel.brileLor.Offset.OffsetLoose(path, thickness, plane, out p1, out p2))
                {
                    return a.ar.촠촖();
                }
                // p3 and p4 are the offset pair moved by direction.
                Polyline p3 = p1.Duplicate();
                Polyline p4 = p2.Duplicate();
                p3.Transform(translation);
                p4.Transform(translation);
                int count = p1.Count;
                // Rows p1, p3, p4, p2, closed back to p1, form four walls around the path; row r
                // starts at vertex r*count.
                mesh = Loft(new List<Polyline> { p1, p3, p4, p2 }, true);
                if (!p1.IsClosed)
                {
                    // An open path leaves both ends open, so each end gets a quad from the first
                    // (or last) vertex of each of the four rows.
                    mesh.Faces.AddFace(0, count, 2 * count, 3 * count);
                    mesh.Faces.AddFace(count - 1, 2 * count - 1, 3 * count - 1, 4 * count - 1);
                }
                mesh.Vertices.CombineIdentical(true, true);
                TalvaRel.calreRa.Modify.FlipSolidOrientation(ref mesh);
                mesh.Unweld(1.0, true);
            }
            else
            {
                Polyline path = TalvaRel.brasaRo.Cast.CastCurveToPolyline(curve, length);
                if (path == null || !path.IsValid || path.Count < 2)
                {
                    return a.ar.촠쵊();
                }
                Polyline p1 = path;
                Polyline p2 = p1.Duplicate();
                p2.Transform(translation);
                // With zero thickness the path and its translated copy are lofted as an open
                // two-row strip.
                mesh = Loft(new List<Polyline> { p1, p2 }, false);
                mesh.Vertices.CombineIdentical(true, true);
                TalvaRel.calreRa.Modify.FlipSolidOrientation(ref mesh);
                mesh.Unweld(1.0, true);
            }
            return a.ar.촞();
        }
        public static Mesh ExtrudePolyline(Polyline polyline, Vector3d direction, bool capped)
        {
            Polyline profile = polyline.Duplicate();
            // The profile is reversed when the dot product of PolylineZDirection's result with
            // direction is negative, so the side faces wind consistently with the extrusion.
            if (TalvaRel.brileLor.Evaluate.PolylineZDirection(profile) * direction < 0)
            {
                profile.Reverse();
            }
            Polyline moved = profile.Duplicate();
            moved.Transform(Transform.Translation(direction));
            Mesh mesh = new Mesh();
            mesh.Vertices.AddVertices(profile);
            mesh.Vertices.AddVertices(moved);
            int count = profile.Count;
            // Same side-wall indexing as StripBetween: profile row first, moved row starting at
            // count.
            for (int i = 1; i < count; i++)
            {
                mesh.Faces.AddFace(i - 1, i, count + i, count + i - 1);
            }
            mesh.Unweld(1.0, true);
            // Caps are added only for a closed profile with capped set; if cap creation fails the
            // uncapped walls are returned.
            if (profile.IsClosed & capped)
            {
                Mesh cap = Mesh.CreateFromClosedPolyline(profile);
                if (cap == null)
                {
                    return mesh;
                }
                // Normal sampled near the profile center; a cap facing along direction is flipped
                // so it faces away from the extrusion, and its translated copy is flipped to face
                // the other way.
                Vector3d normal = cap.NormalAt(cap.ClosestMeshPoint(profile.CenterPoint(), 0.0));
                if (direction * normal > 0.0)
                {
                    cap.Flip(true, true, true);
                }
                // With unlimited coplanar tolerance the cap faces are grouped into planar ngons.
                cap.Ngons.AddPlanarNgons(double.MaxValue);
                Mesh oppositeCap = cap.DuplicateMesh();
                oppositeCap.Flip(true, true, true);
                oppositeCap.Translate(direction);
                mesh.Append(cap);
                mesh.Append(oppositeCap);
            }
            return mesh;
        }
        public static Mesh Pipe(Polyline path, double size)
        {
            return Sweep(path, TalvaRel.brileLor.Poly.CreateCircle(size));
        }
        public static List<Mesh> Pipe(List<Polyline> paths, double size)
        {
            // One circle profile is built once and shared by every path.
            Polyline profile = TalvaRel.brileLor.Poly.CreateCircle(size);
            List<Mesh> meshes = new List<Mesh>();
            foreach (Polyline path in paths)
            {
                meshes.Add(Sweep(path, profile));
            }
            return meshes;
        }
        /// <summary>
        /// Each profile must have 12 points: the face templates and the per-section offset of 12
        /// are fixed to that count.
        /// </summary>
        public static Mesh Sweep(Polyline path, Polyline profile)
        {
            List<Point3d> vertices = new List<Point3d>();
            // A degree-3 curve is interpolated through the path points and point i is framed at
            // parameter i; for a two-point path the second parameter is moved to the domain end.
            NurbsCurve curve = Curve.CreateInterpolatedCurve(path.ToArray(), 3).ToNurbsCurve();
            List<double> parameters = new List<double>();
            for (int i = 0; i < path.Count; i++)
            {
                parameters.Add(i);
            }
            if (path.Count == 2)
            {
                parameters[1] = curve.Domain[1];
            }
            // One frame per parameter; the profile is mapped from world XY onto each frame, adding
            // 12 vertices per section.
            Plane[] frames = curve.GetPerpendicularFrames(parameters);
            foreach (Plane frame in frames)
            {
                Polyline section = new Polyline(profile);
                section.Transform(Transform.PlaneToPlane(Plane.WorldXY, frame));
                vertices.AddRange(section.ToArray());
            }
            List<int[]> faceTemplates = new List<int[]>
            {
                new int[]{ 11, 0, 12, 23 }
            };
            for (int i = 0; i < 11; i++)
            {
                faceTemplates.Add(new int[] { i, i + 1, i + 13, i + 12 });
            }
            Mesh mesh = new Mesh();
            mesh.Vertices.AddVertices(vertices);
            for (int i = 0; i < frames.Length - 1; i++)
            {
                // Section i starts at vertex 12i, so for i=1 the template {0,1,13,12} becomes
                // {12,13,25,24}.
                int offset = i * 12;
                foreach (int[] template in faceTemplates)
                {
                    mesh.Faces.AddFace(template[0] + offset, template[1] + offset, template[2] + offset, template[3] + offset);
                }
            }
            if (path.IsClosed)
            {
                // For a closed path the first section's vertices are moved onto the last section's
                // positions so the seam meets.
                int offset = mesh.Vertices.Count - 12;
                for (int i = 0; i < 12; i++)
                {
                    mesh.Vertices[i] = mesh.Vertices[i + offset];
                }
            }
            mesh.RebuildNormals();
            return mesh;
        }
    }
}
