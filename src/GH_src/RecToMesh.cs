/*
 * Reads a closed rectangle curve as a polyline and builds a mesh from it through
 * MeshToolBox.TwoTriMeshFromPolyLine. It also runs the login check when placed on a canvas.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using RenreTor.Midi;

using Grasshopper.Kernel;
using WRDevHelpers.HelpText;
using WRDevHelpers;
// r: Grasshopper
// r: RhinoCommon
// r: System.Windows

namespace TalvaRel
{
    //Component to turn a closed rectangle into a mesh.

    public class RecToMesh : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 14;
        public RecToMesh() : base(CONST_GH.B_RECTO3DMESH, CONST_GH.N_RECTO3DMESH,
            CONST_GH.DESCR_RECTO3DMESH, CONST_GH.CLASS_GEOMETRY_GH, CONST_GH.A_RECATPT_GH)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            // Runs when the component is added to a document, before any solve.
            Login.RunLoginCheck();
            if (UserData.problemWithUserDataFile) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, SystemText.USERDATAFILEISNULL);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(CONST_GH.B_REC, CONST_GH.A_RECATPT_GH, CONST_GH.B_REC, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(CONST_GH.B_MESH, CONST_GH.B_MESH, CONST_GH.B_MESH, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve rectCrv = null;
            DA.GetData(0, ref rectCrv);
            // Null input, or a curve that cannot be read as a rectangle, ends the solve with no
            // mesh output.
            Polyline pline = brasaRo.Cast.TryCastCurveToPolyRec(rectCrv);
            if (pline == null) return;

            // The mesh comes entirely from the helper, and this component sets no faces or
            // vertices itself.
            var mesh = MeshToolBox.TwoTriMeshFromPolyLine(pline);

            // The helper's result is passed on as is, with no check of its own.
            DA.SetData(0, mesh);
        }

        // for using with phicons
        protected override Bitmap Icon => UserDataOptionParser.GetRecToMeshBitmap();
        public override Guid ComponentGuid => new Guid(CONST_GH.GUID_RECTO3DMESH);
    }
}
