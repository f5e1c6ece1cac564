/*
 * Offsets one curve by a number in a plane and emits the result as a list. When the distance is
 * zero, the list holds only the input curve.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
public class OffsetInner: GH_Component, vs_BakeInfo
	{
		public ushort CategoryIndex => 5;

		public OffsetInner()
			: base(Res.Offset_Inner, Res.Offset_Inner, Res.Offset_Inner, AssemblyInfo.TabNameTalvaRel, Res.Curve)
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(Res.Curve, Res.Curve, Res.CurveDesc, GH_ParamAccess.item);
			pManager.AddNumberParameter(Res.OffsetValue, Res.OffsetValue_Inner, Res.OffsetValueDesc, GH_ParamAccess.item, 0.0);
			pManager.AddPlaneParameter(Res.Direction, Res.Plane, Res.DirectionDescription, GH_ParamAccess.item, Plane.WorldXY);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCurveParameter(Res.OffsetCurves, Res.OutputCurve_Inner, Res.OffsetCurves, GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Plane plane = Plane.Unset;
			Curve crv = null;
			// 0.0 is also the registered default, so leaving input 1 unconnected takes the zero
			// branch below.
			double offsetValue = 0.0;
			DA.GetData(0, ref crv);
			DA.GetData(1, ref offsetValue);
			DA.GetData(2, ref plane);
			// An exact zero skips the Offset extension entirely and returns the input curve
			// without offsetting it; any other value, positive or negative, goes to Offset with
			// the plane.
			if(offsetValue==0) {
				DA.SetDataList(0, new Curve[]{crv});
			} else {
				DA.SetDataList(0, crv.Offset(offsetValue,plane));
			}
		}

		protected override System.Drawing.Bitmap Icon => Icons.offset_inner_;

		public override Guid ComponentGuid => new Guid(CompGuid.OffsetInner);
	}
}
