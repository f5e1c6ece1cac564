/*
 * Static drawing helpers for Grasshopper canvas widgets. DrawButton paints the capsule-shaped
 * button that the addition-button attributes use. DrawText draws one string inside a rectangle,
 * cut to fit its width and aligned within it. The path builders return closed polygon outlines for
 * folder, home, arrow and document icons. Every point is a fraction of the given box, so each
 * shape scales with it. Each call creates a new GraphicsPath, which the caller then owns and
 * disposes.
 */
namespace RenreTor.Helper.GH.Internal {
    using Grasshopper.GUI;
    using System.Drawing;
    using Grasshopper.GUI.Canvas;
    using Rhino.DocObjects;
    using System.Drawing.Drawing2D;
    
    
    internal static class DrawingHelper {
        
        /// <summary>
        /// Paints a rounded grey capsule and its grips. When pressed, the capsule gets a vertical
        /// gradient fill; otherwise it gets the standard background and highlight. Outlines are
        /// drawn last so they sit on top of either fill.
        /// </summary>
        public static void DrawButton(RectangleF bounds, bool pressed, Grasshopper.GUI.Canvas.GH_Canvas canvas, System.Drawing.Graphics graphics, bool selected, bool locked) {
            // Begins with the black palette style implied by the selection and lock state. If the
            // component is not locked, the plain black standard style replaces it, so only a
            // locked button keeps the implied style.
            Grasshopper.GUI.Canvas.GH_PaletteStyle styles = Grasshopper.GUI.Canvas.GH_CapsuleRenderEngine.GetImpliedStyle(Grasshopper.GUI.Canvas.GH_Palette.Black, selected, locked, true);
            Grasshopper.GUI.Canvas.GH_Capsule capsule = Grasshopper.GUI.Canvas.GH_Capsule.CreateCapsule(bounds, Grasshopper.GUI.Canvas.GH_Palette.Grey, 1, 9);
            capsule.RenderEngine.RenderGrips(graphics);
            if ((locked == false)) {
                styles = Grasshopper.GUI.Canvas.GH_Skin.palette_black_standard;
            }
            if (pressed) {
                // The pressed fill is a vertical gradient from the style's fill colour at the top
                // to that colour offset by 100 at the bottom, clipped to the capsule's outline.
                System.Drawing.Drawing2D.LinearGradientBrush shineBrush = new System.Drawing.Drawing2D.LinearGradientBrush(capsule.Box, Grasshopper.GUI.GH_GraphicsUtil.OffsetColour(styles.Fill, 0), Grasshopper.GUI.GH_GraphicsUtil.OffsetColour(styles.Fill, 100), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                graphics.FillPath(shineBrush, capsule.OutlineShape);
                shineBrush.Dispose();
            }
            else {
                capsule.RenderEngine.RenderBackground(graphics, canvas.Viewport.Zoom, styles);
                capsule.RenderEngine.RenderHighlight(graphics);
            }
            capsule.RenderEngine.RenderOutlines(graphics, canvas.Viewport.Zoom, styles);
            capsule.Dispose();
        }
        
        public static System.Drawing.Drawing2D.GraphicsPath CreateFolderPath(RectangleF bounds) {
            // Passes the rectangle's corner and size to the four-float overload, so both overloads
            // give the same shape.
            return CreateFolderPath(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }
        
        /// <summary>
        /// Draws the text on one line and returns the measured size of the text actually drawn. It
        /// returns Size.Empty, and draws nothing, when the text is null or empty or when not even
        /// one character fits the width.
        /// </summary>
        public static System.Drawing.Size DrawText(string text, System.Drawing.RectangleF bounds, System.Drawing.Font font, System.Drawing.Brush brush, System.Drawing.Graphics graphics, Rhino.DocObjects.TextVerticalAlignment verticalAlignment = Rhino.DocObjects.TextVerticalAlignment.Middle, Rhino.DocObjects.TextHorizontalAlignment horizontalAlignment = Rhino.DocObjects.TextHorizontalAlignment.Center) {
            System.Drawing.Size Size;
            if (string.IsNullOrEmpty(text)) {
                Size = System.Drawing.Size.Empty;
            }
            else {
                Size = Grasshopper.Kernel.GH_FontServer.MeasureString(text, font);
                float Y_;
                float X_;
                if ((Size.Width > bounds.Width)) {
                    // The character count is scaled by the ratio of the available width to the
                    // measured width, treating every character as equally wide. For example, 40
                    // characters measuring 200 units in bounds 100 wide keep the first 20.
                    int bias = ((int)((((float)(bounds.Width)) 
                                    / ((float)(Size.Width)) 
                                    * text.Length)));
                    // A ratio that rounds down to zero characters ends the call with an empty size
                    // and draws nothing.
                    if ((bias < 1)) {
                        return System.Drawing.Size.Empty;
                    }
                    text = text.Substring(0, bias);
                    // The cut text is measured again so that the alignment below uses its own
                    // width and height.
                    Size = Grasshopper.Kernel.GH_FontServer.MeasureString(text, font);
                }
                // Middle centres the text vertically: bounds 20 high and text 12 high give an
                // offset of 4. Bottom puts it against the lower edge, and every other value puts
                // it at the top.
                switch (verticalAlignment) {
                    case Rhino.DocObjects.TextVerticalAlignment.Middle:
                        Y_ = ((bounds.Height - Size.Height)
                                    * 0.5f);
                        break;
                    case Rhino.DocObjects.TextVerticalAlignment.Bottom:
                        Y_ = (bounds.Height - Size.Height);
                        break;
                    default:
                        Y_ = 0;
                        break;
                }
                // Center splits the spare width equally on both sides, and Right puts the text
                // against the right edge. Every other value, Left included, puts the text at the
                // left edge.
                switch (horizontalAlignment) {
                    case Rhino.DocObjects.TextHorizontalAlignment.Center:
                        X_ = ((bounds.Width - Size.Width)
                                    / 2f);
                        break;
                    case Rhino.DocObjects.TextHorizontalAlignment.Right:
                        X_ = (bounds.Width - Size.Width);
                        break;
                    default:
                        X_ = 0;
                        break;
                }
                // The offsets are added to the bounds corner. Text taller or wider than the bounds
                // gets a negative offset and starts outside the box.
                graphics.DrawString(text, font, brush, (bounds.X + X_), (bounds.Y + Y_));
            }
            return Size;
        }
        
        /// <summary>
        /// Folder outline: the top edge runs to 70% of the width and drops to 30% of the height.
        /// The outline then slopes out to the right edge at 35% and closes along the right side and
        /// the bottom. The last point repeats the first to close the polygon.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath CreateFolderPath(float x, float y, float width, float height) {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddPolygon(new System.Drawing.PointF[] {
                        new System.Drawing.PointF(x, y),
                        new System.Drawing.PointF((x 
                                        + (width * 0.7F)), y),
                        new System.Drawing.PointF((x 
                                        + (width * 0.7F)), (y + (height * 0.3F))),
                        new System.Drawing.PointF((x + width), (y + (height * 0.35F))),
                        new System.Drawing.PointF((x + width), (y + height)),
                        new System.Drawing.PointF(x, (y + height)),
                        new System.Drawing.PointF(x, y)});
            return path;
        }
        
        /// <summary>
        /// Shrinks the box by padding on every side before building the house. For example, bounds
        /// at 0,0 sized 20 by 20 with padding 2 give a 16 by 16 house starting at 2,2.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath CreateHomePath(RectangleF bounds, float padding) {
            return CreateHomePath((bounds.X + padding), (bounds.Y + padding), (bounds.Width - (padding * 2)), (bounds.Height - (padding * 2)));
        }
        
        /// <summary>
        /// House outline traced from the left eave at half height. The roof peak sits at the top
        /// middle, with the right eave at full width. The right wall stands at 88% of the width,
        /// and a door gap spans 55% to 75% of the width up to 70% of the height. The left wall at
        /// 12% closes the shape back at the eave.
        /// </summary>
        private static System.Drawing.Drawing2D.GraphicsPath CreateHomePath(float x, float y, float width, float height) {
            float middleX = (x 
                        + (width * 0.5F));
            float halfY = (y + (height * 0.5F));
            float outterGapX = (x + (width * 0.12F));
            float max_X = (x + width);
            float inner_X = (x + (width * 0.88F));
            float max_Y = (y + height);
            float quater_X = (x + (width * 0.75F));
            float half2_X = (x + (width * 0.55F));
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddPolygon(new System.Drawing.PointF[] {
                        new System.Drawing.PointF(x, halfY),
                        new System.Drawing.PointF(middleX, y),
                        new System.Drawing.PointF(max_X, halfY),
                        new System.Drawing.PointF(inner_X, halfY),
                        new System.Drawing.PointF(inner_X, max_Y),
                        new System.Drawing.PointF(quater_X, max_Y),
                        new System.Drawing.PointF(quater_X, (y + (height * 0.7F))),
                        new System.Drawing.PointF(half2_X, (y + (height * 0.7F))),
                        new System.Drawing.PointF(half2_X, max_Y),
                        new System.Drawing.PointF(outterGapX, max_Y),
                        new System.Drawing.PointF(outterGapX, halfY),
                        new System.Drawing.PointF(x, halfY)});
            return path;
        }
        
        /// <summary>
        /// Arrowhead whose tip sits at the middle of one side and whose notch sits at the centre of
        /// the box. The back corners are a quarter of the width in from the far side. When
        /// pointLeft is true the same points are mirrored across the box.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath CreateArrowPath(RectangleF bounds, bool pointLeft) {
            float _x = bounds.X;
            float quater_X = (bounds.X 
                        + (bounds.Width * 0.25F));
            float half_X = (bounds.X 
                        + (bounds.Width * 0.5F));
            float quater2_X = (bounds.X 
                        + (bounds.Width * 0.75F));
            float max_X = (bounds.X + bounds.Width);
            float _y = bounds.Y;
            // This value is one sixth of the height, and quater2_Y is five sixths. They set where
            // the arrow's back edges meet the side opposite the tip.
            float quater_Y = (bounds.Y 
                        + (bounds.Height / 6));
            float half_Y = (bounds.Y 
                        + (bounds.Height * 0.5F));
            float quater2_Y = (bounds.Y 
                        + (bounds.Height * (5F / 6)));
            float max_Y = (bounds.Y + bounds.Height);
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            if (pointLeft) {
                path.AddPolygon(new System.Drawing.PointF[] {
                            new System.Drawing.PointF(max_X, quater_Y),
                            new System.Drawing.PointF(quater2_X, _y),
                            new System.Drawing.PointF(_x, half_Y),
                            new System.Drawing.PointF(quater2_X, max_Y),
                            new System.Drawing.PointF(max_X, quater2_Y),
                            new System.Drawing.PointF(half_X, half_Y),
                            new System.Drawing.PointF(max_X, quater_Y)});
            }
            else {
                path.AddPolygon(new System.Drawing.PointF[] {
                            new System.Drawing.PointF(_x, quater_Y),
                            new System.Drawing.PointF(quater_X, _y),
                            new System.Drawing.PointF(max_X, half_Y),
                            new System.Drawing.PointF(quater_X, max_Y),
                            new System.Drawing.PointF(_x, quater2_Y),
                            new System.Drawing.PointF(half_X, half_Y),
                            new System.Drawing.PointF(_x, quater_Y)});
            }
            return path;
        }
        
        /// <summary>
        /// Document outline: a page whose top-right corner is cut diagonally, from 75% of the width
        /// on the top edge to 25% of the height on the right edge.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath CreateDocumentPath(float x, float y, float width, float height) {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddPolygon(new System.Drawing.PointF[] {
                        new System.Drawing.PointF(x, y),
                        new System.Drawing.PointF((x 
                                        + (width * 0.75F)), y),
                        new System.Drawing.PointF((x + width), (y + (height * 0.25F))),
                        new System.Drawing.PointF((x + width), (y + height)),
                        new System.Drawing.PointF(x, (y + height)),
                        new System.Drawing.PointF(x, y)});
            return path;
        }
    }
}
