using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace RenreTor.Fun.GH2048
{
    /// <summary>
    /// Attributes for the GH2048 component with 2048 game logic and custom drawing.
    /// </summary>
    internal class GH2048Attributes : GH_ComponentAttributes, IDisposable
    {
        /// <summary>
        /// Width shared by the body, the grid base and the tile maths. The grid base is a square
        /// with this side.
        /// </summary>
        private const float _componentWidth = 185f;
        private const float _buttonHeight = 40f;
        private const float _buttonMargin = 5f;
        /// <summary>
        /// Negative so that the grid base sits this far above the body rather than below it.
        /// </summary>
        private const float _bottomMargin = -5f;

        // GH2048Core instance
        private GH2048Core _gh2048;

        // Primitives
        private CapsuleMain _capsuleMain;
        private BlankPrimitive _capsuleBase;
        /// <summary>
        /// Same 4x4 shape as the core grid. Layout and Render index both with the same i and j.
        /// </summary>
        private BlankPrimitive[,] _capsuleTiles;
        private GraphicPrimitive _textHelp;
        private BlankPrimitive _canvasBlank;

        // Game state
        private bool _isGameOver;
        /// <summary>
        /// Set only when KeyDown handled an arrow key, so KeyUp ignores every other key.
        /// </summary>
        private bool _isCanvasKeyPressed;

        // Tile colors
        private readonly Dictionary<int, Color> _tileColors = new Dictionary<int, Color>();

        /// <summary>
        /// Constructor for the GH2048Attributes.
        /// </summary>
        /// <param name="owner">The GH2048 component instance.</param>
        public GH2048Attributes(GH2048 owner)
          : base(owner)
        {
        }

        /// <summary>
        /// Let's setup everything and register events.
        /// </summary>
        public void Setup()
        {
            // Primitives are built after the handlers are attached. Layout returns early until
            // _canvasBlank exists, so a layout before this point draws nothing.
            RegisterEvents();
            InitializePrimitives();
        }

        /// <summary>
        /// Initialize graphic primitives and tile colors.
        /// </summary>
        private void InitializePrimitives()
        {
            // Initialize canvas blank
            _canvasBlank = new BlankPrimitive(
                fillColor: Color.FromArgb(160, 160, 160),
                cornerRadius: 5f,
                borderColor: Color.White,
                borderWidth: 0.5f);

            // Initialize capsule base
            _capsuleBase = new BlankPrimitive(
                fillColor: Color.FromArgb(180, 180, 180)
            );

            // Initialize capsule tiles
            _capsuleTiles = new BlankPrimitive[4, 4];
            // One tile primitive per grid cell. Colour and text are assigned in Layout.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    _capsuleTiles[i, j] = new BlankPrimitive(
                        fillColor: Color.FromArgb(200, 200, 200));
                }
            }

            // Initialize capsule main with reset button
            _capsuleMain = new CapsuleMain(
                fillColorUnPressed: Color.LightGray,
                fillColorPressed: Color.LightGray,
                borderColor: Color.White);

            // Initialize reset button text
            _capsuleMain.SetText(
                ComponentInfo.ResetText,
                Color.DimGray,
                6f);

            // Initialize text help
            _textHelp = new GraphicPrimitive(
                ComponentInfo.HelpText,
                Color.White,
                new Font(SystemFonts.CaptionFont.FontFamily.Name, 6.5f, FontStyle.Bold),
                StringAlignment.Near);

            // Initialize tile colors
            _tileColors[0] = Color.FromArgb(220, 220, 220);
            // Layout looks up each grid value here with the indexer, so every value a tile can
            // reach needs an entry. A missing key throws KeyNotFoundException.
            _tileColors[2] = Color.FromArgb(238, 228, 218);
            _tileColors[4] = Color.FromArgb(240, 200, 160);
            _tileColors[8] = Color.FromArgb(242, 177, 121);
            _tileColors[16] = Color.FromArgb(240, 140, 93);
            _tileColors[32] = Color.FromArgb(234, 115, 85);
            _tileColors[64] = Color.FromArgb(237, 122, 45);
            _tileColors[128] = Color.FromArgb(246, 167, 31);
            _tileColors[256] = Color.FromArgb(233, 203, 100);
            _tileColors[512] = Color.FromArgb(237, 197, 74);
            _tileColors[1024] = Color.FromArgb(255, 211, 78);
            _tileColors[2048] = Color.FromArgb(255, 232, 80);

            // Initialize the 2048 core game
            _gh2048 = new GH2048Core();
            // The game opens with a single tile.
            _gh2048.Grid_AddTile();
        }

        /// <summary>
        /// Register keyboard events.
        /// </summary>
        private void RegisterEvents()
        {
            // Register keyboard events directly on canvas
            Instances.ActiveCanvas.KeyDown -= CanvasKeyDown;
            Instances.ActiveCanvas.KeyUp -= CanvasKeyUp;
            Instances.ActiveCanvas.KeyDown += CanvasKeyDown;
            Instances.ActiveCanvas.KeyUp += CanvasKeyUp;
        }

        /// <summary>
        /// Unregister keyboard events.
        /// </summary>
        public void UnregisterEvents()
        {
            // Unregister keyboard events
            Instances.ActiveCanvas.KeyDown -= CanvasKeyDown;
            Instances.ActiveCanvas.KeyUp -= CanvasKeyUp;
        }

        /// <summary>
        /// Shift the grid with the arrow keys and keep the canvas from panning.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments containing the key code.</param>
        private void CanvasKeyDown(object sender, KeyEventArgs e)
        {
            // Cleared up front so that an ignored key, or any key after game over, leaves KeyUp
            // with nothing to do.
            _isCanvasKeyPressed = false;

            // Only process if the game isn't over
            if (_isGameOver)
                return;

            // Evaluated before this key's shift, so it reflects the board as the last KeyUp left
            // it.
            _isGameOver = _gh2048.GameOverCheck();

            // Assumes the sender is the canvas these handlers were attached to.
            var canvas = (GH_Canvas)sender;
            Point target = canvas.Viewport.Target;

            // Any key other than the four arrows returns before the flag is set.
            switch (e.KeyCode)
            {
                case Keys.Up:
                    _gh2048.Grid_Shift(GH2048_Directions.Up);
                    // Moves the viewport target by the canvas arrow-key pan step, meant to cancel
                    // the canvas's own panning for this key.
                    target.Y += GH_Canvas.NavigationPanPixels;
                    break;

                case Keys.Down:
                    _gh2048.Grid_Shift(GH2048_Directions.Down);
                    target.Y -= GH_Canvas.NavigationPanPixels;
                    break;

                case Keys.Left:
                    _gh2048.Grid_Shift(GH2048_Directions.Left);
                    target.X += GH_Canvas.NavigationPanPixels;
                    break;

                case Keys.Right:
                    _gh2048.Grid_Shift(GH2048_Directions.Right);
                    target.X -= GH_Canvas.NavigationPanPixels;
                    break;

                default:
                    return;
            }

            // Only reached for an arrow key, so KeyUp will spawn the next tile.
            _isCanvasKeyPressed = true;
            canvas.Viewport.Target = target;
            // Rebuild the layout so the new tile values and score show on this refresh.
            ExpireLayout();
            canvas.Refresh();
        }

        /// <summary>
        /// Add a new tile after a move and refresh the canvas.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void CanvasKeyUp(object sender, KeyEventArgs e)
        {
            // Acts once per handled arrow press. The flag is cleared before use.
            if (_isCanvasKeyPressed)
            {
                _isCanvasKeyPressed = false;
                // A move that changed nothing spawns no tile.
                if (_gh2048.GetGridHasChanged())
                {
                    _gh2048.Grid_AddTile();
                }
                ExpireLayout();
                ((GH_Canvas)sender).Refresh();
            }
        }

        /// <summary>
        /// Let's layout the component geometry.
        /// </summary>
        protected override void Layout()
        {
            // Layout can run before Setup has built the primitives.
            if (_canvasBlank == null)
                return;

            // Make sure the pivot is integer and force refresh the object bounds.
            Pivot = GH_Convert.ToPoint(Pivot);
            // The body is only 33 units tall. The grid is drawn above it and is reached through
            // IsPickRegion.
            Bounds = new RectangleF(
                Pivot.X, Pivot.Y, _componentWidth, 33f);

            _canvasBlank.SetRectangle(Bounds);

            // Square grid base ending 5 units above the body. With Bounds.Y = 100 it spans y -90
            // to 95.
            _capsuleBase.SetRectangle(
                new RectangleF(
                    Bounds.X,
                    Bounds.Y + _bottomMargin - _componentWidth,
                    _componentWidth,
                    _componentWidth));

            // Rebuilt on every layout, so the score follows each move.
            _textHelp.TextString =
                ComponentInfo.ScoreText + _gh2048.Score_Get().ToString();

            // Placed right of the reset button, which ends at X + 85.55.
            _textHelp.Point =
                new PointF(
                    Bounds.X + 96.2f,
                    Bounds.Y + 8f);

            // Reset button
            if (_isGameOver)
            {
                _capsuleMain.Text.TextString = ComponentInfo.GameOverText;
            }
            else
            {
                _capsuleMain.Text.TextString = ComponentInfo.ResetText;
            }

            // 6-unit inset on a 33-unit body: 6 + 21 leaves 6 below the button.
            _capsuleMain.SetRectangle(
                new RectangleF(
                    Bounds.X + 6f,
                    Bounds.Top + 6f,
                    79.55f,
                    21f));

            // Draw grid
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    BlankPrimitive _capsuleTile = _capsuleTiles[i, j];

                    // Grid_Get returns the live array, so this reads the state after the latest
                    // shift or tile.
                    int _tile_Value = _gh2048.Grid_Get()[i, j];

                    if (_tile_Value > 0)
                    {
                        float _scaleFactor;

                        // Smaller type for more digits: 2 gets 14, 64 gets 12, 512 gets 10 and
                        // 2048 gets 7.5.
                        if (_tile_Value > 1000)
                        {
                            _scaleFactor = 7.5f;
                        }
                        else if (_tile_Value > 100)
                        {
                            _scaleFactor = 10;
                        }
                        else if (_tile_Value > 10)
                        {
                            _scaleFactor = 12;
                        }
                        else
                        {
                            _scaleFactor = 14;
                        }

                        _capsuleTile.SetText(
                            _tile_Value.ToString(),
                            Color.White,
                            new Font(SystemFonts.CaptionFont.FontFamily.Name, _scaleFactor, FontStyle.Bold));
                    }
                    else
                    {
                        // Empty cells show no number. Their colour comes from the 0 entry.
                        _capsuleTile.DisposeText();
                    }

                    _capsuleTile.FillColor_Set(_tileColors[_tile_Value]);
                    // i runs along x and j along y, with 40-unit tiles on a 45-unit pitch. i = 3
                    // spans X + 140 to X + 180, leaving 5 of the 185 width. j = 0 starts 5 below
                    // the base's top.
                    _capsuleTile.SetRectangle(
                        new RectangleF(
                            x: Bounds.X + 5f + (i * 45),
                            y: Bounds.Y + -_componentWidth + (j * 45),
                            width: _buttonHeight,
                            height: _buttonHeight));
                }
            }
        }

        /// <summary>
        /// Custom rendering in canvas.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        /// <param name="graphics">The graphics used to draw in the canvas.</param>
        /// <param name="channel">The current draw channel.</param>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // Everything is drawn on the Objects channel only.
            if (channel == GH_CanvasChannel.Objects)
            {
                // Draw background and borders
                _canvasBlank.Draw(graphics);
                _capsuleMain.Draw(graphics);
                _textHelp.Draw(graphics);

                // The base is drawn before the tiles so the tiles paint over it.
                _capsuleBase.Draw(graphics);

                // Draw grid
                var grid = _capsuleTiles;
                var grid_upper_0 = grid.GetUpperBound(0);
                var grid_upper_1 = grid.GetUpperBound(1);

                for (int i = grid.GetLowerBound(0); i <= grid_upper_0; i++)
                {
                    for (int j = grid.GetLowerBound(1); j <= grid_upper_1; j++)
                    {
                        _capsuleTiles[i, j].Draw(graphics);
                    }
                }
            }
        }

        /// <summary>
        /// Handle mouse down events for button press.
        /// Handles button press for the reset button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <returns>The response indicating the mouse event was handled.</returns>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only a left press on the reset button is consumed. Anything else falls through to
            // the canvas.
            if (e.Button == MouseButtons.Left)
            {
                // Default behavior to the reset button
                if (_capsuleMain.Rectangle().Contains(e.CanvasLocation))
                {
                    // Only marks the press. The reset happens on release.
                    _capsuleMain.IsPressed = true;
                    ((Control)sender).Refresh();
                    return GH_ObjectResponse.Handled;
                }
            }

            return GH_ObjectResponse.Ignore;
        }

        /// <summary>
        /// Handle mouse up events to reset button press.
        /// Handles button release for the reset button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <returns>The response indicating the mouse event was handled.</returns>
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Any left release after a press on the button resets, wherever the pointer is then.
            if (e.Button == MouseButtons.Left && _capsuleMain.IsPressed)
            {
                _capsuleMain.IsPressed = false;
                ExpireLayout();
                _gh2048.Core_Reset();
                // The reset leaves an empty board, so one tile is added before play resumes.
                _gh2048.Grid_AddTile();
                // Grid_AddTile has just refreshed the empty-tile list, so this reads the new
                // board. 15 empty cells means the game is not over.
                _isGameOver = _gh2048.GameOverCheck();
                ((Control)sender).Refresh();
                // Release ends the interaction that the Handled press started.
                return GH_ObjectResponse.Release;
            }

            return GH_ObjectResponse.Ignore;
        }

        /// <summary>
        /// If pressing the common area let's bake the component.
        /// The default GH behavior is disable for the button area.
        /// </summary>
        /// <param name="point">The point being tested.</param>
        /// <returns>True if the point is in the pick region; false otherwise.</returns>
        public override bool IsPickRegion(PointF point)
        {
            // The grid sits outside Bounds, so without this, clicks on it would not pick the
            // component.
            if (_capsuleBase.Rectangle().Contains(point))
                return true;
            return base.IsPickRegion(point);
        }

        /// <summary>
        /// Let's dispose the elements present in this attribute.
        /// </summary>
        public void Dispose()
        {
            // Assumes Setup has run. Before that the primitives are null.
            _capsuleBase.Dispose();
            var grid = _capsuleTiles;
            var grid_upper_0 = grid.GetUpperBound(0);
            var grid_upper_1 = grid.GetUpperBound(1);

            for (int i = grid.GetLowerBound(0); i <= grid_upper_0; i++)
            {
                for (int j = grid.GetLowerBound(1); j <= grid_upper_1; j++)
                {
                    _capsuleTiles[i, j].Dispose();
                }
            }
        }
    }
}
