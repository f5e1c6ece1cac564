/*
 * Moves a curve by a vector that Geo.CrossPointZCrv derives from the curve's polyline and from the
 * generic offset input. When that call succeeds, the curve is translated and output. When it fails
 * with a zero vector, the curve passes through unchanged with a remark. Any other failure adds a
 * warning and outputs nothing.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace TalvaRel
{
    public class OffsetZ : GH_Component, ICategoryComponent
    {

        public ushort CategoryIndex => 6;

        public OffsetZ()
            : base(ComponentStrings.NAME_OFFSET_Z,
                ComponentStrings.NAME_OFFSET_Z,
                ComponentStrings.INFO_OFFSET_Z,
                ComponentStrings.SUBCATEGORY_GEOMETRY_2,
                ComponentStrings.SUBCATEGORY_CURVE)
        {

        }

        public override void AddedToDocument(GH_Document document)
        {
            ComputeInterface.SetRhinoVersion();
            if (InterStr.NEWER_RELEASE)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ComponentStrings.MSG_OLD_VERSION);
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ComponentStrings.SUBCATEGORY_CURVE, ComponentStrings.SUBCATEGORY_CURVE,
                ComponentStrings.SUBCATEGORY_CURVE, GH_ParamAccess.item);
            // The offset input is generic, so the goo is handed to Geo.CrossPointZCrv as received.
            pManager.AddGenericParameter(ComponentStrings.NAME_OFFSET, ComponentStrings.NAME_OFFSET,
                ComponentStrings.NAME_OFFSET, GH_ParamAccess.item);
            pManager.AddBooleanParameter(ComponentStrings.NAME_OFFCTRL, ComponentStrings.NAME_OFFCTRL,
                ComponentStrings.NAME_OFFCTRL, GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ComponentStrings.NAME_RESULT, ComponentStrings.NAME_RESULT,
                ComponentStrings.NAME_RESULT, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null; DA.GetData(0, ref curve); Polyline pLine = Geo.PolyFromCrv(curve);
            bool bVector = true; DA.GetData(2, ref bVector); 
            Grasshopper.Kernel.Types.IGH_Goo iGoo = null; DA.GetData(1, ref iGoo);
            string msg = null; Vector3d value = Vector3d.Unset;
            bool result = Geo.CrossPointZCrv(pLine, iGoo, out msg, out value);

            if (!result)
            {
                // A failure with a zero vector means there is nothing to move, so the curve passes
                // through with a remark rather than a warning.
                if (value.IsZero) 
                {
                    DA.SetData(0, curve);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, msg);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);
                    return;
                }

            }else
            {
                // Translate changes the curve object obtained from GetData in place before it is
                // set on the output.
                curve.Translate(value);
                DA.SetData(0, curve);
            }

        }

        protected override System.Drawing.Bitmap Icon => Icons.icon_OffsetZ;

        public override Guid ComponentGuid => new Guid(ComponentStrings.GUID_OFFSET_Z);
    }
}
