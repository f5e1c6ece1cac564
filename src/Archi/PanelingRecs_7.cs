/*
 * Splits a four-cornered boundary curve into a grid of quad panels and builds geometry from them.
 * The first four polyline points define a QuadDivider, which is cut one way into strips using the
 * U lists; each strip is then cut the other way with the V lists, giving the panel polylines. Each
 * panel is offset by width and height to get a face. With a non-zero thickness, the panel and face
 * are shifted both ways along the panel's Z direction and lofted into a solid mesh. All faces are
 * also joined into one quad mesh.
 */
using RenreTor.Midi;
using System;
using System.Collections.Generic;
using a;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenreTor.Shared;

namespace RenreTor.Archi
{
    public class PanelingRecs_7 : GH_Component, ICategoryIndexed
    {
        /// <summary>
        /// Initializes a new instance of the PanelingRecs_7 class.
        /// </summary>
        public PanelingRecs_7()
          : base(ar.쵐촘(), ar.쵐쵘(), ar.쵐촾(), ar.촤(), ar.촠촮())
        {
        }

        /// <summary>
        /// Runs ManagerValidator.Validate as soon as the component is placed, and adds a
        /// blank-level notice only when Preferences.ShowNotice is set.
        /// </summary>
        public override void AddedToDocument(GH_Document document) {
            ManagerValidator.Validate();

            if (Preferences.ShowNotice) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ar.쵱춅());
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Index 0 is the boundary. Indexes 1 to 3 are width, height and thickness, each
            // defaulting to 1.0 and read by SolveInstance in that order.
            pManager.AddCurveParameter(ar.쵐춁(), ar.쵪쵂(), ar.쵐쵺(), GH_ParamAccess.item);
            pManager.AddNumberParameter(ar.쵐쵼(), ar.쵐춆(), ar.쵐쵼(), GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter(ar.쵐쵡(), ar.쵐쵈(), ar.쵐쵡(), GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter(ar.쵐쵽(), ar.쵐쵽(), ar.쵐촚(), GH_ParamAccess.item, 1.0);
            // Indexes 4 to 7 are optional lists: U counts, V counts, U lengths and V lengths,
            // matching the order SolveInstance reads them. Divide lets a non-empty length list
            // take priority over the counts.
            pManager.AddNumberParameter(ar.쵐촹(), ar.쵐쵥(), ar.쵐촹(), GH_ParamAccess.list);
            pManager[4].Optional = true;
            pManager.AddNumberParameter(ar.쵐쵋(), ar.쵐촢(), ar.쵐쵋(), GH_ParamAccess.list);
            pManager[5].Optional = true;
            pManager.AddNumberParameter(ar.쵐촜(), ar.쵐쵚(), ar.쵐촜(), GH_ParamAccess.list);
            pManager[6].Optional = true;
            pManager.AddNumberParameter(ar.쵐쵝(), ar.쵐촯(), ar.쵐쵝(), GH_ParamAccess.list);
            pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Outputs are 0 panels, 1 offset faces, 2 joined face mesh and 3 solids. Outputs 1 and
            // 3 are only filled on the offset branch, and 3 only with non-zero thickness.
            pManager.AddCurveParameter(ar.쵣촤(), ar.쵣촤(), ar.쵣촤(), GH_ParamAccess.list);
            pManager.AddCurveParameter(ar.쵣촠(), ar.쵣촠(), ar.쵣촠(), GH_ParamAccess.list);
            pManager.AddMeshParameter(ar.쵣춌(), ar.쵣춌(), ar.쵣춌(), GH_ParamAccess.item);
            pManager.AddMeshParameter(ar.쵣쵱(), ar.쵣쵱(), ar.쵣쵱(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve boundary = null;
            // A boundary that is not a polyline, or has fewer than four points, stops with an
            // error. Points beyond the fourth are never read, so a closed quad's repeated start
            // point is ignored.
            if (!DA.GetData(0, ref boundary) || boundary == null || !boundary.TryGetPolyline(out var corners) || corners.Count < 4)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ar.쵣쵻());
                return;
            }
            Point3d corner0 = corners[0],
                corner1 = corners[1],
                corner2 = corners[2],
                corner3 = corners[3];
            double width = 1, height = 1, thickness = 1;
            DA.GetData(1, ref width);
            DA.GetData(2, ref height);
            DA.GetData(3, ref thickness);
            var countsU = new List<double>();
            DA.GetDataList(4, countsU);
            var countsV = new List<double>();
            DA.GetDataList(5, countsV);
            var lengthsU = new List<double>();
            DA.GetDataList(6, lengthsU);
            var lengthsV = new List<double>();
            DA.GetDataList(7, lengthsV);


            var grid = new QuadDivider(corner0, corner1, corner2, corner3);
            // The outer divider cuts with the U lists. Each resulting strip gets AlongFirstEdge =
            // false so the V lists cut it the other way, and the cells of all strips are appended
            // strip by strip.
            Divide(ref grid, lengthsU, countsU);
            var strips = grid.Divide();
            var panels = new List<Polyline>();
            foreach (var pline in strips)
            {
                var strip = new QuadDivider(pline)
                {
                    AlongFirstEdge = false
                };
                Divide(ref strip, lengthsV, countsV);
                var cells = strip.Divide();
                panels.AddRange(cells);
            }

            if (panels.Count > 0)
            {
                DA.SetDataList(0, panels);
                var faces = new List<Polyline>();
                // A negative width or height skips offsetting: the panels themselves serve as
                // faces, only the joined mesh is built from them, and outputs 1 and 3 stay empty.
                if ((width < 0) || (height < 0))
                {
                    faces = panels;
                }
                else
                {
                    var solids = new List<Mesh>();
                    foreach (var panel in panels)
                    {
                        faces.Add(TalvaRel.brileLor.Offset.OffsetQuadPoint(panel, width, height));
                    }
                    DA.SetDataList(1, faces);

                    if (thickness != 0)
                    {
                        // Calcualte Offset Distance
                        for (var i = 0; i < panels.Count; i++)
                        {
                            // The offset is the panel's Z direction scaled by half the thickness
                            // and applied once forward and once backward. With thickness 2, the
                            // direction vector times 1 is added to one copy and subtracted from
                            // the other.
                            var offset = TalvaRel.brileLor.Evaluate.PolylineZDirection(panels[i]) * thickness * 0.5;
                            var move = Transform.Translation(offset);
                            var outerPanel = panels[i].Duplicate();
                            var outerFace = faces[i].Duplicate();
                            var innerPanel = panels[i].Duplicate();
                            var innerFace = faces[i].Duplicate();
                            outerPanel.Transform(move);
                            outerFace.Transform(move);

                            move = Transform.Translation(-offset);
                            innerPanel.Transform(move);
                            innerFace.Transform(move);

                            // Lofts the four polylines in the order inner panel, inner face, outer
                            // face, outer panel, so each face is bridged between the two shifted
                            // copies. Index i of faces and panels must refer to the same panel.
                            var solid = MeshOperations.LoftOriented(new List<Polyline>
                                                { innerPanel, innerFace, outerFace, outerPanel }, true);
                            solids.Add(solid);
                        }
                        DA.SetDataList(3, solids);
                    }
                }

                var mesh = new Mesh(); 
                {
                    int index = 0;
                    foreach (Polyline line in faces)
                    {
                        mesh.Vertices.Add(line[0]);
                        mesh.Vertices.Add(line[1]);
                        mesh.Vertices.Add(line[2]);
                        mesh.Vertices.Add(line[3]);
                        // The four index++ arguments are evaluated left to right, so the first
                        // face uses vertices 0,1,2,3 and the second uses 4,5,6,7. Vertices are not
                        // shared between faces, and only the first four points of each face
                        // polyline are used.
                        mesh.Faces.AddFace(index++, index++, index++, index++);
                    }
                    mesh.Normals.ComputeNormals();
                    mesh.FaceNormals.ComputeFaceNormals();
                    DA.SetData(2, mesh);
                }
            }

        }

        /// <summary>
        /// Chooses a single division mode, with lengths taking priority over counts. One length
        /// goes to SetLength, several lengths to SetLengths, and several counts to SetFractions. A
        /// single count is truncated and clamped to at least 1, so 3.7 gives 3 and 0.4 gives 1.
        /// With both lists empty, the grid stays at count 1.
        /// </summary>
        void Divide(ref QuadDivider grid, List<double> lengths, List<double> counts)
        {
            if (lengths.Count == 1)
            {
                grid.SetLength(lengths[0]);
                return;
            }

            if (lengths.Count > 1)
            {
                grid.SetLengths(lengths);
                return;
            }

            if (counts.Count > 1)
            {
                grid.SetFractions(counts);
                return;
            }

            if (counts.Count == 1)
            {
                grid.SetCount(Math.Max(1, (int)counts[0]));
                return;
            }

            grid.SetCount(1);

        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ComponentIcons.PanelingRecs();
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(ar.쵣쵫());

        public ushort CategoryIndex => 7;
    }
}
