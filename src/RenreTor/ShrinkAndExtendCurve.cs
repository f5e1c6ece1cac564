/*
 * Grasshopper component that changes a curve's length at each end by a signed amount. A positive
 * value cuts that much length off that end, and a negative value extends the end smoothly by its
 * magnitude. The start end is handled first and its result feeds the end-side step; if either step
 * returns null, null becomes the output.
 */
using System;
using System.Drawing;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.Runtime;

namespace RenreTor
{
    // 51_曲線長さ伸ばしと短縮
    public class ShrinkAndExtendCurve : GH_Component, IGH_ComponentWithDocInfoTab
    {
        public ushort CategoryIndex => 15;

        public ShrinkAndExtendCurve()
          : base(Strings.ShrinkAndExtendCurveName(), Strings.ShrinkAndExtendCurveName(), Strings.ShrinkAndExtendCurveDescription(), Strings.Category(), Strings.CurveText())
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddCurveParameter(Strings.CurveText(), Strings.CurveText(), Strings.CurveText(), GH_ParamAccess.item);
            // Both lengths default to 0, which leaves that end untouched.
            pManager.AddNumberParameter(Strings.StartLengthText(), Strings.StartLengthText(), Strings.StartLengthDescription(), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(Strings.EndLengthText(), Strings.EndLengthText(), Strings.EndLengthDescription(), GH_ParamAccess.item, 0.0);

        }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddCurveParameter(Strings.CurveText(), Strings.CurveText(), Strings.CurveText(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Curve curve = null;
            double shrink_len = 0.0;
            double extend_len = 0.0;

            DA.GetData(0, ref curve);
            DA.GetData(1, ref shrink_len);
            DA.GetData(2, ref extend_len);

            // A missing or invalid curve is passed to the output unchanged, which means null when
            // the curve is missing.
            if (curve != null && curve.IsValid) {
                if (shrink_len > 0) {
                    // Trim by length removes shrink_len, measured along the curve, from the start;
                    // for example, a curve 10 long with 2 gives a curve 8 long. Trim returns null
                    // when it fails.
                    curve = curve.Trim(CurveEnd.Start, shrink_len);
                }
                else if (shrink_len < 0) {
                    // Negation turns, for example, -3 into a smooth extension of 3 at the start.
                    curve = curve.Extend(CurveEnd.Start, -shrink_len, CurveExtensionStyle.Smooth);
                }

                // The null check keeps a failed start step from being used further; the output is
                // then null.
                if (curve != null && extend_len > 0) {

                    curve = curve.Trim(CurveEnd.End, extend_len);
                }
                else if (curve != null && extend_len < 0) {
                    // For example, with a start value of 2 and an end value of -3 on a curve 10
                    // long, the curve is 8 long after the start trim and about 11 long after the
                    // end is extended by 3.
                    curve = curve.Extend(CurveEnd.End, -extend_len, CurveExtensionStyle.Smooth);
                }
            }
            // The output is set even when curve is null.
            DA.SetData(0, curve);
        }

        protected override Bitmap Icon {
            get {
                return Icons.ShrinkAndExtendCurve();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.ShrinkAndExtendCurveGuid()); }
        }
    }
}
