/*
 * Grasshopper component with no inputs or outputs whose 2048 game lives entirely in its custom
 * attributes; it creates those attributes, starts the game when added to a document, and detaches
 * keyboard handlers and releases drawing resources when removed.
 */
using System;
using Grasshopper.Kernel;
using RenreTor.Midi;

namespace RenreTor.Fun.GH2048
{
    /// <summary>
    /// Component for 2048 game.
    /// </summary>
    public class GH2048 : GH_Component, ICategoryIndexed
    {
        /// <inheritdoc/>
        ushort ICategoryIndexed.CategoryIndex => 3;

        public GH2048()
         : base(ComponentInfo.Name,
               ComponentInfo.Nickname,
               ComponentInfo.Description,
               ComponentInfo.Category,
               ComponentInfo.SubCategory)
        { }

        public override void CreateAttributes()
        {
            // The casts in AddedToDocument and RemovedFromDocument depend on the attributes being
            // this type.
            m_attributes = new GH2048Attributes(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// Nothing is solved here; moves and resets change state through canvas key and mouse
        /// events.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.RenreTor_Icon_GH2048;

        public override Guid ComponentGuid => new Guid(ComponentInfo.ComponentGUID);

        /// <summary>
        /// Handlers are detached before disposal so later key presses no longer reach disposed
        /// primitives.
        /// </summary>
        public override void RemovedFromDocument(GH_Document document)
        {
            ((GH2048Attributes)Attributes).UnregisterEvents();
            ((GH2048Attributes)Attributes).Dispose();
            base.RemovedFromDocument(document);
        }

        public override void AddedToDocument(GH_Document document)
        {
            ((GH2048Attributes)Attributes).Setup();
            base.AddedToDocument(document);
        }
    }
}
