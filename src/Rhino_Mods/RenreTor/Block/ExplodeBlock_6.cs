/*
 * Grasshopper component that explodes either a block definition or an instance reference into a
 * geometry list and a list of attributes and materials. Both of these come from
 * BlockOperations.ExplodeBlock. A definition is exploded with the identity transform. An instance
 * reference is exploded with its own Xform after its parent definition is looked up in the active
 * document. The Baked flag is forwarded unchanged.
 */
using RenreTor.Midi;
using static RenreTor.Block.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Shared;

namespace RenreTor.Block
{
    public class ExplodeBlock_6 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 6;
        /// <summary>
        /// The same ExplodeBlock string serves as the name, nickname and description.
        /// </summary>
        public ExplodeBlock_6() : base(Components.ExplodeBlock, Components.ExplodeBlock, Components.ExplodeBlock, CategoryBO, SubCategoryBO) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("BlockDefination/BlockInstance", SubCategoryBO, "BlockDefination/BlockInstance", GH_ParamAccess.item);
            // Defaults to false, so the component solves without this input connected.
            pManager.AddBooleanParameter("Baked", "Baked", "Only explode the geometry without attributes and materials", GH_ParamAccess.item, false);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geo", "Exploded geometry", GH_ParamAccess.list);
            pManager.AddGenericParameter("Attributes and material", "Attributes and material", "Attributes and material", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Message = Hints.Type_BlockDefinitionName;
            IGH_Goo goo = null;
            DA.GetData(0, ref goo);
            if (goo is null) return;
            bool baked = false;
            DA.GetData(1, ref baked);
            // The definition is tried first; on success the method returns early, so the reference
            // branch runs only for other inputs.
            if (goo.CastTo(out Rhino.DocObjects.InstanceDefinition insDefinition))
            {
                Message = Hints.OK + "BlockDefination_Recursive";
                var geoList = new List<GeometryBase>();
                var attList = new List<GeometryBase>();
                // Geometry and attribute lists are filled through ref parameters rather than
                // returned.
                BlockOperations.ExplodeBlock(insDefinition, Transform.Identity, ref geoList, ref attList, baked);
                DA.SetDataList(0, geoList);
                DA.SetDataList(1, attList);
                return;
            }
            if (goo.CastTo(out Rhino.Geometry.InstanceReferenceGeometry ir))
            {
                Message = Hints.OK + "BlockInstance_Recursive";
                // The parent definition is found by the reference's ParentIdefId in the active
                // document.
                var insDef_LoopUp = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(ir.ParentIdefId);
                var geoList = new List<GeometryBase>();
                var attList = new List<GeometryBase>();
                // Passing ir.Xform places the exploded pieces where the instance sits, not at the
                // definition's origin.
                BlockOperations.ExplodeBlock(insDef_LoopUp, ir.Xform, ref geoList, ref attList, baked);
                DA.SetDataList(0, geoList);
                DA.SetDataList(1, attList);
            }
            else
            {
                Message = "Not a valid type";
                // The runtime type name is added on a new line so the Message shows what was
                // actually connected.
                if (goo != null)
                { Message = Message + "\n" + goo.GetType().ToString(); }
            }
        }
        protected override Bitmap Icon => Resource_Icon.ExplodeBlock;
        public override Guid ComponentGuid => new Guid(Guids.Block.Explode);
    }
}
