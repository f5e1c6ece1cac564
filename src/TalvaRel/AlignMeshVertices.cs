/*
 * Snaps and merges the vertices of several meshes to a shared tolerance so that vertices close to
 * each other end up at the same position. When no mesh is supplied, it does the same for the
 * corners of several polylines. SolveInstance puts every vertex into one flat list and records how
 * many came from each object. It runs that list through GooP.SnapPoints and then GooP.MergePoints,
 * and uses the recorded counts to write each slice back into the object it came from. A tolerance
 * of zero is replaced by a minimum computed from the input.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
    public class AlignMeshVertices : GH_Component, ICategoryComponent
    {

        public ushort CategoryIndex => 0;

        public AlignMeshVertices()
          : base(ComponentStrings.NAME_ALIGN_VERTS,
                 ComponentStrings.NAME_ALIGN_VERTS,
                 ComponentStrings.NAME_ALIGN_VERTS,
                 ComponentStrings.SUBCATEGORY_GEOMETRY_2,
                 ComponentStrings.SUBCATEGORY_MESH)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            // SetRhinoVersion runs before InterStr.NEWER_RELEASE is read, and the check below
            // depends on that flag; on a match it only adds an error message.
            ComputeInterface.SetRhinoVersion();
            if (InterStr.NEWER_RELEASE)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ComponentStrings.MSG_OLD_VERSION);
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(ComponentStrings.NICK_MESH, ComponentStrings.NAME_MESH,
                ComponentStrings.INFO_MESH, GH_ParamAccess.list);
            // Both geometry inputs are optional so that either meshes or polylines can be wired;
            // SolveInstance uses the meshes whenever at least one arrives.
            pManager[0].Optional = true;
            pManager.AddCurveParameter(ComponentStrings.NICK_POLYLINE, ComponentStrings.NAME_POLYLINE,
                ComponentStrings.INFO_POLYLINE, GH_ParamAccess.list);
            pManager[1].Optional = true;
            // The default of 0.0 is a signal to SolveInstance to derive the tolerance from the
            // input rather than a real tolerance of zero.
            pManager.AddNumberParameter(ComponentStrings.NICK_DEC_POINT, ComponentStrings.NAME_DEC_POINT,
                ComponentStrings.INFO_MDEC, GH_ParamAccess.item, 0.0);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(ComponentStrings.NAME_MESH, ComponentStrings.NAME_MESH,
                ComponentStrings.INFO_MESH, GH_ParamAccess.list);
            pManager.AddCurveParameter(ComponentStrings.NAME_POLYLINE, ComponentStrings.NAME_POLYLINE,
                ComponentStrings.INFO_POLYLINE, GH_ParamAccess.list);
            // Output 0 is only filled in the mesh branch and output 1 only in the polyline branch,
            // while output 2 is filled in both.
            pManager.AddPointParameter(ComponentStrings.NAME_POINTS, ComponentStrings.NAME_POINTS,
                ComponentStrings.NAME_POINTS, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Message = ComponentStrings.MSG_RECONSTRUCTING_DATA;
            double decPointValue = 0;
            List<Mesh> meshes = new List<Mesh>();
            DA.GetDataList(0, meshes);

            // A non-empty mesh list selects the mesh branch, and any polylines on input 1 are then
            // ignored.
            if (meshes.Count > 0)
            {
                DA.GetData(2, ref decPointValue);
                // Only an exact zero triggers the derived minimum; any other value, including a
                // negative one, is used as given.
                if (decPointValue == 0)
                {
                    decPointValue = MeshMth.Min(meshes);
                    Message = string.Format(ComponentStrings.MSG_MIN_DEC_POINT, decPointValue);
                }
                else
                {
                    Message = string.Format(ComponentStrings.MSG_SET_DEC_POINT, decPointValue);
                }

                List<int> vertCount = new List<int>();
                List<Point3d> points = new List<Point3d>();
                for (int m = 0; m < meshes.Count; m++)
                {
                    // Identical vertices are combined before counting, so each recorded count
                    // matches the length of the array copied on the next line.
                    meshes[m].Vertices.CombineIdentical(true, true);
                    vertCount.Add(meshes[m].Vertices.Count);
                    points.AddRange(meshes[m].Vertices.ToPoint3dArray());
                }
                // Both calls work on the list in place through ref, and the write-back below reads
                // points by their original positions, so it relies on the length and order staying
                // as they were.
                GooP.SnapPoints(ref points, decPointValue);
                GooP.MergePoints(ref points, decPointValue);

                int sum = 0;
                int i = 0;
                int ind = 0;
                // With counts [4, 6], the first mesh takes points[0..3] into vertices 0..3 and the
                // second takes points[4..9] into vertices 0..5; sum is the running offset, c the
                // local vertex index and ind the mesh index.
                foreach (int count in vertCount)
                {
                    i = sum + count;
                    int c = 0;
                    for (int n = sum; n < i; n++)
                    {
                        meshes[ind].Vertices.SetVertex(c, points[n]);
                        c++;
                    }
                    sum = i;
                    ind++;
                }

                for (int x = 0; x < meshes.Count; x++)
                {
                    // After snapping, vertices that now share a position are welded, and normals
                    // are rebuilt because the vertices have moved.
                    meshes[x].Vertices.CombineIdentical(true, true);
                    meshes[x].RebuildNormals();
                }

                DA.SetDataList(0, meshes);
                // The point output is the whole snapped list for all meshes together, not grouped
                // by mesh.
                DA.SetDataList(2, points);

            }
            else
            {
                DA.GetData(2, ref decPointValue);
                // Geo.PolyFromCrv reads input 1 itself; if no polylines result, the method returns
                // with no outputs set.
                List<Polyline> polys = Geo.PolyFromCrv(DA, 1);

                if (polys.Count < 1) { return; }

                if (decPointValue == 0)
                {
                    decPointValue = Mth.Min(polys);
                    Message = string.Format(ComponentStrings.MSG_MIN_DEC_POINT_POLY, decPointValue);
                }
                else
                {
                    Message = string.Format(ComponentStrings.MSG_SET_DEC_POINT_POLY, decPointValue);
                }
                List<int> vertCount = new List<int>();
                List<Point3d> points = new List<Point3d>();
                for (int m = 0; m < polys.Count; m++)
                {
                    vertCount.Add(polys[m].Count);
                    points.AddRange(polys[m]);
                }
                GooP.SnapPoints(ref points, decPointValue);
                GooP.MergePoints(ref points, decPointValue);

                int sum = 0;
                int i = 0;
                int ind = 0;
                foreach (int count in vertCount)
                {
                    i = sum + count;
                    int c = 0;
                    for (int n = sum; n < i; n++)
                    {
                        // Writing through the indexer changes the polyline held in polys, so the
                        // list set on output 1 carries the snapped corners.
                        polys[ind][c] = points[n];
                        c++;
                    }
                    sum = i;
                    ind++;
                }

                DA.SetDataList(1, polys);
                DA.SetDataList(2, points);
            }

        }


        protected override System.Drawing.Bitmap Icon => Icons.icon_UnifyPoints;

        public override Guid ComponentGuid => new Guid(ComponentStrings.GUID_ALIGN_VERTS);
    }
}
