using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RenreTor.Example;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.PersistentSettings;
using static System.IO.File;
using static System.IO.Path;
using static System.Math;
using static System.Windows.Forms.MouseButtons;

namespace Browser
{
    internal class FileBrowserAttributes : GH_Attributes<Example>
    {
        private readonly BrowserLayout layout = new BrowserLayout();
        private BrowserState state = BrowserState.Collapsed;
        internal FileBrowser browser;
        private readonly Example owner;
        private int pageIndex;
        private int pageSize;
        private string openLabel;
        private string saveLabel;
        private string pathText;
        private bool openDisabled;
        private bool saveDisabled;
        private bool showStepButtons;
        private bool savePressed;
        private bool openPressed;
        private readonly FilePreview preview = new FilePreview();
        private readonly IconButton refreshButton = new IconButton(RectangleF.Empty, IconButton.Kind.Refresh);
        private readonly IconButton previousPageButton = new IconButton(RectangleF.Empty, IconButton.Kind.Previous);
        private readonly IconButton nextPageButton = new IconButton(RectangleF.Empty, IconButton.Kind.Next);
        private readonly IconButton previousFileButton = new IconButton(RectangleF.Empty, IconButton.Kind.Previous);
        private readonly IconButton nextFileButton = new IconButton(RectangleF.Empty, IconButton.Kind.Next);
        private HelpPanel helpPanel = new HelpPanel();
        private readonly CanvasLabel helpLabel = new CanvasLabel(Strings.Text.HelpLabel());

        private readonly CanvasLabel languageLabel = new CanvasLabel(Strings.Text.LanguageLabel())
        {
            Spacing = 3.0f
        };

        private int pageCount = 1;
        private int badgeIndex;
        private readonly Brush selectedFill = new SolidBrush(Color.FromArgb(150, 255, 255, 255));
        private readonly Brush panelFill = new SolidBrush(Color.FromArgb(230, 255, 255, 255));
        private readonly Pen highlightPen = new Pen(Color.DodgerBlue, 2f);
        private readonly Pen outlinePen = new Pen(Color.Black);
        private readonly string[] badgeTexts = {Strings.Text.Badge1(), Strings.Text.Badge2(), Strings.Text.Badge3()};
        private readonly string[] badgeTextsAlt = {Strings.Text.Badge1Alt(), Strings.Text.Badge2Alt(), Strings.Text.Badge3Alt()};
        private readonly string noticeBadge = Strings.Text.NoticeBadge();
        private readonly string noticeBadgeAlt = Strings.Text.NoticeBadgeAlt();

        public FileBrowserAttributes(Example owner) : base(owner)
        {
            this.owner = owner;
            browser = new FileBrowser();
            ApplyLanguage();
        }

        internal void CollapseIfOutside(MouseEventArgs args)
        {
            if (state != BrowserState.Expanded)
                return;
            var gh_CanvasMouseEvent = new GH_CanvasMouseEvent(Instances.ActiveCanvas.Viewport, args);
            if (IsPickRegion(gh_CanvasMouseEvent.CanvasLocation))
                return;
            state = BrowserState.Collapsed;
            owner.ExpireSolution(true);
        }

        private bool IsSaveDisabled() => !owner.CanWrite || state == BrowserState.Expanded;

        private bool IsOpenDisabled() => !owner.CanRead;

        private bool ReadLanguageSetting() => RhinoAppSettings.GetBool(Strings.Text.LanguageSettingKey(), true);

        private void WriteLanguageSetting(bool value) => RhinoAppSettings.SetBool(Strings.Text.LanguageSettingKey(), value);

        private void ApplyLanguage()
        {
            if (ReadLanguageSetting())
            {
                HelpPanel.PrimaryLanguage = true;
                openLabel = Strings.Text.OpenLabel();
                saveLabel = Strings.Text.SaveLabel();
            }
            else
            {
                HelpPanel.PrimaryLanguage = false;
                openLabel = Strings.Text.OpenLabelAlt();
                saveLabel = Strings.Text.SaveLabelAlt();
            }

            browser.ClearCache();
            helpPanel = new HelpPanel();
        }

        protected override void Layout()
        {
            openDisabled = IsOpenDisabled();
            saveDisabled = IsSaveDisabled();
            Bounds = layout.Arrange(Pivot, browser.RecentCount());
            if (browser.IsEmpty())
            {
                state = BrowserState.Collapsed;
            }
            else
            {
                var num = 0;
                foreach (var item in browser.RecentItems())
                {
                    item.Arrange(layout.RecentArea, num, layout.RecentWidth, layout.RecentHeight, layout.RecentIndent, layout.Gap);
                    item.UpdateBounds();
                    num++;
                }
            }

            pathText = browser.DisplayPath();
            refreshButton.SetBounds(layout.RefreshArea);
            refreshButton.Show();
            showStepButtons = false;
            var size = GH_FontServer.MeasureString(GetBadgeText() + Strings.Text.BadgePadding(), FileEntry.SmallFont);
            layout.BadgeArea = new RectangleF(Bounds.Right - size.Width - 5f, Bounds.Top - size.Height, size.Width, size.Height);
            layout.BadgePath = GH_CapsuleRenderEngine.CreateRoundedRectangle(layout.BadgeArea, 2f, 2f, 0f, 0f);
            helpLabel.MoveTo(Pivot);
            languageLabel.MoveTo(new PointF(Pivot.X + 2f, helpLabel.Bounds.Bottom + 6f));
            int start;
            int end;
            int index;
            int row;
            int column;
            if (state == BrowserState.Expanded)
            {
                if (!browser.IsPending())
                    preview.Clear();
                if (browser.ParentButton() != null)
                {
                    browser.ParentButton().Arrange(layout.ParentArea, 0, layout.ParentArea.Height + layout.Gap, layout.ParentArea.Height, layout.Gap, 1, 0);
                    browser.ParentButton().UpdateBounds();
                }

                pageSize = layout.Rows * layout.Columns;
                pageCount = (int) Ceiling(browser.EntryCount() / (float) pageSize);
                if (pageIndex >= pageCount)
                    pageIndex = pageCount - 1;
                if (pageIndex < 0)
                    pageIndex = 0;
                start = pageIndex * pageSize;
                end = start + pageSize;
                browser.GetPage(start, end, out var visible, out var hidden);
                index = 0;
                foreach (var entry in visible)
                {
                    row = (int) Floor(index / (float) layout.Columns);
                    column = index % layout.Columns;
                    entry.Arrange(layout.GridArea, column, layout.CellSize, layout.CellSize - layout.Gap, layout.Gap, layout.Rows, row);
                    entry.UpdateBounds();
                    index++;
                }

                foreach (var entry in hidden)
                    entry.Hide();
                if (pageIndex > 0)
                {
                    previousPageButton.SetBounds(layout.PreviousPageArea);
                    previousPageButton.Show();
                }
                else
                {
                    previousPageButton.Hide();
                }

                if (pageIndex < pageCount - 1)
                {
                    nextPageButton.SetBounds(layout.NextPageArea);
                    nextPageButton.Show();
                }
                else
                {
                    nextPageButton.Hide();
                }
            }
            else
            {
                preview.Clear();
                if (owner.CanWrite && owner.CanRead && pageSize > 1)
                    showStepButtons = true;
            }

            if (showStepButtons)
            {
                var previousFile = browser.PreviousFile();
                int hasPrevious;
                if (previousFile == null)
                {
                    hasPrevious = 0;
                }
                else
                {
                    previousFile.IsFile();
                    hasPrevious = 1;
                }

                if (hasPrevious != 0)
                {
                    previousFileButton.SetBounds(layout.PreviousFileArea);
                    previousFileButton.Show();
                }
                else
                {
                    previousFileButton.Hide();
                }

                var nextFile = browser.NextFile();
                int hasNext;
                if (nextFile == null)
                {
                    hasNext = 0;
                }
                else
                {
                    nextFile.IsFile();
                    hasNext = 1;
                }

                if (hasNext != 0)
                {
                    nextFileButton.SetBounds(layout.NextFileArea);
                    nextFileButton.Show();
                }
                else
                {
                    nextFileButton.Hide();
                }
            }

            if (helpPanel.Visible)
            {
                helpPanel.Arrange(layout);
            }
        }

        protected override void Render(
            GH_Canvas canvas,
            Graphics graphics,
            GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Wires)
                return;
            var gh_Capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.White);
            var gh_PaletteStyle = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.White, Selected, false, false);
            if (GH_Canvas.ZoomFadeLow >= 5)
            {
                Brush brush = new SolidBrush(gh_PaletteStyle.Edge);
                graphics.FillPath(brush, layout.BadgePath);
                graphics.DrawString(GetBadgeText(), FileEntry.SmallFont, Brushes.White, layout.BadgeArea.X + 0.5f, layout.BadgeArea.Y);
            }

            gh_Capsule.Render(graphics, gh_PaletteStyle);
            gh_Capsule.Dispose();
            if (GH_Canvas.ZoomFadeLow >= 1)
            {
                CanvasDraw.DrawButton(layout.OpenArea, openPressed, canvas, graphics, Selected, openDisabled);
                CanvasDraw.DrawButton(layout.SaveArea, savePressed, canvas, graphics, Selected, saveDisabled);
                graphics.FillPath(Selected ? selectedFill : panelFill, layout.HeaderPath);
            }

            if (GH_Canvas.ZoomFadeLow >= 5)
            {
                graphics.DrawString(openLabel, GH_FontServer.LargeAdjusted, openDisabled ? Brushes.LightGray : Brushes.White, layout.OpenArea.X + 2f,
                    layout.OpenArea.Y + 1f);
                graphics.DrawString(saveLabel, GH_FontServer.LargeAdjusted, saveDisabled ? Brushes.LightGray : Brushes.White, layout.SaveArea.X + 2f,
                    layout.SaveArea.Y + 1f);
                refreshButton.Render(graphics, refreshButton.Hovered, Brushes.White, Brushes.WhiteSmoke, highlightPen);
                graphics.DrawString(helpLabel.Text, helpLabel.GetFont(), helpLabel.Brush, helpLabel.Bounds);
                graphics.DrawString(languageLabel.Text, languageLabel.GetFont(), languageLabel.Brush, languageLabel.Bounds);
                Brush brush2 = Brushes.Black;
                if (browser.IsPending())
                    brush2 = Brushes.Silver;
                graphics.DrawString(pathText, GH_FontServer.StandardAdjusted, brush2, layout.PathArea.X + 4f, layout.PathArea.Y + 3f);
                foreach (var entry in browser.RecentItems())
                    entry.Render(graphics);
                if (showStepButtons)
                {
                    previousFileButton.Render(graphics, previousFileButton.Hovered, Brushes.Gray, Brushes.DodgerBlue);
                    nextFileButton.Render(graphics, nextFileButton.Hovered, Brushes.Gray, Brushes.DodgerBlue);
                }

                if (state == BrowserState.Expanded)
                {
                    graphics.FillPath(panelFill, layout.BrowserPath);
                    graphics.DrawPath(outlinePen, layout.BrowserPath);
                    CanvasDraw.DrawText(string.Format(Strings.Text.PageFormat(), pageIndex + 1, Max(1, pageCount)), layout.PageLabelArea, FileEntry.PageFont,
                        Brushes.DimGray, graphics, TextVerticalAlignment.Middle, TextHorizontalAlignment.Right);
                    if (browser.ParentButton() != null)
                        browser.ParentButton().RenderButton(graphics);
                    foreach (var entry in browser.PageEntries())
                        entry.Render(graphics);
                    nextPageButton.Render(graphics, nextPageButton.Hovered, Brushes.DimGray, Brushes.DodgerBlue);
                    previousPageButton.Render(graphics, previousPageButton.Hovered, Brushes.DimGray, Brushes.DodgerBlue);
                    if (preview.IsVisible())
                    {
                        graphics.DrawImage(preview.Image(), layout.PreviewArea);
                        graphics.DrawRectangle(outlinePen, layout.PreviewArea.X, layout.PreviewArea.Y, layout.PreviewArea.Width, layout.PreviewArea.Height);
                    }
                }
            }
            else
            {
                state = BrowserState.Collapsed;
            }

            if (helpPanel.Visible)
                helpPanel.Render(graphics);
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var canvasLocation = e.CanvasLocation;
            if (e.Button == Left && state == BrowserState.Expanded)
                foreach (var entry in browser.PageEntries())
                {
                    if (!entry.Contains(canvasLocation))
                        continue;
                    if (entry.IsFile())
                    {
                        if (Exists(entry.GetPath()))
                        {
                            browser.SetCurrentFile(entry);
                            owner.CheckReadWriteState();
                            owner.Open();
                        }
                        else
                        {
                            browser.Reload();
                        }
                    }

                    break;
                }

            return GH_ObjectResponse.Handled;
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button != Left)
                return base.RespondToMouseDown(sender, e);
            openDisabled = IsOpenDisabled();
            saveDisabled = IsSaveDisabled();
            var canvasLocation = e.CanvasLocation;
            if (helpLabel.Bounds.Contains(canvasLocation))
            {
                helpPanel.Visible = true;
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            helpPanel.Visible = false;
            if (languageLabel.Bounds.Contains(canvasLocation))
            {
                WriteLanguageSetting(!HelpPanel.PrimaryLanguage);
                ApplyLanguage();
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            if (preview.IsVisible() && layout.PreviewArea.Contains(canvasLocation))
            {
                state = BrowserState.Collapsed;
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            if (!saveDisabled && layout.SaveArea.Contains(canvasLocation))
            {
                savePressed = true;
                sender.Refresh();
                return GH_ObjectResponse.Capture;
            }

            if (!openDisabled && layout.OpenArea.Contains(canvasLocation))
            {
                openPressed = true;
                sender.Refresh();
                return GH_ObjectResponse.Capture;
            }

            if (layout.BadgeArea.Contains(canvasLocation))
            {
                badgeIndex++;
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            if (refreshButton.Contains(canvasLocation))
            {
                browser.ClearCache();
                ExpireLayout();
                sender.Refresh();
                browser.Rescan();
                return GH_ObjectResponse.Handled;
            }

            if (layout.RecentArea.Contains(canvasLocation))
            {
                foreach (var entry in browser.RecentItems())
                {
                    if (!entry.Contains(canvasLocation))
                        continue;
                    if (entry.Exists())
                    {
                        browser.Navigate(entry);
                        browser.Reload();
                        state = BrowserState.Expanded;
                    }
                    else
                    {
                        browser.ClearCache();
                        browser.OpenDirectory(browser.RootDirectory());
                    }

                    ExpireLayout();
                    sender.Refresh();
                    return GH_ObjectResponse.Handled;
                }

                browser.ClearCache();
                if (state == BrowserState.Expanded)
                {
                    state = BrowserState.Collapsed;
                    ExpireLayout();
                    sender.Refresh();
                    return GH_ObjectResponse.Handled;
                }

                ExpireLayout();
                sender.Refresh();
            }
            else
            {
                if (layout.PathArea.Contains(canvasLocation))
                {
                    if (state == BrowserState.Expanded)
                        state = BrowserState.Collapsed;
                    else
                        state = BrowserState.Expanded;
                    ExpireLayout();
                    sender.Refresh();
                    return GH_ObjectResponse.Capture;
                }

                if (state == BrowserState.Expanded)
                {
                    if (Bounds.Contains(canvasLocation))
                    {
                        state = BrowserState.Collapsed;
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }

                    if (browser.ParentButton() != null && browser.ParentButton().Contains(canvasLocation) && browser.CurrentDirectory() != browser.RootDirectory())
                    {
                        var fullName = Directory.GetParent(browser.CurrentDirectory()).FullName;
                        browser.OpenDirectory(fullName);
                        browser.Reload();
                        ExpireLayout();
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }

                    foreach (var entry in browser.PageEntries())
                    {
                        if (!entry.Contains(canvasLocation))
                            continue;
                        if (entry.IsFile())
                        {
                            browser.SetCurrentFile(entry);
                            preview.Load(browser);
                            owner.CheckReadWriteState();
                        }
                        else
                        {
                            browser.Navigate(entry);
                            browser.Reload();
                        }

                        ExpireLayout();
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }

                    if (layout.PreviousPageArea.Contains(canvasLocation))
                    {
                        pageIndex--;
                        ExpireLayout();
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }

                    if (layout.NextPageArea.Contains(canvasLocation))
                    {
                        pageIndex++;
                        ExpireLayout();
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }
                }
            }

            if (!showStepButtons)
                return base.RespondToMouseDown(sender, e);
            if (layout.PreviousFileArea.Contains(canvasLocation))
            {
                StepToPreviousFile();
                return GH_ObjectResponse.Handled;
            }

            if (!layout.NextFileArea.Contains(canvasLocation))
                return base.RespondToMouseDown(sender, e);
            StepToNextFile();
            return GH_ObjectResponse.Handled;
        }

        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var location = e.CanvasLocation;
            var hovered = refreshButton.Contains(location);
            if (hovered != refreshButton.Hovered)
            {
                refreshButton.Hovered = hovered;
                sender.Refresh();
                return GH_ObjectResponse.Capture;
            }

            return base.RespondToMouseMove(sender, e);
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (openPressed)
            {
                owner.Open();
                openPressed = false;
                state = BrowserState.Collapsed;
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            if (savePressed)
            {
                owner.Save();
                browser.Reload();
                savePressed = false;
                state = BrowserState.Collapsed;
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            return base.RespondToMouseUp(sender, e);
        }

        private void StepToPreviousFile()
        {
            if (!browser.HasPreviousFile())
                return;
            browser.SetCurrentFile(browser.PreviousFile());
            owner.Open();
            state = BrowserState.Collapsed;
        }

        private void StepToNextFile()
        {
            if (!browser.HasNextFile())
                return;
            browser.SetCurrentFile(browser.NextFile());
            owner.Open();
            state = BrowserState.Collapsed;
        }

        public override bool IsPickRegion(PointF point)
        {
            if (preview.IsVisible() && layout.PreviewArea.Contains(point))
                return true;
            if (state == BrowserState.Expanded)
                return Bounds.Contains(point) || layout.BrowserArea.Contains(point) || layout.BadgeArea.Contains(point);
            return showStepButtons ? Bounds.Contains(point) || layout.NextFileArea.Contains(point) || layout.PreviousFileArea.Contains(point) || layout.BadgeArea.Contains(point) : Bounds.Contains(point) || layout.BadgeArea.Contains(point);
        }

        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            if (layout.RefreshArea.Contains(point))
            {
                e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.RefreshTitle() : Strings.Text.RefreshTitleAlt();
                e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.RefreshText() : Strings.Text.RefreshTextAlt();
            }
            else if (layout.RecentArea.Contains(point))
            {
                e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.RecentTitle() : Strings.Text.RecentTitleAlt();
                e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.RecentText() : Strings.Text.RecentTextAlt();
            }
            else if (layout.OpenArea.Contains(point))
            {
                e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.OpenTitle() : Strings.Text.OpenTitleAlt();
                e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.OpenText() : Strings.Text.OpenTextAlt();
            }
            else if (layout.SaveArea.Contains(point))
            {
                e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.SaveTitle() : Strings.Text.SaveTitleAlt();
                e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.SaveText() : Strings.Text.SaveTextAlt();
            }
            else if (layout.PathArea.Contains(point))
            {
                e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.PathTitle() : Strings.Text.PathTitleAlt();
                e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.PathText() : Strings.Text.PathTextAlt();
            }
            else if (state == BrowserState.Expanded)
            {
                if (layout.ParentArea.Contains(point))
                {
                    e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.ParentTitle() : Strings.Text.ParentTitleAlt();
                    e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.ParentText() : Strings.Text.ParentTextAlt();
                }
                else if (layout.PreviousPageArea.Contains(point))
                {
                    e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.PreviousPageTitle() : Strings.Text.PreviousPageAlt();
                    e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.PreviousPageText() : Strings.Text.PreviousPageAlt();
                }
                else if (layout.NextPageArea.Contains(point))
                {
                    e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.NextPageTitle() : Strings.Text.NextPageAlt();
                    e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.NextPageText() : Strings.Text.NextPageAlt();
                }
                else
                {
                    e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.BrowserTitle() : Strings.Text.BrowserTitleAlt();
                    e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.BrowserText() : Strings.Text.BrowserTextAlt();
                }
            }
            else if (layout.NextFileArea.Contains(point))
            {
                e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.NextFileTitle() : Strings.Text.NextFileTitleAlt();
                e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.NextFileText() : Strings.Text.NextFileTextAlt();
            }
            else if (layout.PreviousFileArea.Contains(point))
            {
                e.Title = HelpPanel.PrimaryLanguage ? Strings.Text.PreviousFileTitle() : Strings.Text.PreviousFileTitleAlt();
                e.Text = HelpPanel.PrimaryLanguage ? Strings.Text.PreviousFileText() : Strings.Text.PreviousFileTextAlt();
            }
            else
            {
                base.SetupTooltip(point, e);
            }
        }

        private string GetBadgeText()
        {
            if (badgeIndex > badgeTexts.Length - 1)
                badgeIndex = 0;
            if (VersionInfo.UpdateAvailable && badgeIndex == 0)
            {
                if (HelpPanel.PrimaryLanguage)
                    return noticeBadge;
                return noticeBadgeAlt;
            }

            if (HelpPanel.PrimaryLanguage)
                return badgeTexts[badgeIndex];
            return badgeTextsAlt[badgeIndex];
        }
    }
}
