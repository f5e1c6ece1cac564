/*
 * Static drawing helpers for Grasshopper canvas objects. RenderButton and RenderMessage paint
 * straight onto a Graphics during a render pass, using the canvas zoom and GH_FontServer
 * measurements. The icon methods only build GraphicsPath outlines scaled to a rectangle and leave
 * filling, stroking and disposal to the caller. No state is kept between calls.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Rhino.DocObjects;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TalvaRel.norsaDex
{
    public static class QuickRender
    {
        #region render helper methods
        /// <summary>
        /// Draws a capsule-shaped button in three layers: grips first, then either a pressed
        /// gradient or the normal background and highlight, and the outline last so it sits over
        /// the fill.
        /// </summary>
        public static void RenderButton(System.Drawing.RectangleF buttonBounds, bool buttonDown, Grasshopper.GUI.Canvas.GH_Canvas canvas, System.Drawing.Graphics graphics, bool selected, bool locked)
        {
            GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Grey, selected, locked, true);
            var capsule = GH_Capsule.CreateCapsule(buttonBounds, GH_Palette.Black, 1, 9);
            capsule.RenderEngine.RenderGrips(graphics);

            // An unlocked button always uses the standard black palette; only a locked button
            // keeps the grey style implied from the selected and locked flags.
            if (!locked)
                style = GH_Skin.palette_black_standard;

            if (buttonDown)
            {
                // While pressed, the fill is a vertical gradient from the style's fill colour to
                // that colour offset by 100, replacing background and highlight; the brush is
                // disposed right after use, and the capsule at the end of the method.
                var col = new System.Drawing.Drawing2D.LinearGradientBrush(capsule.Box, Grasshopper.GUI.GH_GraphicsUtil.OffsetColour(style.Fill, 0), Grasshopper.GUI.GH_GraphicsUtil.OffsetColour(style.Fill, 100), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                graphics.FillPath(col, capsule.OutlineShape);
                col.Dispose();
            }
            else
            {
                capsule.RenderEngine.RenderBackground(graphics, canvas.Viewport.Zoom, style);
                capsule.RenderEngine.RenderHighlight(graphics);
            }

            capsule.RenderEngine.RenderOutlines(graphics, canvas.Viewport.Zoom, style);
            capsule.Dispose();
        }

        public static GraphicsPath RenderFolder(RectangleF bounds)
        {
            return RenderFolderIcon(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        /// <summary>
        /// Draws text aligned inside bounds and returns the measured size of what was drawn, or
        /// Size.Empty when the text is null or empty or too wide to keep even one character.
        /// </summary>
        public static Size RenderMessage(string text, RectangleF bounds, System.Drawing.Font font, Brush brush, Graphics graphics, TextVerticalAlignment alignment = TextVerticalAlignment.Middle, TextHorizontalAlignment alignmentH = TextHorizontalAlignment.Center)
        {
            Size size;
            if (!string.IsNullOrEmpty(text))
            {
                size = GH_FontServer.MeasureString(text, font);
                if (size.Width > bounds.Width)
                {
                    // Overflow cuts the text in proportion, assuming equally wide characters:
                    // bounds 50 wide and 20 characters measuring 100 give 50 / 100 * 20 = 10
                    // characters, which are measured again but not cut further.
                    int num = (int)(bounds.Width / (float)size.Width * text.Length);
                    if (num < 1)
                    {
                        return Size.Empty;
                    }
                    text = text.Substring(0, num);
                    size = GH_FontServer.MeasureString(text, font);
                }
                // Offsets inside bounds: half the spare height for Middle, all of it for Bottom,
                // zero otherwise; the horizontal switch below applies the same rule with Center
                // and Right.
                float num2;
                switch (alignment)
                {
                    case TextVerticalAlignment.Middle:
                        num2 = (bounds.Height - (float)size.Height) * 0.5f;
                        break;
                    case TextVerticalAlignment.Bottom:
                        num2 = bounds.Height - (float)size.Height;
                        break;
                    default:
                        num2 = 0f;
                        break;
                }
                float num3;
                switch (alignmentH)
                {
                    case TextHorizontalAlignment.Center:
                        num3 = (bounds.Width - (float)size.Width) / 2f;
                        break;
                    case TextHorizontalAlignment.Right:
                        num3 = bounds.Width - (float)size.Width;
                        break;
                    default:
                        num3 = 0f;
                        break;
                }
                graphics.DrawString(text, font, brush, bounds.X + num3, bounds.Y + num2);
            }
            else
            {
                size = Size.Empty;
            }
            return size;
        }

        /// <summary>
        /// Folder outline: the top edge runs to 70% of the width, drops to 30% of the height,
        /// slopes to the right edge at 35% and continues down to a flat bottom.
        /// </summary>
        public static GraphicsPath RenderFolderIcon(float x, float y, float w, float h)
        {
            GraphicsPath folderPath = new GraphicsPath();

            folderPath.AddPolygon(new PointF[] {
                new PointF(x, y),
                new PointF(x + w * 0.7f, y),
                new PointF(x + w * 0.7f, y + h * 0.30f),
                new PointF(x + w, y + h * 0.35f),
                new PointF(x + w, y + h),
                new PointF(x, y + h),
                new PointF(x, y)
                });

            return folderPath;
        }

        public static GraphicsPath RenderHomeIcon(RectangleF bounds, float pad)
        {
            // Pad shrinks every side, so bounds (0, 0, 20, 20) with pad 2 draw the house in (2, 2,
            // 16, 16).
            return RenderHomeIcon(bounds.X + pad, bounds.Y + pad, bounds.Width - pad * 2, bounds.Height - pad * 2);
        }

        static GraphicsPath RenderHomeIcon(float x, float y, float w, float h)
        {
            float roofY = y + h * 0.5f;      // roof base
            float peakY = y + h * 0.7f;      // door top (flat)

            float left = x + w * 0.12f;
            float right = x + w;
            float rightEdge = x + w * 0.88f;
            float bottom = y + h;

            float chimneyRight = x + w * 0.75f;
            float chimneyLeft = x + w * 0.55f;

            GraphicsPath home = new GraphicsPath();
            // One closed polygon: a roof triangle based at half height that overhangs walls placed
            // at 12% and 88% of the width, and a door notch between 55% and 75% of the width cut
            // up from the bottom to 70% of the height.
            home.AddPolygon(new PointF[]
            {
        new PointF(x, roofY),                 // left eave
        new PointF(x + w * 0.5f, y),          // roof peak
        new PointF(right, roofY),             // right eave

        new PointF(rightEdge, roofY),         // house side down
        new PointF(rightEdge, bottom),        // bottom

        new PointF(chimneyRight, bottom),     // door base right
        new PointF(chimneyRight, peakY),      // door top right
        new PointF(chimneyLeft, peakY),       // door top left
        new PointF(chimneyLeft, bottom),      // door base left

        new PointF(left, bottom),             // house left bottom
        new PointF(left, roofY),              // house side up
        new PointF(x, roofY)                  // close to eave
        });

            return home;
        }

        public static GraphicsPath RenderArrow(RectangleF bounds, bool left)
        {
            // Width is split into quarters and height into sixths; for bounds (0, 0, 12, 12) the
            // left arrow runs (12, 2), (9, 0), (0, 6), (9, 12), (12, 10), then the inner notch (6,
            // 6), closing at (12, 2).
            float x0 = bounds.X;
            float x1 = bounds.X + bounds.Width * 0.25f;
            float x2 = bounds.X + bounds.Width * 0.5f;
            float x3 = bounds.X + bounds.Width * 0.75f;
            float x4 = bounds.X + bounds.Width;

            float y0 = bounds.Y;
            float y1 = bounds.Y + bounds.Height / 6;
            float y2 = bounds.Y + bounds.Height * 0.5f;
            float y3 = bounds.Y + bounds.Height * 5 / 6;
            float y4 = bounds.Y + bounds.Height;

            GraphicsPath arrow = new GraphicsPath();
            if (left)
            {
                arrow.AddPolygon(new PointF[] {
                new PointF(x4, y1),
                new PointF(x3, y0),
                new PointF(x0, y2),
                new PointF(x3, y4),
                new PointF(x4, y3),
                new PointF(x2, y2),
                new PointF(x4, y1)
                });
            }
            else
            {
                // Mirrors the left arrow, with the tip at the right edge and the outer corners a
                // quarter of the width in.
                arrow.AddPolygon(new PointF[] {
                new PointF(x0, y1),
                new PointF(x1, y0),
                new PointF(x4, y2),
                new PointF(x1, y4),
                new PointF(x0, y3),
                new PointF(x2, y2),
                new PointF(x0, y1)
                });
            }

            return arrow;
        }

        /// <summary>
        /// File outline: a rectangle whose top-right corner is cut diagonally from 75% of the width
        /// on the top edge to 25% of the height on the right edge.
        /// </summary>
        public static GraphicsPath RenderFileIcon(float x, float y, float w, float h)
        {
            GraphicsPath folderPath = new GraphicsPath();

            folderPath.AddPolygon(new PointF[] {
                new PointF(x, y),
                new PointF(x + w * 0.75f, y),
                new PointF(x + w, y + h * 0.25f),
                new PointF(x + w, y + h),
                new PointF(x, y + h),
                new PointF(x, y)
                });

            return folderPath;
        }
        #endregion
    }

}
