/*
 * Registers a component with three optional inputs (a rectangle plus vertical and horizontal line
 * lists) and a tree output of rectangle curves. Solving sets only the component message, so
 * nothing is read from the inputs or written to the output.
 */
using System;
using Grasshopper.Kernel;

namespace TalvaRel
{
public class PanelFromLines: GH_Component, vs_BakeInfo
	{
		public ushort CategoryIndex => 4;
		public PanelFromLines()
			: base(Res.PanelFromLines, Res.PanelFromLines__, Res.PanelFromLines______, AssemblyInfo.TabNameTalvaRel, Res.Curve_Boundary)
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddRectangleParameter(Res.Curve, Res.InputCurve, Res.InputCurve, GH_ParamAccess.item);
			pManager.AddLineParameter(Res.LinesVertical, Res.LinesVertical, Res.LinesVertical, GH_ParamAccess.list);
			pManager.AddLineParameter(Res.LinesHorizontal, Res.LinesHorizontal, Res.LinesHorizontal, GH_ParamAccess.list);
			// All three inputs are optional, so the solve step runs even when nothing is
			// connected.
			pManager[2].Optional = true; 
			pManager[1].Optional = true; 
			pManager[0].Optional = true; 
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCurveParameter(Res.Rectangles, Res.Rectangles, Res.Rectangles, GH_ParamAccess.tree);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Message = Res.PanelFromLinesDescription;
		}

		protected override System.Drawing.Bitmap Icon => Icons.panel_from_lines;

		public override Guid ComponentGuid => new Guid(CompGuid.PanelFromLines);
	}
}
