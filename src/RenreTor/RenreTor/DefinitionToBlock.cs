/*
 * Turns a block definition plus an optional transform into a new block reference geometry, which
 * is output but not added to the document. refCount is reset in BeforeSolveInstance and
 * incremented on each successful SolveInstance run during one solution. AfterSolveInstance then
 * shows the total in the message. Feeding a list of three valid definitions runs the solve three
 * times and displays a count of 3.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using System;
using System.Drawing;
using System.Dynamic;

namespace RenreTor
{
    public class DefinitionToBlock : GH_Component, ICategorized
    {
        public override Guid ComponentGuid => new Guid(Strings.DefinitionToBlockGuid());

        public ushort CategoryIndex => 4;

        /// <summary>
        /// This is only meaningful between BeforeSolveInstance and AfterSolveInstance of the same
        /// solution.
        /// </summary>
        private int refCount = 0;

        public DefinitionToBlock() : base(Strings.DefinitionToBlockName(), Strings.DefinitionToBlockNickname(), Strings.DefinitionToBlockDescription(), Strings.Category(), Strings.SubCategory()) { }




        public override void AddedToDocument(Grasshopper.Kernel.GH_Document document)
        {
            Global_Proc.RegisterEventHandlers();
            if (Global_Proc.UI_UseAltLanguage)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Strings.AddedRemark());
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.DefinitionParam(), Strings.DefinitionParam(), Strings.DefinitionParam(), GH_ParamAccess.item);
            pManager.AddTransformParameter(Strings.TransformInputParam(), Strings.TransformInputParam(), Strings.TransformInputDescription(), GH_ParamAccess.item);
            // With no transform connected, the Identity set above remains and the reference sits
            // at the definition's own position.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.BlockReferenceParam(), Strings.BlockReferenceParam(), Strings.BlockReferenceParam(), GH_ParamAccess.item);
        }





        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo blockdefGoo = null;
            DA.GetData(0, ref blockdefGoo);
            if (blockdefGoo == null) { return; }

            Rhino.Geometry.Transform xf = Rhino.Geometry.Transform.Identity;
            DA.GetData(1, ref xf);
            // An invalid incoming transform is replaced by Identity instead of being passed to the
            // reference.
            if (!xf.IsValid) { xf = Rhino.Geometry.Transform.Identity; }

            // A definition object that has been disposed, for example one deleted from the
            // document, is treated the same as a failed cast.
            if (!(blockdefGoo.CastTo<Rhino.DocObjects.InstanceDefinition>(out Rhino.DocObjects.InstanceDefinition idef)) || idef.Disposed)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.InvalidDefinition());
                return;
            }

            refCount+=1;
            // The reference is built from the definition's id, not its index, so it points at the
            // definition by identity.
            DA.SetData(0, new Rhino.Geometry.InstanceReferenceGeometry(idef.Id, xf));
        }

        protected override void BeforeSolveInstance()
        {
            refCount = 0;
        }
        protected override void AfterSolveInstance()
        {
            if (refCount > 0)
            {
                Message = Strings.ReferenceCountPrefix() + refCount.ToString()+ Strings.ReferenceCountSuffix();
            }
            else
            {
                Message = Strings.DefaultText() ;
            }
        }

        protected override Bitmap Icon => IconTool.DefinitionToBlock();
    }
}
