/*
 * Moves a single curve by a translation vector that GeometryConvert.TryGetDirection works out from
 * a generic input and the curve's control polygon. When that lookup fails, a zero vector passes
 * the curve through unchanged with a warning, while any other vector stops the solve with an error
 * and no output. On success the curve is translated and output. Placing the component on a canvas
 * also runs a plugin version check.
 */
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using GH = Grasshopper;
using static RenreTor.Functions;
using RenreTor.Localization;

namespace RenreTor.Crv // Note the different namespace here.

{
    public class OffsetZ_6 : GH_Component, IGH_InitCodeAware //Change class name, inherit IGH_InitCodeAware
    {
        public ushort CategoryIndex => 6;
        public OffsetZ_6() : base(Texts.ComponentName_OffsetZ_6(), Texts.ComponentName_OffsetZ_6(),
            Texts.ComponentDescription_OffsetZ_6(), "BO", Texts.Name_Tab_Curve()) // order of arguments see Templates_Wisdom_IO_Visition_v220119
        { }
        /// <summary>
        /// Runs PluginVersion.Check, then shows the localized update text as an application-status
        /// message if GhEnv.AboutPluginVersion is set.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            PluginVersion.Check();
            if (GhEnv.AboutPluginVersion) AddRuntimeMessage(GH_RuntimeMessageLevel.ApplicationStatus, Texts.Update());
        }

        protected override void RegisterInputParams( // Parameter initialization
                GH_InputParamManager pManager) // Grasshopper input Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Input_Curve(), // Name
                                       Texts.Input_Curve(), // NickName
                                       Texts.Input_Curve(), // Description
                                       GH_ParamAccess.item // Access: item, list
                                       );
            // Uses generic access rather than vector access so the direction helper receives
            // whatever goo is connected and interprets it itself.
            pManager.AddGenericParameter(Texts.Input_Vector(), // Name
                                       Texts.Input_Vector(), // NickName
                                       Texts.Input_Vector(),  // Description
                                       GH_ParamAccess.item // Access: item, list
                                       );

            pManager.AddBooleanParameter(Texts.Input_Scale(), // Name
                                       Texts.Input_Scale(), // NickName
                                       Texts.Input_Scale(),  // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       false // default value
                                       );
        }

        protected override void RegisterOutputParams( // Parameter initialization continued
            GH_OutputParamManager pManager) // Grasshopper output Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Output_Curve(), // Name
                                       Texts.Output_Curve(), // NickName
                                       Texts.Output_Curve(), // Description
                                       GH_ParamAccess.item); // Access: item, list
        }

        protected override void SolveInstance(IGH_DataAccess DA) // The method where all the magic happens
        {
            Curve curve = null;
            DA.GetData(0, ref curve);

            // The control polygon is built before the direction input is read, because
            // TryGetDirection takes it as context for resolving the goo.
            Polyline targetCurve = RenreTor.Shared.GeometryConvert.ToControlPolygon(curve);
            bool sm = true;
            DA.GetData(2, ref sm);


            IGH_Goo goo = null;
            DA.GetData(1, ref goo);

            string runtimeMessage;
            Vector3d vector;
            // On failure the out vector decides the severity: a zero vector gives a warning and a
            // pass-through, a nonzero vector gives an error.
            if (!RenreTor.Shared.GeometryConvert.TryGetDirection(targetCurve, goo, out runtimeMessage, out vector))
            {
                if (vector.IsZero)
                {
                    // The unmoved curve is still output, so downstream components keep receiving
                    // geometry.
                    DA.SetData(0, curve);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, runtimeMessage);
                    return;
                }
                else
                {
                    // No data is set here, so the output stays empty for this iteration.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, runtimeMessage);
                    return;
                }
            }

            // Translate changes the curve object itself, and that same object is then set as the
            // output.
            curve.Translate(vector); // Curve altering is fast enough, no need to clone curves.
            DA.SetData(0, curve);

            return;
        }

        protected override System.Drawing.Bitmap Icon => PluginIcon.OffsetZ();

        public override Guid ComponentGuid => new Guid(Texts.ComponentID_OffsetZ_6());

    }
}
