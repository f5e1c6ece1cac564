using System;
using System.Collections.Generic;
using System.Drawing;
using TalvaRel.norsaDex;
using RenreTor.Midi;
using TalvaRel.fenreNo;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino;
using Common = RenreTor.BlocksPlus;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
  /// <summary>
  /// Bake a block
  /// </summary>
  public class BakeBlock : Component_AdditionButton, ICategoryIndexed
  {
    public ushort CategoryIndex => 0;
    /// <summary>
    /// Key/value pairs copied onto every baked instance. A repeated key keeps its last value.
    /// </summary>
    private Dictionary<string, string> UserStrings = new Dictionary<string, string>();
    private List<InstanceReferenceGeometry> _refs = new List<InstanceReferenceGeometry>();
    /// <summary>
    /// Runs parallel to _refs and holds, for each block, the group number of the branch it came
    /// from.
    /// </summary>
    private List<int> _map = new List<int>();
    /// <summary>
    /// Layer index used when baking. It is set only when the layer lookup succeeds.
    /// </summary>
    private int Index = -1;
    private BoundingBox _bounds = BoundingBox.Empty;
    /// <summary>
    /// Initializes a new instance of the BakeBlock class.
    /// </summary>
    public BakeBlock() : base(Localization.Strings.BakeBlockName(), Localization.Strings.BakeBlockNickname(), Localization.Strings.BakeBlockDescription(), Localization.Strings.Category(), Localization.Strings.SubcategoryBlocks()) { }
    public override void AddedToDocument(GH_Document document)
    {
      Common.Loader.Initialize();
      if (Common.Status.ShowNotice) { AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Localization.Strings.NoticeMessage()); }
    }


    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter(Localization.Strings.BlocksParam(), Localization.Strings.BlocksParam(), Localization.Strings.BlocksParam(), GH_ParamAccess.tree);
      pManager[0].Optional = true;
      pManager.AddBooleanParameter(Localization.Strings.BakeParam(), Localization.Strings.BakeParam(), Localization.Strings.BakeDescription(), GH_ParamAccess.item, false);
      pManager.AddTextParameter(Localization.Strings.LayerParam(), Localization.Strings.LayerParam(), Localization.Strings.LayerDescription(), GH_ParamAccess.item, Localization.Strings.Blank());
      pManager.AddTextParameter(Localization.Strings.KeysParam(), Localization.Strings.KeysParam(), Localization.Strings.KeysDescription(), GH_ParamAccess.list);
      pManager[3].Optional = true;
      pManager.AddTextParameter(Localization.Strings.ValuesParam(), Localization.Strings.ValuesParam(), Localization.Strings.ValuesDescription(), GH_ParamAccess.list);
      pManager[4].Optional = true;
    }
    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
    }

    /// <summary>
    /// This procedure is run once at the beginning of SolveInstance() 
    /// and is a last chance method to add/remove params.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
    }
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Cached state from the previous run is dropped first, so a failed or empty run leaves
      // nothing for the button to bake.
      _refs.Clear();
      _map.Clear();
      _bounds = BoundingBox.Empty;
      UserStrings.Clear();

      // Retrieve Inputs -----------------------------------------------------------------------------------------
      string inputLayers = Localization.Strings.Blank();
      DA.GetData(2, ref inputLayers);


      string message2;
      int layerIndex = 0;
      //return error if update layer error
      if (DealLayers.GetLayerIndex(inputLayers, out message2, out layerIndex))
      {
        base.Message = message2;
        Index = layerIndex;
      }
      else
      {
        base.Message = message2;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message2 + Localization.Strings.LayerErrorSeparator() + inputLayers);
        return;
      }

      #region button message
      tooltipText = Localization.Strings.TooltipPrefix() + base.Message;
      tooltipTitle = Localization.Strings.TooltipTitle();
      #endregion

      GH_Structure<IGH_Goo> tree;
      if (!DA.GetDataTree(0, out tree)) return;
      if (tree.DataCount == 0) return;
      int groupIndex = 0;
      // Only branches holding at least one block advance groupIndex, so group numbers stay
      // contiguous. Example: branches {A, B}, {}, {C} give _map 0, 0, 1.
      foreach (List<IGH_Goo> branch in tree.Branches)
      {
        bool found = false;
        foreach (IGH_Goo goo in branch)
        {
          if (goo != null && goo.CastTo(out InstanceReferenceGeometry reference))
          {
            _refs.Add(reference);
            _map.Add(groupIndex);
            found = true;
          }
        }
        if (found) groupIndex++;
      }

      if (_refs.Count == 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Localization.Strings.NoBlocksMessage()); return; }

      // Every definition is checked before anything is baked. One missing definition cancels the
      // whole run.
      foreach (var item in _refs)
      {
        var idef = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(item.ParentIdefId);
        if (idef == null || idef.IsDeleted) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Localization.Strings.MissingDefinitionMessage()); return; }
      }

      #region 获取panel输入
      UserStrings.Clear();
      var customAttributeTags = new List<string>();
      var customAttributeValues = new List<string>();
      DA.GetDataList(3, customAttributeTags);
      DA.GetDataList(4, customAttributeValues);
      // Keys and values are paired by position, so their counts must match.
      if (customAttributeTags.Count != customAttributeValues.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Localization.Strings.KeyValueMismatchMessage());
        return;
      }
      for (var i = 0; i < customAttributeTags.Count; i++)
        UserStrings[customAttributeTags[i]] = customAttributeValues[i];

      bool Bake_Block = false;
      DA.GetData(1, ref Bake_Block);
      // While the bake input stays true, every recompute adds another copy of the instances to the
      // document.
      if (Bake_Block) bake();
      #endregion
    }
    // For Clickable Button
    public override void ButtonDown()
    {
      // Bakes what the last solve cached. Nothing is added if that solve stopped early.
      if (_refs.Count > 0) { bake(); }
      RhinoDoc.ActiveDoc.Views.Redraw();
    }
    /// <summary>
    /// Since bake is only an action on click event, set the boundingbox be empty will be more faster.
    /// </summary>
    public override BoundingBox ClippingBox => _bounds;
    public override bool IsPreviewCapable => true;
    /// <summary>
    /// Draws nothing; the block instances are only added to the document when baked.
    /// </summary>
    /// <param name="args"></param>
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (!m_attributes.Selected) return;
    }
    /// <summary>
    /// Add the geometries to the rhino doc.
    /// </summary>
    private void bake()
    {
      var groups = new List<int>();
      // A single block gets no group.
      if (_refs.Count > 1)
      {
        // _map never decreases, so its last entry is the highest group number. With _map 0, 0, 1
        // two groups are created.
        var group_count = _map[_map.Count - 1] + 1;
        for (var k = 0; k < group_count; k++)
        {
          groups.Add(RhinoDoc.ActiveDoc.Groups.Add());
        }
      }
      for (var i = 0; i < _refs.Count; i++)
      {
        var item = _refs[i];
        var parent = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(item.ParentIdefId);
        // Checked again here because the definition may be deleted between solving and clicking
        // the button.
        if (parent == null || parent.IsDeleted) continue;

        var attr = new ObjectAttributes();
        if (groups.Count > 0)
        {
          var group = groups[_map[i]];
          attr.AddToGroup(group);
        }
        attr.LayerIndex = Index;

        foreach (var string_pair in UserStrings)
          attr.SetUserString(string_pair.Key, string_pair.Value);
        RhinoDoc.ActiveDoc.Objects.AddInstanceObject(parent.Index, item.Xform, attr);
      }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// You can add image files to your project resources and access them like this:
    /// return Resources.IconForThisComponent;
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Common.Icons.BakeBlock();
    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid => new Guid(Localization.Strings.BakeBlockGuid());
  }
}
