/*
 * Converts a closed rectangle curve to a polyline and passes two optional points through helper
 * routines for that quadrilateral. Point A's X and Y go to PointAtQuadrilateral, and point B goes
 * whole to ParameterAtQuadrilateral. Each result replaces its point on the output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenreTor.Midi;
using System;
using System.Drawing;
using WRDevHelpers.HelpText;
using WRDevHelpers;

namespace TalvaRel
{
    //Component to get 2 points from a closed rectangle. One representing is width and the other its length.

    public class PointAtRec : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 4;
        public PointAtRec()
          : base(CONST_GH.B_PT2ATREC, CONST_GH.N_PT2ATREC, CONST_GH.DESCR_PT2ATREC,
                CONST_GH.CLASS_GEOMETRY_GH, CONST_GH.A_RECATPT_GH)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(CONST_GH.B_REC, CONST_GH.A_RECATPT_GH, CONST_GH.B_REC, GH_ParamAccess.item);
            // The Unset defaults let an unconnected point skip its helper call.
            pManager.AddPointParameter("point A", "point A", "point A", GH_ParamAccess.item, Point3d.Unset);
            pManager.AddPointParameter("point B", "point B", "point B", GH_ParamAccess.item, Point3d.Unset);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("WidthParam", "WidthParam", "Width", GH_ParamAccess.item);
            pManager.AddPointParameter("LengthParam", "LengthParam", "Length", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve rectCrv = null;
            DA.GetData(0, ref rectCrv);

            Point3d ptA = Point3d.Unset; Point3d ptB = Point3d.Unset;
            DA.GetData(1, ref ptA);
            DA.GetData(2, ref ptB);

            // Returns null when the curve cannot be read as a rectangle. Both points then pass
            // through unchanged.
            Polyline pLine = brasaRo.Cast.TryCastCurveToPolyRec(rectCrv);
            if (pLine != null)
            {
                // Only the X and Y of A are used, and its Z is ignored.
                if (ptA.IsValid) ptA = brileLor.Rec.PointAtQuadrilateral(pLine, ptA.X, ptA.Y);
                if (ptB.IsValid) ptB = brileLor.Rec.ParameterAtQuadrilateral(pLine, ptB);
            }
            
            // Both outputs are set on every solve, including Unset values and unchanged input
            // points.
            DA.SetData(0, ptA);
            DA.SetData(1, ptB);
        }

        // for using with phicons
        protected override Bitmap Icon => UserDataOptionParser.GetPointAtRecBitmap();
        public override Guid ComponentGuid => new Guid(CONST_GH.GUID_PT2ATREC);
    }
}
