/*
 * Replaces a curve with the straight line between its end points. It then moves the line's end to
 * where the line's infinite extension meets a plane, world XY by default. The new line and that
 * meeting point are output.
 */
using a;
using RenreTor.Shared;
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;


namespace RenreTor.Crv
{
	public class ExtendLineToPlane_12 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 12;
		public ExtendLineToPlane_12() : base(ar.쵓촸(), ar.쵓춉(), ar.쵓촼(), ar.촤(), ar.촠쵭()) { }

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.쵓쵵(), ar.쵓쵵(), ar.쵓쵮(), GH_ParamAccess.item);
			pManager.AddPlaneParameter(ar.촠춊(), ar.촠춊(), ar.쵓쵊(), GH_ParamAccess.item, Plane.WorldXY);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.쵓쵵(), ar.쵓쵵(), ar.쵓촖(), GH_ParamAccess.item);
			pManager.AddPointParameter(ar.쵪쵉(), ar.쵪쵉(), ar.쵓쵌(), GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Curve crv = null;
			Plane plane = Plane.Unset;
			DA.GetData(0, ref crv);
			DA.GetData(1, ref plane);
			if(crv==null) return;
			var line = new Line(crv.PointAtStart, crv.PointAtEnd);
			// Nothing is output when the line is parallel to the plane and LinePlane returns
			// false.
			if(Rhino.Geometry.Intersect.Intersection.LinePlane(line, plane, out double ptParam))
			{
				// ptParam is measured on the original line and may fall outside 0..1. For example,
				// a start at z=10, an end at z=5 and the plane z=0 give ptParam 2, which doubles
				// the line's length.
				line.To = line.PointAt(ptParam);
				DA.SetData(0, new LineCurve(line));
				DA.SetData(1, line.To);
			}
		}
		protected override Bitmap Icon => Resources.Line();
		public override Guid ComponentGuid => new Guid(ar.쵓춋());
	}
}
