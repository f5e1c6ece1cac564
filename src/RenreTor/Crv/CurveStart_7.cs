/*
 * Grasshopper component that outputs the start point of one optional curve. When added to a
 * document, it runs ManagerValidator.Validate and may post a notice.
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
	public class CurveStart_7 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 7;

		public CurveStart_7() : base(ar.쵓촪(), ar.쵓촷(), ar.쵓쵒(), ar.촤(), ar.촠쵭()) { }

		public override void AddedToDocument(GH_Document document)
		{
			ManagerValidator.Validate();
			// The notice is a Blank-level message, so it doesn't flag the component with a warning
			// or an error.
			if (Preferences.ShowNotice)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ar.쵱춅());
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.촠쵭(), ar.촠쵭(), ar.촠쵭(), GH_ParamAccess.item);
			pManager[0].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPointParameter(ar.춌쵁(), ar.춌쵁(), ar.쵓촨(), GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Curve curve = null;
			DA.GetData(0, ref curve);
			// PointAtStart uses the start of the curve's domain, so a reversed curve yields its
			// other end.
			if (curve != null) DA.SetData(0, curve.PointAtStart);
		}

		protected override Bitmap Icon => Resources.Start();

		public override Guid ComponentGuid => new Guid(ar.쵓촕());
	}
}
