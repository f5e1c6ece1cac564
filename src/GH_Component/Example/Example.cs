/*
 * Adds a Grasshopper canvas component that saves the objects grouped with it to a binary archive
 * file and loads such a file back as a new group around itself. Canvas clicks and object add or
 * delete events keep two flags current. Writing needs the component to share a group with other
 * objects, and reading needs a file picked in the file browser held by its attributes. Save passes
 * the enclosing group to OutputData, which serializes the other members under an "Example" chunk.
 * Open clears the current group and hands the file bytes to SolveCoreData, which merges the
 * archived objects below the component and groups them with it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Rhino;
using RenreTor;
using RenreTor.Helper;
using RenreTor.Midi;
using Browser;
using RenreTor.Shared;

namespace RenreTor.Example
{
    public class Example : GH_ActiveObject, ICategoryIndexed
    {
        public ushort CategoryIndex => 7;

        public Example()
          : base(new GH_InstanceDescription(LanguageManager.Localize("Local_Example_Name"), LanguageManager.Localize("Local_Example_Name"), LanguageManager.Localize("Local_Example_Description"), LanguageManager.MainCategoryName, LanguageManager.SubCategoryName15))
        {
            Instances.ComponentServer.AddCategoryIcon(LanguageManager.MainCategoryName, Properties.Resources.RenreTor);
        }

        /// <summary>
        /// The component reports no data and no upstream sources, so the solver never chains it to
        /// other objects; its work happens outside solving, through Save and Open.
        /// </summary>
        public override bool IsDataProvider => false;

        public override bool DependsOn(IGH_ActiveObject PotentialSource) => false;

        public override void AddedToDocument(GH_Document document)
        {
            // Added and deleted objects both go to one handler, because creating or removing a
            // group can change whether this component shares a group with other objects.
            Instances.ActiveCanvas.Document_ObjectsDeleted += ActiveCanvas_Document_ObjectsDeleted;
            Instances.ActiveCanvas.MouseClick += ActiveCanvas_MouseClick;
            Instances.ActiveCanvas.Document_ObjectsAdded += ActiveCanvas_Document_ObjectsDeleted;

            ComponentOptions.Check();

            if (ComponentOptions.DebugCheckList)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, LanguageManager.Localize("Comp_Debug_Description"));
            }
        }

        /// <summary>
        /// Whether the component can read example script or not
        /// </summary>
        public bool CanRead { get; private set; }

        /// <summary>
        /// Whether the component can write example script or not
        /// </summary>
        public bool CanWrite { get; private set; }

        public override void RemovedFromDocument(GH_Document document)
        {
            // Detaches the same three handlers that AddedToDocument attached, so a removed
            // component stops reacting to canvas events.
            Instances.ActiveCanvas.Document_ObjectsAdded -= ActiveCanvas_Document_ObjectsDeleted;
            Instances.ActiveCanvas.Document_ObjectsDeleted -= ActiveCanvas_Document_ObjectsDeleted;
            Instances.ActiveCanvas.MouseClick -= ActiveCanvas_MouseClick;
        }

        private void ActiveCanvas_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks count: the browser collapses when the click falls outside it, and
            // the flags are refreshed because the click may have picked a file.
            if (e.Button == MouseButtons.Left)
            {
                FileBrowserAttributes attributes = Attributes as FileBrowserAttributes;
                attributes.CollapseIfOutside(e);
                CheckReadWriteState();
            }
        }

        private void ActiveCanvas_Document_ObjectsDeleted(GH_Document sender, GH_DocObjectEventArgs e)
        {
            foreach (IGH_DocumentObject obj in e.Objects)
            {
                // Stops at the first group in the batch, since one recheck covers any number of
                // groups.
                if (obj.ComponentGuid == GH_Group.GroupID)
                {
                    CheckReadWriteState();
                    return;
                }
            }
        }

        /// <summary>
        /// Recomputes both flags and expires the solution only when at least one of them flipped,
        /// so clicks that change nothing cause no redraw.
        /// </summary>
        public void CheckReadWriteState()
        {
            bool changed = false;
            var result_write_can = CanWriteExample(out var _);
            if (CanWrite != result_write_can)
            {
                changed = true;
            }
            CanWrite = result_write_can;
            var result_read_can = Selector.HasSelectedFile();
            if (CanRead != result_read_can)
            {
                changed = true;
            }
            CanRead = result_read_can;

            if (changed)
            {
                ExpireSolution(true); // [対応] レイアウトが切り替わった時に、このコンポーネントのレイアウトを切り替える
            }
        }

        public override void CreateAttributes()
        {
            m_attributes = new FileBrowserAttributes(this);
        }

        /// <summary>
        /// Menu handler that lets the browser pick a new root folder, then expires the solution so
        /// the component redraws with it.
        /// </summary>
        internal void Attrebutes_LayoutChanged(object sender, EventArgs e)
        {
            FileBrowserAttributes attibutes = Attributes as FileBrowserAttributes;

            attibutes.browser.ChooseRootPath();
            // Update the canvas
            ExpireSolution(true);
        }

        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // The label comes from one of two localization keys, chosen by the JP option.
            GH_DocumentObject.Menu_AppendItem(menu, ComponentOptions.JP ? LanguageManager.Localize("Comp_AppendSave_Text") : LanguageManager.Localize("Comp_AppendSave_Text2"), Attrebutes_LayoutChanged);
            return true;
        }

        /// <summary>
        /// Uses the first group in the document that lists this component. Writing is allowed only
        /// if that group holds at least one other id. A group holding just this component is still
        /// returned in g but gives false, and no group at all gives g null and false.
        /// </summary>
        bool CanWriteExample(out GH_Group g)
        {
            // [対応] グループのオブジェクトにこのコンポーネントが含まれているかどうかを調べる
            foreach (IGH_DocumentObject gH_DocumentObject in from obj in OnPingDocument().Objects
                                                             where obj.ComponentGuid == GH_Group.GroupID
                                                             select obj)
            {
                g = gH_DocumentObject as GH_Group;
                if (g.ObjectIDs.Contains(InstanceGuid))
                {
                    return g.ObjectIDs.Count > 1;
                }
            }
            g = null;
            return false;
        }

        public void Save()
        {
            if (CanWriteExample(out GH_Group group))
            {
                OutputData(group);
                ExpireSolution(true); // Update the canvas
            }
        }

        public void Open()
        {
            if (CanRead)
            {
                // [対応] このコンポーネントが含まれるグループの全てのコンポーネントを削除する
                GH_Document document = OnPingDocument();
                // The file is read and test-deserialized before anything in the document is
                // removed, so an unreadable archive leaves the canvas untouched.
                byte[] data = File.ReadAllBytes(Selector.SelectedFile());
                if (!new GH_Archive().Deserialize_Binary(data))
                {
                    return;
                }
                // Disabling the document while objects are removed and merged holds off solving
                // until the new content is in place.
                document.Enabled = false;

                if (CanWriteExample(out GH_Group localGroup))
                {
                    // Every object in the current group, nested ones included, is removed except
                    // this component, and then the group itself, so the loaded file replaces the
                    // previous example.
                    foreach (IGH_DocumentObject relatedObj in localGroup.ObjectsRecursive())
                    {
                        if (relatedObj.InstanceGuid != InstanceGuid)
                        {
                            document.Objects.Remove(relatedObj); // [変更] グループの全てのコンポーネントを削除する(Delete all components of the relevant groups)
                        }
                    }
                    document.Objects.Remove(localGroup);
                }

                SolveCoreData(data); // 選択したスクリプトが存在する場合
                document.Enabled = true;
                ExpireSolution(true); // Update the canvas
            }
        }

        protected override Bitmap Icon => Properties.Resources.Example;

        /// <summary>
        /// ソルブ(外部データ読み込み処理部分)
        /// </summary>
        /// <param name="data">データ</param>
        private void SolveCoreData(byte[] data)
        {
            // docA is a scratch document that receives the archive, and docB is the live document
            // this component belongs to.
            var docA = new GH_Document();
            var docB = OnPingDocument();
            var archive = new GH_Archive();
            if (!archive.Deserialize_Binary(data))
            {
                return;
            }

            // Takes the first root chunk named "Example", as written by OutputData, or
            // "Definition". When neither is present, the default "Definition" is used.
            var def_tag = "Definition";
            foreach (GH_Chunk chunk in from GH_Chunk chunk in archive.GetRootNode.Chunks
                                       where chunk.Name == "Example" || chunk.Name == "Definition"
                                       select chunk)
            {
                def_tag = chunk.Name;
                break;
            }
            if (string.IsNullOrEmpty(def_tag))
            {
                return;
            }

            archive.ExtractObject(docA, def_tag);

            #region Movingドキュメントの移動処理

            // Move document accurately
            RectangleF rec = docA.BoundingBox(false);
            // The loaded block's top centre is moved to 30 units below the component's bottom
            // centre. For example, a box with Left 100, Width 200 and Top 50 gives from (200, 20);
            // bounds with Left 400, Width 100 and Bottom 300 give to (450, 300), so the offset is
            // (250, 280) and the block's top lands at 330.
            Point from = new Point((int)(rec.Left + rec.Width / 2f), (int)rec.Top - 30);
            RectangleF bounds = Attributes.Bounds;
            Point to = new Point((int)(bounds.Left + bounds.Width / 2f), (int)bounds.Bottom);
            Size offset = new Size(to.X - from.X, to.Y - from.Y);
            docA.TranslateObjects(offset, false);
            docA.SelectAll();
            docA.ExpireSolution();

            #endregion

            #region 読み込み処理

            // Fresh ids keep the merged objects from clashing with ones already in the live
            // document, for example when the same file is loaded twice.
            docA.MutateAllIds();
            IEnumerable<IGH_DocumentObject> loadedObjs = docA.Objects;

            docB.DeselectAll();
            docB.MergeDocument(docA);

            #endregion

            #region グループ化処理

            // Group Action
            var group = new GH_Group();
            group.CreateAttributes();
            group.NickName = (ComponentOptions.JP ? LanguageManager.Localize("Comp_Group_Nickname") : LanguageManager.Localize("Comp_Group_Nickname2")) + Path.GetFileNameWithoutExtension(Selector.SelectedFile());
            // The group receives the ids of the loaded objects plus this component, so a later
            // CanWriteExample finds it and allows saving.
            group.ObjectIDs.AddRange(loadedObjs.Select(doc => doc.InstanceGuid));
            group.ObjectIDs.Add(InstanceGuid);
            group.Attributes.ExpireLayout();
            // Alpha 150 makes the white group box semi-transparent.
            group.Colour = Color.FromArgb(150, Color.White);

            // When the removal succeeds, the component is added back, which places it again in the
            // object list after the merged objects.
            if (docB.Objects.Remove(this))
            {
                docB.Objects.Add(this);
            }
            // Index 0 puts the new group first in the document's object list.
            docB.AddObject(group, false, 0);
            docB.DeselectAll();
            docB.NewSolution(false);

            #endregion
        }

        /// <summary>
        /// CreateAttributes builds FileBrowserAttributes, and this cast relies on that.
        /// </summary>
        private HierarchyAndPath Selector => ((FileBrowserAttributes)Attributes).browser;

        /// <summary>
        /// ソルブ(外部ファイルにデータ保存する処理の部分)
        /// </summary>
        /// <param name="group">Which group</param>
        public void OutputData(GH_Group group)
        {
            // Write the selected object
            GH_Document gh_Document = OnPingDocument();
            List<IGH_DocumentObject> list = new List<IGH_DocumentObject>();
            // Collects the group's members except the group itself and any component of this type.
            // Each id is resolved in the document, and ids that are not found are skipped.
            foreach (var instanceGuid in from obj in @group.Objects()
                                         where obj.InstanceGuid != @group.InstanceGuid && obj.ComponentGuid != ComponentGuid
                                         select obj.InstanceGuid)
            {
                IGH_DocumentObject gh_DocumentObject = gh_Document.FindObject(instanceGuid, true);
                if (gh_DocumentObject != null)
                {
                    list.Add(gh_DocumentObject);
                }
            }
            GH_Archive gh_Archive = new GH_Archive();

            // With a file selected, the dialog opens in the browser's current folder; otherwise it
            // opens in the root folder.
            var folder = Selector.HasSelectedFile() ? new DirectoryInfo(Selector.CurrentPath()).FullName : Selector.RootPath();
            string tag = "Example";
            GH_IWriter writer = gh_Archive.CreateTopLevelNode(tag);
            // Stores this component's location in the archive under the same tag.
            writer.SetDrawingPointF(tag, Attributes.Bounds.Location);
            // If the document fails to write the list, nothing is saved and no dialog opens.
            if (!OnPingDocument().Write(writer, list))
            {
                return;
            }
            byte[] array = gh_Archive.Serialize_Binary();
            if (array != null)
            {
                // Suggests the selected file's name without its extension, and asks before
                // overwriting an existing file.
                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    AddExtension = true,
                    DefaultExt = "GHX",
                    Title = LanguageManager.Localize("Local_ExampleSave"),
                    Filter = LanguageManager.Localize("Local_ExampleSaveFilter"),
                    InitialDirectory = folder,
                    FileName = Path.GetFileNameWithoutExtension(Selector.SelectedFile()),
                    RestoreDirectory = true,
                    OverwritePrompt = true,
                };
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllBytes(saveFileDialog.FileName, array);
                }
            }
        }

        public override string InstanceDescription => LanguageManager.Localize("Comp_InstanceDescription");
        /// <summary>
        /// OutputData compares against this id to keep Example components out of the saved file.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8d240b9a-0762-46ef-8ce4-c46d9e9facbb");
    }
}
