/*
 * Closes two input curves into one outline by adding two connecting lines and joining all four.
 * Exactly two curves are required; any other count returns with no output and no message. The sync
 * flag sets which end points are connected and is shown in the component message. If joining
 * produces more than one curve, a remark is added and only the first result is output.
 */
using RenreTor.Properties;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    public class TwoLinesToRec : GH_Component, AbbrevationUtils.I_DevAbbreviator
    {
        public ushort CategoryIndex => 19;

        public TwoLinesToRec() : base(Defs.TwoLinesToRec.Name, Defs.TwoLinesToRec.Name, Defs.TwoLinesToRec.Name, Defs.Tabs.RenreTor, Defs.SubCategories.CurvePoint) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // List access, because the component needs both curves at once to pair their end
            // points.
            pManager.AddCurveParameter(Defs.TwoLinesToRec.input_CRV, Defs.TwoLinesToRec.input_CRVNickname,Defs.TwoLinesToRec.input_CRVNickname,GH_ParamAccess.list);
            pManager.AddBooleanParameter(Defs.TwoLinesToRec.input_sync, Defs.TwoLinesToRec.input_sync, Defs.TwoLinesToRec.input_sync, GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.SubCategories.CurvePoint, Defs.SubCategories.CurvePoint, Defs.SubCategories.CurvePoint, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //get data
            List<Curve> input_CRV = new List<Curve>();
            if (!DA.GetDataList<Curve>(0, input_CRV) || input_CRV.Count != 2)
                return;
            Boolean sync = true;
            DA.GetData(Defs.TwoLinesToRec.input_sync, ref sync);

            // The component message is set before the null check, so it shows the current mode
            // even when the solve then stops.
            if (sync)
            { Message = Defs.TwoLinesToRec.input_sync; }
            else
                Message = Defs.TwoLinesToRec.message_Async;

            if (input_CRV[0] == null || input_CRV[1] == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Defs.TwoLinesToRec.Warning_invlaidCurve);
                return; }

            Curve edge1 = null;
            Curve edge2 = null;
            //for parallel
            if (sync)
            {
                // Sync joins start to start and end to end. For A from (0,0) to (4,0) and B from
                // (0,2) to (4,2), this adds (0,0)-(0,2) and (4,0)-(4,2), which closes into a
                // rectangle.
                edge1 = new Line(input_CRV[0].PointAtStart, input_CRV[1].PointAtStart).ToNurbsCurve();
                edge2 = new Line(input_CRV[0].PointAtEnd, input_CRV[1].PointAtEnd).ToNurbsCurve();
            }
            //for交叉
            if (!sync)
            {
                // The crossed mode joins A's end to B's start and A's start to B's end. It suits a
                // second curve drawn in the opposite direction, such as B from (4,2) to (0,2).
                edge1 = new Line(input_CRV[0].PointAtEnd, input_CRV[1].PointAtStart).ToNurbsCurve();
                edge2 = new Line(input_CRV[0].PointAtStart, input_CRV[1].PointAtEnd).ToNurbsCurve();
            }

            // The two new edges are appended to the input list itself, so JoinCurves receives all
            // four curves in a single array.
            input_CRV.Add(edge1);
            input_CRV.Add(edge2);

            Curve[] mergedCurve = Curve.JoinCurves(input_CRV);
            // More than one piece means the four curves did not join end to end; only piece 0
            // reaches the output.
            if(mergedCurve.Length > 1)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Defs.TwoLinesToRec.Remark_multipleCurve);
            DA.SetData(0, mergedCurve[0]);

        }

        protected override System.Drawing.Bitmap Icon => Resources.TwoLinesToRec;
        public override Guid ComponentGuid => new Guid(Defs.TwoLinesToRec.Guid);


    }
}
