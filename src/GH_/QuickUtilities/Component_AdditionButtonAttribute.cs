/*
 * Adds a push button drawn beneath a Grasshopper component. Layout enlarges the component's bounds
 * and stores the button rectangle, and Render draws the button in its current state. A press sets
 * the shared buttoonDown flag, calls the owner's ButtonDown and expires the solution. Release
 * clears the flag and expires the solution again. Hovering over the button shows the owner's own
 * tooltip title and text.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using System;
using System.Drawing;

using System.Windows.Forms;


namespace TalvaRel.norsaDex
{
    class Component_AdditionButtonAttribute : GH_ComponentAttributes
    {
        readonly Component_AdditionButton owner;

        RectangleF buttonBounds;

        /// <summary>
        /// True from a left press on the button until it is released; Render reads it to draw the
        /// pressed look.
        /// </summary>
        internal bool buttoonDown;

        public Component_AdditionButtonAttribute(Component_AdditionButton owner) : base(owner)
        {
            this.owner = owner;
        }


        protected override void Layout()
        {
            base.Layout();
            var bounds = Bounds;
            // The button is 50 by 18 and sits 2 units below the original bounds, 15 units left of
            // the inner box, or aligned with the inner box when there are no inputs.
            buttonBounds = new RectangleF(m_innerBounds.X - 15, bounds.Y + bounds.Height + 2, 50, 18);
            if (owner.Params.Output.Count == 0)
            {
                bounds.Width += 20;
            }
            if (owner.Params.Input.Count == 0)
            {
                buttonBounds = new RectangleF(m_innerBounds.X, bounds.Y + bounds.Height + 2, 50, 18);
            }

            // 24 covers the 2-unit gap, the 18-unit button and 4 units of margin below it.
            bounds.Height += 24;

            Bounds = bounds;
        }
        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            if (buttonBounds.Contains(point))
            {
                e.Icon = owner.Icon_24x24;
                e.Title = owner.tooltipTitle;
                e.Text = owner.tooltipText;
            }
            else
            {
                base.SetupTooltip(point, e);
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);

            if (channel == GH_CanvasChannel.Objects)
            {
                GH_Viewport viewport = canvas.Viewport;
                var bounds = Bounds;

                if (viewport.IsVisible(ref bounds, 10f))
                {

                    QuickRender.RenderButton(buttonBounds, buttoonDown, canvas, graphics, Selected, owner.Locked);
                }
            }
        }
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Below half zoom, or with another button, the press falls through to default handling
            // such as dragging.
            if (e.Button == MouseButtons.Left && sender.Viewport.Zoom >= 0.5f && buttonBounds.Contains(e.CanvasLocation))
            {
                buttoonDown = true;
                owner.ButtonDown();
                owner.ExpireSolution(true);
                return GH_ObjectResponse.Handled;
            }
            else
            {
                return base.RespondToMouseDown(sender, e);
            }

        }
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (buttoonDown)
            {
                buttoonDown = false;
                owner.ExpireSolution(true);
                return GH_ObjectResponse.Release;
            }
            else
            {
                return base.RespondToMouseUp(sender, e);
            }
        }
        /// <summary>
        /// If the flag is still set but the left button is no longer held, the press ends here too,
        /// so the button cannot stay drawn as pressed.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (buttoonDown && e.Button != MouseButtons.Left)
            {
                buttoonDown = false;
                owner.ExpireSolution(true);
                return GH_ObjectResponse.Release;
            }
            else
            {
                return base.RespondToMouseMove(sender, e);
            }
        }

    }
}
