/*
 * Offsets a single curve by a distance within a plane, with flags for capping and reversing the
 * direction. All inputs go to `Tool_OffsetCurve.OffsetCurve`, which returns the resulting curves
 * and a text record. A non-empty record is shown as a warning, and the curves are the only output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using System.Collections;

namespace TalvaRel
{
    public class OffsetCap : GH_Component, ICategoryIndex
    {
        public ushort CategoryIndex => 4;
        public OffsetCap() : base(Tag.OffsetCap, Tag.OffsetCap, Tag.OffsetCap, Tag.Cate_RenreTor, Tag.Curve) { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Tag.Curve, Tag.Curve, Tag.Curve, GH_ParamAccess.item);
            pManager.AddNumberParameter(Tag.Distance, Tag.Distance, Tag.Distance, GH_ParamAccess.item, 10);
            pManager.AddBooleanParameter(Tag.Cap, Tag.Cap, Tag.Cap, GH_ParamAccess.item, true);
            pManager.AddBooleanParameter(Tag.Reverse, Tag.Reverse, Tag.Reverse, GH_ParamAccess.item, true);
            // The plane defaults to world XY, so offsets happen in the XY plane unless another
            // plane is supplied.
            pManager.AddPlaneParameter(Tag.Plane, Tag.Plane, Tag.Plane, GH_ParamAccess.item, Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Tag.Curve, Tag.Curve, Tag.Curve, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // 接收輸入參數
            Curve inputCurve = null;
            double distance = 0;
            bool cap = true;
            bool reverse = true;
            Plane plane = Plane.Unset;

            // 接收輸入參數
            DA.GetData(Tag.Curve, ref inputCurve);
            DA.GetData(Tag.Distance, ref distance);
            DA.GetData(Tag.Cap, ref cap);
            DA.GetData(Tag.Reverse, ref reverse);
            DA.GetData(Tag.Plane, ref plane);

            // 執行偏移曲線操作
            Curve[] offsetCurves = Tool_OffsetCurve.OffsetCurve(inputCurve, distance, plane, reverse, cap, out string m_History);
            // The offset routine reports problems through its text record, and any non-empty text
            // becomes a warning while its curves are still output.
            if (m_History != Tag.String_Empty) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, m_History);

            // 輸出偏移曲線
            DA.SetDataList(Tag.Curve, (IEnumerable)offsetCurves);
        }

        protected override Bitmap Icon { get { return SVNmango_Image.Component_OffsetCap(); } }
        public override Guid ComponentGuid { get { return new Guid(Tag.GUID_OffsetCap); } }
    }
}
