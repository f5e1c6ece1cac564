/*
 * Reads a closed rectangle curve as a polyline and reorients it with MakeVertical about an axis
 * input that defaults to world Z, then outputs the polyline. The component starts with its preview
 * hidden, and it runs the login check when placed on a canvas.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenreTor.Midi;
using System;
using System.Drawing;
using WRDevHelpers;
using WRDevHelpers.HelpText;

namespace TalvaRel
{
    //Component to rotate a closed rectangle to orient horizontally.

    public class RecToVertical : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 1;
        public RecToVertical() : base(CONST_GH.B_RECTOVER, CONST_GH.N_RECROTVERTICAL,
            CONST_GH.B_RECTOVER, CONST_GH.CLASS_GEOMETRY_GH, CONST_GH.A_RECATPT_GH)
        {
            // Hidden turns off the viewport preview of the output by default; the component still
            // computes.
            Hidden = true;
        }

        public override void AddedToDocument(GH_Document document)
        {
            Login.RunLoginCheck();
            if (UserData.problemWithUserDataFile) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, SystemText.USERDATAFILEISNULL);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(CONST_GH.B_REC, CONST_GH.A_RECATPT_GH, CONST_GH.B_REC, GH_ParamAccess.item); //input closed rectangle
            // The Z default lets the axis be left unconnected.
            pManager.AddVectorParameter(CONST_GH.B_AXIS, CONST_GH.B_AXIS, CONST_GH.HELPSTRING_AXISNORMALTOREC, GH_ParamAccess.item, Vector3d.ZAxis); //input rec rotation axis.Defaults to Z    
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(CONST_GH.N_RECROTVERTICAL, CONST_GH.N_RECROTVERTICAL, CONST_GH.B_REC, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve rectCrv = null;
            Vector3d nVec = Vector3d.ZAxis;
            // The axis is read before the curve, but neither read depends on the other.
            DA.GetData(1, ref nVec);
            DA.GetData(0, ref rectCrv);

            Polyline pline = brasaRo.Cast.TryCastCurveToPolyRec(rectCrv);
            // A curve that is not a rectangle ends the solve with no output.
            if (pline == null) return;
            // A zero vector is treated as unconnected, so (0,0,0) behaves like the Z default.
            if (nVec.IsZero) nVec = Vector3d.ZAxis;
           
            // Modifies pline in place through ref, and that modified polyline is what gets output.
            brileLor.Rec.MakeVertical(ref pline, nVec);
            DA.SetData(0, pline);
        }

        // for using with phicons
        protected override Bitmap Icon => UserDataOptionParser.GetRecToVerticalBitmap();
        public override Guid ComponentGuid => new Guid(CONST_GH.ID_RECTOVERTICAL);
    }
}
