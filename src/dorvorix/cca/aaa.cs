/*
 * Bakes block instances from a tree input into the active Rhino document, placing them on a chosen
 * layer. SolveInstance resolves the layer and collects each instance reference into Blocks, with a
 * parallel LayerRange holding a branch number for each block. It then checks that every referenced
 * definition still exists and bakes if the Bake input is true. ButtonDown reuses the lists left by
 * the last solve, so the button bakes only what that solve accepted. Bake makes one Rhino group
 * per non-empty branch when there is more than one block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;

namespace TalvaRel
{
    public class BakeBlock : norsaDex.Component_AdditionButton, ICategoryComponent
    {
        public ushort CategoryIndex => 0;

        /// <summary>
        /// Parallel lists: LayerRange[i] is the compacted branch number of Blocks[i], and Bake uses
        /// it to choose that block's group.
        /// </summary>
        List<InstanceReferenceGeometry> Blocks = new List<InstanceReferenceGeometry>();
        List<int> LayerRange = new List<int>();
        /// <summary>
        /// Layer index from the last successful layer lookup, applied to every baked object.
        /// </summary>
        int savedLyerIndex = -1;

        public BakeBlock()
          : base(Texts.BakeBlockName(), Texts.BakeBlockNickName(), Texts.BakeBlockDescription(), Texts.PluginName(), Texts.BakeBlockSubcategory())
        { }

        public override void AddedToDocument(GH_Document document)
        {
            Startup.Run();
            if (AppState.CloseRequested) { AddRuntimeMessage((GH_RuntimeMessageLevel)255, Texts.RequestCloseMessage()); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Texts.BlocksLabel(), Texts.BlocksLabel(), Texts.BlocksLabel(), GH_ParamAccess.tree);
            pManager[0].Optional = true;
            pManager.AddBooleanParameter(Texts.BakeLabel(), Texts.BakeLabel(), Texts.BakeBlockBakeDescription(), GH_ParamAccess.item, false);
            pManager.AddTextParameter(Texts.LayerLabel(), Texts.LayerLabel(), Texts.BakeBlockLayerDescription(), GH_ParamAccess.item, Texts.DefaultLayer());
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The lists are cleared before anything else, so any early return below leaves
            // ButtonDown with nothing to bake.
            this.Blocks.Clear();
            this.LayerRange.Clear();
            string layerName = Texts.DefaultLayer();
            DA.GetData(2, ref layerName);
            if (LayerTools.TryGetLayer(layerName, out string Message, out int layerIndex))
            {
                this.Message = Message;
                savedLyerIndex = layerIndex;
            }
            else { this.Message = Message; AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Message + Texts.LayerErrorSeparator() + layerName); return; }

            tooltipText = Texts.BakeBlockTooltipText() + this.Message;
            tooltipTitle = Texts.BakeBlockTooltipTitle();

            GH_Structure<IGH_Goo> data_Geometry;
            // A missing tree or an empty tree ends the solve with empty lists and no message.
            if (!DA.GetDataTree(0, out data_Geometry)) { return; }
            if (data_Geometry.DataCount == 0) { return; }

            this.Blocks.Clear();
            this.LayerRange.Clear();

            // Branch advances only after a branch that gave at least one block, so numbers stay
            // contiguous. For example, branches {A,B}, {}, {C} give LayerRange 0,0,1.
            int Branch = 0;
            foreach (List<IGH_Goo> Goos in data_Geometry.Branches)
            {
                bool addBranch = false;
                foreach (IGH_Goo Goo in Goos)
                {
                    if (Goo != null)
                    {
                        // Items that cannot be cast to an instance reference are skipped silently.
                        if (Goo.CastTo(out InstanceReferenceGeometry aBlock))
                        {
                            Blocks.Add(aBlock);
                            LayerRange.Add(Branch);
                            addBranch = true;
                        }
                    }
                }
                if (addBranch) Branch++;
            }

            if (Blocks.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Texts.NoBlocksMessage());
                return;
            }
            else
            {
                // A single missing or deleted definition rejects the whole input, and both lists
                // are cleared so the button cannot bake a partial set.
                foreach (InstanceReferenceGeometry blkGeo in Blocks)
                {
                    Rhino.DocObjects.InstanceDefinition blk = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(blkGeo.ParentIdefId);
                    if (blk == null || blk.IsDeleted)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Texts.MissingDefinitionMessage());
                        this.Blocks.Clear();
                        this.LayerRange.Clear();
                        return;
                    }
                }

                bool apply = false;
                // The Bake toggle is read only after validation passes, so a true value never
                // bakes unchecked blocks.
                DA.GetData(1, ref apply);
                if (apply) Bake();
            }
        }

        public override void ButtonDown()
        {
            if (Blocks.Count != 0) Bake();
        }

        void Bake()
        {
            List<int> group_S = new List<int>();
            // LayerRange never decreases, so its last value plus one is the number of non-empty
            // branches. With 0,0,1 this gives end 2 and two groups. A single block gets no group.
            if (Blocks.Count > 1)
            {
                int end = LayerRange[LayerRange.Count - 1] + 1;
                for (int i = 0; i < end; i++)
                {
                    group_S.Add(Rhino.RhinoDoc.ActiveDoc.Groups.Add());
                }
            }

            for (int i = 0; i < Blocks.Count; i++)
            {
                InstanceReferenceGeometry S_ = Blocks[i];
                // The definition is looked up by ParentIdefId to obtain the document index that
                // AddInstanceObject requires.
                InstanceDefinition blck = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(S_.ParentIdefId);

                ObjectAttributes objAttr = new ObjectAttributes();
                if (group_S.Count > 0) objAttr.AddToGroup(group_S[LayerRange[i]]);
                objAttr.LayerIndex = savedLyerIndex;
                // Each instance is placed with the transform carried by its reference and takes
                // the group and layer set in objAttr.
                Rhino.RhinoDoc.ActiveDoc.Objects.AddInstanceObject(blck.Index, S_.Xform, objAttr);
            }
        }

        protected override System.Drawing.Bitmap Icon => Icons.BakeBlockIcon();

        public override Guid ComponentGuid => new Guid(Texts.BakeBlockGuid());
    }
}
