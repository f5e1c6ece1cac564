/*
 * Turns a list of text floor heights into a flat list of heights and a list of floor base
 * elevations. Each entry is either a single number or a value with a repeat count, and all entries
 * are expanded first. The expanded list goes to the first output. It is then summed in order to
 * give the elevations, leaving out any floor whose zero-based index appears in the optional
 * integer list.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;

namespace RenreTor.Archi
{
    public class FloorHeights_1 : GH_Component, 촤.촏
    {
        public ushort CategoryIndex => 1;
        public FloorHeights_1()
          : base(global::a.ar.쵐쵞(), global::a.ar.쵐춀(), global::a.ar.쵐촗(), global::a.ar.촤(), global::a.ar.촠촮())
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(global::a.ar.쵐춅(), global::a.ar.쵐촛(), global::a.ar.쵐쵦(), GH_ParamAccess.list);
            pManager.AddIntegerParameter(global::a.ar.쵐촓(), global::a.ar.쵐쵿(), global::a.ar.쵐쵩(), GH_ParamAccess.list);
            // With nothing connected the integer list stays empty, so every floor gets an
            // elevation.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter(global::a.ar.쵐쵰(), global::a.ar.쵐촲(), global::a.ar.쵐쵰(), GH_ParamAccess.list);
            pManager.AddNumberParameter(global::a.ar.쵐쵔(), global::a.ar.쵐쵃(), global::a.ar.쵐촡(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<string> src = new List<string>();
            List<int> intList = new List<int>();
            DA.GetDataList<string>(0, src);
            DA.GetDataList<int>(1, intList);
            List<double> doubleList1 = new List<double>();
            foreach (string str in src)
            {
                if (str.Contains(global::a.ar.쵐쵂()))
                {
                    // An entry such as 3.5*2 that reaches this branch gives a height of 3.5 and a
                    // count of 2, so 3.5 is added twice; a count of zero or less adds nothing. The
                    // height is parsed culture-invariant, so a decimal point is expected, and a
                    // part that is not a number throws a FormatException.
                    string[] strArray = str.Split('*');
                    double num = double.Parse(strArray[0], CultureInfo.InvariantCulture);
                    int int32 = int.Parse(strArray[1]);
                    for (int index = 0; index < int32; ++index)
                        doubleList1.Add(num);
                }
                else
                {
                    double num = double.Parse(str, CultureInfo.InvariantCulture);
                    doubleList1.Add(num);
                }
            }
            DA.SetDataList(0, doubleList1);
            List<double> doubleList2 = new List<double>();
            double num1 = 0.0;
            int num2 = 0;
            foreach (double num3 in doubleList1)
            {
                // num1 holds the sum of all earlier heights, so each elevation is the base of its
                // floor. Skipped floors still add their height: heights 3, 4 and 5 with index 1
                // skipped give elevations 0 and 7.
                if (!intList.Contains(num2))
                    doubleList2.Add(num1);
                num1 += num3;
                ++num2;
            }
            DA.SetDataList(1, doubleList2);
        }

        protected override Bitmap Icon => global::촤.쵣.춅();

        public override Guid ComponentGuid => new Guid(global::a.ar.쵐쵛());
    }
}
