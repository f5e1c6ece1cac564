/*
 * Reads a surface and two counts and outputs the list of Breps returned by the SplitUV extension
 * called with those counts. Adding the component to a document runs the han_BakeInfo version check
 * and flags expiry with a blank-level message.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
public class PanelingSurface: GH_Component, vs_BakeInfo
	{
		public ushort CategoryIndex => 6;
		public PanelingSurface()
			: base(Res.BrepSplit, Res.BrepSplit_, Res.SurfaceSplitDescription, AssemblyInfo.TabNameTalvaRel, Res.Curve_Boundary)
		{
		}
		public override void AddedToDocument(GH_Document document)
		{
			han_BakeInfo.CheckVersion();
			if (Bakeinfo._visible_expired) {
				AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Res.V_EXPIRED_INFO);
			}
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddSurfaceParameter(Res.Surface, Res.Surface, Res.Surface, GH_ParamAccess.item);
			// Both counts default to 1. They are passed to SplitUV without a range check here, so
			// zero or negative counts reach it as given.
			pManager.AddIntegerParameter(Res.CountU, Res.CountUDesc, Res.CountU, GH_ParamAccess.item, 1);
			pManager.AddIntegerParameter(Res.CountV, Res.CountVDesc, Res.CountV, GH_ParamAccess.item, 1);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddBrepParameter(Res.Surface, Res.Surface, Res.Surface, GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Message = Res.PanelFromLinesDescription;
			Surface surf = null;
			int countU = 1;
			int countV = 1;
			DA.GetData(0, ref surf);
			DA.GetData(1, ref countU);
			DA.GetData(2, ref countV);
			DA.SetDataList(0, surf.SplitUV(countU, countV));
		}

		protected override System.Drawing.Bitmap Icon => Icons.paneling_surface_;

		public override Guid ComponentGuid => new Guid(CompGuid.Paneling);
	}
}
