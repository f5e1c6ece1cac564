/*
 * Bakes block instances into the active Rhino document on a chosen layer and tags each one with
 * key/value user strings. SolveInstance checks its inputs in a fixed order: layer, then blocks,
 * then block definitions, then keys and values. It returns at the first failure, so nothing is
 * baked unless every check passes. A bake happens when the trigger input is true or the component
 * button was pressed. ButtonDown sets _buttonDown and forces a solve, and AfterSolveInstance
 * clears the flag, so one click gives one bake.
 */
using RenreTor.Helper.GH;
using RenreTor.Helper.GH.Handler;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenreTor.Block {
    public class BakeBlock_0 : Component_AdditionButton, IComponentCategory {
        #region "  properties"
        public ushort CategoryIndex => 0;
        public override Guid ComponentGuid => new Guid(RenreTor.Helper.Language.BakeBlockGuid);

        protected override Bitmap Icon => DravoLor.Properties.Resources.BakeBlock;
        /// <summary>
        /// BeforeSolveInstance resets this before every solve and ClippingBox returns it, so the
        /// preview box stays empty unless something else enlarges it.
        /// </summary>
        private BoundingBox clippingBox = BoundingBox.Empty;
        /// <summary>
        /// Holds a button press only for the solve that ButtonDown forces.
        /// </summary>
        private bool _buttonDown;
        #endregion

        #region "  constructors"
        public BakeBlock_0() : base(
            RenreTor.Helper.Language.BakeBlockN, 
            RenreTor.Helper.Language.BakeBlockNN,
            RenreTor.Helper.Language.BakeBlockD, 
            RenreTor.Helper.Language.Subcategory9N, 
            RenreTor.Helper.Language.SubcategoryAN
        ) { }

        /// <summary>
        /// Runs the version check each time the component is placed; a newer version shows only as
        /// a blank-level notice.
        /// </summary>
        public override void AddedToDocument(GH_Document document) {
            Helper.Version.CheckVersion();
            if (Config.m_bNewVersionOut) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Helper.Language.NewVersionMessage);
            }
        }
        #endregion

        #region "  inputs and outputs"
        /// <summary>
        /// SolveInstance reads inputs by index: 0 blocks, 1 trigger, 2 layer, 3 keys, 4 values.
        /// Reordering these registrations breaks that mapping.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddGenericParameter(
                Helper.Language.BakeBlockBlock,
                Helper.Language.BakeBlockBlock, 
                Helper.Language.BakeBlockBlock,
                GH_ParamAccess.list
            );
            pManager[0].Optional = true;

            pManager.AddBooleanParameter(
                Helper.Language.BakeBlockTrigger, 
                Helper.Language.BakeBlockTrigger, 
                Helper.Language.BakeBlockTriggerD, 
                GH_ParamAccess.item, false
            );

            pManager.AddTextParameter(
                Helper.Language.BakeBlockLayer,
                Helper.Language.BakeBlockLayer, 
                Helper.Language.BakeBlockLayerD, 
                GH_ParamAccess.item, Helper.Language.NullI
            );
            pManager.AddTextParameter(
                Helper.Language.BakeBlockKeys,
                Helper.Language.BakeBlockKeys, 
                Helper.Language.BakeBlockKeysD, 
                GH_ParamAccess.list
            );
            pManager[3].Optional = true;
            pManager.AddTextParameter(
                Helper.Language.BakeBlockValues, 
                Helper.Language.BakeBlockValues, 
                Helper.Language.BakeBlockValuesD, 
                GH_ParamAccess.list
            );
            pManager[4].Optional = true;
        }
        /// <summary>
        /// There are no outputs, because the only effect is the objects added to the Rhino
        /// document.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {}
        #endregion

        #region  "    solving"
        protected override void BeforeSolveInstance() {
            clippingBox = BoundingBox.Empty;
        }
        protected override void SolveInstance(IGH_DataAccess DA) {
            string layer = Helper.Language.NullI;
            DA.GetData<string>(2, ref layer);
            int layerIndex = 0;
            // GetLayerIndex's message becomes the component Message on success as well as failure;
            // a failure also stops the solve before any bake.
            if (LayerHandler.GetLayerIndex(layer, out var errMsg, out var index)) {
                Message = errMsg;
                layerIndex = index;
            }
            else {
                Message = errMsg;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, errMsg + Helper.Language.BakeBlockLayerE1 + layer);
                return;
            }
            tooltipText = Helper.Language.BakeBlockLayerWarning + Message;
            tooltipTitle = Helper.Language.BakeBlockLayerWarningT;


            List<IGH_Goo> objs = new List<IGH_Goo>();
            // A missing or empty block list ends the solve quietly, with no warning.
            if(!DA.GetDataList<IGH_Goo>(0, objs) || objs.Count == 0) { return; }


            List<InstanceReferenceGeometry> blocks = new List<InstanceReferenceGeometry>();
            foreach (var obj in objs) {
                // Items that are null or can't be cast are dropped silently; the warning below
                // fires only when none are left.
                if(obj != null && obj.CastTo<InstanceReferenceGeometry>(out var block)){
                    blocks.Add(block);
                }
            }
            if (blocks.Count == 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Helper.Language.BakeBlockBlockWarning);
                return;
            }

            // Every definition is checked before anything is baked, so one deleted definition
            // aborts the whole batch instead of leaving a partial bake.
            foreach(var block in blocks) {
                var blockDef = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(block.ParentIdefId);
                if(blockDef == null || blockDef.IsDeleted) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Helper.Language.BakeBlockBlockWarningE1);
                    return;
                }
            }

            var keys = new List<string>();
            var values = new List<string>();
            DA.GetDataList(3, keys);
            DA.GetDataList(4, values);
            // Lists of different lengths, such as 3 keys and 2 values, are an error. Two empty
            // lists pass and give no user strings.
            if(keys.Count != values.Count) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Helper.Language.BakeBlockBlockWarninklAndValue);
                return;
            }
            // A repeated key keeps its last value, so keys [a, a] with values [1, 2] give a=2.
            var userString = new Dictionary<string, string>();
            for (int i = 0; i < keys.Count; i++) {
                userString[keys[i]] = values[i];
            }





            bool bake = false;
            DA.GetData<bool>(1, ref bake);
            // While the trigger stays true, every solve bakes again and adds another set of
            // instances.
            if (bake || _buttonDown) {
                Bake(blocks, userString, layerIndex);
            }
        }
        protected override void AfterSolveInstance() {
            _buttonDown = false;
        }

        /// <summary>
        /// Passing true to ExpireSolution recomputes right away, so the next SolveInstance still
        /// sees the flag.
        /// </summary>
        public override void ButtonDown() {
            _buttonDown = true;
            ExpireSolution(true);
        }
        public override BoundingBox ClippingBox => clippingBox;
        public override bool IsPreviewCapable => true;
        public override void DrawViewportWires(IGH_PreviewArgs args) {
        }

        /// <summary>
        /// Only a batch of two or more gets a new group; a single block is baked ungrouped. Each
        /// instance gets fresh attributes carrying the layer, the optional group and all user
        /// strings, and is placed with its own Xform.
        /// </summary>
        private void Bake(List<InstanceReferenceGeometry> blocks, Dictionary<string, string> keyValuePairs, int layerIndex) {
            int gId = -1;
            if(blocks.Count > 1) {
                gId = Rhino.RhinoDoc.ActiveDoc.Groups.Add();
            }

            for (int i = 0; i < blocks.Count; i++) {
                var block = blocks[i];
                // SolveInstance has already confirmed that this definition exists and isn't
                // deleted.
                var blockDef = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(block.ParentIdefId);
                Rhino.DocObjects.ObjectAttributes attributes = new Rhino.DocObjects.ObjectAttributes();
                if (gId != -1) { attributes.AddToGroup(gId); }
                attributes.LayerIndex = layerIndex;
                foreach (var pair in keyValuePairs) {
                    attributes.SetUserString(pair.Key, pair.Value);
                }
                Rhino.RhinoDoc.ActiveDoc.Objects.AddInstanceObject(blockDef.Index, block.Xform, attributes);
            }
        }
        #endregion
    }
}
