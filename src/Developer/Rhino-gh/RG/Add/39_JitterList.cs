/*
 * Lightly shuffles a list by swapping a fixed number of randomly chosen pairs of items.
 * SolveInstance reads the list, a switch probability clamped to 0..1 and a seed. It then performs
 * the item count times the probability swaps, truncated, using a Random built from the seed, so
 * the same inputs always give the same order.
 */
using System; 
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry; 
using Grasshopper; 
using System.Windows.Forms; 
using Rhino; 
using Rhino.Commands; 
using Rhino.Input; 
using Rhino.Input.Custom; 
using Rhino.Geometry.Intersect; 
using Rhino.Display; 
using Grasshopper.Kernel.Special; 
using Grasshopper.Kernel.Parameters; 
using Grasshopper.Kernel.Types;

namespace TalvaRel
{
	public class JitterList : GH_Component,IGH_VariableParameterComponent
	{
		//Starting position on ribbon tabs
		public ushort CategoryIndex { get { return 11; } }

		public JitterList() : base(RG.Globals.res_Jitter, RG.Globals.res_Jitter, RG.Globals.res_Jitter,RG.Globals.cat_add, RG.Globals.sub_ControlAide)
		{ }
		public override void AddedToDocument(GH_Document document)
		{
			NameTools.SetObjectIDVerified();
			if (User.isDeveloper) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, RG.Globals.isDeveloper);
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter(RG.Globals.res_List, RG.Globals.res_List,RG.Globals.res_List, GH_ParamAccess.list);
			pManager.AddNumberParameter(RG.Globals.res_SwitchProbability, RG.Globals.res_SwitchProbability, RG.Globals.tip_SwitchProbability, GH_ParamAccess.item,0.05);
			pManager.AddIntegerParameter(RG.Globals.res_Seed, RG.Globals.res_Seed, RG.Globals.res_Seed, GH_ParamAccess.item, 0);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter(RG.Globals.res_Output, RG.Globals.res_Output, RG.Globals.res_Output, GH_ParamAccess.list);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
            var A = new List<IGH_Goo>();
            var D = 0.05;
            var S = 0;

			Message = RG.Globals.progress;

			DA.GetDataList(0, A);
			DA.GetData(1, ref D);
			DA.GetData(2, ref S);

			// Out-of-range probabilities are clamped rather than rejected: -0.2 acts as 0 and 1.5
			// acts as 1.
			if (D < 0) D = 0; else if (D > 1) D = 1;

			var count = A.Count;

			if (count>0)
			{
				var random = new Random(S);
				// The cast truncates: 20 items at 0.05 give 1 swap, but 10 items give 0.5, which
				// becomes 0 and leaves the list unchanged.
				var Switchcount = (int)(count * D);
				Message = RG.Globals.Switchcount+Switchcount.ToString();

				var switchCount = 0;
				// The post-increment makes the loop run exactly Switchcount times. When both picks
				// land on the same index, the item is swapped with itself and nothing changes.
				while(switchCount++ < Switchcount)
				{
					var ind1 = random.Next(0,count);
					var ind2 = random.Next(0,count);

					var temp = A[ind1];
					A[ind1] = A[ind2];
					A[ind2] = temp;
				}
			}

			DA.SetDataList(0, A);
		}

		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon { get { return res.add.get_RedBlue(); } }

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid{get { return new Guid(RG.Globals.guid_JitterList); }}
	}
}
