/*
 * Filters a list of geometry by area, keeping items whose area lies between a minimum and a
 * maximum. SolveInstance reads and adjusts the two bounds, then gets one area per item through
 * GetArea. Kept geometry goes to the first output, and the optional data items at the same indices
 * go to the second. Every computed area, kept or not, goes to the third.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;
using Rhino.Geometry;
using System.Linq;
using RenreTor.Midi;
using TextResources;

namespace RenreTor
{
    public class FilterByArea : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex
        {
            get { return 0; }
        }

        public FilterByArea()
          : base(Strings.FilterByAreaName(), Strings.FilterByAreaName(), Strings.FilterByAreaName(), Strings.Category(), Strings.FilterGroup())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(Strings.GeometryInputName(), Strings.GeometryInputName(), Strings.GeometryInputDescription(), GH_ParamAccess.list);
            pManager.AddNumberParameter(Strings.MinAreaName(), Strings.MinAreaName(), Strings.MinAreaDescription(), GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Strings.MaxAreaName(), Strings.MaxAreaName(), Strings.MaxAreaDescription(), GH_ParamAccess.item, 0);
            pManager.AddGenericParameter(Strings.OtherData(), Strings.OtherData(), Strings.OtherData(), GH_ParamAccess.list);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Strings.FilteredGeometry(), Strings.FilteredGeometry(), Strings.FilteredGeometry(), GH_ParamAccess.list);
            pManager.AddGenericParameter(Strings.OtherData(), Strings.OtherData(), Strings.OtherData(), GH_ParamAccess.list);
            pManager.AddNumberParameter(Strings.Areas(), Strings.Areas(), Strings.Areas(), GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double min_area = 0, max_area = 0;
            DA.GetData<double>(1, ref min_area);
            DA.GetData<double>(2, ref max_area);

            // A negative minimum becomes 0. A maximum of 0 or below, which is also the default,
            // turns into positive infinity, so only the minimum applies.
            min_area = Math.Max(0, min_area);
            if (max_area <= 0)
            {
                max_area = Double.PositiveInfinity;
            }
            else if (max_area < min_area)
            {
                // A maximum below the minimum is raised to it. For example, min 5 and max 3 keep
                // only items whose area is exactly 5.
                max_area = min_area;
            }

            List<IGH_Goo> otherGoo = new List<IGH_Goo>();
            DA.GetDataList(3, otherGoo);
            bool linked = false;
            List<IGH_Goo> other_res = new List<IGH_Goo>();

            List<IGH_GeometricGoo> geos = new List<IGH_GeometricGoo>(),
                goo_res = new List<IGH_GeometricGoo>();
            List<double> areas = new List<double>();
            DA.GetDataList(0, geos);

            // The extra data is carried along only when its count equals the geometry count, so
            // that index i refers to the same item in both lists. With any other count the second
            // output stays empty.
            if (geos.Count == otherGoo.Count)
            {
                linked = true;
            }

            for (int i = 0; i < geos.Count; i++)
            {
                double area = GetArea(geos[i]);
                areas.Add(area);
                // A NaN area fails both comparisons, so items that cannot be measured are dropped
                // here but still appear in the areas list.
                if (area >= min_area && area <= max_area)
                {
                    goo_res.Add(geos[i]);
                    if (linked)
                    {
                        other_res.Add(otherGoo[i]);
                    }
                }
            }

            DA.SetDataList(0, goo_res);
            DA.SetDataList(1, other_res);
            // Areas has one entry per input geometry, in input order, so it lines up with the
            // geometry input rather than with the filtered output.
            DA.SetDataList(2, areas);
        }

        /// <summary>
        /// Tries the casts in order: curve, then Brep, then mesh. A closed planar curve gives the
        /// area it encloses, a Brep gives its surface area and a mesh gives its mesh area. An open
        /// or non-planar curve, or any other geometry, gives NaN.
        /// </summary>
        private double GetArea(IGH_GeometricGoo goo)
        {
            if (goo.CastTo(out Curve crv))
            {
                if (crv.IsClosed && crv.IsPlanar())
                {
                    return AreaMassProperties.Compute(crv).Area;
                }
                else
                {
                    //捕捉偏差严重曲线值
                    return Double.NaN;
                }
            }
            else if (goo.CastTo(out Brep brep))
            {
                return brep.GetArea();
            }
            else if (goo.CastTo(out Mesh mesh))
            {
                return TalvaRel.calreRa.Evaluate.MeshArea(mesh);
            }
            else
            {
                return Double.NaN;
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Icons.FilterByArea(); }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.FilterByAreaGuid()); }
        }
    }
}
