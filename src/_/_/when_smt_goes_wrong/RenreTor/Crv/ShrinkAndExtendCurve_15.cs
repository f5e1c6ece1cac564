/*
 * Shortens or lengthens a single curve at each end by a signed amount. A positive head or tail
 * value trims that length off the start or end, a negative value extends that end smoothly by its
 * magnitude, and zero leaves that end alone. The start is handled first and the end is then
 * applied to the result, so the tail length is measured on the already changed curve.
 */
using Rhino.Geometry;
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.Drawing;

using G = Rhino.Geometry;
using K = Grasshopper.Kernel;
using static RenreTor.Functions;

namespace RenreTor.Crv
{
    public class ShrinkAndExtendCurve_15 : GH_Component,IGH_InitCodeAware
    {
        public ushort CategoryIndex => 15;
        public ShrinkAndExtendCurve_15() : base(Texts.ComponentName_SAE_15(), Texts.ComponentName_SAE_15(), Texts.ComponentDescription_SAE_15(),
            "BO", Texts.Name_Tab_Curve()) // order of arguments see Templates_Wisdom_IO_Visition_v220119
        { }

        protected override void RegisterInputParams( // Parameter initialization
                GH_InputParamManager pManager) // Grasshopper input Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Input_Curve(), // Name
                                       Texts.Input_Curve(), // NickName
                                       Texts.Input_Curve(), // Description
                                       GH_ParamAccess.item // Access: item, list
                                       );
            // The default 0 leaves the start untouched.
            pManager.AddNumberParameter(Texts.Input_Head(), // Name
                                       Texts.Input_Head(), // NickName
                                       Texts.Input_ExtentionHead(), // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       0 // default value
                                       );
            pManager.AddNumberParameter(Texts.Input_Tail(), // Name
                                        Texts.Input_Tail(), // NickName
                                        Texts.Input_ExtentionTail(), // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       0 // default value
                                         );
        }

        protected override void RegisterOutputParams( // Parameter initialization continued
            GH_OutputParamManager pManager) // Grasshopper output Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Input_Curve(), // Name
                                       Texts.Input_Curve(), // NickName
                                       Texts.Input_Curve(), // Description
                                       GH_ParamAccess.item); // Access: item, list
        }

        protected override void SolveInstance(IGH_DataAccess DA) // The method where all the magic happens
        {
            Curve curve = null;
            double Head = 0;
            double Tail = 0;


            DA.GetData(0, ref curve);
            DA.GetData(1, ref Head);
            DA.GetData(2, ref Tail);

            // A null or invalid curve skips all edits and is output as it came in.
            if (curve != null && curve.IsValid)
            {
                if (Head > 0)
                {
                    // Trims by length. For example, a head value of 2 on a curve 10 long leaves a
                    // curve of 8. RhinoCommon returns null when the trim cannot be made.
                    curve = curve.Trim(CurveEnd.Start, Head);
                }
                else if (Head < 0)
                {
                    // Negated so the extension length is positive. The Smooth style continues the
                    // curve past its start.
                    curve = curve.Extend(CurveEnd.Start, -Head, CurveExtensionStyle.Smooth);
                }
                // The null check skips the tail step after a failed head step, and in that case
                // null is output.
                if (curve != null && Tail > 0)
                {
                    // For example, after a head trim of 2 on a curve 10 long, a tail value of 3
                    // leaves a curve of 5.
                    curve = curve.Trim(CurveEnd.End, Tail);
                }
                else if (curve != null && Tail < 0)
                {
                    curve = curve.Extend(CurveEnd.End, -Tail, CurveExtensionStyle.Smooth);
                }
            }
            DA.SetData(0, curve);
            return;

        }

        protected override System.Drawing.Bitmap Icon => PluginIcon.ShrinkAndExtendC();

        public override Guid ComponentGuid => new Guid(Texts.ComponentID_SAE_15());

    }
}
