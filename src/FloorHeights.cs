/*
 * Grasshopper component that turns text entries into a list of storey intervals and the running
 * base level of each storey. Each entry is either one number or, when it contains the a.aq.쿡쾲()
 * marker, a gap and a repeat count split on '*'. The expanded intervals are output first, then
 * summed into levels, skipping positions listed in the optional second input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace RenreTor
{
    public class FloorHeights : GH_Component, 쾵.쾴
    {
        public ushort CategoryIndex => 1;

        public FloorHeights() : base(a.aq.쿡퀎(), a.aq.쿡퀏(), a.aq.쿡쿫(), a.aq.쾵(), a.aq.쿡쾸())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(a.aq.쿡쿔(), a.aq.쿡쿔(), $"{a.aq.쿡쿭()}", GH_ParamAccess.list);
            pManager.AddIntegerParameter(a.aq.쿡쿞(), a.aq.쿡쿞(), $"{a.aq.쿡쿂()}", GH_ParamAccess.list);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter(a.aq.쿡퀛(), a.aq.쿡쾪(), a.aq.쿡퀛(), GH_ParamAccess.list);
            pManager.AddNumberParameter(a.aq.쿡쿚(), a.aq.쿡쿄(), a.aq.쿡퀅(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var strs = new List<string>();
            var ignores = new List<int>();
            DA.GetDataList(0, strs);
            DA.GetDataList(1, ignores);
            var intervalList = new List<double>();

            foreach (var str in strs)
            {
                if (str.Contains(a.aq.쿡쾲()))
                {
                    // Example: "3.5*2" gives a gap of 3.5 repeated twice, and a count of 0 or less
                    // adds nothing. The gap is parsed with invariant culture (dot decimal), while
                    // the count is parsed with the current culture.
                    var strSplit = str.Split('*');
                    var gap = double.Parse(strSplit[0], CultureInfo.InvariantCulture);
                    var count = int.Parse(strSplit[1]);
                    for (int i = 0; i < count; i++)
                    {
                        intervalList.Add(gap);
                    }
                }
                else
                {
                    var gap = double.Parse(str, CultureInfo.InvariantCulture);
                    intervalList.Add(gap);
                }
            }
            DA.SetDataList(0, intervalList);

            // Each level is the sum of all earlier intervals, so intervals [3.5, 3.5, 4] give
            // levels [0, 3.5, 7], and the top at 11 is never emitted. Ignore indices count
            // positions after '*' expansion: ignoring 1 gives [0, 7], yet the skipped interval
            // still adds to the height.
            var floors = new List<double>();
            double prevHeight = 0;
            int order = 0;
            foreach (double height in intervalList)
            {
                if (!ignores.Contains(order))
                {
                    floors.Add(prevHeight);
                }
                prevHeight += height;
                order++;
            }



            DA.SetDataList(1, floors);

        }

        protected override System.Drawing.Bitmap Icon => 쾵.퀓.쾿();
        public override Guid ComponentGuid => new Guid(a.aq.쿡쿺());
    }
}
