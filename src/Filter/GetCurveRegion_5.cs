/*
 * Builds a region object from one curve and a tolerance, and passes it on for use as a region
 * input by the contain filter. WithinCurveRegionProject flattens its curves onto world Z = 0. It
 * then reports a point as within when the flattened point lies within the tolerance of any of
 * those curves.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using RenreTor.Properties;
using RenreTor.Midi;

namespace RenreTor.Filter
{
    public class GetCurveRegion_5 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 5;

        public GetCurveRegion_5()
          : base(Resources.CreateCurvedRegion_Name, Resources.CreateCurvedRegion_NickName, Resources.CreateCurvedRegion_Description, Resources.TabName, Resources.PanelName)
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Resources.CreateCurvedRegion_Curves_Name, Resources.CreateCurvedRegion_Curves_Name, Resources.CreateCurvedRegion_Curves_Name, GH_ParamAccess.item);
            pManager.AddNumberParameter(Resources.CreateCurvedRegion_Curves_tole, Resources.CreateCurvedRegion_Curves_tole, Resources.CreateCurvedRegion_Curves_tole, GH_ParamAccess.item,1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Resources.CreateCurvedRegion_Creates, Resources.CreateCurvedRegion_Creates, Resources.CreateCurvedRegion_Creates, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            double tol = 1;
            DA.GetData(0, ref curve);
            DA.GetData(1, ref tol);
            // Negative tolerances are raised to 0; the default of 1 applies when nothing is
            // connected.
            tol = Math.Max(0,tol);
            DA.SetData(0, new WithinCurveRegionProject(curve, tol));
        }

        protected override Bitmap Icon => Resources.WithinCurve;

        public override Guid ComponentGuid => new Guid(Resources.WithinCurve_Guid);
    }
    /// <summary>
    /// Holds curves flattened to Z = 0 together with a distance tolerance. Both fields are public
    /// and can be changed after construction.
    /// </summary>
    public class WithinCurveRegionProject
    {
        public List<NurbsCurve> curves;
        public double tolerance;
        public WithinCurveRegionProject(Curve curve, double tol)
        {
            var nurbs = curve.ToNurbsCurve();
            for (int i = 0; i < nurbs.Points.Count; i++)
            {
                Point4d pt = new Point4d();
                nurbs.Points.GetPoint(i,out pt);
                // Each control point's Z is set to 0, which lays the whole curve flat on the world
                // XY plane.
                pt.Z = 0;
                nurbs.Points.SetPoint(i, pt);
            }
            curves = new List<NurbsCurve>(){ nurbs };
            tolerance = tol;
        }
        /// <summary>
        /// Does the same as the single-curve constructor for each curve in the list, so IsWithin
        /// tests against all of them.
        /// </summary>
        public WithinCurveRegionProject(List<Curve> crvs, double tol)
        {
            curves = new List<NurbsCurve>();
            foreach (var curve in crvs) {
                var nurbs = curve.ToNurbsCurve();
                for (int i = 0; i < nurbs.Points.Count; i++)
                {
                    Point4d pt = new Point4d();
                    nurbs.Points.GetPoint(i, out pt);
                    pt.Z = 0;
                    nurbs.Points.SetPoint(i, pt);
                }
                curves.Add(nurbs);
            }
            tolerance = tol;
        }
        /// <summary>
        /// Drops the point onto Z = 0 and tests its distance to each curve in turn, returning at
        /// the first match. With a tolerance of 1, a point 0.5 from a curve is within. A point 10
        /// units from the curve is not, even if the curve encloses it.
        /// </summary>
        public bool IsWithin(Point3d pt)
        {
            pt.Z = 0;
            foreach (var curve in curves)
            {
                // ClosestPoint fails when the curve is farther than the tolerance. The distance
                // check then confirms that the evaluated point is within range.
                if (curve.ClosestPoint(pt, out var t, tolerance) && curve.PointAt(t).DistanceTo(pt) <= tolerance)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
