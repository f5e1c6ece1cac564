/*
 * Reduces a curve to a rectangular polyline and offsets it by separate left, top, right and bottom
 * amounts. The outputs are the offset rectangle plus up to two closed strips, each lying between
 * matching corners of the original and offset rectangles. Which strips are built is chosen from a
 * decimal code of the nonzero offsets.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
public class OffsetRecByEdge: GH_Component, vs_BakeInfo
	{
		public ushort CategoryIndex => 2;

		public OffsetRecByEdge()
			: base(Res.OffsetRecByEdge, Res.Offset_Rec_By_Edges, Res.OffsetRecByEdgeDesc, AssemblyInfo.TabNameTalvaRel, Res.OutputCurve)
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(Res.InputCurve, Res.OutputCurve, Res.InputCurve, GH_ParamAccess.item);
			pManager.AddNumberParameter(Res.InputLeftOffset, "L", Res.InputLeftOffset, GH_ParamAccess.item, 0);
			pManager.AddNumberParameter(Res.InputTopOffset, "T", Res.InputTopOffset, GH_ParamAccess.item, 0);
			pManager.AddNumberParameter(Res.InputRightOffset, "R", Res.InputRightOffset, GH_ParamAccess.item, 0);
			pManager.AddNumberParameter(Res.InputBottomOffset, "B", Res.InputBottomOffset, GH_ParamAccess.item, 0);
			pManager.AddBooleanParameter(Res.Scale, Res.Scale, Res.ScaleOffsetDescription, GH_ParamAccess.item, false);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCurveParameter(Res.OutputCurve, Res.OutputCurve, Res.OutputCurveLeft, GH_ParamAccess.item);
			pManager.AddCurveParameter(Res.OutputCurveCenter, Res.OutputCurveCenter, Res.OutputCurveCenterDesc, GH_ParamAccess.item);
			pManager.AddCurveParameter(Res.OutputCurveRight, Res.OutputCurveRight, Res.OutputCurveRightDesc, GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Curve crv = null;
			DA.GetData(0, ref crv);
			Polyline baseRec = crv.GetRectangle();
			// A curve that GetRectangle cannot turn into a rectangle ends the solve with every
			// output unset.
			if(baseRec == null) return;
			double offsetL = 0.0;
			double offsetT = 0.0;
			double offsetR = 0.0;
			double offsetB = 0.0;
			DA.GetData(1, ref offsetL);
			DA.GetData(2, ref offsetT);
			DA.GetData(3, ref offsetR);
			DA.GetData(4, ref offsetB);
			bool scaling = true;
			DA.GetData(5,ref scaling);
			Message = (scaling ? Res.Scale : Res.OffsetDescription);
			// Corner order decides which base and offset corners the strips below pair up, and it
			// is normalized only when scaling is on.
			if(scaling) PolylineUtils.ForceCounterClockWise(ref baseRec);
			// Each nonzero offset sets its own decimal digit: L the ones, T the tens, R the
			// hundreds, B the thousands. For example, L=2 and T=1 with R=B=0 give 11.
			short sum = 0;
			if(offsetL != 0) sum += 1;
			if(offsetT != 0) sum += 10;
			if(offsetR != 0) sum += 100;
			if(offsetB != 0) sum += 1000;
			// Arguments go in the order left, bottom, top, right, not in the order of the inputs.
			Polyline rec = baseRec.Offset(offsetL, offsetB, offsetT, offsetR);
			DA.SetData(0, rec);
			// Only the listed codes build strips. Any other mix, such as 0, 101 or 1111, leaves
			// outputs 1 and 2 unset while output 0 still holds rec.
			switch (sum)
			{
				case 1:
					DA.SetData(1, new Polyline(5) { baseRec[0], rec[0], rec[3], baseRec[3], baseRec[0] });
					break;
				case 10:
					DA.SetData(1, new Polyline(5) { rec[1], baseRec[1], baseRec[2], rec[2], rec[1] });
					break;
				// The left strip goes to output 1 and the top strip to output 2, each closed by
				// repeating its first point.
				case 11:
					DA.SetData(1, new Polyline(5) { baseRec[0], rec[0], rec[3], baseRec[3], baseRec[0] });
					DA.SetData(2, new Polyline(5) { rec[1], baseRec[1], baseRec[2], rec[2], rec[1] });
					break;
				case 100:
					DA.SetData(1, new Polyline(5) { rec[3], rec[2], baseRec[2], baseRec[3], rec[3] });
					break;
				case 1000:
					DA.SetData(1, new Polyline(5) { baseRec[0], baseRec[1], rec[1], rec[0], baseRec[0] });
					break;
				case 1100:
					DA.SetData(1, new Polyline(5) { rec[3], rec[2], baseRec[2], baseRec[3], rec[3] });
					DA.SetData(2, new Polyline(5) { baseRec[0], baseRec[1], rec[1], rec[0], baseRec[0] });
					break;
			}
		}

		protected override System.Drawing.Bitmap Icon => Icons.offset_rec;

		public override System.Guid ComponentGuid => new System.Guid(CompGuid.OffsetRecByEdge);
	}
}
