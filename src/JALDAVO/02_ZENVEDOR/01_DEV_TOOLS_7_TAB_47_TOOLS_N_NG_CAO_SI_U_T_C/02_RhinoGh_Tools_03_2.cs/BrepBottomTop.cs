/*
 * Wraps a Grasshopper component around one Brep input and two Brep outputs: the input goes to the
 * BottomTop extension, and its two out results are split onto the two outputs.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
public class BrepBottomTop: GH_Component, vs_BakeInfo
	{
		public ushort CategoryIndex => 1;
		public BrepBottomTop()
			: base(Res.BrepTopBottom, Res.Bottom_Surface, Res.BrepTopBottomDescription, AssemblyInfo.TabNameTalvaRel, Res.Surface)
		{
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddBrepParameter(Res.Box, Res.Box, Res.Box, GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddBrepParameter(Res.Box_Bottom, Res.Box_Bottom, Res.Box_Bottom, GH_ParamAccess.item);
			pManager.AddBrepParameter(Res.Box_Top, Res.Box_Top, Res.Box_Top, GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Brep brp = null;
			DA.GetData(0, ref brp);
			// A missing or null input leaves both outputs unset. Otherwise output 0 receives the
			// first out value and output 1 the second.
			if(brp!=null) {
				brp.BottomTop(out Brep bk, out Brep Tp);
				DA.SetData(0,bk);
				DA.SetData(1,Tp);
			}
		}

		protected override System.Drawing.Bitmap Icon => Icons.brep_bottom_top;

		public override Guid ComponentGuid => new Guid(CompGuid.BrepBottomTop);
	}
}
