using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Windows.Forms;
using Common;
using GH_IO.Serialization;

namespace RenreTor
{
  /// <summary>
  /// Component to create a ramp from two curves
  /// </summary>
  public class GetRampNew : GH_Component, Common.ICategoryIndexed
  {
    public ushort CategoryIndex => 10;
    /// <summary>
    /// When true, the second curve is reversed if it runs against the first. The context menu
    /// toggles it, and the setting is saved with the document.
    /// </summary>
    bool bl = true;
    /// <summary>
    /// Each implementation of GH_Component must provide a public 
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel. If you use non-existing tab or panel names, 
    /// new tabs/panels will automatically be created.
    /// </summary>
    public GetRampNew() : base(Localization.Strings.RampName(), Localization.Strings.RampName(), Localization.Strings.RampDescription(), Localization.Strings.Category(), Localization.Strings.SubcategoryPanels()) { }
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
      pManager.AddCurveParameter(Localization.Strings.FirstCurveName(), Localization.Strings.FirstCurveNickname(), Localization.Strings.FirstCurveDescription(), GH_ParamAccess.item);
      pManager.AddCurveParameter(Localization.Strings.SecondCurveName(), Localization.Strings.SecondCurveNickname(), Localization.Strings.SecondCurveDescription(), GH_ParamAccess.item);
      pManager.AddNumberParameter(Localization.Strings.DegreeName(), Localization.Strings.HeightParam(), Localization.Strings.DegreeDescription(), GH_ParamAccess.item, 0);
    }
    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, Localization.Strings.CheckDirectionMenu(), ToggleDirectionCheck);
    }
    /// <summary>
    /// Flips the direction check and recomputes at once, so the new setting shows without another
    /// input change.
    /// </summary>
    private void ToggleDirectionCheck(Object sender, EventArgs e)
    {
      bl = !bl;
      ExpireSolution(true);
    }
    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter(Localization.Strings.SurfaceParam(), Localization.Strings.RampName(), Localization.Strings.SurfaceParam(), GH_ParamAccess.item);
      pManager.AddCurveParameter(Localization.Strings.FirstCurveName(), Localization.Strings.FirstCurveNickname(), Localization.Strings.FirstCurveOutputDescription(), GH_ParamAccess.item);
      pManager.AddCurveParameter(Localization.Strings.SecondCurveName(), Localization.Strings.SecondCurveNickname(), Localization.Strings.SecondCurveOutputDescription(), GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Retrieve Inputs -----------------------------------------------------------------------------------------
      Curve c1 = null;
      Curve c2 = null;
      double deg = 0;
      DA.GetData(0, ref c1);
      DA.GetData(1, ref c2);
      DA.GetData(2, ref deg);
      //check if the direction is consistent
      if (bl && !GeometryUtil.SameDirection(c1, c2))
      {
        base.Message = Localization.Strings.ReversedMessage();
        c2.Reverse();
      }
      else
      {
        // Clears any reversal note left from an earlier run.
        base.Message = Localization.Strings.Blank();
      }

      // Process -------------------------------------------------------------------------------------------------
      NurbsCurve nc1 = CurveTools.Rebuild(c1, deg);
      NurbsCurve nc2 = CurveTools.Rebuild(c2, deg);

      // A differing knot count is reported but does not stop the run. The ruled surface is still
      // built and output.
      if (nc1.Knots.Count != nc2.Knots.Count)
      {
        // The separator is added only when a reversal note is already present, so the message
        // never starts with it.
        if (base.Message.Length > 0)
        {
          base.Message += Localization.Strings.MessageSeparator();
        }
        base.Message += Localization.Strings.KnotMismatchMessage();
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Localization.Strings.KnotMismatchWarning());
      }

      Surface srfEdge = NurbsSurface.CreateRuledSurface(nc1, nc2);
      // Set output ----------------------------------------------------------------------------------------------
      DA.SetData(0, srfEdge);
      // The rebuilt curves are output, not the inputs, so they match the edges of the surface.
      DA.SetData(1, nc1);
      DA.SetData(2, nc2);
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// You can add image files to your project resources and access them like this:
    /// return Resources.IconForThisComponent;
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Common.Icons.GetRampNew();
    public override bool Write(GH_IWriter writer)
    {

      // Written under the same key that Read uses. Changing either one stops saved documents from
      // restoring this setting.
      writer.SetBoolean(Localization.Strings.CheckDirectionKey(), bl);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      bl = reader.GetBoolean(Localization.Strings.CheckDirectionKey());
      return base.Read(reader);
    }
    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid => new Guid(Localization.Strings.GetRampNewGuid());
  }
}
