/*
 * Draws an info panel above a GetVersion component on the Grasshopper canvas. The panel holds
 * contact details, the version state read from brasaRo.Verify, and two clickable download links.
 * Layout places the panel and measures the link rectangles. Render, the mouse handlers and the
 * tooltip all hit-test against those rectangles, so Layout must run before them. The mouse-move
 * handler stores the link under the cursor in highLighted, and Render reads that value to colour
 * the link.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using TalvaRel.Properties;

namespace TalvaRel
{
    internal class GetVersionAttributes : GH_ComponentAttributes
    {
        private readonly GetVersion owner;

        /// <summary>
        /// Panel rectangle in canvas coordinates; every text position in Render is an offset from
        /// its top-left corner.
        /// </summary>
        private RectangleF infoBounds;
        private GraphicsPath boundsPath;

        private static string cloudURL = "https://downloads.example/plugin";
        private static string cloudURLString = "Tencent Cloud: " + cloudURL;
        /// <summary>
        /// Sized in Layout to the measured link text, so hover and clicks match exactly what is
        /// drawn.
        /// </summary>
        private RectangleF cloudURLRec;

        private static string foodURL = "https://www.food4rhino.com/en/app/renretor";
        private static string foodURLString = "Food4Rhino: " + foodURL;
        private RectangleF foodURLRec;

        private Font title = GH_FontServer.Small;
        private Font content = new Font(GH_FontServer.Small.FontFamily, 3);
        private Font subTitle = new Font(GH_FontServer.Small.FontFamily, 4.5f);
        private Pen pathEdge = Pens.DimGray;
        private Brush pathBrush = new SolidBrush(Color.FromArgb(150, Color.WhiteSmoke));
        private Brush fontBrush = Brushes.DimGray;
        private Brush onBrush = Brushes.DarkSlateBlue;

        /// <summary>
        /// Link under the cursor: 0 none, 1 foodURLRec, 2 cloudURLRec.
        /// </summary>
        private int highLighted = 0;

        public GetVersionAttributes(GetVersion owner) : base(owner)
        {
            this.owner = owner;
        }

        protected override void Layout()
        {
            base.Layout();
            // The panel keeps the component's width and is 100 units tall, ending 10 units above
            // the component; for a component at Y = 200 it spans Y = 90 to 190.
            infoBounds = new RectangleF(this.Bounds.X, this.Bounds.Y - 110, this.Bounds.Width, 100);
            boundsPath = GH_CapsuleRenderEngine.CreateRoundedRectangle(this.infoBounds, 2F);

            var urlCloudSize = GH_FontServer.MeasureString(cloudURLString, content);
            cloudURLRec = new RectangleF(infoBounds.X + 7, infoBounds.Y + 81, urlCloudSize.Width, urlCloudSize.Height);

            var urlFoodSize = GH_FontServer.MeasureString(foodURLString, content);
            foodURLRec = new RectangleF(infoBounds.X + 7, infoBounds.Y + 89, urlFoodSize.Width, urlFoodSize.Height);
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // Drawing in the wires channel puts the panel beneath the component bodies, which are
            // drawn later in the objects channel; base.Render still runs for every channel.
            if (channel == GH_CanvasChannel.Wires)
            {
                graphics.FillPath(pathBrush, boundsPath);
                graphics.DrawPath(pathEdge, boundsPath);

                RenderIcon(graphics, Properties.Resources.VersionLogo);

                graphics.DrawString("Contact Me", title, Brushes.DimGray, infoBounds.X + 5f, infoBounds.Y + 4f, StringFormat.GenericDefault);
                graphics.DrawString("Email:     support@plugin-dev.example", content, fontBrush, infoBounds.X + 7f, infoBounds.Y + 20f, StringFormat.GenericDefault);
                graphics.DrawString("wechat:  plugin_dev", content, fontBrush, infoBounds.X + 7f, infoBounds.Y + 27f, StringFormat.GenericDefault);
                // When a newer version is known, both the current and latest numbers are shown
                // under their own heading; otherwise only the current number is shown.
                if (brasaRo.Verify.HasNewVersion)
                {
                    graphics.DrawString("Found New Version", subTitle, fontBrush, infoBounds.X + 6f, infoBounds.Y + 40f, StringFormat.GenericDefault);
                    graphics.DrawString("Current: " + brasaRo.Verify.FendeNia, content, fontBrush, infoBounds.X + 7f, infoBounds.Y + 51f, StringFormat.GenericDefault);
                    graphics.DrawString("Latest: " + brasaRo.Verify.NewVersion, content, fontBrush, infoBounds.X + 7f, infoBounds.Y + 58f, StringFormat.GenericDefault);
                }
                else
                {
                    graphics.DrawString("Version", subTitle, fontBrush, infoBounds.X + 6f, infoBounds.Y + 40f, StringFormat.GenericDefault);
                    graphics.DrawString("Current: " + brasaRo.Verify.FendeNia, content, fontBrush, infoBounds.X + 7f, infoBounds.Y + 51f, StringFormat.GenericDefault);
                }


                graphics.DrawString("Get Update", subTitle, fontBrush, infoBounds.X + 6f, infoBounds.Y + 69f, StringFormat.GenericDefault);
                graphics.DrawString("(Click To Open URL)", content, fontBrush, infoBounds.X + 60f, infoBounds.Y + 71f, StringFormat.GenericDefault);
                graphics.DrawString(cloudURLString, content, highLighted == 2 ? onBrush : fontBrush, cloudURLRec, StringFormat.GenericDefault);
                graphics.DrawString(foodURLString, content, highLighted == 1 ? onBrush : fontBrush, foodURLRec, StringFormat.GenericDefault);
            }
            base.Render(canvas, graphics, channel);
        }

        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only a change of state expires the owner's solution so the canvas redraws the new
            // colour; repeated moves inside the same area fall through to the base handler.
            // Example: entering foodURLRec sets 1 once, and later moves inside it reach base.
            if (foodURLRec.Contains(e.CanvasLocation))
            {
                if (highLighted != 1)
                {
                    highLighted = 1;
                    Owner.ExpireSolution(true);
                    return GH_ObjectResponse.Handled;
                }
            }
            else if (cloudURLRec.Contains(e.CanvasLocation))
            {
                if (highLighted != 2)
                {
                    highLighted = 2;
                    Owner.ExpireSolution(true);
                    return GH_ObjectResponse.Handled;
                }
            }
            else
            {
                if (highLighted > 0)
                {
                    highLighted = 0;
                    Owner.ExpireSolution(true);
                    return GH_ObjectResponse.Handled;
                }
            }
            return base.RespondToMouseMove(sender, e);
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (foodURLRec.Contains(e.CanvasLocation))
            {
                // Process.Start hands the bare address to the shell, which opens it in the default
                // browser; Release ends this mouse interaction.
                System.Diagnostics.Process.Start(foodURL);
                return GH_ObjectResponse.Release;
            }
            else if (cloudURLRec.Contains(e.CanvasLocation))
            {
                System.Diagnostics.Process.Start(cloudURL);
                return GH_ObjectResponse.Release;
            }
            return base.RespondToMouseDown(sender, e);
        }

        public override bool IsPickRegion(PointF point)
        {
            // Points inside the panel count as hits on this component, just as the body does.
            if (infoBounds.Contains(point))
                return true;
            return base.IsPickRegion(point);
        }

        private void RenderIcon(Graphics G, Image icon)
        {
            // The icon is drawn at 30% of its pixel size, 15 units in from the panel's right edge
            // and 5 units below its top.
            float w = icon.Width * 0.3f;
            float h = icon.Height * 0.3f;
            G.InterpolationMode = InterpolationMode.HighQualityBicubic;
            G.DrawImage(icon, infoBounds.Right - w - 15f, (float)(infoBounds.Y + 5), w, h);
        }

        public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
        {
            // The link rectangles are tested before the panel because they lie inside it; a point
            // outside all three gets the base tooltip.
            if (foodURLRec.Contains(canvasPoint))
            {
                e.Title = "Click To Open Food4Rhino";
            }
            else if (cloudURLRec.Contains(canvasPoint))
            {
                e.Title = "Click To Open Tencent Cloud";
            }
            else if (infoBounds.Contains(canvasPoint))
            {
                e.Title = "Wechat me or email me anytime";
            }
            else
                base.SetupTooltip(canvasPoint, e);
        }
    }
}
