/*
 * Wraps a curve and a tolerance into a WithinCurveRegionProject object that is output as generic
 * data. The tolerance defaults to 1 and negative values are clamped to 0. The object stores
 * flattened copies of its curves, with every control point's Z set to 0. IsWithin drops a point's
 * Z to 0 as well and reports whether it lies within tolerance of any stored curve. The region is
 * therefore a band around each curve in plan view, not the area a closed curve encloses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace TalvaRel
{
    public class GetCurveRegion : GH_Component, ICategoryIndexed
    {
        #region Setup

        public ushort CategoryIndex
        {
            get { return 5; }
        }

        /// <summary>
        /// Initializes a new instance of the GetCurveRegion class.
        /// </summary>
        public GetCurveRegion()
          : base(WR_Resource1.GetCurveRegion_Title, WR_Resource1.GetCurveRegion_NickName, WR_Resource1.GetCurveRegion_Description, WR_Resource1.WRCategory0, WR_Resource1.SubCategory4)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(WR_Resource1.ExtrdueBeam_InputParam0, WR_Resource1.ExtrdueBeam_InputParam0, WR_Resource1.ExtrdueBeam_InputParam0, GH_ParamAccess.item);
            pManager.AddNumberParameter(WR_Resource1.CvRegion_InParam_Title, WR_Resource1.CvRegion_InParam_Title, WR_Resource1.CvRegion_InParam_Title, GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(WR_Resource1.CvRegion_OutParam_Title, WR_Resource1.CvRegion_OutParam_Title, WR_Resource1.CvRegion_OutParam_Title, GH_ParamAccess.item);
        }
        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            double tol = 1.0;
            DA.GetData(0, ref curve);
            DA.GetData(1, ref tol);
            // A negative tolerance is clamped to 0, which leaves a point counting only if it lies
            // on the flattened curve.
            tol = Math.Max(0.0, tol);

            DA.SetData(0, new WithinCurveRegionProject(curve, tol));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return WR_Resource1.CurveRegionComponentIcon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(WR_Resource1.GetCurveRegion_Guid); }
        }
    }

    /// <summary>
    /// Plan-view proximity test built from one or more curves. All stored curves lie at Z = 0, and
    /// tolerance is the largest distance still counted as within.
    /// </summary>
    public class WithinCurveRegionProject
    {
        public List<NurbsCurve> curves;
        public double tolerance;

        public WithinCurveRegionProject(Curve c, double d)
        {
            // Setting Z to 0 on every control point flattens the NURBS curve onto the world XY
            // plane.
            var nurbsCurve = c.ToNurbsCurve();

            for (int i = 0; i < nurbsCurve.Points.Count; i++)
            {
                Point4d pt = new Point4d();
                nurbsCurve.Points.GetPoint(i, ref pt);
                pt.Z = 0.0;
                nurbsCurve.Points.SetPoint(i, pt);
            }

            curves = new List<NurbsCurve>() { nurbsCurve };
            tolerance = d;
        }

        /// <summary>
        /// Same flattening as the single-curve constructor, applied to each curve in the list.
        /// </summary>
        public WithinCurveRegionProject(List<Curve> cs, double d)
        {
            curves = new List<NurbsCurve>();

            foreach (var c in cs)
            {
                var nurbsCurve = c.ToNurbsCurve();

                for (int i = 0; i < nurbsCurve.Points.Count; i++)
                {
                    Point4d pt = new Point4d();
                    nurbsCurve.Points.GetPoint(i, ref pt);
                    pt.Z = 0.0;
                    nurbsCurve.Points.SetPoint(i, pt);
                }

                curves.Add(nurbsCurve);
            }

            tolerance = d;
        }

        /// <summary>
        /// Point3d is a struct, so zeroing Z changes only this local copy. Example: tolerance 1, a
        /// flattened curve along the X axis, and the point (5, 0.5, 10) become (5, 0.5, 0). That is
        /// 0.5 from the curve, so the method returns true. It returns on the first curve that
        /// matches, and false when no curve matches or the list is empty.
        /// </summary>
        public bool IsWithin(Point3d pt)
        {
            pt.Z = 0.0;
            foreach (var crv in curves)
            {
                // ClosestPoint fails when the curve is farther than tolerance. The distance check
                // then confirms the found point is within range.
                bool check = crv.ClosestPoint(pt, out double t, tolerance) && crv.PointAt(t).DistanceTo(pt) <= tolerance;
                if (check) return true;
            }
            return false;
        }
    }
}
