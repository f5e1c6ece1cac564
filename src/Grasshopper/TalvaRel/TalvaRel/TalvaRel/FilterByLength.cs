/*
 * Filters a list of curves by length, keeps those whose length lies within the min–max range, and
 * passes along matching items from an optional parallel list. Length is each curve's full
 * GetLength value. Unlike the area filter, no measured values are output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using RenreTor.Midi;

namespace TalvaRel
{
    public class FilterByLength : GH_Component, ICategoryIndexed
    {
        #region Setup

        public ushort CategoryIndex
        {
            get { return 2; }
        }

        /// <summary>
        /// Initializes a new instance of the FilterByLength class.
        /// </summary>
        public FilterByLength()
          : base(WR_Resource1.FbLength_Title, WR_Resource1.FbLength_Title, WR_Resource1.FbLength_Description, WR_Resource1.WRCategory0, WR_Resource1.SubCategory4)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(WR_Resource1.Param_InputParam, WR_Resource1.Param_InputParam, WR_Resource1.CvPerim_InputParam, GH_ParamAccess.list);
            pManager.AddNumberParameter(WR_Resource1.InputParam_Min, WR_Resource1.InputParam_Min, WR_Resource1.CvPerim_InputParam2, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(WR_Resource1.InputParam_Max, WR_Resource1.InputParam_Max, WR_Resource1.CvPerim_InputParam1, GH_ParamAccess.item, 0);
            pManager.AddGenericParameter(WR_Resource1.Param_InputPram2, WR_Resource1.Param_InputPram2, WR_Resource1.Param_InputPram2, GH_ParamAccess.list);
            // With the extra list unconnected it reads as empty, so pairing only happens when the
            // input is wired.
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(WR_Resource1.Param_InputParam, WR_Resource1.Param_InputParam, WR_Resource1.CvPerim_InputParam, GH_ParamAccess.list);
            pManager.AddGenericParameter(WR_Resource1.Param_InputPram2, WR_Resource1.Param_InputPram2, WR_Resource1.Param_InputPram2, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var curves = new List<Curve>();
            DA.GetDataList(0, curves);

            double minLength = 0;
            double maxLength = 0;
            DA.GetData(1, ref minLength);
            DA.GetData(2, ref maxLength);

            // A negative minimum becomes 0.
            minLength = Math.Max(0, minLength);
            // A maximum of 0 or less means no upper bound (double.MaxValue). A maximum below the
            // minimum collapses the range to that single length. Example: min 10 and max 4 keep
            // only curves exactly 10 long.
            if (maxLength <= 0) maxLength = double.MaxValue;
            else if (maxLength < minLength) maxLength = minLength;

            var miscList = new List<IGH_Goo>();
            DA.GetDataList(3, miscList);

            bool exCheck = false;
            //check lists
            if (miscList.Count == curves.Count) exCheck = true;

            var outCurves = new List<Curve>();
            var outMiscList = new List<IGH_Goo>();

            for (int i = 0; i < curves.Count; i++)
            {
                double length = curves[i].GetLength();
                // Both bounds are inclusive.
                if (length >= minLength && length <= maxLength)
                {
                    outCurves.Add(curves[i]);
                    if (exCheck) outMiscList.Add(miscList[i]);
                }
            }

            DA.SetDataList(0, outCurves);
            DA.SetDataList(1, outMiscList);
        }
        #endregion

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return WR_Resource1.FilterByLengthComponentIcon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(WR_Resource1.FbLength_Guid); }
        }
    }
}
