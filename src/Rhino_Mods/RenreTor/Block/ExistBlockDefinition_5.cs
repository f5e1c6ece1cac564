/*
 * Grasshopper component without inputs that outputs every block definition that
 * BlockOperations.GetBlockDefinitions returns, together with their full paths. It derives from
 * Component_AdditionButton, which supplies the tooltip fields set in the constructor.
 */
using TalvaRel.norsaDex;
using RenreTor.Midi;
using static RenreTor.Block.Components;
using RenreTor.Helper.GH;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Shared;
namespace RenreTor.Block
{
    public class ExistBlockDefinition_5 : Component_AdditionButton, ICategoryIndexed
    {
        public ushort CategoryIndex => 5;
        public ExistBlockDefinition_5() : base(Components.ExistBlockDefinition, "InstanceDefinition", SubCategoryIndex.Block(3), CategoryBO, SubCategoryBO)
        {
            // tooltipText and tooltipTitle are fields inherited from the base class.
            tooltipText = Hints.Block.ExistBlockDefinition_ToolTipText;
            tooltipTitle = Hints.Block.ExistBlockDefinition_ToolTipTitle;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("InstanceDefinition", "IDF", "InstanceDefinition", GH_ParamAccess.list);
            pManager.AddTextParameter("FullPath", "FullPath", "FullPath", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Both outputs come from one call: the definitions as the return value and the paths
            // through the out list.
            var blockList = BlockOperations.GetBlockDefinitions(out List<string> fullPath);
            DA.SetDataList(0, blockList);
            DA.SetDataList(1, fullPath);
        }
        protected override Bitmap Icon => Resource_Icon.BIPath;
        public override Guid ComponentGuid => new Guid(Guids.Block.BlockReferenceList);
    }
}
