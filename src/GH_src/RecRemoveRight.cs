/*
 * Reads a closed rectangle as a four-corner polyline and optionally reorients it with
 * MakeVertical. It then outputs the corners reordered to start at the third vertex, plus the side
 * between the second and third vertices as a separate line. Together these split the outline into
 * a three-sided path and the one side it leaves out.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenreTor.Midi;
using System;
using System.Drawing;
using WRDevHelpers;
using WRDevHelpers.HelpText;

// r: Grasshopper

namespace TalvaRel
{
    //Component to split a rectangle in 2.

    public class RecRemoveRight : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 10;
        public RecRemoveRight() : base(CONST_GH.B_RECOFTYPE, CONST_GH.N_RECTYPE, CONST_GH.B_RECOFTYPE,
            CONST_GH.CLASS_GEOMETRY_GH, CONST_GH.A_RECATPT_GH) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(CONST_GH.B_REC, CONST_GH.A_RECATPT_GH, CONST_GH.B_REC, GH_ParamAccess.item); //input closed rectangle
            pManager.AddBooleanParameter(CONST_GH.B_BOOOLTOOR, CONST_GH.B_BOOOLTOOR, CONST_GH.B_RECTOVER, GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("ModifiedRectangle", "ModifiedRectangle", "ModifiedRectangle", GH_ParamAccess.item);
            pManager.AddCurveParameter("ModifiedLine", "ModifiedLine", "ModifiedLine", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve rectCrv = null;
            DA.GetData(0, ref rectCrv);

            Polyline pline = brasaRo.Cast.TryCastCurveToPolyRec(rectCrv);
            // A curve that is not a rectangle ends the solve with no outputs.
            if (pline == null) return;

            bool orienteToDefaultAxis = true;
            DA.GetData(1, ref orienteToDefaultAxis);
            // On by default. MakeVertical rewrites pline by reference, which changes which corners
            // the indices below pick.
            if (orienteToDefaultAxis)  brileLor.Rec.MakeVertical(ref pline);     
            
            // Corners P0..P3 become P2, P3, P0, P1, a path over three sides that skips P1→P2. No
            // point repeats the first, so the polyline is not closed.
            var mod_Rect = new Polyline(4);
            mod_Rect.Add(pline[2]);
            mod_Rect.Add(pline[3]);
            mod_Rect.Add(pline[0]);
            mod_Rect.Add(pline[1]);
            
            DA.SetData(0, mod_Rect);
            // The skipped side P1→P2, output as a Line.
            DA.SetData(1, new Line(pline[1], pline[2]));
        }

        // for using with phicons
        protected override Bitmap Icon => UserDataOptionParser.GetRecRemoveRightBitmap();
        public override Guid ComponentGuid => new Guid(CONST_GH.GUID_RECTYPE);
    }
}
