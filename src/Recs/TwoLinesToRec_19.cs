/*
 * Builds a single joined curve from exactly two input curves by adding two connecting lines
 * between their endpoints and joining all four. The boolean input chooses the pairing: true
 * connects start to start and end to end, while false crosses them, joining end of first to start
 * of second and start of first to end of second. The chosen mode is shown as the component
 * message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using 촤;

namespace RenreTor.Recs
{
    public class TwoLinesToRec_19 : GH_Component, 촏
    {
        public ushort CategoryIndex => 19;

        public TwoLinesToRec_19()
          : base(a.ar.촠쵾(), a.ar.촠쵾(), a.ar.촠쵾(), a.ar.촤(), a.ar.촠촑())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(a.ar.쵪쵡(), a.ar.쵪쵈(), a.ar.쵪쵈(), GH_ParamAccess.list);
            pManager.AddBooleanParameter(a.ar.쵪쵽(), a.ar.쵪쵽(), a.ar.쵪쵽(), GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(a.ar.촠촑(), a.ar.촠촑(), a.ar.촠촑(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> curves = new List<Curve>();
            // A failed read or any count other than two returns silently with no message, unlike
            // the null check below.
            if (!DA.GetDataList(0, curves) || curves.Count != 2)
                return;
            bool data = true;
            DA.GetData(1, ref data);
            if (data)
            {
                // The message is set before the null check, so the mode still shows when the
                // inputs are rejected.
                base.Message = a.ar.쵪쵽();
            }
            else
            {
                base.Message = a.ar.쵪촚();
            }
            if (curves[0] == null || curves[1] == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, a.ar.쵪촹());
                return;
            }
            Curve curve; Curve item;
            if (data)
            {
                // With A from (0,0) to (10,0) and B from (0,5) to (10,5), true gives connectors
                // (0,0)-(0,5) and (10,0)-(10,5), closing a 10 by 5 rectangle.
                curve = new Line(curves[0].PointAtStart, curves[1].PointAtStart).ToNurbsCurve();
                item = new Line(curves[0].PointAtEnd, curves[1].PointAtEnd).ToNurbsCurve();
            }
            else
            {
                curve = new Line(curves[0].PointAtEnd, curves[1].PointAtStart).ToNurbsCurve();
                item = new Line(curves[0].PointAtStart, curves[1].PointAtEnd).ToNurbsCurve();
            }
            // The connectors are appended to the input list, so JoinCurves receives all four
            // pieces together.
            curves.Add(curve);
            curves.Add(item);
            Curve[] array = Curve.JoinCurves(curves);
            // More than one piece means the ends did not all meet; only the first joined piece is
            // output, together with the warning.
            if (array.Length > 1)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, a.ar.쵪쵥());
            DA.SetData(0, array[0]);
        }

        protected override Bitmap Icon => 쵣.촠촷();
        public override Guid ComponentGuid => new Guid(a.ar.쵪쵋());
    }
}
