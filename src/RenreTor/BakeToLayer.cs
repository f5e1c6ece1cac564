/*
 * Bakes a tree of geometry onto a layer chosen by name. Each solve resolves the layer and keeps
 * its index. It then flattens the non-null geometry of every tree branch into one list, and a
 * parallel list holds a group number for each item. The two lists and the layer index are shared
 * state. PerformBake reads them when the boolean input is true or when the component button is
 * pressed. The button reuses whatever the last solve that got past the early returns left behind.
 */
namespace RenreTor
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using RenreTor.norsaDex;
    using RenreTor.Core;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Data;
    using Grasshopper.Kernel.Types;
    using Grasshopper.Kernel.Parameters;
    using Rhino;
    using Rhino.Display;
    using Rhino.DocObjects;
    using Rhino.Geometry;

    /// <summary>
    /// Represents a component that makes it easier to put geometry on to a named Layer.
    /// </summary>
    public class BakeToLayer : Component_AdditionButton, ICategoryIndexed
    {
        /// <summary>
        /// Stays -1 until the layer lookup succeeds once; after that PerformBake uses the index
        /// from the latest successful lookup.
        /// </summary>
        private int layerIndex = -1;
        private List<GeometryBase> geometryInCollection = new List<GeometryBase>();
        /// <summary>
        /// Runs parallel to geometryInCollection with the same count. Its values start at 0 and
        /// never decrease, so the last entry plus one gives the number of groups.
        /// </summary>
        private List<int> groupIndex = new List<int>();

        public ushort CategoryIndex => 3;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BakeToLayer()
            : base(BakeOnLayer.Layer_FullName, BakeOnLayer.Layer_NickName, BakeOnLayer.Layer_FullName, OvenTool.ToolName, OvenTool.ToolSubCategory)
        { }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter(BakeOnLayer.Layer_P_0_Name, BakeOnLayer.Layer_P_0_Name, BakeOnLayer.Layer_P_0_Name, GH_ParamAccess.item, false);
            pManager.AddGenericParameter(BakeOnLayer.Layer_P_1_Name, BakeOnLayer.Layer_P_1_Name, BakeOnLayer.Layer_P_1_Description, GH_ParamAccess.tree);
            pManager[1].Optional = true;
            pManager.AddTextParameter(BakeOnLayer.Layer_P_2_Name, BakeOnLayer.Layer_P_2_Name, BakeOnLayer.Layer_P_2_Description, GH_ParamAccess.item, BakeOnLayer.Layer_Name);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        { }

        /// <summary>
        /// Executes the main logic of this component.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var targetLayerName = BakeOnLayer.Layer_Name;
            DA.GetData(2, ref targetLayerName);
            // On failure this returns before the collections are cleared, so they keep the
            // contents from an earlier solve.
            if (NamedLayerUtility.GetNamedLayer(targetLayerName, out string msg, out int layerIndexLocal))
            {
                Message = msg;
                layerIndex = layerIndexLocal;
            }
            else
            {
                Message = msg;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg + BakeOnLayer.Error_Layer + targetLayerName);
                return;
            }
            this.tooltipText = BakeOnLayer.Description_Layer + Message; //build tooltip message
            this.tooltipTitle = BakeOnLayer.Layer_Title; //set tooltip title

            var bake = false;
            DA.GetData(0, ref bake);

            // A missing or empty tree also returns before clearing, leaving earlier geometry for
            // ButtonDown to bake.
            if (!DA.GetDataTree(1, out GH_Structure<IGH_Goo> tree)) return;

            if (tree.DataCount == 0) return;

            geometryInCollection.Clear();
            groupIndex.Clear();
            var gi = 0;
            foreach (var set in tree.Branches)
            {
                var foundOne = false;

                var geometries = GeometryUtilities.ConvertFromGoo(set, true);
                geometries.RemoveAll(x => x == null);
                if (geometries.Count > 0)
                {
                    geometryInCollection.AddRange(geometries);
                    // Every item in a branch gets the current number. For branches {A,B}, {null},
                    // {C} the result is 0,0,1, because the branch that had only null uses no
                    // number.
                    groupIndex.AddRange(geometries.Select(x => gi));
                    foundOne = true;
                }

                // The counter advances only after a branch contributed geometry, which keeps the
                // group numbers contiguous.
                if (foundOne) gi++;
            }

            if (geometryInCollection.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, BakeOnLayer.Error_Message);
                return;
            }

            if (bake) PerformBake();
        }
        
        /// <summary>
        /// Method to add button to Grasshopper.
        /// </summary>
        public override void ButtonDown()
        {
            if (geometryInCollection.Count > 0) PerformBake();
        }

        /// <summary>
        /// Method to bake object to a Rhino document and add it to a group.
        /// </summary>
        private void PerformBake()
        {
            var groupIndices = new List<int>();
            // A single object is baked without a group. For groupIndex [0,0,1], groupCount is 2
            // and two document groups are created.
            if (geometryInCollection.Count > 1)
            {
                var groupCount = groupIndex[groupIndex.Count - 1] + 1;
                for (var i = 0; i < groupCount; i++) groupIndices.Add(RhinoDoc.ActiveDoc.Groups.Add());
            }

            for (var i = 0; i < geometryInCollection.Count; i++)
            {
                var geom = geometryInCollection[i];
                var attribute = new ObjectAttributes();

                if (groupIndices.Count > 0)
                    attribute.AddToGroup(groupIndices[groupIndex[i]]);

                attribute.LayerIndex = layerIndex;
                RhinoDoc.ActiveDoc.Objects.Add(geom, attribute);
            }
            // Redraws the views so the newly added objects appear.
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        protected override Bitmap Icon => Resources.BakeToLayerIcon();

        public override Guid ComponentGuid => Guid.Parse(BakeOnLayer.Layer_Guid);
    }
}
