/*
 * Turns each branch of an input tree into overlapping consecutive pairs, with each pair in its own
 * sub-branch. The component is hidden by default and checks the plugin version when added to a
 * document. SolveInstance walks the branches in order, keeping a running index into the tree's
 * path list so that each output path extends the path of the branch it came from. A branch with
 * fewer than two items produces no pairs and raises a warning.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Localization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using RenreTor.Midi;

namespace RenreTor.Sets
{
	public class EveryTwo_3 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 3;

		public EveryTwo_3()
			: base(Texts.EveryTwoName(), Texts.EveryTwoName(), Texts.EveryTwoName(), Texts.Category(), Texts.SubCategory())
		{
			base.Hidden = true;
		}

		public override void AddedToDocument(GH_Document document)
		{
			PluginVersion.Check();
			if (GhEnv.AboutPluginVersion)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Texts.NewVersionMessage());
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter(Texts.ListName(), Texts.ListNickName(), Texts.ListDescription(), GH_ParamAccess.tree);
			pManager[0].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter(Texts.ListName(), Texts.ListNickName(), Texts.ListDescription(), GH_ParamAccess.tree);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			if (DA.GetDataTree(0, out GH_Structure<IGH_Goo> tree))
			{
				DataTree<IGH_Goo> dataTree = new DataTree<IGH_Goo>();
				int num = 0;
				foreach (List<IGH_Goo> branch in tree.Branches)
				{
					// A branch of n items yields n-1 pairs. For example, items a, b, c under {0}
					// give {0;0}=(a,b) and {0;1}=(b,c). A branch with zero or one item goes to the
					// warning instead, and the loop carries on with the next branch.
					if (branch.Count > 1)
					{
						int num2 = branch.Count - 1;
						for (int i = 0; i < num2; i++)
						{
							GH_Path gH_Path = tree.Paths[num].AppendElement(i);
							dataTree.Add(branch[i], gH_Path);
							dataTree.Add(branch[i + 1], gH_Path);
						}
					}
					else
					{
						AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Texts.EveryTwoWarning());
					}
					// num must advance for every branch, including warned ones, so that
					// tree.Paths[num] stays matched to the branch being read.
					num++;
				}
				DA.SetDataTree(0, dataTree);
			}
		}

		protected override Bitmap Icon => Sources.EveryTwoSrc();
		public override Guid ComponentGuid => Guid.Parse(Texts.EveryTwoId());
	}
}
