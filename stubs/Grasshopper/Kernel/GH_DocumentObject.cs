// Stand-in for Grasshopper (Rhino's node editor), not the real library: document objects, active objects,
// runtime messages and the menu helpers objects use.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.GUI;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item = 0, list = 1, tree = 2 }
    public enum GH_RuntimeMessageLevel { Blank = 0, Remark = 1, ApplicationStatus = 2, Warning = 10, Error = 20 }
    public enum GH_ParamKind { unknown = 0, floating = 1, input = 2, output = 3 }
    public enum GH_ParamWireDisplay { @default = 0, faint = 1, hidden = 2 }
    public enum GH_SolutionPhase { Blank = 0, Collecting = 1, Collected = 2, Computing = 3, Computed = 4, Failed = 5 }
    public enum GH_ProcessStep { PreProcess = 0, Process = 1, PostProcess = 2 }
    public enum GH_DataMapping { None = 0, Flatten = 1, Graft = 2 }
    public enum GH_DocumentContext { Unknown = 0, Loaded = 1, Open = 2, Close = 3, Unloaded = 4, Lock = 5, Unlock = 6 }

    [Flags]
    public enum GH_Exposure
    {
        hidden = -1, primary = 2, secondary = 4, tertiary = 8, quarternary = 16, quinary = 32, senary = 64, septenary = 128, obscure = 65536
    }

    public partial interface IGH_InstanceDescription
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        string Category { get; set; }
        string SubCategory { get; set; }
        bool HasCategory { get; }
        bool HasSubCategory { get; }
        string InstanceDescription { get; }
    }

    public partial class GH_InstanceDescription : IGH_InstanceDescription
    {
        public GH_InstanceDescription() { }
        public GH_InstanceDescription(string name, string nickname, string description, string category, string subcategory)
        {
            Name = name; NickName = nickname; Description = description; Category = category; SubCategory = subcategory;
        }
        public GH_InstanceDescription(IGH_InstanceDescription other)
            : this(other?.Name, other?.NickName, other?.Description, other?.Category, other?.SubCategory) { }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public bool HasCategory => !string.IsNullOrEmpty(Category);
        public bool HasSubCategory => !string.IsNullOrEmpty(SubCategory);
        public virtual string InstanceDescription => Description;
    }

    public partial interface IGH_DocumentObject : IGH_InstanceDescription
    {
        Guid ComponentGuid { get; }
        Guid InstanceGuid { get; }
        IGH_Attributes Attributes { get; set; }
        GH_Exposure Exposure { get; }
        Bitmap Icon_24x24 { get; }
        bool Obsolete { get; }
        void CreateAttributes();
        GH_Document OnPingDocument();
        void AddedToDocument(GH_Document document);
        void RemovedFromDocument(GH_Document document);
        void DocumentContextChanged(GH_Document document, GH_DocumentContext context);
        void ExpireSolution(bool recompute);
        void ExpirePreview(bool redraw);
        bool AppendMenuItems(ToolStripDropDown menu);
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }

    public abstract partial class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject, GH_ISerializable
    {
        protected IGH_Attributes m_attributes;
        internal GH_Document m_document;

        protected GH_DocumentObject(IGH_InstanceDescription tag) : base(tag) { }

        public abstract Guid ComponentGuid { get; }
        public Guid InstanceGuid { get; private set; } = Guid.NewGuid();
        public void NewInstanceGuid() => InstanceGuid = Guid.NewGuid();
        public void NewInstanceGuid(Guid uuid) => InstanceGuid = uuid;

        public IGH_Attributes Attributes
        {
            get { if (m_attributes == null) CreateAttributes(); return m_attributes; }
            set => m_attributes = value;
        }

        public abstract void CreateAttributes();
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        public virtual bool Obsolete => false;
        protected virtual Bitmap Icon => null;
        public Bitmap Icon_24x24 => Icon;
        public Bitmap Icon_24x24_Locked => Icon;

        public GH_Document OnPingDocument() => m_document;
        public virtual void AddedToDocument(GH_Document document) { }
        public virtual void RemovedFromDocument(GH_Document document) { }
        public virtual void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument) { }
        public virtual void DocumentContextChanged(GH_Document document, GH_DocumentContext context) { }

        public virtual void ExpireSolution(bool recompute) { }

        /// <summary>Asks the viewports to redraw this object's preview.</summary>
        public void ExpirePreview(bool redraw)
        {
            if (redraw && m_document != null && Instances.ActiveCanvas?.Document == m_document) Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>Undo records: this host keeps the names of the recorded events only.</summary>
        public Guid RecordUndoEvent(string undoName)
        {
            m_document?.m_undoNames.Add(undoName);
            return Guid.NewGuid();
        }

        public void TriggerAutoSave() { }
        public event EventHandler<GH_ObjectChangedEventArgs> ObjectChanged;
        protected void OnObjectChanged(string reason) => ObjectChanged?.Invoke(this, new GH_ObjectChangedEventArgs(this, reason));

        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetGuid("InstanceGuid", InstanceGuid);
            writer.SetString("Name", Name ?? string.Empty);
            writer.SetString("NickName", NickName ?? string.Empty);
            return true;
        }

        public virtual bool Read(GH_IReader reader)
        {
            if (reader.ItemExists("InstanceGuid")) InstanceGuid = reader.GetGuid("InstanceGuid");
            string nick = null;
            if (reader.TryGetString("NickName", ref nick)) NickName = nick;
            return true;
        }

        public virtual bool AppendMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, NickName);
            Menu_AppendSeparator(menu);
            AppendAdditionalMenuItems(menu);
            return true;
        }

        public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text) => Menu_AppendItem(menu, text, null, null, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click) => Menu_AppendItem(menu, text, click, null, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled) => Menu_AppendItem(menu, text, click, null, enabled, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled, bool @checked) => Menu_AppendItem(menu, text, click, null, enabled, @checked);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon) => Menu_AppendItem(menu, text, click, icon, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon, object tag) { var i = Menu_AppendItem(menu, text, click, icon, true, false); i.Tag = tag; return i; }

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon, bool enabled, bool @checked)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, icon) { Enabled = enabled, Checked = @checked };
            if (click != null) item.Click += click;
            menu.Items.Add(item);
            return item;
        }

        public static ToolStripSeparator Menu_AppendSeparator(ToolStrip menu)
        {
            ToolStripSeparator s = new ToolStripSeparator();
            menu.Items.Add(s);
            return s;
        }

        public static GH_MenuTextBox Menu_AppendTextItem(ToolStripDropDown menu, string text,
            GH_MenuTextBox.KeyDownEventHandler keydown, GH_MenuTextBox.TextChangedEventHandler textchanged, bool lockOnFocus) =>
            Menu_AppendTextItem(menu, text, keydown, textchanged, true, 200, lockOnFocus);

        public static GH_MenuTextBox Menu_AppendTextItem(ToolStripDropDown menu, string text,
            GH_MenuTextBox.KeyDownEventHandler keydown, GH_MenuTextBox.TextChangedEventHandler textchanged, bool enabled, int width, bool lockOnFocus)
        {
            GH_MenuTextBox box = new GH_MenuTextBox(menu, text, lockOnFocus) { Enabled = enabled };
            if (keydown != null) box.KeyDown += keydown;
            if (textchanged != null) box.TextChanged += textchanged;
            return box;
        }

        public override string ToString() => $"{Name} ({NickName})";
    }

    public partial class GH_ObjectChangedEventArgs : EventArgs
    {
        public GH_ObjectChangedEventArgs(IGH_DocumentObject sender, string reason) { Sender = sender; Reason = reason; }
        public IGH_DocumentObject Sender { get; }
        public string Reason { get; }
    }

    public partial interface IGH_ActiveObject : IGH_DocumentObject
    {
        bool Locked { get; set; }
        GH_SolutionPhase Phase { get; set; }
        bool IsDataProvider { get; }
        GH_RuntimeMessageLevel RuntimeMessageLevel { get; }
        IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
        void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text);
        void ClearRuntimeMessages();
        void CollectData();
        void ComputeData();
        void ClearData();
        bool DependsOn(IGH_ActiveObject potentialSource);
    }

    public abstract partial class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> m_messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();
        private bool m_locked;

        protected GH_ActiveObject(IGH_InstanceDescription tag) : base(tag) { }

        public virtual bool Locked { get => m_locked; set => m_locked = value; }
        public GH_SolutionPhase Phase { get; set; } = GH_SolutionPhase.Blank;
        public virtual bool IsDataProvider => true;

        public GH_RuntimeMessageLevel RuntimeMessageLevel =>
            m_messages.Count == 0 ? GH_RuntimeMessageLevel.Blank : m_messages.Max(m => m.Key);

        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) =>
            m_messages.Where(m => m.Key == level).Select(m => m.Value).ToList();

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            if (m_messages.Any(m => m.Key == level && m.Value == text)) return;
            m_messages.Add(new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text));
        }

        public void ClearRuntimeMessages() => m_messages.Clear();

        public virtual void CollectData() { }
        public virtual void ComputeData() { }
        public virtual void ClearData() { ClearRuntimeMessages(); Phase = GH_SolutionPhase.Blank; }
        public virtual bool DependsOn(IGH_ActiveObject potentialSource) => false;

        /// <summary>
        /// Marks the object (and what depends on it) as needing a new solution, and starts one when asked.
        /// Asked while the document is solving, it does not start a solution inside the running one: the
        /// document schedules the next solution, which expires the object first (a simulation that expires
        /// itself each time it is solved runs one step each time the host runs the scheduled solution).
        /// </summary>
        public override void ExpireSolution(bool recompute)
        {
            if (recompute && m_document != null && m_document.SolutionState == GH_ProcessStep.Process)
            {
                m_document.ScheduleSolution(1, d => ExpireSolution(false));
                return;
            }
            ClearData();
            ExpireDownStreamObjects();
            m_attributes?.ExpireLayout();
            m_document?.NoteExpired(this);
            if (recompute) m_document?.NewSolution(false);
        }

        protected virtual void ExpireDownStreamObjects() { }

        public override bool Write(GH_IWriter writer)
        {
            base.Write(writer);
            writer.SetBoolean("Locked", Locked);
            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            base.Read(reader);
            bool locked = false;
            if (reader.TryGetBoolean("Locked", ref locked)) Locked = locked;
            return true;
        }
    }

    /// <summary>Objects that draw a preview in the Rhino viewports.</summary>
    public partial interface IGH_PreviewObject
    {
        bool Hidden { get; set; }
        bool IsPreviewCapable { get; }
        Rhino.Geometry.BoundingBox ClippingBox { get; }
        void DrawViewportWires(IGH_PreviewArgs args);
        void DrawViewportMeshes(IGH_PreviewArgs args);
    }

    public partial interface IGH_PreviewArgs
    {
        Rhino.Display.DisplayPipeline Display { get; }
        Rhino.Display.RhinoViewport Viewport { get; }
        Color WireColour { get; }
        Color WireColour_Selected { get; }
        Rhino.Display.DisplayMaterial ShadeMaterial { get; }
        Rhino.Display.DisplayMaterial ShadeMaterial_Selected { get; }
        GH_Document Document { get; }
        int DefaultCurveThickness { get; }
    }

    internal partial class GH_PreviewArgs : IGH_PreviewArgs
    {
        internal GH_PreviewArgs(GH_Document doc, Rhino.Display.DisplayPipeline display) { Document = doc; Display = display; }
        public Rhino.Display.DisplayPipeline Display { get; }
        public Rhino.Display.RhinoViewport Viewport => Display.Viewport;
        public Color WireColour => GH_Document.DefaultPreviewColour;
        public Color WireColour_Selected => GH_Document.DefaultSelectedPreviewColour;
        public Rhino.Display.DisplayMaterial ShadeMaterial => new Rhino.Display.DisplayMaterial(GH_Document.DefaultPreviewColour);
        public Rhino.Display.DisplayMaterial ShadeMaterial_Selected => new Rhino.Display.DisplayMaterial(GH_Document.DefaultSelectedPreviewColour);
        public GH_Document Document { get; }
        public int DefaultCurveThickness => 2;
    }

    public partial class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(Rhino.Display.RhinoViewport viewport, Rhino.Display.DisplayPipeline pipeline, Color color, int thickness)
        { Viewport = viewport; Pipeline = pipeline; Color = color; Thickness = thickness; }
        public Rhino.Display.RhinoViewport Viewport { get; }
        public Rhino.Display.DisplayPipeline Pipeline { get; }
        public Color Color { get; }
        public int Thickness { get; }
    }

    /// <summary>Interfaces with no members that callers need (markers in this host).</summary>
    public partial interface IGH_InitCodeAware { }
    public partial interface IGH_VariableParameterComponent { }
}
