/*
 * Grasshopper component that splits a four-corner polyline into one edge and the other three
 * edges. The input curve is converted to a polyline and optionally reversed. Its corners are then
 * rebuilt in the order 1, 2, 3, 0, giving an open polyline with segments 1-2, 2-3 and 3-0. The
 * edge from corner 0 to corner 1 is left out and returned on its own as the second output.
 */
using System;
using System.Linq;

using Rhino;
using Rhino.Geometry;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace TalvaRel
{
    /// <summary>
    /// 获得底部的边。
    /// </summary>
    public class RecRemoveButtom : GH_Component, IComponentCategoryIndex
    {
        public ushort CategoryIndex => 8;
        /// <summary>
        /// Initializes a new instance of the RecRemoveButtom class.
        /// </summary>
        public RecRemoveButtom()
          : base(Tags.RecRemoveButtom, Tags.RecRemoveButtom_NN,
              Tags.RecRemoveButtom,
              SubCategories.CurveTools, SubCategories.Opening)
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Tags.Curve, Tags.Curve_NN, Tags.Curve, GH_ParamAccess.item);
            // Reverse defaults to true, so the polyline is reversed unless the input is set to
            // false.
            pManager.AddBooleanParameter(Tags.Reverse, Tags.Reverse, Tags.Reverse_NN, GH_ParamAccess.item,true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Tags.RecRemoveButtom_Output, Tags.RecRemoveButtom_Output, Tags.RecRemoveButtom_Output, GH_ParamAccess.item);
            pManager.AddCurveParameter(Tags.ButtomLine, Tags.ButtomLine, Tags.ButtomLine, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            DA.GetData(0, ref curve);
            // If the curve yields no polyline, the solve ends with no outputs. Corners 0 to 3 are
            // read below.
            Polyline polyline = curve.LitePolylineCurve();
            if (polyline == null) return;
            bool reverse = true;
            DA.GetData(1, ref reverse);
            // Reversal happens before the corners are indexed, so it changes which edge lies
            // between corners 0 and 1.
            if (reverse)  PolylineTools.Reverse(ref polyline);
            Polyline sort = new Polyline(4)
            {
                polyline[1],
                polyline[2],
                polyline[3],
                polyline[0]
            };
            DA.SetData(0, sort);
            // This is the edge missing from the first output: corner 0 to corner 1.
            DA.SetData(1, new Line(polyline[0], polyline[1]));
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Pictures.RecRemoveButtom();
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(Tags.RecRemoveButtom_ID); }
        }
    }
}
