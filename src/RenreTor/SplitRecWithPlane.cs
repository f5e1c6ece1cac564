/*
 * Splits a rectangle polyline into two parts with a plane. It uses the same cast and warning path
 * as the curve-based split, and it reuses the output labels and warning text defined for
 * SplitRecWithCurve. The plane input is optional and has no default. Without a valid plane, or if
 * the split helper returns false, the original rectangle goes to output 0 and output 1 stays
 * empty.
 */
using RenreTor.Properties;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using RenreTor.Midi;

namespace RenreTor
{
    public class SplitRecWithPlane : GH_Component, ICategoryIndexed
    {
        /// <summary>
        /// Fixed index exposed through ICategoryIndexed.
        /// </summary>
        public ushort CategoryIndex => 18;

        public SplitRecWithPlane() : base(Defs.SplitRecWithPlane.Name, Defs.SplitRecWithPlane.Nickname, Defs.SplitRecWithPlane.Description, Defs.Tabs.RenreTor, Defs.SubCategories.CurvePoint) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.SplitRecWithPlane.input_CRV, Defs.SubCategories.CurvePoint, Defs.SplitRecWithPlane.input_CRV, GH_ParamAccess.item);
            pManager.AddPlaneParameter(Defs.SplitRecWithPlane.input_Pln, Defs.SubCategories.Plane, Defs.SplitRecWithPlane.input_Pln, GH_ParamAccess.item);
            // There is no default plane, so leaving it unconnected makes GetData return false and
            // skips the split.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Defs.SplitRecWithCurve.output_1, Defs.SplitRecWithCurve.output_1, Defs.SplitRecWithCurve.output_1, GH_ParamAccess.item);
            pManager.AddCurveParameter(Defs.SplitRecWithCurve.output_2, Defs.SplitRecWithCurve.output_2, Defs.SplitRecWithCurve.output_2, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //get data
            Curve input_CRV = null;

            DA.GetData(Defs.SplitRecWithPlane.input_CRV, ref input_CRV);
            Polyline polyLine = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(input_CRV);
            if (polyLine == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Defs.SplitRecWithCurve.Warning_invlaidRectangle);
                return;
            }

            Plane input_Pln = Plane.Unset;

            // The split helper is reached only after the plane has been read and has passed
            // IsValid.
            if (DA.GetData(Defs.SplitRecWithPlane.input_Pln, ref input_Pln) && input_Pln.IsValid && TalvaRel.brileLor.Rec.QuadrilateralSplit(polyLine, input_Pln, out Polyline recA, out Polyline recB))
            {
                // Replacing polyLine with the first part lets the single SetData below cover both
                // the split case and the pass-through case.
                polyLine = recA;
                DA.SetData(1, recB);
            }

            DA.SetData(0, polyLine);
        }

        protected override System.Drawing.Bitmap Icon => Resources.splitRecWithPlane;
        public override Guid ComponentGuid => new Guid(Defs.SplitRecWithPlane.Guid);
    }
}
