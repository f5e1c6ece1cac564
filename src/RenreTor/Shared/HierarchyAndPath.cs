/*
 * Keeps the state of a template browser: a root directory, a list of its subfolders for quick
 * access, the folder now open, its entries, and the selected file with its position. The
 * constructor resolves the root (a saved custom path or the default one), creates it if needed,
 * and loads both lists. OpenFolder, SelectFile and ChooseRootPath only change paths and selection,
 * so a caller must call LoadItems or LoadRootFolders afterwards for the lists to match. Previous
 * and Next work because each item's Index equals its position in the items list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using System.Diagnostics;
using RenreTor.GH_Dependency;

namespace RenreTor.Shared
{
    internal class HierarchyAndPath
    {
        /// <summary>
        /// Direct subfolders of the root, capped by LoadRootFolders; rebuilt only when
        /// LoadRootFolders runs.
        /// </summary>
        private readonly List<BrowserItem> rootFolders;
        /// <summary>
        /// Entries of the current folder, folders first and then matching files; each entry's Index
        /// is its position here.
        /// </summary>
        private readonly List<BrowserItem> items;
        private BrowserItem currentFolder;
        private string rootPath;
        private string currentPath;
        public const string TemplateExtension = ".gheg";
        /// <summary>
        /// Fallback root under the Grasshopper assembly folder, used when no saved custom root is
        /// valid.
        /// </summary>
        private static readonly string DefaultRootPath = Path.Combine(Folders.DefaultAssemblyFolder, a.ar.춌쵌());
        /// <summary>
        /// The saved custom root is stored inside the default root folder, so ReadRootPath honours
        /// it only while that folder exists.
        /// </summary>
        private static readonly string RootPathFile = Path.Combine(DefaultRootPath, a.ar.춌춋());
        private string selectedFile = a.ar.촞();
        /// <summary>
        /// -1 means nothing is selected; otherwise it indexes items.
        /// </summary>
        private int selectedIndex = -1;
        public System.Collections.Generic.IEnumerable<BrowserItem> RootFolders()
        {
            return rootFolders.AsEnumerable();
        }

        public System.Collections.Generic.IEnumerable<BrowserItem> Items()
        {
            return items.AsEnumerable();
        }

        public BrowserItem CurrentFolder()
        {
            return currentFolder;
        }

        private void SetCurrentFolder(BrowserItem folder)
        {
            currentFolder = folder;
        }

        public int RootFolderCount()
        {
            return rootFolders.Count;
        }

        public int ItemCount()
        {
            return items.Count;
        }

        public bool IsEmpty()
        {
            return rootFolders.Count == 0 && items.Count == 0;
        }

        public string CurrentPath()
        {
            return currentPath;
        }

        private void SetCurrentPath(string path)
        {
            currentPath = path;
        }

        public string SelectedFile()
        {
            return selectedFile;
        }

        private void SetSelectedFile(string path)
        {
            selectedFile = path;
        }

        public bool HasSelectedFile()
        {
            // A selection counts only if it is set and the file still exists on disk, so a file
            // deleted since selection reads as no selection.
            if (!string.IsNullOrEmpty(this.SelectedFile()))
            {
                return File.Exists(this.SelectedFile());
            }
            return false;
        }

        /// <summary>
        /// Order matters: the root must be known and created before the current path is set to it
        /// and the two lists are read from disk.
        /// </summary>
        public HierarchyAndPath()
        {
            items = new List<BrowserItem>();
            rootFolders = new List<BrowserItem>();
            this.SetRootPath(ReadRootPath());
            if (!Directory.Exists(this.RootPath()))
            {
                Directory.CreateDirectory(this.RootPath());
            }
            this.SetCurrentPath(this.RootPath());
            this.LoadRootFolders();
            this.LoadItems();
        }

        /// <summary>
        /// Lists at most ten subfolders of the root, with indices 0 to 9, followed by one extra
        /// entry pointing at the root itself with index -1 when the cap is reached.
        /// </summary>
        public void LoadRootFolders()
        {
            rootFolders.Clear();
            if (string.IsNullOrEmpty(this.RootPath()))
            {
                return;
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(this.RootPath());
            if (directoryInfo.Exists)
            {
                DirectoryInfo[] directories = directoryInfo.GetDirectories();
                if (directories != null)
                {
                    int num = 0;
                    DirectoryInfo[] array = directories;
                    foreach (DirectoryInfo directoryInfo2 in array)
                    {
                        rootFolders.Add(new BrowserItem(directoryInfo2.FullName, false, num));
                        int num2 = num;
                        num++;
                        // After the tenth folder (num2 = 9) the loop adds the overflow entry and
                        // stops, so exactly ten subfolders also produce it.
                        if (num2 <= 8)
                        {
                            continue;
                        }
                        // The overflow entry points back at the root and takes one of two captions
                        // picked by MenuRibbon.UsePrimaryText.
                        BrowserItem more = new BrowserItem(this.RootPath(), false, -1)
                        {
                            Name = (MenuRibbon.UsePrimaryText ? a.ar.춌쵹() : a.ar.춌촰())
                        };
                        rootFolders.Add(more);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds items for the current folder and drops the selection index; the selected file
        /// path is left as it was.
        /// </summary>
        public void LoadItems()
        {
            // ClearButton is called on the old entries before the list is cleared.
            this.SetSelectedIndex(-1);
            if (items.Count > 0)
            {
                foreach (BrowserItem item in items)
                {
                    item.ClearButton();
                }
            }
            items.Clear();
            if (string.IsNullOrEmpty(this.CurrentPath()))
            {
                return;
            }
            // If the open folder vanished on disk, browsing falls back to the root instead of
            // failing.
            if (!Directory.Exists(this.CurrentPath()))
            {
                this.SetCurrentPath(this.RootPath());
            }
            this.RefreshCurrentFolder();
            DirectoryInfo directoryInfo = new DirectoryInfo(this.CurrentPath());
            int num = 0;
            DirectoryInfo[] directories = directoryInfo.GetDirectories();
            // num runs across both loops, so files continue numbering after the folders; with 3
            // subfolders the first matching file gets Index 3.
            foreach (DirectoryInfo directoryInfo2 in directories)
            {
                items.Add(new BrowserItem(directoryInfo2.FullName, false, num++));
            }
            FileInfo[] files = directoryInfo.GetFiles();
            foreach (FileInfo fileInfo in files)
            {
                // Only files whose extension equals one of two values from a.ar are listed; other
                // files are skipped and take no index.
                if (fileInfo.Extension == a.ar.춌촸() || fileInfo.Extension == a.ar.춌춉())
                {
                    items.Add(new BrowserItem(fileInfo.FullName, true, num++));
                }
            }
        }

        /// <summary>
        /// Replaces currentFolder with a fresh entry for currentPath, index -1, after calling
        /// ClearButton on the previous one.
        /// </summary>
        private void RefreshCurrentFolder()
        {
            if (this.CurrentFolder() != null)
            {
                this.CurrentFolder().ClearButton();
            }
            this.SetCurrentFolder(new BrowserItem(this.CurrentPath(), false, -1));
        }

        /// <summary>
        /// Ignores null, non-folder or missing entries; on success it clears the selection but does
        /// not reload items.
        /// </summary>
        public void OpenFolder(BrowserItem folder)
        {
            if (folder != null && folder.IsFolder() && folder.Exists())
            {
                this.SetCurrentPath(folder.GetPath());
                this.SetSelectedIndex(-1);
                this.SetSelectedFile(a.ar.촞());
            }
        }

        /// <summary>
        /// Path variant of OpenFolder with the same rules; a missing directory leaves the state
        /// unchanged.
        /// </summary>
        public void OpenFolder(string path)
        {
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                this.SetCurrentPath(path);
                this.SetSelectedIndex(-1);
                this.SetSelectedFile(a.ar.촞());
            }
        }

        /// <summary>
        /// Stores the file's Index as the selected position, which is valid only while items still
        /// come from the same LoadItems call.
        /// </summary>
        public void SelectFile(BrowserItem file)
        {
            if (file != null && file.IsFile() && file.Exists())
            {
                this.SetSelectedFile(file.GetPath());
                this.SetSelectedIndex(file.Index);
            }
        }

        public int SelectedIndex()
        {
            // With no root folders and no items, any stored index is reported as no selection.
            if (this.IsEmpty())
            {
                return -1;
            }
            return selectedIndex;
        }

        private void SetSelectedIndex(int index)
        {
            selectedIndex = index;
        }

        public bool HasSelection()
        {
            return !(this.SelectedIndex() == -1);
        }

        public bool HasPrevious()
        {
            return this.SelectedIndex() > 0;
        }

        public bool HasNext()
        {
            // True for positions 0 to Count - 2; with 5 items, a selection at 3 has a next item
            // (items[4]) and one at 4 does not.
            return (this.SelectedIndex() >= 0 && this.SelectedIndex() < items.Count - 1);
        }

        public BrowserItem Previous()
        {
            if (this.HasPrevious())
            {
                return items[this.SelectedIndex() - 1];
            }
            return null;
        }

        public BrowserItem Next()
        {
            if (this.HasNext())
            {
                return items[this.SelectedIndex() + 1];
            }
            return null;
        }

        /// <summary>
        /// Splits items by position into the half-open range [start, end) and the rest, keeping
        /// order; with 6 items, start 2 and end 4 give inside 2 and 3, outside 0, 1, 4 and 5.
        /// </summary>
        public void SplitItems(int start, int end, out List<BrowserItem> inside, out List<BrowserItem> outside)
        {
            inside = new List<BrowserItem>();
            outside = new List<BrowserItem>();
            for (int i = 0; i < this.ItemCount(); i++)
            {
                if (i < start)
                {
                    outside.Add(items[i]);
                }
                else
                {
                    if (i < end)
                    {
                        inside.Add(items[i]);
                        continue;
                    }
                    outside.Add(items[i]);
                }
            }
        }

        public string SelectedName()
        {
            // Without a selection it returns one of two fixed captions chosen by
            // MenuRibbon.UsePrimaryText.
            if (this.SelectedIndex() == -1)
            {
                if (!MenuRibbon.UsePrimaryText)
                {
                    return a.ar.춌촼();
                }
                return a.ar.춌쵵();
            }
            return items[this.SelectedIndex()].GetName();
        }

        public void OpenRootFolder()
        {
            if (Directory.Exists(this.RootPath()))
            {
                Process.Start(this.RootPath());
            }
        }

        /// <summary>
        /// Counts files matching a search pattern in the saved root and all its subfolders; any
        /// exception during the search yields 0.
        /// </summary>
        public static int TemplateCount()
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(ReadRootPath());
                return directoryInfo.GetFiles(a.ar.춌쵮(), SearchOption.AllDirectories).Length;
            }
            catch
            {
                return 0;
            }
        }

        public string RootPath()
        {
            return rootPath;
        }

        private void SetRootPath(string path)
        {
            rootPath = path;
        }

        /// <summary>
        /// Uses the saved path only when the default folder and the saved file both exist and the
        /// text is non-empty; a saved path that no longer exists deletes the saved file and falls
        /// back to the default.
        /// </summary>
        private static string ReadRootPath()
        {
            if (Directory.Exists(DefaultRootPath) && File.Exists(RootPathFile))
            {
                string text;
                if (!string.IsNullOrEmpty(text = File.ReadAllText(RootPathFile)))
                {
                    if (!Directory.Exists(text))
                    {
                        File.Delete(RootPathFile);
                        return DefaultRootPath;
                    }
                    return text;
                }
            }
            return DefaultRootPath;
        }

        /// <summary>
        /// Lets the user pick a new root; cancelling changes nothing. The default root is not
        /// written to the file, the file is removed instead, so ReadRootPath then falls back to the
        /// default.
        /// </summary>
        public void ChooseRootPath()
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
            if (MenuRibbon.UsePrimaryText)
            {
                folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    Description = a.ar.춌쵊(),
                    SelectedPath = this.RootPath()
                };
            }
            else
            {
                folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    Description = a.ar.춌촖(),
                    SelectedPath = this.RootPath()
                };
            }
            if (folderBrowserDialog.ShowDialog(Instances.ActiveCanvas) == System.Windows.Forms.DialogResult.OK)
            {
                this.SetRootPath(folderBrowserDialog.SelectedPath);
                if (this.RootPath() != DefaultRootPath)
                {
                    File.WriteAllText(RootPathFile, this.RootPath());
                }
                else
                {
                    File.Delete(RootPathFile);
                }
                // Clears the selected file, but currentPath, the lists and the index keep their
                // old values until the caller reloads.
                this.SetSelectedFile(a.ar.촞());
            }
        }
    }
}
