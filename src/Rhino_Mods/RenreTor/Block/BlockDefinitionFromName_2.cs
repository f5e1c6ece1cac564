/*
 * Grasshopper component that finds a block (instance) definition by name in the active Rhino
 * document and outputs it. A blank or unconnected name gives no output, and the Message keeps its
 * placeholder hint. A name with no matching definition raises an error naming it. Extract passes
 * the name input to LimitedInput3DM along with a rectangle sized from the component width and
 * parameter height.
 */
using TalvaRel.norsaDex;
using RenreTor.Midi;
using static RenreTor.Block.Components;
using RenreTor.Helper.GH;
using Grasshopper.Kernel;
using Rhino;
using System;
using System.Drawing;

namespace RenreTor.Block
{
    public class BlockDefinitionFromName_2 : Component_ClickIcon, ICategoryIndexed
    {
        public ushort CategoryIndex => 2;
        public BlockDefinitionFromName_2() : base(Components.BlockDefinitionFromName, Hints.Block.BlockDefinitionFromName, SubCategoryIndex.Block(5), CategoryBO, SubCategoryBO) { }
        public override void AddedToDocument(GH_Document document)
        {
            ComponentOrder.Record();
            if (DuplicateState.MultipleInClass)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Hints.DuplicateComponents);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name of block definition", GH_ParamAccess.item);
            // Optional, so the component still solves with nothing connected; GetData then returns
            // false and no output is set.
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("InstanceDefinition", "InstanceDefinition", "InstanceDefinition", GH_ParamAccess.item);
        }

        public override void Extract(float paramHeight, float componentWidth, GH_Document document)
        {
            // The rectangle starts half a component width to the left and is two parameter rows
            // tall, e.g. width 100 and row height 20 gives x -50, width 100, height 40.
            LimitedInput3DM.Extract(document, Params.Input[0], Hints.Type_BlockDefinitionName, -componentWidth * .5f, 0, componentWidth, paramHeight * 2);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = Hints.Type_BlockDefinitionName;
            // Resetting Message on every solve clears an error text left by an earlier solve.
            Message = Hints.Type_BlockDefinitionName;
            if (DA.GetData(0, ref name))
            {
                // Whitespace-only names are skipped without an error, the same as an empty input.
                if (!string.IsNullOrWhiteSpace(name))
                {
                    // The lookup runs against whichever Rhino document is active when the solve
                    // happens.
                    var definition = RhinoDoc.ActiveDoc.InstanceDefinitions.Find(name);
                    if (definition != null)
                    {
                        DA.SetData(0, definition);
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Hints.UnableFindBlockDefinition + name);
                        // The Message repeats the error so the missing name shows on the component
                        // itself.
                        Message = Hints.UnableFindBlockDefinition + name;
                    }
                }
            }
        }
        protected override Bitmap Icon => Resource_Icon.BlockDefinitionFromName;
        public override Guid ComponentGuid => new Guid(Guids.Block.BlockDefinitionFromName);
    }
}
