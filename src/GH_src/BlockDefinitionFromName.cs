/*
 * Looks up a block definition in the active Rhino document by the name given on its only input and
 * outputs it. If no definition has that name, it raises an error and shows the name in the
 * component message. When placed on the canvas, it runs a login check and flags a user-data file
 * problem. Extract attaches an options list to the name input.
 */
using System;
using Rhino;
using Grasshopper.Kernel;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects;
using WRDevHelpers;
using WRDevHelpers.HelpText;
using TalvaRel.norsaDex;

//r: Grasshopper

namespace TalvaRel
{
    //Component to get a block definition by its name.

    public class BlockDefinitionFromName : Component_ClickIcon, IWRDevComponent
    {
        public ushort CategoryIndex => 2;
        public BlockDefinitionFromName() : base(CONST_GH.CAT_NAME, CONST_GH.SC_BDEFFROMNAME,
            CONST_GH.N_BDEFFROMNAME, CONST_GH.CLASS_GEOMETRY_GH, CONST_GH.A_DEFBAKE_GH)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            // Runs each time the component is added to a document, before any solve.
            Login.RunLoginCheck();
            // Uses the Blank level, so the notice does not mark the component as a warning or an
            // error.
            if (UserData.problemWithUserDataFile) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, SystemText.USERDATAFILEISNULL);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(CONST_GH.B_FNAME, CONST_GH.S_BLOCKNAME, CONST_GH.N_FNAME_BDEFFROMNAME, GH_ParamAccess.item);
            // Optional, so an unconnected input raises no warning; GetData then returns false and
            // the solve outputs nothing.
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(CONST_GH.B_BDEF, CONST_GH.RHCAV_BDNAME, CONST_GH.B_BDEF, GH_ParamAccess.item);
        }

        public override void Extract(float paramHeight, float componentWidth, GH_Document document)
        {
            // The list is anchored half the component width to the left and spans twice the
            // parameter height.
            Settings.ExtractOptionsList(document, Params.Input[0], CONST_GH.EMPTY,
                -componentWidth * 0.5f, 0f, componentWidth, paramHeight * 2f);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string modelName = CONST_GH.EMPTY;
            Message = CONST_GH.EMPTY;
            // Only runs when a name actually arrives; otherwise the output stays empty and Message
            // stays cleared.
            if (DA.GetData(0, ref modelName))
            {
                InstanceDefinition bloque = RhinoDoc.ActiveDoc.InstanceDefinitions.Find(modelName);
                if (bloque != null) //para evitar errores y otros casos que no encuentre la familia
                {
                    DA.SetData(0, bloque);
                }
                else
                {
                    // Both the runtime error and the message carry the name, so the failure is
                    // visible on the canvas itself.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, CONST_GH.S_COULDNTFINDBLOCK + modelName);
                    Message = CONST_GH.S_COULDNTFINDBLOCK + modelName;
                }
            }
        }

        protected override Bitmap Icon => UserDataOptionParser.GetBlockDefinitionFromNameBitmap();
        public override Guid ComponentGuid => new Guid(CONST_GH.GUID_BDEFFROMNAME);
    }
}
