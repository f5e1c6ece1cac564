/*
 * Samples a surface or a rectangle curve on a (u+1) by (v+1) grid and joins the grid points into a
 * mesh of diamond-shaped quads. The first loop fills the grid row by row, so grid point (i, j) has
 * index i + j*(u+1). The second loop walks the same indices to build faces, adding triangles where
 * the border cuts a diamond, and a final block closes the corners. Outputs are the mesh, closed
 * outlines of whole diamonds only, and the points whose i + j is odd.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenreTor.Midi;


namespace RenreTor.Recs
{
    public class RecDiamondSubdivide_6 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 6;

        public RecDiamondSubdivide_6()
          : base(ComponentLang._0X3F8E, ComponentLang._0X3F97, ComponentLang._0X3F94, CCategory._0XD83E, CCategory._0X339C)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            CHelper.Check();
            if (CData.nv)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ComponentLang._0X3FA6);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ComponentLang._0X3F90, ComponentLang._0X3F90, ComponentLang._0X33CF, GH_ParamAccess.item);
            pManager.AddIntegerParameter(ComponentLang._0X3FA5, ComponentLang._0X3FA4, ComponentLang._0X3F96, GH_ParamAccess.item, 2);
            pManager.AddIntegerParameter(ComponentLang._0X3FA5, ComponentLang._0X3FA2, ComponentLang._0X3F94, GH_ParamAccess.item, 2);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(ComponentLang._0X3FA3, ComponentLang._0X3FA3, ComponentLang._0X3F9B, GH_ParamAccess.item);
            pManager.AddCurveParameter(ComponentLang._0X3F93, ComponentLang._0X3FA9, ComponentLang._0X3F99, GH_ParamAccess.list);
            pManager.AddPointParameter(ComponentLang._0X0BAC, ComponentLang._0X0BAC, ComponentLang._0X33D0, GH_ParamAccess.list);
            pManager[2].Locked = true;
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo ogo = null;
            DA.GetData(0, ref ogo);
            if (ogo == null) return;
            int u = 0, v = 0;
            DA.GetData(1, ref u);
            DA.GetData(2, ref v);
            // A zero count in either direction ends the solve with nothing set. The curve branch
            // further requires both counts to be at least 2.
            if (u * v == 0) return;
            Curve crv = null;
            Surface srf = null;
            List<Point3d> point2D = new List<Point3d>();
            Mesh mesh = new Mesh();
            List<Point3d> point3D = new List<Point3d>();
            // The surface conversion is tried first, so a curve is used only when the input does
            // not convert to a surface.
            if (GH_Convert.ToSurface_Primary(ogo, ref srf))
            {
                // Resetting both domains to 0..1 lets i/u and j/v serve directly as parameters.
                // For example, with u = 4, i/u steps through 0, 0.25, 0.5, 0.75 and 1.
                srf.SetDomain(0, new Interval(0.0, 1.0));
                srf.SetDomain(1, new Interval(0.0, 1.0));
                for (int j = 0; j <= v; ++j)
                {
                    for (int i = 0; i <= u; ++i)
                    {
                        Point3d pt = srf.PointAt((double)i / (double)u, (double)j / (double)v);
                        mesh.Vertices.Add(pt);
                        point3D.Add(pt);
                        // This test is true exactly when i + j is odd. Those points are the ones
                        // reported on output 2.
                        if ((i % 2 == 0 && j % 2 == 1) || (i % 2 == 1 && j % 2 == 0))
                        {
                            point2D.Add(pt);
                        }
                    }
                }
            }
            else if (GH_Convert.ToCurve_Secondary(ogo, ref crv))
            {
                // Points come from the quadrilateral's normalized parameters in the same order as
                // the surface branch, so the face code below serves both branches.
                Polyline poly = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(crv);
                if (poly == null || u < 2 || v < 2)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ComponentLang._0X3F8F);
                    return;
                }
                for (int j = 0; j <= v; ++j)
                {
                    for (int i = 0; i <= u; ++i)
                    {
                        Point3d pt = TalvaRel.brileLor.Rec.PointAtQuadrilateral(poly, (double)i / (double)u, (double)j / (double)v);
                        mesh.Vertices.Add(pt);
                        point3D.Add(pt);
                        if ((i % 2 == 0 && j % 2 == 1) || (i % 2 == 1 && j % 2 == 0))
                        {
                            point2D.Add(pt);
                        }
                    }
                }
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ComponentLang._0X33D2);
                return;
            }
            List<Polyline> rectbases = new List<Polyline>();
            // width is the row length in the vertex list, so grid point (i, j) sits at index i +
            // j*width.
            int width = u + 1;
            for (int j = 0; j <= v; ++j)
            {
                for (int i = 0; i < u; ++i)
                {
                    // A point with odd i + j is the left tip of a diamond whose other corners are
                    // (i+1, j-1) below, (i+2, j) to the right and (i+1, j+1) above. Any corner
                    // outside the grid is marked -1 and lowers fCounter by one.
                    if ((i % 2 == 0 && j % 2 == 1) || (i % 2 == 1 && j % 2 == 0))
                    {
                        int idx0 = i + j * width, idx1, idx2, idx3;
                        int fCounter = 4;
                        if (j + 1 > v)
                        {
                            idx1 = -1;
                            --fCounter;
                        }
                        else
                            idx1 = (i + 1) + (j + 1) * width;
                        if (j - 1 < 0)
                        {
                            idx2 = -1;
                            --fCounter;
                        }
                        else
                            idx2 = (i + 1) + (j - 1) * width;
                        if (i + 2 > u)
                        {
                            idx3 = -1;
                            --fCounter;
                        }
                        else
                            idx3 = (i + 2) + j * width;
                        // When all four corners exist, the code adds a quad ordered left, bottom,
                        // right, top, plus a closed five-point outline. For u = 4 and v = 2 (width
                        // 5), point (0, 1) has index 5 and yields face (5, 1, 7, 11).
                        if (fCounter == 4)
                        {
                            mesh.Faces.AddFace(idx0, idx2, idx3, idx1);
                            rectbases.Add(new Polyline()
                            {
                                point3D[idx0],
                                point3D[idx2],
                                point3D[idx3],
                                point3D[idx1],
                                point3D[idx0],
                            });
                        }
                        else if (fCounter == 3)
                        {
                            // With one corner cut off, only a triangle is added and no outline is
                            // recorded. On the same grid, point (1, 0) lacks its bottom corner and
                            // gives triangle (1, 3, 7). Two or more missing corners add nothing.
                            if (idx2 < 0)
                                mesh.Faces.AddFace(idx0, idx3, idx1);
                            else if (idx3 < 0)
                                mesh.Faces.AddFace(idx0, idx2, idx1);
                            else
                                mesh.Faces.AddFace(idx0, idx2, idx3);
                        }
                    }
                    else
                    {
                        // In the left column, where this branch means j is even, a triangle joins
                        // (0, j-1), (1, j) and (0, j+1). It is added only when both vertical
                        // neighbours exist.
                        if (i == 0 && j % 2 == 0)
                        {
                            int fCounter = 3;
                            int idx0, idx1, idx2;
                            if (j + 1 > v)
                            {
                                idx0 = -1;
                                --fCounter;
                            }
                            else
                                idx0 = i + (j + 1) * width;
                            if (j - 1 < 0)
                            {
                                idx1 = -1;
                                --fCounter;
                            }
                            else
                                idx1 = i + (j - 1) * width;
                            idx2 = (i + 1) + j * width;
                            if (fCounter == 3)
                                mesh.Faces.AddFace(idx1, idx2, idx0);
                        }
                    }
                }
            }
            // Corner triangles: (0,0), (1,0), (0,1) at the bottom left. At the bottom right,
            // (u-1,0), (u,0), (u,1) are added when u is even. Otherwise, when v is odd, (u-1,v),
            // (u,v-1), (u,v) are added at the top right.
            mesh.Faces.AddFace(0, 1, width);
            if (u % 2 == 0)
                mesh.Faces.AddFace(u - 1, u, width * 2 - 1);
            else if (v % 2 == 1)
                mesh.Faces.AddFace((v + 1) * width - 2, v * width - 1, (v + 1) * width - 1);
            // For even v, the top-left triangle (0,v), (0,v-1), (1,v) is added, plus the top-right
            // one (u-1,v), (u,v-1), (u,v) when u is also even.
            if (v % 2 == 0)
            {
                mesh.Faces.AddFace(v * width, (v - 1) * width, 1 + v * width);
                if (u % 2 == 0)
                    mesh.Faces.AddFace(u - 1 + v * width, u + (v - 1) * width, u + v * width);
            }
            // Removing vertices that no face uses renumbers the mesh vertices. The outlines and
            // output points come from point3D and point2D, so they are not affected.
            mesh.Vertices.CullUnused();
            mesh.Normals.ComputeNormals();
            DA.SetData(0, mesh);
            DA.SetDataList(1, rectbases);
            DA.SetDataList(2, point2D);
            point3D.Clear();
        }

        protected override Bitmap Icon => CBitmap._0X1200;

        public override Guid ComponentGuid => new Guid(ComponentLang._0X5748);
    }
}
