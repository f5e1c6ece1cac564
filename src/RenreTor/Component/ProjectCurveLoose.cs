/*
 * Projects a list of curves along a direction vector onto a set of geometry objects.
 * WRToolsUtils.SplitGeometryBaseList separates those objects into meshes and a second group, and
 * ToolCurveUtils.ProjectCurveLooseByMesh receives both groups. The output is the list cs as it
 * stands after that call. The solve stops without output when the curves or objects are missing,
 * or when the direction is invalid or zero.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using System;
using System.Drawing;
using TalvaRel.Resources;
using Rhino.Geometry;
using System.Collections.Generic;
using TalvaRel.Tools;
using TalvaRel.Utils;

namespace TalvaRel
{
    public class ProjectCurveLoose : GH_Component, ICategoryComponent
    {
        /// <summary>
        /// Index value reported through ICategoryComponent.
        /// </summary>
        public ushort CategoryIndex { get; } = 13;
        public ProjectCurveLoose()
            : base(MyLanguage.OffsetCurve_Name, MyLanguage.OffsetCurve_NickName, MyLanguage.OffsetCurve_Description,
                  MyLanguage.Category, MyLanguage.SubCategory1_Surface)
        {
        }
        public override void AddedToDocument(GH_Document document)
        {
            WRUtils.CheckPath();
            if (WRUtils.UseSetup)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, MyLanguage.PackageMessage);
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(MyLanguage.Curve_Name, MyLanguage.Curve_Name, MyLanguage.ByBrep_Description, GH_ParamAccess.list);
            // Marked optional so an unconnected input does not raise a warning. GetDataList then
            // returns false, and the solve stops quietly.
            pManager[0].Optional = true;
            pManager.AddVectorParameter(MyLanguage.Direction_Name, MyLanguage.Direction_Name, MyLanguage.Direction_Description, GH_ParamAccess.item, Vector3d.ZAxis);
            pManager.AddGeometryParameter(MyLanguage.PunchTool, MyLanguage.PunchTool, MyLanguage.PunchTool, GH_ParamAccess.list);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(MyLanguage.Curve_Name, MyLanguage.Curve_Name, MyLanguage.OffsetCurve_Description_O, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var cs = new List<Rhino.Geometry.Curve>();
            var objs = new List<GeometryBase>();
            if (!DA.GetDataList(0, cs))
                return;
            if (!DA.GetDataList(2, objs))
                return;
            Vector3d vec = Vector3d.Unset;
            // Stops when the vector can't be read, is Unset or invalid, or has zero length, since
            // a zero direction can't project.
            if (!(DA.GetData(1, ref vec) && vec.IsValid) || vec.IsZero)
                return;

            // Projection runs only when the split reports success. Otherwise no output is set.
            if (WRToolsUtils.SplitGeometryBaseList(objs, out var meses, out var bs))
            {
                ToolCurveUtils.ProjectCurveLooseByMesh(cs, vec, meses, bs);
                DA.SetDataList(0, cs);
            }
        }
        protected override Bitmap Icon => Resources.MyImportance.ByBrep;
        public override Guid ComponentGuid => new Guid(MyLanguage.ByBrep_Guid);
    }
}
