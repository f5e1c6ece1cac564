/*
 * Reads a list of lines, a list of boundary curves, a plane and a flag, and passes them to
 * LineHelper.ExtendLinesToLoadBoundary. When no boundary curves arrive, the lines are returned as
 * read. When the component is added to a document, it runs han_BakeInfo.CheckVersion and shows a
 * blank-level message if Bakeinfo._visible_expired is set afterwards.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
public class ExtendLines: GH_Component, vs_BakeInfo
	{
		public ushort CategoryIndex => 3;
		public ExtendLines()
			: base(Res.Line_Extend, Res.Rec_Extend, Res.Line_Extend_To_Load_Boundary, AssemblyInfo.TabNameTalvaRel, Res.Curve)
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
			pManager.AddCurveParameter(Res.Lines, Res.Lines, Res.Lines, GH_ParamAccess.list);
			pManager.AddCurveParameter(Res.AgentCurve, Res.AgentCurve_, Res.AgentCurveDesc, GH_ParamAccess.list);
			pManager.AddPlaneParameter(Res.Plane, Res.Plane, Res.PlaneDescription, GH_ParamAccess.item, Plane.WorldXY);
			pManager.AddBooleanParameter(Res.ExtendScale, Res.ScaleDesc, Res.ExtendScaleDescription, GH_ParamAccess.item, true);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCurveParameter(Res.Lines, Res.Lines, Res.Lines, GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Message = Res.ExtendLinesToLoadBoundaryDescription;
			List<Line> lines = CurveHelper.CIData(DA, 0);
			List<Curve> crvs = new List<Curve>();
			// These local starting values remain only if GetData fails. The registered defaults
			// are WorldXY for the plane and true for the flag.
			Plane plan = Plane.Unset;
			bool scale = false;
			DA.GetDataList(1, crvs);
			DA.GetData(2, ref plan);
			DA.GetData(3, ref scale);
			// With no boundary curve the helper is skipped, and output 0 carries the lines
			// converted from input 0 unchanged.
			if(crvs.Count==0){DA.SetDataList(0,lines);return;}
			DA.SetDataList(0, LineHelper.ExtendLinesToLoadBoundary(plan, crvs, lines,scale));
		}

		protected override System.Drawing.Bitmap Icon => Icons.extend_line;

		public override Guid ComponentGuid => new Guid(CompGuid.ExtendLine);
	}
}
