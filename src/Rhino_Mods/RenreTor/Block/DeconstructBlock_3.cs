/*
 * Grasshopper component that takes an instance reference geometry and resolves its parent block
 * definition in the active Rhino document. It outputs that definition, its table index, the
 * reference's transform and the definition's name. Empty input returns quietly. A non-reference
 * input or a definition missing from the document raises an error and sets no outputs.
 */
using RenreTor.Midi;
using static RenreTor.Block.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Block
{
    public class DeconstructBlock_3 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 3;
        public DeconstructBlock_3() : base(Components.DeconstructBlock, Hints.Block.DeconstructBlock, SubCategoryIndex.Block(1), CategoryBO, SubCategoryBO) { }
        public override void AddedToDocument(GH_Document document)
        {
            ComponentOrder.Record();
            if (DuplicateState.MultipleInClass)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Hints.DuplicateComponents);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Generic, so any geometry can connect; the type is checked in SolveInstance instead.
            pManager.AddGenericParameter("InstanceReference", "InstanceReference", "InstanceReference", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("InstanceDefinition", "InstanceDefinition", "InstanceDefinition", GH_ParamAccess.item);
            pManager.AddGenericParameter("Index", "Index", "Index", GH_ParamAccess.item);
            pManager.AddTransformParameter("Xform", "Xform", "Xform", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GeometryBase geometryBase = null;
            DA.GetData(0, ref geometryBase);
            // Null here means nothing usable arrived; the component returns with no message.
            if (geometryBase is null) return;
            // Checking ObjectType first means the `as` cast below cannot yield null.
            if (geometryBase.ObjectType != ObjectType.InstanceReference)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Hints.ErrorType_InstanceReference);
                return;
            }
            var ir = geometryBase as InstanceReferenceGeometry;
            // Despite the variable name, this is the parent definition's Id (a Guid), so it is
            // resolved with FindId rather than by table index.
            var index = ir.ParentIdefId;
            var insDefinition = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(index);
            if (insDefinition is null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Hints.DefinitionNotInDocument);
                return;
            }
            DA.SetData(0, insDefinition);
            // Index is the definition's position in the document's definition table, separate from
            // its Id.
            DA.SetData(1, insDefinition.Index);
            // Xform is the reference's own placement transform, passed through unchanged.
            DA.SetData(2, ir.Xform);
            DA.SetData(3, insDefinition.Name);
        }
        protected override Bitmap Icon => Resource_Icon.DeconstructBlock;
        public override Guid ComponentGuid => new Guid(Guids.Block.Deconstruct);
    }
}
