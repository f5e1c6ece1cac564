/*
 * Defines a floating Grasshopper parameter that saves groups of canvas objects to binary example
 * files and loads them back as groups. Its example folder defaults to one beside the assembly, and
 * a text file in that folder can store a path to another folder. Canvas events call Update, which
 * checks whether this parameter shares a group with other objects and whether the chosen file
 * exists, and expires the solution when either changes. Each solution outputs the nickname and
 * then runs one pending action: ImportFile loads the file in place of the current group, or
 * ImportGroup saves that group through OutputData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.GUI.Canvas;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Drawing;
using RenreTor.Midi;

namespace TalvaRel {
    /// <summary>
    /// Reports CategoryIndex 7 through ICategoryIndexed; the single output item is the nickname.
    /// </summary>
    public class Example : GH_Param<IGH_Goo>, ICategoryIndexed {


        /// <summary>
        /// Default example folder under Folders.DefaultAssemblyFolder; the text file inside it can
        /// hold the path of another folder to use instead.
        /// </summary>
        static string ExampleFolderFromLocation = Path.Combine(Folders.DefaultAssemblyFolder, CanvasText.ExceptionMessagepipe());
        static string ExampleFolderPathTXTFile = Path.Combine(ExampleFolderFromLocation, CanvasText.ExceptionMessagePath());
        /// <summary>
        /// Extension used in dialog titles, filters, the default save extension and the file search
        /// pattern.
        /// </summary>
        static string ExtensionString = CanvasText.ExceptionMessageRE();

        public Example()
          : base(new GH_InstanceDescription(
              name: CanvasText.ExceptionMessageExampleName(),
              nickname: CanvasText.ExceptionMessageExampleName(),
              description: CanvasText.ExceptionMessageWith(),
              category: CanvasText.ExceptionMessageAngleshoot(),
              subcategory: CanvasText.ExceptionMessageEmoji()
              )) {
        }

        public ushort CategoryIndex {
            get {
                return (ushort)7;
            }
        }

        /// <summary>
        /// Current example folder, resolved once at creation and changed only by
        /// ChangeFolderLocation.
        /// </summary>
        internal string ourselvesPath = ExampleFolderFromLocationText;
        /// <summary>
        /// Chosen example file; the value of CanvasText.ExceptionMessageDoubleClick() means no file
        /// is chosen, and Update and the attributes' nickname tab both test for it.
        /// </summary>
        internal string examplePath = CanvasText.ExceptionMessageDoubleClick();
        /// <summary>
        /// The first two flags are refreshed by Update; the last two each request one import or
        /// save on the next solution and are cleared when it runs.
        /// </summary>
        internal bool ExampleFileExists = false;
        internal bool ExampleSelectionReady = false;
        internal bool StaticImported = false;
        internal bool ParametricImported = false;
        /// <summary>
        /// Creates the folder if needed and subscribes to the active canvas; RemovedFromDocument
        /// detaches the same three handlers, so the two lists must stay paired.
        /// </summary>
        public override void AddedToDocument(GH_Document document) {
            if (!Directory.Exists(ourselvesPath))
                Directory.CreateDirectory(ourselvesPath);

            Instances.ActiveCanvas.Document_ObjectsAdded += Update;
            Instances.ActiveCanvas.Document_ObjectsDeleted += Update;
            Instances.ActiveCanvas.MouseClick += Update;

            TablesEyes.einstein_forCopyOnWrite();
            if (TheAmishKeyboard.isNotTouched) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, CanvasText.ExceptionMessageItIs());
            }
        }

        /// <summary>
        /// Left clicks outside this object's pick region call CerrarEjemplos on the attributes, and
        /// every left click reruns the state check.
        /// </summary>
        private void Update(object sendre, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                GH_CanvasMouseEvent ptloc = new GH_CanvasMouseEvent(Instances.ActiveCanvas.Viewport, e);
                if (!Attributes.IsPickRegion(ptloc.CanvasLocation)) {
                    ((ExampleAttributes)Attributes).CerrarEjemplos();
                }
                Update(sendre, (EventArgs)e);
            }
        }

        public override void RemovedFromDocument(GH_Document document) {
            Instances.ActiveCanvas.Document_ObjectsAdded -= Update;
            Instances.ActiveCanvas.Document_ObjectsDeleted -= Update;
            Instances.ActiveCanvas.MouseClick -= Update;
        }

        /// <summary>
        /// Reacts only when a group is among the added or deleted objects, since group membership
        /// is what Update checks; one group is enough to trigger one Update.
        /// </summary>
        private void Update(GH_Document document, GH_DocObjectEventArgs e) {
            foreach (var item in e.Objects) {
                if (item.ComponentGuid == GH_Group.GroupID) {
                    Update(null, EventArgs.Empty);
                    return;
                }
            }
        }

        /// <summary>
        /// Recomputes both flags and expires the solution only when one of them changed, so
        /// repeated events with no change cause no new solution. Grouping this parameter with one
        /// other object flips ExampleSelectionReady to true and triggers one ExpireSolution.
        /// </summary>
        internal void Update(object sender, EventArgs e) {
            bool redraw = false;

            bool switchgroup = GroupSelected(out GH_Group result);
            if (ExampleSelectionReady != switchgroup)
                redraw = true;
            ExampleSelectionReady = switchgroup;

            // The file counts only when a real path is chosen and it exists on disk.
            var switchfiletru = examplePath != CanvasText.ExceptionMessageDoubleClick() && File.Exists(examplePath);
            if (ExampleFileExists != switchfiletru)
                redraw = true;
            ExampleFileExists = switchfiletru;

            if (redraw) this.ExpireSolution(true);
        }

        public override string InstanceDescription {
            get {
                return CanvasText.ExceptionMessageDoubleClick();
            }
        }


        public override void CreateAttributes() {
            m_attributes = new ExampleAttributes(this);
        }

        /// <summary>
        /// Reuses the structure, clearing it, then appends the nickname as the only item. The flags
        /// are checked in order, so when both are set the file import runs and the group save stays
        /// pending for a later solution.
        /// </summary>
        protected override void CollectVolatileData_Custom() {
            if (m_data == null) {
                m_data = new GH_Structure<IGH_Goo>();
            } else {

                m_data.Clear();
            }
            m_data.Append(GH_Convert.ToGoo(NickName));

            if (StaticImported)
                ImportFile();
            else
            if (ParametricImported)
                ImportGroup();
        }

        /// <summary>
        /// Floating means the parameter stands alone on the canvas, not as an input or output of a
        /// component.
        /// </summary>
        public override GH_ParamKind Kind {
            get {
                return GH_ParamKind.floating;
            }
        }

        /// <summary>
        /// Uses the saved path only if the default folder and text file exist and the file holds a
        /// non-empty path to an existing folder. A saved path whose folder is gone deletes the text
        /// file; every other case returns the default.
        /// </summary>
        public static string ExampleFolderFromLocationText {
            get {
                string savedPath;
                if (Directory.Exists(ExampleFolderFromLocation) && File.Exists(ExampleFolderPathTXTFile) && !string.IsNullOrEmpty(savedPath = File.ReadAllText(ExampleFolderPathTXTFile))) {
                    if (Directory.Exists(savedPath)) {
                        return savedPath;
                    } else {
                        File.Delete(ExampleFolderPathTXTFile);
                        return ExampleFolderFromLocation;
                    }
                } else
                    return ExampleFolderFromLocation;
            }
        }

        /// <summary>
        /// Counts matching files in the folder and all subfolders; any exception, such as a missing
        /// folder, gives 0.
        /// </summary>
        public static int EgFileCount {
            get {
                try {
                    DirectoryInfo dii = new DirectoryInfo(ExampleFolderFromLocationText);
                    int count = dii.GetFiles(CanvasText.ExceptionMessageSearchPattern() + ExtensionString, SearchOption.AllDirectories).Length;
                    return count;
                } catch {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Only OK replaces examplePath; ExampleFileExists is refreshed later, by the next Update.
        /// </summary>
        internal void SelectExampleFile() {
            System.Windows.Forms.OpenFileDialog fileDialog = new OpenFileDialog() {
                Title = CanvasText.ExceptionMessagePlease() + ExtensionString + CanvasText.ExceptionMessageTo(),
                Filter = CanvasText.ExceptionMessageGeometrica() + ExtensionString,
                Multiselect = false,
                InitialDirectory = ourselvesPath,
                CheckFileExists = true,
                CheckPathExists = true,
                RestoreDirectory = true,
            };

            var result = fileDialog.ShowDialog();

            if (result == DialogResult.OK) {
                examplePath = fileDialog.FileName;
            }
        }

        /// <summary>
        /// On OK, a folder other than the default is written to the text file, while choosing the
        /// default deletes that file. The chosen file is reset to the no-file value and the
        /// attributes reload through CargarSalidas and CargarEntradas. The solution is expired even
        /// when the dialog is cancelled.
        /// </summary>
        internal void ChangeFolderLocation(object sender, EventArgs e) {
            System.Windows.Forms.FolderBrowserDialog fileDialog = new FolderBrowserDialog() {
                Description = CanvasText.ExceptionMessageNicksFolder() + ExtensionString + CanvasText.ExceptionMessageFilediretoryselect(),
                SelectedPath = ourselvesPath
            };
            var result = fileDialog.ShowDialog(Instances.ActiveCanvas);

            if (result == DialogResult.OK) {
                ourselvesPath = fileDialog.SelectedPath;
                if (ourselvesPath != ExampleFolderFromLocation) {
                    File.WriteAllText(ExampleFolderPathTXTFile, ourselvesPath);
                } else {
                    File.Delete(ExampleFolderPathTXTFile);
                }

                examplePath = CanvasText.ExceptionMessageDoubleClick();
                ((ExampleAttributes)Attributes).CargarSalidas(ourselvesPath);
                ((ExampleAttributes)Attributes).CargarEntradas(ourselvesPath, true);
            }
            this.ExpireSolution(true);
        }

        public override bool AppendMenuItems(ToolStripDropDown menu) {
            GH_DocumentObject.Menu_AppendItem(menu, CanvasText.ExceptionMessageRandomsquitting(), ChangeFolderLocation);
            return true;
        }

        internal void OpenExampleFileLocation() {
            if (Directory.Exists(ourselvesPath)) {
                Process.Start(ourselvesPath);
            }
        }


        /// <summary>
        /// Finds the first group in the document that contains this parameter; the result is true
        /// only if that group holds at least one other object. With no such group, ghgroup is null
        /// and the result is false.
        /// </summary>
        private bool GroupSelected(out GH_Group ghgroup) {
            foreach (var obs in OnPingDocument().Objects.Where(pl => pl.ComponentGuid == GH_Group.GroupID)) {
                ghgroup = obs as GH_Group;
                if (ghgroup.ObjectIDs.Contains(InstanceGuid)) {
                    return ghgroup.ObjectIDs.Count > 1 ? true : false;
                }
            }
            ghgroup = null;
            return false;
        }
        /// <summary>
        /// Clears its flag first so each request saves at most once, then saves only a group shared
        /// with other objects.
        /// </summary>
        private void ImportGroup() {
            ParametricImported = false;
            GH_Group objs;
            if (GroupSelected(out objs)) {
                OutputData(objs);
                this.ExpireSolution(true);
            }
        }
        /// <summary>
        /// Clears its flag first, then, if the file exists, checks that it deserializes, stopping
        /// with an error if not. With the document disabled it removes the current group and all
        /// its members except this parameter, merges the file's objects through SolveFile, and
        /// enables the document again.
        /// </summary>
        private void ImportFile() {
            StaticImported = false;
            if (ExampleFileExists) {
                var fileBytes = File.ReadAllBytes(examplePath);
                if (!new GH_Archive().Deserialize_Binary(fileBytes)) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The example file could not be read.");
                    return;
                }
                var doc = OnPingDocument();
                doc.Enabled = false;

                GH_Group back;
                if (GroupSelected(out back)) {
                    foreach (var item in back.ObjectsRecursive()) {
                        if (item.InstanceGuid != InstanceGuid) {
                            doc.Objects.Remove(item);
                        }
                    }
                    doc.Objects.Remove(back);
                }

                SolveFile(fileBytes);
                doc.Enabled = true;

                this.ExpireSolution(true);
            }
        }

        protected override Bitmap Icon {
            get {
                return TheImageReconstructor.GetExampleIcon();
            }
        }

        /// <summary>
        /// Loads the archived objects into a separate document, moves them, gives them new ids so
        /// they cannot collide with objects already present, merges them, and groups them with this
        /// parameter.
        /// </summary>
        private void SolveFile(byte[] getGunistFileBytes) {
            GH_Document refreshdoc = new GH_Document();
            var doc = OnPingDocument();
            GH_Archive arc = new GH_Archive();
            // An archive that fails to deserialize leaves the document unchanged.
            if (!arc.Deserialize_Binary(getGunistFileBytes)) { }
            else {
                arc.ExtractObject(refreshdoc, CanvasText.ExceptionMessageGeometricChunk());

                var importcenter = arc.GetRootNode.FindChunk(CanvasText.ExceptionMessageGeometricChunk()).GetDrawingPointF(CanvasText.ExceptionMessageAdd());
                var boundscenter = Attributes.Bounds.Location;

                // Offset from the corner stored at save time to this parameter's corner now: saved
                // at (100, 50) and now at (300, 80) gives (200, 30).
                var translationvector = new Size((int)(boundscenter.X - importcenter.X), (int)(boundscenter.Y - importcenter.Y));

                // A zero offset becomes (10, 10), so the merged objects are still shifted.
                if (translationvector.IsEmpty)
                    translationvector = new Size(10, 10);

                refreshdoc.TranslateObjects(translationvector, false);
                refreshdoc.SelectAll();
                refreshdoc.ExpireSolution();
                refreshdoc.MutateAllIds();
                var refreshed = refreshdoc.Objects;

                doc.DeselectAll();
                doc.MergeDocument(refreshdoc);
                // The new group holds the merged objects and this parameter, named with a
                // CanvasText prefix plus the file name without its extension, in translucent
                // white.
                GH_Group g = new GH_Group();
                g.CreateAttributes();
                g.NickName = CanvasText.NotaHermitian() + Path.GetFileNameWithoutExtension(examplePath);
                g.ObjectIDs.AddRange(refreshed.Select(i => i.InstanceGuid));
                g.ObjectIDs.Add(InstanceGuid);
                g.Attributes.ExpireLayout();
                g.Colour = Color.FromArgb(150, Color.White);
                if (doc.Objects.Remove(this))
                    doc.Objects.Add(this);
                doc.AddObject(g, false, 0);
                doc.DeselectAll();
                doc.NewSolution(false);
            }
        }

        /// <summary>
        /// Archives the group's members, except the group and any object of this parameter's type,
        /// along with this parameter's corner, which SolveFile later uses to place them. The dialog
        /// opens in the chosen file's folder when that file exists, otherwise in the example
        /// folder, and nothing is written unless the user confirms.
        /// </summary>
        public void OutputData(GH_Group group) {
            var doc = OnPingDocument();

            var usedParams = new List<IGH_DocumentObject>();

            foreach (var item in group.Objects().Where(i => i.InstanceGuid != group.InstanceGuid && i.ComponentGuid != ComponentGuid).Select(i => i.InstanceGuid)) {
                // Ids that cannot be found in the document are skipped.
                var p = doc.FindObject(item, true);
                if (p != null) {
                    usedParams.Add(p);
                }
            }

            GH_Archive arc = new GH_Archive();
            string directory;
            if (!string.IsNullOrEmpty(examplePath) && File.Exists(examplePath)) {
                DirectoryInfo d = Directory.GetParent(examplePath);
                directory = d.FullName;
            } else {
                directory = ourselvesPath;
            }

            var node = arc.CreateTopLevelNode(CanvasText.ExceptionMessageGeometricChunk());
            node.SetDrawingPointF(CanvasText.ExceptionMessageAdd(), Attributes.Bounds.Location);
            // If writing the objects fails, nothing is saved and no dialog is shown.
            if (!OnPingDocument().Write(node, usedParams))
                return;
            var binaryitem = arc.Serialize_Binary();

            if (binaryitem != null) {
                System.Windows.Forms.SaveFileDialog savecontent = new SaveFileDialog() {
                    AddExtension = true,
                    DefaultExt = ExtensionString,
                    Title = CanvasText.ExceptionMessageSave() + ExtensionString + CanvasText.ExceptionMessageToSave(),
                    Filter = CanvasText.ExceptionMessageGeometrica() + ExtensionString,
                    InitialDirectory = directory,
                    FileName = Path.GetFileName(examplePath),
                    RestoreDirectory = true,
                    OverwritePrompt = true
                };

                if (savecontent.ShowDialog() == DialogResult.OK) {
                    string fumos = savecontent.FileName;
                    File.WriteAllBytes(fumos, binaryitem);
                }
            }
        }

        /// <summary>
        /// Parsed from CanvasText on each access; OutputData also compares against it to leave
        /// objects of this type out of saved files.
        /// </summary>
        public override Guid ComponentGuid {
            get {
                return new Guid(CanvasText.ExceptionMessageComponentGuid());
            }
        }
    }
}
