using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.norsaDex;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino;
using Common;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;

namespace RenreTor
{
  /// <summary>
  /// 尝试创建通过面选择的连梯
  /// </summary>
  public class BrepToStairs : Component_ClickIcon, Common.ICategoryIndexed
  {

    public ushort CategoryIndex => 9;
    /// <summary>
    /// Initializes a new instance of the BrepToStairs class.
    /// </summary>
    public BrepToStairs() : base(Localization.Strings.StairsName(), Localization.Strings.StairsNickname(), Localization.Strings.StairsDescription(), Localization.Strings.Category(), Localization.Strings.SubcategoryPanels()) { }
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
      pManager.AddBrepParameter(Localization.Strings.BrepName(), Localization.Strings.BrepNickname(), Localization.Strings.BrepDescription(), GH_ParamAccess.item);
      pManager.AddNumberParameter(Localization.Strings.StepName(), Localization.Strings.StepNickname(), Localization.Strings.StepDescription(), GH_ParamAccess.item, 0);
      pManager.AddBooleanParameter(Localization.Strings.ReverseParam(), Localization.Strings.ReverseParam(), Localization.Strings.ReverseDescription(), GH_ParamAccess.item, true);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter(Localization.Strings.StairsNickname(), Localization.Strings.StairsNickname(), Localization.Strings.StairsNickname(), GH_ParamAccess.list);
    }
    /// <summary>
    /// For Clickable Icon panel
    /// </summary>
    public override void Extract(float paramHeight, float componentWidth, GH_Document document)
    {

      // Draws a toggle wired to the reverse input on the left side of the component.
      Common.Painter.DrawToggle(document, Params.Input[2], -componentWidth / 2, 0, out _, out _, Localization.Strings.ReverseToggleText(), false);

    }
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep b = null;
      double step = 0;
      bool reverse = false;

      if (!DA.GetData(0, ref b) || b == null || !b.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Localization.Strings.InvalidBrepMessage());
        return;
      }
      DA.GetData(1, ref step);
      DA.GetData(2, ref reverse);

      BoundingBox BBox = b.GetBoundingBox(true);
      // Number of steps. Example: a height of 10 with step 3 gives count 3 and offset 3.33, so the
      // cut planes sit 3.33 and 6.67 above the base.
      int count = (int)Math.Floor(BBox.Diagonal.Z / step);
      // Fewer than two steps would leave no plane to cut with.
      if (count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Localization.Strings.TooFewStepsMessage());
        return;
      }
      Point3d origin = BBox.Min;
      double offset = BBox.Diagonal.Z / count;
      List<Plane> planes = new List<Plane>();
      // count - 1 planes split the brep into at most count pieces.
      for (int i = 0; i < count - 1; i++)
      {
        Plane p = Plane.WorldXY;
        origin.Z += offset;
        p.OriginZ = origin.Z;
        planes.Add(p);
      }
      List<Brep> breps = BrepTools.SplitByPlanes(planes, b);

      // let the top surface normal_z face up
      List<Brep> _output = new List<Brep>();
      foreach (Brep b1 in breps)
      {
        if (b1 != null)
        {
          BoundingBox BBox1 = b1.GetBoundingBox(true);
          Vector3d v = Vector3d.Unset;
          // With reverse, each step extends down only its own height. Otherwise it extends down to
          // the base of the whole brep.
          if (reverse)
          {
            v = new Vector3d(0, 0, BBox1.Diagonal.Z);
          }
          else
          {
            v = new Vector3d(0, 0, BBox1.Max.Z - BBox.Min.Z);
          }
          // Flattens each piece onto a horizontal plane at its own top before it is extruded
          // downward.
          Transform xf1 = Transform.PlanarProjection(new Plane(BBox1.Max, Vector3d.ZAxis));
          b1.Transform(xf1);
          if (b1.IsValid)
          {
            foreach (BrepFace bf in b1.Faces)
            {
              // The path runs from the origin to -v, so the extrusion goes downward, and true caps
              // it into a solid.
              Brep bt = bf.CreateExtrusion(new LineCurve(Point3d.Origin, Point3d.Origin - v), true);
              if (bt == null) { continue; }
              // Merging removes the extra faces left where flattened faces meet in one plane.
              bt.MergeCoplanarFaces(0.001);
              _output.Add(bt);
            }
          }

        }
      }

      DA.SetDataList(0, _output);
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// You can add image files to your project resources and access them like this:
    /// return Resources.IconForThisComponent;
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Common.Icons.BrepToStairs();
    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid => new Guid(Localization.Strings.BrepToStairsGuid());
  }
}
