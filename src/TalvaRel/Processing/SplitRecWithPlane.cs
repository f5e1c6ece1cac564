/*
 * Cuts a rectangle with an optional plane into two pieces, the first on output 0 and the second on
 * output 1. Without a usable plane, or when the cut fails, the rectangle is returned unchanged and
 * output 1 stays empty.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
    public class SplitRecWithPlane : GH_Component, ILicenseReminder
    {
        #region constructor
        public SplitRecWithPlane() : base(LangDict.CompName22, LangDict.CompNickName22, LangDict.CompDescription22, MainCategoryTab.StrName, MainCategoryTab.Processing)
        { }
        #endregion
        #region Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(LangDict.ParamName01, LangDict.ParamName01, LangDict.ParamDescription01, GH_ParamAccess.item);
            // This input has no default plane, so leaving it unwired makes the component a
            // pass-through.
            pManager.AddPlaneParameter(LangDict.ParamName34, LangDict.ParamName34, LangDict.ParamDescription16, GH_ParamAccess.item);
            pManager[1].Optional = true;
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
            // Non-rectangular input gives a warning and no output.
            Curve rect = null; DA.GetData(0, ref rect);
            Polyline rectangle = Utilities.GetValidRectangle(rect);
            if (rectangle == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, LangDict.RunMessage01);
                return;
            }

            Plane plane = Plane.Unset;
            // An unset or invalid plane skips the cut.
            if (DA.GetData(1, ref plane) && plane.IsValid)
            {
                if (RectangleSplitter.TryCutRectWithPlane(rectangle, plane, out Polyline firstRect, out Polyline secondRect))
                {
                    // The first piece replaces the rectangle, so the single SetData below covers
                    // both the split case and the pass-through case.
                    rectangle = firstRect;
                    DA.SetData(1, secondRect);
                }
            }
            DA.SetData(0, rectangle);
        }
        #endregion
        #region Icon
        protected override System.Drawing.Bitmap Icon => IconProcess.SplitRecWithPlane();
        public override Guid ComponentGuid => new Guid(LangDict.CompGuid22);
        #endregion
        #region Expose region
        // 更改在电池中的位置 Categories(primary tabs) and Subcategories(secondary tabs
        public ushort CategoryIndex => 18; 
        #endregion
    }
}
