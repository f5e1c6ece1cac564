/*
 * Splits a rectangle polyline into two parts along a reference curve, measured against a reference
 * plane. The rectangle is cast first, and a rejected curve stops with a warning. The split runs
 * only if the optional curve and the plane are both supplied and valid. After that, the helper
 * must report success through its bool return and fill two out polylines. If any of those
 * conditions fails, the original rectangle is passed to the first output unchanged, and the second
 * output stays empty.
 */
using RenreTor.Properties;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using RenreTor.Midi;

namespace RenreTor
{
    public class SplitRecWithCurve : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 17;

        public SplitRecWithCurve() : base(Defs.SplitRecWithCurve.Name, Defs.SplitRecWithCurve.Nickname, Defs.SplitRecWithCurve.Description, Defs.Tabs.RenreTor, Defs.SubCategories.CurvePoint) { }

        public override void AddedToDocument(GH_Document document)
        {
            AbbrevationUtils.devAbbreviator.AddAbbreviation();

            if (Properties.Settings.Default.EnableBetaComponents2)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Defs.SubCategories.LabelBetaComponents);
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.SplitRecWithCurve.input_CRV, Defs.SubCategories.CurvePoint, Defs.SplitRecWithCurve.input_CRV, GH_ParamAccess.item);
            // Optional: if it is left unconnected, GetData returns false and the component falls
            // back to passing the rectangle through.
            pManager.AddCurveParameter(Defs.SplitRecWithCurve.input_RefCrv, Defs.SubCategories.Curve, Defs.SplitRecWithCurve.input_RefCrv, GH_ParamAccess.item);
            pManager[1].Optional = true;
            // Defaults to World XY, so the plane is always present unless the user wires in an
            // invalid value.
            pManager.AddPlaneParameter(Defs.SplitRecWithCurve.input_RefPlane, Defs.SubCategories.Plane, Defs.SplitRecWithCurve.input_RefPlane, GH_ParamAccess.item, Plane.WorldXY);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.SplitRecWithCurve.output_1, Defs.SplitRecWithCurve.output_1, Defs.SplitRecWithCurve.output_1, GH_ParamAccess.item);
            pManager.AddCurveParameter(Defs.SplitRecWithCurve.output_2, Defs.SplitRecWithCurve.output_2, Defs.SplitRecWithCurve.output_2, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve input_CRV = null;
            DA.GetData(Defs.SplitRecWithCurve.input_CRV, ref input_CRV);
            Polyline polyLine = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(input_CRV);
            if (polyLine == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Defs.SplitRecWithCurve.Warning_invlaidRectangle);
                return;
            }
            // Get Data
            Plane input_RefPlane = Plane.Unset;
            Curve input_RefCrv = null;
            // The && chain short-circuits from left to right. IsValid is only read on a curve that
            // GetData filled, and the split helper runs only after every input check has passed.
            // recA and recB are read only in the true branch, where the helper has reported
            // success.
            if(DA.GetData(Defs.SplitRecWithCurve.input_RefCrv, ref input_RefCrv) && DA.GetData(Defs.SplitRecWithCurve.input_RefPlane, ref input_RefPlane) && input_RefCrv.IsValid && input_RefPlane.IsValid && TalvaRel.brileLor.Rec.QuadrilateralSplit(polyLine, input_RefCrv, input_RefPlane, out Polyline recA, out Polyline recB ) )
            {
                DA.SetData(0, recA);
                DA.SetData(1, recB);
            }
            else
            {               
                // Output 1 gets no data here, so downstream components see the original rectangle
                // on output 0 and nothing on output 1.
                DA.SetData(0, polyLine);
            }
        }
        protected override System.Drawing.Bitmap Icon => Resources.SplitRecWithCurve;
        public override Guid ComponentGuid => new Guid(Defs.SplitRecWithCurve.Guid);
    }
}
