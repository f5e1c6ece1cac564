/*
 * Filters a list of geometry by area, keeping items whose area falls between a minimum and a
 * maximum and carrying along a parallel list of data items. SolveInstance normalizes the bounds,
 * measures each item through GetArea, and writes three outputs: the kept geometry, the matching
 * data, and the area of every input item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenreTor.Properties;
using RenreTor.Common;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel.Data;

namespace RenreTor.Filter
{
    public class FilterByArea_0 : GH_Component, ICategorized
    {
        public ushort CategoryIndex => 0;

        public FilterByArea_0()
          : base(Resources.FilterByArea_0_Name, Resources.FilterByArea_0_Name, Resources.FilterByArea_0_Name, Resources.TabName, Resources.PanelName)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(Resources.FilterByArea_0_Geo_Name, Resources.FilterByArea_0_Geo_Nick, Resources.FilterByArea_0_Geo_Des, GH_ParamAccess.list);
            pManager.AddNumberParameter(Resources.FilterByArea_0_Min_Name, Resources.FilterByArea_0_Min_Nick, Resources.FilterByArea_0_Min_Des, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Resources.FilterByArea_0_Max_Name, Resources.FilterByArea_0_Max_Nick, Resources.FilterByArea_0_Max_Des, GH_ParamAccess.item, 0);
            pManager.AddGenericParameter(Resources.FilterByArea_0_Data_Name, Resources.FilterByArea_0_Data_Nick, Resources.FilterByArea_0_Data_Des, GH_ParamAccess.list);
            // The data input is optional; when it is left empty, its count differs from the
            // geometry count and the data output stays empty.
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Resources.FilterByArea_0_GeoOut_Name, Resources.FilterByArea_0_GeoOut_Name, Resources.FilterByArea_0_GeoOut_Name, GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.FilterByArea_0_Data_Name, Resources.FilterByArea_0_Data_Name, Resources.FilterByArea_0_Data_Name, GH_ParamAccess.list);
            pManager.AddNumberParameter(Resources.FilterByArea_0_Area_Name, Resources.FilterByArea_0_Area_Name, Resources.FilterByArea_0_Area_Name, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double min = 0, max = 0;
            DA.GetData(1, ref min);
            DA.GetData(2, ref max);
            // Negative minimums are raised to 0. A maximum of 0 or less means there is no upper
            // bound. A maximum below the minimum is raised to the minimum, so min 5 and max 3 keep
            // only areas of exactly 5.
            min = Math.Max(0, min);
            if (max <= 0)
            {
                max = Double.PositiveInfinity;
            }
            else if (max < min)
            {
                max = min;
            }


            List<IGH_Goo> data = new List<IGH_Goo>();
            DA.GetDataList(3, data);

            bool dataMode = false;
            List<IGH_Goo> forReturnData = new List<IGH_Goo>();
            List<IGH_GeometricGoo> geos = new List<IGH_GeometricGoo>();
            List<double> areas = new List<double>();
            DA.GetDataList(0, geos);
            List<IGH_GeometricGoo> forReturnGeo = new List<IGH_GeometricGoo>();
            // Data is paired with geometry only when the two lists have the same length. Any other
            // length leaves the data output empty.
            if (geos.Count == data.Count) { dataMode = true; }
            for (int i = 0; i < geos.Count; i++)
            {
                double foundArea = GetArea(geos[i]);
                // Every area is recorded, including NaN, so this output lines up index by index
                // with the geometry input, not with the filtered output.
                areas.Add(foundArea);
                // A NaN area fails both comparisons, so unmeasurable items are always dropped.
                if (foundArea >= min && foundArea <= max)
                {
                    forReturnGeo.Add(geos[i]);
                    if (dataMode) { forReturnData.Add(data[i]); }
                }
            }

            DA.SetDataList(0, forReturnGeo);
            DA.SetDataList(1, forReturnData);
            DA.SetDataList(2, areas);
        }

        private double GetArea(IGH_GeometricGoo goo)
        {
            // Curves are checked first. Only closed planar curves have an enclosed area; open or
            // non-planar curves give NaN and are not tried as Brep or Mesh.
            if (goo.CastTo(out Curve crv))
            {
                if (crv.IsClosed && crv.IsPlanar())
                    return AreaMassProperties.Compute(crv).Area;
                return Double.NaN;
            }
            if (goo.CastTo(out Brep brep))
                return brep.GetArea();
            if (goo.CastTo(out Mesh mesh))
                return MeshUtility.GetArea(mesh);
            // Geometry that casts to none of curve, Brep or mesh gets NaN and is filtered out.
            return Double.NaN;
        }

        protected override Bitmap Icon => Resources.FilterByArea_0;

        public override Guid ComponentGuid => new Guid(Resources.FilterByArea_0_Guid);
    }
}
