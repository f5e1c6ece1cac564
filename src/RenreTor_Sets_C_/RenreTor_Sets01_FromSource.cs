/*
 * Builds a list as long as the Target list, filled with items drawn at random, with repetition,
 * from the Source list. Only Target's count is used, never its items. The seed input makes the
 * draws repeatable, so the same seed and source give the same output.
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
	public class FillFromSource_4 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 4;

		public FillFromSource_4()
			: base(Texts.FillFromSourceName(), Texts.FillFromSourceNickName(), Texts.FillFromSourceDescription(), Texts.Category(), Texts.SubCategory())
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter(Texts.TargetName(), Texts.TargetNickName(), Texts.TargetDescription(), GH_ParamAccess.list);
			pManager.AddGenericParameter(Texts.SourceName(), Texts.SourceNickName(), Texts.SourceDescription(), GH_ParamAccess.list);
			pManager.AddIntegerParameter(Texts.Seed(), Texts.Seed(), Texts.Seed(), GH_ParamAccess.item, 0);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter(Texts.ValueName(), Texts.ValueName(), Texts.ValueDescription(), GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<IGH_Goo> list = new List<IGH_Goo>();
			List<IGH_Goo> list2 = new List<IGH_Goo>();
			DA.GetDataList(0, list);
			DA.GetDataList(1, list2);
			int num = 0;
			DA.GetData(2, ref num);
			// If either list is empty, nothing is set and the output stays empty. This also keeps
			// list2 from being indexed when the source holds no items.
			if (list.Count == 0 || list2.Count == 0)
			{
				return;
			}
			int num2 = list.Count;
			int count = list2.Count;
			Random random = new Random(num);
			List<IGH_Goo> value = new List<IGH_Goo>();
			for (int i = 0; i < num2; i++)
			{
				// Next(count) returns 0 to count-1, so every index is in range. For example, 3
				// targets with sources a, b give three picks that may all be the same item.
				value.Add(list2[random.Next(count)]);
			}
			DA.SetDataList(0, value);
		}

		protected override Bitmap Icon => Sources.RandomSrc();
		public override Guid ComponentGuid => Guid.Parse(Texts.FillFromSourceId());
	}
}
