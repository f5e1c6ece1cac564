/*
 * Grasshopper component that projects a list of curves along a direction onto a mix of meshes and
 * Breps supplied as generic geometry. GeometryFilter.SplitMeshesAndBreps splits the geometry list
 * into the two groups, then CurveProjector.ProjectLoose receives the curves, the direction and
 * both groups. The same curve list object is then written to the output, so the result is whatever
 * that call leaves in the list. When the component is added to a document, it runs the plugin
 * setup and may attach a remark.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.PlugIns;
using Rhino.Runtime;
using System.Resources;

namespace RenreTor
{
    public class ProjectCurveLoose : GH_Component, IGH_ComponentWithDocInfoTab
    {

        public ushort CategoryIndex => 13;

        public ProjectCurveLoose()
          : base(Strings.ProjectCurveLooseName(), Strings.ProjectCurveLooseNickname(), Strings.ProjectCurveLooseDescription(), Strings.Category(), Strings.CurveText())
        { }

        /// <summary>
        /// The remark is attached here, before any solution runs.
        /// </summary>
        public override void AddedToDocument(GH_Document document) {
            PluginSetup.Initialize();
            if (PluginStatus.NoticeRequired) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Strings.NoticeMessage());
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddCurveParameter(Strings.CurvesText(), Strings.CurvesText(), Strings.InputCurvesDescription(), GH_ParamAccess.list);
            // Both list inputs are optional. If GetDataList reports no data for either one,
            // SolveInstance returns before projecting and the output stays empty.
            pManager[0].Optional = true;
            // The direction defaults to world Z.
            pManager.AddVectorParameter(Strings.DirectionText(), Strings.DirectionText(), Strings.DirectionDescription(), GH_ParamAccess.item, Vector3d.ZAxis);
            pManager.AddGeometryParameter(Strings.TargetGeometryName(), Strings.TargetGeometryNickname(), Strings.TargetGeometryDescription(), GH_ParamAccess.list);
            pManager[2].Optional = true;
        }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddCurveParameter(Strings.CurvesText(), Strings.CurvesText(), Strings.ProjectedCurvesDescription(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            List<Curve> curves = new List<Curve> { };
            List<GeometryBase> geoms = new List<GeometryBase> { };
            Vector3d dir = Vector3d.Unset;

            if (!DA.GetDataList(0, curves)) return;
            if (!DA.GetDataList(2, geoms)) return;
            // A missing, invalid or zero-length direction ends the solution silently, since a
            // projection needs a real direction.
            if (!DA.GetData(1, ref dir) || !dir.IsValid || dir.IsZero) return;

            // When the split reports false, nothing is output at all.
            if (GeometryFilter.SplitMeshesAndBreps(geoms, out var meshes, out var breps)) {
                CurveProjector.ProjectLoose(curves, dir, meshes, breps);
                // curves is the same list that was passed to ProjectLoose, not a new result list.
                DA.SetDataList(0, curves);
            }
        }

        protected override Bitmap Icon {
            get {
                return Icons.ProjectCurveLoose();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.ProjectCurveLooseGuid()); }
        }
    }
}
