/*
 * Grasshopper component that splits one circle into its plane, whose origin is the circle's
 * centre, and its radius. When added to a document, it runs ManagerValidator.Validate and may post
 * a notice.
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
	public class DeconstructCircle_1 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 1;

		public DeconstructCircle_1() : base(ar.쵓쵨(), ar.쵓춇(), ar.쵓쵨(), ar.촤(), ar.촠쵭()) { }

		public override void AddedToDocument(GH_Document document)
		{
			ManagerValidator.Validate();
			// The notice is Blank-level, so it leaves the component unflagged.
			if (Preferences.ShowNotice)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ar.쵱춅());
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCircleParameter(ar.쵓쵙(), ar.쵓쵙(), ar.쵓쵙(), GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPlaneParameter(ar.촠춊(), ar.촠춊(), ar.촠춊(), GH_ParamAccess.item);
			pManager.AddNumberParameter(ar.촞쵇(), ar.촞쵇(), ar.촞쵇(), GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// The circle starts as Circle.Unset, which is what gets deconstructed if GetData
			// supplies no circle.
			Circle circle = Circle.Unset;
			DA.GetData(0, ref circle);
			DA.SetData(0, circle.Plane);
			DA.SetData(1, circle.Radius);
		}

		protected override Bitmap Icon => Resources.circle();
		public override Guid ComponentGuid => new Guid(ar.쵓쵖());
	}
}
