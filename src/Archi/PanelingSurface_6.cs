using System;
using a;
using Grasshopper.Kernel;
using Rhino.Geometry;
using 촤;

namespace RenreTor.Archi
{
    public class PanelingSurface_6 : GH_Component, 촏
    {
        /// <summary>
        /// Initializes a new instance of the PanelingSurface_6 class.
        /// </summary>
        public PanelingSurface_6()
          : base(ar.쵣쵕(), ar.쵣쵪(), ar.쵣촞(), ar.촤(), ar.촠촮())
        {
        }

        public override void AddedToDocument(GH_Document document) {
            춄.쵫();

            // The notice message is added only when 촩.nv is set, at the time the component is
            // placed.
            if (촩.nv) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ar.쵱춅());
            }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter(ar.촠쵎(), ar.촠쵎(), ar.촠쵎(), GH_ParamAccess.item);
            pManager.AddIntegerParameter(ar.쵣촫(), ar.쵣쵓(), ar.쵣촫(), GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter(ar.쵣쵉(), ar.쵣쵐(), ar.쵣쵉(), GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter(ar.촠쵎(), ar.촠쵎(), ar.촠쵎(), GH_ParamAccess.list);
        }
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region UI
            // Message is reset on every solve.
            Message = ar.쵐쵭();
            #endregion
            
            Surface surface = null;
            int countU = 1, countV = 1;
            // The GetData results are not checked. Without a surface, null is passed to 촷.촤, and a
            // count input with no data keeps its value of 1.
            DA.GetData(0, ref surface);
            DA.GetData(1, ref countU);
            DA.GetData(2, ref countV);
            DA.SetDataList(0, 촷.촤(surface, countU, countV));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return 쵣.촱();
            }
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(ar.쵣쵣());

        public ushort CategoryIndex => 6;
    }
}
