/*
 * Converts every file in a folder that matches `Tag.BMP_PathDescription` to a JPEG beside it, when
 * the convert input is true. Each source file is then either deleted or moved into a subfolder.
 * When convert is false, it only reports how many matching files the folder holds. The count is
 * shown in the component's message bar and there are no outputs.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using System.IO;
using System.Windows.Forms;


namespace TalvaRel
{
    public class BmpToJpeg : GH_Component, ICategoryIndex
    {
        public ushort CategoryIndex => 0;
        public BmpToJpeg() : base(Tag.NickName_BMP2Jpeg, Tag.BMP2Jpeg_Nick, Tag.NickName_BMP2Jpeg, Tag.Cate_RenreTor, Tag.Code_Refine) { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Tag.WorkingDirPath, Tag.WorkingDirPath_Des,
                Tag.WorkingDirPath, GH_ParamAccess.item, Tag.String_Empty);
            pManager.AddBooleanParameter(Tag.Convert, Tag.Convert,
                Tag.Convert, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(Tag.DeleteOrNot, Tag.DeleteOrNot_Des,
                Tag.DeleteOrNot_Description, GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string workingPath = Tag.String_Empty;
            bool m_convert = false;
            bool m_deleteOrNot = true;

            // Inputs are read by name rather than index, so the names must match the registered
            // parameter names.
            DA.GetData(Tag.WorkingDirPath, ref workingPath);
            DA.GetData(Tag.Convert, ref m_convert);
            DA.GetData(Tag.DeleteOrNot, ref m_deleteOrNot);




            // An empty path clears the message and does nothing else.
            if (workingPath == Tag.String_Empty)
            {
                Message = Tag.String_Empty;
            }
            else
            {
                if (m_convert == true)
                {
                    int outputcout_jpeg = 0;
                    string[] list_bmp = Directory.GetFiles(workingPath, Tag.BMP_PathDescription);
                    foreach (string path_bmp in list_bmp)
                    {
                        try
                        {
                            string dirPath = System.IO.Path.GetDirectoryName(path_bmp);
                            string oldFileFolderPath = Tag.String_Empty;
                            // When keeping originals, the subfolder is created, with no error if
                            // it exists, and the destination path inside it is prepared before
                            // converting.
                            if (m_deleteOrNot == false)
                            {
                                string oldFoldername = Tag.FolderName_Old_BMP2Jpeg;
                                System.IO.Directory.CreateDirectory(Path.Combine(workingPath, oldFoldername));//CreateFolder
                                oldFileFolderPath = Path.Combine(Path.Combine(workingPath, oldFoldername), Path.GetFileName(path_bmp));
                            }
                            string fileName = Path.GetFileNameWithoutExtension(path_bmp);
                            string new_path_jpeg = Path.Combine(workingPath, fileName + Tag.Jpeg_PathDescription);
                            // An existing JPEG with the same name is deleted first, so rerunning
                            // overwrites earlier results.
                            if (File.Exists(new_path_jpeg)) File.Delete(new_path_jpeg);

                            Bitmap img = new Bitmap(path_bmp);
                            img.Save(new_path_jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);

                            // The bitmap is disposed before the source is moved or deleted,
                            // because the open image holds the file.
                            img.Dispose();
                            if (m_deleteOrNot == false)
                            {
                                // An existing copy in the subfolder is deleted so the move can
                                // take that name.
                                if (File.Exists(oldFileFolderPath)) File.Delete(oldFileFolderPath);
                                Directory.Move(path_bmp, oldFileFolderPath);
                            }
                            else
                            {
                                File.Delete(path_bmp);
                            }

                            // Any exception skips the rest of that file and leaves it uncounted,
                            // and the loop goes on to the next file.
                            outputcout_jpeg += 1;
                        }
                        catch { }

                        // The message is refreshed after every file, so it ends with the count of
                        // files that converted.
                        Message = outputcout_jpeg.ToString() + Tag.BMP2Jpeg_Convert;
                    }
                }
                else
                {
                    string[] list_bmp = Directory.GetFiles(workingPath, Tag.BMP_PathDescription);
                    Message = list_bmp.Length.ToString() + Tag.BMP2Jpeg_BMP;
                }
            }








        }
        protected override System.Drawing.Bitmap Icon { get { return SVNmango_Image.Component_CategoryBMP2Jpeg(); } }
        public override Guid ComponentGuid { get { return new Guid(Tag.GUID_BMP2Jpeg); } }
    }
}
