/*
 * Builds and splits surfaces and breps. It makes corner surfaces from polylines, cuts a surface
 * into a grid of pieces over its normalized domain, and turns meshes into breps, either whole or
 * face by face from ngon boundaries that are then joined. A fixed tolerance is used rather than
 * the document's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace RenreTor.Shared
{
    static class BrepOperations
    {
        const double Tolerance = 0.0001;

        /// <summary>
        /// A polyline that is null or too short gives a null entry, so the result keeps the same
        /// count and order as the input.
        /// </summary>
        public static List<NurbsSurface> SurfacesFromPolylines(List<Polyline> polylines)
        {
            return polylines.Select(SurfaceFromPolyline).ToList();
        }

        public static NurbsSurface SurfaceFromPolyline
            (Polyline polyline)
        {
            // Uses only the first four points. A closed quad polyline has five points, the last
            // repeating the first.
            if (polyline != null && polyline.Count > 3)
                return NurbsSurface.CreateFromCorners(polyline[0], polyline[1], polyline[2], polyline[3]);
            else
                return null;
        }

        /// <summary>
        /// Resets the passed surface's domains to 0..1, so the division parameters are positions in
        /// the normalized domain.
        /// </summary>
        public static List<Surface> DivideSurface(Surface surface, int countU, int countV)
        {
            surface.SetDomain(0, new Interval(0, 1));
            surface.SetDomain(1, new Interval(0, 1));
            return DivideSurface(surface, Division.ByCount(countU), Division.ByCount(countV));
        }

        public static List<Surface> DivideSurface(Surface surface, List<double> parametersU, List<double> parametersV)
        {
            surface.SetDomain(0, new Interval(0, 1));
            surface.SetDomain(1, new Interval(0, 1));
            var intervalsU = Division.ToIntervals(parametersU);
            var intervalsV = Division.ToIntervals(parametersV);

            var sfs = new List<Surface>();
            // Pieces are ordered U-major: every V piece of the first U interval comes first, then
            // every V piece of the next.
            for (int i = 0; i < intervalsU.Count; i++)
            {
                var uv = intervalsU[i];
                for (int j = 0; j < intervalsV.Count; j++)
                {
                    var j_sf = surface.Trim(uv, intervalsV[j]);
                    sfs.Add(j_sf);
                }
            }
            return sfs;
        }

        public static Brep BrepFromMesh(Mesh mesh)
        {
            return Brep.CreateFromMesh(mesh, false);
        }

        public static Brep[] BrepsFromMeshFaces(Mesh mesh)
        {
            // The mesh is passed by reference before its Ngons are read, so the ngons enumerated
            // below are those present after this call.
            TalvaRel.calreRa.Modify.AddNgons(ref mesh, 0d, Tolerance);

            var list = new List<Brep>();
            var vertices = mesh.Vertices.ToPoint3dArray();
            foreach (var ngon in mesh.Ngons)
            {
                var boundaryVerts = ngon.BoundaryVertexIndexList();
                // Each ngon is handled by its boundary vertex count. Three or four corners become
                // a corner-point brep, two are skipped, and larger ones go through a planar brep.
                switch (boundaryVerts.Length)
                {
                    case 3:
                        list.Add(Brep.CreateFromCornerPoints
                           (vertices[(int)boundaryVerts[0]],
                           vertices[(int)boundaryVerts[1]],
                           vertices[(int)boundaryVerts[2]], Tolerance));
                        break;

                    case 4:
                        list.Add(Brep.CreateFromCornerPoints
                            (vertices[(int)boundaryVerts[0]],
                            vertices[(int)boundaryVerts[1]],
                            vertices[(int)boundaryVerts[2]],
                            vertices[(int)boundaryVerts[3]], Tolerance));
                        break;

                    case 2:
                        break;

                    default:
                        var boundary = new Polyline(boundaryVerts.Select
                            (i => vertices[(int)i]));
                        // The boundary index list does not repeat its first vertex, so the first
                        // point is appended to close the curve.
                        if (!boundary.IsClosed)
                            boundary.Add(boundary[0]);
                        Brep[] temp = Brep.CreatePlanarBreps(boundary.ToNurbsCurve(), Tolerance);
                        // If no planar brep can be made, the polygon is meshed instead and its
                        // faces are converted by calling this method again.
                        if (temp == null)
                            temp = BrepsFromMeshFaces(Mesh.CreateFromClosedPolyline(boundary));
                        list.AddRange(temp);
                        break;
                }
            }
            // All face breps are joined within Tolerance, so the result may hold one brep or
            // several.
            return Brep.JoinBreps(list, Tolerance);
        }
    }
}
