/*
 * Holds one bitmap and optionally one saved Rhino camera as a floating Grasshopper parameter, and
 * draws them on the canvas in a resizable box. The image comes from three places: a double-click
 * captures the active Rhino view (GrabView), a dropped image file is loaded (HandleDrop), or the
 * context menu pastes from the clipboard. Files and pasted images are first scaled down to fit
 * m_max_size. A 2x2 bitmap set by Clear marks the empty state, and InstanceDescription, Layout and
 * Render test the image width to tell it apart. The parameter's output is only its nickname as
 * text. Write and Read persist the bitmap together with the camera position, vectors and frustum,
 * and RecoverView pushes that camera back onto the active Rhino viewport.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using RenreTor.Midi;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using GH_IO.Serialization;

using Font = System.Drawing.Font;

namespace RenreTor.Rh
{
    /// <summary>
    /// The attributes class reads m_image, m_viewport and m_max_size directly, which is why these
    /// fields are internal rather than private.
    /// </summary>
    public class ClippingImage_5 : GH_Param<IGH_Goo>, IGH_FileDropTarget, ICategoryIndexed
    {
        /// <summary>
        /// Camera state set by GrabView or Read. While it is null, RecoverView does nothing and
        /// Layout gives the Recover View button an empty rectangle.
        /// </summary>
        internal ViewportInfo m_viewport;
        internal Bitmap m_image;
        /// <summary>
        /// Shared cap: get_resized_image shrinks pasted and dropped images to fit it, and the
        /// attributes use it as the maximum resize size.
        /// </summary>
        internal Size m_max_size = new Size(1920, 1080);

        public ushort CategoryIndex { get { return 5; } }

        public ClippingImage_5() : base(new GH_InstanceDescription(Strings.ComponentName(), Strings.ComponentTypeName(), Strings.ComponentDescription(), Strings.Category(), Strings.SubCategory()))
        {
            this.NickName = Strings.EmptyNickName();
            // Clear gives m_image its 2x2 placeholder before any layout, because Layout and Render
            // read m_image.Size without a null check.
            Clear();
        }

        public override void CreateAttributes()
        {
            m_attributes = new ClippingImageAttributes(this);
        }

        public override GH_ParamKind Kind { get { return GH_ParamKind.floating; } }

        /// <summary>
        /// Runs on every insertion into a document; a failed startup is reported as an error
        /// message on this parameter.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            Startup.Initialize();
            if (StartupState.HasError)
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.StartupError());
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, Strings.RecoverViewLabel(), Menu_RecoverView);
            // Recover View only changes the Rhino view, so it stays available when the parameter
            // is locked; the items that replace the stored image are hidden.
            if (this.Locked) return;
            Menu_AppendItem(menu, Strings.ResetImageLabel(), Menu_ResetImage);
            Menu_AppendItem(menu, Strings.PasteImageLabel(), Menu_AppendFromClipboard);
        }

        private void Menu_RecoverView(Object sender, EventArgs e)
        {
            RecoverView();
        }
        
        /// <summary>
        /// Applies the stored camera to the active view, pushes it onto that viewport's projection
        /// stack, then redraws all views.
        /// </summary>
        public void RecoverView()
        {
            if (m_viewport != null)
            {
                RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetViewProjection(m_viewport, true);
                RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.PushViewProjection();
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }

        private void Menu_ResetImage(Object sender, EventArgs e)
        {
            Clear();
            // The layout is expired so Layout recomputes the box for the 2x2 placeholder.
            Attributes.ExpireLayout();
            Instances.InvalidateCanvas();
        }

        private void Menu_AppendFromClipboard(Object sender, EventArgs e)
        {
            // Clipboard.GetImage returns null when the clipboard holds no image; the user is told
            // and the current image is kept.
            var image = Clipboard.GetImage();
            if (image == null)
            {
                MessageBox.Show(Strings.NoClipboardImage());
                return;
            }

            Clear();
            Attributes.ExpireLayout();

            // SetImage stores a clone, so both bitmaps are disposed here. info2 may be the same
            // object as info1 when no scaling was needed.
            var info1 = new Bitmap(image);
            var info2 = get_resized_image(info1);
            SetImage(info2);
            info1.Dispose();
            info2.Dispose();
        }

        internal void GrabView()
        {
            // A locked parameter ignores captures entirely, including the camera.
            if (Locked) return;
            m_viewport = new ViewportInfo(RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport);

            // capture (current viewport size minus border size)
            RectangleF bounds = this.Attributes.Bounds;
            // Subtracts 4 px to match the 2 px padding on each side that Layout uses for
            // m_image_button.
            Size size = new Size((int)bounds.Width - 4, (int)bounds.Height - 4);
            int minSideLength = 300;
            int minWide = 400;
            // Enforces at least 300 px height, then at least 400 px width, scaling the other side
            // to keep the ratio. Example: the default 280x160 bounds give 276x156; 300/156 ≈ 1.923
            // gives 300x530, and 530 ≥ 400, so the second step leaves it unchanged.
            if (size.Height < minSideLength)
            {
                float scale = (float)minSideLength / (float)size.Height;
                size.Height = minSideLength;
                size.Width = (int)(size.Width * scale);
            }
            if (size.Width < minWide)
            {
                float scale = (float)minWide / (float)size.Width;
                size.Height = (int)(size.Height * scale);
                size.Width = minWide;
            }
            // CaptureToBitmap renders the active view at the computed pixel size; SetImage clones
            // the result and disposes the capture.
            SetImage(RhinoDoc.ActiveDoc.Views.ActiveView.CaptureToBitmap(size));

            // Only a default nickname (empty or the file label) is replaced; a name the user typed
            // is kept.
            if (NickName == Strings.EmptyNickName() || NickName == Strings.FileNickName())
                NickName = Strings.ComponentName();
            // Recomputing pushes the possibly new nickname downstream.
            ExpireSolution(true);
        }

        /// <summary>
        /// Rebuilds the output as a single text item holding the nickname; the image itself is
        /// never output.
        /// </summary>
        protected override void CollectVolatileData_Custom()
        {
            if (m_data == null)
                m_data = new GH_Structure<IGH_Goo>();
            else
                m_data.Clear();

            m_data.Append(GH_Convert.ToGoo(NickName));
        }

        public override string TypeName { get { return Strings.ComponentTypeName(); } }

        public override string InstanceDescription
        {
            get
            {
                string description = Strings.EmptyImageDescription();
                // The 2 px width means the Clear placeholder; any wider image is described with
                // its dimensions.
                if (m_image.Width > 2)
                    description = string.Format(Strings.ImageDescriptionFormat(), m_image.Width, m_image.Height);

                return description;
            }
        }

        private void SetImage(Bitmap image)
        {
            if (image != null)
            {
                // The old bitmap is disposed first, so m_image is null until the clone below is
                // assigned.
                ClearImageData();

                // The clone is kept, and the incoming bitmap disposed, only when the parameter
                // belongs to a document.
                if (OnPingDocument() != null)
                {
                    m_image = (Bitmap)image.Clone();

                    Attributes.ExpireLayout();
                    Instances.InvalidateCanvas();
                    image.Dispose();
                }
            }
        }

        internal void Clear()
        {
            ClearImageData();
            // The 2x2 size is the empty marker that other members compare against.
            m_image = new Bitmap(2, 2);
            this.NickName = Strings.EmptyNickName();
        }

        internal void ClearImageData()
        {
            if (m_image != null) m_image.Dispose();
            m_image = null;
        }

        /// <summary>
        /// These converters bridge RhinoCommon points and the GH_IO point type used by the
        /// serializer.
        /// </summary>
        private GH_IO.Types.GH_Point3D Convert(Point3d pt)
        {
            return new GH_IO.Types.GH_Point3D(pt.X, pt.Y, pt.Z);
        }

        private Point3d Convert(GH_IO.Types.GH_Point3D gh_pt)
        {
            return new Point3d(gh_pt.x, gh_pt.y, gh_pt.z);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The bitmap is always written. The camera keys are written only when a viewport
            // exists, and Read relies on that.
            writer.SetDrawingBitmap(Strings.ImageKey(), 0, m_image);
            if (m_viewport != null)
            {
                writer.SetBoolean(Strings.ParallelProjectionKey(), m_viewport.IsParallelProjection);
                writer.SetBoolean(Strings.DirectionLockedKey(), m_viewport.IsCameraDirectionLocked);
                writer.SetBoolean(Strings.UpLockedKey(), m_viewport.IsCameraUpLocked);
                writer.SetDouble(Strings.CameraAngleKey(), m_viewport.CameraAngle);
                writer.SetPoint3D(Strings.CameraPointsKey(), 0, Convert(m_viewport.CameraLocation));
                // Direction and up vectors are stored as points under the camera key at indices 1
                // and 2; Read turns them back into vectors.
                writer.SetPoint3D(Strings.CameraPointsKey(), 1, Convert(new Point3d(m_viewport.CameraDirection)));
                writer.SetPoint3D(Strings.CameraPointsKey(), 2, Convert(new Point3d(m_viewport.CameraUp)));
                m_viewport.GetFrustum(out double left, out double right, out double buttom, out double top, out double near, out double far);
                // Order is left, right, bottom, top, near, far; Read indexes 0 to 5 in that same
                // order.
                writer.SetDoubleArray(Strings.FrustumKey(), new double[] { left, right, buttom, top, near, far });
            }

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Disposes the current bitmap before replacing it with the stored one.
            ClearImageData();
            m_image = reader.GetDrawingBitmap(Strings.ImageKey(), 0);

            // The parallel-projection item is used as the marker that the whole camera block was
            // written.
            if (reader.ItemExists(Strings.ParallelProjectionKey()))
            {
                m_viewport = new ViewportInfo();

                m_viewport.IsParallelProjection = reader.GetBoolean(Strings.ParallelProjectionKey());
                m_viewport.IsCameraDirectionLocked = reader.GetBoolean(Strings.DirectionLockedKey());
                m_viewport.IsCameraUpLocked = reader.GetBoolean(Strings.UpLockedKey());
                m_viewport.CameraAngle = reader.GetDouble(Strings.CameraAngleKey());
                m_viewport.SetCameraLocation(Convert(reader.GetPoint3D(Strings.CameraPointsKey(), 0)));
                m_viewport.SetCameraDirection(new Vector3d(Convert(reader.GetPoint3D(Strings.CameraPointsKey(), 1))));
                m_viewport.SetCameraUp(new Vector3d(Convert(reader.GetPoint3D(Strings.CameraPointsKey(), 2))));

                var info = reader.GetDoubleArray(Strings.FrustumKey());
                m_viewport.SetFrustum(info[0], info[1], info[2], info[3], info[4], info[5]);
            }

            return base.Read(reader);
        }

        /// <summary>
        /// Returns Size.Empty when no bitmap is held; Layout uses this to skip locked aspect
        /// sizing.
        /// </summary>
        public Size CurrentSize
        {
            get
            {
                if (m_image != null)
                    return m_image.Size;
                return Size.Empty;
            }
        }

        /// <summary>
        /// Shrinks the image to fit inside m_max_size while keeping its ratio, checking width first
        /// and then height. Example: 3840x2160 becomes 1920x1080; 1000x3000 passes the width check,
        /// then becomes 360x1080. It returns the input object itself when no scaling is needed.
        /// </summary>
        private Bitmap get_resized_image(Bitmap in_image)
        {
            var max_size = m_max_size;
            int max_width = max_size.Width;
            int max_height = max_size.Height;
            bool resized = false;
            Size size = in_image.Size;
            if (size.Width > max_width)
            {
                size.Height = (int)((float)size.Height * (float)max_width / (float)size.Width);
                size.Width = max_width;
                resized = true;
            }

            if (size.Height > max_height)
            {
                size.Width = (int)((float)size.Width * (float)max_height / (float)size.Height);
                size.Height = max_height;
                resized = true;
            }

            if (resized)
                return new Bitmap(in_image, size);
            else
                return in_image;
        }

        private void SetImage(string path)
        {
            // A null or whitespace path is ignored silently.
            if (!string.IsNullOrWhiteSpace(path))
            {
                if (!File.Exists(path))
                {
                    // A missing file only adds a warning; the current image is left as it is.
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Strings.MissingFilePrefix() + path + Strings.MissingFileSuffix());
                    return;
                }
                
                // Loading from an in-memory copy of the bytes keeps the GDI+ Bitmap from holding
                // the file open.
                var file_info = new MemoryStream(File.ReadAllBytes(path));
                var info1 = new Bitmap(file_info);
                var info2 = get_resized_image(info1);

                SetImage(info2);

                file_info.Close();
                file_info.Dispose();
                info2.Dispose();
                info1.Dispose();

                // Files get the file nickname unless the user set a custom one.
                if (NickName == Strings.EmptyNickName() || NickName == Strings.ComponentName())
                    NickName = Strings.FileNickName();
            }
        }
        
        public bool AcceptableFile(string path)
        {
            // Path.GetExtension includes the leading dot. The extension is compared
            // case-insensitively with five configured extensions.
            string extension = Path.GetExtension(path);
            
            if (extension.Equals(Strings.ImageExtension1(), StringComparison.OrdinalIgnoreCase)) return true;
            if (extension.Equals(Strings.ImageExtension2(), StringComparison.OrdinalIgnoreCase)) return true;
            if (extension.Equals(Strings.ImageExtension3(), StringComparison.OrdinalIgnoreCase)) return true;
            if (extension.Equals(Strings.ImageExtension4(), StringComparison.OrdinalIgnoreCase)) return true;
            if (extension.Equals(Strings.ImageExtension5(), StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>
        /// Locked parameters refuse drops and return false. Otherwise it returns true even when the
        /// file was missing and nothing changed.
        /// </summary>
        public bool HandleDrop(string path, PointF mouse_pt)
        {
            if (this.Locked) return false;
            SetImage(path);
            ExpireSolution(true);
            return true;
        }

        protected override Bitmap Icon { get { return triadphoto.load_dark_icon24(); } }
        public override Guid ComponentGuid { get { return new Guid(Strings.ComponentGuid()); } }

    }


    public class ClippingImageAttributes : GH_ResizableAttributes<ClippingImage_5>
    {
        /// <summary>
        /// m_image_button is where the image is drawn, inset from Bounds. m_info_button is the
        /// Recover View strip placed just below Bounds.
        /// </summary>
        internal RectangleF m_image_button;
        internal RectangleF m_info_button;
        Font m_font_clear_button;
        Size m_clear_button_size;
        public ClippingImageAttributes(ClippingImage_5 owner) : base(owner)
        {
            // Starts at 280x160 at the pivot; Layout later clamps and adjusts this.
            Bounds = new RectangleF(Pivot, new SizeF(280, 160));
            // A small bold monospace font is shared by the Recover View label and the nickname
            // tag.
            m_font_clear_button = new Font(FontFamily.GenericMonospace, 5, FontStyle.Bold);
            // The button size is measured once from the label text and reused by Layout.
            m_clear_button_size = GH_FontServer.MeasureString(Strings.RecoverViewLabel(), m_font_clear_button);
        }

        private Size NickNameSize
        {
            get { return GH_FontServer.MeasureString(Owner.NickName, m_font_clear_button); }
        }

        protected override System.Windows.Forms.Padding SizingBorders
        {
            get { return new Padding(6); }
        }

        protected override Size MinimumSize
        {
            // The minimum width grows with the nickname so its tag fits. Example: a 150 px
            // nickname gives 160, and anything under 110 px gives 120.
            get { return new Size((int)Math.Max(120, NickNameSize.Width + 10), 80); }
        }

        protected override Size MaximumSize
        {
            get 
            {
                return Owner.m_max_size; 
            }
        }


        public override bool HasOutputGrip
        {
            get { return false; }
        }
        public override bool HasInputGrip
        {
            get { return false; }
        }

        /// <summary>
        /// Builds a placeholder bitmap the size of m_image_button, with the hint text centred
        /// inside a 20 px margin over a shadowed control-coloured background. The caller disposes
        /// it.
        /// </summary>
        private Bitmap get_dummy_background_image_help(string text)
        {
            var help_font = new Font(FontFamily.GenericMonospace, 10f, FontStyle.Bold);
            var text_size = GH_FontServer.MeasureString(text, help_font);
            RectangleF layout_rect = new Rectangle((int)(0.5f * (this.m_image_button.Width - text_size.Width - 20)), 
                (int)(0.5f * (this.m_image_button.Height - text_size.Height - 20)), text_size.Width + 20, text_size.Height + 20);
            var text_format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };
            var background_rect = new Rectangle(0, 0, (int)this.m_image_button.Width, (int)this.m_image_button.Height);

            Bitmap bitmap = new Bitmap(background_rect.Width, background_rect.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics graphics = Graphics.FromImage(bitmap);

            graphics.Clear(SystemColors.Control);

            Rectangle button_rect = new Rectangle(0, 0, (int)this.m_image_button.Width, (int)this.m_image_button.Height);
            GH_GraphicsUtil.ShadowRectangle(graphics, button_rect, 5, 50);

            graphics.DrawString(text, help_font, Brushes.DarkGray, layout_rect, text_format);
            text_format.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Clamps the box to the min and max sizes, fits it to the image when locked, then shrinks
        /// m_image_button to the image ratio.
        /// </summary>
        protected override void Layout()
        {
            int pad = 2;
            SizeF size = Bounds.Size;
            if (size.Height < MinimumSize.Height)
                size.Height = MinimumSize.Height;
            else if (size.Height > MaximumSize.Height)
                size.Height = MaximumSize.Height;

            if (size.Width < MinimumSize.Width)
                size.Width = MinimumSize.Width;
            else if (size.Width > MaximumSize.Width)
                size.Width = MaximumSize.Width;

            if (Owner.Locked)
            {
                if (!Owner.CurrentSize.IsEmpty)  
                    size.Height = size.Width / Owner.CurrentSize.Width * Owner.CurrentSize.Height;
            }

            Bounds = new RectangleF(Pivot, size);
            m_image_button = new RectangleF(Pivot.X + pad, Pivot.Y + pad, Bounds.Width - 2 * pad, Bounds.Height - 2 * pad);

            // A width over 10 excludes the 2x2 placeholder, so the empty hint fills the whole
            // inset area.
            if (Owner.m_image.Size.Width > 10)
            {
                var disp_size = Owner.m_image.Size;
                float image_ratio = (float)disp_size.Height / (float)disp_size.Width;

                if (Owner.Locked)
                {
                    // When locked, the height is recomputed from the inner width so the inset
                    // rectangle matches the image ratio exactly.
                    size.Height = (size.Width - 2 * pad) * image_ratio + 2 * pad;
                    Bounds = new RectangleF(Pivot, size);
                    m_image_button = new RectangleF(Pivot.X + pad, Pivot.Y + pad, Bounds.Width - 2 * pad, Bounds.Height - 2 * pad);
                }

                // Letterboxes by shrinking one side of m_image_button, which stays anchored at its
                // top-left. Example: 276x156 (ratio 0.565) with a 1920x1080 image (ratio 0.5625)
                // gives a height of 276 × 0.5625 = 155.25.
                float rectangle_ratio = (float)m_image_button.Height / (float)m_image_button.Width;

                SizeF image_size = m_image_button.Size;

                if (image_ratio > rectangle_ratio)
                {
                    image_size.Width = m_image_button.Height / image_ratio;
                    m_image_button.Size = image_size;
                }
                else if (image_ratio < rectangle_ratio)
                {
                    image_size.Height = m_image_button.Width * image_ratio;
                    m_image_button.Size = image_size;
                }
            }

            if (Owner.m_viewport != null)
                m_info_button = new RectangleF(new PointF(Bounds.Left + (pad) * 0.5f, Bounds.Bottom), m_clear_button_size);
            else
                m_info_button = RectangleF.Empty;
        }

        public override bool IsPickRegion(PointF point)
        {
            return this.Bounds.Contains(point) || m_info_button.Contains(point);
        }

        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            if (m_info_button.Contains(point))
            {
                e.Title = Strings.RecoverViewTooltipTitle();
                e.Text = Strings.RecoverViewTooltipText();
            }
            else
                base.SetupTooltip(point, e);
        }

        public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseDoubleClick(Grasshopper.GUI.Canvas.GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // A left double-click on the button restores the saved view. Anywhere else it captures
            // the active view, which is a no-op when locked. Other buttons fall through to the
            // base class.
            if (e.Button == MouseButtons.Left)
            {
                if (m_info_button.Contains(e.CanvasLocation))
                {
                    Owner.RecoverView();
                    return Grasshopper.GUI.Canvas.GH_ObjectResponse.Handled;
                }

                Owner.GrabView();
                return Grasshopper.GUI.Canvas.GH_ObjectResponse.Handled;
            }

            return base.RespondToMouseDoubleClick(sender, e);
        }

        protected override void Render(Grasshopper.GUI.Canvas.GH_Canvas canvas, Graphics graphics, Grasshopper.GUI.Canvas.GH_CanvasChannel channel)
        {
            // Drawing happens only on the Objects channel. The brush and pen are picked from the
            // skin palette by locked and selected state, and disposed at the end.
            if (channel == Grasshopper.GUI.Canvas.GH_CanvasChannel.Objects)
            {
                Brush left_brush = null;
                if (Owner.Locked)
                {
                    left_brush = (Selected) ?
                        new SolidBrush(Grasshopper.GUI.Canvas.GH_Skin.palette_locked_selected.Fill) :
                        new SolidBrush(Grasshopper.GUI.Canvas.GH_Skin.palette_locked_standard.Fill);
                }
                else
                {
                    left_brush = (Selected) ?
                        new SolidBrush(Grasshopper.GUI.Canvas.GH_Skin.palette_normal_selected.Fill) :
                        new SolidBrush(Grasshopper.GUI.Canvas.GH_Skin.palette_normal_standard.Fill);
                }

                Pen left_pen = null;
                if (Owner.Locked)
                {
                    left_pen = (Selected) ?
                        new Pen(Grasshopper.GUI.Canvas.GH_Skin.palette_locked_selected.Edge) :
                        new Pen(Grasshopper.GUI.Canvas.GH_Skin.palette_locked_standard.Edge);
                }
                else
                {
                    left_pen = (Selected) ?
                        new Pen(Grasshopper.GUI.Canvas.GH_Skin.palette_normal_selected.Edge) :
                        new Pen(Grasshopper.GUI.Canvas.GH_Skin.palette_normal_standard.Edge);
                }

                graphics.FillRectangle(left_brush, Bounds);
                var disp_image = Owner.m_image;
                // Width 2 means the empty placeholder, so a freshly built hint image is drawn and
                // disposed instead.
                if (disp_image.Size.Width == 2)
                {
                    using (var dummy_image = get_dummy_background_image_help(Strings.DropImageHint()))
                        graphics.DrawImage(dummy_image, m_image_button);// dummy
                    graphics.DrawRectangle(left_pen, m_image_button.X, m_image_button.Y, m_image_button.Width, m_image_button.Height);
                }
                else
                {
                    // The interpolation mode is saved and restored so that only this image uses
                    // bicubic scaling.
                    var interpolation = graphics.InterpolationMode;

                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(disp_image, m_image_button);

                    graphics.InterpolationMode = interpolation;
                    graphics.DrawRectangle(left_pen, m_image_button.X, m_image_button.Y, m_image_button.Width, m_image_button.Height);


                    // Nickname text is white on locked components and black otherwise.
                    Brush brush = (Owner.Locked ? Brushes.White : Brushes.Black);

                    // The Recover View button is drawn only when a viewport exists, and only when
                    // a real image is shown.
                    if (!m_info_button.IsEmpty)
                    {
                        graphics.FillRectangle(left_pen.Brush, m_info_button);
                        graphics.DrawString(Strings.RecoverViewLabel(), m_font_clear_button, SystemBrushes.Control, m_info_button.Location);
                    }
                    string nick_name = Owner.NickName;
                    // The nickname tag is drawn at the image's top-left corner, edged along its
                    // bottom and right sides, with the text shifted 2 px inward.
                    if (nick_name != Strings.EmptyNickName())
                    {
                        RectangleF nick_name_label = new RectangleF(m_image_button.X - 1, m_image_button.Y - 1, NickNameSize.Width + 4f, (float)(NickNameSize.Height + 2));
                        StringFormat label_format = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Near, Trimming = StringTrimming.EllipsisCharacter };
                        graphics.FillRectangle(left_brush, nick_name_label);
                        graphics.DrawLines(left_pen, new PointF[] { new PointF(nick_name_label.Left + 1, nick_name_label.Bottom), new PointF(nick_name_label.Right, nick_name_label.Bottom), new PointF(nick_name_label.Right, nick_name_label.Top + 1) });
                        nick_name_label.X += 2;
                        nick_name_label.Y += 2;
                        graphics.DrawString(nick_name, m_font_clear_button, brush, nick_name_label, label_format);
                    }
                }

                // The outer border is drawn last so it lies over the image and the tag.
                graphics.DrawRectangle(left_pen, this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height);
                left_pen.Dispose();
                left_brush.Dispose();
            }
        }

    }
}
