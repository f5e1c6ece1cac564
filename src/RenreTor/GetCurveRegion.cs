/*
 * Builds a reusable test for whether a point lies near a curve when both are seen from above. The
 * component clamps the tolerance to zero or more and outputs a WithinCurveRegionProject. That
 * object flattens its curves to Z = 0 once, when it is built, so IsWithin only flattens the query
 * point and measures plan distance.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace RenreTor
{
    public class GetCurveRegion : GH_Component, KeywordComponent
    {
        public ushort CategoryIndex => 5;

        public GetCurveRegion()
          : base(aq.쿾쾡(), aq.쿾쿓(), aq.쿾쿖(), aq.쾵(), aq.쿡쿀())
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(aq.쿡퀋(), aq.쿡퀋(), aq.쿡퀋(), GH_ParamAccess.item);
            pManager.AddNumberParameter(aq.쿾쿎(), aq.쿾쿎(), aq.쿾쿎(), GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(aq.쿾쾱(), aq.쿾쾱(), aq.쿾쾱(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            double tolerance = 1;
            DA.GetData(0, ref curve);
            DA.GetData(1, ref tolerance);

            tolerance = Math.Max(0, tolerance);

            DA.SetData(0, new WithinCurveRegionProject( curve, tolerance));
        }

        protected override System.Drawing.Bitmap Icon => Resource.Boundary;

        public override Guid ComponentGuid => new Guid(aq.쿾쿵());
    }

    /// <summary>
    /// Holds NURBS copies of curves flattened onto the world XY plane, plus a distance tolerance.
    /// The two constructors differ only in flattening one curve or a list of curves.
    /// </summary>
    public class WithinCurveRegionProject
    {
        public List<NurbsCurve> curves;
        public double tolerance;
        public WithinCurveRegionProject(Curve c, double d)
        {
            NurbsCurve n = c.ToNurbsCurve();
            for(int i=0;i<n.Points.Count;i++)
            {
                // Zeroing the Z of each control point leaves X, Y and weight alone, so the plan
                // shape is unchanged and only the height is removed.
                n.Points.GetPoint(i, out Point4d pt);
                pt.Z = 0;
                n.Points.SetPoint(i, pt);
            }
            curves = new List<NurbsCurve>() { n };
            tolerance = d;
        }
        public WithinCurveRegionProject(List<Curve> cs, double d)
        {
            curves = new List<NurbsCurve>();
            foreach (Curve c in cs)
            {
                NurbsCurve n = c.ToNurbsCurve();
                for (int i = 0; i < n.Points.Count; i++)
                {
                    n.Points.GetPoint(i, out Point4d pt);
                    pt.Z = 0;
                    n.Points.SetPoint(i, pt);
                }
                curves.Add(n);
            }
            tolerance = d;
        }
        /// <summary>
        /// Returns true as soon as any flattened curve comes within tolerance of the point in plan.
        /// Example: with tolerance 1 and a curve along the X axis, the point (0.5, 0, 10) flattens
        /// to (0.5, 0, 0), which is 0.5 away, so the result is true.
        /// </summary>
        public bool IsWithin(Point3d pt)
        {
            pt.Z = 0;
            foreach(var c in curves)
            {
                if(c.ClosestPoint(pt,out double t, tolerance) && c.PointAt(t).DistanceTo(pt) <= tolerance)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
