/*
 * Bakes arbitrary geometry from a tree input onto a named layer in the active Rhino document.
 * SolveInstance resolves the layer, converts each branch to geometry, and records in LayerRange
 * the branch number of every piece. It bakes when the Bake toggle is true, and ButtonDown later
 * reuses the same lists. When there is more than one piece, Bake puts the pieces from each
 * non-empty branch into their own group.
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
    public class BakeToLayer : norsaDex.Component_AdditionButton, ICategoryComponent
    {
        public ushort CategoryIndex => 3;

        int savedLyerIndex = -1;
        /// <summary>
        /// Parallel to LayerRange: bakeGeo_S[i] is baked into group group_S[LayerRange[i]].
        /// </summary>
        List<GeometryBase> bakeGeo_S = new List<GeometryBase>();
        List<int> LayerRange = new List<int>();

        public BakeToLayer()
          : base(Texts.BakeToLayerName(), Texts.BakeToLayerNickName(), Texts.BakeToLayerName(), Texts.PluginName(), Texts.BakeToLayerSubcategory())
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter(Texts.BakeLabel(), Texts.BakeLabel(), Texts.BakeLabel(), GH_ParamAccess.item, false);
            pManager.AddGenericParameter(Texts.GeometryLabel(), Texts.GeometryLabel(), Texts.BakeToLayerGeometryDescription(), GH_ParamAccess.tree);
            pManager[1].Optional = true;
            pManager.AddTextParameter(Texts.LayerLabel(), Texts.LayerLabel(), Texts.BakeToLayerLayerDescription(), GH_ParamAccess.item, Texts.DefaultLayer());
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Clearing first means a failed layer lookup or an empty input leaves the button
            // inert.
            this.bakeGeo_S.Clear();
            this.LayerRange.Clear();
            string layerName = Texts.DefaultLayer();
            DA.GetData(2, ref layerName);
            if (LayerTools.TryGetLayer(layerName, out string Message, out int layerIndex))
            {
                this.Message = Message;
                savedLyerIndex = layerIndex;
            }
            else { this.Message = Message; AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Message + Texts.LayerErrorSeparator() + layerName); return; }
            tooltipText = Texts.BakeToLayerTooltipText() + this.Message;
            tooltipTitle = Texts.BakeToLayerTooltipTitle();

            bool apply = false;
            // The toggle is read before the geometry, but it acts only at the end, after the lists
            // are built.
            DA.GetData(0, ref apply);

            GH_Structure<IGH_Goo> data_Geometry;
            if (!DA.GetDataTree(1, out data_Geometry)) { return; }
            if (data_Geometry.DataCount == 0) { return; }

            this.bakeGeo_S.Clear();
            this.LayerRange.Clear();
            // Counter_V counts only branches that produced geometry, keeping group indices
            // contiguous. For example, branches with 2, 0 and 1 valid items give 0,0,1.
            int Counter_V = 0;

            foreach (List<IGH_Goo> Goos in data_Geometry.Branches)
            {
                bool addGeometry = false;
                List<GeometryBase> aSingleGeometries = GeometryConvert.GoosToGeometry(Goos, true);
                // Null entries from the conversion are dropped, so they take neither a list slot
                // nor a group index.
                aSingleGeometries.RemoveAll((GeometryBase C) => C == null);
                if (aSingleGeometries.Count > 0) 
                {
                    bakeGeo_S.AddRange(aSingleGeometries);
                    // AddRange enumerates the Select at once, so every entry from this branch gets
                    // the current Counter_V before it is incremented.
                    LayerRange.AddRange(aSingleGeometries.Select(C => Counter_V));
                    addGeometry = true;
                }
                if (addGeometry) Counter_V++;
            }
            // Unlike the block baker, an empty result is only a warning.
            if (bakeGeo_S.Count == 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Texts.NoGeometryMessage()); return; }

            if (apply) Bake();
        }

        public override void ButtonDown()
        {
            if (bakeGeo_S.Count != 0)  Bake();
        }

        private void Bake()
        {
            List<int> group_S = new List<int>();
            if (bakeGeo_S.Count > 1)
            {
                // The last LayerRange value plus one equals the number of non-empty branches,
                // since values never decrease. With 0,0,1 this makes two groups.
                int end = LayerRange[LayerRange.Count - 1] + 1;
                for (int i = 0; i < end; i++)
                {
                    group_S.Add(Rhino.RhinoDoc.ActiveDoc.Groups.Add());
                }
            }
            
            for (int i = 0; i < bakeGeo_S.Count; i++)
            {
                ObjectAttributes objAttr = new ObjectAttributes();
                if (group_S.Count > 0) objAttr.AddToGroup(group_S[LayerRange[i]]);
                objAttr.LayerIndex = savedLyerIndex;
                Rhino.RhinoDoc.ActiveDoc.Objects.Add(bakeGeo_S[i], objAttr);
            }
        }
        
        protected override System.Drawing.Bitmap Icon => Icons.BakeToLayerIcon();

        public override Guid ComponentGuid => new Guid(Texts.BakeToLayerGuid());
    }
}
