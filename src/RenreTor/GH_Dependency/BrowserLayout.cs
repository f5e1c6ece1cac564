/*
 * Computes and draws the canvas layout of a file and folder browser. `BrowserLayout.UpdateLayout`
 * turns an origin and a button count into header, panel, grid, tab, arrow and pin rectangles, and
 * derives the grid's column and row counts. Each `BrowserItem` is one file or folder entry. It is
 * positioned with `SetTileBounds` or `SetListBounds`, then `CreateButton` builds its
 * `CanvasButton` shape, and `Draw` paints the shape and the name. A `CanvasButton` with empty
 * bounds or no path draws nothing and contains no points, so cleared items stay inert.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino;
using RenreTor.Helper.GH.Internal;

namespace RenreTor.GH_Dependency
{
  internal class BrowserLayout
  {
    /// <summary>
    /// Set only by `UpdateLayout`: grid width divided by `ColumnCount`.
    /// </summary>
    public float CellWidth;
    public float ButtonHeight = 30f; // 버튼 크기
    public float ButtonWidth = 25f;
    public float Padding = 5f; // 버튼 도형 간격
    public float CornerRadius = 3f;
    private readonly float rowHeight = 20f; // 모양표시 사각형 크기
    private readonly float minWidth = 300f;
    private readonly float sideButtonWidth = 50f; // 좌 우 버튼 크기
    private readonly float iconWidth = 32f;
    private readonly float panelHeight = 200f;
    private readonly float tabWidth = 100f;
    private readonly float tabHeight = 20f;
    public RectangleF IconBounds = RectangleF.Empty;
    public RectangleF ButtonBarBounds = RectangleF.Empty;
    public RectangleF TitleBounds = RectangleF.Empty;
    public RectangleF LeftButtonBounds = RectangleF.Empty;
    public RectangleF RightButtonBounds = RectangleF.Empty;
    public RectangleF NextArrowBounds = RectangleF.Empty;
    public RectangleF PreviousArrowBounds = RectangleF.Empty;
    public RectangleF PanelBounds = RectangleF.Empty;
    public RectangleF GridBounds = RectangleF.Empty;
    public RectangleF LeftTabBounds = RectangleF.Empty;
    public RectangleF LeftScrollBounds = RectangleF.Empty;
    public RectangleF RightScrollBounds = RectangleF.Empty;
    public RectangleF RightTabBounds = RectangleF.Empty;
    public RectangleF PinBounds = RectangleF.Empty;
    public RectangleF ExtraBounds = RectangleF.Empty;
    private readonly float minCellWidth = 100f;
    private readonly float arrowWidth = 15f;
    public float CellHeight = 18f;
    public int ColumnCount;
    public int RowCount;
    public float ItemSpacing = 6f;
    private RectangleF headerBounds;
    public GraphicsPath TitlePath;
    public GraphicsPath PanelPath;
    public GraphicsPath ExtraPath;

    public RectangleF UpdateLayout( PointF origin, int buttonCount )
    {
      // Header width grows with the button count but never drops below `minWidth`. With 10
      // buttons: 15 + 50 + 10 × 30 = 365. With 0 buttons: 65, raised to 300.
      float width = Math.Max( this.minWidth, ( this.Padding * 3f + this.sideButtonWidth ) + ( buttonCount * ( this.ButtonWidth + this.Padding ) ) );
      float barWidth = ( width - ( this.Padding * 3f ) ) - this.iconWidth;

      // Header height is three paddings plus one text row plus one button row: 15 + 20 + 30 = 65.
      this.headerBounds = new RectangleF( origin, new SizeF( width, ( this.Padding * 3f ) + this.rowHeight + this.ButtonHeight ) );

      this.IconBounds = new RectangleF( origin.X + this.Padding + 8f, origin.Y + this.Padding, this.iconWidth, this.ButtonHeight );

      this.ButtonBarBounds = new RectangleF( ( ( origin.X + ( this.Padding * 2f ) ) + this.sideButtonWidth ), origin.Y + this.Padding, barWidth, this.ButtonHeight );

      // Leaves room for both side buttons and four paddings. With width 300: 5 + 50 + 5 + 180 + 5
      // + 50 = 295, plus 5 trailing padding equals 300.
      float titleWidth = ( width - ( this.Padding * 4f ) ) - ( this.sideButtonWidth * 2f );

      // The second header row starts below the button row: origin.Y + 10 + 30 = origin.Y + 40.
      this.LeftButtonBounds = new RectangleF( origin.X + this.Padding, ( origin.Y + ( this.Padding * 2f ) ) + this.ButtonHeight, this.sideButtonWidth, this.rowHeight );

      this.TitleBounds = new RectangleF( ( this.LeftButtonBounds.Right + this.Padding ), ( origin.Y + ( this.Padding * 2f ) ) + this.ButtonHeight, titleWidth, this.rowHeight );

      this.RightButtonBounds = new RectangleF( ( this.TitleBounds.Right + this.Padding ), ( origin.Y + ( this.Padding * 2f ) ) + this.ButtonHeight, this.sideButtonWidth, this.rowHeight );

      // The panel sits one padding below the header. With the origin at 0 it spans Y 70 to 270.
      this.PanelBounds = new RectangleF( origin.X, ( origin.Y + this.headerBounds.Height ) + this.Padding, width, this.panelHeight );

      this.LeftTabBounds = new RectangleF( this.PanelBounds.X + this.Padding, this.PanelBounds.Y + this.Padding, this.tabWidth, this.tabHeight );

      // The grid is inset 15 from the left tab, is `width − 30` wide, and its height drops the tab
      // and two paddings: 200 − 10 − 20 = 170.
      this.GridBounds = new RectangleF( this.LeftTabBounds.X + ( this.Padding * 3f ), ( this.LeftTabBounds.Bottom + ( this.Padding * 2f ) ), ( width - ( this.Padding * 6f ) ), ( this.panelHeight - ( this.Padding * 2f ) ) - this.tabHeight );

      this.RightTabBounds = new RectangleF( ( ( this.PanelBounds.X + width ) - this.tabWidth ) - this.Padding, this.LeftTabBounds.Y, this.tabWidth, this.tabHeight );

      // Subtracting one padding centres the 10-unit-tall scroll rectangles vertically on the
      // panel.
      float centerY = this.PanelBounds.Y + ( this.PanelBounds.Height * 0.5f ) - this.Padding;

      this.LeftScrollBounds = new RectangleF( this.PanelBounds.X + this.Padding, centerY, this.Padding, this.Padding * 2f );

      this.RightScrollBounds = new RectangleF( ( this.PanelBounds.X + width ) - ( this.Padding * 2f ), centerY, this.Padding, this.Padding * 2f );

      // The arrows sit 4 paddings outside the header on each side. Their height is twice the arrow
      // width, and they start one arrow width above the header's middle, so they are centred on
      // it.
      this.PreviousArrowBounds = new RectangleF( ( ( this.headerBounds.X - ( this.Padding * 4f ) ) - this.arrowWidth ), this.headerBounds.Y + ( this.headerBounds.Height * 0.5f ) - this.arrowWidth, this.arrowWidth, this.arrowWidth * 2f );

      this.NextArrowBounds = new RectangleF( this.headerBounds.Right + ( this.Padding * 4f ), this.PreviousArrowBounds.Y, this.PreviousArrowBounds.Width, this.PreviousArrowBounds.Height );

      // With grid width 270: floor(2.7) = 2 columns and `CellWidth` 135. With grid height 170:
      // floor(9.44) = 9 rows. `Math.Max` keeps at least 1 column and 1 row on narrow or short
      // grids.
      this.ColumnCount = Math.Max( 1, (int)Math.Floor( this.GridBounds.Width / this.minCellWidth ) );

      this.CellWidth = this.GridBounds.Width / this.ColumnCount;

      this.RowCount = Math.Max( 1, (int)Math.Floor( this.GridBounds.Height / this.CellHeight ) );

      // New `GraphicsPath` objects are assigned on every call.
      this.TitlePath = GH_CapsuleRenderEngine.CreateRoundedRectangle( this.TitleBounds, 1.5f );
      this.PanelPath = GH_CapsuleRenderEngine.CreateRoundedRectangle( this.PanelBounds, this.CornerRadius );
      float pinHeight = this.PanelBounds.Height;
      // Scales the pin image to the panel height while keeping its aspect ratio.
      float pinWidth = pinHeight / Libs.component_Pin.Height * Libs.component_Pin.Width;
      this.PinBounds = new RectangleF( ( this.headerBounds.Right + 20f ), this.PanelBounds.Y, pinWidth, pinHeight );
      // Only the header rectangle is returned; every other rectangle is read from the public
      // fields.
      return this.headerBounds;
    }
  }

  internal class BrowserItem
  {
    /// <summary>
    /// Static fonts and brushes are shared by every item.
    /// </summary>
    public static Font TileFont = GH_FontServer.NewFont( GH_FontServer.Standard, 4f );
    public static Font ListFont = GH_FontServer.NewFont( GH_FontServer.Standard, 4f );
    public static Font PreviewFont = GH_FontServer.NewFont( GH_FontServer.Standard, 6f );
    public static Brush FillBrush = new SolidBrush( Color.FromArgb( 200, Color.LightSkyBlue ) );
    public static Brush HoverBrush = Brushes.White;
    private readonly string path;
    public int Index;
    internal string Name;
    private RectangleF bounds;
    private RectangleF textBounds;
    private CanvasButton button;
    public bool IsHovered;
    private bool isFile;
    private bool isListMode;

    /// <summary>
    /// `Name` drops the extension. The button starts empty, so `Draw` calls on it do nothing until
    /// `CreateButton` runs.
    /// </summary>
    public BrowserItem( string path, bool isFile, int index )
    {
      this.path = path;
      SetIsFile( isFile );
      Name = Path.GetFileNameWithoutExtension( path );
      bounds = RectangleF.Empty;
      button = CanvasButton.CreateEmpty();
      Index = index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool Exists()
    {
      if( IsFile() )
      {
        return File.Exists( path );
      }

      return Directory.Exists( path );
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
      return Name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetPath()
    {
      return path;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsFile()
    {
      return isFile;
    }

    [System.Runtime.CompilerServices.SpecialName]
    private void SetIsFile( bool m_IsFile )
    {
      isFile = m_IsFile;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsFolder()
    {
      return !IsFile();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool HasBounds()
    {
      return bounds != RectangleF.Empty;
    }

    public void ClearButton()
    {
      if( button != null )
        button.Clear();
    }

    /// <summary>
    /// Does nothing until bounds are set. Files and list-mode folders get a square of the shorter
    /// side at the top-left. Tile folders get a 65% square, centred horizontally and lowered by
    /// half that margin. Example with bounds 100 × 80: size 52, margin 24, offset (24, 12), height
    /// 49.4.
    /// </summary>
    public void CreateButton()
    {
      if( HasBounds() )
      {
        float innerButtonSize;
        if( IsFile() )
        {
          innerButtonSize = Math.Min( bounds.Width, bounds.Height ) * 1f;
          button = new CanvasButton( bounds.X, bounds.Y, innerButtonSize, innerButtonSize, CanvasButton.ButtonShape.File );
          button.CreatePath();
          return;
        }

        if( isListMode )
        {
          innerButtonSize = Math.Min( bounds.Width, bounds.Height );
          button = new CanvasButton( bounds.X, bounds.Y, innerButtonSize, innerButtonSize, CanvasButton.ButtonShape.Folder );
          button.CreatePath();
          return;
        }

        innerButtonSize = Math.Min( bounds.Width, bounds.Height ) * 0.65f;
        float xPos = ( bounds.Width - innerButtonSize ) * 0.5f;
        button = new CanvasButton( bounds.X + xPos, bounds.Y + ( xPos * 0.5f ), innerButtonSize, innerButtonSize * 0.95f, CanvasButton.ButtonShape.Folder );
        button.CreatePath();
      }
    }

    public void ClearBounds()
    {
      bounds = RectangleF.Empty;
      IsHovered = false;
    }

    /// <summary>
    /// Returns early for files, so a file keeps whatever bounds it had before.
    /// </summary>
    public void SetTileBounds( RectangleF m_CellBounds, int i, float width, float totalHeight, float last_Height, float padding )
    {
      if( IsFile() )
        return;

      isListMode = false;

      // Clamped so a label taller than the cell gives a zero-width icon instead of a negative one.
      // Example: total 80, label 20, width 70 gives an icon width of min(60, 70) = 60.
      float availableHeight = totalHeight - last_Height;
      if( availableHeight < 0f )
        availableHeight = 0f;
      float buttonWidth = Math.Min( availableHeight, width );

      // Tiles advance horizontally by `width + padding` per index. The text rectangle spans the
      // bottom `last_Height` of the tile.
      bounds = new RectangleF( m_CellBounds.X + ( i * ( width + padding ) ), m_CellBounds.Y, buttonWidth, totalHeight );
      textBounds = new RectangleF( bounds.X, bounds.Bottom - last_Height, width, last_Height );
    }

    /// <summary>
    /// Splits the cell width into `m_Num_X` columns and picks column `m_Num_Offset`. Example: width
    /// 300, 2 columns, offset 1 gives w = 150 and x = X + 150. Rows advance by `rowHeight` per
    /// index, and `spacing` is cut from each row's height to leave a gap.
    /// </summary>
    public void SetListBounds( RectangleF m_CellBounds, int i, float rowHeight, float iconWidth, float spacing, int m_Num_X = 1, int m_Num_Offset = 0 )
    {
      isListMode = true;

      float w = ( m_CellBounds.Width / m_Num_X );
      float x = m_CellBounds.X + ( m_Num_Offset * w );

      bounds = new RectangleF( x, m_CellBounds.Y + ( i * rowHeight ), w, rowHeight - spacing );
      // The label starts after the icon plus half the spacing.
      textBounds = new RectangleF( bounds.X + iconWidth + ( spacing / 2f ), bounds.Y, w - iconWidth - ( spacing / 2f ), bounds.Height );
    }

    public bool Contains( PointF m_Pt )
    {
      return HasBounds() && bounds.Contains( m_Pt );
    }

    /// <summary>
    /// Has no own bounds check and relies on `CanvasButton.Draw` skipping empty buttons. The label
    /// is vertically centred here.
    /// </summary>
    public void DrawPreview( Graphics graphics )
    {
      button.Draw( graphics, IsHovered, FillBrush, HoverBrush, Pens.LightSlateGray );
      DrawingHelper.DrawText( Name, textBounds, PreviewFont, Brushes.Black, graphics, Rhino.DocObjects.TextVerticalAlignment.Middle, Rhino.DocObjects.TextHorizontalAlignment.Left );
    }

    public void Draw( Graphics graphics )
    {
      if( !HasBounds() )
        return;

      // Files fill with `WhiteSmoke`, folders with the translucent sky-blue `FillBrush`.
      if( IsFile() )
      {
        button.Draw( graphics, IsHovered, Brushes.WhiteSmoke, HoverBrush, Pens.LightSlateGray );
      }
      else
      {
        button.Draw( graphics, IsHovered, FillBrush, HoverBrush, Pens.LightSlateGray );
      }

      // List labels are left-aligned; tile labels are centred under the icon.
      if( isListMode )
      {
        DrawingHelper.DrawText( Name, textBounds, ListFont, Brushes.Black, graphics, Rhino.DocObjects.TextVerticalAlignment.Bottom, Rhino.DocObjects.TextHorizontalAlignment.Left );
      }
      else
      {
        DrawingHelper.DrawText( Name, textBounds, TileFont, Brushes.Black, graphics, Rhino.DocObjects.TextVerticalAlignment.Bottom, Rhino.DocObjects.TextHorizontalAlignment.Center );
      }
    }
  }

  // Button에 사용하는 클래스
  internal class CanvasButton
  {
    public enum ButtonShape
    {
      File,
      Folder,
      Rounded,
      ArrowLeft,
      ArrowRight,
      None
    }

    private RectangleF bounds;
    private readonly CanvasButton.ButtonShape shape;
    public bool Selected;
    private GraphicsPath path;
    private GraphicsPath backgroundPath;

    [System.Runtime.CompilerServices.SpecialName]
    public static CanvasButton CreateEmpty()
    {
      // Empty bounds and the `None` shape make `Draw` and `Contains` no-ops.
      return new CanvasButton( RectangleF.Empty, CanvasButton.ButtonShape.None );
    }

    public CanvasButton( RectangleF bounds, CanvasButton.ButtonShape type )
    {
      this.bounds = bounds;
      shape = type;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool HasBounds()
    {
      return bounds != RectangleF.Empty;
    }

    public CanvasButton( float x, float y, float width, float height, CanvasButton.ButtonShape type )
    {
      bounds = new RectangleF( x, y, width, height );
      shape = type;
    }

    public void SetBounds( RectangleF new_Bound )
    {
      bounds = new_Bound;
    }

    /// <summary>
    /// The path is disposed but its reference is kept. Emptying the bounds makes every `Draw`
    /// overload return before touching it.
    /// </summary>
    public void Clear()
    {
      if( path != null )
        path.Dispose();

      bounds = RectangleF.Empty;
    }

    /// <summary>
    /// Only `Rounded` also builds a background path. `None` assigns no new path.
    /// </summary>
    public void CreatePath()
    {
      if( path != null )
        path.Dispose();

      switch( shape )
      {
        case CanvasButton.ButtonShape.File:
          path = DrawingHelper.CreateDocumentPath( bounds.X, bounds.Y, bounds.Width, bounds.Height );
          return;

        case CanvasButton.ButtonShape.Folder:
          path = DrawingHelper.CreateFolderPath( bounds );
          return;

        case CanvasButton.ButtonShape.Rounded:
          path = DrawingHelper.CreateHomePath( bounds, 4f );
          backgroundPath = GH_CapsuleRenderEngine.CreateRoundedRectangle( bounds, 1f );
          return;

        case CanvasButton.ButtonShape.ArrowLeft:
          path = DrawingHelper.CreateArrowPath( bounds, true );
          return;

        case CanvasButton.ButtonShape.ArrowRight:
          path = DrawingHelper.CreateArrowPath( bounds, false );
          return;
      }
    }

    /// <summary>
    /// Fills only, and swaps the fill brush for the hover brush while hovered.
    /// </summary>
    public void Draw( Graphics graphics, bool m_Hovering, Brush brush_Fill, Brush brush_Hover )
    {
      if( bounds.IsEmpty || path == null )
        return;

      graphics.FillPath( ( m_Hovering ) ? brush_Hover : brush_Fill, path );
    }

    /// <summary>
    /// Hovering changes only the background, which exists for `Rounded` buttons alone. The outline
    /// is drawn before the fill, so the fill covers the stroke's inner half.
    /// </summary>
    public void Draw( Graphics graphics, bool m_Hovering, Brush brush_Fill, Brush brush_Hover, Pen pen )
    {
      if( bounds.IsEmpty || path == null )
        return;

      if( ( backgroundPath != null ) && ( m_Hovering ) )
        graphics.FillPath( brush_Hover, backgroundPath );

      if( pen != null )
        graphics.DrawPath( pen, path );

      graphics.FillPath( brush_Fill, path );
    }

    /// <summary>
    /// The background is always painted, with the "up" brushes chosen by hover state. A black
    /// 1-unit outline is drawn, then the hover-dependent fill.
    /// </summary>
    public void Draw( Graphics graphics, bool m_Hovering, Brush brush_Fill, Brush brush_Hover, Brush brush_Up, Brush brush_Up_Hover )
    {
      if( bounds.IsEmpty || path == null )
        return;

      if( backgroundPath != null )
        graphics.FillPath( ( m_Hovering ) ? brush_Up_Hover : brush_Up, backgroundPath );

      graphics.DrawPath( new Pen( Color.Black, 1f ), path );
      graphics.FillPath( ( m_Hovering ) ? brush_Hover : brush_Fill, path );
    }

    public bool Contains( PointF m_Pt )
    {
      return !bounds.IsEmpty && bounds.Contains( m_Pt );
    }
  }
}
