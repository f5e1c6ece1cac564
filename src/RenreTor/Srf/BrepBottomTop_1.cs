/*
 * Passes one input brep to RenreTor.Shared.BrepSorter.SplitByHeight and publishes the three breps
 * it returns as three single-item outputs. The component keeps no state between solutions, and its
 * names, icon and GUID come from shared helpers.
 */
using RenreTor.Midi;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Srf;
public class BrepBottomTop_1 : Grasshopper.Kernel.GH_Component, ICategoryIndexed
{
    public ushort CategoryIndex => 1;

    public BrepBottomTop_1() : base(a.ar.쵱촬(), a.ar.쵱쵶(), a.ar.쵱쵳(), a.ar.촤(), a.ar.촠쵎())
    {
    }

    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
        pManager.AddBrepParameter(a.ar.쵱쵊(), a.ar.쵱쵊(), a.ar.쵱쵊(), Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
        pManager.AddBrepParameter(a.ar.쵱촐(), a.ar.쵱촐(), a.ar.쵱촐(), Grasshopper.Kernel.GH_ParamAccess.item);
        pManager.AddBrepParameter(a.ar.쵱촣(), a.ar.쵱촣(), a.ar.쵱촣(), Grasshopper.Kernel.GH_ParamAccess.item);
        pManager.AddBrepParameter(a.ar.쵱촿(), a.ar.쵱촿(), a.ar.쵱촿(), Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
        Brep in1 = null;
        DA.GetData(0, ref in1);
        // If the input is missing, no output is set for this solution.
        if (in1 is not null)
        {
            // The out arguments are not published in order: the second goes to output 0, the first
            // to output 1 and the third to output 2. Reordering the SetData calls would swap which
            // brep appears on which output.
            RenreTor.Shared.BrepSorter.SplitByHeight(in1, out Brep out2, out Brep out1, out Brep out3);
            DA.SetData(0, out1);
            DA.SetData(1, out2);
            DA.SetData(2, out3);
        }
    }

    protected override Bitmap Icon => RenreTor.Shared.ComponentIcons.BrepBottomTop();

    public override Guid ComponentGuid => new Guid(a.ar.쵱쵇());
}
