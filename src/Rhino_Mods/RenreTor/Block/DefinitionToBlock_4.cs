/*
 * Grasshopper component that builds a new instance reference geometry from a block definition and
 * an optional placement transform. Each item that succeeds increments a counter.
 * BeforeSolveInstance resets the counter, and AfterSolveInstance reports it in the Message, so the
 * count covers one whole solution rather than one item.
 */
using RenreTor.Midi;
using static RenreTor.Block.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Block
{
    public class DefinitionToBlock_4 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 4;
        public DefinitionToBlock_4() : base(Components.DefinitionToBlock, Hints.Block.DefinitionToBlock, SubCategoryIndex.Block(6), CategoryBO, SubCategoryBO) { }
        public override void AddedToDocument(GH_Document document)
        {
            ComponentOrder.Record();
            if (DuplicateState.MultipleInClass)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Hints.DuplicateComponents);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("InstanceDefinition", "InstanceDefinition", "Block Definition", GH_ParamAccess.item);
            pManager.AddTransformParameter("Xform", "Xform", "Xform of instance reference geometry", GH_ParamAccess.item);
            // When Xform is left unconnected, the Identity value set before GetData stays, which
            // places the reference at the definition's own coordinates.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("InstanceGeometry", "InstanceGeometry", "InstanceGeometry", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo goo = null;
            DA.GetData(0, ref goo);
            if (goo is null) return;
            Transform xform_external = Transform.Identity;
            DA.GetData(1, ref xform_external);
            // An invalid transform also falls back to Identity instead of failing.
            if (!xform_external.IsValid)
                xform_external = Transform.Identity;
            // Short-circuit order matters: Disposed is read only after CastTo has produced a
            // definition.
            if (!goo.CastTo(out InstanceDefinition insDefinition) || insDefinition.Disposed)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Hints.ErrorType_InstanceDefinition);
                return;
            }
            _ = idf_Success++;
            // The reference stores only the definition's Id and the transform; it is not added to
            // the document.
            DA.SetData(0, new InstanceReferenceGeometry(insDefinition.Id, xform_external));
        }
        /// <summary>
        /// Counts successful items across every SolveInstance call in one solution, e.g. three
        /// definitions with one bad item gives a Message of OK, then 2, then the items hint.
        /// </summary>
        private int idf_Success = 0;
        protected override void BeforeSolveInstance() => idf_Success = 0;
        protected override void AfterSolveInstance()
        {
            // With no successes the Message falls back to the placeholder hint.
            if (idf_Success > 0) Message = $"{Hints.OK}{idf_Success}{Hints.Type_InstanceReferenceItems}";
            else Message = Hints.Type_BlockDefinitionName;
        }
        protected override Bitmap Icon => Resource_Icon.DefinitionToBlock;
        public override Guid ComponentGuid => new Guid(Guids.Block.DefinitionToBlock);
    }
}
