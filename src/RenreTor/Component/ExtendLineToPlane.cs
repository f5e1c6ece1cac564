/*
 * Moves the end of a curve's start-to-end chord onto a plane and outputs the new line and the
 * point where it meets the plane. Only the curve's two end points are used, so the curve's shape
 * between them plays no part in the result.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Commands;
using System;
using System.Drawing;
using System.Windows.Forms;
using TalvaRel.Resources;

namespace TalvaRel
{
    public class ExtendLineToPlane : GH_Component, ICategoryComponent
    {
        public ushort CategoryIndex { get; } = 12;
        public ExtendLineToPlane()
            : base(MyLanguage.ExtendLine_Name, MyLanguage.ExtendLine_NickName, MyLanguage.ExtendLine_Description,
                  MyLanguage.Category, MyLanguage.SubCategory1_Surface)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(MyLanguage.Curve_Name, MyLanguage.Curve_Name, MyLanguage.Curve_Description, GH_ParamAccess.item);
            // WorldXY is used when no plane is supplied.
            pManager.AddPlaneParameter(MyLanguage.Plane_Name, MyLanguage.Plane_Name, MyLanguage.Plane_Description, GH_ParamAccess.item, Rhino.Geometry.Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(MyLanguage.Curve_Name, MyLanguage.Curve_Name, MyLanguage.Curve_Description_O, GH_ParamAccess.item);
            pManager.AddPointParameter(MyLanguage.Point_Name, MyLanguage.Point_Name, MyLanguage.Point_Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Curve curve = null;
            Rhino.Geometry.Plane pl = Rhino.Geometry.Plane.Unset;

            DA.GetData(0, ref curve);
            DA.GetData(1, ref pl);
            if (curve == null)
                return;
            // Straight chord from the start point to the end point.
            var li = new Rhino.Geometry.Line(curve.PointAtStart, curve.PointAtEnd);
            // LinePlane gives t along the chord, 0 at From and 1 at To. For example, (0,0,0) to
            // (0,0,1) against WorldXY moved to z = 3 gives t = 3. A chord parallel to the plane
            // gives false, and nothing is output.
            if(Rhino.Geometry.Intersect.Intersection.LinePlane(li, pl, out double t))
            {
                // Any t is accepted: above 1 lengthens the chord, between 0 and 1 shortens it, and
                // below 0 puts the end behind the start. With t = 3 the new To is (0,0,3).
                li.To = li.PointAt(t);
                DA.SetData(0,new Rhino.Geometry.LineCurve(li) );
                DA.SetData(1,li.To);
            }
        }
        protected override Bitmap Icon => Resources.MyImportance.Extend;
        public override Guid ComponentGuid => new Guid(MyLanguage.ExtendLine_Guid);
    }
}
