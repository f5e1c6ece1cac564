/*
 * Lists the document's block definitions through `GH_BlockInstance.FamilyList_Type` and outputs
 * them together with a matching list of status strings. The component takes no inputs and
 * recomputes each time it solves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper;
using Grasshopper.GUI;


using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using TalvaRel.norsaDex;

namespace TalvaRel
{
    public class ExistBlockDefinition : Component_AdditionButton, ICategoryIndex
    {
        public ushort CategoryIndex => 5;
        public ExistBlockDefinition() : base(Tag.NickName_ExisrBlockDefinition, Tag.NickName_RevitU, Tag.GetBlockDefinition, Tag.Cate_RenreTor, Tag.Rhino_Anchor2)
        {
            // These fields belong to the `Component_AdditionButton` base and supply its tooltip
            // text and title.
            tooltipText = Tag.GetBlockDefinition_Tool;
            tooltipTitle = Tag.GetBlockDefinition_Tool_Title;

        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Tag.FamilyName, Tag.FamilyName_Des, Tag.FamilyName, GH_ParamAccess.list);
            pManager.AddTextParameter(Tag.FamilyStatus, Tag.FamilyStatus, Tag.FamilyStatus, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<InstanceDefinition> ereInstanceDefinitions_Display;
            List<string> ereInstanceDefinitions_InUse;

            // The definitions come back as the return value and the status strings through the out
            // parameter; each list goes to its own output.
            ereInstanceDefinitions_Display = GH_BlockInstance.FamilyList_Type(out ereInstanceDefinitions_InUse);

            DA.SetDataList(0, ereInstanceDefinitions_Display);
            DA.SetDataList(1, ereInstanceDefinitions_InUse);
        }

        protected override System.Drawing.Bitmap Icon { get { return SVNmango_Image.Component_BlockAnchor(); } }
        public override Guid ComponentGuid { get { return new Guid(Tag.GUID_ExisrBlockDefinition); } }
    }
}
