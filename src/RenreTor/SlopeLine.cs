/*
 * Grasshopper component that builds a line from a start point toward a target point, rising at a
 * given slope. The direction is taken in plan only, so the target's height is ignored, and the end
 * is raised by the horizontal length times the slope. Nothing is output when either point is
 * invalid or the target lies straight above or below the start.
 */
using System;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.Runtime;

namespace RenreTor
{
    public class SlopeLine : GH_Component, IGH_ComponentWithDocInfoTab
    {
        public ushort CategoryIndex => 16;

        public SlopeLine()
          : base(Strings.SlopeLineName(), Strings.SlopeLineName(), Strings.SlopeLineDescription(), Strings.Category(), Strings.CurveText())
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddPointParameter(Strings.StartPointName(), Strings.StartPointNickname(), Strings.StartPointDescription(), GH_ParamAccess.item, Point3d.Origin);
            // The defaults give a 45-degree plan direction from the origin.
            pManager.AddPointParameter(Strings.ToPointName(), Strings.ToPointNickname(), Strings.ToPointDescription() ,GH_ParamAccess.item, new Point3d(1,1,0));
            pManager.AddNumberParameter(Strings.SlopeName(), Strings.SlopeNickname(), Strings.SlopeDescription(), GH_ParamAccess.item, 0.1);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddLineParameter(Strings.LineText(), Strings.LineText(), Strings.LineText(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Point3d startPt = Point3d.Unset;
            Point3d toPt = Point3d.Unset;
            // This initial value matches the input default of 0.1.
            double slope = 0.1;

            DA.GetData(0, ref startPt);
            DA.GetData(1, ref toPt);
            DA.GetData(2, ref slope);

            if (startPt.IsValid && toPt.IsValid) {
                var vec = toPt - startPt;
                // Flattening to XY makes the run purely horizontal, so the end starts at the start
                // point's Z before the rise is added.
                vec.Z = 0;
                // A target directly above or below the start gives no horizontal direction, so no
                // line is output.
                if (vec.IsZero) {
                    return;
                }
                var line = new Line(startPt, startPt + vec);
                // The rise is the horizontal length times the slope. With the defaults (start
                // (0,0,0), target (1,1,0), slope 0.1), the length is about 1.414 and the end Z
                // becomes about 0.141. A negative slope makes the line descend.
                line.ToZ += line.Length * slope;

                DA.SetData(0, line);
            }
        }

        protected override Bitmap Icon {
            get {
                return Icons.SlopeLine();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.SlopeLineGuid()); }
        }
    }
}
