/*
 * Sorts the input items into numbered branches at random, with group sizes driven by weights read
 * from a colon-separated text such as "2:1:1". The weights go through Util.AccCount_ToTotalRatio.
 * Its first entry is dropped, and the rest serve as cut points for one Random draw per item. The
 * seed input fixes the sequence, so the same items, text and seed give the same grouping. Extract
 * places a text slider on the ratio input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Geometry;
using RenreTor.Helper.GH;

namespace RenreTor.Sets
{
    public class DispatchByProportion_8 : Component_ClickIcon, ICategoryIndex
    {
        /// <summary>
        /// GH cat 및 subCat에서 어느 순서에 있는지 결정
        /// </summary>
        public ushort CategoryIndex { get { return 8; } }

        public DispatchByProportion_8()
          : base(BOZH.NAME_DispatchByWeight, BOZH.NAME_DispatchByWeight_AL, BOZH.DES_DispatchByWeight, BOZH.CATEGORY, BOZH.SUBCATEGORY_UTIL)
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(BOZH.Item, BOZH.Item, BOZH.Item_Input, GH_ParamAccess.list);
            pManager.AddTextParameter(BOZH.Dispatch_count, BOZH.RatioToDispatch, BOZH.DES_DispatchByWeight_Input_Ratio, GH_ParamAccess.item, BOZH.none);
            pManager.AddIntegerParameter(BOZH.Random_Seed, BOZH.Random_Seed, BOZH.Random_Seed, GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(BOZH.Item, BOZH.Item, BOZH.TreeItem, GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_Goo> items = new List<IGH_Goo>();
            if (!DA.GetDataList(0, items)) return;
            // An empty item list ends the solve with no output.
            if (items.Count < 1) return;
            string input = BOZH.none;
            if (!DA.GetData(1, ref input)) return;


            List<double> parameterList = new List<double>();
            // Parts that don't parse as numbers are skipped silently, so "2:x:1" yields the
            // weights 2 and 1.
            foreach (string s in input.Split(':'))
                if (double.TryParse(s, out double result))
                    parameterList.Add(result);

            if (parameterList.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, BOZH.EmptyParameterError);
                return;
            }
            else if (parameterList.Count == 1)
            {
                // A single number is read as a count of equal groups, so "3" gives three weights
                // of 1. The whole text is parsed again here, so "3:" or "2.5" fail and raise the
                // error.
                if (int.TryParse(input, out int count))
                {
                    parameterList.Clear();
                    for (int i = 0; i < count; i++) parameterList.Add(1);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, BOZH.NonParseable);
                    return;
                }
            }

            // If the seed can't be read it stays 0.
            int seed = 0; DA.GetData(2, ref seed);
            Random random = new Random(seed);

            parameterList = Util.AccCount_ToTotalRatio(parameterList);
            parameterList.RemoveAt(0);
            double[] ratios = parameterList.ToArray();

            DataTree<IGH_Goo> result_tree = new DataTree<IGH_Goo>();

            foreach (IGH_Goo item in items)
            {
                // NextDouble lies in [0,1), and i counts the cut points strictly below n. With cut
                // points 0.5 and 0.75, a draw of 0.6 lands in branch {1} and 0.8 lands in branch
                // {2}.
                double n = random.NextDouble();
                int i = 0;
                foreach (double d in ratios)
                {
                    if (n > d) i++;
                }
                // A branch only exists once an item falls in it, so a group that draws nothing has
                // no branch.
                result_tree.Add(item, new GH_Path(i));
            }

            DA.SetDataTree(0, result_tree);
        }
        public override void Extract(float paramHeight, float componentWidth, GH_Document document)
        {
            string par = BOZH.SliderCreationGuide;
            UISlider.CreateInputTextSlider(document, Params.Input[1], par, -componentWidth * 0.5f, 0, componentWidth, paramHeight, out _, out _, out _);
        }
        protected override System.Drawing.Bitmap Icon { get { return RenreTor.Properties.Resources.ProportionDistribute; } }
        public override Guid ComponentGuid { get { return new Guid(BOZH.COMPONENTID_DispatchByWeight); } }
    }
}
