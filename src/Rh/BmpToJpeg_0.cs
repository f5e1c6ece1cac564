/*
 * Converts the bitmap files found directly in a folder into JPEG files beside them. While Run is
 * false, it only counts the matching files and shows that count. While Run is true, it saves each
 * image as a JPEG with the same base name, then either moves the source into a backup subfolder or
 * deletes it. A file that fails at any step is skipped and not counted, and the message is updated
 * after every file.
 */
using System;

using Grasshopper.Kernel;
using RenreTor.Midi;

using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace RenreTor.Rh
{
    public class BmpToJpeg_0 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 0;

        public BmpToJpeg_0() : base(SR.BmpToJpeg_0_Title, SR.BmpToJpeg_0_Nickname, SR.BmpToJpeg_0_Title, SR.Category, SR.SubcategoryRh) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(SR.FolderPath, SR.FolderPathNickname, SR.FolderPath, GH_ParamAccess.item, SR.TextPlaceholder);
            pManager.AddBooleanParameter(SR.RunBakeToJpeg, SR.RunBakeToJpeg, SR.RunBakeToJpeg, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(SR.MoveBitMapToBackup, SR.MoveBitMapToBackupNickname, SR.MoveBitMapToBackupDescription, GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Siapkan penampung/variabel parameter input
            string FolderPath = SR.TextPlaceholder;
            bool Convert = false;
            // This starting value only matters if GetData fails; the input itself defaults to
            // false, which deletes sources instead of backing them up.
            bool Move = true;
            DA.GetData(0, ref FolderPath);
            DA.GetData(1, ref Convert);
            DA.GetData(2, ref Move);

            // Segera periksa
            if (FolderPath == SR.TextPlaceholder)
            {
                Message = SR.TextPlaceholder;
                return;
            }

            // Ketika Convert bernilai true, maka program berjalan
            if (Convert)
            {
                int PasscountP = 0;
                // GetFiles without a search option looks only in the top folder, not in
                // subfolders.
                string[] files0 = Directory.GetFiles(FolderPath, SR.Bmp);

                foreach (var file0 in files0)
                {
                    try
                    {
                        string Directory0 = Path.GetDirectoryName(file0);
                        string RelocationPath = SR.TextPlaceholder;

                        if (Move)
                        {
                            // The backup folder sits inside the source folder; CreateDirectory
                            // does nothing if it already exists.
                            string _1 = Path.Combine(FolderPath, SR.BitmapBackup);

                            Directory.CreateDirectory(_1);

                            RelocationPath = Path.Combine(_1, Path.GetFileName(file0));
                        }

                        string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file0);
                        string jpgFilePath = Path.Combine(FolderPath, fileNameWithoutExtension + SR.Dotjpg);

                        // An existing JPEG with the same name is removed first, so the new file
                        // replaces it.
                        if (File.Exists(jpgFilePath))
                            File.Delete(jpgFilePath);


                        Bitmap originalImage = new Bitmap(file0);
                        originalImage.Save(jpgFilePath, ImageFormat.Jpeg);
                        // The Bitmap keeps the source file open, so it is disposed before the file
                        // is moved or deleted.
                        originalImage.Dispose();

                        if (Move)
                        {
                            // A file of the same name already in the backup folder is replaced.
                            if (File.Exists(RelocationPath))
                                File.Delete(RelocationPath);
                            Directory.Move(file0, RelocationPath);
                        }
                        else
                        {
                            File.Delete(file0);
                        }
                        // This line is reached only when the conversion and the move or delete all
                        // succeeded, so failed files are not counted.
                        PasscountP += 1;
                    }
                    catch
                    {
                    }
                    Message = PasscountP.ToString() + SR.Converted;
                }
            }
            // Program tidak jalan, tetapi muncul pesan konfirmasi
            else
            {
                // This branch only reports how many files match, without touching them.
                string[] files = Directory.GetFiles(FolderPath, SR.Bmp);

                int count = files.Length;

                Message = count.ToString() + SR.IsReadyToConvert;
            }

        }

        protected override System.Drawing.Bitmap Icon => Resources.Resource.BmpToJpeg;

        public override Guid ComponentGuid
        {
            get { return new Guid(SR.BmpToJpeg_0_Component); }
        }
    }
}
