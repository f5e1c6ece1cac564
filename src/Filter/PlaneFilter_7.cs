/*
 * Sorts items by which side of a plane the center of their bounding box lies on, with the plane
 * defaulting to world XY. Items that do not cast to geometry are skipped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenreTor.Properties;
using RenreTor.Midi;
using TalvaRel.brasaRo;
using Rhino.Geometry;

namespace RenreTor.Filter
{
    public class PlaneFilter_7 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 7;

        public PlaneFilter_7()
          : base(Resources.CenterFilter_name, Resources.CenterFilter_nickname, Resources.CenterFilter_name, Resources.TabName, Resources.PanelName)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Resources.Filtered_name, Resources.Filtered_name, Resources.Filtered_description, GH_ParamAccess.list);
            pManager.AddPlaneParameter(Resources.Plane_name, Resources.Plane_name, Resources.Plane_name, GH_ParamAccess.item, Plane.WorldXY);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Resources.PlaneFilter_Falses, Resources.PlaneFilter_Falses, Resources.PlaneFilter_Falses_Des, GH_ParamAccess.list);
            pManager.AddGeometryParameter(Resources.PlaneFilter_Trues, Resources.PlaneFilter_Trues, Resources.PlaneFilter_Trues_Des, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Input List
            List<IGH_Goo> geoGoos = new List<IGH_Goo>();
            Plane plane = Plane.WorldXY;
            if (!DA.GetDataList(0, geoGoos)) return;
            // If either input cannot be read, the solve ends with no output.
            if (!DA.GetData(1, ref plane)) return;

            this.Message = Resources.EmptyText;
            List<IGH_Goo> trues = new List<IGH_Goo>();
            List<IGH_Goo> falses = new List<IGH_Goo>();

            foreach (var goo in geoGoos)
            {
                var geo = Cast.CastToGeometryBase(goo);
                if (geo is null) { continue; }

                // ValueAt gives the signed distance along the plane normal. For world XY, a center
                // at z = 2 gives 2 and goes to the first output. Centers on the plane or below it
                // go to the second output. The bounding box is computed in its fast, less accurate
                // form.
                if (plane.ValueAt(geo.GetBoundingBox(false).Center) > 0)
                {
                    trues.Add(goo);
                }
                else
                {
                    falses.Add(goo);
                }
            }
            DA.SetDataList(0, trues);
            DA.SetDataList(1, falses);

        }

        protected override Bitmap Icon => Resources.UpwardFilter;

        public override Guid ComponentGuid => new Guid(Resources.PlaneFilter_Guid);
    }
}
