/*
 * Base class for Grasshopper components that run an extraction on demand. Its attributes call
 * ExtractEvent on a double click in the component body, and its context menu gets an item bound to
 * the same handler. ExtractEvent passes a parameter row height, the component's width and its
 * document to the overridable Extract. It then expires the solution so the component computes
 * again.
 */
namespace RenreTor.Helper.GH {
    using System;
    using Grasshopper.Kernel;
    using Rhino.Geometry;
    using Grasshopper.Kernel.Types;
    using Grasshopper.Kernel.Special;
    using System.Windows.Forms;
    
    
    public abstract class Component_ClickIcon : Grasshopper.Kernel.GH_Component {
        
        protected Component_ClickIcon(string name, string nickname, string description, string category, string subCategory) : 
                base(name, nickname, description, category, subCategory) {
        }
        
        public override void CreateAttributes() {
            base.CreateAttributes();
            // Replaces the attributes made by the base call, so double clicks reach
            // ClickIconAttributes.
            m_attributes = new RenreTor.Helper.GH.Internal.ClickIconAttributes(this);
        }
        
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu) {
            // The new item goes ahead of the items the base class adds.
            Grasshopper.Kernel.GH_DocumentObject.Menu_AppendItem(menu, a.ar.촠촒(), new System.EventHandler(this.ExtractEvent));
            base.AppendAdditionalComponentMenuItems(menu);
        }
        
        /// <summary>
        /// Row height passed to Extract: the first input's height, otherwise the first output's
        /// height, otherwise 20 when there are no parameters.
        /// </summary>
        private float GetParamHeight() {
            if ((base.Params.Input.Count > 0)) {
                return base.Params.Input[0].Attributes.Bounds.Height;
            }
            if ((base.Params.Output.Count > 0)) {
                return base.Params.Output[0].Attributes.Bounds.Height;
            }
            return 20F;
        }
        
        public void ExtractEvent(object sender, System.EventArgs e) {
            this.Extract(this.GetParamHeight(), base.Attributes.Bounds.Width, base.OnPingDocument());
            this.ExpireSolution(true);
        }
        
        /// <summary>
        /// Empty here; derived components override it to do the extraction.
        /// </summary>
        public virtual void Extract(float paramHeight, float componentWidth, Grasshopper.Kernel.GH_Document document) {
        }
    }
}
