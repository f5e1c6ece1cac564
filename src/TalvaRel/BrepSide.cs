/*
 * Sends one Brep to torbeRa.Evaluate.GetSides and outputs the single Brep returned through its out
 * parameter.
 */
using RenreTor.Midi;
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
public class BrepSide: GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 3;
		public BrepSide()
			: base(Res.BrepSide, Res.BrepSides, Res.BrepSides, AssemblyInfo.TabNameTalvaRel, Res.Surface)
		{
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddBrepParameter(Res.Box, Res.Box, Res.Box, GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddBrepParameter(Res.Sides, Res.Sides, Res.Sides, GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Brep brp = null;
			DA.GetData(0, ref brp);
			// A missing or null input skips the call and leaves the output unset.
			if(brp!=null) {
				// The result comes back as an out value rather than a return value, and it is set
				// on output 0 whatever it holds.
				torbeRa.Evaluate.GetSides(brp, out Brep Sides);
				DA.SetData(0,Sides);
			}
		}

		protected override System.Drawing.Bitmap Icon => Icons.brep_sides;

		public override Guid ComponentGuid => new Guid(CompGuid.BrepSides);
	}
}
