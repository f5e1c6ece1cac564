/*
 * Maps each input number to a replacement value through a text of rules, one rule per line, and
 * can create a text panel pre-filled with rule text and wired to the rule input. ApplyRules reads
 * the lines in order and returns the result of the first rule whose comparison holds, or NaN when
 * none does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Grasshopper.Kernel;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel.Parameters;
using System.Drawing;
using System.Windows;
using Grasshopper.Kernel.Special;
using 쾵;

namespace RenreTor
{
  public class RuleNumbers : GH_Component, 쾴
  {
    public ushort CategoryIndex
    {
      get { return 10; }
    }
    public RuleNumbers()
      : base(a.aq.쿿쾫(), a.aq.쿿쿗(), a.aq.쿿쿆(), a.aq.쾵(), a.aq.쿡쾡())
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter(a.aq.쿿쿹(), a.aq.쿿쿹(), a.aq.쿿쿹(), GH_ParamAccess.list);
      pManager.AddTextParameter(a.aq.쿿쾸(), a.aq.쿿쾸(), a.aq.쿿퀒(), GH_ParamAccess.item, a.aq.쾨());
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter(a.aq.쿿쿹(), a.aq.쿿쿹(), a.aq.쿿쿹(), GH_ParamAccess.list);
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, a.aq.쿿퀇(), Menu_AddRulePanelClicked);
    }
    /// <summary>
    /// A rule panel is added only when the rule input has no source; otherwise a message box is
    /// shown and nothing changes.
    /// </summary>
    private void Menu_AddRulePanelClicked(object sender, EventArgs e)
    {
      Param_String target = Params.Input[1] as Param_String;
      if (target.SourceCount > 0)
      {
        MessageBox.Show(a.aq.쿿쾝());
        return;
      }
      float compWidth = Attributes.Bounds.Width;
      // The panel is placed one and a half component widths left of the component pivot, at the
      // rule input's pivot height raised by half the component height.
      int startX = (int)Attributes.Pivot.X - (int)(compWidth * 1.5);
      int starty = (int)target.Attributes.Pivot.Y - (int)(Attributes.Bounds.Height / 2);

      GH_Panel ghPanel = new GH_Panel();
      ghPanel.CreateAttributes();
      ghPanel.SetInitCode(a.aq.쿿쾴());
      ghPanel.Attributes.Pivot = new System.Drawing.PointF(startX, starty);
      ghPanel.Attributes.ExpireLayout();

      // The panel is added to the document before it is wired as the rule source, and
      // ExpireSolution then recomputes with its text.
      OnPingDocument().AddObject(ghPanel, false, int.MaxValue);

      target.AddSource(ghPanel);
      ExpireSolution(true);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<double> inDatas = new List<double>();
      string text = a.aq.쾨();

      DA.GetDataList(0, inDatas);
      DA.GetData(1, ref text);

      // Numbers are replaced in place, so output order and count match the input.
      for (int i = 0; i < inDatas.Count; i++)
      {
        inDatas[i] = ApplyRules(inDatas[i], text);
      }

      DA.SetDataList(0, inDatas);

    }

    private double ApplyRules(double value, string textCode)
    {
      double returnValue = double.NaN;
      // Lines are split on '\n' only; a trailing '\r' is accepted by the parse as trailing white
      // space.
      string[] lines = textCode.Split('\n');
      foreach (string line in lines)
      {
        // The threshold is read from the second character up to '=', the result follows '=', and
        // both are parsed with invariant culture. For example, value 7 against a greater-than line
        // with threshold 5 and result 10 returns 10, while value 3 moves on to the next line. Each
        // rule line must contain '=' after its prefix and both numbers must parse, or Substring or
        // Parse throws. Lines with neither prefix are ignored.
        if (line.StartsWith(a.aq.쿾퀙()))
        {
          //Rule greater then
          int index = line.IndexOf('=');
          double rule = double.Parse(line.Substring(1, index - 1), CultureInfo.InvariantCulture);
          returnValue = double.Parse(line.Substring(index + 1), CultureInfo.InvariantCulture);
          if (value > rule)
          {
            return returnValue;
          }
          continue;
        }
        else if (line.StartsWith(a.aq.쿾퀉()))
        {
          //Rule less then
          int index = line.IndexOf('=');
          double rule = double.Parse(line.Substring(1, index - 1), CultureInfo.InvariantCulture);
          returnValue = double.Parse(line.Substring(index + 1), CultureInfo.InvariantCulture);
          if (value < rule)
          {
            return returnValue;
          }
          continue;
        }
      }

      // No matching rule, or empty rule text, yields NaN.
      return double.NaN;
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::쾵.퀓.쿔(); }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid(a.aq.쿿쾳()); }
    }
  }
}
