/*
 * Grasshopper component that reads a curve, a parameter on that curve and a division length,
 * passes them to CurveDivider.DivideFromMid, and outputs the parameters it returns with a
 * perpendicular frame at each one. All the work happens in SolveInstance, and the class keeps no
 * state between solutions.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Runtime;

// 50_曲線断面間のLengthを分割
namespace RenreTor
{
    public class DivideCurveFromMid : GH_Component, IGH_ComponentWithDocInfoTab
    {
        /// <summary>
        /// Each component in these files returns its own value here, from 10 through 16.
        /// </summary>
        public ushort CategoryIndex => 10;

        public DivideCurveFromMid()
          : base(Strings.DivideCurveFromMidName(), Strings.DivideCurveFromMidNickname(), Strings.DivideCurveFromMidDescription(), Strings.Category(), Strings.CurveText())
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddCurveParameter(Strings.CurveText(), Strings.CurveText(), Strings.CurveText(), GH_ParamAccess.item);
            pManager.AddNumberParameter(Strings.MidParameterName(), Strings.MidParameterNickname(), Strings.MidParameterDescription(), GH_ParamAccess.item);
            pManager.AddNumberParameter(Strings.DivideLengthName(), Strings.DivideLengthNickname(), Strings.DivideLengthDescription(), GH_ParamAccess.item);
        }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddPlaneParameter(Strings.PlanesText(), Strings.PlanesText(), Strings.PlanesDescription(), GH_ParamAccess.list);
            pManager.AddNumberParameter(Strings.ParametersText(), Strings.ParametersText(), Strings.ParametersText(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Curve curve = null;
            double mid_t = 0.0;
            double div_len = 0.0;

            DA.GetData(0, ref curve);
            DA.GetData(1, ref mid_t);
            DA.GetData(2, ref div_len);

            // A missing curve or a zero or negative length ends the solution with an error and no
            // outputs. The mid parameter is not range-checked here, so any value reaches
            // DivideFromMid.
            if (curve == null || div_len <= 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.InvalidInputMessage());
                return;
            }

            List<double> t_list = CurveDivider.DivideFromMid(curve, mid_t, div_len);

            // A null result leaves both outputs empty and adds no message.
            if (t_list != null) {
                DA.SetDataList(1, t_list);
                // Frames are built in the same order as t_list, so item i of the plane output is
                // the frame at item i of the parameter output.
                DA.SetDataList(0, t_list.Select(t => _GetPlaneAt(curve, t)));
            }
        }

        /// <summary>
        /// The boolean result of PerpendicularFrameAt is not checked; whatever plane it writes out
        /// is returned as is.
        /// </summary>
        Plane _GetPlaneAt(Curve c, double t) {
            c.PerpendicularFrameAt(t, out var plane);
            return plane;
        }

        protected override Bitmap Icon {
            get {
                return Icons.DivideCurveFromMid();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.DivideCurveFromMidGuid()); }
        }
    }
}
