/*
 * Bakes Grasshopper geometry into the active Rhino document on a layer given by its full path.
 * SolveInstance resolves the layer first and stops with an error if that fails. It then flattens
 * the geometry tree, converts the items to Rhino geometry and checks that the find and replace
 * lists pair up. Baking happens when the Bake input is true, or when ButtonDown has set buttonDown
 * and forced a new solution; AfterSolveInstance clears the flag, so one press bakes once.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino;
using RenreTor.Helper.GH;
using TalvaRel.norsaDex;
using RenreTor.Midi;
using TalvaRel.fenreNo;
using TalvaRel.brasaRo;
using System.Windows.Forms;

namespace RenreTor.Rh
{
    public class BakeToLayer_3 : Component_AdditionButton, ICategoryIndexed
    {
        public ushort CategoryIndex => 3;

        public BakeToLayer_3() : base(SR.BakeToLayer_3_Title, SR.BakeToLayer_3_Nickname, SR.BakeToLayer_3_Title, SR.Category, SR.SubcategoryRh) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter(SR.Bake, SR.Bake, SR.Bake, GH_ParamAccess.item, false);
            pManager.AddGenericParameter(SR.Geometry, SR.Geometry, SR.Geometries, GH_ParamAccess.tree);
            pManager[1].Optional = true;
            pManager.AddTextParameter(SR.LayerFullPath, SR.LayerFullPath, SR.LayerFullPathDescription, GH_ParamAccess.item, SR.TextPlaceholder);
            pManager.AddTextParameter(SR.WildCardFind, SR.WildCardFind, SR.WildCardDescription, GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddTextParameter(SR.WildCardReplace, SR.WildCardReplace, SR.WildCardReplaceDescription, GH_ParamAccess.list);
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Siapkan penampung/variabel parameter input           
            string LayerFullPath = SR.TextPlaceholder;
            DA.GetData(2, ref LayerFullPath);
            int LayerIndex = -1;
            // The layer is resolved before any other input is read, so a bad path ends the
            // solution with an error that names the path that failed.
            if (DealLayers.GetLayerIndex(LayerFullPath, out string message, out int outindex))
            {
                Message = message;
                LayerIndex = outindex;
            }
            else
            {
                Message = message;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message + SR.InWhich + LayerFullPath);
                return;
            }
            // The tooltip is refreshed only after a successful lookup and is built from the
            // message the lookup returned.
            tooltipText = SR.TipeOfLayer + Message;
            tooltipTitle = SR.TooltipNameTitle;
            
            bool Bake = false;
            DA.GetData(0, ref Bake);

            List<IGH_Goo> GeometryParam = new List<IGH_Goo>();
            // AllData(true) flattens every branch and skips null items, so an empty or unconnected
            // geometry input ends the solution quietly.
            if (DA.GetDataTree(1, out GH_Structure<IGH_Goo> GeometryTree))
                GeometryParam.AddRange(GeometryTree.AllData(true));
            if (GeometryParam.Count == 0)
                return;

            // Items that cannot become GeometryBase come back null and are dropped here; if none
            // are left, the component warns instead of baking.
            List<GeometryBase> geometryInput = Cast.CastToGeometryBase(GeometryParam, true).Where(g => g != null).ToList();
            if(geometryInput.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, SR.NoGeometryFound);
                return;
            }

            List<string> find = new List<string>();
            List<string> replace = new List<string>();
            DA.GetDataList(3, find);
            DA.GetDataList(4, replace);
            // Find and replace entries are paired by index, so three find strings with two replace
            // strings stop the solution with an error.
            if(find.Count != replace.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, SR.FindAndReplaceUnequal);
                return;
            }

            Dictionary<string, string> wildCard = new Dictionary<string, string>();
            for (int i = 0; i < find.Count; i++)
            {
                // A find string that appears twice keeps the replace text of its last occurrence.
                wildCard[find[i]] = replace[i];
            }



            // While Bake stays true, every new solution bakes the geometry again; the button path
            // bakes only in the solution it triggered.
            if (Bake || buttonDown)
                BakeToDocument(geometryInput, LayerIndex);
        }

        bool buttonDown = false;
        protected override void AfterSolveInstance()
        {
            buttonDown = false;
        }

        public override void ButtonDown()
        {
            buttonDown = true;
            // Expiring with true recomputes at once, so the solution that sees buttonDown set is
            // the one started here.
            ExpireSolution(true);
        }

        private void BakeToDocument(List<GeometryBase> ToBake, int LayerIndex)
        {
            int GroupIndex = -1;
            // A single object is added ungrouped, while two or more share one new group; -1 marks
            // that no group was made.
            if (ToBake.Count > 1)
            {
                GroupIndex = RhinoDoc.ActiveDoc.Groups.Add();
            }

            for (int i = 0; i < ToBake.Count; i++)
            {
                GeometryBase o = ToBake[i];
                ObjectAttributes ot = new ObjectAttributes();
                if (GroupIndex != -1)
                    ot.AddToGroup(GroupIndex);
                ot.LayerIndex = LayerIndex;

                RhinoDoc.ActiveDoc.Objects.Add(o, ot);
            }
        }

        protected override System.Drawing.Bitmap Icon => Resources.Resource.BakeToLayer;

        public override Guid ComponentGuid
        {
            get { return new Guid(SR.BakeToLayer_Component); }
        }
    }
}
