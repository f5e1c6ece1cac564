/*
 * Moves the vertices of several meshes, or of several polylines when no mesh arrives, as one
 * shared point set. All vertices are gathered into one flat list, with each owner's vertex count
 * recorded. The list goes through VertexAlignment.Combine and then Distribute with a merge
 * distance, and is written back owner by owner using those counts. A merge distance of zero is
 * replaced by a smallest-vertex-distance helper's result. Meshes take priority: if any mesh
 * arrives, the polyline input is ignored and only the Meshes and Points outputs are set. Otherwise
 * only Polylines and Points are set.
 */
using RenreTor.Midi;
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Collections.Generic;

namespace RenreTor
{
    public class AlignMeshVertices : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex { get => 0; }



        /// <summary>
        /// Initializes a new instance of the AlignMeshVertices class.
        /// </summary>
        public AlignMeshVertices()
          : base("AlignMeshVertices", "AlignMeshVertices", "AlignMeshVertices", RenreTorInfo.Category, RenreTorInfo.CategoryMesh)
        {
        }

        /// <summary>
        /// When the component is placed on a canvas, loads the update service and shows a
        /// blank-level notice if UpdateSettings.newVersion is set.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            RenreTor.UpdateNotice.LoadUpdateSerivce();
            if (UpdateSettings.newVersion)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, RenreTorLangauge.ThereIsAnUpdate());

        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Meshes", "Meshes", RenreTorLangauge.MeshInput(), GH_ParamAccess.list);
            // Both geometry inputs are optional so either can drive the component alone. Whether
            // the mesh list is empty decides which branch SolveInstance takes.
            pManager[0].Optional = true;
            pManager.AddCurveParameter("Polylines", "Polylines", RenreTorLangauge.PolylineInput(), GH_ParamAccess.list);
            pManager[1].Optional = true;
            // The default of 0 asks SolveInstance to compute the distance from the geometry
            // itself.
            pManager.AddNumberParameter("Merge Distance", "Merge Distance", "Merge Distance", GH_ParamAccess.item, 0.0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Meshes", "Meshes", RenreTorLangauge.MeshInput(), GH_ParamAccess.list);
            pManager.AddCurveParameter("Polylines", "Polylines", RenreTorLangauge.PolylineInput(), GH_ParamAccess.list);
            pManager.AddPointParameter("Points", "Points", "Points", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Reset on every solve and overwritten below with the distance used. It stays as this
            // text when both geometry inputs are empty.
            Message = RenreTorLangauge.Message();

            double d = 0;

            var meshList = new List<Mesh>();
            DA.GetDataList(0, meshList);
            if (meshList.Count > 0)
            {
                DA.GetData(2, ref d);

                // Only exactly zero triggers the automatic distance; any other value, negative
                // included, is used as given.
                if (d == 0)
                {
                    d = RenreTor.MeshVertexTools.GetSmallestVertexDistance(meshList);
                    Message = String.Format(RenreTorLangauge.SolveMeshVerticesAutoRadiusMessage(), d);
                }
                else
                {
                    Message = String.Format(RenreTorLangauge.SolveMeshVerticesManualRadiusMessage(), d);
                }

                var meshLengths = new List<int>();
                var points = new List<Point3d>();

                // Counts are recorded per mesh so the flat list can be split back later. Meshes
                // with 4 and 6 vertices occupy points[0..3] and points[4..9].
                for (int i = 0; i < meshList.Count; i++)
                {
                    // Identical vertices are merged before the count is taken, so the recorded
                    // count matches the vertex list that the write-back loop indexes.
                    meshList[i].Vertices.CombineIdentical(true, true);
                    meshLengths.Add(meshList[i].Vertices.Count);


                    points.AddRange(meshList[i].Vertices.ToPoint3dArray());
                }

                // Both calls work on the combined list, so vertices of different meshes are
                // adjusted against each other. The write-back below reads points by the recorded
                // counts, so the list must keep its length and order through these calls.
                RenreTor.VertexAlignment.Combine(ref points, d);
                RenreTor.VertexAlignment.Distribute(ref points, d);

                var setCount = 0;
                var nextSet = 0;
                var currentmeshcount = 0;

                // setCount is the slice start, nextSet its end and count the vertex index inside
                // the current mesh. With counts 4 and 6, the first pass writes points 0–3 to
                // vertices 0–3 of mesh 0, and the second writes points 4–9 to vertices 0–5 of mesh
                // 1.
                foreach (var meshLength in meshLengths)
                {
                    nextSet = setCount + meshLength;
                    var count = 0;
                    for (int i = setCount; i < nextSet; i++)
                    {
                        meshList[currentmeshcount].Vertices.SetVertex(count, points[i]);
                        count++;
                    }
                    setCount = nextSet;
                    currentmeshcount++;
                }

                for (int i = 0; i < meshList.Count; i++)
                {
                    // A second merge joins vertices that the alignment moved onto the same
                    // position. Normals are rebuilt because vertex positions changed.
                    meshList[i].Vertices.CombineIdentical(true, true);
                    meshList[i].RebuildNormals();
                }

                DA.SetDataList(0, meshList);
                // Points is the adjusted flat list of all meshes together, not split per mesh.
                DA.SetDataList(2, points);
            }
            else
            {
                DA.GetData(2, ref d);

                // The result is used as a list of polylines taken from input 1.
                var innerCurves = TalvaRel.brasaRo.Cast.CastDataAccessToPolylineList(DA, 1);

                if (innerCurves.Count < 1)
                {
                    // With no curves either, nothing is output.
                    return;
                }

                if (d == 0)
                {
                    d = RenreTor.AlignCurveVertices.GetSmallestVertexDistance(innerCurves);
                    Message = String.Format(RenreTorLangauge.SolveCurvesAutoCurveMessage(), d);
                }
                else
                {
                    Message = String.Format(RenreTorLangauge.SolveCurvesManualCurveMessage(), d);
                }
                var curveLengths = new List<int>();
                var points = new List<Point3d>();

                for (int i = 0; i < innerCurves.Count; i++)
                {
                    curveLengths.Add(innerCurves[i].Count);
                    // Flattened the same way as the mesh branch, one recorded count per polyline.
                    points.AddRange(innerCurves[i]);
                }

                RenreTor.VertexAlignment.Combine(ref points, d);
                RenreTor.VertexAlignment.Distribute(ref points, d);

                var setCount = 0;
                var nextSet = 0;
                var currentCurveCount = 0;

                foreach (var curvelength in curveLengths)
                {
                    nextSet = setCount + curvelength;
                    var count = 0;
                    for (int i = setCount; i < nextSet; i++)
                    {
                        // Same slice-by-slice write-back as for meshes, assigning straight into
                        // each polyline's vertex list.
                        innerCurves[currentCurveCount][count] = points[i];
                        count++;
                    }
                    setCount = nextSet;
                    currentCurveCount++;
                }

                foreach (var curve in innerCurves)
                {
                    // The tolerance is 1 × 10^-3 = 0.001; segments shorter than that are
                    // collapsed. The Points output still holds the positions from before this
                    // step, so it can list more points than the curves keep.
                    curve.CollapseShortSegments(1 * Math.Pow(10, -3));
                }

                DA.SetDataList(1, innerCurves);
                DA.SetDataList(2, points);
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.AlignMesh;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(RenreTorInfo.AlignMeshGuid); }
        }
    }
}
