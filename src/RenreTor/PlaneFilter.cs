/*
 * Splits items by which side of a plane they lie on. Each item is turned into geometry by
 * BOUtil.PointCasting.GetPoint, and its bounding-box centre is evaluated against the plane. The
 * original item then goes to the front or back output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
    public class PlaneFilter : GH_Component, KeywordComponent
    {
        public ushort CategoryIndex => 7;

        public PlaneFilter()
          : base(aq.쿾쿜(), aq.쿾퀁(), aq.쿾쿜(), aq.쾵(), aq.쿡쿀())
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(aq.쿾쿤(), aq.쿾쿤(), aq.쿾쿯(), GH_ParamAccess.list);
            pManager.AddPlaneParameter(aq.쿾쿢(), aq.쿾쿢(), aq.쿾쿢(), GH_ParamAccess.item, Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(aq.쿾퀋(), aq.쿾퀋(), aq.쿾쾢(), GH_ParamAccess.list);
            pManager.AddGeometryParameter(aq.쿾퀘(), aq.쿾퀘(), aq.쿾쾶(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_Goo> datas = new List<IGH_Goo>();
            Plane filter = Plane.WorldXY;

            // A missing item list or plane ends the solve early and leaves both outputs empty.
            if(!DA.GetDataList(0, datas))
            {
                return;
            }

            if (!DA.GetData(1, ref filter))
            {
                return;
            }

            Message = aq.쾨();

            List<IGH_Goo> front = new List<IGH_Goo>();
            List<IGH_Goo> back = new List<IGH_Goo>();

            foreach(var data in datas)
            {
                // Items that yield no geometry are skipped and appear in neither output.
                var g = BOUtil.PointCasting.GetPoint(data);
                if (g == null) { continue; }
                // ValueAt evaluates the plane equation at the centre, which is positive on the
                // normal side. With WorldXY, a centre at Z = 3 gives 3 and goes to front. A centre
                // at Z = 0 or below goes to back, so items on the plane count as back.
                if (filter.ValueAt(g.GetBoundingBox(false).Center) > 0)
                {
                    front.Add(data);
                }
                else
                {
                    back.Add(data);
                }
            }
            DA.SetDataList(0, front);
            DA.SetDataList(1, back);
        }

        protected override System.Drawing.Bitmap Icon => Resource.Vector;

        public override Guid ComponentGuid => new Guid(aq.쿾퀎());
    }
}
