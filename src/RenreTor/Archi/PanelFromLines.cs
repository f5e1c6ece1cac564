/*
 * Registers a rectangle input and two line-list inputs, all of them optional, plus a tree output
 * of curves. Solving only sets the component message and writes nothing to the output.
 */
using Grasshopper.Kernel;
using Rhino.Collections;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Archi
{
    public class PanelFromLines_4 : GH_Component, 촤.촏
    {
        public ushort CategoryIndex => 4;
        public PanelFromLines_4()
          : base(global::a.ar.쵐쵳(), global::a.ar.쵐촐(), global::a.ar.쵐촣(), global::a.ar.촤(), global::a.ar.촠촮())
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddRectangleParameter(global::a.ar.쵐촿(), global::a.ar.촠촑(), global::a.ar.쵐쵇(), GH_ParamAccess.item);
            pManager.AddLineParameter(global::a.ar.쵐쵴(), global::a.ar.쵐쵴(), global::a.ar.쵐쵑(), GH_ParamAccess.list);
            pManager.AddLineParameter(global::a.ar.쵐촺(), global::a.ar.쵐촺(), global::a.ar.쵐촮(), GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager[1].Optional = true;
            // The optional flags are set by index after all inputs are registered, so any input
            // may be left empty.
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) => pManager.AddCurveParameter(global::a.ar.쵐촭(), global::a.ar.쵐촭(), global::a.ar.쵐촭(), GH_ParamAccess.tree);

        protected override void SolveInstance(IGH_DataAccess DA) => Message = global::a.ar.쵐쵭();

        protected override Bitmap Icon => global::촤.쵣.쵹();

        public override Guid ComponentGuid => new Guid(global::a.ar.쵐춊());
    }
}
