/*
 * Builds NURBS surfaces and breps from polylines, parameter grids and meshes. FromRec turns the
 * first four points of a polyline into a corner surface, and PolylineRecToSrf applies it to a
 * list. The two Subdivide overloads set the surface domain to 0–1 and trim the surface into a grid
 * of patches. The count-based overload derives its parameters and passes them to the list-based
 * one. BrepFromNgonsMesh groups mesh faces into ngons, builds one brep per ngon according to its
 * boundary size, and joins the pieces.
 */
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using TalvaRel.brasaRo;

namespace TalvaRel.torbeRa
{
    public static class Create
    {
        /// <summary>
        /// Tolerance shared by ngon grouping, corner-point breps, planar breps and the final join
        /// in BrepFromNgonsMesh.
        /// </summary>
        const double mesh_error_tolerance = 0.0001;

        /// <summary>
        /// Polyline から 矩形Surface に変換
        /// </summary>
        public static List<NurbsSurface> PolylineRecToSrf(List<Polyline> recs)
        {
            // Each entry goes through FromRec, so the result has the same count and order as the
            // input and holds null for any polyline with fewer than four points.
            return (recs.Select(c => FromRec(c))).ToList();
        }

        /// <summary>
        /// Polyline から 矩形Surface に変換
        /// </summary>
        public static NurbsSurface FromRec(Polyline rec)
        {

            // At least four points are needed. Points after the fourth, including a closing copy
            // of the first point, are ignored.
            if (rec != null && rec.Count > 3)
            {
                return NurbsSurface.CreateFromCorners(
                    rec[0],
                    rec[1],
                    rec[2],
                    rec[3]);
            }
            else return null;
        }

        public static List<Surface> Subdivide(Surface srf, int uCount, int vCount)
        {
            // SetDomain changes the caller's surface. The 0–1 domain lets the parameters from
            // ByCount be read as fractions of the surface.
            srf.SetDomain(0, new Interval(0, 1));
            srf.SetDomain(1, new Interval(0, 1));

            var uParams = RenreTor.Shared.Division.ByCount(uCount);
            var vParams = RenreTor.Shared.Division.ByCount(vCount);

            // The overload sets the domain to 0–1 again, which has no further effect here.
            return Subdivide(srf, uParams, vParams);
        }


        /// <summary>
        /// Surfaceをパラメーターで分割します
        /// </summary>
        public static List<Surface> Subdivide(Surface srf, List<double> uParams, List<double> vParams)
        {
            srf.SetDomain(0, new Interval(0, 1));
            srf.SetDomain(1, new Interval(0, 1));

            var uIntervals = RenreTor.Shared.Division.ToIntervals(uParams);
            var vIntervals = RenreTor.Shared.Division.ToIntervals(vParams);

            var srfs = new List<Surface>();
            // Patches are added with u in the outer loop and v in the inner loop, so the patch for
            // intervals u and v sits at index u * vIntervals.Count + v.
            for (int u = 0; u < uIntervals.Count; u++)
            {
                var intervalU = uIntervals[u];
                for (int v = 0; v < vIntervals.Count; v++)
                {
                    srfs.Add(srf.Trim(intervalU, vIntervals[v]));
                }
            }

            return srfs;
        }

        public static Brep BrepFromMesh(Mesh mesh)
        {
            return Brep.CreateFromMesh(mesh, false);
        }

        public static Brep[] BrepFromNgonsMesh(Mesh mesh)
        {
            const double tolerance = mesh_error_tolerance;

            Mesh ngonsMesh;

            ngonsMesh = mesh;

            // The mesh is passed by ref, so ngonsMesh may refer to a different mesh after the
            // call. Vertices and ngons are read from ngonsMesh afterward.
            TalvaRel.calreRa.Modify.AddNgons(ref ngonsMesh, 0.0, mesh_error_tolerance);

            var breps = new List<Brep>();

            var pts = ngonsMesh.Vertices.ToPoint3dArray();
            foreach (MeshNgon meshNgon in ngonsMesh.Ngons)
            {
                uint[] boundIndex;
                switch (meshNgon.BoundaryVertexCount)
                {
                    // A boundary with two points encloses no area and produces no brep.
                    case 2:
                        {
                            break;
                        }
                    case 3:
                        boundIndex = meshNgon.BoundaryVertexIndexList();

                        breps.Add(Brep.CreateFromCornerPoints(pts[boundIndex[0]], pts[boundIndex[1]], pts[boundIndex[2]], tolerance));
                        break;
                    case 4:

                        boundIndex = meshNgon.BoundaryVertexIndexList();

                        breps.Add(Brep.CreateFromCornerPoints(pts[boundIndex[0]], pts[boundIndex[1]], pts[boundIndex[2]], pts[boundIndex[3]], tolerance));

                        break;
                    default:

                        boundIndex = meshNgon.BoundaryVertexIndexList();

                        // Boundary indices point into the vertex array that was read before the
                        // loop.
                        Polyline poly = new Polyline(meshNgon.BoundaryVertexIndexList().Select(c => pts[c]));
                        // CreatePlanarBreps needs a closed curve, so the first point is appended
                        // when the boundary is open.
                        if (!poly.IsClosed) poly.Add(poly[0]);
                        Brep[] planars = Brep.CreatePlanarBreps(poly.ToNurbsCurve(), tolerance);
                        // When no planar brep is produced, the boundary is meshed and passed back
                        // through this method. The resulting triangles and quads then go through
                        // the corner-point cases.
                        if (planars == null)
                        {
                            //　NOTE トライアングルメッシュで最後の一個が持つ最も長い1エッジが切り取り線になる バグの例外ケース

                            Mesh box = Mesh.CreateFromClosedPolyline(poly);
                            planars = BrepFromNgonsMesh(box);

                        }
                        breps.AddRange(planars);
                        break;

                }
            }

            // Joining merges touching pieces within the tolerance, so the result can hold fewer
            // breps than there were ngons.
            return Brep.JoinBreps(breps, tolerance);
        }
    }
}
