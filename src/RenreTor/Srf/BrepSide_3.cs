/*
 * Hands one input brep to 촤.쵒.촤 and outputs the brep that the call assigns to its out parameter.
 * No state is kept between solutions.
 */
using System;

namespace RenreTor.Srf;
public class BrepSide_3 : Grasshopper.Kernel.GH_Component, 촤.촏
{
    public ushort CategoryIndex => 3;

    public BrepSide_3() : base(a.ar.쵯(), a.ar.쵱촭(), a.ar.쵱촭(), a.ar.촤(), a.ar.촠쵎())
    {
    }

    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
        pManager.AddBrepParameter(a.ar.쵱쵊(), a.ar.쵱쵊(), a.ar.쵱쵊(), Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
        pManager.AddBrepParameter(a.ar.쵱쵭(), a.ar.쵱쵭(), a.ar.쵱쵭(), Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
        Rhino.Geometry.Brep in1 = null;
        DA.GetData(0, ref in1);
        // A missing input sets no output. Otherwise the brep from 촤.쵒.촤 is passed on exactly as
        // assigned.
        if (in1 is not null)
        {
            촤.쵒.촤(in1, out Rhino.Geometry.Brep out1);
            DA.SetData(0, out1);
        }
    }

    protected override System.Drawing.Bitmap Icon => 촤.쵣.쵐();

    public override Guid ComponentGuid => new Guid(a.ar.쵱춊());
}
