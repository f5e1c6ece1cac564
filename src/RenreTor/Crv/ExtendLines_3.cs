/*
 * Reads lines, obstacle curves, a plane and a boolean, hands them to Tools.CurveEditing.TrimLines
 * and outputs the result. Without obstacles, the lines pass through unchanged. When added to a
 * document, it runs ManagerValidator.Validate and may post a notice.
 */
using a;
using RenreTor.Shared;
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;


namespace RenreTor.Crv
{
	public class ExtendLines_3 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 3;
		public ExtendLines_3() : base(ar.쵓총(), ar.쵓쵅(), ar.쵓촥(), ar.촤(), ar.촠쵭()) { }

		public override void AddedToDocument(GH_Document document)
		{
			ManagerValidator.Validate();
			if (Preferences.ShowNotice)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ar.쵱춅());
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.쵪촸(), ar.쵪촸(), ar.쵪촸(), GH_ParamAccess.list);
			pManager.AddCurveParameter(ar.쵓촙(), ar.쵓춈(), ar.쵓최(), GH_ParamAccess.list);
			pManager.AddPlaneParameter(ar.촠춊(), ar.촠춊(), ar.쵓촎(), GH_ParamAccess.item, Plane.WorldXY);
			pManager.AddBooleanParameter(ar.쵓촻(), ar.쵓쵟(), ar.쵓쵗(), GH_ParamAccess.item, true);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.쵪촸(), ar.쵪촸(), ar.쵪촸(), GH_ParamAccess.list);

		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Message = ar.쵓촰();
			// GeometryConvert.GetLines reads the first input straight from DA and returns the
			// lines as Line values.
			List<Line> mainLines = GeometryConvert.GetLines(DA, 0);

			List<Curve> obstCrv = new();
			Plane plane = Plane.Unset;
			// This local default of false only matters if GetData fails; the input itself defaults
			// to true.
			bool upgrade = false;

			DA.GetDataList(1, obstCrv);
			DA.GetData(2, ref plane);
			DA.GetData(3, ref upgrade);

			// Returning here means TrimLines is only called when there is at least one obstacle.
			if (obstCrv.Count == 0)
			{
				DA.SetDataList(0, mainLines);
				return;
			}

			DA.SetDataList(0, Tools.CurveEditing.TrimLines(plane, obstCrv, mainLines, upgrade));
		}

		protected override Bitmap Icon => Resources.extend();

		public override Guid ComponentGuid => new Guid(ar.쵓쵹());
	}
}
