/*
 * Filters a list of geometry by area, keeps the items whose area lies within the min–max range,
 * and passes along matching items from an optional parallel list. GetArea measures closed planar
 * curves with AreaMassProperties, breps with GetArea and meshes with MeshMeasure.mMeshArea.
 * Anything else, including open or non-planar curves, gets NaN. NaN fails both range comparisons,
 * so such items are dropped. Every input's area is still reported on the third output, whether or
 * not the item was kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace TalvaRel
{
    public class FilterByArea : GH_Component, ICategoryIndexed
    {
        #region Setup

        public ushort CategoryIndex
        {
            get { return 0; }
        }

        /// <summary>
        /// Initializes a new instance of the FilterByArea class.
        /// </summary>
        public FilterByArea()
          : base(WR_Resource1.FbArea_Title, WR_Resource1.FbArea_Title, WR_Resource1.FbArea_Title, WR_Resource1.WRCategory0, WR_Resource1.SubCategory4)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(WR_Resource1.Param_InputPram1, WR_Resource1.Param_InputPram1, WR_Resource1.FbArea_InputParam0, GH_ParamAccess.list);
            pManager.AddNumberParameter(WR_Resource1.InputParam_Min, WR_Resource1.InputParam_Min, WR_Resource1.CvPerim_InputParam2, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(WR_Resource1.InputParam_Max, WR_Resource1.InputParam_Max, WR_Resource1.CvPerim_InputParam1, GH_ParamAccess.item, 0);
            pManager.AddGenericParameter(WR_Resource1.Param_InputPram2, WR_Resource1.Param_InputPram2, WR_Resource1.Param_InputPram2, GH_ParamAccess.list);
            // The extra list is optional; with nothing connected it reads as empty, and the second
            // output stays empty.
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(WR_Resource1.Fb_OutputParam0, WR_Resource1.Fb_OutputParam0, WR_Resource1.Fb_OutputParam0, GH_ParamAccess.list);
            pManager.AddGenericParameter(WR_Resource1.Param_InputPram2, WR_Resource1.Param_InputPram2, WR_Resource1.Param_InputPram2, GH_ParamAccess.list);
            pManager.AddNumberParameter(WR_Resource1.Fb_OutputParam2, WR_Resource1.Fb_OutputParam2, WR_Resource1.Fb_OutputParam2, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double minArea = 0;
            double maxArea = 0;
            DA.GetData(1, ref minArea);
            DA.GetData(2, ref maxArea);

            // A negative minimum is treated as 0.
            minArea = Math.Max(0, minArea);
            // A maximum of 0 or less means no upper bound. A maximum below the minimum collapses
            // the range to the minimum itself. Example: min 5 and max 3 keep only areas of exactly
            // 5.
            if (maxArea <= 0) maxArea = double.PositiveInfinity;
            else if (maxArea < minArea) maxArea = minArea;

            var miscList = new List<IGH_Goo>();
            DA.GetDataList(3, miscList);

            bool exCheck = false;
            var outMiscList = new List<IGH_Goo>();
            var outGeosList = new List<IGH_GeometricGoo>();
            var outLengths = new List<double>();

            DA.GetDataList(0, outGeosList);

            var withinGeos = new List<IGH_GeometricGoo>();
            //check lists
            if (outGeosList.Count == miscList.Count) exCheck = true;

            for (int i = 0; i < outGeosList.Count; i++)
            {
                double area = GetArea(outGeosList[i]);
                // An area is recorded for every input, so this output lines up index for index
                // with the input list rather than with the filtered one.
                outLengths.Add(area);

                // Both bounds are inclusive.
                if (area >= minArea && area <= maxArea)
                {
                    withinGeos.Add(outGeosList[i]);
                    if (exCheck) outMiscList.Add(miscList[i]);
                }
            }

            DA.SetDataList(0, withinGeos);
            DA.SetDataList(1, outMiscList);
            DA.SetDataList(2, outLengths);
        }

        /// <summary>
        /// The cast order decides the measure. A goo that casts to a curve is judged as a curve
        /// only, and a non-closed or non-planar curve returns NaN without trying the brep or mesh
        /// cases.
        /// </summary>
        private double GetArea(IGH_GeometricGoo goo)
        {
            if (goo.CastTo(out Rhino.Geometry.Curve curve))
            {
                if (curve.IsClosed && curve.IsPlanar())
                {
                    return Rhino.Geometry.AreaMassProperties.Compute(curve).Area;
                }
                return double.NaN;
            }
            else if (goo.CastTo(out Rhino.Geometry.Brep brep))
            {
                return brep.GetArea();
            }
            else if (goo.CastTo(out Rhino.Geometry.Mesh mesh))
            {
                return MeshMeasure.mMeshArea(mesh);
            }
            else
            {
                return double.NaN;
            }
        }

        #endregion


        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return WR_Resource1.FilterByAreaComponentIcon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(WR_Resource1.FbArea_Guid); }
        }
    }
}
