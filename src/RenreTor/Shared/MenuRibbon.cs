/*
 * Draws five help callouts around parts of a browser layout, each a rounded-off box with a small
 * arrow pointing at its target. Texts are fixed at construction according to the static
 * UsePrimaryText flag, Layout positions them from a BrowserLayout, and Draw paints them; both do
 * nothing unless Visible is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;
using RenreTor.GH_Dependency;

namespace RenreTor.Shared
{
    internal class MenuRibbon
    {
        /// <summary>
        /// A single callout: its text size is measured once in the constructor, Layout builds the
        /// outline path, and Draw paints it.
        /// </summary>
        private class Tip
        {
            public string Text;

            private readonly Font font;

            private readonly Brush textBrush = new SolidBrush(Color.FromArgb(230, 50, 50, 50));

            private readonly float width;

            private readonly float halfWidth;

            private readonly float height;

            /// <summary>
            /// Null until Layout has run with non-zero text size; Draw skips the tip while it is
            /// null.
            /// </summary>
            private GraphicsPath path;

            private PointF textLocation;

            private readonly Brush fillBrush = new SolidBrush(Color.FromArgb(230, 240, 240, 240));

            private readonly Pen outlinePen = new Pen(Color.Gray, 1f);

            private readonly float arrowSize = 3.5f;

            /// <summary>
            /// Width and height come from the measured text, so the box fits the text exactly with
            /// no padding.
            /// </summary>
            public Tip(string text, float fontSize)
            {
                Text = text;
                font = GH_FontServer.NewFont(GH_FontServer.Standard, fontSize);
                Size size = GH_FontServer.MeasureString(text, font);
                width = size.Width;
                halfWidth = width / 2f;
                this.height = size.Height;
            }

            /// <summary>
            /// Disposes any previous outline before building a new one, so Layout can be called on
            /// every resize.
            /// </summary>
            public void Layout(RectangleF rect, bool upWard)
            {
                if (path != null)
                {
                    path.Dispose();
                    path = null;
                }
                // Text that measures zero in either dimension gets no outline, so the tip is not
                // drawn.
                if (width * this.height > 0f)
                {
                    // The arrow tip sits at the horizontal centre of rect, arrowSize away from its
                    // top edge (upward) or bottom edge; with rect X 10, Width 40, Y 100 upward,
                    // the tip is at (30, 96.5).
                    float x = rect.X + rect.Width / 2f;
                    float y = (upWard ? (rect.Y - this.arrowSize) : (rect.Bottom + this.arrowSize));
                    path = new GraphicsPath();
                    if (upWard)
                    {
                        // Goes from the arrow tip to one arrow base corner, around the box, and
                        // back through the other base corner to the tip; the box spans from
                        // arrowSize to arrowSize plus height above the tip.
                        path.AddPolygon(new PointF[8]
                        {
                            new PointF(x, y),
                            new PointF(x - this.arrowSize, y - this.arrowSize),
                            new PointF(x - halfWidth, y - this.arrowSize),
                            new PointF(x - halfWidth, y - this.arrowSize - this.height),
                            new PointF(x + halfWidth, y - this.arrowSize - this.height),
                            new PointF(x + halfWidth, y - this.arrowSize),
                            new PointF(x + this.arrowSize, y - this.arrowSize),
                            new PointF(x, y)
                        });
                        textLocation = new PointF(x - halfWidth, y - this.arrowSize - this.height);
                    }
                    else
                    {
                        path.AddPolygon(new PointF[8]
                        {
                            new PointF(x, y),
                            new PointF(x + this.arrowSize, y + this.arrowSize),
                            new PointF(x + halfWidth, y + this.arrowSize),
                            new PointF(x + halfWidth, y + this.arrowSize + this.height),
                            new PointF(x - halfWidth, y + this.arrowSize + this.height),
                            new PointF(x - halfWidth, y + this.arrowSize),
                            new PointF(x - this.arrowSize, y + this.arrowSize),
                            new PointF(x, y)
                        });
                        // Text starts at the box's top-left corner, just past the arrow.
                        textLocation = new PointF(x - halfWidth, y + this.arrowSize);
                    }
                }
            }

            /// <summary>
            /// Paints fill, then outline, then text, so the text stays on top.
            /// </summary>
            public void Draw(Graphics graphics)
            {
                if (path != null)
                {
                    graphics.FillPath(this.fillBrush, path);
                    graphics.DrawPath(outlinePen, path);
                    graphics.DrawString(Text, font, textBrush, textLocation);
                }
            }
        }

        public bool Visible;

        /// <summary>
        /// Read when a MenuRibbon is built and also by HierarchyAndPath for its captions; changing
        /// it later does not affect tips already created.
        /// </summary>
        public static bool UsePrimaryText = true;

        private readonly Tip firstTip;

        private readonly Tip secondTip;

        private readonly Tip thirdTip;

        private readonly Tip fourthTip;

        private readonly Tip fifthTip;

        private readonly Tip[] tips;

        /// <summary>
        /// Font size handed to every tip.
        /// </summary>
        private readonly float tipFontSize = 4f;

        /// <summary>
        /// All five tips take their texts from one of two sets chosen by UsePrimaryText.
        /// </summary>
        public MenuRibbon()
        {
            if (UsePrimaryText)
            {
                firstTip = new Tip(a.ar.춌촒(), tipFontSize);
                secondTip = new Tip(a.ar.춌춃(), tipFontSize);
                this.thirdTip = new Tip(a.ar.춌쵬(), tipFontSize);
                this.fourthTip = new Tip(a.ar.춌촽(), tipFontSize);
                this.fifthTip = new Tip(a.ar.춌촦(), tipFontSize);
            }
            else
            {
                firstTip = new Tip(a.ar.춌촬(), tipFontSize);
                secondTip = new Tip(a.ar.춌쵶(), tipFontSize);
                this.thirdTip = new Tip(a.ar.춌쵳(), tipFontSize);
                this.fourthTip = new Tip(a.ar.춌촐(), tipFontSize);
                this.fifthTip = new Tip(a.ar.춌촣(), tipFontSize);
            }
            tips = new Tip[5] { firstTip, secondTip, this.thirdTip, this.fourthTip, this.fifthTip };
        }

        /// <summary>
        /// Upward tips point at the icon and the button bar, downward tips at the left button,
        /// title and right button; while Visible is false, nothing is laid out.
        /// </summary>
        public void Layout(BrowserLayout rect)
        {
            if (Visible)
            {
                firstTip.Layout(rect.IconBounds, upWard: true);
                secondTip.Layout(rect.LeftButtonBounds, upWard: false);
                this.thirdTip.Layout(rect.TitleBounds, upWard: false);
                this.fourthTip.Layout(rect.RightButtonBounds, upWard: false);
                this.fifthTip.Layout(rect.ButtonBarBounds, upWard: true);
            }
        }

        /// <summary>
        /// Tips that were never laid out, for example because Visible was set after the last
        /// Layout, are skipped by Tip.Draw.
        /// </summary>
        public void Draw(Graphics graphics)
        {
            if (Visible)
            {
                Tip[] array = tips;
                foreach (Tip tip in array)
                {
                    tip.Draw(graphics);
                }
            }
        }
    }
}
