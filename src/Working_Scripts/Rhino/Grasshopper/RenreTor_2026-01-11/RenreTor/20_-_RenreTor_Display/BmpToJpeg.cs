/*
 * Converts image files in a folder to JPEG, or counts them. The path input starts at an Invalid
 * sentinel, and while it still holds that value only the message is set. With Save off, the
 * component only counts files that match the search pattern and shows that number. With Save on,
 * it writes a JPEG next to each match. It then either moves the source into a subfolder or deletes
 * it, depending on the Move input. A file that fails at any step is skipped and not counted.
 */
using RenreTor.Properties;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace RenreTor
{
    public class BmpToJpeg : GH_Component, AbbrevationUtils.I_DevAbbreviator
    {
        public ushort CategoryIndex => 0;

        public BmpToJpeg() : base(Defs.BmpToJpeg.Name, Defs.BmpToJpeg.Nickname, Defs.BmpToJpeg.Name, Defs.Tabs.RenreTor, Defs.SubCategories.Other) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Defaults to the Invalid sentinel, which the solve checks for before touching the
            // file system.
            pManager.AddTextParameter(Defs.BmpToJpeg.input_Path, Defs.BmpToJpeg.input_PathNickname, Defs.BmpToJpeg.input_Path, GH_ParamAccess.item, Defs.SubCategories.Invalid);
            pManager.AddBooleanParameter(Defs.SubCategories.Save, Defs.SubCategories.Save, Defs.SubCategories.Save, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(Defs.BmpToJpeg.input_Move, Defs.BmpToJpeg.input_MoveNickname, Defs.BmpToJpeg.input_MoveDesc, GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //reachive inputs
            string path = Defs.SubCategories.Invalid;
            Boolean doIt = false;
            // The local starts as true, but the input's registered default of false is what
            // GetData returns when nothing is wired in.
            Boolean move = true;

            DA.GetData(Defs.BmpToJpeg.input_Path, ref path);
            DA.GetData(Defs.SubCategories.Save, ref doIt);
            DA.GetData(Defs.BmpToJpeg.input_Move, ref move);

            if (path == Defs.SubCategories.Invalid)
            {
                Message = Defs.SubCategories.Invalid;
                return;
            }

            
            //switch between count and convert
            if (doIt)
            {

                int count = 0;
                // Directory.GetFiles searches only the top level of the folder, with
                // Files_Extention as the pattern.
                foreach (string file in Directory.GetFiles(path, Defs.BmpToJpeg.Files_Extention))
                {
                    try
                    {
                        string fileDir = Path.GetDirectoryName(file);
                        string dir = Defs.SubCategories.Blank;
                        if (move)
                        {
                            // CreateDirectory does nothing if the folder already exists, so
                            // repeating it for each file is harmless.
                            string pathOldBMP = Path.Combine(path, Defs.BmpToJpeg.Folder_Old);
                            Directory.CreateDirectory(pathOldBMP);
                            dir = Path.Combine(pathOldBMP, Path.GetFileName(file));
                        }

                        string fileName = Path.GetFileNameWithoutExtension(file);
                        // The output keeps the source's base name with the second extension
                        // appended, in the same folder. Any existing file of that name is deleted
                        // first, so the save replaces it.
                        string path2 = Path.Combine(path, fileName + Defs.BmpToJpeg.Files_Extention2);
                        if (File.Exists(path2))
                        {
                            File.Delete(path2);
                        }
                        Bitmap bitMap = new Bitmap(file);
                        bitMap.Save(path2, ImageFormat.Jpeg);
                        // Dispose comes before the move or delete because a Bitmap opened from a
                        // file keeps that file locked while it is alive.
                        bitMap.Dispose();

                        if (move)
                        {
                            if (File.Exists(dir))
                            {
                                // Removes an earlier copy of the same name in the old-files folder
                                // so the move does not collide with it.
                                File.Delete(dir);
                            }
                            Directory.Move(file, dir);
                        } else
                        {
                            File.Delete(file);
                        }
                        count++;
                    }
                    catch
                    { }
                    // Updated after every file, so the message shows a running total. If no files
                    // match, the message is not updated.
                    Message = count.ToString() + Defs.BmpToJpeg.Message_conversionDone;
                }
            }else
            {
                // Counting mode uses the same search pattern, so the number shown is how many
                // files a run with Save on would attempt.
                int countTotal = Directory.GetFiles(path, Defs.BmpToJpeg.Files_Extention).Length;
                Message = countTotal.ToString() + Defs.BmpToJpeg.Message_conversionAvailable;
            }         
        }

        protected override System.Drawing.Bitmap Icon => Resources.BmpToJpg;
        public override Guid ComponentGuid => new Guid(Defs.BmpToJpeg.Guid);


    }
}
