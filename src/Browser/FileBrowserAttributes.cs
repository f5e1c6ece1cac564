/*
 * Draws and drives a canvas widget for a Grasshopper component that browses folders and files and
 * triggers the owner's Open and Save. Layout recomputes every rectangle from the BrowserLayout and
 * the HierarchyAndPath contents. Render paints from those stored rectangles. The mouse handlers
 * change the state, page or selection and then call ExpireLayout, so the next Layout picks the
 * change up. Shared state is the collapsed/expanded flag, the page index and the open/save pressed
 * flags; Open and Save run on mouse-up, after a mouse-down that returned Capture. The language
 * choice lives in a persistent Rhino setting and in the static MenuRibbon.UsePrimaryText, which
 * labels, badges and tooltips read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RenreTor.Example;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Rhino.DocObjects;
using static Rhino.PersistentSettings;
using RenreTor.GH_Dependency;
using RenreTor.Helper.GH.Internal;
using RenreTor.Shared;
using static System.IO.File;
using static System.IO.Path;
using static System.Math;
using static System.Windows.Forms.MouseButtons;

namespace Browser
{
    /// <summary>
    /// UI attributes for an Example owner, which supplies CanRead/CanWrite, Open, Save,
    /// CheckReadWriteState and ExpireSolution; all widget state is kept here.
    /// </summary>
    internal class FileBrowserAttributes : GH_Attributes<Example>
    {
        /// <summary>
        /// Holds every rectangle and path used for drawing and hit tests; UpdateLayout in Layout
        /// recomputes them from the pivot, so they are only current after a layout pass.
        /// </summary>
        private readonly BrowserLayout layout = new BrowserLayout();
        /// <summary>
        /// Starts collapsed. Layout forces Collapsed when the browser has nothing to show, and
        /// Render does so when the canvas is zoomed out below fade level 1.
        /// </summary>
        private BrowserState state = BrowserState.Collapsed;
        internal HierarchyAndPath browser;
        private readonly Example owner;
        /// <summary>
        /// Zero-based page of the item grid; clicks move it by one without bounds checks, and
        /// Layout clamps it into the valid range.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// Items per page, assigned only in the expanded branch of Layout, so it stays 0 until the
        /// browser has been expanded once.
        /// </summary>
        private int pageSize;
        private string openLabel;
        private string saveLabel;
        private string pathText;
        /// <summary>
        /// Snapshots of the owner's read/write ability, refreshed in Layout and on each left
        /// mouse-down; Render greys the button labels from them.
        /// </summary>
        private bool openDisabled;
        private bool saveDisabled;
        private bool showStepButtons;
        /// <summary>
        /// Set on mouse-down over the save or open button and consumed in RespondToMouseUp, where
        /// the actual Save or Open happens.
        /// </summary>
        private bool savePressed;
        private bool openPressed;
        /// <summary>
        /// Thumbnail of the selected file, drawn in PinBounds while expanded; clicking it collapses
        /// the browser.
        /// </summary>
        private readonly MenuCanvas preview = new MenuCanvas();
        private readonly CanvasButton refreshButton = new CanvasButton(RectangleF.Empty, CanvasButton.ButtonShape.Rounded);
        private readonly CanvasButton previousPageButton = new CanvasButton(RectangleF.Empty, CanvasButton.ButtonShape.ArrowLeft);
        private readonly CanvasButton nextPageButton = new CanvasButton(RectangleF.Empty, CanvasButton.ButtonShape.ArrowRight);
        private readonly CanvasButton previousFileButton = new CanvasButton(RectangleF.Empty, CanvasButton.ButtonShape.ArrowLeft);
        private readonly CanvasButton nextFileButton = new CanvasButton(RectangleF.Empty, CanvasButton.ButtonShape.ArrowRight);
        /// <summary>
        /// Not readonly because ApplyLanguage replaces it with a new instance.
        /// </summary>
        private MenuRibbon helpPanel = new MenuRibbon();
        private readonly SubMenu helpLabel = new SubMenu(Strings.Text.HelpLabel());

        private readonly SubMenu languageLabel = new SubMenu(Strings.Text.LanguageLabel())
        {
            FontSize = 3.0f
        };

        /// <summary>
        /// Recomputed in each expanded Layout; the page label shows at least 1 through Max.
        /// </summary>
        private int pageCount = 1;
        /// <summary>
        /// Click counter for the badge; GetBadgeText wraps it back to 0 once it passes the last
        /// entry.
        /// </summary>
        private int badgeIndex;
        private readonly Brush selectedFill = new SolidBrush(Color.FromArgb(150, 255, 255, 255));
        private readonly Brush panelFill = new SolidBrush(Color.FromArgb(230, 255, 255, 255));
        private readonly Pen highlightPen = new Pen(Color.DodgerBlue, 2f);
        private readonly Pen outlinePen = new Pen(Color.Black);
        /// <summary>
        /// Parallel arrays: badgeIndex is bounded by badgeTexts and then also indexes
        /// badgeTextsAlt, so both must keep the same length.
        /// </summary>
        private readonly string[] badgeTexts = {Strings.Text.Badge1(), Strings.Text.Badge2(), Strings.Text.Badge3()};
        private readonly string[] badgeTextsAlt = {Strings.Text.Badge1Alt(), Strings.Text.Badge2Alt(), Strings.Text.Badge3Alt()};
        private readonly string noticeBadge = Strings.Text.NoticeBadge();
        private readonly string noticeBadgeAlt = Strings.Text.NoticeBadgeAlt();

        /// <summary>
        /// Keeps its own reference to the owner besides the base one. The browser must exist before
        /// ApplyLanguage, which sets the labels and loads the root folders.
        /// </summary>
        public FileBrowserAttributes(Example owner) : base(owner)
        {
            this.owner = owner;
            browser = new HierarchyAndPath();
            ApplyLanguage();
        }

        /// <summary>
        /// Collapses an expanded browser when a raw WinForms mouse event lands outside the pick
        /// region. Wrapping the event with the active canvas viewport turns control coordinates
        /// into canvas coordinates, which is what IsPickRegion tests. ExpireSolution(true) then
        /// recomputes the owner.
        /// </summary>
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

        /// <summary>
        /// Saving is blocked while the browser is expanded as well as when the owner cannot write.
        /// </summary>
        private bool IsSaveDisabled() => !owner.CanWrite || state == BrowserState.Expanded;

        private bool IsOpenDisabled() => !owner.CanRead;

        /// <summary>
        /// A missing setting reads as true, so the primary language is the default.
        /// </summary>
        private bool ReadLanguageSetting() => RhinoAppSettings.GetBool(Strings.Text.LanguageSettingKey(), true);

        private void WriteLanguageSetting(bool value) => RhinoAppSettings.SetBool(Strings.Text.LanguageSettingKey(), value);

        /// <summary>
        /// Pushes the stored language choice into the static MenuRibbon.UsePrimaryText, shared by
        /// every instance, and into the open/save labels. It then reloads the root folders and
        /// rebuilds the help panel, so toggling the language also refreshes the root list and drops
        /// the old panel object.
        /// </summary>
        private void ApplyLanguage()
        {
            if (ReadLanguageSetting())
            {
                MenuRibbon.UsePrimaryText = true;
                openLabel = Strings.Text.OpenLabel();
                saveLabel = Strings.Text.SaveLabel();
            }
            else
            {
                MenuRibbon.UsePrimaryText = false;
                openLabel = Strings.Text.OpenLabelAlt();
                saveLabel = Strings.Text.SaveLabelAlt();
            }

            browser.LoadRootFolders();
            helpPanel = new MenuRibbon();
        }

        /// <summary>
        /// Rebuilds all geometry in a fixed order: first the overall bounds and the root tiles,
        /// then the badge and labels, then the expanded grid or the step arrows, and last the help
        /// panel. Grasshopper runs it after ExpireLayout, and every mouse handler that changes
        /// state, page or selection relies on that to keep Render and the hit tests consistent.
        /// </summary>
        protected override void Layout()
        {
            openDisabled = IsOpenDisabled();
            saveDisabled = IsSaveDisabled();
            // All later reads of layout members depend on this call, which sizes Bounds from the
            // pivot and the root folder count.
            Bounds = layout.UpdateLayout(Pivot, browser.RootFolderCount());
            // With no content the browser cannot stay expanded.
            if (browser.IsEmpty())
            {
                state = BrowserState.Collapsed;
            }
            else
            {
                var num = 0;
                foreach (var item in browser.RootFolders())
                {
                    // num is the tile's slot in the button bar, counted from 0 in RootFolders
                    // order.
                    item.SetTileBounds(layout.ButtonBarBounds, num, layout.ButtonWidth, layout.ButtonHeight, layout.ItemSpacing, layout.Padding);
                    item.CreateButton();
                    num++;
                }
            }

            pathText = browser.SelectedName();
            refreshButton.SetBounds(layout.IconBounds);
            refreshButton.CreatePath();
            showStepButtons = false;
            // The badge is sized from its current text plus padding and sits above the capsule:
            // its bottom is on Bounds.Top and its right edge is 5 units in from Bounds.Right.
            // Clicking the badge changes its text, so each click needs a new layout.
            var size = GH_FontServer.MeasureString(GetBadgeText() + Strings.Text.BadgePadding(), BrowserItem.TileFont);
            layout.ExtraBounds = new RectangleF(Bounds.Right - size.Width - 5f, Bounds.Top - size.Height, size.Width, size.Height);
            layout.ExtraPath = GH_CapsuleRenderEngine.CreateRoundedRectangle(layout.ExtraBounds, 2f, 2f, 0f, 0f);
            helpLabel.Layout(Pivot);
            // The language label is placed 6 units below the help label and 2 right of the pivot,
            // so the help label must be laid out first.
            languageLabel.Layout(new PointF(Pivot.X + 2f, helpLabel.Bounds.Bottom + 6f));
            int start;
            int end;
            int index;
            int row;
            int column;
            if (state == BrowserState.Expanded)
            {
                // Without a selected file there is no thumbnail to keep.
                if (!browser.HasSelection())
                    preview.ClearPreview();
                if (browser.CurrentFolder() != null)
                {
                    browser.CurrentFolder().SetListBounds(layout.LeftTabBounds, 0, layout.LeftTabBounds.Height + layout.Padding, layout.LeftTabBounds.Height, layout.Padding, 1, 0);
                    browser.CurrentFolder().CreateButton();
                }

                // Example: RowCount 3 and ColumnCount 4 give pageSize 12, and 23 items give
                // pageCount Ceiling(1.92) = 2. With no items pageCount is 0; pageIndex is first
                // set to -1 and then raised to 0, so the two clamps must stay in this order.
                pageSize = layout.RowCount * layout.ColumnCount;
                pageCount = (int) Ceiling(browser.ItemCount() / (float) pageSize);
                if (pageIndex >= pageCount)
                    pageIndex = pageCount - 1;
                if (pageIndex < 0)
                    pageIndex = 0;
                // start and end bound the slice handed to SplitItems; page index 1 of the example
                // gives 12 and 24.
                start = pageIndex * pageSize;
                end = start + pageSize;
                // Items outside the slice come back in hidden and get ClearBounds instead of a
                // cell.
                browser.SplitItems(start, end, out var visible, out var hidden);
                index = 0;
                foreach (var entry in visible)
                {
                    // Items fill row by row: with 4 columns, index 5 lands in row 1, column 1.
                    row = (int) Floor(index / (float) layout.ColumnCount);
                    column = index % layout.ColumnCount;
                    entry.SetListBounds(layout.GridBounds, column, layout.CellHeight, layout.CellHeight - layout.Padding, layout.Padding, layout.RowCount, row);
                    entry.CreateButton();
                    index++;
                }

                foreach (var entry in hidden)
                    entry.ClearBounds();
                // Each page arrow is laid out only when a page exists in that direction, and is
                // cleared otherwise.
                if (pageIndex > 0)
                {
                    previousPageButton.SetBounds(layout.LeftScrollBounds);
                    previousPageButton.CreatePath();
                }
                else
                {
                    previousPageButton.Clear();
                }

                if (pageIndex < pageCount - 1)
                {
                    nextPageButton.SetBounds(layout.RightScrollBounds);
                    nextPageButton.CreatePath();
                }
                else
                {
                    nextPageButton.Clear();
                }
            }
            else
            {
                // Collapsed: the thumbnail is dropped, and the file step arrows are offered only
                // when the owner can both read and write and a page holds more than one item.
                preview.ClearPreview();
                if (owner.CanWrite && owner.CanRead && pageSize > 1)
                    showStepButtons = true;
            }

            if (showStepButtons)
            {
                // The previous and next arrows are each laid out only when Previous or Next
                // returns an item.
                var previousFile = browser.Previous();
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
                    previousFileButton.SetBounds(layout.PreviousArrowBounds);
                    previousFileButton.CreatePath();
                }
                else
                {
                    previousFileButton.Clear();
                }

                var nextFile = browser.Next();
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
                    nextFileButton.SetBounds(layout.NextArrowBounds);
                    nextFileButton.CreatePath();
                }
                else
                {
                    nextFileButton.Clear();
                }
            }

            if (helpPanel.Visible)
            {
                helpPanel.Layout(layout);
            }
        }

        /// <summary>
        /// Paints everything in one pass on the Wires channel and returns for every other channel.
        /// Nothing is measured here: it reads the rectangles and paths Layout stored, so drawing
        /// after a change without ExpireLayout shows the old geometry. Detail appears by zoom: the
        /// buttons and title fill from ZoomFadeLow 1, and text, tiles and the expanded panel from
        /// 5.
        /// </summary>
        protected override void Render(
            GH_Canvas canvas,
            Graphics graphics,
            GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Wires)
                return;
            var gh_Capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.White);
            var gh_PaletteStyle = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.White, Selected, false, false);
            // The badge takes the capsule's edge colour and is drawn before the capsule.
            if (GH_Canvas.ZoomFadeLow >= 5)
            {
                Brush brush = new SolidBrush(gh_PaletteStyle.Edge);
                graphics.FillPath(brush, layout.ExtraPath);
                graphics.DrawString(GetBadgeText(), BrowserItem.TileFont, Brushes.White, layout.ExtraBounds.X + 0.5f, layout.ExtraBounds.Y);
            }

            gh_Capsule.Render(graphics, gh_PaletteStyle);
            gh_Capsule.Dispose();
            if (GH_Canvas.ZoomFadeLow >= 1)
            {
                DrawingHelper.DrawButton(layout.LeftButtonBounds, openPressed, canvas, graphics, Selected, openDisabled);
                DrawingHelper.DrawButton(layout.RightButtonBounds, savePressed, canvas, graphics, Selected, saveDisabled);
                graphics.FillPath(Selected ? selectedFill : panelFill, layout.TitlePath);
            }

            if (GH_Canvas.ZoomFadeLow >= 5)
            {
                graphics.DrawString(openLabel, GH_FontServer.LargeAdjusted, openDisabled ? Brushes.LightGray : Brushes.White, layout.LeftButtonBounds.X + 2f,
                    layout.LeftButtonBounds.Y + 1f);
                graphics.DrawString(saveLabel, GH_FontServer.LargeAdjusted, saveDisabled ? Brushes.LightGray : Brushes.White, layout.RightButtonBounds.X + 2f,
                    layout.RightButtonBounds.Y + 1f);
                refreshButton.Draw(graphics, refreshButton.Selected, Brushes.White, Brushes.WhiteSmoke, highlightPen);
                graphics.DrawString(helpLabel.Text, helpLabel.CreateFont(), helpLabel.TextBrush, helpLabel.Bounds);
                graphics.DrawString(languageLabel.Text, languageLabel.CreateFont(), languageLabel.TextBrush, languageLabel.Bounds);
                Brush brush2 = Brushes.Black;
                // Silver path text marks that no file is selected.
                if (!browser.HasSelection())
                    brush2 = Brushes.Silver;
                graphics.DrawString(pathText, GH_FontServer.StandardAdjusted, brush2, layout.TitleBounds.X + 4f, layout.TitleBounds.Y + 3f);
                foreach (var entry in browser.RootFolders())
                    entry.Draw(graphics);
                if (showStepButtons)
                {
                    previousFileButton.Draw(graphics, previousFileButton.Selected, Brushes.Gray, Brushes.DodgerBlue);
                    nextFileButton.Draw(graphics, nextFileButton.Selected, Brushes.Gray, Brushes.DodgerBlue);
                }

                if (state == BrowserState.Expanded)
                {
                    graphics.FillPath(panelFill, layout.PanelPath);
                    graphics.DrawPath(outlinePen, layout.PanelPath);
                    // The page label is 1-based; Max keeps it at 1/1 when pageCount is 0.
                    DrawingHelper.DrawText(string.Format(Strings.Text.PageFormat(), pageIndex + 1, Max(1, pageCount)), layout.RightTabBounds, BrowserItem.ListFont,
                        Brushes.DimGray, graphics, TextVerticalAlignment.Middle, TextHorizontalAlignment.Right);
                    if (browser.CurrentFolder() != null)
                        browser.CurrentFolder().DrawPreview(graphics);
                    foreach (var entry in browser.Items())
                        entry.Draw(graphics);
                    nextPageButton.Draw(graphics, nextPageButton.Selected, Brushes.DimGray, Brushes.DodgerBlue);
                    previousPageButton.Draw(graphics, previousPageButton.Selected, Brushes.DimGray, Brushes.DodgerBlue);
                    if (preview.HasPreview())
                    {
                        graphics.DrawImage(preview.Preview(), layout.PinBounds);
                        graphics.DrawRectangle(outlinePen, layout.PinBounds.X, layout.PinBounds.Y, layout.PinBounds.Width, layout.PinBounds.Height);
                    }
                }
            }
            else
            {
                // Below fade level 1 the browser is set to collapsed; the change takes effect on
                // the next layout and redraw.
                state = BrowserState.Collapsed;
            }

            // Drawn last in the pass, after the capsule and panel.
            if (helpPanel.Visible)
                helpPanel.Draw(graphics);
        }

        /// <summary>
        /// Opens a file on a left double-click in the expanded list. The first item under the
        /// pointer wins and folders are ignored. A file that no longer exists on disk makes
        /// LoadItems refresh the list instead. CheckReadWriteState runs before Open so the owner's
        /// flags match the new selection. Every double-click is reported as Handled, so the base
        /// response never runs.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var canvasLocation = e.CanvasLocation;
            if (e.Button == Left && state == BrowserState.Expanded)
                foreach (var entry in browser.Items())
                {
                    if (!entry.Contains(canvasLocation))
                        continue;
                    if (entry.IsFile())
                    {
                        if (Exists(entry.GetPath()))
                        {
                            browser.SelectFile(entry);
                            owner.CheckReadWriteState();
                            owner.Open();
                        }
                        else
                        {
                            browser.LoadItems();
                        }
                    }

                    break;
                }

            return GH_ObjectResponse.Handled;
        }

        /// <summary>
        /// Dispatches a left click by testing regions in a fixed order and returning at the first
        /// hit, so where rectangles overlap the earlier test wins. The order is help, language,
        /// thumbnail, save, open, badge, refresh, root tiles, title, then the expanded panel's
        /// parent tab, items and page arrows, and finally the file step arrows. Open and Save only
        /// set a pressed flag and return Capture.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button != Left)
                return base.RespondToMouseDown(sender, e);
            // Refreshed here because the owner's read/write state may have changed since the last
            // layout.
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

            // Any other left click closes the help panel before the click is handled.
            helpPanel.Visible = false;
            if (languageLabel.Bounds.Contains(canvasLocation))
            {
                // Writes the inverse of the current language; ApplyLanguage reads it back from the
                // setting.
                WriteLanguageSetting(!MenuRibbon.UsePrimaryText);
                ApplyLanguage();
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            if (preview.HasPreview() && layout.PinBounds.Contains(canvasLocation))
            {
                state = BrowserState.Collapsed;
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            if (!saveDisabled && layout.RightButtonBounds.Contains(canvasLocation))
            {
                savePressed = true;
                sender.Refresh();
                // Capture routes the following mouse-up to this object, where Save runs.
                return GH_ObjectResponse.Capture;
            }

            if (!openDisabled && layout.LeftButtonBounds.Contains(canvasLocation))
            {
                openPressed = true;
                sender.Refresh();
                return GH_ObjectResponse.Capture;
            }

            if (layout.ExtraBounds.Contains(canvasLocation))
            {
                badgeIndex++;
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            if (refreshButton.Contains(canvasLocation))
            {
                // The root folders are reloaded before the layout so the tile count is current,
                // and the item list after it.
                browser.LoadRootFolders();
                ExpireLayout();
                sender.Refresh();
                browser.LoadItems();
                return GH_ObjectResponse.Handled;
            }

            if (layout.ButtonBarBounds.Contains(canvasLocation))
            {
                foreach (var entry in browser.RootFolders())
                {
                    if (!entry.Contains(canvasLocation))
                        continue;
                    if (entry.Exists())
                    {
                        browser.OpenFolder(entry);
                        browser.LoadItems();
                        state = BrowserState.Expanded;
                    }
                    else
                    {
                        // A root tile whose folder is gone reloads the roots and opens the root
                        // path without expanding.
                        browser.LoadRootFolders();
                        browser.OpenFolder(browser.RootPath());
                    }

                    ExpireLayout();
                    sender.Refresh();
                    return GH_ObjectResponse.Handled;
                }

                // A click in the bar that misses every tile reloads the roots and collapses an
                // expanded browser.
                browser.LoadRootFolders();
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
                if (layout.TitleBounds.Contains(canvasLocation))
                {
                    // Clicking the path title toggles expanded and collapsed.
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
                    // While expanded, a click inside the capsule that missed every control above
                    // collapses it; no ExpireLayout is requested on this path.
                    if (Bounds.Contains(canvasLocation))
                    {
                        state = BrowserState.Collapsed;
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }

                    // The current-folder tab moves one level up, except at the root path.
                    if (browser.CurrentFolder() != null && browser.CurrentFolder().Contains(canvasLocation) && browser.CurrentPath() != browser.RootPath())
                    {
                        var fullName = Directory.GetParent(browser.CurrentPath()).FullName;
                        browser.OpenFolder(fullName);
                        browser.LoadItems();
                        ExpireLayout();
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }

                    foreach (var entry in browser.Items())
                    {
                        if (!entry.Contains(canvasLocation))
                            continue;
                        // A single click on a file selects it and updates the thumbnail without
                        // opening it; a folder is entered and its items loaded. pageIndex is not
                        // reset on entering a folder; Layout clamps it to the new page count.
                        if (entry.IsFile())
                        {
                            browser.SelectFile(entry);
                            preview.Update(browser);
                            owner.CheckReadWriteState();
                        }
                        else
                        {
                            browser.OpenFolder(entry);
                            browser.LoadItems();
                        }

                        ExpireLayout();
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }

                    if (layout.LeftScrollBounds.Contains(canvasLocation))
                    {
                        // The page arrows change pageIndex unchecked; Layout clamps the result.
                        pageIndex--;
                        ExpireLayout();
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }

                    if (layout.RightScrollBounds.Contains(canvasLocation))
                    {
                        pageIndex++;
                        ExpireLayout();
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }
                }
            }

            // The step arrows are tested last and only while shown; anything left falls through to
            // the base handler.
            if (!showStepButtons)
                return base.RespondToMouseDown(sender, e);
            if (layout.PreviousArrowBounds.Contains(canvasLocation))
            {
                StepToPreviousFile();
                return GH_ObjectResponse.Handled;
            }

            if (!layout.NextArrowBounds.Contains(canvasLocation))
                return base.RespondToMouseDown(sender, e);
            StepToNextFile();
            return GH_ObjectResponse.Handled;
        }

        /// <summary>
        /// Tracks hover over the refresh button and redraws only when the hover state flips,
        /// returning Capture on that change; otherwise the base handler runs.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var location = e.CanvasLocation;
            var hovered = refreshButton.Contains(location);
            if (hovered != refreshButton.Selected)
            {
                refreshButton.Selected = hovered;
                sender.Refresh();
                return GH_ObjectResponse.Capture;
            }

            return base.RespondToMouseMove(sender, e);
        }

        /// <summary>
        /// Runs the action armed by RespondToMouseDown, checking Open before Save. Each action
        /// clears its flag and collapses the browser. After Save the item list is reloaded so it
        /// reflects the written file.
        /// </summary>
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
                browser.LoadItems();
                savePressed = false;
                state = BrowserState.Collapsed;
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            return base.RespondToMouseUp(sender, e);
        }

        /// <summary>
        /// Selects the previous file and opens it at once, unlike a single click in the list, then
        /// collapses. It does nothing when there is no previous file, and it requests no layout
        /// itself.
        /// </summary>
        private void StepToPreviousFile()
        {
            if (!browser.HasPrevious())
                return;
            browser.SelectFile(browser.Previous());
            owner.Open();
            state = BrowserState.Collapsed;
        }

        /// <summary>
        /// Same as StepToPreviousFile, but in the forward direction through Next.
        /// </summary>
        private void StepToNextFile()
        {
            if (!browser.HasNext())
                return;
            browser.SelectFile(browser.Next());
            owner.Open();
            state = BrowserState.Collapsed;
        }

        /// <summary>
        /// Tells the canvas which points belong to this object, so clicks outside Bounds still
        /// reach RespondToMouseDown. Beyond the capsule and the badge, it adds the thumbnail when
        /// one exists, plus the expanded panel or, when shown, the step arrows. CollapseIfOutside
        /// uses the same test.
        /// </summary>
        public override bool IsPickRegion(PointF point)
        {
            if (preview.HasPreview() && layout.PinBounds.Contains(point))
                return true;
            if (state == BrowserState.Expanded)
                return Bounds.Contains(point) || layout.PanelBounds.Contains(point) || layout.ExtraBounds.Contains(point);
            return showStepButtons ? Bounds.Contains(point) || layout.NextArrowBounds.Contains(point) || layout.PreviousArrowBounds.Contains(point) || layout.ExtraBounds.Contains(point) : Bounds.Contains(point) || layout.ExtraBounds.Contains(point);
        }

        /// <summary>
        /// Picks the first region that contains the point. The capsule's own controls come first,
        /// the panel regions count only when expanded, and the step arrows only when not. Each
        /// title and text follows MenuRibbon.UsePrimaryText.
        /// </summary>
        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            if (layout.IconBounds.Contains(point))
            {
                e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.RefreshTitle() : Strings.Text.RefreshTitleAlt();
                e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.RefreshText() : Strings.Text.RefreshTextAlt();
            }
            else if (layout.ButtonBarBounds.Contains(point))
            {
                e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.RecentTitle() : Strings.Text.RecentTitleAlt();
                e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.RecentText() : Strings.Text.RecentTextAlt();
            }
            else if (layout.LeftButtonBounds.Contains(point))
            {
                e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.OpenTitle() : Strings.Text.OpenTitleAlt();
                e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.OpenText() : Strings.Text.OpenTextAlt();
            }
            else if (layout.RightButtonBounds.Contains(point))
            {
                e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.SaveTitle() : Strings.Text.SaveTitleAlt();
                e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.SaveText() : Strings.Text.SaveTextAlt();
            }
            else if (layout.TitleBounds.Contains(point))
            {
                e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.PathTitle() : Strings.Text.PathTitleAlt();
                e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.PathText() : Strings.Text.PathTextAlt();
            }
            else if (state == BrowserState.Expanded)
            {
                if (layout.LeftTabBounds.Contains(point))
                {
                    e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.ParentTitle() : Strings.Text.ParentTitleAlt();
                    e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.ParentText() : Strings.Text.ParentTextAlt();
                }
                else if (layout.LeftScrollBounds.Contains(point))
                {
                    e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.PreviousPageTitle() : Strings.Text.PreviousPageAlt();
                    e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.PreviousPageText() : Strings.Text.PreviousPageAlt();
                }
                else if (layout.RightScrollBounds.Contains(point))
                {
                    e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.NextPageTitle() : Strings.Text.NextPageAlt();
                    e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.NextPageText() : Strings.Text.NextPageAlt();
                }
                else
                {
                    e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.BrowserTitle() : Strings.Text.BrowserTitleAlt();
                    e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.BrowserText() : Strings.Text.BrowserTextAlt();
                }
            }
            else if (layout.NextArrowBounds.Contains(point))
            {
                e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.NextFileTitle() : Strings.Text.NextFileTitleAlt();
                e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.NextFileText() : Strings.Text.NextFileTextAlt();
            }
            else if (layout.PreviousArrowBounds.Contains(point))
            {
                e.Title = MenuRibbon.UsePrimaryText ? Strings.Text.PreviousFileTitle() : Strings.Text.PreviousFileTitleAlt();
                e.Text = MenuRibbon.UsePrimaryText ? Strings.Text.PreviousFileText() : Strings.Text.PreviousFileTextAlt();
            }
            else
            {
                base.SetupTooltip(point, e);
            }
        }

        /// <summary>
        /// Wraps badgeIndex to 0 once it runs past the last badge, so with three badges the fourth
        /// click shows the first again. While an update is flagged, slot 0 shows the notice badge
        /// in place of the first badge. The reset happens here, during layout and render, not in
        /// the click handler.
        /// </summary>
        private string GetBadgeText()
        {
            if (badgeIndex > badgeTexts.Length - 1)
                badgeIndex = 0;
            if (VersionInfo.UpdateAvailable && badgeIndex == 0)
            {
                if (MenuRibbon.UsePrimaryText)
                    return noticeBadge;
                return noticeBadgeAlt;
            }

            if (MenuRibbon.UsePrimaryText)
                return badgeTexts[badgeIndex];
            return badgeTextsAlt[badgeIndex];
        }
    }
}
