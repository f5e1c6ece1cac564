/*
 * Fillets a closed ring of curves, joining each curve to the next and the last back to the first
 * with zero-radius fillets that trim or extend them to meet. A central point is averaged from
 * where neighbouring chord lines cross. That point then gives each curve a pick point that selects
 * which side the fillet keeps.
 */
using a;
using 촤;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;


namespace RenreTor.Crv
{
	public class CurvesRegion_9 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 9;
		public CurvesRegion_9() : base(ar.쵓쵉(), ar.쵓쵐(), ar.쵓쵣(), ar.촤(), ar.촠쵭()) { }

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.촫춍(), ar.촫춍(), ar.촫춍(), GH_ParamAccess.list);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.쵓촔(), ar.쵓촔(), ar.쵓촔(), GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<Curve> curves = new();
			DA.GetDataList(0, curves);
			if(curves == null || curves.Count < 2) return;

			Point3d centralPoint = Point3d.Origin;

			// n pairs add two points each, so weighting every point by 1/(2n) turns the sum taken
			// from the origin into their mean; for example, 3 curves give 6 points at 1/6 each.
			double offset = 1.0 / (curves.Count * 2);
			for (int i = 0; i < curves.Count; i++)
			{
				Curve currentCrv = curves[i];

				int indexNumber = i + 1;
				if (indexNumber == curves.Count) indexNumber = 0;

				Curve nextCrv = curves[indexNumber];

				Line curr = new(currentCrv.PointAtStart, currentCrv.PointAtEnd);
				Line next = new(nextCrv.PointAtStart, nextCrv.PointAtEnd);

				Intersection.LineLine(curr, next, out double current, out double crvNext);
				// Clamping both parameters to 0..1 keeps each point on its chord segment rather
				// than on the infinite line.
				if (current < 0) current = 0;
				else if (current > 1) current = 1;

				if (crvNext < 0) crvNext = 0;
				else if (crvNext > 1) crvNext = 1;

				var currentPt = curr.PointAt(current);
				var nextPt = next.PointAt(crvNext);

				centralPoint += currentPt*offset;
				centralPoint += nextPt*offset;
			}

			for (int i = 0; i < curves.Count; i++)
			{
				Curve currentCrv = curves[i];

				int indexNumber = i + 1;
				if (indexNumber == curves.Count) indexNumber = 0;

				Curve nextCrv = curves[indexNumber];

				currentCrv.ClosestPoint(centralPoint, out double currentT);
				nextCrv.ClosestPoint(centralPoint, out double nextCrvT);
				Curve[] fillets = Curve.CreateFilletCurves(currentCrv, currentCrv.PointAt(currentT),
					 nextCrv, nextCrv.PointAt(nextCrvT), 0, false, true, true, 0.00001, 0.1);

				// If a fillet fails, the loop stops: curves already filleted stay trimmed and the
				// rest stay as they were input.
				if (fillets.Length != 2)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ar.쵓쵠());
					break;
				}

				// Writing back means the next pair starts from the trimmed curve, and the last
				// pair re-trims curve 0.
				curves[i] = fillets[0];
				curves[indexNumber] = fillets[1];
			}

			DA.SetDataList(0, curves);
		}

		protected override Bitmap Icon => Resources.CurvesRegion();

		public override Guid ComponentGuid => new Guid(ar.쵓춂());
	}
}
