/*
 * Filters a list of curves by length, keeping curves whose length lies between a minimum and a
 * maximum. It also keeps the items of an optional data list at the same indices, provided that
 * list has one item per curve. The bounds are normalized first, and each curve is then measured
 * and compared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenreTor.Properties;
using RenreTor.Common;
using Rhino.Geometry;

namespace RenreTor.Filter
{
    public class FilterByLength_2 : GH_Component, ICategorized
    {
        public ushort CategoryIndex => 2;

        public FilterByLength_2()
          : base(Resources.FilterByLength_2_Name, Resources.FilterByLength_2_Name, Resources.FilterByLength_2_Description, Resources.TabName, Resources.PanelName)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Resources.FilterCurveLength_Curves_Name, Resources.FilterCurveLength_Curves_NickName, Resources.FilterCurveLength_Curves_Des, GH_ParamAccess.list);
            pManager.AddNumberParameter(Resources.FilterCurveLength_Min_Name, Resources.FilterCurveLength_Min_Nick, Resources.FilterCurveLength_Min_Des, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Resources.FilterCurveLength_Max_Name, Resources.FilterCurveLength_Max_Nick, Resources.FilterCurveLength_Max_Des, GH_ParamAccess.item, 0);
            pManager.AddGenericParameter(Resources.FilterByArea_0_Data_Name, Resources.FilterByArea_0_Data_Nick, Resources.FilterByArea_0_Data_Des, GH_ParamAccess.list);
            // The data input is optional; a missing or mismatched data list simply gives an empty
            // data output.
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Resources.FilterCurveLength_Curves_Name, Resources.FilterCurveLength_Curves_Name, Resources.FilterCurveLength_Curves_Des, GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.FilterByArea_0_Data_Name, Resources.FilterByArea_0_Data_Name, Resources.FilterByArea_0_Data_Name, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> crvs = new List<Curve>();
            DA.GetDataList(0, crvs);
            double min = 0, max = 0;
            DA.GetData(1, ref min);
            DA.GetData(2, ref max);
            // Negative minimums become 0. A maximum of 0 or less removes the upper bound, so min 2
            // and max 0 keep every curve of length 2 or more. A maximum below the minimum is
            // raised to the minimum.
            min = Math.Max(0, min);
            if (max <= 0)
            {
                max = Double.MaxValue;
            }
            else if (max < min)
            {
                max = min;
            }

            List<IGH_Goo> data = new List<IGH_Goo>();
            DA.GetDataList(3, data);
            bool hasdata = false;
            // Data is carried only when its count equals the curve count, because the same index i
            // is used for both lists.
            if (data.Count == crvs.Count) { hasdata = true; }

            List<Curve> curves = new List<Curve>();
            List<IGH_Goo> data_forout = new List<IGH_Goo>();
            for (int i = 0; i < crvs.Count; i++)
            {
                double crvLength = crvs[i].GetLength();
                if (crvLength >= min && crvLength <= max)
                {
                    curves.Add(crvs[i]);
                    if (hasdata)
                    {
                        data_forout.Add(data[i]);
                    }
                }
            }

            DA.SetDataList(0, curves);
            DA.SetDataList(1, data_forout);
        }

        protected override Bitmap Icon => Resources.FilterByLength_2;

        public override Guid ComponentGuid => new Guid(Resources.FilterByLength_2_Guid);
    }
}
