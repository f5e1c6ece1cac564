using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.GUI.Canvas;

namespace RenreTor.Fun.GH2048
{
    /// <summary>
    /// Represents a draw primitive for a component capsule with toggle button like.
    /// It supports parametric text drawing and multiple colors.
    /// The background is a vertical gradient between a fill color and the highlight color,
    /// depending on the pressed state.
    /// </summary>
    internal class CapsuleMain : System.IDisposable
    {
        /// <summary>
        /// Whether the capsule is currently pressed.
        /// </summary>
        public bool IsPressed { get; set; }

        /// <summary>
        /// The seed for composing the text of the capsule.
        /// null if not set, Use SetText to add text and properties.
        /// </summary>
        public GraphicPrimitive Text { get; set; }

        // Private fields
        private Color _highlightColor = Color.White;
        /// <summary>
        /// The fill colours take effect only at the next SetRectangle, where the brushes are built.
        /// </summary>
        private Color _fillColorPressed;
        private Color _fillColorUnPressed;
        private readonly float _borderWidth;
        private Color _borderColor;
        private Brush _fillBrushPressed;
        private Brush _fillBrushUnPressed;
        private Pen _borderPen;
        private RectangleF _rectangle;
        private GraphicsPath _canvasPath;

        /// <summary>
        /// Initializes a new instance of the CapsuleMain class.
        /// </summary>
        /// <param name="fillColorPressed">Top color of the capsule gradient when pressed.</param>
        /// <param name="fillColorUnPressed">Bottom color of the capsule gradient when not pressed.</param>
        /// <param name="borderColor">Border color.</param>
        /// <param name="borderWidth">The width of the border outline.</param>
        public CapsuleMain(Color fillColorPressed, Color fillColorUnPressed, Color borderColor, float borderWidth = 1f)
        {
            // Setting all colors
            FillColorPressed_Set(fillColorPressed);
            FillColorUnPressed_Set(fillColorUnPressed);
            _borderWidth = borderWidth;
            // Must follow the _borderWidth assignment, because the pen is built from it and it is
            // still 0 before that.
            BorderColor_Set(borderColor);
        }

        /// <summary>
        /// Gets the highlight color shared by both gradients.
        /// </summary>
        /// <returns>The highlight color.</returns>
        public Color HighlightColor_Get()
        {
            return _highlightColor;
        }

        /// <summary>
        /// Sets the highlight color shared by both gradients.
        /// </summary>
        /// <param name="color">The highlight color.</param>
        public void HighlightColor_Set(Color color)
        {
            // Not applied until SetRectangle rebuilds the brushes.
            _highlightColor = color;
        }

        /// <summary>
        /// Gets the fill color used when pressed.
        /// </summary>
        /// <returns>The pressed fill color.</returns>
        public Color FillColorPressed_Get()
        {
            return _fillColorPressed;
        }

        /// <summary>
        /// Sets the fill color used when pressed.
        /// </summary>
        /// <param name="color">Background color of the capsule main rectangle when button is pressed.</param>
        public void FillColorPressed_Set(Color color)
        {
            _fillColorPressed = color;
        }

        /// <summary>
        /// Gets the fill color used when not pressed.
        /// </summary>
        /// <returns>The unpressed fill color.</returns>
        public Color FillColorUnPressed_Get()
        {
            return _fillColorUnPressed;
        }

        /// <summary>
        /// Sets the fill color used when not pressed.
        /// </summary>
        /// <param name="color">Background color of the capsule main rectangle when button is not pressed.</param>
        public void FillColorUnPressed_Set(Color color)
        {
            _fillColorUnPressed = color;
        }

        /// <summary>
        /// Gets the border color.
        /// </summary>
        /// <returns>The border color.</returns>
        public Color BorderColor_Get()
        {
            return _borderColor;
        }

        /// <summary>
        /// Sets the border color and rebuilds the border pen.
        /// </summary>
        /// <param name="color">The border color.</param>
        public void BorderColor_Set(Color color)
        {
            _borderColor = color;
            // The old pen is released before the new one replaces it.
            _borderPen?.Dispose();
            _borderPen = new Pen(_borderColor, _borderWidth);
        }

        /// <summary>
        /// Gets the rectangle containing this capsule.
        /// </summary>
        /// <returns>Bounds of this capsule.</returns>
        public RectangleF Rectangle()
        {
            return _rectangle;
        }

        /// <summary>
        /// Sets the rectangle containing this capsule, rebuilds the brushes and centers the text.
        /// </summary>
        /// <param name="rectangle">Rectangle for this capsule.</param>
        public void SetRectangle(RectangleF rectangle)
        {
            _rectangle = rectangle;
            _canvasPath?.Dispose();
            _canvasPath = null;
            // Old brushes are released on every call. With an empty rectangle they are not
            // rebuilt, but Draw then has no path and does not use them.
            _fillBrushPressed?.Dispose();
            _fillBrushUnPressed?.Dispose();
            if (!_rectangle.IsEmpty)
            {
                // The gradients span this rectangle, so they are rebuilt with it. The pressed
                // gradient runs from the pressed colour at the top to the highlight at the bottom,
                // and the unpressed one runs the other way round.
                _fillBrushPressed = new LinearGradientBrush(_rectangle, _fillColorPressed, _highlightColor, LinearGradientMode.Vertical);
                _fillBrushUnPressed = new LinearGradientBrush(_rectangle, _highlightColor, _fillColorUnPressed, LinearGradientMode.Vertical);
                // Fixed 3-unit corner radius.
                _canvasPath = GH_CapsuleRenderEngine.CreateRoundedRectangle(_rectangle, 3f);

                if (Text != null)
                {
                    // Recentres the text on each resize. Text set afterwards stays uncentred until
                    // the next call.
                    Text.SetPoint(_rectangle);
                }
            }
        }

        /// <summary>
        /// Disposes the current parametric text and sets it to null.
        /// </summary>
        public void DisposeText()
        {
            Text?.Dispose();
            Text = null;
        }

        /// <summary>
        /// Sets the text to this capsule. The text is vertically and horizontally centered.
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
            Text = new GraphicPrimitive(text, textColor, fontSize, StringAlignment.Center);
        }

        /// <summary>
        /// Sets the text to this capsule. The text is vertically and horizontally centered.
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

            Text = new GraphicPrimitive(text, textColor, font, StringAlignment.Center);
        }

        /// <summary>
        /// Draws the capsule and the text.
        /// </summary>
        /// <param name="graphics">draw instance to draw with.</param>
        public void Draw(Graphics graphics)
        {
            if (_canvasPath != null)
            {
                // IsPressed picks the gradient on each draw, so toggling it needs no rebuild.
                graphics.FillPath(IsPressed ? _fillBrushPressed : _fillBrushUnPressed, _canvasPath);
                // The pen always exists, since the constructor builds it.
                graphics.DrawPath(_borderPen, _canvasPath);
            }

            Text?.Draw(graphics);
        }

        /// <summary>
        /// Releases all resources held by this object.
        /// </summary>
        public void Dispose()
        {
            // DisposeText also clears Text, so a later Draw skips it.
            DisposeText();
            _borderPen?.Dispose();
            _canvasPath?.Dispose();
            _fillBrushPressed?.Dispose();
            _fillBrushUnPressed?.Dispose();
        }
    }
}
