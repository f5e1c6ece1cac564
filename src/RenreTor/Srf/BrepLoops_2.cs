/*
 * Turns each loop of one input brep into its 3D curve and outputs them as a single list, in the
 * order of the brep's loop list. When the component is placed on a canvas, it also runs a helper
 * call and may add a blank-level message.
 */
using System;
using System.Linq;

namespace RenreTor.Srf;
public class BrepLoops_2 : Grasshopper.Kernel.GH_Component, 촤.촏
{
    public ushort CategoryIndex => 2;

    public BrepLoops_2() : base(a.ar.쵱쵴(), a.ar.쵱쵑(), a.ar.쵱촺(), a.ar.촤(), a.ar.촠쵎())
    {
    }

    public override void AddedToDocument(Grasshopper.Kernel.GH_Document document)
    {
        촤.춄.쵫();
        // The message is added only if 촤.촩.nv is true once 촤.춄.쵫 has run.
        if (촤.촩.nv) AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Blank, a.ar.쵱춅());
    }

    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
        pManager.AddBrepParameter(a.ar.쵱쵊(), a.ar.쵱쵊(), a.ar.쵱쵊(), Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
        pManager.AddCurveParameter(a.ar.쵱쵑(), a.ar.쵱쵑(), a.ar.쵱쵑(), Grasshopper.Kernel.GH_ParamAccess.list);
    }

    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
        Rhino.Geometry.Brep in1 = null;
        DA.GetData(0, ref in1);
        if (in1 is not null)
        {
            // Loops include the outer and inner boundaries of every face. The Select is lazy and
            // is enumerated when SetDataList consumes it.
            DA.SetDataList(0, in1.Loops.Select(loop => loop.To3dCurve()));
        }
    }

    protected override System.Drawing.Bitmap Icon => 촤.쵣.쵉();

    public override Guid ComponentGuid => new Guid(a.ar.쵱촮());
}
