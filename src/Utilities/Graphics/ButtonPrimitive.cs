using System.Drawing;
using Grasshopper.Kernel;

namespace RenreTor.Fun.GH2048
{
    /// <summary>
    /// Represents a text primitive drawn at a point.
    /// </summary>
    internal class GraphicPrimitive : System.IDisposable
    {
        /// <summary>
        /// Parametric text and properties of the text.
        /// </summary>
        public string TextString { get; set; }

        /// <summary>
        /// Location of the text.
        /// </summary>
        public PointF Point { get; set; }

        private readonly Font _font;
        private readonly Brush _fillBrush;
        private readonly StringFormat _textFormatting;

        /// <summary>
        /// Constructor for the GraphicPrimitive class.
        /// </summary>
        /// <param name="text">Text content.</param>
        /// <param name="textColor">Color of the text.</param>
        /// <param name="fontSize">Font size for the text.</param>
        /// <param name="align">Text alignment.</param>
        public GraphicPrimitive(string text, Color textColor, float fontSize, StringAlignment align = StringAlignment.Near)
        {
            TextString = text;
            _fillBrush = new SolidBrush(textColor);
            // This font is created here and released in Dispose.
            _font = new Font(SystemFonts.CaptionFont.FontFamily.Name, fontSize, FontStyle.Regular);
            // One value sets both axes. Center centres the text on Point, while Near puts its
            // top-left corner there.
            _textFormatting = new StringFormat()
            {
                Alignment = align,
                LineAlignment = align,
            };
        }

        /// <summary>
        /// Sets the point to the center of the rectangle.
        /// </summary>
        /// <param name="rectangle">Rectangle to align text within.</param>
        public void SetPoint(RectangleF rectangle)
        {
            // Centre of the rectangle: X 10 with width 40 gives 30.
            Point = new PointF(rectangle.X + (rectangle.Width / 2), rectangle.Y + (rectangle.Height / 2));
        }

        /// <summary>
        /// Constructor for the GraphicPrimitive class with custom font.
        /// </summary>
        /// <param name="text">Text content.</param>
        /// <param name="textColor">Color of the text.</param>
        /// <param name="font">Custom font for the text.</param>
        /// <param name="align">Text alignment.</param>
        public GraphicPrimitive(string text, Color textColor, Font font, StringAlignment align = StringAlignment.Near)
        {
            TextString = text;
            _fillBrush = new SolidBrush(textColor);
            // The font reference is held and released in Dispose, so the caller must not dispose
            // it or use it elsewhere.
            _font = font;
            _textFormatting = new StringFormat()
            {
                Alignment = align,
                LineAlignment = align,
            };
        }

        /// <summary>
        /// Gets the size of the text based on the current font and content.
        /// </summary>
        /// <returns>Size of the text.</returns>
        public Size TextSize()
        {
            // Measured through the Grasshopper font server with this primitive's font.
            return GH_FontServer.MeasureString(TextString, _font);
        }

        /// <summary>
        /// Draws the text.
        /// </summary>
        /// <param name="graphics">Graphics surface to draw on.</param>
        public void Draw(Graphics graphics)
        {
            // A zero-size layout rectangle makes the string format align the text around Point
            // rather than inside a box.
            if (!string.IsNullOrEmpty(TextString))
            {
                // Make a trivial rectangle with the parent's point as X, Y.
                graphics.DrawString(TextString, _font, _fillBrush,
                                    new RectangleF(Point.X, Point.Y, 0, 0),
                                    _textFormatting);
            }
        }

        /// <summary>
        /// Releases all resources held by this object.
        /// </summary>
        public void Dispose()
        {
            // Also releases a font passed in through the constructor.
            _fillBrush?.Dispose();
            _font?.Dispose();
            _textFormatting?.Dispose();
        }
    }
}
