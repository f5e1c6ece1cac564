using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Common;

namespace RenreTor
{
    /// <summary>
    /// Divides a four-sided boundary into rectangular panels.
    /// </summary>
    public class PanelingRecs : GH_Component, Common.ICategoryIndexed
    {
        public ushort CategoryIndex => 7;

        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public PanelingRecs() : base(Localization.Strings.PanelingRecsName(), Localization.Strings.PanelingRecsNickname(), Localization.Strings.PanelingRecsDescription(), Localization.Strings.Category(), Localization.Strings.SubcategoryPanels()) { }
        public override void AddedToDocument(GH_Document document)
        {
            Common.Loader.Initialize();
            if (Common.Status.ShowNotice) { AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Localization.Strings.NoticeMessage()); }
        }


        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Localization.Strings.BoundaryName(), Localization.Strings.BoundaryNickname(), Localization.Strings.BoundaryDescription(), GH_ParamAccess.item);
            pManager.AddNumberParameter(Localization.Strings.FixedXName(), Localization.Strings.FixedXNickname(), Localization.Strings.FixedXName(), GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter(Localization.Strings.FixedZName(), Localization.Strings.FixedZNickname(), Localization.Strings.FixedZName(), GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter(Localization.Strings.GapName(), Localization.Strings.GapName(), Localization.Strings.GapDescription(), GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter(Localization.Strings.HSegmentsName(), Localization.Strings.HSegmentsNickname(), Localization.Strings.HSegmentsName(), GH_ParamAccess.list);
            pManager[4].Optional = true;
            pManager.AddNumberParameter(Localization.Strings.VSegmentsName(), Localization.Strings.VSegmentsNickname(), Localization.Strings.VSegmentsName(), GH_ParamAccess.list);
            pManager[5].Optional = true;
            pManager.AddNumberParameter(Localization.Strings.HCountsName(), Localization.Strings.HCountsNickname(), Localization.Strings.HCountsName(), GH_ParamAccess.list);
            pManager[6].Optional = true;
            pManager.AddNumberParameter(Localization.Strings.VCountsName(), Localization.Strings.VCountsNickname(), Localization.Strings.VCountsName(), GH_ParamAccess.list);
            pManager[7].Optional = true;

        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Localization.Strings.PanelsOutput(), Localization.Strings.PanelsOutput(), Localization.Strings.PanelsOutput(), GH_ParamAccess.list);
            pManager.AddCurveParameter(Localization.Strings.OffsetPanelsOutput(), Localization.Strings.OffsetPanelsOutput(), Localization.Strings.OffsetPanelsOutput(), GH_ParamAccess.list);
            pManager.AddMeshParameter(Localization.Strings.PanelMeshOutput(), Localization.Strings.PanelMeshOutput(), Localization.Strings.PanelMeshOutput(), GH_ParamAccess.item);
            pManager.AddMeshParameter(Localization.Strings.ThickMeshesOutput(), Localization.Strings.ThickMeshesOutput(), Localization.Strings.ThickMeshesOutput(), GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Retrieve Inputs -----------------------------------------------------------------------------------------
  Curve c = null;
  DA.GetData(0, ref c);
            Polyline p;
  // Only the first four polyline points are used as corners. A closed four-sided polyline has five
  // points, the last repeating the first.
  if (c == null || !c.TryGetPolyline(out p) || p.Count < 4)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Localization.Strings.InvalidBoundaryError());
                return;
            }
            Point3d a = p[0];
            Point3d b = p[1];
            Point3d c1 = p[2];
            Point3d d = p[3];

  double fixedX = 1.0;
  DA.GetData(1, ref fixedX);
  double fixedZ = 1.0;
  DA.GetData(2, ref fixedZ);
  double gap = 1.0;
  DA.GetData(3, ref gap);
  List<double> hSegments = new List<double>();
  DA.GetDataList(4, hSegments);
  List<double> vSegments = new List<double>();
  DA.GetDataList(5, vSegments);
  List<double> hCounts = new List<double>();
  DA.GetDataList(6, hCounts);
  List<double> vCounts = new List<double>();
  DA.GetDataList(7, vCounts);

  // Divide the boundary in the first direction ------------------------------------------------
    RectPanel kae = new RectPanel(a, b, c1, d);
            // The first pass splits the boundary in one direction. Each resulting panel is then
            // split in the other, giving a grid.
            SetDivisions(ref kae, hCounts, hSegments);
            List<Polyline> panels = kae.GetPanels();
            // Subdivide each panel in the second direction ------------------------------------------------

            List<Polyline> panels1_2 = new List<Polyline>();
            // For each panel in the set, subdivide into a new set of panels
            foreach (Polyline panel in panels)
            {
      // IsHorizontal = false makes the second pass divide across the first.
      RectPanel rec1_2 = new RectPanel(panel)
      { IsHorizontal = false };
                SetDivisions(ref rec1_2, vCounts, vSegments);
                List<Polyline> ps = rec1_2.GetPanels();
                panels1_2.AddRange(ps);
            }

            // Exit if no panels are produced
            if (panels1_2.Count <= 0)
            {
              return;
            }
            DA.SetDataList(0, panels1_2);

            // Make mesh panels
            List<Polyline> ps2 = new List<Polyline>();
            // Offset surfaces
            if (fixedX < 0 || fixedZ < 0)
            {
                ps2 = panels1_2;
            }
            else
            {
              List<Mesh> meshs2 = new List<Mesh>();

                foreach (Polyline panel in panels1_2)
                {
                    ps2.Add(PanelTools.Offset(panel, fixedX, fixedZ));
                }
                DA.SetDataList(1, ps2);

                #region 粗略加厚
                // A gap of zero skips thickening.
                if (gap != 0)
                {
                    for (int i = 0; i < panels1_2.Count; i++)
                    {
                        // Half the gap on each side, so the total thickness equals gap. Example: a
                        // gap of 1 moves the copies 0.5 along the normal and 0.5 against it.
                        Vector3d v = GeometryUtil.Normal(panels1_2[i]) * gap * 0.5;
                        Transform t1 = Transform.Translation(v);
                        Polyline panel_0 = panels1_2[i].Duplicate();
                        Polyline ps2_0 = ps2[i].Duplicate();
                        Polyline panel_1 = panels1_2[i].Duplicate();
                        Polyline ps2_1 = ps2[i].Duplicate();

                        panel_0.Transform(t1);
                        ps2_0.Transform(t1);

                        t1 = Transform.Translation(-v);
                        panel_1.Transform(t1);
                        ps2_1.Transform(t1);

                        // Lofts the four outlines in this order: panel and offset on the negative
                        // side, then offset and panel on the positive side.
                        Mesh m1 = MeshTools.Loft(new List<Polyline>() { panel_1, ps2_1, ps2_0, panel_0 }, true);
                        meshs2.Add(m1);
                    }
                    DA.SetDataList(3, meshs2);
                }
                #endregion
            }

            //assign value to mesh
            Mesh ms = new Mesh();
            int index = 0;
            // Only the first four points of each panel become a quad face, so every panel needs at
            // least four.
            foreach (Polyline p2 in ps2)
            {
                ms.Vertices.Add(p2[0]);
                ms.Vertices.Add(p2[1]);
                ms.Vertices.Add(p2[2]);
                ms.Vertices.Add(p2[3]);
                // C# evaluates arguments left to right, so this uses index through index + 3 and
                // advances index by 4. The second panel uses vertices 4 to 7.
                ms.Faces.AddFace(index++, index++, index++, index++);
            }
            //set mesh normals
            ms.Normals.ComputeNormals();
            ms.FaceNormals.ComputeFaceNormals();
            DA.SetData(2, ms);
        }

        /// <summary>
        /// Sets the divisions of the panel using the given segment counts or sizes
        /// </summary>
        /// <param name="c">Panel to divide</param>
        /// <param name="d">Counts</param>
        /// <param name="e">Sizes</param>
        void SetDivisions(ref RectPanel c, List<double> d, List<double> e)
        {
            //Set divisions
            if (d.Count == 1)
            {
                c.SetCount(d[0]);
            }
            else if (d.Count > 1)
            {
                c.SetCounts(d);
            }
            else if (e.Count > 1)
            {
                c.SetSizes(e);
            }
            else if (e.Count == 1)
            {
                // A single size value is treated as a count, truncated and at least 1. Example:
                // 2.7 gives 2 and 0.4 gives 1.
                c.SetCount(Math.Max(1, (int)e[0]));
            }
            else
            {
                // With neither input, the panel is left whole.
                c.SetCount(1);
            }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Common.Icons.PanelingRecs();

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid(Localization.Strings.PanelingRecsGuid());

    }
}
