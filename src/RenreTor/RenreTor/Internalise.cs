/*
 * A floating parameter with a clickable button drawn beside its name, used to trigger
 * `InternalModel.Extract` for the document it sits in. Pressing the button sets `buttonDown` and
 * expires the parameter, so data collection calls `Extract` and outputs a "cleared" text.
 * Releasing the button resets the flag and expires again, so the output then reports how many
 * entries `model.Value()` holds, or that there are none. The attributes class owns the layout,
 * tooltip, mouse handling and drawing.
 */
using System;
using System.Drawing;
using RenreTor.Properties;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace RenreTor
{
    public class Internalise : GH_Param<IGH_Goo>, IObsolescence
    {
        /// <summary>
        /// One model per document, created in `AddedToDocument`. Data collection relies on it
        /// existing.
        /// </summary>
        private InternalModel model;
        /// <summary>
        /// True only while the left button is held on the icon. The attributes set it, and
        /// `CollectVolatileData_Custom` and `Render` read it.
        /// </summary>
        public bool buttonDown;
        public Internalise()
            : base(new GH_InstanceDescription(Resources.Internalise_Name, Resources.Internalise_Name, Resources.Internalise_Description, Resources.Main_Tab, Resources.Utility_Sub))
        {
        }

        public override void CreateAttributes()
        {
            m_attributes = new InternaliseObjectAttributes(this);
        }

        public override Guid ComponentGuid => new Guid(Resources.Internalise_Guid);
        public override bool IconCapableUI => false;

        public override GH_ParamKind Kind => GH_ParamKind.floating;
        protected override Bitmap Icon => Resources.Internalise;
        public override void AddedToDocument(GH_Document document)
        {
            model = new InternalModel(document);
        }

        protected override void CollectVolatileData_Custom()
        {
            // The data is cleared first, so the output always holds exactly one string at path
            // {0}.
            m_data.Clear();
            if (buttonDown)
            {
                // While the button is held, the data pass performs the extraction. The release
                // that follows triggers another pass that reports the resulting count.
                model.Extract();
                m_data.Append(new GH_String(Resources.Internalise_Clear), new GH_Path(0));
                return;
            }
            if (model.Value().Count > 0)
            {
                m_data.Append(new GH_String(string.Format(Resources.Internalise_Presence,model.Value().Count)), new GH_Path(0));
                return;
            }
            m_data.Append(new GH_String(Resources.Internalise_Absence), new GH_Path(0));


        }

        public ushort CategoryIndex => 10;

    }

    public class InternaliseObjectAttributes : GH_Attributes<Internalise>
    {
        private RectangleF iconBounds;
        private RectangleF bounds;
        /// <summary>
        /// Tracks a press that began on the icon. Mouse-up and mouse-move use it to end the press
        /// even if `buttonDown` was already reset.
        /// </summary>
        private bool flag = false;

        public override bool HasInputGrip => false;
        public override bool TooltipEnabled => true;

        public InternaliseObjectAttributes(Internalise owner)
          : base(owner)
        {
            PerformLayout();
            flag = false;
        }

        protected override void Layout()
        {
            // The pivot is snapped to whole units before the two rectangles are derived from it.
            Pivot = GH_Convert.ToPoint(Pivot);
            int tagWidth = GH_FontServer.StringWidth(Owner.NickName, GH_FontServer.StandardAdjusted);
            int iconWidth = 50;
            // 16 units of padding are added to the measured nickname width. The 50-unit icon area
            // sits directly to the right of the name area.
            tagWidth += 16;
            bounds = new RectangleF(Pivot, new Size(tagWidth, 22));
            iconBounds = new RectangleF(bounds.Right, bounds.Top, iconWidth, bounds.Height);
            Bounds = System.Drawing.RectangleF.Union(bounds, iconBounds);
            // Shrinking happens after the union, so `Bounds` keeps the full outer size while the
            // text and button rectangles get a 2-unit margin inside it.
            bounds.Inflate(-2f, -2f);
            iconBounds.Inflate(-2f, -2f);
        }

        public override void SetupTooltip(PointF point, Grasshopper.GUI.GH_TooltipDisplayEventArgs e)
        {
            if (iconBounds.Contains(point))
            {
                e.Icon = Owner.Icon_24x24;
                e.Title = Resources.Internalise_Name;
                e.Text = Resources.Internalise_Hover_Detail;
            }
            else
            {
                base.SetupTooltip(point, e);
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {

            // Only a left click inside the icon counts, and only at zoom 0.5 or above. Capturing
            // the mouse ensures the matching mouse-up reaches this object.
            if (e.Button == System.Windows.Forms.MouseButtons.Left
                && sender.Viewport.Zoom >= 0.5f 
                && iconBounds.Contains(e.CanvasLocation)
                )
            {

                    flag = true;

                    Owner.buttonDown = true;

                    Owner.ExpireSolution(true);
                    return GH_ObjectResponse.Capture;
                

            }
            return base.RespondToMouseDown(sender, e);
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Either flag triggers a release: both are reset, and a second recompute replaces the
            // "cleared" output with the current count.
            if ((Owner.buttonDown|flag))
            {
                flag = false;

                Owner.buttonDown = false;

                Owner.ExpireSolution(true);

                return GH_ObjectResponse.Release;
            }
            return base.RespondToMouseUp(sender, e);
        }

        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // If the left button is no longer down during a captured move, the press ends here as
            // on mouse-up. This covers a release the object did not receive.
            if (flag & !(e.Button == System.Windows.Forms.MouseButtons.Left))
            {
                flag = false;
                Owner.buttonDown = false;

                Owner.ExpireSolution(true);

                return GH_ObjectResponse.Release;
            }
            return base.RespondToMouseMove(sender, e);
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Objects)
                return;
            GH_Viewport viewport = canvas.Viewport;
            RectangleF bounds = Bounds;
            // `IsVisible` takes the rectangle by reference, and whatever it leaves there is
            // written back to `Bounds`. Objects outside the view, with a 10-unit margin, are not
            // drawn.
            bool visible = viewport.IsVisible(ref bounds, 10f);
            Bounds = bounds;
            if (!visible)
                return;
            int alpha = GH_Canvas.ZoomFadeLow;
            GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Normal, Selected, Owner.Locked, true);
            GH_Capsule capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.White);
            capsule.Font = GH_FontServer.StandardAdjusted;
            // Only an output grip is added, matching `HasInputGrip` being false.
            capsule.AddOutputGrip(OutputGrip.Y);
            capsule.Render(graphics, Selected, Owner.Locked, true);
            capsule.Dispose();
            if (Owner.NickName.Length > 0)
            {
                canvas.SetSmartTextRenderingHint();
                System.Drawing.Brush brush = new System.Drawing.SolidBrush(Color.FromArgb(alpha, style.Text));
                graphics.DrawString(Owner.NickName, GH_FontServer.StandardAdjusted, brush, this.bounds, GH_TextRenderingConstants.CenterCenter);
                brush.Dispose();
            }
            GH_Capsule capsule1 = GH_Capsule.CreateCapsule(iconBounds, GH_Palette.Black, 1, 9);
            capsule1.RenderEngine.RenderGrips(graphics);
            style = GH_Skin.palette_black_standard;



            // While pressed, the button is filled with a vertical gradient of the black palette
            // fill. Otherwise it gets the normal background and highlight.
            if (Owner.buttonDown)
            {
                System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(capsule1.Box, GH_GraphicsUtil.OffsetColour(style.Fill, 0), GH_GraphicsUtil.OffsetColour(style.Fill, 100), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                graphics.FillPath(linearGradientBrush, capsule1.OutlineShape);
                linearGradientBrush.Dispose();
            }
            else
            {
                capsule1.RenderEngine.RenderBackground(graphics, canvas.Viewport.Zoom, style);
                capsule1.RenderEngine.RenderHighlight(graphics);
            }
            capsule1.RenderEngine.RenderOutlines(graphics, canvas.Viewport.Zoom, style);
            capsule1.Dispose();
        }
    }
}
