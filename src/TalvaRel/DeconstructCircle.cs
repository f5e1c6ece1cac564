/*
 * Splits a circle into its plane and its radius, one value per output. AddedToDocument runs the
 * same version check as the other components.
 */
using System;
using Grasshopper;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry.Collections;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters.Hints;

namespace TalvaRel
{
    public class DeconstructCircle : GH_Component, ICategoryComponent
    {
        public ushort CategoryIndex => 1;

        public DeconstructCircle()
          : base(ComponentStrings.NICK_DECONSTRUCT_CIRCLE,
                 ComponentStrings.NAME_DECONSTRUCT_CIRCLE,
                 ComponentStrings.NICK_DECONSTRUCT_CIRCLE,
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
            // The circle's name string is used as its nickname and its description as well.
            pManager.AddCircleParameter(ComponentStrings.NAME_CIRCLE, ComponentStrings.NAME_CIRCLE,
                ComponentStrings.NAME_CIRCLE, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(ComponentStrings.NAME_PLANE, ComponentStrings.NAME_PLANE,
                ComponentStrings.NAME_PLANE, GH_ParamAccess.item);
            pManager.AddNumberParameter(ComponentStrings.NAME_RADIUS, ComponentStrings.NAME_RADIUS,
                ComponentStrings.NAME_RADIUS, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The result of GetData is not checked; if nothing is read, the plane and radius of
            // Circle.Unset are passed to the outputs.
            Circle cCircle = Circle.Unset; DA.GetData(0, ref cCircle);
            DA.SetData(0, cCircle.Plane);
            DA.SetData(1, cCircle.Radius);
        }

        protected override System.Drawing.Bitmap Icon => Icons.icon_circlespec;

        public override Guid ComponentGuid => new Guid(ComponentStrings.GUID_DECONSTRUCT_CIRCLE);
    }
}
