/*
 * Grasshopper component that replaces a curve with the straight line between its end points and
 * moves that line's end point onto a target plane. It outputs the new line and the point where it
 * meets the plane. The start point never moves, and nothing is output when the line does not meet
 * the plane.
 */
using System.Drawing;
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Runtime;

namespace RenreTor
{
    public class ExtendLineToPlane : GH_Component, IGH_ComponentWithDocInfoTab
    {
        public ushort CategoryIndex => 12;

        public ExtendLineToPlane()
          : base(Strings.ExtendLineToPlaneName(), Strings.ExtendLineToPlaneNickname(), Strings.ExtendLineToPlaneDescription(), Strings.Category(), Strings.CurveText())
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddCurveParameter(Strings.LineText(), Strings.LineText(), Strings.InputLineDescription(), GH_ParamAccess.item);
            // The target plane defaults to World XY when the input is left unconnected.
            pManager.AddPlaneParameter(Strings.TargetPlaneText(), Strings.TargetPlaneText(), Strings.TargetPlaneDescription(), GH_ParamAccess.item, Plane.WorldXY);
        }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddCurveParameter(Strings.LineText(), Strings.LineText(), Strings.ExtendedLineDescription(), GH_ParamAccess.item);
            pManager.AddPointParameter(Strings.IntersectionPointText(), Strings.IntersectionPointText(), Strings.IntersectionPointDescription(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Curve curve = null;
            Plane plane = Plane.Unset; ;

            DA.GetData(0, ref curve);
            DA.GetData(1, ref plane);


            // A missing curve raises no message; the outputs simply stay empty.
            if (curve == null) {
                return;
            }

            // Only the curve's two end points are used, so any bends between them are discarded.
            Line line = new Line(curve.PointAtStart, curve.PointAtEnd);

            // t is measured along the infinite line, where 0 is the start and 1 is the old end.
            // For example, a line from (0,0,1) to (0,0,2) against World XY gives t = -1, so To
            // becomes (0,0,0), behind the start. A line parallel to the plane gives false and no
            // output.
            if (Intersection.LinePlane(line, plane, out var t)) {
                line.To = line.PointAt(t);

                DA.SetData(0, new LineCurve(line));
                DA.SetData(1, line.To);
            }
        }

        protected override Bitmap Icon {
            get {
                return Icons.ExtendLineToPlane();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.ExtendLineToPlaneGuid()); }
        }
    }
}
