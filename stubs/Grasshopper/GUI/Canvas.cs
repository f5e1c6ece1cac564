// Stand-in for Grasshopper (Rhino's node editor), not the real library: the canvas draws a document's
// attributes into a Graphics (a Bitmap here) and sends mouse events to the attributes under the mouse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas
{
    public enum GH_ObjectResponse { Ignore = 0, Capture = 1, Release = 2, Handled = 3 }
    public enum GH_CanvasChannel { First = 0, Groups = 10, Wires = 20, Objects = 30, Overlay = 40, Last = 1000 }
    public enum GH_Palette { Normal = 0, Hidden = 1, Locked = 2, Warning = 3, Error = 4, White = 5, Grey = 6, Black = 7, Blue = 8, Pink = 9, Brown = 10, Transparent = 11 }

    public partial class GH_Viewport
    {
        public float Zoom { get; set; } = 1f;
        public PointF Tx { get; set; } = PointF.Empty;
        public Size Size { get; set; } = new Size(800, 600);
        public int Width { get => Size.Width; set => Size = new Size(value, Size.Height); }
        public int Height { get => Size.Height; set => Size = new Size(Size.Width, value); }
        public PointF MidPoint => new PointF(Size.Width / 2f / Zoom - Tx.X, Size.Height / 2f / Zoom - Tx.Y);
        public RectangleF VisibleRegion => new RectangleF(-Tx.X, -Tx.Y, Size.Width / Zoom, Size.Height / Zoom);
        public bool IsVisible(RectangleF region) => VisibleRegion.IntersectsWith(region);
        public bool IsVisible(ref PointF point, float padding) => RectangleF.Inflate(VisibleRegion, padding, padding).Contains(point);
        public bool IsVisible(ref RectangleF region, float padding) => RectangleF.Inflate(VisibleRegion, padding, padding).IntersectsWith(region);
        public PointF UnprojectPoint(PointF controlPoint) => new PointF(controlPoint.X / Zoom - Tx.X, controlPoint.Y / Zoom - Tx.Y);
        public PointF ProjectPoint(PointF canvasPoint) => new PointF((canvasPoint.X + Tx.X) * Zoom, (canvasPoint.Y + Tx.Y) * Zoom);
        public Matrix XFormMatrix(GH_Viewport.GH_DisplayMatrix matrix)
        {
            Matrix m = new Matrix();
            m.Scale(Zoom, Zoom);
            m.Translate(Tx.X, Tx.Y);
            return m;
        }
        public enum GH_DisplayMatrix { CanvasToControl = 0, ControlToCanvas = 1 }
    }

    /// <summary>The canvas: a view on a document, painted into a Bitmap of its size.</summary>
    public partial class GH_Canvas : IDisposable
    {
        private GH_Document m_document;
        private IGH_Attributes m_captured;

        public GH_Canvas() { Instances.OnCanvasCreated(this); }

        public static int ZoomFadeLow { get; set; } = 5;
        public static int ZoomFadeMedium { get; set; } = 130;
        public static int ZoomFadeHigh { get; set; } = 180;
        public static int NavigationPanPixels { get; set; } = 50;

        public GH_Viewport Viewport { get; } = new GH_Viewport();
        public Size Size { get => Viewport.Size; set => Viewport.Size = value; }
        public int Width => Size.Width;
        public int Height => Size.Height;
        public Graphics Graphics { get; private set; }
        public Bitmap Image { get; private set; }
        public bool IsDocument => m_document != null;
        public int RefreshCount { get; private set; }

        public GH_Document Document
        {
            get => m_document;
            set { m_document = value; Instances.ActiveCanvas = this; DocumentChanged?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler DocumentChanged;
        public event MouseEventHandler MouseClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event KeyEventHandler KeyDown;
        public event EventHandler CanvasPaintEnd;

        /// <summary>Repaints the document into the canvas image.</summary>
        public override void Refresh()
        {
            RefreshCount++;
            Bitmap bmp = new Bitmap(Math.Max(1, Size.Width), Math.Max(1, Size.Height));
            using (Graphics g = Graphics.FromImage(bmp)) Render(g);
            Image?.Dispose();
            Image = bmp;
        }

        public void Invalidate() => Refresh();
        public void Invalidate(Rectangle region) => Refresh();

        /// <summary>Paints every object, channel by channel, in canvas coordinates.</summary>
        public void Render(Graphics g)
        {
            g.Clear(GH_Skin.canvas_back);
            if (m_document == null) return;
            GraphicsState state = g.Save();
            g.Transform = Viewport.XFormMatrix(GH_Viewport.GH_DisplayMatrix.CanvasToControl);
            Graphics = g;
            try
            {
                foreach (GH_CanvasChannel channel in new[] { GH_CanvasChannel.Groups, GH_CanvasChannel.Wires, GH_CanvasChannel.Objects, GH_CanvasChannel.Overlay })
                    foreach (IGH_DocumentObject o in m_document.Objects)
                        o.Attributes.RenderToCanvas(this, channel);
            }
            finally
            {
                Graphics = null;
                g.Restore(state);
            }
            CanvasPaintEnd?.Invoke(this, EventArgs.Empty);
        }

        public Bitmap GenerateHiResImageTile(Rectangle tile, Color background)
        {
            Bitmap bmp = new Bitmap(Math.Max(1, tile.Width), Math.Max(1, tile.Height));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(background);
                g.TranslateTransform(-tile.X, -tile.Y);
                Render(g);
            }
            return bmp;
        }

        public void SetSmartTextRenderingHint() { if (Graphics != null) Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit; }

        private IGH_Attributes Pick(PointF point)
        {
            if (m_document == null) return null;
            foreach (IGH_DocumentObject o in m_document.Objects.Reverse())
            {
                o.Attributes.PerformLayout();
                if (o.Attributes.IsPickRegion(point)) return o.Attributes;
            }
            return null;
        }

        private GH_CanvasMouseEvent Event(PointF canvasPoint, MouseButtons button, int clicks)
        {
            PointF control = Viewport.ProjectPoint(canvasPoint);
            return new GH_CanvasMouseEvent(Viewport, new MouseEventArgs(button, clicks, (int)control.X, (int)control.Y, 0));
        }

        private GH_ObjectResponse Dispatch(IGH_Attributes target, Func<IGH_Attributes, GH_ObjectResponse> respond)
        {
            if (target == null) return GH_ObjectResponse.Ignore;
            GH_ObjectResponse r = respond(target);
            if (r == GH_ObjectResponse.Capture) m_captured = target;
            else if (r == GH_ObjectResponse.Release) m_captured = null;
            if (r != GH_ObjectResponse.Ignore) Refresh();
            return r;
        }

        /// <summary>A mouse button goes down at a point in canvas coordinates.</summary>
        public GH_ObjectResponse SendMouseDown(PointF canvasPoint, MouseButtons button)
        {
            GH_CanvasMouseEvent e = Event(canvasPoint, button, 1);
            MouseDown?.Invoke(this, e.WinFormsEventArgs);
            IGH_Attributes target = m_captured ?? Pick(canvasPoint);
            if (target != null && button == MouseButtons.Left && m_captured == null)
            {
                m_document.DeselectAll();
                target.GetTopLevel.Selected = true;
            }
            return Dispatch(target, a => a.RespondToMouseDown(this, e));
        }

        public GH_ObjectResponse SendMouseUp(PointF canvasPoint, MouseButtons button)
        {
            GH_CanvasMouseEvent e = Event(canvasPoint, button, 1);
            MouseUp?.Invoke(this, e.WinFormsEventArgs);
            MouseClick?.Invoke(this, e.WinFormsEventArgs);
            GH_ObjectResponse r = Dispatch(m_captured ?? Pick(canvasPoint), a => a.RespondToMouseUp(this, e));
            m_captured = null;
            return r;
        }

        public GH_ObjectResponse SendMouseMove(PointF canvasPoint, MouseButtons button) =>
            Dispatch(m_captured ?? Pick(canvasPoint), a => a.RespondToMouseMove(this, Event(canvasPoint, button, 0)));

        public GH_ObjectResponse SendMouseDoubleClick(PointF canvasPoint, MouseButtons button) =>
            Dispatch(Pick(canvasPoint), a => a.RespondToMouseDoubleClick(this, Event(canvasPoint, button, 2)));

        public void SendKeyDown(Keys key) { KeyDown?.Invoke(this, new KeyEventArgs(key)); Navigate(key); }

        /// <summary>The tooltip the object under the point gives.</summary>
        public GH_TooltipDisplayEventArgs GetTooltip(PointF canvasPoint)
        {
            IGH_Attributes a = Pick(canvasPoint);
            if (a == null || !a.TooltipEnabled) return null;
            GH_TooltipDisplayEventArgs e = new GH_TooltipDisplayEventArgs();
            a.SetupTooltip(canvasPoint, e);
            return e;
        }

        /// <summary>The object's context menu, as Grasshopper builds it on a right click.</summary>
        public ToolStripDropDown GetObjectMenu(IGH_DocumentObject obj)
        {
            ToolStripDropDown menu = new ToolStripDropDown();
            obj.AppendMenuItems(menu);
            return menu;
        }

        public void Dispose() { Image?.Dispose(); Image = null; ReturnActive(); }
    }

    public partial class GH_PaletteStyle
    {
        public GH_PaletteStyle(Color fill, Color edge, Color text) { Fill = fill; Edge = edge; Text = text; }
        public GH_PaletteStyle(Color fill, Color edge) : this(fill, edge, Color.Black) { }
        public Color Fill { get; set; }
        public Color Edge { get; set; }
        public Color Text { get; set; }
    }

    public static partial class GH_Skin
    {
        public static Color canvas_back = Color.FromArgb(212, 208, 200);
        public static Color canvas_grid = Color.FromArgb(30, 0, 0, 0);
        public static Color wire_default = Color.FromArgb(150, 0, 0, 0);
        public static Color panel_back = Color.FromArgb(255, 250, 90);
        public static GH_PaletteStyle palette_normal_standard = new GH_PaletteStyle(Color.FromArgb(200, 200, 200), Color.FromArgb(50, 50, 50));
        public static GH_PaletteStyle palette_normal_selected = new GH_PaletteStyle(Color.FromArgb(140, 220, 80), Color.FromArgb(0, 80, 0));
        public static GH_PaletteStyle palette_hidden_standard = new GH_PaletteStyle(Color.FromArgb(140, 140, 150), Color.FromArgb(40, 40, 40));
        public static GH_PaletteStyle palette_hidden_selected = new GH_PaletteStyle(Color.FromArgb(120, 170, 80), Color.FromArgb(0, 60, 0));
        public static GH_PaletteStyle palette_locked_standard = new GH_PaletteStyle(Color.FromArgb(180, 180, 180), Color.FromArgb(120, 120, 120));
        public static GH_PaletteStyle palette_warning_standard = new GH_PaletteStyle(Color.FromArgb(255, 140, 20), Color.FromArgb(80, 10, 0));
        public static GH_PaletteStyle palette_error_standard = new GH_PaletteStyle(Color.FromArgb(200, 0, 0), Color.FromArgb(60, 0, 0));
        public static GH_PaletteStyle palette_white_standard = new GH_PaletteStyle(Color.White, Color.FromArgb(50, 50, 50));
        public static GH_PaletteStyle palette_grey_standard = new GH_PaletteStyle(Color.FromArgb(150, 150, 150), Color.FromArgb(30, 30, 30));
        public static GH_PaletteStyle palette_black_standard = new GH_PaletteStyle(Color.FromArgb(40, 40, 40), Color.Black, Color.White);
        public static GH_PaletteStyle palette_blue_standard = new GH_PaletteStyle(Color.FromArgb(80, 120, 200), Color.FromArgb(0, 20, 60));
        public static GH_PaletteStyle palette_pink_standard = new GH_PaletteStyle(Color.FromArgb(240, 160, 200), Color.FromArgb(80, 20, 50));
        public static GH_PaletteStyle palette_brown_standard = new GH_PaletteStyle(Color.FromArgb(170, 120, 80), Color.FromArgb(60, 30, 10));
        public static GH_PaletteStyle palette_trans_standard = new GH_PaletteStyle(Color.Transparent, Color.FromArgb(50, 50, 50));
    }

    public partial class GH_CapsuleRenderEngine
    {
        private readonly GH_Capsule m_capsule;
        internal GH_CapsuleRenderEngine(GH_Capsule capsule) { m_capsule = capsule; }

        public static GraphicsPath CreateRoundedRectangle(RectangleF rectangle, float radius) =>
            CreateRoundedRectangle(rectangle, radius, radius, radius, radius);

        public static GraphicsPath CreateRoundedRectangle(RectangleF r, float r0, float r1, float r2, float r3)
        {
            GraphicsPath path = new GraphicsPath();
            float max = Math.Min(r.Width, r.Height) / 2;
            r0 = Math.Min(r0, max); r1 = Math.Min(r1, max); r2 = Math.Min(r2, max); r3 = Math.Min(r3, max);
            if (r0 > 0) path.AddArc(r.Left, r.Top, 2 * r0, 2 * r0, 180, 90); else path.AddLine(r.Left, r.Top, r.Left, r.Top);
            if (r1 > 0) path.AddArc(r.Right - 2 * r1, r.Top, 2 * r1, 2 * r1, 270, 90); else path.AddLine(r.Right, r.Top, r.Right, r.Top);
            if (r2 > 0) path.AddArc(r.Right - 2 * r2, r.Bottom - 2 * r2, 2 * r2, 2 * r2, 0, 90); else path.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
            if (r3 > 0) path.AddArc(r.Left, r.Bottom - 2 * r3, 2 * r3, 2 * r3, 90, 90); else path.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
            path.CloseFigure();
            return path;
        }

        /// <summary>The colours a palette gives, selected or not, locked or not.</summary>
        public static GH_PaletteStyle GetImpliedStyle(GH_Palette palette, bool selected, bool locked, bool warning)
        {
            if (locked) return GH_Skin.palette_locked_standard;
            if (selected) return palette == GH_Palette.Hidden ? GH_Skin.palette_hidden_selected : GH_Skin.palette_normal_selected;
            switch (palette)
            {
                case GH_Palette.Hidden: return GH_Skin.palette_hidden_standard;
                case GH_Palette.Locked: return GH_Skin.palette_locked_standard;
                case GH_Palette.Warning: return GH_Skin.palette_warning_standard;
                case GH_Palette.Error: return GH_Skin.palette_error_standard;
                case GH_Palette.White: return GH_Skin.palette_white_standard;
                case GH_Palette.Grey: return GH_Skin.palette_grey_standard;
                case GH_Palette.Black: return GH_Skin.palette_black_standard;
                case GH_Palette.Blue: return GH_Skin.palette_blue_standard;
                case GH_Palette.Pink: return GH_Skin.palette_pink_standard;
                case GH_Palette.Brown: return GH_Skin.palette_brown_standard;
                case GH_Palette.Transparent: return GH_Skin.palette_trans_standard;
                default: return warning ? GH_Skin.palette_warning_standard : GH_Skin.palette_normal_standard;
            }
        }

        public static GH_PaletteStyle GetImpliedStyle(GH_Palette palette, GH_CapsuleRenderEngine engine) => GetImpliedStyle(palette, false, false, false);

        public void RenderBackground(Graphics g, float zoom, GH_PaletteStyle style)
        {
            using (GraphicsPath p = CreateRoundedRectangle(m_capsule.Box, m_capsule.Radius))
            using (SolidBrush b = new SolidBrush(style.Fill)) g.FillPath(b, p);
        }

        public void RenderGrips(Graphics g)
        {
            foreach (float y in m_capsule.InputGrips) g.FillEllipse(Brushes.White, m_capsule.Box.Left - 4, y - 4, 8, 8);
            foreach (float y in m_capsule.OutputGrips) g.FillEllipse(Brushes.White, m_capsule.Box.Right - 4, y - 4, 8, 8);
        }

        public void RenderHighlight(Graphics g)
        {
            RectangleF top = new RectangleF(m_capsule.Box.X + 1, m_capsule.Box.Y + 1, m_capsule.Box.Width - 2, m_capsule.Box.Height / 3);
            using (SolidBrush b = new SolidBrush(Color.FromArgb(60, Color.White))) g.FillRectangle(b, top);
        }

        public void RenderOutlines(Graphics g, float zoom, GH_PaletteStyle style)
        {
            using (GraphicsPath p = CreateRoundedRectangle(m_capsule.Box, m_capsule.Radius))
            using (Pen pen = new Pen(style.Edge)) g.DrawPath(pen, p);
        }

        public void RenderText(Graphics g, Color colour)
        {
            if (string.IsNullOrEmpty(m_capsule.Text)) return;
            using (SolidBrush b = new SolidBrush(colour)) g.DrawString(m_capsule.Text, m_capsule.Font ?? GH_FontServer.Standard, b, m_capsule.TextBox, GH_TextRenderingConstants.CenterCenter);
        }
    }

    /// <summary>A rounded box with optional grips and text, as components and buttons are drawn.</summary>
    public partial class GH_Capsule : IDisposable
    {
        private readonly List<float> m_inputs = new List<float>();
        private readonly List<float> m_outputs = new List<float>();

        private GH_Capsule(RectangleF box, GH_Palette palette, int radius) { Box = box; Palette = palette; Radius = radius; TextBox = box; RenderEngine = new GH_CapsuleRenderEngine(this); }

        public RectangleF Box { get; }
        public RectangleF TextBox { get; set; }
        public GH_Palette Palette { get; set; }
        public int Radius { get; }
        public string Text { get; set; }
        public Font Font { get; set; }
        public GH_CapsuleRenderEngine RenderEngine { get; }
        public GraphicsPath OutlineShape => GH_CapsuleRenderEngine.CreateRoundedRectangle(Box, Radius);
        internal IReadOnlyList<float> InputGrips => m_inputs;
        internal IReadOnlyList<float> OutputGrips => m_outputs;

        public static GH_Capsule CreateCapsule(RectangleF box, GH_Palette palette) => new GH_Capsule(box, palette, 6);
        public static GH_Capsule CreateCapsule(RectangleF box, GH_Palette palette, int radius, int highlight) => new GH_Capsule(box, palette, radius);
        public static GH_Capsule CreateCapsule(RectangleF box, GH_Palette palette, int[] radii, int highlight) => new GH_Capsule(box, palette, radii.Length > 0 ? radii[0] : 6);

        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text) =>
            new GH_Capsule(box, palette, 6) { TextBox = textbox, Text = text };
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, int radius, int highlight) =>
            new GH_Capsule(box, palette, radius) { TextBox = textbox, Text = text };
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, Font font, int radius, int highlight) =>
            new GH_Capsule(box, palette, radius) { TextBox = textbox, Text = text, Font = font };
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, Font font, GH_Orientation orientation, int radius, int highlight) =>
            new GH_Capsule(box, palette, radius) { TextBox = textbox, Text = text, Font = font };

        public void AddInputGrip(float y) => m_inputs.Add(y);
        public void AddOutputGrip(float y) => m_outputs.Add(y);
        public void AddInputGrip(PointF p) => m_inputs.Add(p.Y);
        public void AddOutputGrip(PointF p) => m_outputs.Add(p.Y);

        public void Render(Graphics g, bool selected, bool locked, bool hidden)
        {
            GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(hidden ? GH_Palette.Hidden : Palette, selected, locked, false);
            Render(g, style);
        }

        public void Render(Graphics g, GH_PaletteStyle style)
        {
            RenderEngine.RenderBackground(g, 1f, style);
            RenderEngine.RenderGrips(g);
            RenderEngine.RenderHighlight(g);
            RenderEngine.RenderOutlines(g, 1f, style);
            RenderEngine.RenderText(g, style.Text);
        }

        public void Render(Graphics g, Image icon, GH_PaletteStyle style)
        {
            Render(g, style);
            if (icon != null) g.DrawImage(icon, Box.X + (Box.Width - icon.Width) / 2, Box.Y + (Box.Height - icon.Height) / 2);
        }

        public void Dispose() { }
    }

    public enum GH_Orientation { horizontal_near = 0, horizontal_center = 1, horizontal_far = 2, vertical_near = 3, vertical_center = 4, vertical_far = 5 }
}

namespace Grasshopper.GUI
{
    using Grasshopper.GUI.Canvas;

    public partial class GH_CanvasMouseEvent
    {
        public GH_CanvasMouseEvent(GH_Viewport viewport, MouseEventArgs e)
        {
            WinFormsEventArgs = e;
            ControlLocation = e.Location;
            CanvasLocation = viewport.UnprojectPoint(e.Location);
        }
        public MouseEventArgs WinFormsEventArgs { get; }
        public Point ControlLocation { get; }
        public PointF CanvasLocation { get; }
        public float CanvasX => CanvasLocation.X;
        public float CanvasY => CanvasLocation.Y;
        public MouseButtons Button => WinFormsEventArgs.Button;
        public int Clicks => WinFormsEventArgs.Clicks;
        public int Delta => WinFormsEventArgs.Delta;
    }

    public partial class GH_TooltipDisplayEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public Bitmap Icon { get; set; }
        public Bitmap Diagram { get; set; }
    }

    public static partial class GH_GraphicsUtil
    {
        /// <summary>The colour made lighter (positive) or darker (negative) by the amount.</summary>
        public static Color OffsetColour(Color colour, int offset)
        {
            int Clamp(int v) => Math.Max(0, Math.Min(255, v));
            return Color.FromArgb(colour.A, Clamp(colour.R + offset), Clamp(colour.G + offset), Clamp(colour.B + offset));
        }

        public static void ShadowRectangle(Graphics g, Rectangle rec, int size, int alpha)
        {
            using (SolidBrush b = new SolidBrush(Color.FromArgb(alpha, Color.Black)))
                g.FillRectangle(b, new Rectangle(rec.X + size, rec.Y + size, rec.Width, rec.Height));
        }

        public static void ShadowRectangle(Graphics g, Rectangle rec, int size) => ShadowRectangle(g, rec, size, 60);
    }

    public static partial class GH_TextRenderingConstants
    {
        public static StringFormat CenterCenter => new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        public static StringFormat NearCenter => new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };
        public static StringFormat FarCenter => new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
        public static StringFormat NearNear => new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Near };
    }

    /// <summary>A text box placed in a context menu.</summary>
    public partial class GH_MenuTextBox
    {
        private readonly ToolStripTextBox m_box;

        public delegate void KeyDownEventHandler(GH_MenuTextBox sender, KeyEventArgs e);
        public delegate void TextChangedEventHandler(GH_MenuTextBox sender, string text);

        public event KeyDownEventHandler KeyDown;
        public event TextChangedEventHandler TextChanged;

        public GH_MenuTextBox(ToolStripDropDown menu, string text, bool lockOnFocus)
        {
            m_box = new ToolStripTextBox { Text = text };
            m_box.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
            m_box.TextChanged += (s, e) => TextChanged?.Invoke(this, m_box.Text);
            menu.Items.Add(m_box);
            Menu = menu;
        }

        public ToolStripDropDown Menu { get; }
        public ToolStripTextBox TextBox => m_box;
        public string Text { get => m_box.Text; set => m_box.Text = value; }
        public bool Enabled { get => m_box.Enabled; set => m_box.Enabled = value; }
        public void CloseEntireMenuStructure() => Menu.Close();
    }

    internal static partial class GH_Painter
    {
        internal static void DrawWire(Graphics g, PointF from, PointF to)
        {
            using (Pen pen = new Pen(GH_Skin.wire_default, 2f))
                g.DrawBezier(pen, from, new PointF((from.X + to.X) / 2, from.Y), new PointF((from.X + to.X) / 2, to.Y), to);
        }
    }
}

namespace Grasshopper.Kernel
{
    public static partial class GH_FontServer
    {
        public static Font Standard { get; } = new Font(FontFamily.GenericSansSerif, 8f);
        public static Font StandardAdjusted { get; } = new Font(FontFamily.GenericSansSerif, 8f);
        public static Font StandardBold { get; } = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold);
        public static Font Small { get; } = new Font(FontFamily.GenericSansSerif, 7f);
        public static Font SmallAdjusted { get; } = new Font(FontFamily.GenericSansSerif, 7f);
        public static Font Large { get; } = new Font(FontFamily.GenericSansSerif, 12f);
        public static Font LargeAdjusted { get; } = new Font(FontFamily.GenericSansSerif, 12f);
        public static Font Console { get; } = new Font(FontFamily.GenericMonospace, 8f);
        public static Font ConsoleAdjusted { get; } = new Font(FontFamily.GenericMonospace, 8f);

        public static Font NewFont(Font prototype, float emSize) => new Font(prototype.FontFamily, emSize, prototype.Style);
        public static Font NewFont(Font prototype, FontStyle style) => new Font(prototype.FontFamily, prototype.Size, style);
        public static Font NewFont(Font prototype, float emSize, FontStyle style) => new Font(prototype.FontFamily, emSize, style);
        public static Font NewFont(string family, float emSize, FontStyle style) => new Font(family, emSize, style);

        private static readonly Bitmap s_measure = new Bitmap(1, 1);

        public static Size MeasureString(string text, Font font)
        {
            using (Graphics g = Graphics.FromImage(s_measure))
            {
                SizeF s = g.MeasureString(text ?? string.Empty, font);
                return new Size((int)Math.Ceiling(s.Width), (int)Math.Ceiling(s.Height));
            }
        }

        public static int StringWidth(string text, Font font) => MeasureString(text, font).Width;
    }
}
