/*
 * Grasshopper component that reads one optional curve and outputs the point at the end of its
 * domain; when no curve arrives, no output is set.
 */
using a;
using RenreTor.Shared;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;


namespace RenreTor.Crv
{
	public class CurveEnd : GH_Component
	{

		public CurveEnd() : base(ar.춌촺(), ar.춌촮(), ar.춌촭(), ar.촤(), ar.촠쵭()) { }

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.촠쵭(), ar.촠쵭(), ar.촠쵭(), GH_ParamAccess.item);
			// The input is marked optional so an unconnected input doesn't block the solve, and
			// curve then stays null.
			pManager[0].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPointParameter(ar.춌쵭(), ar.춌쵭(), ar.춌춊(), GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Curve curve = null;
			DA.GetData(0, ref curve);
			if (curve != null) DA.SetData(0, curve.PointAtEnd);
		}


		protected override Bitmap Icon => Resources.End();

		public override Guid ComponentGuid => new Guid(ar.춌촱());
	}
}
