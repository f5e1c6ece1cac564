/*
 * Moves one side of a rectangle by a vector while the opposite two corners stay in place. The
 * result is a quadrilateral that remains a rectangle only when the vector is perpendicular to that
 * side. The input curve is first checked as a rectangle, and an integer picks the side, wrapping
 * so that any value maps to one of four sides.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
    public class RecMoveOneSide : GH_Component, ILicenseReminder
    {
        /// <summary>
        /// Refreshes the license state when the component is placed and shows a remark if it has
        /// expired.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            LicenseValidation.TryRead();
            if (LicenseStatus.LicenseTimeUp) AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, LangDict.Remark);
        }
        #region constructor
        public RecMoveOneSide() : base(LangDict.CompName03, LangDict.CompNickName03, LangDict.CompDescription03, MainCategoryTab.StrName, MainCategoryTab.Processing)
        { }
        #endregion

        #region Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(LangDict.ParamName01, LangDict.ParamName01, LangDict.ParamDescription01, GH_ParamAccess.item);
            pManager.AddVectorParameter(LangDict.ParamName34, LangDict.ParamName34, LangDict.ParamDescription16, GH_ParamAccess.item, Vector3d.Zero);
            pManager.AddIntegerParameter(LangDict.ParamName51, LangDict.ParamName51, LangDict.ParamDescription50, GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(LangDict.ParamName01, LangDict.ParamName01, LangDict.ParamDescription01, GH_ParamAccess.item);
        }

        #endregion

        #region Core calculation
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve rect = null; DA.GetData(0, ref rect);
            Polyline rectangle = Utilities.GetValidRectangle(rect);
            if (rectangle == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, LangDict.RunMessage01);
                return;
            }

            Vector3d offset = Vector3d.Zero;
            DA.GetData(1, ref offset);
            // An invalid vector is treated as zero, so the rectangle passes through unchanged.
            if (!offset.IsValid) offset = Vector3d.Zero;

            int sidIdx = 0;
            DA.GetData(2, ref sidIdx);

            // Wraps the side index into 0..3 even for negatives: 5 gives 1, and -1 gives (-1 + 4)
            // % 4 = 3.
            switch ((sidIdx % 4 + 4) % 4)
            {
                // Side k runs from point k to point k+1. Index 4 is moved together with index 0,
                // treating it as the closing copy of the first corner, so the polyline stays
                // closed when side 0 or side 3 moves.
                case 0:
                    rectangle[0] += offset;
                    rectangle[1] += offset;
                    rectangle[4] += offset;
                    break;
                case 1:
                    rectangle[1] += offset;
                    rectangle[2] += offset;
                    break;
                case 2:
                    rectangle[2] += offset;
                    rectangle[3] += offset;
                    break;
                case 3:
                    rectangle[3] += offset;
                    rectangle[4] += offset;
                    rectangle[0] += offset;
                    break;
            }

            DA.SetData(0, rectangle);
        }
        #endregion

        #region Icon
        protected override System.Drawing.Bitmap Icon => IconProcess.RecMoveOneSide();
        public override Guid ComponentGuid => new Guid(LangDict.CompGuid03);
        #endregion

        #region Register Components
        // 更改在电池中的位置 Categories(primary tabs) and Subcategories(secondary tabs
        public ushort CategoryIndex => 7;
        #endregion
    }
}
