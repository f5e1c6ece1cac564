/*
 * Draws a rounded info panel above the version component. The panel holds bullet text, the plugin
 * version and two clickable link lines, and it also shows the RhinoCommon version when
 * RhinoSettings.unitSystemIsNotCool is set. Layout computes the panel rectangle and the two link
 * hit rectangles from the component bounds. Render then paints the panel during the Wires channel
 * and passes every channel on to the base. Moving the mouse over a link sets buttonState and
 * expires the owner, so that line is redrawn in the hover brush. A mouse press on a link opens its
 * address. IsPickRegion and SetupTooltip test the same rectangles, so they rely on Layout having
 * run first.
 */
#region Using Statements

using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;

using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using Action = System.Action;
using Size = System.Drawing.Size;
using RenreTor.Rh;
using DialogResult = System.Windows.Forms.DialogResult;

#endregion

namespace RenreTor.cs
{
    internal class GetVersionAttributes : GH_ComponentAttributes
    {
        #region Field

        /// <summary>
        /// Kept so a change of hover state can expire the owner's solution and get the panel
        /// redrawn.
        /// </summary>
        GetVersion_9 owner;

        /// <summary>
        /// Panel area in canvas coordinates. It has the component's X and width, is 100 units tall
        /// and ends 10 units above the component's top edge.
        /// </summary>
        RectangleF buttonBounding;
        GraphicsPath panelCapsule;
        private readonly Font fontListItem = GH_FontServer.Small;
        /// <summary>
        /// Small fonts built from the small font family: 3pt for bullet and link lines, 4.5pt for
        /// subtitles.
        /// </summary>
        private readonly Font fontMiniText = new Font( GH_FontServer.Small.FontFamily, 3f );
        private readonly Font fontMicroText = new Font( GH_FontServer.Small.FontFamily, 4.5f );

        private readonly Pen outlinePen = Pens.DimGray;
        private readonly Brush panelBody = new SolidBrush( Color.FromArgb( 150, Color.WhiteSmoke ) );
        private readonly Brush normalText = Brushes.DimGray;
        private readonly Brush hoveredText = Brushes.DarkSlateBlue;

        /// <summary>
        /// Addresses are read once for the class, and the link labels below append them to their
        /// prefix text.
        /// </summary>
        private static readonly string githubAddress = Resource.GithubLocation;
        private static readonly string downloadAddress = Resource.DownloadLocation;

        private static readonly string githubText = Resource.GetVersionGithub + githubAddress;
        RectangleF githubRectangle;

        private static readonly string downloadText = Resource.GetVersionDownload + downloadAddress;
        RectangleF downloadRectangle;

        /// <summary>
        /// Hover state: 0 means no link, 1 the download line and 2 the githubAddress line. Render
        /// uses it to choose hoveredText for the matching line.
        /// </summary>
        private int buttonState = 0;

        #endregion Field

        #region Constructor

        public GetVersionAttributes( GetVersion_9 ownerParam ) : base( ownerParam ) { owner = ownerParam; }

        #endregion Constructor

        #region Layout

        protected override void Layout()
        {
            // Layout to get the size whatsoever.
            base.Layout();

            // Example: bounds at Y=200 with height 50 place the panel from Y=90 to Y=190, so it
            // sits wholly above the component with a 10-unit gap.
            buttonBounding = new RectangleF( ( Bounds.X ), ( Bounds.Y - 110 ), ( Bounds.Width ), 100 );
            panelCapsule = GH_CapsuleRenderEngine.CreateRoundedRectangle( buttonBounding, 2f );

            var githubSize = GH_FontServer.MeasureString( githubText, fontMiniText );
            // Hit rectangles are sized from the measured label text, so hover and click respond
            // only over the label and not the whole row. The offsets 81 and 89 match where Render
            // draws the two lines.
            githubRectangle = new RectangleF( buttonBounding.X + 7, buttonBounding.Y + 81, githubSize.Width, githubSize.Height );
            var downloadSize = GH_FontServer.MeasureString( downloadText, fontMiniText );
            downloadRectangle = new RectangleF( buttonBounding.X + 7, buttonBounding.Y + 89, downloadSize.Width, downloadSize.Height );
        }

        #endregion

        #region Render

        protected override void Render( GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel )
        {
            // The panel is painted only in the Wires channel. base.Render still runs for every
            // channel afterwards, so the component itself is drawn normally.
            if( channel == GH_CanvasChannel.Wires )
            {
                // Button Background
                graphics.FillPath( panelBody, panelCapsule );
                graphics.DrawPath( outlinePen, panelCapsule );

                // Button Icon
                DrawVersionIcon( graphics, Resource.VersionIconLayout );

                // Button Title
                graphics.DrawString( Resource.Version, fontListItem, Brushes.DimGray, buttonBounding.X + 5, buttonBounding.Y + 4, StringFormat.GenericDefault );

                // Button Content
                graphics.DrawString( Resource.VersionBullet, fontMiniText, normalText, buttonBounding.X + 7, buttonBounding.Y + 20, StringFormat.GenericDefault );
                graphics.DrawString( Resource.VersionBullet2, fontMiniText, normalText, buttonBounding.X + 7, buttonBounding.Y + 27, StringFormat.GenericDefault );

                // Custom Data/Description
                if( RhinoSettings.unitSystemIsNotCool )
                {
                    // The alternate title and the extra line with RhinoCommonVersionShort appear
                    // only when unitSystemIsNotCool is true.
                    graphics.DrawString( Resource.VersionDisabledTitle, fontMicroText, normalText, buttonBounding.X + 6, buttonBounding.Y + 40, StringFormat.GenericDefault );
                    graphics.DrawString( Resource.VersionBullet + RhinoSettings.GetPluginVersion(), fontMiniText, normalText, buttonBounding.X + 7, buttonBounding.Y + 51, StringFormat.GenericDefault );
                    graphics.DrawString( Resource.VersionBullet3 + RhinoSettings.RhinoCommonVersionShort, fontMiniText, normalText, buttonBounding.X + 7, buttonBounding.Y + 58, StringFormat.GenericDefault );
                }
                else
                {
                    graphics.DrawString( Resource.VersionNormalTitle, fontMicroText, normalText, buttonBounding.X + 6, buttonBounding.Y + 40, StringFormat.GenericDefault );
                    graphics.DrawString( Resource.VersionBullet + RhinoSettings.GetPluginVersion(), fontMiniText, normalText, buttonBounding.X + 7, buttonBounding.Y + 51, StringFormat.GenericDefault );
                }

                // Links                
                graphics.DrawString( Resource.VersionLinkToWebsite, fontMicroText, normalText, buttonBounding.X + 6, buttonBounding.Y + 69, StringFormat.GenericDefault );
                graphics.DrawString( Resource.VersionLinkHint, fontMiniText, normalText, buttonBounding.X + 60, buttonBounding.Y + 71, StringFormat.GenericDefault );
                // The brush follows buttonState, which RespondToMouseMove updates before the
                // redraw.
                graphics.DrawString( githubText, fontMiniText, buttonState == 2 ? hoveredText : normalText, githubRectangle, StringFormat.GenericDefault );
                graphics.DrawString( downloadText, fontMiniText, buttonState == 1 ? hoveredText : normalText, downloadRectangle, StringFormat.GenericDefault );
            }

            // Render outside base so it don't get hidden
            base.Render( canvas, graphics, channel );
        }

        private void DrawVersionIcon( Graphics graphics, Image iconLayout )
        {
            // Version Icon

            float gridWidth = iconLayout.Width * 0.3f;
            // The icon is scaled to 30% of the image size and placed 15 units in from the panel's
            // right edge and 5 below its top.
            float gridHeight = iconLayout.Height * 0.3f;

            // This sets the mode on the shared Graphics object, so it stays in effect for whatever
            // is drawn after the icon.
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            graphics.DrawImage( iconLayout,
                      (buttonBounding.Right - gridWidth - 15),
                      buttonBounding.Y + 5,
                      gridWidth,
                      gridHeight );
        }

        public override GH_ObjectResponse RespondToMouseMove( GH_Canvas sender, GH_CanvasMouseEvent e )
        {
            // The download rectangle is tested first, so it wins wherever the two rectangles
            // overlap.
            if( downloadRectangle.Contains( e.CanvasLocation ) )
            {
                // Only a change of state expires the owner, so moving within the same link does
                // not recompute again and again. ExpireSolution(true) makes the owner recompute,
                // which redraws the canvas with the new brush.
                if( buttonState != 1 )
                {
                    buttonState = 1;
                    owner.ExpireSolution( true );
                    return GH_ObjectResponse.Handled;
                }
                return base.RespondToMouseMove( sender, e );
            }
            if( githubRectangle.Contains( e.CanvasLocation ) )
            {
                if( buttonState != 2 )
                {
                    buttonState = 2;
                    owner.ExpireSolution( true );
                    return GH_ObjectResponse.Handled;
                }
                return base.RespondToMouseMove( sender, e );
            }
            // Leaving both links resets the highlight once. Later moves outside the links fall
            // through to the base.
            if( buttonState > 0 )
            {
                buttonState = 0;
                owner.ExpireSolution( true );
                return GH_ObjectResponse.Handled;
            }

            return base.RespondToMouseMove( sender, e );
        }

        public override GH_ObjectResponse RespondToMouseDown( GH_Canvas sender, GH_CanvasMouseEvent e )
        {
            // A press on a link opens its address and returns Release, so the base never handles
            // that press.
            if( downloadRectangle.Contains( e.CanvasLocation ) )
            {
                Process.Start( downloadAddress );
                return GH_ObjectResponse.Release;
            }
            if( githubRectangle.Contains( e.CanvasLocation ) )
            {
                Process.Start( githubAddress );
                return GH_ObjectResponse.Release;
            }
            return base.RespondToMouseDown( sender, e );
        }

        public override bool IsPickRegion( PointF point )
        {
            // Adds the floating panel to the area that counts as this object, so clicks and
            // tooltips above the component reach these attributes. Anywhere else, the base
            // decides.
            if( buttonBounding.Contains( point ) )
            {
                return true;
            }
            return base.IsPickRegion( point );
        }

        #endregion Render

        #region Tooltip

        public override void SetupTooltip( PointF canvasPoint, GH_TooltipDisplayEventArgs e )
        {
            // This function was called because the canvaspoint was contained within the bounds of our component.
            // Typically we want to just test the other bounds' themselves directly instead of simply setting a tooltip for the whole thing.
            if( downloadRectangle.Contains( canvasPoint ) )
            {
                // Link rectangles are checked before the whole panel because their rows lie inside
                // buttonBounding. Otherwise the panel tooltip would hide theirs.
                e.Title = Resource.GetVersionDownloadTooltip;
                return;
            }
            if( githubRectangle.Contains( canvasPoint ) )
            {
                e.Title = Resource.GetVersionGithubTooltip;
                return;
            }
            if( buttonBounding.Contains( canvasPoint ) )
            {
                e.Title = Resource.GetVersionPanelTooltip;
                return;
            }
            // Okay, no part has a tooltip on it, maybe just one layer up then?
            base.SetupTooltip( canvasPoint, e );
        }

        #endregion Tooltip
    }
}
