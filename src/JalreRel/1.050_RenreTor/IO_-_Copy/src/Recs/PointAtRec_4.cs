/*
 * Maps two optional points onto a rectangle outline. The first point's X and Y are treated as
 * coordinates within the outline. The second point is projected onto the outline through
 * MRecTransform.Project. Both inputs default to Point3d.Unset, and any point that is not mapped is
 * passed through unchanged.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Recs
{
    public class PointAtRec_4 : GH_Component, ILoad
    {
        public ushort CategoryIndex => 4;

        public PointAtRec_4()
          : base(ComponentLang._0X3F9D, ComponentLang._0X3F9E, ComponentLang._0XCD44, CCategory._0XD83E, CCategory._0X339C)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ComponentLang._0X339D, ComponentLang._0X339C, ComponentLang._0X339D, GH_ParamAccess.item);
            pManager.AddPointParameter(ComponentLang._0XCD53, ComponentLang._0XCD53, ComponentLang._0XCD53, GH_ParamAccess.item, Point3d.Unset);
            pManager.AddPointParameter(ComponentLang._0X3FAF, ComponentLang._0X3FAF, ComponentLang._0X3FAF, GH_ParamAccess.item, Point3d.Unset);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter(ComponentLang._0XCD56, ComponentLang._0XCD56, ComponentLang._0XCD55, GH_ParamAccess.item);
            pManager.AddPointParameter(ComponentLang._0XCD58, ComponentLang._0XCD58, ComponentLang._0X3FA1, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            DA.GetData(0, ref curve);
            Point3d p0 = Point3d.Unset, p1 = Point3d.Unset;
            DA.GetData(1, ref p0);
            DA.GetData(2, ref p1);

            // If the curve does not convert to a polyline, neither point is transformed and both
            // go out exactly as read.
            Polyline poly = curve.ToPolyline();
            if (poly != null)
            {
                // Only p0.X and p0.Y are passed as the two parameters, so its Z is ignored. An
                // unconnected input stays Unset, fails IsValid and is emitted as Unset.
                if (p0.IsValid) p0 = MRecTransform.ApplyUV(poly, p0.X, p0.Y);
                if (p1.IsValid) p1 = MRecTransform.Project(poly, p1);
            }

            DA.SetData(0, p0);
            DA.SetData(1, p1);
        }

        protected override Bitmap Icon => CBitmap._0X1205;

        public override Guid ComponentGuid => new Guid(ComponentLang._0X5749);
    }
}
