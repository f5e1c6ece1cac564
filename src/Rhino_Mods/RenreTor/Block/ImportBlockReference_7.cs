/*
 * Grasshopper button component that captures the selected block instances in Rhino and outputs
 * their geometry and ids. While the button is held down, SolveInstance records the ids of selected
 * instance reference objects. On later solves it resolves the stored ids to geometry. Write and
 * Read store the ids with the Grasshopper file, so a capture survives saving and reopening.
 */
using TalvaRel.norsaDex;
using RenreTor.Midi;
using static RenreTor.Block.Components;
using RenreTor.Helper.GH;
using Grasshopper.Kernel;
using Rhino;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreTor.Block
{
    public class ImportBlockReference_7 : Component_AdditionButton, ICategoryIndexed
    {
        public ushort CategoryIndex => 7;

        public ImportBlockReference_7() : base(Components.ImportBlockReference, Hints.Block.ImportBlockReference, SubCategoryIndex.Block(7), CategoryBO, SubCategoryBO) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager) { }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("InstanceGeometry", "InstanceGeometry", "InstanceGeometry", GH_ParamAccess.list);
            pManager.AddGenericParameter("GUID", "GUID", "GUID", GH_ParamAccess.list);
        }
        /// <summary>
        /// State shared by the capture phase, the output phase and serialization; it holds ids
        /// only, and geometry is fetched fresh on every solve.
        /// </summary>
        private readonly List<Guid> guids = new List<Guid>();
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (ButtonDowning)
            {
                // Clearing first means each button press replaces the previous capture instead of
                // adding to it.
                guids.Clear();
                // The two false arguments leave out lights and grips; objects of other types are
                // then filtered out by ObjectType.
                foreach (var obj in RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false))
                {
                    if (obj.ObjectType == Rhino.DocObjects.ObjectType.InstanceReference)
                        guids.Add(obj.Id);
                }
            }
            else
            {
                if (guids.Count > 0)
                {
                    Message = guids.Count + Hints.McTips.SelectedBlocks;
                    // One FindGeometry call per id keeps the geometry list aligned index for index
                    // with the GUID output.
                    var geometrys = guids.Select(x => RhinoDoc.ActiveDoc.Objects.FindGeometry(x)).ToList();
                    if (geometrys is null || geometrys.Count == 0)
                        Message = guids.Count + Hints.McTips.UnableFindSelectedBlocks;
                    DA.SetDataList(0, geometrys);
                    DA.SetDataList(1, guids);
                }
                else Message = Hints.McTips.ClickButtonToSelectBlocks;
            }
        }
        protected override Bitmap Icon => Resource_Icon.ImportBlockInstance;

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            var count = 0;
            // A missing count means Write stored nothing because the list was empty; the current
            // ids are then kept and only the base data is read.
            if (!reader.TryGetInt32("count", ref count))
                return base.Read(reader);
            guids.Clear();
            for (int i = 0; i < count; i++)
                guids.Add(reader.GetGuid("item", i));
            return base.Read(reader);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Writing no count for an empty list is the case Read recognises by its failed
            // TryGetInt32.
            if (guids.Count == 0) return base.Write(writer);
            writer.SetInt32("count", guids.Count);
            for (int i = 0; i < guids.Count; i++)
                writer.SetGuid("item", i, guids[i]);
            // The component's own data is written before the base data, and Read reads it in the
            // same order.
            return base.Write(writer);
        }

        public override Guid ComponentGuid => new Guid(Guids.Block.MoreBlockInstanceIO);
    }
}
