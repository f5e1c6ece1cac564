using RenreTor.Midi;
using RenreTor.Helper.GH;

using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;

using Rhino.Geometry;

using System;
using System.Drawing;

namespace RenreTor.Archi
{
    public class ExtrudeMeshBeamFromCurve_0 :GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 0;
        /// <summary>
        /// Static, so it is shared by every instance of this component: the canvas handler is
        /// attached once, not once per component placed.
        /// </summary>
        private static bool triggerUI = false;

        public ExtrudeMeshBeamFromCurve_0()
          : base(Localization.Translate(Texts.Output_Mesh), Localization.Translate(Texts.Output_Mesh),
              Localization.Translate("곡선의 방향에 따라 복합단면으로 구성된 보 입체를 생성합니다."), ARGB2.OOO, Localization.Translate(ARGB2.ArchitectureXZ()))
        {
            // Without this guard each new component would subscribe again, and DisplayLanguageUI
            // would run several times per canvas.
            if (!triggerUI)
            {
                triggerUI = true;
                Instances.CanvasCreated += Canvasdd.DisplayLanguageUI;
            }
        }

        public override void AddedToDocument(GH_Document document)
        {
            Langauge.Add();
            // This only adds an error message; the component still solves.
            if (InstalledPlugIns.Not) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.PlugInRequestMessage());
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Localization.Translate(AnyString.Geometry_Curve()), Localization.Translate(AnyString.Geometry_Curve()), Localization.Translate(AnyString.Geometry_Curve()), GH_ParamAccess.item);
            pManager.AddVectorParameter(Localization.Translate("Reference Vector"), Localization.Translate("Reference Vector"), Localization.Translate("Reference Vector"), GH_ParamAccess.item, Vector3d.ZAxis);
            pManager.AddNumberParameter(Localization.Translate("Mode"), Localization.Translate("Mode"), Localization.Translate("Mode"), GH_ParamAccess.item, 0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(Localization.Translate(Texts.Output_Mesh), Localization.Translate(Texts.Output_Mesh), Localization.Translate(Texts.Output_Mesh), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            Vector3d referenceVector = Vector3d.Unset;
            double value = 0;

            // Any missing input ends the solution with no output. The vector and mode inputs have
            // defaults (Z axis and 0), so they fail only when their data is explicitly empty.
            if (!DA.GetData(0, ref curve)) return;
            if (!DA.GetData(1, ref referenceVector)) return;
            if (!DA.GetData(2, ref value)) return;

            string message = TalvaRel.calreRa.Create.Beam(curve, referenceVector, value, out Mesh result);
            // The mesh is output only when the returned message equals a.cf.agz(). Any other
            // message becomes a warning and the output stays empty.
            if (message == a.cf.agz())
                DA.SetData(0, result);
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Images.CompoundMesh;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid(GUID.NewMeshByMultiProfiles);
    }
}
