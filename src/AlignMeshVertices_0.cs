/*
 * Snaps nearby vertices across several meshes, or points across several curves, by pooling them
 * into one flat point list. That list is passed by reference through DoOrder.OrderVertices and
 * then DoOrder.OrderVerticesCount with a tolerance, then written back to each object using its
 * recorded point count. Meshes take precedence: when any mesh arrives, the curve input is never
 * read and the curve output stays empty. In either branch, the processed pooled list goes to the
 * third output, and a zero tolerance is replaced by an average edge length of the input geometry.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreTor.Meshes
{
    /// <summary>
    /// Align Mesh Vertices
    /// </summary>
    public class AlignMeshVertices_0 : GH_Component, ID.ICategoryIndex
    {
        public ushort CategoryIndex => 0;

        /// <summary>
        /// Initializes a new instance of the AlignMeshVertices class.
        /// </summary>
        public AlignMeshVertices_0()
          : base(T.ComponentName(), T.ComponentName(), T.ComponentName(), ID.SubCategory00(), ID.Verb00())
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            // Runs each time the component is placed on a canvas. An invalid licence only adds a
            // Blank-level message, and SolveInstance still runs.
            LicenseCheck.LicenceCheck.Notify();
            if (LicenseCheck.License.invalid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, LicenseCheck.License.WM);
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(T.TargetInput(), T.TargetInput(), T.Description_shared(), GH_ParamAccess.list);
            // Both geometry inputs are optional so either one alone can drive the component. With
            // neither, SolveInstance returns without setting any output.
            pManager[0].Optional = true;
            pManager.AddCurveParameter(T.CurveInput(), T.CurveInput(), T.Description_shared(), GH_ParamAccess.list);
            pManager[1].Optional = true;
            // The default of 0 means no tolerance was given, and SolveInstance replaces it with an
            // average edge length.
            pManager.AddNumberParameter(T.Tolerance(), T.Tolerance(), T.Tolerance_Desc(), GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(T.TargetInput(), T.TargetInput(), T.Description_shared(), GH_ParamAccess.list);
            pManager.AddCurveParameter(T.CurveInput(), T.CurveInput(), T.CurveInput_Desc(), GH_ParamAccess.list);
            pManager.AddPointParameter(T.AlignLocations(), T.AlignLocations(), T.AlignLocations(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Message = T.NoMessage();
            var tolerance = 0.0;

            var meshes = new List<Mesh>();
            DA.GetDataList(0, meshes);
            if (meshes.Count > 0)
            {
                DA.GetData(2, ref tolerance);
                if (tolerance == 0)
                {
                    tolerance = MeshEdgeLength.GetAverageEdgeLength(meshes);
                    Message = string.Format(T.NoToleranceSet_2(), tolerance);
                }
                else
                    Message = string.Format(T.ToleranceFormat_1(),tolerance);

                var numberOfChildren = new List<int>();
                var pointSet = new List<Point3d>();
                foreach (var mesh in meshes)
                {
                    // Identical vertices are welded first so that the recorded count and the
                    // exported points describe the welded mesh. This keeps the write-back below on
                    // valid vertex indices.
                    mesh.Vertices.CombineIdentical(true, true);
                    numberOfChildren.Add(mesh.Vertices.Count);
                    pointSet.AddRange(mesh.Vertices.ToPoint3dArray());
                }
                // Both calls take the pooled list by reference. The write-back below reads entries
                // from 0 up to the summed vertex count, so the list must still hold at least that
                // many points, grouped per mesh in input order.
                DoOrder.OrderVertices(ref pointSet, tolerance);
                DoOrder.OrderVerticesCount(ref pointSet, tolerance);

                var iteratorStart = 0;
                var iteratorEnd = 0;
                var asCloudPos = 0;
                foreach (var nc in numberOfChildren)
                {
                    // Each mesh owns a consecutive slice of the pooled list. With counts 4 and 6,
                    // mesh 0 receives entries 0 to 3 and mesh 1 receives entries 4 to 9, each
                    // written from vertex 0 upward.
                    iteratorEnd = iteratorStart + nc;
                    var iteratorChildren = 0;
                    for (var i = iteratorStart; i < iteratorEnd; i++)
                    {
                        meshes[asCloudPos].Vertices.SetVertex(iteratorChildren, pointSet[i]);
                        iteratorChildren++;
                    }
                    iteratorStart = iteratorEnd;
                    asCloudPos++;
                }

                for (var i = 0; i < meshes.Count; i++)
                {
                    // Welding again merges vertices that now share a location. Normals are rebuilt
                    // because vertex positions have changed.
                    meshes[i].Vertices.CombineIdentical(true, true);
                    meshes[i].RebuildNormals();
                }

                DA.SetDataList(0, meshes);
                // In the mesh branch the curve output at index 1 is never set.
                DA.SetDataList(2, pointSet);
                return;
            }

            // Curves
            DA.GetData(2, ref tolerance);
            var curves = DA.ToCurveSet(1);
            // Without meshes or curves the solve ends with nothing output, and Message keeps the
            // value set at the start.
            if (curves.Count < 1)
                return;
            if (tolerance == 0)
            {
                tolerance = CurveEdgeLength.GetAverageEdgeLength(curves);
                Message = string.Format(T.NoToleranceSet_3(), tolerance);
            }
            else
                Message = string.Format(T.ToleranceFormat_2(), tolerance);


            var numberOfChildrenA = new List<int>();
            var pointSetA = new List<Point3d>();
            foreach (var crv in curves)
            {
                numberOfChildrenA.Add(crv.Count);
                // Counts and points are recorded curve by curve, mirroring the mesh branch so that
                // the same slicing rule applies below.
                pointSetA.AddRange(crv.ToList());
            }
            DoOrder.OrderVertices(ref pointSetA, tolerance);
            DoOrder.OrderVerticesCount(ref pointSetA, tolerance);

            var iteratorStartA = 0;
            var iteratorEndA = 0;
            var asCloudPosA = 0;
            foreach (var nc in numberOfChildrenA)
            {
                iteratorEndA = iteratorStartA + nc;
                var iteratorChildren = 0;
                for (var i = iteratorStartA; i < iteratorEndA; i++)
                {
                    // Points are written back through the polyline indexer, which replaces curve
                    // positions in place.
                    curves[asCloudPosA][iteratorChildren] = pointSetA[i];
                    iteratorChildren++;
                }
                iteratorStartA = iteratorEndA;
                asCloudPosA++;
            }

            // Collapse
            foreach (var polyline in curves)
            {
                // The collapse length is a fixed 0.001 in model units, independent of the
                // tolerance, and is applied after the write-back.
                polyline.CollapseShortSegments(0.001);
            }    

            DA.SetDataList(1, curves);
            DA.SetDataList(2, pointSetA);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
            => Utilities.AlignMeshVertices_0;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(T.ID_0());
    }
}
