/*
 * Offsets one curve by a signed distance in a given plane through Tools.CurveOffsets.OffsetCurve
 * and outputs the result as a curve list. A distance of exactly zero skips the helper and passes
 * the input curve straight through as a one-item list, so the output has list shape either way.
 */
using Rhino.Geometry;
using System;
using Grasshopper.Kernel;
using System.Drawing;
using static RenreTor.Functions;
using RenreTor.Localization;
using GH = Grasshopper;
using System.Windows.Forms;

namespace RenreTor.Crv
{
    public class OffsetInner_5 : GH_Component,IGH_InitCodeAware //Change class name, inherit IGH_InitCodeAware
    {
        public ushort CategoryIndex => 5;
        public OffsetInner_5() : base(Texts.ComponentName_OffsetInner_5(), Texts.ComponentName_OffsetInner_5(),
            Texts.ComponentName_OffsetInner_5(), "BO", Texts.Name_Tab_Curve()) // order of arguments see Templates_Wisdom_IO_Visition_v220119
        { }

        protected override void RegisterInputParams( // Parameter initialization
                GH_InputParamManager pManager) // Grasshopper input Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Input_Curve(), // Name
                                       Texts.Input_Curve(), // NickName
                                       Texts.Input_IlCurve(), // Description
                                       GH_ParamAccess.item // Access: item, list
                                       );
            // Defaults to 0, which SolveInstance treats as no offset at all.
            pManager.AddNumberParameter(Texts.Input_OffsetValue(), // Name
                                       Texts.Input_InOff(), // NickName
                                       Texts.Input_Initial_Instr(), // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       0 // default value
                                       );
            // The plane defaults to world XY and is forwarded to the offset helper unchanged.
            pManager.AddPlaneParameter(Texts.Input_Return(), // Name
                                       Texts.Input_Plane(), // NickName
                                       Texts.Input_RePlane(), // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       Plane.WorldXY// default value
                                       );
        }

        protected override void RegisterOutputParams( // Parameter initialization continued
            GH_OutputParamManager pManager) // Grasshopper output Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Input_Result(), // Name
                                       Texts.Output_Curves(), // NickName
                                       Texts.Input_Result(), // Description
                                       GH_ParamAccess.list); // Access: item, list
        }

        protected override void SolveInstance(IGH_DataAccess DA) // The method where all the magic happens
        {
             Plane plane = Plane.Unset;
             Curve curve = null;
             double amount = 0;

             DA.GetData(0, ref curve);
             DA.GetData(1, ref amount);
             DA.GetData(2, ref plane);

            // This is an exact comparison, so only a true zero short-circuits. A tiny nonzero
            // value such as 1e-12 still goes through the helper.
            if (amount == 0) 
                {
                // Wrapped in an array so the list output has the same shape as in the offset
                // branch.
                DA.SetDataList(0, new Curve[] { curve });
                return;
            }


             // Whatever collection the helper returns is written as the list output.
             DA.SetDataList(0, Tools.CurveOffsets.OffsetCurve(curve, amount, plane));
        }


        protected override System.Drawing.Bitmap Icon => PluginIcon.OffsetInner();

        public override Guid ComponentGuid => new Guid(Texts.ComponentID_OffsetInner_5());

    }
}
