/*
 * Lists every block definition and its name, with no inputs, by asking Global_Proc.GetBlockData on
 * each solution. That call returns the definitions and fills the names through its out parameter,
 * giving two lists that go to the two outputs. The constructor fills the tooltip fields inherited
 * from the base component.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenreTor
{
    public class ExistBlockDefinition : norsaDex.Component_AdditionButton, ICategorized
    {
        public override Guid ComponentGuid => new Guid(Strings.ExistBlockDefinitionGuid());

        public ushort CategoryIndex => 5;

        public ExistBlockDefinition() : base(Strings.ExistBlockDefinitionName(), Strings.DefinitionParam(), Strings.ExistBlockDefinitionDescription(), Strings.Category(), Strings.SubCategory())
        {
            tooltipText = Strings.ExistTooltipText();
            tooltipTitle = Strings.ExistTooltipTitle();
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            
        }

        



        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.DefinitionsParam(), Strings.DefinitionsNickname(), Strings.DefinitionsParam(), GH_ParamAccess.list);
            pManager.AddTextParameter(Strings.NamesParam(), Strings.NamesParam(), Strings.NamesParam(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Rhino.DocObjects.InstanceDefinition> bdefs;
            List<string> bnames;
            // The names come back through the out parameter, so both lists are produced by this
            // one call and are output as returned.
            bdefs = Global_Proc.GetBlockData(out bnames);
            DA.SetDataList(0, bdefs);
            DA.SetDataList(1, bnames);
        }

        protected override Bitmap Icon => IconTool.ExistBlockDefinition();

    }
}
