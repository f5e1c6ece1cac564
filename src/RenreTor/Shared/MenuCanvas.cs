/*
 * Renders and caches a bitmap preview of the file selected in a HierarchyAndPath. Update
 * re-renders only when the selected file changes, and the preview is disposed before it is
 * replaced.
 */
using System;
using System.Drawing;
using System.IO;
using GH_IO.Serialization;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace RenreTor.Shared
{
    internal class MenuCanvas
    {
        /// <summary>
        /// Pixel size of the rendered preview; the zoom in TryRenderPreview is fitted to it.
        /// </summary>
        public static Size PreviewSize = new Size(1000, 600);

        /// <summary>
        /// Path of the file the current preview was made from; it is compared with the selection to
        /// skip needless rendering.
        /// </summary>
        private string loadedFile = a.ar.촞();

        private Bitmap preview;

        public Bitmap Preview()
        {
            return preview;
        }

        private void SetPreview(Bitmap value)
        {
            preview = value;
        }

        public bool HasPreview()
        {
            return this.Preview() != null;
        }

        /// <summary>
        /// A missing selected file, or the same file again, leaves the current preview as it is; a
        /// failed render leaves the preview null.
        /// </summary>
        public void Update(HierarchyAndPath hierarchy)
        {
            if (hierarchy.HasSelectedFile() && loadedFile != hierarchy.SelectedFile())
            {
                this.ClearPreview();
                loadedFile = hierarchy.SelectedFile();
                if (this.TryRenderPreview(loadedFile, out var image))
                {
                    // The rendered bitmap is cloned and the original disposed, so only the clone
                    // is kept.
                    this.SetPreview((Bitmap)image.Clone());
                    image.Dispose();
                }
                else
                {
                    this.SetPreview((Bitmap)null);
                }
            }
        }

        public void ClearPreview()
        {
            if (this.Preview() != null)
            {
                this.Preview().Dispose();
                this.SetPreview((Bitmap)null);
            }
        }

        /// <summary>
        /// Loads a binary archive, copies the first root chunk with one of two accepted names into
        /// a new document, moves it to the origin, fits it into PreviewSize and renders it on
        /// white.
        /// </summary>
        private bool TryRenderPreview(string path, out Bitmap image)
        {
            byte[] bytes = File.ReadAllBytes(path);
            image = null;
            GH_Archive gH_Archive = new GH_Archive();
            // Data that fails to deserialize gives false with image null.
            if (!gH_Archive.Deserialize_Binary(bytes))
            {
                return false;
            }
            Size size = PreviewSize;
            GH_Canvas gH_Canvas = new GH_Canvas();
            gH_Canvas.Size = size;
            gH_Canvas.Document = new GH_Document();
            string text = a.ar.촞();
            foreach (GH_IChunk item in gH_Archive.GetRootNode.Chunks)
            {
                GH_Chunk chunk = (GH_Chunk)item;
                if (chunk.Name == a.ar.춌쵇() || chunk.Name == a.ar.춌쵴())
                {
                    text = chunk.Name;
                    break;
                }
            }
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            gH_Archive.ExtractObject(gH_Canvas.Document, text);
            RectangleF bounds = gH_Canvas.Document.BoundingBox(cursor: false);
            // Shifts the objects so the bounding box's top-left lands at the origin, the
            // viewport's corner.
            Size size2 = new Size((int)(0f - bounds.Left), (int)(0f - bounds.Top));
            gH_Canvas.Document.TranslateObjects(size2, select: false);
            gH_Canvas.Document.DeselectAll();
            gH_Canvas.Viewport.Height = size.Height;
            gH_Canvas.Viewport.Width = size.Width;
            // Zoom fits the larger dimension with 20 units of slack; bounds 480 by 230 in a 1000
            // by 600 preview give 600/250 = 2.4 and 1000/500 = 2.0, so the zoom is 2.0.
            float num = (float)size.Height / (bounds.Height + 20f);
            float num2 = (float)size.Width / (bounds.Width + 20f);
            float zoom = Math.Min(num, num2);
            gH_Canvas.Viewport.Zoom = zoom;
            image = gH_Canvas.GenerateHiResImageTile(gH_Canvas.Viewport, Color.White);
            gH_Canvas.Dispose();
            return true;
        }
    }
}
