/*
 * Expands a list of height texts into numbers and then into running elevations. Each entry is
 * either one number or a number with a repeat count. Output 0 lists the expanded heights, and
 * output 1 lists the sum of all earlier heights at each position, except the positions named in
 * the optional index list.
 */
using RenreTor.Midi;
using System;
using System.Collections.Generic;
using System.Globalization;
using Grasshopper.Kernel;

namespace TalvaRel
{
public class FloorHeights: GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 1;

		public FloorHeights()
			: base(Res.GridLines_VerticalHeights, Res.Z, Res.GridLines_VerticalHeightsDescription, AssemblyInfo.TabNameTalvaRel, Res.Curve_Boundary)
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter(Res.Height, Res.Height, Res.Height, GH_ParamAccess.list);
			pManager.AddIntegerParameter(Res.MultiplierIndex, Res.MultiplierIndex, Res.MultiplierIndex, GH_ParamAccess.list);
			pManager[1].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddNumberParameter(Res.Height, Res.HeightNick, Res.Height, GH_ParamAccess.list);
			pManager.AddNumberParameter(Res.Height_, Res.Height_Nick, Res.Height_Desc, GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<string> textList = new List<string>();
			List<int> indexList = new List<int>();
			DA.GetDataList(0, textList);
			DA.GetDataList(1, indexList);
			List<double> doubleList = new List<double>();
			foreach(string text in textList) {
				// An entry containing _Common.Multiplier is split on '*', so an entry such as
				// "3.5*4" taking this branch adds 3.5 four times. The height is parsed with the
				// invariant culture but the count with the current culture, and a malformed entry
				// makes Parse throw.
				if(text.Contains(_Common.Multiplier)) {
					var strs = text.Split(new char[] { '*' });
					double num1 = double.Parse(strs[0], CultureInfo.InvariantCulture);
					int num2 = int.Parse(strs[1]);
					for(int index = 0; index < num2; ++index) {
						doubleList.Add(num1);
					}
				} else {
					double num = double.Parse(text, CultureInfo.InvariantCulture);
					doubleList.Add(num);
				}
			}
			DA.SetDataList(0,doubleList);
			//Add Distance
			var PlatList = new List<double>();
			double tempCount = 0;
			int track = 0;
			// Each position records the elevation before its own height is added. For example,
			// heights 3, 4 and 5 with index 1 skipped give 0 and 7, and the final total of 12 is
			// never output.
			foreach(double dhe in doubleList) {
				if(!(indexList.Contains(track))) {PlatList.Add(tempCount);}
				tempCount+=dhe;
				track+=1;
			}
			DA.SetDataList(1,PlatList);
		}

		protected override System.Drawing.Bitmap Icon => Icons.floor_heightsdds;

		public override Guid ComponentGuid => new Guid(CompGuid.FloorHeight);
	}
}
