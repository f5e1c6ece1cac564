/*
 * Holds a single preview bitmap on the Grasshopper canvas and outputs only its NickName as text
 * data. The bitmap can come from a capture of the active Rhino viewport, from the clipboard or
 * from a dropped image file. Every image source ends in CreatePreviewFromBitmap, which disposes
 * the old preview and stores a clone. SetDefaultImage puts back a 2x2 placeholder, and
 * InstanceDescription uses that width to tell an empty parameter from a loaded one. A viewport
 * capture also stores the camera in lastActiveViewport so RecoverView can return Rhino to it, and
 * Write and Read persist both the bitmap and that camera.
 */
using System;
using System.Linq;

using Rhino.Geometry;
using Rhino.DocObjects;

using System.IO;
using System.Drawing;
using Point = System.Drawing.Point;
using Bitmap = System.Drawing.Bitmap;
using Clipboard = System.Windows.Forms.Clipboard;
using MessageBox = System.Windows.Forms.MessageBox;
using ToolStripDropDown = System.Windows.Forms.ToolStripDropDown;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using GH_IO;
using GH_IO.Serialization;

namespace TalvaRel
{
  /// <summary>
  /// This class provides an implementation of a *Param* type.
  /// </summary>
  public class ClippingImage : GH_Param<IGH_Goo>, IGH_FileDropTarget, ICategoryIndexed
  {
    public ushort CategoryIndex => 5;

    /// <summary>
    /// Camera view stored when the screenshot was taken
    /// </summary>
    internal ViewportInfo lastActiveViewport;
    /// <summary>
    /// Maximum dimensions of images loaded from the clipboard or from files
    /// </summary>
    internal Size defaultDim = new Size(1920, 1080);
    /// <summary>
    /// local storage
    /// </summary>
    internal Bitmap _previewImage = null;

    #region GH_PARAM methods

    /// <summary>
    /// Constructor.
    /// </summary>
    public ClippingImage()
      : base(new GH_InstanceDescription(CmStaticStrings.IMAGE_SAMPLER_NAME, CmStaticStrings.IMAGE_SAMPLER, CmStaticStrings.IMAGE_SAMPLER_TAB, "BribeDor", "Util"))
    {
      // SetDefaultImage on the next line assigns the same NickName again and creates the 2x2
      // placeholder, so _previewImage is non-null once construction finishes.
      NickName = CmStaticStrings.DEFAULT_TEXT;
      SetDefaultImage();
    }

    /// <summary>
    /// Custom attributes.
    /// </summary>
    public override void CreateAttributes()
    {
      m_attributes = new ClippingImageAttributes(this);
    }

    /// <summary>
    /// We implement the Kind property as well.
    /// </summary>
    public override GH_ParamKind Kind => GH_ParamKind.floating;

    public override void AddedToDocument(GH_Document document)
    {
      // Runs whenever the object is placed in a document; the blank-level runtime message appears
      // only while the global first-time flag is set.
      CmStaticFunctions.PrintCopyright();
      if (CmGlobalVariables.IS_FIRST_TIME)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, CmGlobalVariables.FIRST_TIME_MESSAGE_COMPONENT);
      }
    }


    /// <summary>
    /// Custom additions
    /// </summary>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      // Recovering the view is offered even on a locked parameter, since it only changes the Rhino
      // viewport; the two items that replace the image are hidden when Locked.
      Menu_AppendItem(menu, "Recover viewport", RecoverViewHandler);
      if (Locked) return;
      Menu_AppendItem(menu, "Scan to magic screenshot", ScanToMagicScreenshot);
      Menu_AppendItem(menu, "Paste from clipboard", CreateImageFromClipboardHandler);
    }

    private void RecoverViewHandler(Object sender, EventArgs e)
    {
      RecoverView();
    }

    /// <summary>
    /// Recovers the viewport to the latest viewport in the memory
    /// </summary>
    public void RecoverView()
    {
      // Nothing happens until a screenshot or a Read has filled lastActiveViewport.
      // PushViewProjection after SetViewProjection records the restored camera in the viewport's
      // projection history, and Redraw makes the change visible.
      if (lastActiveViewport != null)
      {
        Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetViewProjection(lastActiveViewport, true);
        Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.PushViewProjection();
        Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
      }
    }

    private void ScanToMagicScreenshot(Object sender, EventArgs e)
    {
      // The capture itself expires the layout; the extra expire here also recomputes the solution
      // so downstream objects receive the possibly renamed NickName.
      ScanToMagicScreenshot();
      Attributes.ExpireLayout();
      ExpireSolution(true);
      Instances.InvalidateCanvas();
    }

    private void CreateImageFromClipboardHandler(Object sender, EventArgs e)
    {
      // Retrieve the image from the Clipboard.
      Image image = Clipboard.GetImage();
      // Clipboard.GetImage returns null when the clipboard holds no image; that case is reported
      // in a dialog and the current preview is left untouched.
      if (image == null)
      {
        MessageBox.Show("The Clipboard does not contain Bitmap data.");
      }
      else
      {
        // Resetting first disposes the previous preview and sets NickName to the default text, so
        // a pasted image keeps the default name.
        SetDefaultImage();
        Attributes.ExpireLayout();
        Bitmap sourceImage = new Bitmap(image);

        // Normalize the Bitmap
        Bitmap bitmap = DownSizeImageToDefaultDim(sourceImage);

        CreatePreviewFromBitmap(bitmap);

        sourceImage.Dispose();
        bitmap.Dispose();
      }
    }

    internal void ScanToMagicScreenshot()
    {
      // A locked parameter keeps its image. The camera is read before capturing so the stored view
      // matches the screenshot.
      if (Locked) return;
      lastActiveViewport = new ViewportInfo(Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport);
      RectangleF componentBound = Attributes.Bounds;
      // Target size is the component bounds less 4 px, then enlarged to at least 300 tall and 400
      // wide with the aspect ratio kept. Example: bounds 204x104 give 200x100; height 100 < 300
      // gives ratio 3 and 600x300, which already meets the width minimum. Bounds 104x304 give
      // 100x300, then width 100 < 400 gives ratio 4 and 400x1200.
      Size newDim = new Size((int)(componentBound.Width - 4), (int)(componentBound.Height - 4));
      int minDim = 300;
      int minWidth = 400;
      if (newDim.Height < minDim)
      {
        float ratio = (float)minDim / (float)newDim.Height;
        newDim.Height = minDim;
        newDim.Width = (int)(newDim.Width * ratio);
      }
      if (newDim.Width < minWidth)
      {
        float ratio = (float)minWidth / (float)newDim.Width;
        newDim.Height = (int)(newDim.Height * ratio);
        newDim.Width = minWidth;
      }

      // CaptureToBitmap renders the active view at newDim, and the result goes straight to
      // CreatePreviewFromBitmap, which keeps a clone.
      var viewCapture = Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.CaptureToBitmap(newDim);

      CreatePreviewFromBitmap(viewCapture);
      // Only the default and clipboard names are replaced, so a NickName typed by the user
      // survives a new capture.
      if (NickName == CmStaticStrings.DEFAULT_TEXT || NickName == CmStaticStrings.CLIPBOARD_IMAGE) NickName = CmStaticStrings.IMAGE_SAMPLER_NAME;
    }

    /// <summary>
    /// Outputs the nickname as the parameter's data.
    /// </summary>
    protected override void CollectVolatileData_Custom()
    {

      // We must collect our data, it is a regular data list.
      if (m_data == null)
        m_data = new GH_Structure<IGH_Goo>();
      else
        m_data.Clear();

      // The parameter's only output item is its NickName text, whatever image it holds.
      m_data.Append(GH_Convert.ToGoo(NickName));
    }

    /// <summary>
    /// Provides a singular name for this type, this is used in bits of the
    /// SDK that expect singular parameter type names.
    /// </summary>
    /// <returns></returns>
    public override string TypeName => CmStaticStrings.IMAGE_SAMPLER;

    /// <summary>
    /// Implement our own description.
    /// </summary>
    public override string InstanceDescription
    {
      get
      {
        string descriptionString = "I contain nothing.";
        // Width > 2 is the test for a real image because SetDefaultImage leaves a 2x2 bitmap; a
        // loaded image 2 pixels wide or less is also described as empty.
        if (_previewImage.Width > 2) descriptionString = $"I contain an image of {_previewImage.Width} x {_previewImage.Height} pixels";
        return descriptionString;
      }
    }

    #endregion
    #region Helpers

    /// <summary>
    /// Generalised preview image creator from bitmaps
    /// </summary>
    private void CreatePreviewFromBitmap(Bitmap sourceImage)
    {
      // A null argument changes nothing. Otherwise the current preview is disposed first. A clone
      // is stored and the argument disposed only when the parameter belongs to a document, so
      // outside a document _previewImage is left null.
      if (sourceImage != null)
      {
        DisposePreviewImage();

        GH_Document doc = OnPingDocument();
        if (doc != null)
        {
          _previewImage = (Bitmap)sourceImage.Clone();


          Attributes.ExpireLayout();
          Instances.InvalidateCanvas();
          sourceImage.Dispose();
        }
      }
    }

    /// <summary>
    /// disposes bitmap in component and replaces it with 2x2 quickly-find-able image
    /// </summary>
    internal void SetDefaultImage()
    {
      DisposePreviewImage();
      // The 2x2 size is the marker InstanceDescription checks.
      _previewImage = new Bitmap(2, 2);
      NickName = CmStaticStrings.DEFAULT_TEXT;
    }

    /// <summary>
    /// disposes bitmap
    /// </summary>
    internal void DisposePreviewImage()
    {
      // Setting the field to null after Dispose keeps a disposed bitmap from being reached through
      // _previewImage.
      if (_previewImage != null) _previewImage.Dispose();
      _previewImage = null;
    }

    GH_IO.Types.GH_Point3D ToGhPoint3D(Point3d rhPoint3d)
    {
      return new GH_IO.Types.GH_Point3D(rhPoint3d.X, rhPoint3d.Y, rhPoint3d.Z);
    }

    Point3d ToRhPoint3d(GH_IO.Types.GH_Point3D ghPoint3d)
    {
      return new Point3d(ghPoint3d.x, ghPoint3d.y, ghPoint3d.z);
    }
    /// <summary>
    /// Writer
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      // The bitmap is always written. The camera keys follow only when lastActiveViewport is set,
      // and Read uses the presence of IS_PARALLEL_PROJECTION to detect them. Direction and up
      // vectors are stored as points at indices 1 and 2 of ARRAY_POINT3D.
      writer.SetDrawingBitmap(CmStaticStrings.BITMAP_WRITER_KEY, 0, _previewImage);
      if (lastActiveViewport != null)
      {
        writer.SetBoolean(CmStaticStrings.IS_PARALLEL_PROJECTION, lastActiveViewport.IsParallelProjection);
        writer.SetBoolean(CmStaticStrings.IS_CAMERA_DIRECTION_LOCKED, lastActiveViewport.IsCameraDirectionLocked);
        writer.SetBoolean(CmStaticStrings.IS_CAMERA_UP_LOCKED, lastActiveViewport.IsCameraUpLocked);
        writer.SetDouble(CmStaticStrings.CAMERA_ANGLE, lastActiveViewport.CameraAngle);
        writer.SetPoint3D(CmStaticStrings.ARRAY_POINT3D, 0, ToGhPoint3D(lastActiveViewport.CameraLocation));
        writer.SetPoint3D(CmStaticStrings.ARRAY_POINT3D, 1, ToGhPoint3D(new Point3d(lastActiveViewport.CameraDirection)));
        writer.SetPoint3D(CmStaticStrings.ARRAY_POINT3D, 2, ToGhPoint3D(new Point3d(lastActiveViewport.CameraUp)));

        lastActiveViewport.GetFrustum(out double left, out double right, out double bottom, out double top, out double near, out double far);
        // Frustum order is left, right, bottom, top, near, far; Read unpacks frustum[0] to
        // frustum[5] in the same order.
        writer.SetDoubleArray(CmStaticStrings.FRUSTUM, new double[] { left, right, bottom, top, near, far });
      }
      return base.Write(writer);
    }
    /// <summary>
    /// Reader
    /// </summary>
    public override bool Read(GH_IReader reader)
    {
      DisposePreviewImage();
      // The old preview is disposed before being replaced by the stored bitmap.
      _previewImage = reader.GetDrawingBitmap(CmStaticStrings.BITMAP_WRITER_KEY, 0);

      if (reader.ItemExists(CmStaticStrings.IS_PARALLEL_PROJECTION))
      {
        // A fresh ViewportInfo is rebuilt field by field in the order Write stored them, with the
        // stored points turned back into direction and up vectors.
        lastActiveViewport = new ViewportInfo();
        lastActiveViewport.IsParallelProjection = reader.GetBoolean(CmStaticStrings.IS_PARALLEL_PROJECTION);
        lastActiveViewport.IsCameraDirectionLocked = reader.GetBoolean(CmStaticStrings.IS_CAMERA_DIRECTION_LOCKED);
        lastActiveViewport.IsCameraUpLocked = reader.GetBoolean(CmStaticStrings.IS_CAMERA_UP_LOCKED);
        lastActiveViewport.CameraAngle = reader.GetDouble(CmStaticStrings.CAMERA_ANGLE);
        lastActiveViewport.SetCameraLocation(ToRhPoint3d(reader.GetPoint3D(CmStaticStrings.ARRAY_POINT3D, 0)));
        lastActiveViewport.SetCameraDirection(new Vector3d(ToRhPoint3d(reader.GetPoint3D(CmStaticStrings.ARRAY_POINT3D, 1))));
        lastActiveViewport.SetCameraUp(new Vector3d(ToRhPoint3d(reader.GetPoint3D(CmStaticStrings.ARRAY_POINT3D, 2))));
        double[] frustum = reader.GetDoubleArray(CmStaticStrings.FRUSTUM);
        lastActiveViewport.SetFrustum(frustum[0], frustum[1], frustum[2], frustum[3], frustum[4], frustum[5]);
      }

      return base.Read(reader);
    }

    /// <summary>
    /// Normalises a seen image to the default dimension
    /// </summary>
    private Bitmap DownSizeImageToDefaultDim(Bitmap imageToChange)
    {
      // Scales down to fit within 1920x1080 keeping the aspect ratio, width step first, then
      // height step. An image that already fits is returned as the same instance, not a copy.
      // Example: 3840x1600 becomes 1920x800 after the width step and passes the height step;
      // 2000x2000 becomes 1920x1920, then 1080x1080.
      int maxWidth = defaultDim.Width;
      int maxHeight = defaultDim.Height;

      bool isTooLarge = false;
      Size thumbSize = imageToChange.Size;
      if (thumbSize.Width > maxWidth)
      {
        thumbSize.Height = (int)(((float)thumbSize.Height * (float)maxWidth / thumbSize.Width));
        thumbSize.Width = maxWidth;
        isTooLarge = true;
      }
      if (thumbSize.Height > maxHeight)
      {
        thumbSize.Width = (int)(((float)thumbSize.Width * (float)maxHeight / thumbSize.Height));
        thumbSize.Height = maxHeight;
        isTooLarge = true;
      }

      if (isTooLarge)
      {
        // The Bitmap(Image, Size) constructor draws a resized copy at thumbSize.
        Bitmap newImage = new Bitmap(imageToChange, thumbSize);
        return newImage;
      }

      else return imageToChange;
    }
    #endregion
    #region File dependencies
    /// <summary>
    /// Loads image from file location
    /// </summary>
    private void LoadImageFromPath(string filename)
    {
      // Null or blank paths are ignored silently; a missing file only adds a warning and leaves
      // the preview unchanged.
      if (!string.IsNullOrWhiteSpace(filename))
      {
        if (!File.Exists(filename))
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, CmStaticStrings.FILE + filename + CmStaticStrings.DOES_NOT_EXIST);
          return;
        }

        // The bytes are read into memory first, so the Bitmap is built from a MemoryStream rather
        // than opened directly on the file path.
        byte[] raw = File.ReadAllBytes(filename);
        MemoryStream ms = new MemoryStream(raw);
        Bitmap sourceImage = new Bitmap(ms);

        Bitmap normalisedImage = DownSizeImageToDefaultDim(sourceImage);
        CreatePreviewFromBitmap(normalisedImage);

        ms.Close();
        ms.Dispose();
        normalisedImage.Dispose();
        sourceImage.Dispose();

        // Default and screenshot names become the clipboard-image name after a file load; any
        // other NickName is kept.
        if (NickName == CmStaticStrings.DEFAULT_TEXT || NickName == CmStaticStrings.IMAGE_SAMPLER_NAME) NickName = CmStaticStrings.CLIPBOARD_IMAGE;
      }
    }

    /// <summary>
    /// IGH_FileDropTarget interface function
    /// </summary>
    public bool AcceptableFile(string path)
    {
      // Extensions are compared case-insensitively against .jpg, .png, .tif, .tiff and .bmp; .jpeg
      // and all other extensions are refused.
      String extension = Path.GetExtension(path);
      if (extension.Equals(".jpg", StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }
      else if (extension.Equals(".png", StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }
      else if (extension.Equals(".tif", StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }
      else if (extension.Equals(".tiff", StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }
      else if (extension.Equals(".bmp", StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// IGH_FileDropTarget interface function
    /// </summary>
    public bool HandleDrop(string path, PointF mouse_pt)
    {
      // A locked parameter refuses the drop. Otherwise true is returned even when
      // LoadImageFromPath only warned about a missing file.
      if (Locked) return false; else
      {
        LoadImageFromPath(path);
        ExpireSolution(true);
        return true;
      }
    }
    #endregion

    /// <summary>
    /// Provides an Icon for the component
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CmIcons.GetImageSamplerIcon();
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid(CmResources.IMAGE_SAMPLER_GH_ID); }
    }
  }
}
