/*
 * Grasshopper component that removes one edge from a rectangle curve and returns the remaining
 * open polyline and the removed edge. The curve is cast with
 * TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec; a null result ends the solve with no output. With
 * the boolean input true, TalvaRel.brileLor.Rec.MakeVertical adjusts the polyline in place first,
 * so both outputs use the adjusted corners. The edge taken out runs from corner 3 back to corner
 * 0.
 */
using RenreTor.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using RenreTor.Midi;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor.Recs
{
    public class RecRemoveLeft_9 : GH_Component, ICategoryIndexed
    {
		public override System.Guid ComponentGuid
        {
            get
            {
                return new System.Guid(ARCHIVE.RemoveLeftGuid());
            }
        }
        public ushort CategoryIndex { get { return 9; } }
        public RecRemoveLeft_9()
            : base(ARCHIVE.RemoveLeftName(), ARCHIVE.RemoveLeftNickname(), ARCHIVE.RemoveLeftName(), ARCHIVE.Category(), ARCHIVE.SubCategory())
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ARCHIVE.RecParam(), ARCHIVE.SubCategory(), ARCHIVE.RecParam(), GH_ParamAccess.item);
			pManager.AddBooleanParameter(ARCHIVE.AlignParam(), ARCHIVE.AlignParam(), ARCHIVE.ToVertical(), GH_ParamAccess.item, true);   
		}
		 
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
			pManager.AddCurveParameter(ARCHIVE.RemoveLeftRectangle(), ARCHIVE.RemoveLeftRectangle(), ARCHIVE.RemoveLeftRectangle(), GH_ParamAccess.item);
			pManager.AddCurveParameter(ARCHIVE.RemoveLeftLine(), ARCHIVE.RemoveLeftLine(), ARCHIVE.RemoveLeftLine(), GH_ParamAccess.item);
		}

    
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);

            Polyline pline = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(crv);
            if (pline == null)
            {
                return;
            }
            
            bool opt = true;

            DA.GetData(1, ref opt);
            if (opt)
            {
                // Runs before the copy below so that the corner order it leaves behind decides
                // which edge counts as removed.
                TalvaRel.brileLor.Rec.MakeVertical(ref pline);
            }

            // Copies corners 0 to 3 in their own order into an open polyline; with no point
            // repeated at the end, the closing segment from corner 3 to corner 0 is absent.
            Polyline recBase = new Polyline(4)
            {
                pline[0],
                pline[1],
                pline[2],
                pline[3]
            };

            DA.SetData(0, recBase);
            // Emits that absent segment, from corner 3 to corner 0, as the second output.
            DA.SetData(1, new Line(pline[3], pline[0]));
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.RemoveLeftIcon();
            }
        }
    }
}
