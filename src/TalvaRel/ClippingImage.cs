/*
 * Draws and sizes the canvas box of a ClippingImage object: a resizable frame that shows the
 * owner's image scaled to fit, a placeholder card when the image has no content, the owner's
 * nickname in a tab at the top-left corner, and an optional label strip below the frame. Layout
 * clamps the frame between the minimum and maximum sizes, ties the height to the image's aspect
 * ratio when the owner is Locked, and sets imagebounds and labelbounds. Render, picking, tooltips
 * and double-clicks all read those two rectangles.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper;

namespace TalvaRel {
    /// <summary>
    /// Bounds cover only the frame; the label strip sits below Bounds, so picking and tooltips add
    /// it separately.
    /// </summary>
    public class ClippingImageAttributes : GH_ResizableAttributes<ClippingImage> {

        /// <summary>
        /// Area inside the frame where the image is drawn: Bounds shrunk by 2 units of padding on
        /// each side, then narrowed or shortened by Layout to match the image's aspect ratio.
        /// </summary>
        internal RectangleF imagebounds = new RectangleF();
        /// <summary>
        /// Label strip under the frame; empty when the owner has no RestoreView, which turns off
        /// its picking, tooltip and drawing.
        /// </summary>
        internal RectangleF labelbounds = new RectangleF();
        Font NicknameFont = default;
        Size LabelSize = default;


        public ClippingImageAttributes(ClippingImage owner) : base(owner) {
            Bounds = new RectangleF(Pivot, new SizeF(280f, 160f));
            // The label text does not change, so its size is measured once here, with the same
            // 5-point bold monospace font Render uses to draw it.
            NicknameFont = new Font(FontFamily.GenericMonospace, 5f, FontStyle.Bold);
            LabelSize = GH_FontServer.MeasureString(CanvasText.ExceptionMessageAuthor(), NicknameFont);
        }

        protected override Padding SizingBorders {
            get {
                return new Padding(6);
            }
        }

        /// <summary>
        /// Measured on each access, so the minimum width and the nickname tab follow nickname
        /// changes.
        /// </summary>
        Size NicknameSize { get => GH_FontServer.MeasureString(Owner.NickName, NicknameFont); }

        protected override Size MinimumSize {
            get {
                // At least 120 wide, or the nickname width plus 10 if that is larger, so the
                // nickname tab has room; a 150-wide nickname gives a 160 minimum.
                var width = Math.Max(120, NicknameSize.Width + 10);

                return new Size(width, 80);
            }
        }
        protected override Size MaximumSize {
            get {
                return Owner.Maximum;
            }
        }

        /// <summary>
        /// Neither grip is drawn, so the frame has no wire ends on either side.
        /// </summary>
        public override bool HasOutputGrip { get { return false; } }
        public override bool HasInputGrip => false;


        /// <summary>
        /// Builds a bitmap the size of imagebounds with s in dark gray, centered on a shadowed
        /// background; Render uses it as the placeholder card and disposes it after drawing.
        /// </summary>
        Bitmap CreateImageDisplay(string s) {
            var font = new Font(FontFamily.GenericMonospace, 10f, FontStyle.Bold);
            var txtsize = GH_FontServer.MeasureString(s, font);
            // A box 20 units larger than the measured text, centered in the area: a 100x14 text in
            // a 276x156 area gives a 120x34 box at (78, 61).
            Rectangle backrectangle = new Rectangle(
                (int)(0.5f * (imagebounds.Width - txtsize.Width - 20)),
                (int)(0.5f * (imagebounds.Height - txtsize.Height - 20)),
                txtsize.Width + 20, txtsize.Height + 20);
            StringFormat txtformat = new StringFormat() {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
            };
            Rectangle bounds = new Rectangle(0, 0, (int)imagebounds.Width, (int)imagebounds.Height);
            // 24-bit RGB has no alpha, so the whole area is painted, starting from the system
            // control color.
            Bitmap image = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format24bppRgb);
            var g = Graphics.FromImage(image);
            g.Clear(SystemColors.Control);
            Rectangle backshadow = new Rectangle(0, 0, (int)imagebounds.Width, (int)imagebounds.Height);
            GH_GraphicsUtil.ShadowRectangle(g, backshadow, 5, 50);
            g.DrawString(s, font, Brushes.DarkGray, backrectangle, txtformat);
            txtformat.Dispose();
            return image;
        }
        /// <summary>
        /// Works on a copy of the size: clamps height and then width into the MinimumSize to
        /// MaximumSize range, places the frame at Pivot, and derives imagebounds with 2 units of
        /// padding.
        /// </summary>
        protected override void Layout() {
            int padding = 2;
            SizeF bounds = Bounds.Size;
            if (bounds.Height < MinimumSize.Height) {
                bounds.Height = MinimumSize.Height;
            } else if (bounds.Height > MaximumSize.Height) {
                bounds.Height = MaximumSize.Height;
            }

            if (bounds.Width < MinimumSize.Width) {
                bounds.Width = MinimumSize.Width;
            } else if (bounds.Width > MaximumSize.Width) {
                bounds.Width = MaximumSize.Width;
            }

            Bounds = new RectangleF(Pivot, bounds);
            imagebounds = new RectangleF(Pivot.X + padding, Pivot.Y + padding, Bounds.Width - 2 * padding, Bounds.Height - 2 * padding);

            // Aspect fitting applies only to images wider than 10 pixels; narrower ones leave
            // imagebounds filling the frame.
            if (Owner.image.Size.Width > 10) {
                var sz = Owner.image.Size;
                // Height over width, e.g. 0.5 for a 400x200 image.
                var ratio = sz.Height / (float)sz.Width;
                if (Owner.Locked) {
                    // When Locked, the height follows the width so the inner area has the image's
                    // ratio: a 280-wide frame with ratio 0.5 becomes (280-4)*0.5+4 = 142 high.
                    // This runs after the clamp above, so the clamp does not apply to this height.
                    bounds.Height = (bounds.Width - 2 * padding) * ratio + 2 * padding;
                    Bounds = new RectangleF(Pivot, bounds);
                    imagebounds = new RectangleF(Pivot.X + padding, Pivot.Y + padding, Bounds.Width - 2 * padding, Bounds.Height - 2 * padding);
                }

                // Compares the image ratio with the area's ratio and shrinks one side so the image
                // fits undistorted, keeping the top-left corner. A 0.5 image in a 276x156 area
                // (about 0.565) takes the second branch: height becomes 276*0.5 = 138. Equal
                // ratios leave the area unchanged.
                float fillimage = imagebounds.Height / imagebounds.Width;
                SizeF newsize = imagebounds.Size;
                if (ratio > fillimage) {
                    newsize.Width = imagebounds.Height / ratio;
                    imagebounds.Size = newsize;
                } else if (ratio < fillimage) {
                    newsize.Height = imagebounds.Width * ratio;
                    imagebounds.Size = newsize;
                }

            }

            if (Owner.RestoreView != null) {
                // The strip hangs just below the frame, one unit in from its left edge, at the
                // size measured in the constructor.
                labelbounds = new RectangleF(new PointF(Bounds.Left + padding * 0.5f, Bounds.Bottom), LabelSize);
            } else
                labelbounds = RectangleF.Empty;



        }
        public override bool IsPickRegion(PointF point) {
            // The label lies outside Bounds, so it is tested here too, letting clicks and tooltips
            // reach it.
            return Bounds.Contains(point) || labelbounds.Contains(point);
        }

        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e) {

            if (labelbounds.Contains(point)) {
                e.Title = CanvasText.ExceptionMessageTooltipTitle();
                e.Text = CanvasText.ExceptionMessageOfRibbit();
            } else
                base.SetupTooltip(point, e);
        }
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) {
            // A left double-click on the label calls RecoverView; any other left double-click goes
            // to the owner's DoubleClick. Both are reported handled, and other buttons go to the
            // base handling.
            if (e.Button == MouseButtons.Left) {
                if (labelbounds.Contains(e.CanvasLocation)) {
                    Owner.RecoverView();
                    return GH_ObjectResponse.Handled;
                } else {
                    Owner.DoubleClick();
                    return GH_ObjectResponse.Handled;
                }
            } else
                return base.RespondToMouseDoubleClick(sender, e);
        }


        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) {
            // Everything is drawn on the Wires channel only; other channels draw nothing here.
            if (channel == GH_CanvasChannel.Wires) {
                // Fill and edge colors come from the skin palette, chosen by locked state and
                // selection; the brush and pen are made per call and disposed at the end.
                Brush backbrush = null;
                if (Owner.Locked)
                    if (Selected)
                        backbrush = new SolidBrush(GH_Skin.palette_locked_selected.Fill);
                    else
                        backbrush = new SolidBrush(GH_Skin.palette_locked_standard.Fill);
                else {
                    if (Selected)
                        backbrush = new SolidBrush(GH_Skin.palette_normal_selected.Fill);
                    else
                        backbrush = new SolidBrush(GH_Skin.palette_normal_standard.Fill);
                }

                Pen borderpen = null;
                if (Owner.Locked)
                    if (Selected)
                        borderpen = new Pen(GH_Skin.palette_locked_selected.Edge);
                    else
                        borderpen = new Pen(GH_Skin.palette_locked_standard.Edge);
                else {
                    if (Selected)
                        borderpen = new Pen(GH_Skin.palette_normal_selected.Edge);
                    else
                        borderpen = new Pen(GH_Skin.palette_normal_standard.Edge);
                }
                graphics.FillRectangle(backbrush, Bounds);

                var image = Owner.image;
                // An image exactly 2 pixels wide counts as empty and gets the placeholder card
                // instead.
                if (image.Size.Width == 2) {
                    using (var display = CreateImageDisplay(CanvasText.ExceptionMessageEmdash()))
                        graphics.DrawImage(display, imagebounds);
                    graphics.DrawRectangle(borderpen, imagebounds.X, imagebounds.Y, imagebounds.Width, imagebounds.Height);
                } else {

                    var interop = graphics.InterpolationMode;
                    // Bicubic filtering for the scaled image, with the previous mode restored
                    // afterwards so later drawing is not affected.
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(image, imagebounds);
                    graphics.InterpolationMode = interop;
                    graphics.DrawRectangle(borderpen, imagebounds.X, imagebounds.Y, imagebounds.Width, imagebounds.Height);


                    // Nickname text is white on locked objects and black otherwise.
                    var clr = Owner.Locked ? Brushes.White : Brushes.Black;

                    // The label strip is filled with the border color and drawn only when Layout
                    // gave it a size, and only beside a real image, not the placeholder.
                    if (!labelbounds.IsEmpty) {
                        graphics.FillRectangle(borderpen.Brush, labelbounds);
                        graphics.DrawString(CanvasText.ExceptionMessageAuthor(), NicknameFont, SystemBrushes.Control, labelbounds.Location);
                    }
                    var nn = Owner.NickName;
                    // The tab is skipped when the nickname equals the value of
                    // CanvasText.ExceptionMessageDoubleClick().
                    if (nn != CanvasText.ExceptionMessageDoubleClick()) {
                        // The tab starts one unit up and left of the image corner, sized to the
                        // nickname plus a small margin; it is filled with the background and edged
                        // only on its bottom and right, where it meets the image.
                        var sectionbounds = new RectangleF(imagebounds.X - 1, imagebounds.Y - 1, NicknameSize.Width + 4, NicknameSize.Height + 2);

                        StringFormat stringformatdisplay = new StringFormat() {
                            Alignment = StringAlignment.Near,
                            LineAlignment = StringAlignment.Near,
                            Trimming = StringTrimming.EllipsisCharacter,
                        };
                        graphics.FillRectangle(backbrush, sectionbounds);
                        graphics.DrawLines(borderpen, new[] {
                            new PointF( sectionbounds.Left+1, sectionbounds.Bottom ),
                            new PointF( sectionbounds.Right, sectionbounds.Bottom ),
                            new PointF( sectionbounds.Right, sectionbounds.Top +1)
                        });
                        sectionbounds.X += 2;
                        sectionbounds.Y += 2;
                        graphics.DrawString(nn, NicknameFont, clr, sectionbounds, stringformatdisplay);
                    }
                }
                // The outer border is drawn last, over both the image and the tab.
                graphics.DrawRectangle(borderpen, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);

                borderpen.Dispose();
                backbrush.Dispose();
            }
        }
    }
}
