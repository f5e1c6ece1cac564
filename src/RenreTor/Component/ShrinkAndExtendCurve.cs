/*
 * Trims or extends a curve at each end by a signed length: a positive value shortens the curve at
 * that end and a negative value lengthens it smoothly. The start end is handled before the end
 * end, so the end length is applied to the curve that results from the first step. Both values
 * default to 0, which leaves that end unchanged. The curve is output even when it is missing or
 * invalid.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino;
using System;
using System.Drawing;
using System.Windows.Forms;
using TalvaRel.Resources;
using RenreTor.Midi;

namespace TalvaRel
{
    public class ShrinkAndExtendCurve : GH_Component, ICategoryIndexed
    {
        /// <summary>
        /// Index value reported through ICategoryIndexed.
        /// </summary>
        public ushort CategoryIndex { get; } = 15;
        public ShrinkAndExtendCurve()
            : base(MyLanguage.ShrinkAndExtendC_Name, MyLanguage.ShrinkAndExtendC_Name, MyLanguage.Shrink_and_Extend_Description,
                  MyLanguage.Category, MyLanguage.SubCategory1_Surface)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(MyLanguage.SubCategory1_Surface, MyLanguage.SubCategory1_Surface, MyLanguage.SubCategory1_Surface, GH_ParamAccess.item);
            pManager.AddNumberParameter(MyLanguage.Startpoint_Name, MyLanguage.Startpoint_Name, MyLanguage.ShrinkCurveStart_Description, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(MyLanguage.Endpoint_Name, MyLanguage.Endpoint_Name, MyLanguage.ShrinkCurveEnd_Description, GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(MyLanguage.SubCategory1_Surface, MyLanguage.SubCategory1_Surface, MyLanguage.SubCategory1_Surface, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Curve curve = null;
            var startpar = 0.0;
            var endpar = 0.0;

            DA.GetData(0, ref curve);
            DA.GetData(1, ref startpar);
            DA.GetData(2, ref endpar);
            // A null or invalid curve skips both steps and is passed straight to the output.
            if (curve != null && curve.IsValid)
            {
                // For example, startpar 2 removes 2 units of length from the start, and startpar
                // -3 extends the start by 3 units. Zero does neither.
                if (startpar > 0)
                    curve = curve.Trim(Rhino.Geometry.CurveEnd.Start, startpar);
                else if (startpar < 0)
                    curve = curve.Extend(Rhino.Geometry.CurveEnd.Start, -startpar, Rhino.Geometry.CurveExtensionStyle.Smooth);

                // Uses the curve already changed at the start. Trimming 2 from each end of a
                // 10-unit line leaves 6.
                if (endpar > 0)
                    curve = curve.Trim(Rhino.Geometry.CurveEnd.End, endpar);
                else if (endpar < 0)
                    curve = curve.Extend(Rhino.Geometry.CurveEnd.End, -endpar, Rhino.Geometry.CurveExtensionStyle.Smooth);
            }
            // Whatever curve reference remains after the trims and extensions is output, including
            // the unchanged input when both values are 0.
            DA.SetData(0, curve);
        }
        protected override Bitmap Icon => Resources.MyImportance.Shrink;
        public override Guid ComponentGuid => new Guid(MyLanguage.ShrinkAndExtendC_Guid);
    }
}
