/*
 * Divides a curve outward from a given curve parameter by a given length through
 * Tools.CurveAnalysis.DivideFrom. It outputs the division parameters and a frame perpendicular to
 * the curve at each one.
 */
using a;
using RenreTor.Shared;
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreTor.Crv
{
	public class DivideCurveFromMid_10 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 10;
		public DivideCurveFromMid_10() : base(ar.쵓촴(), ar.쵓춍(), ar.쵓쵲(), ar.촤(), ar.촠쵭()) { }

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.촠쵭(), ar.촠쵭(), ar.촠쵭(), GH_ParamAccess.item);
			pManager.AddNumberParameter(ar.쵓쵢(), ar.쵓쵀(), ar.쵓쵾(), GH_ParamAccess.item);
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
			double midParam = default;
			double len = default;
			DA.GetData(0, ref crv);
			// The parameter is left at 0 when no value arrives, and it isn't checked against the
			// curve's domain here.
			DA.GetData(1, ref midParam);
			DA.GetData(2, ref len);

			// A missing curve, or a length of zero or less, stops the component with an error
			// before any division.
			if (crv == null || len <= 0)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ar.쵓촵());
				return;
			}

			List<double> parameters;

			parameters = Tools.CurveAnalysis.DivideFrom(crv, midParam, len);


			// A null result from DivideFrom sets neither output.
			if(parameters != null)
			{
				DA.SetDataList(1, parameters);
				DA.SetDataList(0, parameters.Select(c => PerpendicularPlane(crv, c)));
			}
		}

		private Plane PerpendicularPlane(Curve c, double d)
		{
			// The frame's Z axis follows the curve tangent at d.
			c.PerpendicularFrameAt(d, out Plane pln);
			return pln;
		}

		protected override Bitmap Icon => Resources.DivideCurveFromMid();
		public override Guid ComponentGuid => new Guid(ar.쵓쵍());
	}
}
