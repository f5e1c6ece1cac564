/*
 * Lightly shuffles a list by swapping random pairs of items, with the number of swaps set as a
 * fraction of the list length. The fraction is clamped to [0, 1], the seed makes the result
 * repeatable, and the component message shows how many swaps were made.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using 쾵;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor
{
  public class JitterList : GH_Component, 쾴
  {
    public ushort CategoryIndex
    {
      get { return 11; }
    }
    public JitterList()
      : base(a.aq.쿿쿤(), a.aq.쿿쿤(), a.aq.쿿쿤(), a.aq.쾵(), a.aq.쿡쾡())
    {
    }

    public override void AddedToDocument(GH_Document document)
    {
      global::쾵.쾳.쾽();

      if (global::쾵.쿉.yb)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, a.aq.쿡쿢());
      }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter(a.aq.쿶쾞(), a.aq.쿶쾞(), a.aq.쿶쾞(), GH_ParamAccess.list);
      pManager.AddNumberParameter(a.aq.쿾퀜(), a.aq.쿾퀜(), a.aq.쿿쿯(), GH_ParamAccess.item, 0.05);
      pManager.AddIntegerParameter(a.aq.쿶퀖(), a.aq.쿶퀖(), a.aq.쿶퀖(), GH_ParamAccess.item, 0);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter(a.aq.쿿쿥(), a.aq.쿿쿥(), a.aq.쿿쿥(), GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> inList = new List<IGH_Goo>();
      DA.GetDataList(0, inList);

      double jitter = 0.05;
      int seed = 0;

      // The message is reset first, so an empty list shows no swap count left over from an earlier
      // solve.
      Message = a.aq.쾨();
      DA.GetData(1, ref jitter);
      DA.GetData(2, ref seed);

      if (jitter < 0)
        jitter = 0;
      if (jitter > 1)
        jitter = 1;

      int count = inList.Count;

      if (count > 0)
      {
        Random rng = new Random(seed);

        // The swap count truncates: 20 items at 0.05 give 1 swap, 10 items at 0.05 give 0, and a
        // jitter of 1 gives as many swaps as there are items.
        int maxRandomCounter = (int)(count * jitter);

        Message = a.aq.쿿쾧() + maxRandomCounter.ToString();

        int ran = 0;
        while (ran++ < maxRandomCounter)
        {
          // Both indices are drawn independently, so a pair may coincide and leave that step
          // without effect; the list length never changes.
          int indexA = rng.Next(0, count);
          int indexB = rng.Next(0, count);

          IGH_Goo swapTemp = inList[indexA];
          inList[indexA] = inList[indexB];
          inList[indexB] = swapTemp;
        }
      }

      DA.SetDataList(0, inList);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::쾵.퀓.쿓(); }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid(a.aq.쿿쿏()); }
    }
  }
}
