/*
 * Offsets the edges of a rectangle-like polyline along a given vector and outputs the new outline
 * together with the strip areas between the old and new edges. Four distance inputs are each
 * reduced to a flag digit that selects which strips to build. The offset itself is done by
 * RectangleTools.OffsetEdges. The strips are closed five-point polylines built from corners 0 to 3
 * of both the original and the offset polyline.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;

namespace TalvaRel
{
    public class OffsetRecEdgeByVector : GH_Component, ICategoryComponent
    {
        public ushort CategoryIndex => 3;

        public OffsetRecEdgeByVector()
          : base(Texts.OffsetRecEdgeByVectorName(), Texts.OffsetRecEdgeByVectorName(), Texts.OffsetRecEdgeByVectorDescription(), Texts.PluginName(), Texts.CurveLabel())
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Texts.CurveLabel(), Texts.CurveLabel(), Texts.OffsetInputCurveDescription(), GH_ParamAccess.item);
            pManager.AddNumberParameter(Texts.Offset1Name(), Texts.Offset1NickName(), Texts.Offset1Name(), GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Texts.Offset2Name(), Texts.Offset2NickName(), Texts.Offset2Name(), GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Texts.Offset3Name(), Texts.Offset3NickName(), Texts.Offset3Name(), GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Texts.Offset4Name(), Texts.Offset4NickName(), Texts.Offset4Name(), GH_ParamAccess.item, 0);
            pManager.AddVectorParameter(Texts.VectorLabel(), Texts.VectorLabel(), Texts.OffsetDirectionDescription(), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Texts.CurveLabel(), Texts.CurveLabel(), Texts.OffsetResultDescription(), GH_ParamAccess.item);
            pManager.AddCurveParameter(Texts.FirstStripLabel(), Texts.FirstStripLabel(), Texts.FirstStripDescription(), GH_ParamAccess.item);
            pManager.AddCurveParameter(Texts.SecondStripLabel(), Texts.SecondStripLabel(), Texts.SecondStripDescription(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);
            Polyline ply = GeometryConvert.CurveToPolyline(crv);
            // If the curve cannot be turned into a polyline, every output stays empty.
            if (ply == null) return;

            Vector3d vDir = Vector3d.Unset;
            if (!DA.GetData(5, ref vDir)) return;
            // A missing, invalid or zero vector gives no direction to offset along, so the solve
            // ends with no output.
            if (!vDir.IsValid || vDir.IsZero) return;

            double d0 = 0, d1 = 0, d2 = 0, d3 = 0;
            DA.GetData(1, ref d0);
            DA.GetData(2, ref d1);
            DA.GetData(3, ref d2);
            DA.GetData(4, ref d3);

            // Each nonzero distance sets its own decimal digit: d0 sets the ones, d1 the tens, d2
            // the hundreds and d3 the thousands. For example, d0 = 2 and d1 = -3 give mode 11,
            // because negative values also count.
            int mode = 0;
            if (d0 != 0) mode += 1;
            if (d1 != 0) mode += 10;
            if (d2 != 0) mode += 100;
            if (d3 != 0) mode += 1000;

            // The distances are passed in the order d0, d3, d1, d2, not in input order, so the
            // strip cases below pair each digit with corners according to that order.
            Polyline newPly = RectangleTools.OffsetEdges(ply, vDir, d0, d3, d1, d2);
            DA.SetData(0, newPly); 
            switch (mode)
            {
                case 1:
                    // With only d0 set, the strip joins original corners 0 and 3 to their offset
                    // copies, closing back on ply[0].
                    DA.SetData(1, new Polyline() { ply[0], newPly[0], newPly[3], ply[3], ply[0] });
                    break;
                case 10:
                    DA.SetData(1, new Polyline() { newPly[1], ply[1], ply[2], newPly[2], newPly[1] });
                    break;
                case 11:
                    // Modes 11 and 1100 produce two strips, one on each of the two outputs.
                    DA.SetData(1, new Polyline() { ply[0], newPly[0], newPly[3], ply[3], ply[0] });
                    DA.SetData(2, new Polyline() { newPly[1], ply[1], ply[2], newPly[2], newPly[1] });
                    break;
                case 100:
                    DA.SetData(1, new Polyline() { newPly[3], newPly[2], ply[2], ply[3], newPly[3] });
                    break;
                case 1000:
                    DA.SetData(1, new Polyline() { ply[0], ply[1], newPly[1], newPly[0], ply[0] });
                    break;
                case 1100:
                    DA.SetData(1, new Polyline() { newPly[3], newPly[2], ply[2], ply[3], newPly[3] });
                    DA.SetData(2, new Polyline() { ply[0], ply[1], newPly[1], newPly[0], ply[0] });
                    break;
                // Any other mix, such as 101 or all four zero, returns only the offset outline,
                // and both strip outputs stay empty.
                default:
                    break;
            }
        }

        protected override System.Drawing.Bitmap Icon => Icons.OffsetRecEdgeByVectorIcon();

        public override Guid ComponentGuid => new Guid(Texts.OffsetRecEdgeByVectorGuid());
    }
}
