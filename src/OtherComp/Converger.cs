/*
 * Drives an iteration across solutions: each running solution adds the control step to the feeding
 * value and writes the sum back into the panel that supplies input 2. It then schedules a new
 * solution, so the loop repeats. The error (result minus error_level) is compared with the
 * previous run's error in prevError. A sign change halves the step, and a growing error multiplies
 * it by -0.9; the new step is written to the panel on input 3. ExtractPanel builds the surrounding
 * panels, value lists and switch, and groups them with the component.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Data;

namespace TalvaRel
{
  /// <summary>
  /// Converger Component
  /// </summary>
  public class Converger : GH_Component, ICategoryIndexed
  {
    public ushort CategoryIndex => 6;

    /// <summary>
    /// prevError holds result minus error_level from the last running solution. righttorepeat is
    /// true after construction, after any solution with run? off, and after any step change.
    /// </summary>
    double prevError = 0;
    bool righttorepeat = true;

    /// <summary>
    /// Constructor of the component.
    /// </summary>
    public Converger()
      : base(
          "Converger",                // Name
          "Converger",                // Nickname
          "A converging iterator built for fixed-point iteration with some additional clauses",     // Description
          "BribeDor",                  // Category
          "Util"               // Subcategory
        )
    {
      this.Message = "(C)Example Studio";
    }

    // prints installation notice
    public override void AddedToDocument(GH_Document document)
    {
      CmStaticFunctions.PrintCopyright();
      if (CmGlobalVariables.IS_FIRST_TIME)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, CmGlobalVariables.FIRST_TIME_MESSAGE_COMPONENT);
      }
    }

    /// <summary>
    /// Custom attributes to have clickers on the inputs
    /// </summary>
    public override void CreateAttributes()
    {
      base.CreateAttributes();
      m_attributes = new ConvergerAttribute(this);
    }

    /// <summary>
    /// adding inputs
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("error_level", "error_level", "embedded numeric panel that stores error level in its text area [Number]", GH_ParamAccess.item);
      pManager.AddNumberParameter("result", "result", "embedded numeric panel that stores result value in its text area [Number]", GH_ParamAccess.item);
      pManager.AddNumberParameter("feeding", "feeding", "own-process configuration for detailed tuning [Number]", GH_ParamAccess.item);
      pManager.AddNumberParameter("control", "control", "own-process configuration for detailed tuning [Number]", GH_ParamAccess.item);
      pManager.AddBooleanParameter("run?", "run?", "Is the converger executed to its solution? affects only to the control and the result; the latter if run? is off, remains at a constant overestimated value [Number]", GH_ParamAccess.item,
        false);

      // Inputs 0 to 3 are optional so SolveInstance can report which one is missing in its own
      // message; run? defaults to false.
      pManager[0].Optional = true;
      pManager[1].Optional = true;
      pManager[2].Optional = true;
      pManager[3].Optional = true;
    }

    /// <summary>
    /// adding outputs
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("information", "information", "Informational message", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // inputs
      double error_level = 0;
      double result = 0;
      double feeding = 0;
      double control = 1;
      bool run = false;

      // settings
      string message = CmGlobalVariables.DONE_SETUP;
      // Inputs 2 to 4 are read before the checks, so when absent feeding stays 0, control stays 1
      // and run stays false.
      DA.GetData(2, ref feeding);
      DA.GetData(3, ref control);
      DA.GetData(4, ref run);

      // inputs
      if (!DA.GetData(0, ref error_level)) { message = CmGlobalVariables.ERROR_LEVEL_INVALID; DA.SetData(0, message); }
      else if (!DA.GetData(1, ref result)) { message = CmGlobalVariables.RESULT_INVALID; DA.SetData(0, message); }
      else if (Params.Input[2].SourceCount != 1 || Params.Input[2].Sources[0].Locked) { message = CmGlobalVariables.FEED_INVALID; DA.SetData(0, message); }
      else if (Params.Input[3].SourceCount != 1 || Params.Input[3].Sources[0].Locked) { message = CmGlobalVariables.CTRL_INVALID; DA.SetData(0, message); }
      else
      {
        // sub-components
        GH_Panel feederPanel = Params.Input[3].Sources[0] as GH_Panel;

        // Only the first failing check sets the message. Inputs 2 and 3 each need exactly one
        // unlocked source, and it must be a GH_Panel with no sources of its own, because its text
        // is overwritten later. feederPanel is taken from input 3 and controllerPanel from input
        // 2.
        if (feederPanel == null) { message = CmGlobalVariables.NO_FEED_PANEL; DA.SetData(0, message); return; }
        if (feederPanel.SourceCount > 0) { message = CmGlobalVariables.FEED_PANEL_MULTIPLE_SOURCES; DA.SetData(0, message); return; }

        GH_Panel controllerPanel = Params.Input[2].Sources[0] as GH_Panel;
        if (controllerPanel == null) { message = CmGlobalVariables.NO_CTRL_PANEL; DA.SetData(0, message); return; }
        if (controllerPanel.SourceCount > 0) { message = CmGlobalVariables.CTRL_PANEL_MULTIPLE_SOURCES; DA.SetData(0, message); return; }

        // A step of exactly 0 is rejected as an invalid control. A nonzero step smaller than 1E-14
        // in magnitude is treated as converged, and the component halts and reports the current
        // result.
        if (control == 0) { message = CmGlobalVariables.WRONG_CONTROL; DA.SetData(0, message); return; }
        if (Math.Abs(control) < 1E-14) { message = CmGlobalVariables.HALTED_1E_14 + result.ToString(); DA.SetData(0, message); return; }

        // execution
        if (run)
        {
          // The sum uses control as read from input 3, before any adjustment below. Example:
          // feeding 10 and control 1 give newfeed 11.
          double newfeed = feeding;
          double errordiff = result - error_level;

          newfeed = control + newfeed;

          // The first running solution after a reset has no previous error to compare with, so it
          // only clears the flag.
          if (righttorepeat)
          {
            righttorepeat = false;
          }
          else
          {
            // Opposite signs of the previous and current error mean the target was crossed, so the
            // step is halved. Example: prevError 2 and errordiff -3 turn control 1 into 0.5.
            if (prevError * errordiff < 0)
            {
              control *= 0.5;
              righttorepeat = true;

            }
            // A larger error magnitude reverses and shrinks the step, and both checks can fire in
            // one run. Continuing the example, |2| < |-3| turns 0.5 into -0.45.
            if (Math.Abs(prevError) < Math.Abs(errordiff))
            {
              control *= -0.9;
              righttorepeat = true;
            }
            // The adjusted step is written only when a check fired, and the flag set there makes
            // the next run skip the comparison.
            if (righttorepeat) WriteControlToPanel(control);
          }
          message = CmGlobalVariables.TARGET + result.ToString();
          // prevError is updated on every running solution, including one that only cleared the
          // flag.
          prevError = errordiff;
          WriteFeedToPanel(newfeed);
        }
        else { message = CmGlobalVariables.SETUP_FOR + result.ToString(); righttorepeat = true; }

        DA.SetData(0, message);
      }
    }


    void WriteControlToPanel(double control)
    {
      GH_Panel control_panel = Params.Input[3].Sources[0] as GH_Panel;
      // The panel is not changed during the running solution. ScheduleSolution defers the change
      // by 1 ms, and the callback sets the panel text and expires the panel, so the scheduled
      // solution recomputes the component with the new value.
      OnPingDocument().ScheduleSolution(1, d =>
      {
        control_panel.SetUserText(control.ToString());
        control_panel.ExpireSolution(false);
      });
    }

    void WriteFeedToPanel(double feed)
    {
      // Same deferred pattern as WriteControlToPanel, but it targets the panel on input 2.
      GH_Panel controllerPanel = Params.Input[2].Sources[0] as GH_Panel;
      OnPingDocument().ScheduleSolution(1, d =>
      {
        controllerPanel.SetUserText(feed.ToString());
        controllerPanel.ExpireSolution(false);
      });
    }

    /// <summary>
    /// additions
    /// </summary>
    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      Menu_AppendItem(menu, CmGlobalVariables.EXTRACT_PANEL_ITEM, ExtractPanel);
      base.AppendAdditionalComponentMenuItems(menu);
    }


    /// <summary>
    /// Panekl extraction
    /// </summary>
    public void ExtractPanel(Object sender, EventArgs e)
    {
      // Layout units come from the component: the width of its bounds, and twice the vertical gap
      // between the pivots of inputs 0 and 1. Offsets to the left and up are multiples of that
      // width.
      float webBlockWidth = Attributes.Bounds.Width;
      float webBlockHeight = (Params.Input[1].Attributes.Pivot.Y - Params.Input[0].Attributes.Pivot.Y) * 2;
      GH_Document doc = OnPingDocument();
      float leftAlinge = -webBlockWidth * 1.8f;
      float upAlinge = -webBlockWidth * 1.5f;
      float alingeHeight = webBlockHeight * 0.6f;

      // While the helpers add objects, CountGHObjects records each added object's InstanceGuid.
      // The handler is removed after the last addition, so the list holds only objects created in
      // this call.
      doc.ObjectsAdded += CountGHObjects;
      CurrentInstance_GHObjects = new List<Guid>();

      float pX, pY;
      GH_Panel endurancePanel;
      // The value list is added only when the helper reports that it placed a panel; pX and pY
      // give the new panel's position.
      if (CmGhDocFunctions.AddSourcePanelToComponentParamHeightAligned(doc, Params.Input[1], CmStaticStrings.ERROR_LEVEL_NICKNAME, upAlinge, -alingeHeight * 2, webBlockWidth, webBlockHeight, out pX, out pY, out endurancePanel))
        CmGhDocFunctions.AddValueListToObject(doc, CmKeyWords.DOUBLE, pX + leftAlinge, pY);

      float controlPanelX, controlPanelY;
      GH_Panel controllerPanel;
      if (CmGhDocFunctions.AddSourcePanelToComponentParamHeightAligned(doc, Params.Input[2], CmStaticStrings.CONTROL_NICKNAME, upAlinge, -alingeHeight, webBlockWidth, webBlockHeight, out controlPanelX, out controlPanelY, out controllerPanel))
      {
        CmGhDocFunctions.AddValueListToObject(doc, CmKeyWords.DOUBLE, controlPanelX + leftAlinge, controlPanelY);
        float numberBehindX, numberBehindY;
        // A number parameter placed below and to the right of the input 2 panel reads the panel
        // text, and a value list is set 2.4 widths to its left.
        AddNumberParamToPanelBehind(doc, controllerPanel, webBlockWidth, alingeHeight * 7, out numberBehindX, out numberBehindY);
        CmGhDocFunctions.AddValueListToObject(doc, CmKeyWords.DOUBLE, numberBehindX - webBlockWidth * 2.4f, numberBehindY);

        // When the upstream helper succeeds, a further panel is placed half a block right and up
        // from feeder_x, feeder_y and wired to feederParam as its source.
        if (CmGhDocFunctions.AddUpstreamingToCoordinates(doc, Params.Input[0], 0, controlPanelY - Params.Input[0].Attributes.Pivot.Y, out float feeder_x, out float feeder_y, out Param_Number feederParam))
        {
          CmGhDocFunctions.AddValueListToObject(doc, CmKeyWords.DOUBLE, feeder_x + webBlockWidth * 1.6f, feeder_y);

          GH_Panel controlCapturePanel = new GH_Panel();
          controlCapturePanel.CreateAttributes();
          controlCapturePanel.Attributes.Bounds = new System.Drawing.RectangleF(0, 0, webBlockWidth, webBlockHeight);
          controlCapturePanel.Attributes.Pivot = new System.Drawing.PointF(feeder_x + webBlockWidth * 0.5f, feeder_y - webBlockHeight * 0.5f);
          controlCapturePanel.Attributes.ExpireLayout();

          doc.AddObject(controlCapturePanel, false);
          controlCapturePanel.Sources.Add(feederParam);
          feederParam.Recipients.Add(controlCapturePanel);
        }
      }

      // resultPanelX is reused for the value list at the switch's height, so that list sits at x 0
      // when no panel was added to input 3.
      float resultPanelX = 0;
      GH_Panel resultCapturePanel;
      if (CmGhDocFunctions.AddSourcePanelToComponentParamHeightAligned(doc, Params.Input[3], CmStaticStrings.ERROR_LEVEL_NICKNAME, upAlinge, 0, webBlockWidth, webBlockHeight, out float resultPX, out float resultPY, out resultCapturePanel))
      {
        resultPanelX = resultPX + leftAlinge;
        CmGhDocFunctions.AddValueListToObject(doc, CmKeyWords.DOUBLE, resultPanelX, resultPY);
      }

      float runtime_x, runtime_y;
      CmGhDocFunctions.AddCleanBooleanSwitchToParam(doc, Params.Input[4], out runtime_x, out runtime_y);
      CmGhDocFunctions.AddValueListToObject(doc, CmKeyWords.DOUBLE, resultPanelX, runtime_y);


      CmGhDocFunctions.AddValueListToObject(doc, Params.Output[0], CmKeyWords.TEXT, webBlockWidth * 0.5f, 0, webBlockWidth * 2.0f, webBlockHeight * 2.0f);

      doc.ObjectsAdded -= CountGHObjects;
      // A group is made only if something was added. It holds every recorded object plus this
      // component, with a white colour at alpha 150.
      if (CurrentInstance_GHObjects.Count > 0)
      {
        GH_Group fashionCluster = new GH_Group();
        fashionCluster.CreateAttributes();
        fashionCluster.NickName = CmStaticStrings.CONVERGER_NICKNAME;
        fashionCluster.ObjectIDs.AddRange(CurrentInstance_GHObjects);
        fashionCluster.ObjectIDs.Add(this.InstanceGuid);
        fashionCluster.Attributes.ExpireLayout();
        fashionCluster.Colour = System.Drawing.Color.FromArgb(150, System.Drawing.Color.White);

        doc.AddObject(fashionCluster, false);
      }
      ExpireSolution(true);
    }

    /// <summary>
    /// Appends every object of each ObjectsAdded event, relying on ExtractPanel having created
    /// CurrentInstance_GHObjects.
    /// </summary>
    void CountGHObjects(Object sender, GH_DocObjectEventArgs e)
    {
      foreach (IGH_DocumentObject obj in e.Objects)
      {
        CurrentInstance_GHObjects.Add(obj.InstanceGuid);
      }
    }
    /// <summary>
    /// Null until ExtractPanel first runs, and replaced by an empty list on each run.
    /// </summary>
    List<Guid> CurrentInstance_GHObjects;

    public void AddNumberParamToPanelBehind(GH_Document document, GH_Panel panel, float xOffset, float yOffset, out float x, out float y)
    {
      Param_Number param = new Param_Number();
      param.CreateAttributes();

      // The parameter is placed right of the panel's pivot by xOffset less half its own width, and
      // below it by yOffset plus half the panel height. The final pivot is returned through x and
      // y.
      x = panel.Attributes.Pivot.X + xOffset - param.Attributes.Bounds.Width * 0.5f;
      y = panel.Attributes.Pivot.Y + yOffset + panel.Attributes.Bounds.Height * 0.5f;

      param.Attributes.Pivot = new System.Drawing.PointF(x, y);

      param.Attributes.ExpireLayout();

      document.AddObject(param, false);

      param.Sources.Add(panel);    // Make connection
      panel.Recipients.Add(param);  // Register it with list
    }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CmIcons.GetConvergerIcon();
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid(CmResources.CONVERGER_GH_ID); }
    }
  }
}
