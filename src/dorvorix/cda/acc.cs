/*
 * Splits a rectangle-like curve into a grid of U by V cells and outputs them as a data tree. The
 * curve is first converted to a polyline, and RectangleGrid.Subdivide builds the cells and the
 * tree structure. AddedToDocument runs the shared startup routine each time the component is
 * placed.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;

namespace TalvaRel
{
    public class RecSubdivide : GH_Component, ICategoryComponent
    {
        public ushort CategoryIndex => 12;

        public RecSubdivide()
          : base(Texts.RecSubdivideName(), Texts.RecSubdivideNickName(), Texts.RecSubdivideDescription(), Texts.PluginName(), Texts.CurveLabel())
        { }

        public override void AddedToDocument(GH_Document document)
        {
            Startup.Run();
            if (AppState.CloseRequested) { AddRuntimeMessage((GH_RuntimeMessageLevel)255, Texts.RequestCloseMessage()); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Texts.RectangleLabel(), Texts.CurveLabel(), Texts.RectangleDescription(), GH_ParamAccess.item);
            pManager.AddIntegerParameter(Texts.ULabel(), Texts.ULabel(), Texts.UDescription(), GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter(Texts.VLabel(), Texts.VLabel(), Texts.VDescription(), GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Texts.CellsLabel(), Texts.CellsLabel(), Texts.CellsDescription(), GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);
            int U = 1, V = 1;
            DA.GetData(1, ref U);
            DA.GetData(2, ref V);

            // Counts below one are raised to one, so 0 or -3 become 1, and the grid is never empty
            // along an axis.
            if (U < 1) U = 1;
            if (V < 1) V = 1;

            Polyline ply = GeometryConvert.CurveToPolyline(crv);
            // If the curve cannot be turned into a polyline, the output stays empty.
            if (ply == null) return;

            // The branch layout of the output tree is whatever RectangleGrid.Subdivide produces,
            // and it is passed through unchanged.
            DataTree<Polyline> plys = RectangleGrid.Subdivide(ply, U, V);
            DA.SetDataTree(0, plys);
        }

        protected override System.Drawing.Bitmap Icon => Icons.RecSubdivideIcon();

        public override Guid ComponentGuid => new Guid(Texts.RecSubdivideGuid());
    }
}
