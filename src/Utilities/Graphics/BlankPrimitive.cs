using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.GUI.Canvas;

namespace RenreTor.Fun.GH2048
{
    /// <summary>
    /// Represents a draw primitive for a rounded area with optional text.
    /// </summary>
    internal class BlankPrimitive : System.IDisposable
    {
        /// <summary>
        /// The text drawn in the area.
        /// null if not set, Use SetText to add text and properties.
        /// </summary>
        public GraphicPrimitive TextPrimitive { get; private set; }

        // Private fields
        private Brush _fillBrush;
        /// <summary>
        /// null when there is no border. Draw skips the outline then.
        /// </summary>
        private readonly Pen _borderPen;
        private readonly float _cornerRadius;
        private GraphicsPath _canvasPath;
        private RectangleF _rectangle;

        /// <summary>
        /// Initializes a new instance of the BlankPrimitive class.
        /// </summary>
        /// <param name="fillColor">Background color of the area.</param>
        /// <param name="cornerRadius">Radius of the corners in pixels.</param>
        /// <param name="borderColor">Border color.</param>
        /// <param name="borderWidth">The width of the border outline, no border if 0.</param>
        public BlankPrimitive(Color fillColor, float cornerRadius = 3f, Color borderColor = default, float borderWidth = 0f)
        {
            _cornerRadius = cornerRadius;
            _fillBrush = new SolidBrush(fillColor);
            // A width of 0 or less means no border pen.
            if (borderWidth > 0f)
            {
                _borderPen = new Pen(borderColor, borderWidth);
            }
            else
            {
                _borderPen = null;
            }
        }

        /// <summary>
        /// Gets the rectangle containing this area.
        /// </summary>
        /// <returns>Bounds of this area.</returns>
        public RectangleF Rectangle()
        {
            return _rectangle;
        }

        /// <summary>
        /// Sets the rectangle containing this area and centers the text in it.
        /// </summary>
        /// <param name="rectangle">Rectangle for this area.</param>
        public void SetRectangle(RectangleF rectangle)
        {
            _rectangle = rectangle;
            // The old path is released before it is rebuilt for the new rectangle.
            _canvasPath?.Dispose();
            _canvasPath = null;
            // An empty rectangle leaves no path, so Draw paints only the text.
            if (!_rectangle.IsEmpty)
            {
                _canvasPath = GH_CapsuleRenderEngine.CreateRoundedRectangle(_rectangle, _cornerRadius);

                if (TextPrimitive != null)
                {
                    // Text set later is not centred until the next SetRectangle, so set the text
                    // first.
                    TextPrimitive.SetPoint(_rectangle);
                }
            }
        }

        /// <summary>
        /// Disposes the current parametric text and sets it to null.
        /// </summary>
        public void DisposeText()
        {
            TextPrimitive?.Dispose();
            TextPrimitive = null;
        }

        /// <summary>
        /// Sets the text to this area. The text is vertically and horizontally centered.
        /// If text is null or empty, or if fontSize is 0, then the parametric text is set to null.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="textColor">Text color.</param>
        /// <param name="fontSize">Font size of the text.</param>
        public void SetText(string text, Color textColor, float fontSize)
        {
            if (string.IsNullOrEmpty(text) || fontSize == 0f)
            {
                DisposeText();
                return;
            }

            // Point stays at its default until SetRectangle runs.
            TextPrimitive = new GraphicPrimitive(text, textColor, fontSize, StringAlignment.Center);
        }

        /// <summary>
        /// Sets the text to this area.
        /// If text is null or empty, then the parametric text is set to null.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="textColor">Text color.</param>
        /// <param name="font">Font for the drawing.</param>
        public void SetText(string text, Color textColor, Font font)
        {
            if (string.IsNullOrEmpty(text))
            {
                DisposeText();
                return;
            }

            TextPrimitive = new GraphicPrimitive(text, textColor, font, StringAlignment.Center);
        }

        /// <summary>
        /// Sets the fill color of the area.
        /// </summary>
        /// <param name="color">Background color of the area.</param>
        public void FillColor_Set(Color color)
        {
            // Each colour change builds a new brush. The old one is released first.
            _fillBrush?.Dispose();
            _fillBrush = new SolidBrush(color);
        }

        /// <summary>
        /// Draws the area and its text.
        /// </summary>
        /// <param name="graphics">draw instance to draw with.</param>
        public void Draw(Graphics graphics)
        {
            if (_canvasPath != null)
            {
                // Fill comes before the outline so the border stays visible over the fill.
                graphics.FillPath(_fillBrush, _canvasPath);
                if (_borderPen != null)
                {
                    graphics.DrawPath(_borderPen, _canvasPath);
                }
            }

            TextPrimitive?.Draw(graphics);
        }

        /// <summary>
        /// Releases all resources held by this object.
        /// </summary>
        public void Dispose()
        {
            _canvasPath?.Dispose();
            _borderPen?.Dispose();
            _fillBrush?.Dispose();
            TextPrimitive?.Dispose();
        }
    }
}
