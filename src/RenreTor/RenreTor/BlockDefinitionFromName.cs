/*
 * Looks up a block definition in the active Rhino document by the name given as input and outputs
 * it. When the name is absent, nothing is output. When the name is unknown, an error is raised and
 * the name is also shown in the component message. Adding the component to a document registers
 * shared event handlers and can post a remark. Extract hands the name input and a placement
 * rectangle to Global_Proc.ExArgsRegistered.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace RenreTor
{
    public class BlockDefinitionFromName : norsaDex.Component_ClickIcon, ICategorized
    {
        public override Guid ComponentGuid => new Guid(Strings.DefinitionFromNameGuid());

        public ushort CategoryIndex => 2;
        public BlockDefinitionFromName() : base(Strings.DefinitionFromNameName(), Strings.DefinitionFromNameNickname(), Strings.DefinitionFromNameDescription(), Strings.Category(), Strings.SubCategory())
        {
        }

        public override void AddedToDocument(Grasshopper.Kernel.GH_Document document)
        {
            // Registration goes through the shared Global_Proc, and several components call it
            // from AddedToDocument.
            Global_Proc.RegisterEventHandlers();
            if (Global_Proc.UI_UseAltLanguage)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Strings.AddedRemark());
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Strings.NameInputName(), Strings.DefinitionNameParam(), Strings.NameInputDescription(), GH_ParamAccess.item);
            // The input is optional so the component can sit unconnected. In that case GetData
            // returns false and the solve outputs nothing.
            pManager[0].Optional = true;

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.DefinitionParam(), Strings.DefinitionFromNameOutputNickname(), Strings.DefinitionParam(), GH_ParamAccess.item);

        }

        public override void Extract(float paramHeight, float componentWidth, Grasshopper.Kernel.GH_Document document)
        {
            // The rectangle starts half a component width to the left, spans one component width,
            // and is two parameter heights tall. For a width of 80 and a height of 20, that gives
            // x = -40, width 80 and height 40.
            Global_Proc.ExArgsRegistered(document,Params.Input[0],Strings.DefaultText(), -componentWidth*0.5f, 0  , componentWidth, paramHeight*2);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string defName = Strings.DefaultText();
            // The message is reset on every solution so that a stale "not found" text disappears
            // once the name resolves.
            Message = Strings.DefaultText();
            if (DA.GetData(0, ref defName))
            {
                // Find matches by name in the active document only.
                Rhino.DocObjects.InstanceDefinition idef = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.Find(defName);
                if (idef != null)
                {
                    DA.SetData(0, idef);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.DefinitionNotFound() + defName);
                    Message = Strings.DefinitionNotFound() + defName;
                }
            }
        }

        protected override Bitmap Icon => IconTool.BlockDefinitionFromName();
    }
}
