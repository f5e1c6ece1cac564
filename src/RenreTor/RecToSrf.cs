/*
 * Turns a rectangle curve into a NURBS surface. The curve goes through the same polyline cast used
 * by the other rectangle components. The result then goes to a surface builder, and its output is
 * set on the single output. A curve that is not accepted ends the solve silently, with no output
 * and no warning.
 */
using RenreTor.Properties;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using RenreTor.Midi;

namespace RenreTor
{
    public class RecToSrf : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 15;

        public RecToSrf() : base(Defs.RecToSrf.Name, Defs.RecToSrf.Nickname, Defs.RecToSrf.Description, Defs.Tabs.RenreTor, Defs.SubCategories.CurvePoint) { }

        public override void AddedToDocument(GH_Document document)
        {
            AbbrevationUtils.devAbbreviator.AddAbbreviation();

            if (Properties.Settings.Default.EnableBetaComponents2)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Defs.SubCategories.LabelBetaComponents);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.RecToSrf.input_CRV, Defs.SubCategories.CurvePoint, Defs.RecToSrf.input_CRV, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter(Defs.RecToSrf.output_Srf, Defs.RecToSrf.output_Srf, Defs.RecToSrf.output_Srf, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get Data
            Curve input_CRV = null;
            DA.GetData(Defs.RecToSrf.input_CRV, ref input_CRV);
            Polyline polyLine = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(input_CRV);
            if (polyLine == null)
            {
                // Unlike the split and subdivide components, no warning is added here, so a
                // rejected curve just leaves the output empty.
                return;
            }
            NurbsSurface Srf = TalvaRel.torbeRa.Create.FromRec(polyLine);
            // Index 0 is the only output, the surface parameter registered above.
            DA.SetData(0, Srf);
        }
        protected override System.Drawing.Bitmap Icon => Resources.RecToSrf;
        public override Guid ComponentGuid => new Guid(Defs.RecToSrf.Guid);
    }
}
