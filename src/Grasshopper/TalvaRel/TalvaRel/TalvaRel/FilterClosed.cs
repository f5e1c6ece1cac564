/*
 * Sorts a list of geometry into closed and open curves. The original goo items are output, not the
 * cast curves. Items that do not cast to a curve, or whose curve is not valid, appear in neither
 * output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace TalvaRel
{
    public class FilterClosed : GH_Component, ICategoryIndexed
    {
        #region Setup

        public ushort CategoryIndex
        {
            get { return 3; }
        }

        /// <summary>
        /// Initializes a new instance of the FilterClosed class.
        /// </summary>
        public FilterClosed()
          : base(WR_Resource1.FbClosed_Title, WR_Resource1.FbClosed_Title, WR_Resource1.FbClosed_Title, WR_Resource1.WRCategory0, WR_Resource1.SubCategory4)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(WR_Resource1.Param_InputParam, WR_Resource1.Param_InputParam, WR_Resource1.Param_InputParam, GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(WR_Resource1.FbClosed_OutParam, WR_Resource1.FbClosed_OutParam, WR_Resource1.FbClosed_OutParam, GH_ParamAccess.list);
            pManager.AddGeometryParameter(WR_Resource1.FbOpen_OutParam, WR_Resource1.FbOpen_OutParam, WR_Resource1.FbOpen_OutParam, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var geosGoo = new List<IGH_GeometricGoo>();
            var geosClosedGoo = new List<IGH_GeometricGoo>();
            var geosOpenGoo = new List<IGH_GeometricGoo>();
            DA.GetDataList(0, geosGoo);

            for (int i = 0; i < geosGoo.Count; i++)
            {
                // The result of CastTo is not used. The null check below stands in for it, because
                // a failed cast leaves curve null.
                geosGoo[i].CastTo(out Rhino.Geometry.Curve curve);
                if (curve != null && curve.IsValid)
                {
                    if (curve.IsClosed) geosClosedGoo.Add(geosGoo[i]);
                    else geosOpenGoo.Add(geosGoo[i]);
                }
            }

            DA.SetDataList(0, geosClosedGoo);
            DA.SetDataList(1, geosOpenGoo);
        }

        #endregion

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return WR_Resource1.FilterClosedComponentIcon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(WR_Resource1.FbClosed_Guid); }
        }
    }
}
