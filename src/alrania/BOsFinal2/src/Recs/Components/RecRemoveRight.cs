/*
 * Grasshopper component that removes the right-hand edge of a rectangle curve, giving an open
 * three-edge polyline and the removed edge as a separate line. The curve is turned into a polyline
 * with ConvertCurve.ToPolyline, and a null result ends the solve without outputs. When the boolean
 * input is true, RecHandler.Align rewrites the polyline in place before its corners are read. The
 * edge removed here runs from corner 1 to corner 2.
 */
using RenreTor.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor.Recs
{
    public class RecRemoveRight_10 : GH_Component, ICategoryComponent
    {
		public override System.Guid ComponentGuid
        {
            get
            {
                return new System.Guid(ARCHIVE.RemoveRightGuid());
            }
        }
        public ushort CategoryIndex { get { return 10; } }
        public RecRemoveRight_10()
            : base(ARCHIVE.RemoveRightName(), ARCHIVE.RemoveRightNickname(), ARCHIVE.RemoveRightName(), ARCHIVE.Category(), ARCHIVE.SubCategory())
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ARCHIVE.RecParam(), ARCHIVE.SubCategory(), ARCHIVE.RecParam(), GH_ParamAccess.item);
			pManager.AddBooleanParameter(ARCHIVE.AlignParam(), ARCHIVE.AlignParam(), ARCHIVE.ToVertical(), GH_ParamAccess.item, true);   
		}
		 
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
			pManager.AddCurveParameter(ARCHIVE.RemoveRightRectangle(), ARCHIVE.RemoveRightRectangle(), ARCHIVE.RemoveRightRectangle(), GH_ParamAccess.item);
			pManager.AddCurveParameter(ARCHIVE.RemoveRightLine(), ARCHIVE.RemoveRightLine(), ARCHIVE.RemoveRightLine(), GH_ParamAccess.item);
		}

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);

            Polyline pline = ConvertCurve.ToPolyline(crv);
            if (pline == null)
            {
                return;
            }
            
            bool opt = true;

            DA.GetData(1, ref opt);
            if (opt)
            {
                // Alignment must happen before the reorder, since the corner indices used below
                // are read from the polyline this call leaves.
                RecHandler.Align(ref pline);
            }

            // Begins at corner 2 so the open path runs 2→3→0→1 and leaves out only the segment
            // from corner 1 to corner 2.
            Polyline recBase = new Polyline(4)
            {
                pline[2],
                pline[3],
                pline[0],
                pline[1]
            };

            DA.SetData(0, recBase);
            // Outputs that left-out segment, corner 1 to corner 2, matching the two open ends of
            // recBase.
            DA.SetData(1, new Line(pline[1], pline[2]));
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.RemoveRightIcon();
            }
        }
    }
}
