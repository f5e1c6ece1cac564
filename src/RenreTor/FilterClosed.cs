/*
 * Sorts geometry into closed and open curves. Each item is cast to a Curve, and if that gives a
 * valid curve, the item is sent by IsClosed to the first (closed) or second (open) output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
    public class FilterClosed : GH_Component, KeywordComponent
    {
        public ushort CategoryIndex => 3;

        public FilterClosed()
          : base(aq.쿾퀇(), aq.쿾퀇(), aq.쿾퀇(), aq.쾵(), aq.쿡쿀())
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(aq.쾽쾴(), aq.쾽쾴(), aq.쾽쾴(), GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(aq.쿾쾝(), aq.쿾쾝(), aq.쿾쾝(), GH_ParamAccess.list);
            pManager.AddGeometryParameter(aq.쿾쾴(), aq.쿾쾴(), aq.쿾쾴(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_GeometricGoo> geos = new List<IGH_GeometricGoo>();
            List<IGH_GeometricGoo> open = new List<IGH_GeometricGoo>();
            List<IGH_GeometricGoo> close = new List<IGH_GeometricGoo>();

            DA.GetDataList(0, geos);

            for (int i = 0; i < geos.Count; i++)
            {
                // Items that don't cast to a curve, or cast to an invalid one, go to neither list,
                // so the two outputs together can hold fewer items than the input.
                geos[i].CastTo(out Curve c);

                if (c != null && c.IsValid)
                {
                    if (c.IsClosed)
                    {
                        // The input goo is passed on rather than the cast Curve, so items keep
                        // their original type.
                        close.Add(geos[i]);
                    }
                    else
                    {
                        open.Add(geos[i]);
                    }
                }
            }

            DA.SetDataList(0, close);
            DA.SetDataList(1, open);
        }

        protected override System.Drawing.Bitmap Icon => Resource.Boolean;

        public override Guid ComponentGuid => new Guid(aq.쿾쾳());
    }
}
