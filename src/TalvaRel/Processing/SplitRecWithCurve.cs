/*
 * Splits a rectangle into two pieces using a cutting curve read in a given plane, which defaults
 * to world XY. When the cutter is missing or invalid, or the split fails, the whole rectangle
 * passes through on the first output and the second output stays empty.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
    public class SplitRecWithCurve : GH_Component, ILicenseReminder
    {
        /// <summary>
        /// Refreshes the license state on placement and adds a remark once it has expired.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            LicenseValidation.TryRead();
            if (LicenseStatus.LicenseTimeUp) AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, LangDict.Remark);
        }
        #region  constructor
        public SplitRecWithCurve() : base(LangDict.CompName05, LangDict.CompNickName05, LangDict.CompDescription05, MainCategoryTab.StrName, MainCategoryTab.Processing)
        { }
        #endregion
        #region Register Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(LangDict.ParamName01, LangDict.ParamName01, LangDict.ParamDescription01, GH_ParamAccess.item);
            pManager.AddCurveParameter(LangDict.ParamName06, LangDict.ParamName06, LangDict.ParamDescription06, GH_ParamAccess.item);
            pManager[1].Optional = true;
            // The cutter is optional, so leaving it unwired just passes the rectangle through.
            pManager.AddPlaneParameter(LangDict.ParamName07, LangDict.ParamName07, LangDict.ParamDescription07, GH_ParamAccess.item, Plane.WorldXY);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(LangDict.ParamName08, LangDict.ParamName08, LangDict.ParamName08, GH_ParamAccess.item);
            pManager.AddCurveParameter(LangDict.ParamName09, LangDict.ParamName09, LangDict.ParamName09, GH_ParamAccess.item);
        }
        #endregion
        #region Core calculation
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // An input that is not a valid rectangle stops the solve with a warning and leaves
            // both outputs empty.
            Curve rect = null; DA.GetData(0, ref rect);
            Polyline rectangle = Utilities.GetValidRectangle(rect);
            if (rectangle == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, LangDict.RunMessage01);
                return;
            }

            Plane plane = Plane.Unset;
            Curve cutter = null;
            // The && chain short-circuits, so validity is tested only after both reads succeed,
            // and the split runs last. The two out pieces are used only inside the true branch.
            if (DA.GetData(1, ref cutter) && DA.GetData(2, ref plane) && cutter.IsValid && plane.IsValid
                && RectangleSplitter.TryCutRectWithPlane(rectangle, cutter, plane, out Polyline firstRect, out Polyline secondRect))
            {
                DA.SetData(0, firstRect);
                DA.SetData(1, secondRect);
            }
            else
            {
                DA.SetData(0, rectangle);
            }
        }
        #endregion
        #region Icon
        protected override System.Drawing.Bitmap Icon => IconProcess.SplitRecWithCurve();
        public override Guid ComponentGuid => new Guid(LangDict.CompGuid05);
        #endregion
        #region Expose region
        // 更改在电池中的位置 Categories(primary tabs) and Subcategories(secondary tabs
        public ushort CategoryIndex => 17; 
        #endregion
    }
}
