/*
 * Sends each item of a list to one branch of an output tree, using a colon-separated ratio text
 * and one seeded random draw per item. The ratio text is parsed to numbers and passed to a helper.
 * The first entry of the helper's result is dropped, and the remaining values act as thresholds
 * that the draw is counted against. A lone integer instead asks for that many equal shares.
 * Extract hands the ratio input to a helper along with a box placed half a component width to the
 * left.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using RenreTor;
using RenreTor.norsaDex;
using System;
using 쾵;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;


namespace RenreTor
{
  public class DispatchByProportion : Component_ClickIcon, 쾴
  {
    public ushort CategoryIndex
    {
      get { return 8; }
    }
    public DispatchByProportion()
      : base(a.aq.쿿쾰(), a.aq.쿿쿸(), a.aq.쿿쿻(), a.aq.쾵(), a.aq.쿡쾡())
    {

    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter(a.aq.쿿퀙(), a.aq.쿿퀙(), a.aq.쿿쿝(), GH_ParamAccess.list);
      pManager.AddTextParameter(a.aq.쿿퀉(), a.aq.쿿쾬(), a.aq.쿿쿧(), GH_ParamAccess.item, a.aq.쾨());
      pManager.AddIntegerParameter(a.aq.쿶퀖(), a.aq.쿶퀖(), a.aq.쿶퀖(), GH_ParamAccess.item, 0);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter(a.aq.쿿퀙(), a.aq.쿿퀙(), a.aq.쿿쾾(), GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> inList = new List<IGH_Goo>();

      // An unreadable or empty input list ends the solve with no output set.
      if (!DA.GetDataList(0, inList))
        return;

      if (inList.Count < 1)
        return;

      string ratios = a.aq.쾨();
      if (!DA.GetData(1, ref ratios))
        return;

      // Parts that fail to parse with the current culture are skipped silently, so "1:x:2" gives
      // [1, 2].
      List<double> doublesSource = new List<double>();
      foreach (string s in ratios.Split(':'))
      {
        double d;
        if (double.TryParse(s, out d))
        {
          doublesSource.Add(d);
        }
      }
      if (doublesSource.Count == 0)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, a.aq.쿿쿙());
        return;
      }
      // A single number is accepted only when the whole text is an integer: "3" becomes three
      // equal shares [1, 1, 1], while "2.5" reports an error.
      if (doublesSource.Count == 1)
      {
        int numLoopCount;
        if (int.TryParse(ratios, out numLoopCount))
        {
          doublesSource.Clear();
          for (int i = 0; i < numLoopCount; i++)
          {
            doublesSource.Add(1.0);
          }
        }
        else
        {
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, a.aq.쿿쿼());
          return;
        }
      }
      // The seed is optional, and the generator is rebuilt on every solve, so the same seed and
      // input always reproduce the same dispatch.
      int seed = 0;
      DA.GetData(2, ref seed);
      Random rand = new Random(seed);

      // Removing the first entry leaves one threshold fewer than there are ratios, so n ratios
      // give branch paths 0 to n-1.
      doublesSource = global::쾵.쿀.쾵(doublesSource);
      doublesSource.RemoveAt(0);
      double[] doubles = doublesSource.ToArray();

      DataTree<IGH_Goo> outdataTree = new DataTree<IGH_Goo>();

      foreach (IGH_Goo goo in inList)
      {
        // NextDouble lies in [0, 1), and the branch index is the number of thresholds the draw
        // exceeds: thresholds [0.25, 0.75] and a draw of 0.5 give path {1}.
        double randomProp = rand.NextDouble();

        int column = 0;
        foreach (double d in doubles)
        {
          if (randomProp > d)
          {
            column++;
          }
        }
        outdataTree.Add(goo, new GH_Path(column));
      }
      DA.SetDataTree(0, outdataTree);
    }

    public override void Extract(float paramHeight, float componentWidth, GH_Document document)
    {
      string text = a.aq.쿿쾷();
      global::쾵.쿹.쾵(document, base.Params.Input[1], text, -componentWidth * 0.5f, 0f, componentWidth, paramHeight, out float terX, out float terY, out GH_Panel panel);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::쾵.퀓.쾾(); }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid(a.aq.쿿쿬()); }
    }
  }
}
