/*
 * Adds a push button under a Grasshopper component's body. Layout makes the component taller so
 * the button fits, and Render draws the button in its pressed or released look. The mouse handlers
 * track a press and call the owner's ButtonDown once, when the press starts. The pressed state is
 * cleared on mouse up, or when the mouse moves without the left button held. Hovering over the
 * button shows the owner's icon, tooltip title and tooltip text instead of the component's normal
 * tooltip.
 */
namespace RenreTor.Helper.GH.Internal {
    /// <summary>
    /// Component_AdditionButton 클래스의 속성 컨트롤러 입니다.
    /// </summary>
    internal class AdditionButtonAttributes : Grasshopper.Kernel.Attributes.GH_ComponentAttributes {
        
        private readonly TalvaRel.norsaDex.Component_AdditionButton owner;
        
        /// <summary>
        /// Button rectangle in canvas coordinates. Layout recomputes it each time, and both hit
        /// testing and drawing use it.
        /// </summary>
        private System.Drawing.RectangleF buttonBounds;
        
        /// <summary>
        /// Set by a left press inside the button and cleared by mouse up or by a move without the
        /// left button. Render reads it to choose the pressed look.
        /// </summary>
        internal bool isPressed;
        
        public AdditionButtonAttributes(TalvaRel.norsaDex.Component_AdditionButton c) : 
                base(c) {
            this.owner = c;
        }
        
        protected override void Layout() {
            base.Layout();
            System.Drawing.RectangleF bounds = Bounds;
            // The button is 50 by 18 and sits 2 units below the body. It starts 15 units left of
            // the inner bounds, so an inner X of 100 gives a button spanning 85 to 135.
            buttonBounds = new System.Drawing.RectangleF(this.m_innerBounds.X - 15F, bounds.Y + bounds.Height + 2F, 50F, 18F);
            if ((this.owner.Params.Output.Count == 0)) {
                // With no output parameters the body is widened by 20 units.
                bounds.Width = (bounds.Width + 20F);
            }
            if ((this.owner.Params.Input.Count == 0)) {
                // With no input parameters the button starts at the inner bounds X, with no
                // 15-unit shift to the left.
                buttonBounds = new System.Drawing.RectangleF(this.m_innerBounds.X, (bounds.Y + bounds.Height + 2F), 50F, 18F);
            }
            // The extra 24 units of height cover the 2-unit gap, the 18-unit button and 4 more
            // units below it.
            bounds.Height = (bounds.Height + 24F);
            Bounds = bounds;
        }
        
        public override void SetupTooltip(System.Drawing.PointF point, Grasshopper.GUI.GH_TooltipDisplayEventArgs e) {
            if (buttonBounds.Contains(point)) {
                e.Icon = this.owner.Icon_24x24;
                e.Title = this.owner.tooltipTitle;
                e.Text = this.owner.tooltipText;
                return;
            }
            base.SetupTooltip(point, e);
        }
        
        protected override void Render(Grasshopper.GUI.Canvas.GH_Canvas canvas, System.Drawing.Graphics graphics, Grasshopper.GUI.Canvas.GH_CanvasChannel channel) {
            base.Render(canvas, graphics, channel);
            if ((channel == Grasshopper.GUI.Canvas.GH_CanvasChannel.Objects)) {
                Grasshopper.GUI.Canvas.GH_Viewport viewport = canvas.Viewport;
                System.Drawing.RectangleF bounds = base.Bounds;
                // The button is drawn only when the component comes within 10 units of the visible
                // viewport.
                if (viewport.IsVisible(ref bounds, 10F)) {
                    DrawingHelper.DrawButton(buttonBounds, isPressed, canvas, graphics, base.Selected, this.owner.Locked);
                }
            }
        }
        
        public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseDown(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e) {
            // A press counts only with the left button, at zoom 0.5 or more, and inside the
            // button. Any other press goes to the base handler.
            if ((((e.Button == System.Windows.Forms.MouseButtons.Left) 
                        && (sender.Viewport.Zoom >= 0.5F)) 
                        && buttonBounds.Contains(e.CanvasLocation))) {
                isPressed = true;
                this.owner.ButtonDown();
                ExpireLayout();
                sender.Refresh();
                // Capture sends the following mouse events to these attributes, so the matching
                // mouse up reaches RespondToMouseUp even if the cursor has left the button.
                return Grasshopper.GUI.Canvas.GH_ObjectResponse.Capture;
            }
            return base.RespondToMouseDown(sender, e);
        }
        
        public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseUp(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e) {
            if (isPressed) {
                isPressed = false;
                ExpireLayout();
                sender.Refresh();
                // Release ends the capture that the press started.
                return Grasshopper.GUI.Canvas.GH_ObjectResponse.Release;
            }
            return base.RespondToMouseUp(sender, e);
        }
        
        public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseMove(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e) {
            // Handles a mouse up that never arrived: a move with the left button no longer held
            // clears the press just as a release would.
            if ((isPressed && (e.Button != System.Windows.Forms.MouseButtons.Left))) {
                isPressed = false;
                ExpireLayout();
                sender.Refresh();
                return Grasshopper.GUI.Canvas.GH_ObjectResponse.Release;
            }
            return base.RespondToMouseMove(sender, e);
        }
    }
}
