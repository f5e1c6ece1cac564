/*
 * Finds the single point where a curve crosses a plane and divides the curve outward from that
 * point at a fixed spacing. The curve, the plane and a positive spacing are read first. The curve
 * parameter at the crossing is passed to brileLor.Evaluate.DivideCurveFromMid, which returns the
 * division parameters. Those parameters are output as numbers, and a frame perpendicular to the
 * curve is built at each of them and output as a plane.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;
using System.Linq;
using TalvaRel.Resources;
using RenreTor.Midi;

namespace TalvaRel
{
    public class DivideCurveFromMidByPlane : GH_Component, ICategoryIndexed
    {
        /// <summary>
        /// Index value reported through ICategoryIndexed.
        /// </summary>
        public ushort CategoryIndex { get; } = 11;
        public DivideCurveFromMidByPlane()
            : base(MyLanguage.DivideCurveFromMidByPlane_Name, MyLanguage.DivideCurveFromMidByPlane_NickName, MyLanguage.DivideCurveFromMidByPlane_Description,
                  MyLanguage.Category, MyLanguage.SubCategory1_Surface)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The curve input reuses the SubCategory1_Surface text for its name, nickname and
            // description.
            pManager.AddCurveParameter(MyLanguage.SubCategory1_Surface, MyLanguage.SubCategory1_Surface, MyLanguage.SubCategory1_Surface, GH_ParamAccess.item);
            pManager.AddPlaneParameter(MyLanguage.DivideCurveFromMidByPlane_Input2Name, MyLanguage.DivideCurveFromMidByPlane_Input2NickName, MyLanguage.DivideCurveFromMidByPlane_Input2Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(MyLanguage.PlanePosInterval_Name, MyLanguage.PlanePosInterval_NickName, MyLanguage.PlanePosInterval_Description, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(MyLanguage.DivideCurveFromMidByPlane_Output1Name, MyLanguage.DivideCurveFromMidByPlane_Output1Name, MyLanguage.DivideCurveFromMidByPlane_Output1Description, GH_ParamAccess.list);
            pManager.AddNumberParameter(MyLanguage.DivideCurveFromMidByPlane_Output2Name, MyLanguage.DivideCurveFromMidByPlane_Output2Name, MyLanguage.DivideCurveFromMidByPlane_Output2Name, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Curve curve = null;
            var pl = Rhino.Geometry.Plane.Unset;
            var interval = 0.0;

            DA.GetData(0, ref curve);
            DA.GetData(1, ref pl);
            DA.GetData(2, ref interval);
            if (curve == null || !pl.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, MyLanguage.InputNullError);
                return;
            }

            // Zero or negative spacing stops the solve before any intersection is computed.
            if (interval <= 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, MyLanguage.InputNullError);
                return;
            }

            // Intersects at a tolerance of 0.000001; each event's ParameterA is the curve
            // parameter at the hit.
            var rst = Rhino.Geometry.Intersect.Intersection.CurvePlane(curve, pl, 0.000001);

            // A curve that misses the plane, touches it twice or lies in it gives a count other
            // than one, so no single middle point exists and the solve stops with an error.
            if (rst == null || rst.Count != 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, MyLanguage.IntervalError);
                return;
            }

            var ts = brileLor.Evaluate.DivideCurveFromMid(curve, rst[0].ParameterA, interval);
            // A null result leaves both outputs empty without adding a message.
            if (ts == null)
                return;

            DA.SetDataList(1, ts);

            // Builds one frame for each parameter in ts, so the plane and number lists have the
            // same length and order.
            DA.SetDataList(0, ts.Select(c => GetPlane(curve, c)));
        }
        Rhino.Geometry.Plane GetPlane(Rhino.Geometry.Curve c, double t)
        {
            // The bool returned by PerpendicularFrameAt is not checked; the out plane is returned
            // either way.
            c.PerpendicularFrameAt(t, out Rhino.Geometry.Plane pl);
            return pl;
        }
        protected override Bitmap Icon => Resources.MyImportance.ConvertLine;
        public override Guid ComponentGuid => new Guid(MyLanguage.DivideCurveFromMidByPlane_Guid);
    }
}
