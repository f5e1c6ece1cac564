/*
 * Grasshopper components that work with Rhino block instances. One draws items at random from a
 * source list, one places an instance definition as a reference geometry, one explodes a
 * definition or reference into geometry and attribute lists, one captures selected instance
 * references from the active document and stores their ids in the file, and one previews a block
 * with an optional axis overlay. Each component keeps its own state: DefinitionToBlock counts
 * results across one solution with BeforeSolveInstance, SolveInstance and AfterSolveInstance, and
 * PreviewBlock fills highlight data during the solve that DrawViewportWires later draws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI;
using Grasshopper;
using Rhino.Geometry.Intersect;
using Rhino.Geometry;
using Rhino;
using Grasshopper.Kernel.Undo.Actions;
using Rhino.DocObjects;
using Rhino.UI.Gumball;
using GH_IO.Serialization;
using Rhino.FileIO;

using TalvaRel;
using TalvaRel.Model;
using TalvaRel.GH_Util;
using TalvaRel.norsaDex;
using TalvaRel.norsaDex.GH_Util;
using TalvaRel.Dialog;

using R = RenreTor.Properties.Resources;

namespace TalvaRel
{
    #region Fill From Source

    /// <summary>
    /// Outputs a list as long as the first input, where each entry is drawn from the second input
    /// at random and with replacement; the seed makes the draw repeatable.
    /// </summary>
    public class FillFromSource : GH_Component, ICategorizedComponent
    {
        #region Construction and Base Implementation
        public override Guid ComponentGuid => new Guid(R.ID_COMP_FILL_FROM_SOURCE);

        public FillFromSource()
            : base(R.COMP_FILL_FROM_SOURCE_NAME, R.COMP_FILL_FROM_SOURCE_NICK, R.COMP_FILL_FROM_SOURCE_DESCR, R.CATEGORY, R.SUBCATEGORY_DATA)
        { }
        public ushort CategoryIndex => 4;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(R.PARAM_ITEMS_ALL_NAME, R.PARAM_ITEMS_ALL_NICK, R.PARAM_ITEMS_ALL_DESCR, GH_ParamAccess.list);
            pManager.AddGenericParameter(R.PARAM_SOURCE_DATA_NAME, R.PARAM_SOURCE_DATA_NICK, R.PARAM_SOURCE_DATA_DESCR, GH_ParamAccess.list);
            // The seed defaults to 0, so leaving this input unconnected still gives a fixed
            // sequence rather than a different one on each solve.
            pManager.AddIntegerParameter(R.PARAM_SEED_NAME,R.PARAM_SEED_NAME, R.PARAM_SEED_NAME, GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(R.PARAM_RESULT_NAME, R.PARAM_RESULT_NAME, R.PARAM_REPLACED_ITEMS_DESCR, GH_ParamAccess.list);
        }

        /// <summary>
        /// Random is rebuilt from the seed on every call, so the same seed and the same lists give
        /// the same picks each time. For example, 5 items, 2 source items and seed 0 give 5
        /// entries, each of them one of the two source items.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var allItems = new List<IGH_Goo>();
            var sourceItems = new List<IGH_Goo>();

            DA.GetDataList(0, allItems);
            DA.GetDataList(1, sourceItems);

            var seed = 0;
            DA.GetData(2, ref seed);

            // Either list being empty ends the call with no output, and this also keeps the empty
            // source list from being indexed below.
            if (allItems.Count == 0 || sourceItems.Count == 0)
                return;

            // Only the size of the first list is used; its items are never read, so they serve
            // only as positions to fill.
            var allItemsCount = allItems.Count;
            var sceneItemCount = sourceItems.Count;

            var random = new Random(seed);
            var replacedItems = new List<IGH_Goo>();
            for (int i = 0; i < allItemsCount; i++)
            {
                // random.Next(n) returns a value from 0 to n-1, so every index is in range; one
                // source item may be picked many times and another never.
                replacedItems.Add(sourceItems[random.Next(sceneItemCount)]);
            }


            // Output order is the draw order, with one entry for each position in the first list.
            DA.SetDataList(0, replacedItems);
        }

        #endregion

        protected override Bitmap Icon => R.icon.fill_from_source;
    }
    #endregion

    #region Definition To Block Reference

    /// <summary>
    /// Places an instance definition as a reference geometry under an optional transform, and
    /// counts the successful results of each solution for the component message.
    /// </summary>
    public class DefinitionToBlock : GH_Component, ICategorizedComponent
    {
        #region Construction and Base Implementation
        public override Guid ComponentGuid => new Guid(R.ID_COMP_DEFINITION_TO_BLOCK);

        public DefinitionToBlock()
          : base(R.COMP_DEFINITION_TO_BLOCK_NAME, R.COMP_DEFINITION_TO_BLOCK_NICK, R.COMP_DEFINITION_TO_BLOCK_DESCR, R.CATEGORY, R.SUBCATEGORY_BLOCK)
        { }

        public ushort CategoryIndex => 4;

        /// <summary>
        /// Calls Licensing.Verify when the component is placed on a document, and attaches a
        /// blank-level runtime message when VersionInfo reports an update.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            Licensing.Verify();
            if (VersionInfo.UpdateAvailable)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, R.MSG_COMPONENT_REQUIRES_UPDATE);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(R.PARAM_BLOCK_NAME, R.PARAM_BLOCK_NICK, R.PARAM_BLOCK_DESCR, GH_ParamAccess.item);
            pManager.AddTransformParameter(R.PARAM_TRANSFORM_NAME, R.PARAM_TRANSFORM_NICK, R.PARAM_TRANSFORM_DESCR, GH_ParamAccess.item);
            // Because the transform is optional, a missing input leaves the identity preset in
            // SolveInstance in place.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(R.PARAM_BLOCK_REF_NAME, R.PARAM_BLOCK_REF_NAME, R.PARAM_BLOCK_REF_NAME, GH_ParamAccess.item);
        }

        /// <summary>
        /// Number of references made in the current solution. BeforeSolveInstance resets it and
        /// AfterSolveInstance reads it, so it spans all iterations of one solve.
        /// </summary>
        private int _OkItemCount = 0;

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo definitionGoo = null;
            DA.GetData(0, ref definitionGoo);

            if (definitionGoo == null)
                return;

            // With the identity preset, a missing transform leaves the reference at the
            // definition's own coordinates.
            var xform = Transform.Identity;
            DA.GetData(1, ref xform);

            // An invalid transform also falls back to identity instead of stopping the component.
            if (!xform.IsValid)
                xform = Transform.Identity;

            // The || operator short-circuits, so Disposed is read only after a successful cast. A
            // failed cast or a disposed definition gives an error and no output.
            if (definitionGoo.CastTo(out InstanceDefinition definition) == false
                || definition.Disposed == true)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, R.WARNING_INSTANCE_DEFINITION_BUST);
                return;
            }

            _OkItemCount++;
            // The reference keeps the definition's Id together with the transform, not the
            // definition object.
            DA.SetData(0, new InstanceReferenceGeometry(definition.Id, xform));
        }

        /// <summary>
        /// Resetting to zero before each solution stops the count from growing across recomputes.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            _OkItemCount = 0;
        }

        /// <summary>
        /// For example, three input items of which two are valid build the message from the OK
        /// text, "2" and the item text; with no valid items the inactive message is shown.
        /// </summary>
        protected override void AfterSolveInstance()
        {
            if (_OkItemCount > 0)
                Message = R.DESCR_COMP_RESULT_OK + _OkItemCount.ToString() + R.DESCR_COMP_RESULT_OK_ITEM;
            else
                Message = R.MESSAGE_COMP_INACTIVE;
        }

        #endregion

        protected override Bitmap Icon => R.icon.definition_to_block_ref;
    }
    #endregion

    #region Explode Block

    /// <summary>
    /// Breaks a definition or a reference into lists of geometry and attributes through
    /// BlockModelEvaluator, choosing the path by which cast succeeds.
    /// </summary>
    public class ExplodeBlock : GH_Component, ICategorizedComponent
    {
        #region Construction and Base Implementation
        public override Guid ComponentGuid => new Guid(R.ID_COMP_EXPLODE_BLOCK);

        public ExplodeBlock()
          : base(R.COMP_EXPLODE_BLOCK_NAME, R.COMP_EXPLODE_BLOCK_NAME, R.COMP_EXPLODE_BLOCK_NAME, R.CATEGORY, R.SUBCATEGORY_BLOCK)
        { }

        public ushort CategoryIndex => 6;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(R.PARAM_BLOCK_EXPLODE_NAME, R.SUBCATEGORY_BLOCK, R.PARam_BLOCK_REF_DESCRIPTION, GH_ParamAccess.item);
            // Defaults to false, and its value is passed unchanged to the evaluator.
            pManager.AddBooleanParameter(R.PARAM_EXCLUDE_FROZEN_NAME, R.PARAM_EXCLUDE_FROZEN_NAME, R.PARAM_EXCLUDE_FROZEN_DESCR, GH_ParamAccess.item,false);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(R.PARAM_GEOMETRY_NAME, R.PARAM_GEOMETRY_NICK, R.PARAM_EXPLODE_BLOCK_DESCR, GH_ParamAccess.list);
            pManager.AddGenericParameter(R.PARAM_ATTRIBUTE_NAME, R.PARAM_ATTRIBUTE_NICK, R.PARAM_ATTRIBUTE_NAME, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The inactive label is set first, so a null input or an early return never leaves the
            // previous run's text on the component.
            Message = R.MESSAGE_COMP_INACTIVE;

            IGH_Goo defGoo = null;
            DA.GetData(0, ref defGoo);

            if (defGoo == null)
                return;

            var excludeFrozen = false;
            DA.GetData(1, ref excludeFrozen);

            // A definition is tried first and is evaluated with identity, so its output stays in
            // the definition's own coordinates.
            if (defGoo.CastTo(out InstanceDefinition definition))
            {
                Message = R.DESCR_COMP_RESULT_EXPLODE_DEFINITION;

                var geometries = new List<GeometryBase>();
                var attributes = new List<GeometryBase>();
                #pragma warning disable CS0618
                BlockModelEvaluator.EvaluateBlockDefinition(definition, Transform.Identity, ref geometries, ref attributes, excludeFrozen);
                #pragma warning restore CS0618

                DA.SetDataList(0, geometries);
                DA.SetDataList(1, attributes);

                return;
            }

            // For a reference, the definition is looked up by ParentIdefId and evaluated with the
            // reference's own Xform, so the output sits where the reference is placed.
            if (defGoo.CastTo(out InstanceReferenceGeometry blockReference))
            {
                Message = R.DESCR_COMP_RESULT_EXPLODE_BLOCK;

                // The lookup goes through RhinoDoc.ActiveDoc, so the result depends on which
                // document is active at solve time.
                var referenceDef = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(blockReference.ParentIdefId);
                
                var geometries = new List<GeometryBase>();
                var attributes = new List<GeometryBase>();

                #pragma warning disable CS0618
                BlockModelEvaluator.EvaluateBlockDefinition(referenceDef, blockReference.Xform, ref geometries, ref attributes, excludeFrozen);
                #pragma warning restore CS0618

                DA.SetDataList(0, geometries);
                DA.SetDataList(1, attributes);
                return;
            }

            // This is reached only when neither cast succeeds; the message adds the runtime type
            // name of the input to show what was received.
            Message = R.MESSAGE_COMP_INVALID_INPUT;
            if(defGoo != null)
                Message += R.MESSAGE_COMP_INVALID_INPUT_GOO + defGoo.GetType().ToString();
        }
        #endregion

        protected override Bitmap Icon => R.icon.explode_block;
    }
    #endregion

    #region Import Block Reference

    /// <summary>
    /// Captures the ids of instance references selected in the active Rhino document while
    /// ButtonDowning is true, then outputs their geometry and ids on later solves. Write and Read
    /// store the ids in the Grasshopper file.
    /// </summary>
    public class ImportBlockReference : Component_AdditionButton, ICategorizedComponent
    {
        #region Construction and Base Implementation
        public override Guid ComponentGuid => new Guid(R.ID_COMP_IMPORT_BLOCK_REF);

        public ImportBlockReference()
          : base(R.COMP_IMPORT_INST_REF_NAME, R.COMP_IMPORT_INST_REF_NICK, R.COMP_IMPORT_INST_REF_DESCR, R.CATEGORY, R.SUBCATEGORY_BLOCK)
        { }

        public ushort CategoryIndex => 7;

        /// <summary>
        /// Called as the component is being initialized, registering the input data.
        /// </summary>
        /// <param name="pManager">The parameter manager.</param>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }

        /// <summary>
        /// Called as the component is being registered its output data.
        /// </summary>
        /// <param name="pManager">The output manager.</param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(R.PARAM_BLOCK_REF_NAME, R.PARAM_BLOCK_REF_NAME, R.PARAM_BLOCK_REF_NAME, GH_ParamAccess.list);
            pManager.AddGenericParameter(R.PARAM_OBJ_ID_NAME, R.PARAM_OBJ_ID_NAME,R.PARAM_OBJ_ID_NAME, GH_ParamAccess.list);
        }

        /// <summary>
        /// Ids from the last capture. Only a new capture, or a Read that finds the count key,
        /// replaces them.
        /// </summary>
        private List<Guid> _Instances = new List<Guid>();
        /// <summary>
        /// Called by Grasshopper to solve a single instance of the object.
        /// </summary>
        /// <param name="DA">The data access.  This gives you access to inputs and allows you to set output data.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // While ButtonDowning is true the solve only captures and sets no outputs; the outputs
            // come from a later solve once it is false.
            var showSelection = ButtonDowning;
            if(showSelection)
            {
                // Clearing first makes each capture replace the previous one instead of adding to
                // it.
                _Instances.Clear();
                var selection = RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false);
                
                foreach(var obj in selection)
                {
                    // Filtering on ObjectType drops every other kind of selected object, so only
                    // instance references are kept.
                    if(obj.ObjectType == ObjectType.InstanceReference)
                    {
                        _Instances.Add(obj.Id);
                    }
                }
            }
            else if(_Instances.Count > 0)
            {
                Message = R.MESSAGE_COMP_IMPORT_INST_REF_BACKGROUND_TASK + _Instances.Count.ToString() + R.MESSAGE_COMP_QUEUED;

                // Geometry is looked up in the same order as _Instances, so index i of both
                // outputs refers to the same object.
                var geometries = _Instances.Select(i => RhinoDoc.ActiveDoc.Objects.FindGeometry(i)).ToList();

                if (geometries == null || geometries.Count == 0)
                    Message = _Instances.Count.ToString() + R.MESSAGE_COMP_IMPORT_INST_REF_FAILED;

                DA.SetDataList(0, geometries);
                DA.SetDataList(1, _Instances);
            }
            else
            {
                // With nothing captured and no capture running, the component shows the selection
                // prompt message.
                Message = R.MESSAGE_COMP_IMPORT_INST_REF_SELECT;
            }
        }

        /// <summary>
        /// If the count key is missing, _Instances is left as it is. Otherwise iCount ids are read
        /// under the indexed key 0 to iCount-1, matching the layout that Write uses.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            var iCount = 0;
            if (reader.TryGetInt32(R.ARG_BLOCK_COUNT_KEY, ref iCount) == false)
                return base.Read(reader);

            _Instances.Clear();
            for (int i = 0; i < iCount; i++)
            {
                _Instances.Add(reader.GetGuid(R.ARG_BLOCK_KEY, i));
            }
            
            return base.Read(reader);
        }

        /// <summary>
        /// An empty list writes no keys, so Read later finds no count key. Otherwise the count is
        /// written first and then each id under the same key with its index; for example, two ids
        /// give a count of 2 and entries at indexes 0 and 1.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            if (_Instances.Count == 0)
                return base.Write(writer);

            writer.SetInt32(R.ARG_BLOCK_COUNT_KEY, _Instances.Count);
            for (int i = 0; i < _Instances.Count; i++)
            {
                writer.SetGuid(R.ARG_BLOCK_KEY, i, _Instances[i]);
            }
            return base.Write(writer);
        }
        #endregion

        protected override Bitmap Icon => R.icon.import_block_ref;
    }
    #endregion

    #region Preview Block

    /// <summary>
    /// Previews block geometry. With the highlight toggle on, it draws bounding edges, three
    /// coloured axis arrows and per-axis scale labels in place of outputting geometry.
    /// </summary>
    public class PreviewBlock : GH_Component, ICategorizedComponent
    {
        #region Construction and Base Implementation
        public ushort CategoryIndex => 8;
        public override Guid ComponentGuid => new Guid(R.ID_COMP_PREVIEW_BLOCK);

        public PreviewBlock()
          : base(R.COMP_PREVIEW_BLOCK_NAME, R.COMP_PREVIEW_BLOCK_NICK, R.COMP_PREVIEW_BLOCK_NAME, R.CATEGORY, R.SUBCATEGORY_BLOCK)
        { }

        public override void AddedToDocument(GH_Document document)
        {
            Licensing.Verify();
            if (VersionInfo.UpdateAvailable)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, R.MSG_COMPONENT_REQUIRES_UPDATE);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(R.PARAM_BLOCK_PREVIEW_NAME, R.PARAM_ATTRIBUTE_NICK, R.PARAM_BLOCK_PREVIEW_DESCR, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(R.PARAM_PREVIEW_GEOMETRY_NAME, R.PARAM_GEOMETRY_NICK, R.PARAM_PREVIEW_BLOCK_DESCR, GH_ParamAccess.list);
            pManager.AddPlaneParameter(R.PARAM_DUMMY_PLANE_NAME, R.PARAM_DUMMY_PLANE_NICK, R.PARAM_DUMMY_BLOCK_PLANE_DESCR, GH_ParamAccess.item);
        }

        /// <summary>
        /// Used as the text height and relative arrowhead size in DrawViewportWires; a value of 0
        /// switches off the labels and makes arrowheads use the arrow width.
        /// </summary>
        double _NumberHighlightSize = 1.0d;
        /// <summary>
        /// Line width of the arrows; 0 stops the arrows from being drawn.
        /// </summary>
        int _ArrowsHighlightSize = 3;
        /// <summary>
        /// Line width of the box edges; 0 stops the edges from being drawn.
        /// </summary>
        int _EdgeHighlightSize = 2;

        #pragma warning disable CS0612, CS0618
       
        /// <summary>
        /// The menu depends on the toggle. When on, it shows the ON item and three size text boxes;
        /// when off, only the OFF item. Every label item is wired to OnDisplayExpired, so clicking
        /// any of them flips the toggle.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            if(_HighLightWorkplaneAxii)
            {
                GH_DocumentObject.Menu_AppendItem(menu, R.CMNU_HIGHLIGHT_WORKPLANE_AX_ON, OnDisplayExpired);
                GH_DocumentObject.Menu_AppendSeparator(menu);
                GH_DocumentObject.Menu_AppendItem(menu, R.CMNU_HIGHLIGHT_WORKPLANE_AX_TEXTSIZE, OnDisplayExpired);
                GH_MenuTextBox.KeyDownEventHandler OnKey = new GH_MenuTextBox.KeyDownEventHandler(OnMenu);
                GH_MenuTextBox.TextChangedEventHandler OnText = new GH_MenuTextBox.TextChangedEventHandler(OnMenu);
                GH_DocumentObject.Menu_AppendTextItem(menu, _NumberHighlightSize.ToString(), OnKey, OnText, true);

                GH_DocumentObject.Menu_AppendItem(menu, R.CMNU_HIGHLIGHT_WORKPLANE_AX_ARROW_SIZE, OnDisplayExpired);
                GH_MenuTextBox.TextChangedEventHandler OnArrowText = new GH_MenuTextBox.TextChangedEventHandler(OnArrowSizeMenu);
                GH_DocumentObject.Menu_AppendTextItem(menu, _ArrowsHighlightSize.ToString(), OnKey, OnArrowText, true);

                GH_DocumentObject.Menu_AppendItem(menu, R.CMNU_HIGHLIGHT_WORKPLANE_AX_EDGE_SIZE, OnDisplayExpired);
                GH_MenuTextBox.TextChangedEventHandler OnEdgeText = new GH_MenuTextBox.TextChangedEventHandler(OnEdgeSizeMenu);
                GH_DocumentObject.Menu_AppendTextItem(menu, _EdgeHighlightSize.ToString(), OnKey, OnEdgeText, true);
            }
            else
            {
                GH_DocumentObject.Menu_AppendItem(menu, R.CMNU_HIGHLIGHT_WORKPLANE_AX_OFF, OnDisplayExpired);
            }
        }

        private void OnMenu(GH_MenuTextBox sender, KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// Parses the text as a double and clamps negatives to 0, so "-2" becomes 0. Text that does
        /// not parse is ignored and the old value stays. Only the preview is expired, since the
        /// size affects drawing and not the solution.
        /// </summary>
        private void OnMenu(GH_MenuTextBox sender, string context)
        {
            double y;
            if (double.TryParse(sender.Text, out y))
            {
                y = Math.Max(y, 0.0);
                if (y != _NumberHighlightSize)
                {
                    _NumberHighlightSize = y;
                    ExpirePreview(true);
                }
            }
        }

        /// <summary>
        /// Same pattern for the arrow width as an integer; "2.5" fails int.TryParse and is ignored.
        /// </summary>
        private void OnArrowSizeMenu(GH_MenuTextBox sender, string context)
        {
            int x;
            if (int.TryParse(sender.Text, out x))
            {
                x = Math.Max(x, 0);
                if (x != _ArrowsHighlightSize)
                {
                    _ArrowsHighlightSize = x;
                    ExpirePreview(true);
                }
            }
        }

        /// <summary>
        /// Same pattern for the edge width.
        /// </summary>
        private void OnEdgeSizeMenu(GH_MenuTextBox sender, string context)
        {
            int x;
            if (int.TryParse(sender.Text, out x))
            {
                x = Math.Max(x, 0);
                if (x != _EdgeHighlightSize)
                {
                    _EdgeHighlightSize = x;
                    ExpirePreview(true);
                }
            }
        }

        /// <summary>
        /// Expires the whole solution, not just the preview, because the mode changes what
        /// SolveInstance outputs and what it gathers into _Highlights.
        /// </summary>
        private void OnDisplayExpired(object sender, EventArgs e)
        {
            _HighLightWorkplaneAxii = !_HighLightWorkplaneAxii;
            ExpireSolution(true);
        }

        /// <summary>
        /// Write does not save this flag, so a loaded component starts with highlighting off.
        /// </summary>
        private bool _HighLightWorkplaneAxii = false;

        #pragma warning restore CS0612, CS0618

        /// <summary>
        /// Filled during the solve and drawn in DrawViewportWires. _CombinedHighlightBounds grows
        /// with each highlight and becomes the clipping box in highlight mode.
        /// </summary>
        private List<HighlightObject> _Highlights = new List<HighlightObject>();
        private BoundingBox _CombinedHighlightBounds = BoundingBox.Empty;

        /// <summary>
        /// Clearing before each solution stops highlights from earlier inputs staying on screen.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            _Highlights.Clear();
            _CombinedHighlightBounds = BoundingBox.Empty;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The message reuses the menu label text to show the current mode.
            Message = _HighLightWorkplaneAxii ? R.CMNU_HIGHLIGHT_WORKPLANE_AX_ON : R.CMNU_HIGHLIGHT_WORKPLANE_AX_OFF;

            IGH_Goo defGoo = null;
            DA.GetData(0, ref defGoo);

            if (defGoo == null)
                return;

            List<GeometryBase> geometry;
            List<GeometryBase> attributes;

            if (defGoo.CastTo(out InstanceDefinition definition))
            {
                geometry = new List<GeometryBase>();
                attributes = new List<GeometryBase>();

#pragma warning disable CS0618
                BlockModelEvaluator.EvaluateBlockDefinition(definition, Transform.Identity, ref geometry, ref attributes, true);
#pragma warning restore CS0618

                // In highlight mode geometry output 0 is left unset and only the plane is output;
                // what the user sees comes from _Highlights.
                if (_HighLightWorkplaneAxii)
                {
                    // The bounds start Empty, so the first union takes the first geometry box;
                    // they stay in definition coordinates because the evaluation used identity.
                    BoundingBox combinedBounds = BoundingBox.Empty;
                    foreach (var geo in geometry)
                        combinedBounds.Union(geo.GetBoundingBox(true));

                    _CombinedHighlightBounds.Union(combinedBounds);

                    // The box is built on WorldXY, and HighlightObject takes its plane and the
                    // maximum of each interval as the arrow lengths.
                    var clippingBox = new Box(Plane.WorldXY, combinedBounds);
                    _Highlights.Add(new HighlightObject(clippingBox, combinedBounds.GetEdges(), Transform.Identity));

                    DA.SetData(1, Plane.WorldXY);
                }
                else
                {
                    DA.SetDataList(0, geometry);
                    DA.SetData(1, Plane.WorldXY);
                }

                return;
            }

            if (defGoo.CastTo(out InstanceReferenceGeometry blockReference))
            {
                Plane defaultPlane = Plane.WorldXY;
                if (_HighLightWorkplaneAxii)
                {
                    var referenceDef = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(blockReference.ParentIdefId);
                    geometry = new List<GeometryBase>();
                    attributes = new List<GeometryBase>();

                    #pragma warning disable CS0618
                    // The reference is evaluated with identity here, not Xform, so the bounds stay
                    // in definition space; Xform goes to HighlightObject, which moves the edges
                    // and arrows itself.
                    BlockModelEvaluator.EvaluateBlockDefinition(referenceDef, Transform.Identity, ref geometry, ref attributes, true);
                    #pragma warning restore CS0618

                    var combinedBounds = BoundingBox.Empty;
                    foreach (var geo in geometry)
                        combinedBounds.Union(geo.GetBoundingBox(true));

                    var clippingBox = new Box(defaultPlane, combinedBounds);
                    var refObj = new HighlightObject(clippingBox, combinedBounds.GetEdges(), blockReference.Xform);

                    _Highlights.Add(refObj);

                    // The clipping extent takes the transformed edges and the reference's own
                    // bounding box, so the moved overlay is not clipped away.
                    foreach(var line in refObj.lines)
                        _CombinedHighlightBounds.Union(line.BoundingBox);

                    _CombinedHighlightBounds.Union(blockReference.GetBoundingBox(false));
                    // The output plane is WorldXY moved by the reference's Xform, which gives the
                    // placement frame of the reference.
                    defaultPlane.Transform(blockReference.Xform);
                    DA.SetData(1, defaultPlane);
                }
                else
                {
                    var bmDef = (RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(blockReference.ParentIdefId));
                    geometry = new List<GeometryBase>();
                    attributes = new List<GeometryBase>();
                    Transform xform = blockReference.Xform;

                    #pragma warning disable CS0618
                    // Outside highlight mode the Xform goes straight to the evaluator, so the
                    // output geometry is already placed.
                    BlockModelEvaluator.EvaluateBlockDefinition(bmDef, xform, ref geometry, ref attributes, true);
                    #pragma warning restore CS0618

                    DA.SetDataList(0, geometry);
                    defaultPlane.Transform(xform);
                    DA.SetData(1, defaultPlane);
                }
                return;
            }
        }

        /// <summary>
        /// In highlight mode the viewport uses the gathered overlay extent so that arrows and edges
        /// are not clipped; otherwise it uses the default.
        /// </summary>
        public override BoundingBox ClippingBox => _HighLightWorkplaneAxii ? _CombinedHighlightBounds : base.ClippingBox;
        public override bool IsPreviewCapable => true;

        /// <summary>
        /// Precomputes, in world space, everything DrawViewportWires needs for one block: the
        /// transformed edges, three axis arrows, a scale label for each axis and a plane for each
        /// label.
        /// </summary>
        struct HighlightObject
        {
            /// <summary>
            /// Index i matches arrow i: red for X, green for Y, blue for Z.
            /// </summary>
            public static System.Drawing.Color[] highlightColors = new System.Drawing.Color[]
            {
                System.Drawing.Color.Red,
                System.Drawing.Color.Green,
                System.Drawing.Color.Blue
            };

            public Line[] arrows;
            public string[] texts;
            public Plane[] textPlanes;
            public Line[] lines;

            public Plane clippingPlane;

            public HighlightObject(Box bounds, Line[] edges, Transform xForm)
            {
                clippingPlane = bounds.Plane;

                var org = clippingPlane.Origin;
                // The arrow lengths are the box maxima on each axis, and zero becomes 0.001 so the
                // arrow keeps some length. For example, X from -2 to 5 gives an arrow from the
                // plane origin to (5,0,0), not to a box corner.
                var x = bounds.X.Max; if (x == 0.0) x = 0.001;
                var y = bounds.Y.Max; if (y == 0.0) y = 0.001;
                var z = bounds.Z.Max; if (z == 0.0) z = 0.001;

                var ptx = clippingPlane.PointAt(x, 0, 0);
                var pty = clippingPlane.PointAt(0, y, 0);
                var ptz = clippingPlane.PointAt(0, 0, z);

                // These copies are transformed below, while org and ptx, pty, ptz stay
                // untransformed for the ratios.
                var xOrg = org;
                var xx = ptx;
                var xy = pty;
                var xz = ptz;

                var edgeList = new List<Line>();

                // Each endpoint is transformed on a local copy, and a new Line is built from the
                // copies.
                foreach (var edge in edges)
                {
                    var eFrom = edge.From;
                    var eTo = edge.To;

                    eFrom.Transform(xForm);
                    eTo.Transform(xForm);

                    edgeList.Add(new Line(eFrom, eTo));
                }
                lines = edgeList.ToArray();

                clippingPlane.Transform(xForm);
                xOrg.Transform(xForm);
                xx.Transform(xForm);
                xy.Transform(xForm);
                xz.Transform(xForm);

                #pragma warning disable IDE0059, CS0219 // Unnecessary assignment of a value
                // Each ratio is the transformed arrow length over the original length. For
                // example, x = 5 under a uniform scale of 2 gives 10 / 5 = 2, which the label then
                // shows.
                var lx = org.DistanceTo(ptx); var xlx = xOrg.DistanceTo(xx) / lx; if (lx == 0.0) xlx = 0.0;
                var ly = org.DistanceTo(pty); var xly = xOrg.DistanceTo(xy) / ly; if (ly == 0.0) xly = 0.0;
                var lz = org.DistanceTo(ptz); var xlz = xOrg.DistanceTo(xz) / lz; if (lz == 0.0) xlz = 0.0;
                #pragma warning restore IDE0059 // Unnecessary assignment of a value

                arrows = new Line[]
                {
                    new Line(xOrg, xx),
                    new Line(xOrg, xy),
                    new Line(xOrg, xz)
                };

                texts = new string[]
                {
                    string.Format(R.FORMAT_HIGHLIGHT_SCALE, xlx),
                    string.Format(R.FORMAT_HIGHLIGHT_SCALE, xly),
                    string.Format(R.FORMAT_HIGHLIGHT_SCALE, xlz)
                };

                // Each label plane sits at its arrow tip: the X label spans the X and Z arrows,
                // and the Y and Z labels use their own arrow with the reversed X arrow.
                textPlanes = new Plane[]
                {
                    new Plane(xx, arrows[0].Direction, arrows[2].Direction),
                    new Plane(xy, arrows[1].Direction, -arrows[0].Direction),
                    new Plane(xz, arrows[2].Direction, -arrows[0].Direction)
                };
            }
        }

        /// <summary>
        /// For each highlight it draws grey edges when the edge width is above 0, and each arrow
        /// that has width and length. The two size arguments of DrawArrowHead are screen size and
        /// relative size, and exactly one of them is non-zero in each branch.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (_HighLightWorkplaneAxii == true)
            {
                foreach (var highlight in _Highlights)
                {
                    if (_EdgeHighlightSize > 0)
                        args.Display.DrawLines(highlight.lines, Color.Gray, _EdgeHighlightSize);

                    for (int i = 0; i < 3; i++)
                    {
                        if (_ArrowsHighlightSize > 0 && highlight.arrows[i].IsValid && highlight.arrows[i].Direction.Length > 0)
                        {
                            args.Display.DrawLine(highlight.arrows[i], HighlightObject.highlightColors[i], _ArrowsHighlightSize);

                            if (_NumberHighlightSize > 0)
                            {
                                var pl = highlight.textPlanes[i];
                                // The label is lifted along the plane's Y axis by 0.3 of the text
                                // height; a size of 1 moves it by 0.3.
                                pl.Origin = pl.Origin = pl.Origin + pl.YAxis * _NumberHighlightSize * 0.3;
                                args.Display.Draw3dText(highlight.texts[i], HighlightObject.highlightColors[i], pl, _NumberHighlightSize, R.FONT_BLOCK_API_VISUALIZE, false, false, Rhino.DocObjects.TextHorizontalAlignment.Right, Rhino.DocObjects.TextVerticalAlignment.Bottom);

                                args.Display.DrawArrowHead(highlight.arrows[i].To, highlight.arrows[i].Direction, HighlightObject.highlightColors[i], 0.0, _NumberHighlightSize);
                            }
                            else
                            {
                                // With labels off, the arrowhead gets a screen size of ten times
                                // the arrow width, for example 30 for a width of 3.
                                args.Display.DrawArrowHead(highlight.arrows[i].To, highlight.arrows[i].Direction, HighlightObject.highlightColors[i], _ArrowsHighlightSize * 10, 0.0);
                            }
                        }
                    }
                }
            }
            else
            {
                // Outside highlight mode, the default preview of the output geometry is drawn.
                base.DrawViewportWires(args);
            }
        }

        /// <summary>
        /// Stores the three sizes under their own keys; the toggle is not stored.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetDouble(R.ARG_NUMBER_HIGHLIGHT_SIZE_KEY, _NumberHighlightSize);
            writer.SetInt32(R.ARG_ARROWS_HIGHLIGHT_SIZE_KEY, _ArrowsHighlightSize);
            writer.SetInt32(R.ARG_EDGE_HIGHLIGHT_SIZE_KEY, _EdgeHighlightSize);

            return base.Write(writer);
        }

        /// <summary>
        /// A missing key resets that size to its field default of 1.0, 3 or 2, so files without
        /// these keys still load with the usual sizes.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            if (!reader.TryGetDouble(R.ARG_NUMBER_HIGHLIGHT_SIZE_KEY, ref _NumberHighlightSize))
                _NumberHighlightSize = 1.0d;
            if (!reader.TryGetInt32(R.ARG_ARROWS_HIGHLIGHT_SIZE_KEY, ref _ArrowsHighlightSize))
                _ArrowsHighlightSize = 3;
            if (!reader.TryGetInt32(R.ARG_EDGE_HIGHLIGHT_SIZE_KEY, ref _EdgeHighlightSize))
                _EdgeHighlightSize = 2;

            return base.Read(reader);
        }

        #endregion

        protected override Bitmap Icon => R.icon.preview_block;
    }

    #endregion
}
