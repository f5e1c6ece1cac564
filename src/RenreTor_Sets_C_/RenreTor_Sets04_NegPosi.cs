/*
 * Outputs a two-item list holding the input number followed by its negation, so 3.5 gives [3.5,
 * -3.5]. When placed in a document, the component runs the plugin version check and may show a
 * remark. It implements IRenreTorComponent and still exposes a CategoryIndex.
 */
using System;
using System.Drawing;
using RenreTor.Localization;
using Grasshopper.Kernel;

namespace RenreTor.Sets
{
	public class NegPosi_5 : GH_Component, IRenreTorComponent
	{
		public ushort CategoryIndex => 5;

		public NegPosi_5()
			: base(Texts.NegPosiName(), Texts.NegPosiNickName(), Texts.NegPosiDescription(), Texts.Category(), Texts.SubCategory())
		{
		}

		public override void AddedToDocument(GH_Document document)
		{
			PluginVersion.Check();
			// The remark is added only when GhEnv.AboutPluginVersion is true after
			// PluginVersion.Check has run.
			if (GhEnv.AboutPluginVersion)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Texts.NewVersionMessage());
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddNumberParameter(Texts.NumberName(), Texts.NumberNickName(), Texts.NumberName(), GH_ParamAccess.item, 0.0);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddNumberParameter(Texts.NumbersName(), Texts.NumbersNickName(), Texts.NumbersDescription(), GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			double num = 0.0;
			// num starts at 0.0 and keeps that value if no input arrives, giving [0, -0].
			DA.GetData(0, ref num);
			DA.SetDataList(0, new double[2]
			{
				num,
				-num
			});
		}

		protected override Bitmap Icon => Sources.NegPosi();
		public override Guid ComponentGuid => Guid.Parse(Texts.NegPosiId());
	}
}
