/*
 * Partially shuffles a list by performing a number of random pairwise swaps. The swap count is a
 * ratio of the list length, and a seed makes the result repeatable. The component message first
 * shows a fixed text, then shows the swap count once a non-empty list arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Localization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenreTor.Midi;

namespace RenreTor.Sets
{
	public class JitterList_11 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 11;

		public JitterList_11()
			: base(Texts.JitterListName(), Texts.JitterListName(), Texts.JitterListName(), Texts.Category(), Texts.SubCategory())
		{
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
			pManager.AddGenericParameter(Texts.ListName(), Texts.ListName(), Texts.ListName(), GH_ParamAccess.list);
			pManager.AddNumberParameter(Texts.Ratio(), Texts.Ratio(), Texts.RatioDescription(), GH_ParamAccess.item, 0.05);
			pManager.AddIntegerParameter(Texts.Seed(), Texts.Seed(), Texts.Seed(), GH_ParamAccess.item, 0);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter(Texts.Result(), Texts.Result(), Texts.Result(), GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<IGH_Goo> list = new List<IGH_Goo>();
			DA.GetDataList(0, list);
			double num = 0.05;
			int num3 = 0;
			base.Message = Texts.JitterMessage();
			DA.GetData(1, ref num);
			DA.GetData(2, ref num3);
			// The ratio is clamped to 0..1, so there are never more swaps than items.
			if (num < 0.0)
			{
				num = 0.0;
			}
			else if (num > 1.0)
			{
				num = 1.0;
			}
			int num4 = list.Count;
			if (num4 > 0)
			{
				Random random = new Random(num3);
				// The cast truncates toward zero. For example, 30 items at 0.05 gives 1.5, so 1
				// swap, while 10 items at 0.05 gives 0 and leaves the list unchanged.
				int num5 = (int)((double)num4 * num);
				base.Message = Texts.JitterCountPrefix() + num5.ToString();
				int num6 = 0;
				// The post-increment makes the body run exactly num5 times. Both indices can land
				// on the same item, in which case that swap does nothing, so fewer items may move
				// than num5 suggests.
				while (num6++ < num5)
				{
					int index = random.Next(0, num4);
					int index2 = random.Next(0, num4);
					IGH_Goo value = list[index];
					list[index] = list[index2];
					list[index2] = value;
				}
			}
			// An empty input list passes through as an empty output.
			DA.SetDataList(0, list);
		}

		protected override Bitmap Icon => Sources.JitterSrc();
		public override Guid ComponentGuid => Guid.Parse(Texts.JitterListId());
	}
}
