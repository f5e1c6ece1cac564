/*
 * Projects the control points of a list of curves along a direction onto a mixed list of meshes
 * and Breps. SolveInstance gathers the curves, the target geometry and the vector. It stops
 * silently on any missing list or on an invalid or zero vector. It then splits the geometry by
 * type with GeometryConvert.SplitMeshesAndBreps. Only when that split reports success are the
 * curves passed to Tools.CurveEditing.ProjectControlPoints, after which the same list object is
 * output.
 */
using GH = Grasshopper;
using System;
using System.Collections.Generic;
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
    public class ProjectCurveLoose_13 : GH_Component, IGH_InitCodeAware //Change class name, inherit IGH_InitCodeAware
    {

        #region Boilerplate
        public ushort CategoryIndex => 13;
        public ProjectCurveLoose_13() : base(Texts.ComponentName_ProjectCurveLoose_13(), Texts.ComponentNickName_ProjectCurveLoose_13(), Texts.ComponentDescription_ProjectCurveLoose_13(),
            "BO", Texts.Name_Tab_Curve())
        {

        }

        /// <summary>
        /// Same version check as the other components: PluginVersion.Check, then an
        /// application-status update message when GhEnv.AboutPluginVersion is set.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            PluginVersion.Check();
            if (GhEnv.AboutPluginVersion) AddRuntimeMessage(GH_RuntimeMessageLevel.ApplicationStatus, Texts.Update());
        }

        #endregion
        protected override void RegisterInputParams( // Parameter initialization
                GH_InputParamManager pManager) // Grasshopper input Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Input_Curve(), // Name
                                       Texts.Input_Curve(), // NickName
                                       Texts.Input_Curves(), // Description
                                       GH_ParamAccess.list // Access: item, list
                                       );
            // Marked optional so an empty curve input does not flag the component. SolveInstance
            // then returns at the first GetDataList with no output.
            pManager[0].Optional = true;
            // The direction defaults to world Z.
            pManager.AddVectorParameter(Texts.Input_Vector(), // Name
                                       Texts.Input_Vector(), // NickName
                                       Texts.Input_Direction(), // Description
                                       GH_ParamAccess.item, // Access: item, list
                                       Vector3d.ZAxis // default value
                                       );
            pManager.AddGeometryParameter(Texts.Input_Geometry(), // Name
                                       Texts.Input_Geo(), // NickName
                                       Texts.Input_Projection_Geometry(), // Description
                                       GH_ParamAccess.list // Access: item, list
                                       );
            // Optional for the same reason. With no geometry, the solve returns early.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams( // Parameter initialization continued
            GH_OutputParamManager pManager) // Grasshopper output Parameter Manager
        {
            pManager.AddCurveParameter(Texts.Input_CurveList(), // Name
                                       Texts.Input_CurveList(), // NickName
                                       Texts.Input_ProjectedCurves(), // Description
                                       GH_ParamAccess.list );
        }

        protected override void SolveInstance(IGH_DataAccess DA) // The method where all the magic happens
        {
            List<Curve> curveList = new List<Curve>();
            List<GeometryBase> geos = new List<GeometryBase>();

            // Both lists are read before the vector, and either failure ends the solve with
            // nothing set.
            if (!DA.GetDataList(0, curveList)) { return; }
            if (!DA.GetDataList(2, geos)) { return; }

            Vector3d vec = Vector3d.Unset;
            if (!DA.GetData(1, ref vec)) { return; }
            // A zero or invalid vector gives no projection direction, so the solve ends here
            // without a message.
            if (!vec.IsValid || vec.IsZero) { return; }

            List<Mesh> ListMesh;
            List<Brep> ListBrep;


            // If the split returns false, nothing is output for this iteration.
            if (RenreTor.Shared.GeometryConvert.SplitMeshesAndBreps(geos, out ListMesh, out ListBrep))
            {
                Tools.CurveEditing.ProjectControlPoints(curveList, vec, ListMesh, ListBrep);
                // curveList is the same list handed to ProjectControlPoints, so the output carries
                // whatever that call did to the list or its curves.
                DA.SetDataList(0, curveList);
            }

        }

        protected override System.Drawing.Bitmap Icon => PluginIcon.ProjectCurveLoose();

        public override Guid ComponentGuid => new Guid(Texts.ComponentID_ProjectCurveLoose_13());

    }
}
