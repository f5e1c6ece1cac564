/*
 * Wraps an outline operation on a single curve as a Grasshopper component. It reads a curve, a
 * distance, two switches and a plane, passes them to Tools.CurveOffsets.CreateOutline, and outputs
 * the returned curve array as a list. Any message the helper reports back, other than the
 * localized empty message, appears as a warning on the component. The input indices read in
 * SolveInstance follow the order in which the parameters are registered, so reordering the
 * registrations shifts every index.
 */
using GH = Grasshopper;
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;
using Grasshopper;
using Grasshopper.GUI;
using Rhino.Collections;
using System.Windows.Forms;
using static RenreTor.Functions;
using RenreTor.Localization;

namespace RenreTor.Crv // Note the different namespace here.
{
    public class OffsetCap_4 : GH_Component, IGH_InitCodeAware //Change class name, inherit IGH_InitCodeAware
    {
        /// <summary>
        /// Fixed index 4 reported through IGH_InitCodeAware. The same number ends the class name,
        /// and each component in this group carries a different one.
        /// </summary>
        public ushort CategoryIndex => 4;
        /// <summary>
        /// Name, nickname and description all use the same localized string. "BO" is passed as the
        /// category and the curve tab text as the subcategory.
        /// </summary>
        public OffsetCap_4() : base(Texts.ComponentName_OffsetCap_4(), Texts.ComponentName_OffsetCap_4(),
            Texts.ComponentName_OffsetCap_4(), "BO", Texts.Name_Tab_Curve()) // order of arguments see Templates_Wisdom_IO_Visition_v220119
        { }

        protected override void RegisterInputParams( // Parameter initialization
                GH_InputParamManager pManager) // Grasshopper input Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Input_Curve(), // Name
                                       Texts.Input_Curve(), // NickName
                                       Texts.Input_Curve(), // Description
                                       GH_ParamAccess.item // Access: item, list
                                       );
            // The distance defaults to 10 when nothing is connected.
            pManager.AddNumberParameter(Texts.Input_Number(), // Name
                                       Texts.Input_Number(), // NickName
                                       Texts.Input_Number(), // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       10 // default value
                                       );
            pManager.AddBooleanParameter(Texts.Input_StartMapping(), // Name
                                         Texts.Input_StartMapping(), // NickName
                                         Texts.Input_StartMapping(), // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       true // default value
                                         );
            pManager.AddBooleanParameter(Texts.Input_Culling(), // Name
                                         Texts.Input_Culling(), // NickName
                                         Texts.Input_Culling(), // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       true // default value
                                         );
            pManager.AddPlaneParameter(Texts.Input_Plane(), // Name
                                       Texts.Input_Plane(), // NickName
                                       Texts.Input_Plane(), // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       Plane.WorldXY // default value
                                       );

        }

        protected override void RegisterOutputParams( // Parameter initialization continued
            GH_OutputParamManager pManager) // Grasshopper output Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Input_Curve(), // Name
                                       Texts.Input_Curve(), // NickName
                                       Texts.Input_Curve(), // Description
                                       GH_ParamAccess.list); // Access: item, list
        }

        /// <summary>
        /// Locals start at placeholder values and the GetData results are not checked. An input
        /// that cannot be fetched keeps its placeholder (distance 0, plane Unset), and the outline
        /// call still runs.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA) 
        {
            Curve curve = null;

            double amount = 0;
            bool sm = true;
            bool cull = true;
            Plane targetPlane = Plane.Unset; ;

            DA.GetData(0, ref curve);
            DA.GetData(1, ref amount);
            DA.GetData(2, ref sm);
            DA.GetData(3, ref cull);
            DA.GetData(4, ref targetPlane);


            string runtimeMessage = "";
            // The helper takes its arguments in a different order from the inputs: the plane comes
            // before the culling flag, and the StartMapping flag is passed last. runtimeMessage is
            // filled by the helper as an out value.
            Curve[] rs = Tools.CurveOffsets.CreateOutline(curve, amount, targetPlane, cull, sm, out runtimeMessage);
            // Only a message that differs from the localized empty text raises a warning. The
            // result list is output in either case.
            if (runtimeMessage != Texts.ComponentMessage_Empty()) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, runtimeMessage);
            DA.SetDataList(0, rs);
            return;
        }

        protected override System.Drawing.Bitmap Icon => PluginIcon.OffsetCap();

        public override Guid ComponentGuid => new Guid(Texts.ComponentID_OffsetCap_4());

    }
}
