/*
 * Changes how a click-icon component answers a double click. A double click inside the content box
 * calls the owner's ExtractEvent. Any other double click returns Ignore and is not passed to the
 * base attributes.
 */
namespace RenreTor.Helper.GH.Internal {
    /// <summary>
    /// Component_ClickIcon 클래스의 속성 컨트롤러 입니다.
    /// </summary>
    internal class ClickIconAttributes : Grasshopper.Kernel.Attributes.GH_ComponentAttributes {
        
        private readonly TalvaRel.norsaDex.Component_ClickIcon owner;
        
        public ClickIconAttributes(TalvaRel.norsaDex.Component_ClickIcon c) : 
                base(c) {
            this.owner = c;
        }
        
        public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseDoubleClick(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e) {
            if (base.ContentBox.Contains(e.CanvasLocation)) {
                // Zero and EventArgs.Empty fill the sender and argument slots of ExtractEvent's
                // event-handler signature.
                this.owner.ExtractEvent(0, System.EventArgs.Empty);
                return Grasshopper.GUI.Canvas.GH_ObjectResponse.Handled;
            }
            return Grasshopper.GUI.Canvas.GH_ObjectResponse.Ignore;
        }
    }
}
