/*
 * Finds where a plane cuts a curve and divides the curve outward from that point by a given length
 * through CurveDivider.DivideFromParameter. It outputs the parameters and a perpendicular frame at
 * each one. Missing or invalid input, or anything other than exactly one intersection, stops the
 * component with an error.
 */
using a;
using 촤;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;


namespace RenreTor.Crv
{
	public class DivideCurveFromMidByPlane_11 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 11;
		public DivideCurveFromMidByPlane_11() : base(ar.쵓촡(), ar.쵓쵂(), ar.쵓쵛(), ar.촤(), ar.촠쵭()) { }

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.촠쵭(), ar.촠쵭(), ar.촠쵭(), GH_ParamAccess.item);
			pManager.AddPlaneParameter(ar.쵓촏(), ar.쵓촧(), ar.쵓춄(), GH_ParamAccess.item);
			pManager.AddNumberParameter(ar.쵓촗(), ar.쵪쵒(), ar.쵓촩(), GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPlaneParameter(ar.쵓쵆(), ar.쵓쵆(), ar.쵓쵄(), GH_ParamAccess.list);
			pManager.AddNumberParameter(ar.쵓쵿(), ar.쵓쵿(), ar.쵓쵿(), GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Curve crv = null;
			Plane pln = Plane.Unset;
			double len = default;
			DA.GetData(0, ref crv);
			DA.GetData(1, ref pln);
			DA.GetData(2, ref len);


			if (crv == null || !pln.IsValid || len <= 0)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ar.쵓촵());
				return;
			}


			CurveIntersections intersections = Intersection.CurvePlane(crv, pln, 1e-06);
			// Exactly one hit is required because a single start parameter is handed on; zero or
			// several crossings are rejected.
			if(intersections == null || intersections.Count != 1)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ar.쵓쵤());
				return;
			}

			List<double> parameters;

			// ParameterA is the intersection's parameter on the curve, so the division starts
			// there.
			parameters = CurveDivider.DivideFromParameter(crv, intersections[0].ParameterA, len);

			if (parameters != null)
			{
				DA.SetDataList(1, parameters);
				// The frames come lazily from Select and are evaluated as the list is set; the Z
				// axis of each frame follows the curve tangent.
				DA.SetDataList(0, parameters.Select(c => PerpendicularPlane(crv, c)));
			}
		}

		private Plane PerpendicularPlane(Curve c, double d)
		{
			c.PerpendicularFrameAt(d, out Plane pln);
			return pln;
		}

		protected override Bitmap Icon => Resources.DivideCurveFromMidByPlane();
		public override Guid ComponentGuid => new Guid(ar.쵓쵯());
	}
}
