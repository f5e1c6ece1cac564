/*
 * Reads one brep and outputs one 3D curve per loop, each converted with BrepLoop.To3dCurve. When
 * the component is placed in a document, it also runs PluginInfo.Check and may post a remark.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Geometry;

using Grasshopper.Kernel;

using RenreTor.Core;

namespace RenreTor
{
    /// <summary>
    /// Component to get loops (curves) of breps
    /// </summary>
    public class BrepLoops : GH_Component, ICategorized
    {
        public override void AddedToDocument(GH_Document document)
        {
            // Check runs before PluginStatus.ShowNotice is read, and the remark appears only when
            // that flag is set.
            PluginInfo.Check();
            if (PluginStatus.ShowNotice)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Strings.NoticeMessage());
        }

        public ushort CategoryIndex { get { return 2; } }

        public BrepLoops() : base(Strings.BrepLoopsName(), Strings.LoopsParam(), Strings.BrepLoopsDescription(), Strings.Category(), Strings.SurfaceLabel()) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter(Strings.BrepParam(), Strings.BrepParam(), Strings.BrepParam(), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Strings.LoopsParam(), Strings.LoopsParam(), Strings.LoopsParam(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep Box = null;
            DA.GetData(0, ref Box);

            if(Box!=null)
            {
                // Box.Loops holds the outer and any inner loops of every face, so a plain box
                // gives six curves. The Select projection is lazy and is enumerated when
                // SetDataList stores it.
                DA.SetDataList(0, Box.Loops.Select(c=>c.To3dCurve()));
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Icons.BrepLoops(); }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.BrepLoopsId()); }
        }
    }
}
