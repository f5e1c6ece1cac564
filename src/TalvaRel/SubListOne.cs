/*
 * Removes the first and last item of a list. Because the input uses list access, Grasshopper runs
 * SolveInstance once per branch of a data tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using RenreTor.Midi;

namespace TalvaRel
{
    public class SubListOne : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 6;

        public SubListOne() : base("Filter List - Ends", "Filter List - Ends",
            "The First and Last Item of the Input Data Tree, for each branch, will be Removed. " +
            "If there are only two items, no items will remain.", "ZenveDor", "List") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Input", "Input", "The input data",
                GH_ParamAccess.list);
            pManager.Param(0).Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Output", "Output", "Output",
                GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var temp = new List<IGH_Goo>();
            // An empty or unconnected optional input gives no output for that branch.
            if (!DA.GetDataList(0, temp)) return;

            // Example: [a, b, c, d] becomes [b, c], and three items leave only the middle one.
            if (temp.Count > 2)
            {
                temp.RemoveAt(temp.Count - 1);
                temp.RemoveAt(0);
            }
            else
            {
                // A list of one or two items comes out empty and adds a warning.
                temp.Clear();
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    $"One or more branch(es) of input data contain no Item.");
            }

            DA.SetDataList(0, temp);
        }

        protected override Bitmap Icon => TalvaRel.Properties.Resources.SubListOneIcon_24x24;
        public override Guid ComponentGuid => new Guid("f655765f-55c4-4321-a631-3338d7a8c14e");
    }
}
