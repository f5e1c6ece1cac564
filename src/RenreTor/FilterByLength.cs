/*
 * Keeps the curves whose length lies in a closed range and carries along matching items from an
 * optional parallel list. The bounds are normalised first, then each curve's length is tested in
 * input order, so both outputs keep the original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
    public class FilterByLength : GH_Component, KeywordComponent
    {
        public ushort CategoryIndex => 2;

        public FilterByLength()
          : base(aq.쿾쿆(), aq.쿾쿆(), aq.쿾쿹(), aq.쾵(), aq.쿡쿀())
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(aq.쾽쾴(), aq.쾽쾴(), aq.쿾쾸(), GH_ParamAccess.list);
            pManager.AddNumberParameter(aq.쿾퀙(), aq.쿾퀙(), aq.쿾쿝(), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(aq.쿾퀉(), aq.쿾퀉(), aq.쿾쾬(), GH_ParamAccess.item, 0.0);
            pManager.AddGenericParameter(aq.쿾쿧(), aq.쿾쿧(), aq.쿾쿧(), GH_ParamAccess.list);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(aq.쾽쾴(), aq.쾽쾴(), aq.쿾쾸(), GH_ParamAccess.list);
            pManager.AddGenericParameter(aq.쿾쿧(), aq.쿾쿧(), aq.쿾쿧(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> curves = new List<Curve>();
            DA.GetDataList(0, curves);

            double min = 0, max = 0;
            DA.GetData(1, ref min);
            DA.GetData(2, ref max);

            // 最小最大値操作
            min = Math.Max(0, min);
            // A max of zero or less means no upper bound, and a max below min is raised to min.
            // Example: min -5 with max 0 becomes the range 0 to double.MaxValue, while min 10 with
            // max 5 keeps only curves exactly 10 long.
            if (max <= 0)
            {
                max = double.MaxValue;
            }
            else if (max < min) 
            {
                max = min;
            }

            List<IGH_Goo> datas = new List<IGH_Goo>();
            DA.GetDataList(3, datas);

            // The extra data is paired up only when its count equals the curve count, with item i
            // going with curve i. Otherwise the second output stays empty even if data was given.
            bool exists = false;
            if (datas.Count == curves.Count)
            {
                exists = true;
            }

            List<Curve> trimCurves = new List<Curve>();
            List<IGH_Goo> targetData = new List<IGH_Goo>();
            for (int i = 0; i < curves.Count; i++)
            {
                double length = curves[i].GetLength();
                // Both ends are inclusive, so a curve exactly at min or max is kept.
                if (length >= min && length <= max)
                {
                    trimCurves.Add(curves[i]);
                    if (exists)
                    {
                        targetData.Add(datas[i]);
                    }
                }
            }

            DA.SetDataList(0, trimCurves);
            DA.SetDataList(1, targetData);
        }

        protected override System.Drawing.Bitmap Icon => Resource.Line;

        public override Guid ComponentGuid => new Guid(aq.쿾퀒());
    }
}
