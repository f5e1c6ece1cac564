/*
 * Sorts geometry into closed and open curves. Items that do not cast to a curve, or whose curve is
 * invalid, are dropped from both outputs. Each kept item is passed on unchanged, as the original
 * goo rather than the cast curve.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenreTor.Properties;
using RenreTor.Midi;
using Rhino.Geometry;

namespace RenreTor.Filter
{
    public class FilterClosed_3 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 3;

        public FilterClosed_3()
          : base(Resources.FilterClosed_3_Name, Resources.FilterClosed_3_Name, Resources.FilterClosed_3_Name, Resources.TabName, Resources.PanelName)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(Resources.FilterCurveLength_Curves_Name, Resources.FilterCurveLength_Curves_Name, Resources.FilterCurveLength_Curves_Name, GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Resources.FilterClosed_3_True, Resources.FilterClosed_3_True, Resources.FilterClosed_3_True, GH_ParamAccess.list);
            pManager.AddGeometryParameter(Resources.FilterClosed_3_False, Resources.FilterClosed_3_False, Resources.FilterClosed_3_False, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_GeometricGoo> ggoos = new List<IGH_GeometricGoo>();
            List<IGH_GeometricGoo> ggoos_false = new List<IGH_GeometricGoo>();
            List<IGH_GeometricGoo> ggoos_true = new List<IGH_GeometricGoo>();
            DA.GetDataList(0, ggoos);
            for (int i = 0; i < ggoos.Count; i++)
            {
                // The result of the cast is ignored; a failed cast is detected by the null check
                // that follows.
                ggoos[i].CastTo(out Curve curve);
                if (curve is null) { continue; }
                if (!curve.IsValid) { continue; }
                // The first output receives closed curves and the second receives open ones.
                if (curve.IsClosed)
                {
                    ggoos_true.Add(ggoos[i]);
                }
                else
                {
                    ggoos_false.Add(ggoos[i]);
                }
            }

            DA.SetDataList(0, ggoos_true);
            DA.SetDataList(1 , ggoos_false);
        }

        protected override Bitmap Icon => Resources.ClosedFilter_3;

        public override Guid ComponentGuid => new Guid(Resources.Filter_3_Guid);
    }
}
