// Stand-in for Grasshopper (Rhino's node editor), not the real library: a document holds objects and
// wires and solves them, upstream objects first; scheduled solutions wait until the host runs them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Grasshopper.Kernel
{
    public partial class GH_Document
    {
        private readonly List<IGH_DocumentObject> m_objects = new List<IGH_DocumentObject>();
        private readonly List<GH_ScheduleDelegate> m_scheduled = new List<GH_ScheduleDelegate>();
        internal readonly List<string> m_undoNames = new List<string>();

        public delegate void GH_ScheduleDelegate(GH_Document doc);
        public delegate void ObjectsAddedEventHandler(object sender, GH_DocObjectEventArgs e);
        public delegate void ObjectsDeletedEventHandler(object sender, GH_DocObjectEventArgs e);
        public delegate void SolutionStartEventHandler(object sender, GH_SolutionEventArgs e);
        public delegate void SolutionEndEventHandler(object sender, GH_SolutionEventArgs e);

        public event ObjectsAddedEventHandler ObjectsAdded;
        public event ObjectsDeletedEventHandler ObjectsDeleted;
        public event SolutionStartEventHandler SolutionStart;
        public event SolutionEndEventHandler SolutionEnd;

        static GH_Document() { Instances.EnsurePreviewConduit(); }

        public GH_Document() { }

        public static Color DefaultPreviewColour { get; set; } = Color.FromArgb(150, 0, 0);
        public static Color DefaultSelectedPreviewColour { get; set; } = Color.FromArgb(0, 150, 0);

        public Guid DocumentID { get; private set; } = Guid.NewGuid();
        public string FilePath { get; set; }
        public string DisplayName => string.IsNullOrEmpty(FilePath) ? "unnamed" : System.IO.Path.GetFileNameWithoutExtension(FilePath);
        public bool Enabled { get; set; } = true;
        public bool IsModified { get; set; }
        public GH_ProcessStep SolutionState { get; private set; } = GH_ProcessStep.PostProcess;
        public GH_DocumentContext Context { get; set; } = GH_DocumentContext.Open;
        public IList<IGH_DocumentObject> Objects => m_objects;
        public int ObjectCount => m_objects.Count;
        public IList<string> UndoNames => m_undoNames;

        public bool AddObject(IGH_DocumentObject obj, bool update) => AddObject(obj, update, m_objects.Count);

        public bool AddObject(IGH_DocumentObject obj, bool update, int index)
        {
            if (obj == null || m_objects.Contains(obj)) return false;
            m_objects.Insert(Math.Max(0, Math.Min(index, m_objects.Count)), obj);
            if (obj is GH_DocumentObject d) d.m_document = this;
            obj.AddedToDocument(this);
            IsModified = true;
            ObjectsAdded?.Invoke(this, new GH_DocObjectEventArgs(this, new[] { obj }));
            return true;
        }

        public bool RemoveObject(IGH_DocumentObject obj, bool update)
        {
            if (!m_objects.Remove(obj)) return false;
            if (obj is IGH_Component c)
            {
                foreach (IGH_Param p in c.Params.Input) p.RemoveAllSources();
                foreach (IGH_Param p in c.Params.Output) foreach (IGH_Param r in p.Recipients.ToList()) r.RemoveSource(p);
            }
            else if (obj is IGH_Param p)
            {
                p.RemoveAllSources();
                foreach (IGH_Param r in p.Recipients.ToList()) r.RemoveSource(p);
            }
            obj.RemovedFromDocument(this);
            if (obj is GH_DocumentObject d) d.m_document = null;
            ObjectsDeleted?.Invoke(this, new GH_DocObjectEventArgs(this, new[] { obj }));
            return true;
        }

        public void RemoveObjects(IEnumerable<IGH_DocumentObject> objs, bool update) { foreach (var o in objs.ToList()) RemoveObject(o, update); }

        public IGH_DocumentObject FindObject(Guid id, bool topLevelOnly)
        {
            foreach (IGH_DocumentObject o in m_objects)
            {
                if (o.InstanceGuid == id) return o;
                if (!topLevelOnly && o is IGH_Component c)
                {
                    IGH_Param p = c.Params.Input.Concat(c.Params.Output).FirstOrDefault(x => x.InstanceGuid == id);
                    if (p != null) return p;
                }
            }
            return null;
        }

        public T FindObject<T>(Guid id, bool topLevelOnly) where T : class, IGH_DocumentObject => FindObject(id, topLevelOnly) as T;
        public IGH_Component FindComponent(Guid id) => FindObject(id, true) as IGH_Component;

        public IEnumerable<IGH_ActiveObject> ActiveObjects() => m_objects.OfType<IGH_ActiveObject>();

        public List<IGH_DocumentObject> SelectedObjects() => m_objects.Where(o => o.Attributes != null && o.Attributes.Selected).ToList();
        public int SelectedCount => SelectedObjects().Count;
        public void SelectAll() { foreach (var o in m_objects) o.Attributes.Selected = true; }
        public void DeselectAll() { foreach (var o in m_objects) o.Attributes.Selected = false; }

        public void MutateAllIds()
        {
            foreach (var o in m_objects.OfType<GH_DocumentObject>()) o.NewInstanceGuid();
            DocumentID = Guid.NewGuid();
        }

        public void TranslateObjects(Size offset, bool select)
        {
            foreach (var o in m_objects)
            {
                if (select && !o.Attributes.Selected) continue;
                PointF p = o.Attributes.Pivot;
                o.Attributes.Pivot = new PointF(p.X + offset.Width, p.Y + offset.Height);
                o.Attributes.ExpireLayout();
            }
        }

        public RectangleF BoundingBox(bool cursor)
        {
            RectangleF r = RectangleF.Empty;
            foreach (var o in m_objects)
            {
                o.Attributes.PerformLayout();
                r = r.IsEmpty ? o.Attributes.Bounds : RectangleF.Union(r, o.Attributes.Bounds);
            }
            return r;
        }

        /// <summary>The top-level object a parameter belongs to (its component, or itself when floating).</summary>
        public static IGH_ActiveObject TopLevel(IGH_Param param) =>
            param is GH_ParamOwnerAccess a && a.OwnerComponent != null ? (IGH_ActiveObject)a.OwnerComponent : param;

        /// <summary>Expires every object and solves the document.</summary>
        public void NewSolution(bool expireAllObjects) => NewSolution(expireAllObjects, GH_SolutionMode.Default);

        public void NewSolution(bool expireAllObjects, GH_SolutionMode mode)
        {
            if (!Enabled) return;
            if (SolutionState == GH_ProcessStep.Process) return;
            SolutionState = GH_ProcessStep.PreProcess;
            if (expireAllObjects) foreach (IGH_ActiveObject a in ActiveObjects()) a.ClearData();
            SolutionState = GH_ProcessStep.Process;
            SolutionStart?.Invoke(this, new GH_SolutionEventArgs(this));
            HashSet<IGH_ActiveObject> visiting = new HashSet<IGH_ActiveObject>();
            for (int i = 0; i < m_objects.Count; i++)
                if (m_objects[i] is IGH_ActiveObject a) Solve(a, visiting);
            SolutionState = GH_ProcessStep.PostProcess;
            SolutionEnd?.Invoke(this, new GH_SolutionEventArgs(this));
            if (Instances.ActiveCanvas?.Document == this) Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void Solve(IGH_ActiveObject a, HashSet<IGH_ActiveObject> visiting)
        {
            if (a.Phase == GH_SolutionPhase.Computed || a.Phase == GH_SolutionPhase.Failed || !visiting.Add(a)) return;
            IEnumerable<IGH_Param> inputs = a is IGH_Component c ? c.Params.Input : a is IGH_Param p ? new[] { p } : Enumerable.Empty<IGH_Param>();
            foreach (IGH_Param input in inputs)
                foreach (IGH_Param source in input.Sources)
                {
                    IGH_ActiveObject top = TopLevel(source);
                    if (m_objects.Contains(top)) Solve(top, visiting);
                }
            if (a.Locked) { a.ClearData(); a.Phase = GH_SolutionPhase.Computed; return; }
            m_current = a;
            a.CollectData();
            a.ComputeData();
            a.Phase = m_currentExpired ? GH_SolutionPhase.Blank : GH_SolutionPhase.Computed;
            m_current = null; m_currentExpired = false;
        }

        public void ExpireSolution()
        {
            foreach (IGH_ActiveObject a in ActiveObjects()) a.ClearData();
        }

        /// <summary>Asks for a new solution after a delay; the callback runs just before that solution.</summary>
        public void ScheduleSolution(int delay) => ScheduleSolution(delay, null);
        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback) => m_scheduled.Add(callback);

        /// <summary>True when a solution has been scheduled and not run yet.</summary>
        public bool SolutionScheduled => m_scheduled.Count > 0;

        /// <summary>Runs the scheduled solution, as the host's timer does when the delay has passed.</summary>
        public bool RunScheduledSolution()
        {
            if (m_scheduled.Count == 0) return false;
            List<GH_ScheduleDelegate> callbacks = m_scheduled.ToList();
            m_scheduled.Clear();
            foreach (GH_ScheduleDelegate cb in callbacks) cb?.Invoke(this);
            NewSolution(false);
            return true;
        }

        /// <summary>Draws the preview of every visible object into the display pipeline.</summary>
        internal void DrawPreview(Rhino.Display.DisplayPipeline display)
        {
            GH_PreviewArgs args = new GH_PreviewArgs(this, display);
            foreach (IGH_PreviewObject p in m_objects.OfType<IGH_PreviewObject>())
            {
                if (p.Hidden || !p.IsPreviewCapable) continue;
                p.DrawViewportMeshes(args);
                p.DrawViewportWires(args);
            }
        }
    }

    public enum GH_SolutionMode { Default = 0, Silent = 1, CommandLine = 2 }

    public partial class GH_DocObjectEventArgs : EventArgs
    {
        public GH_DocObjectEventArgs(GH_Document document, IEnumerable<IGH_DocumentObject> objects) { Document = document; Objects = objects.ToList(); }
        public GH_Document Document { get; }
        public IList<IGH_DocumentObject> Objects { get; }
        public int ObjectCount => Objects.Count;
    }

    public partial class GH_SolutionEventArgs : EventArgs
    {
        public GH_SolutionEventArgs(GH_Document document) { Document = document; }
        public GH_Document Document { get; }
        public double Duration => 0;
    }

    /// <summary>Gives the owning component of a parameter without knowing its goo type.</summary>
    internal partial interface GH_ParamOwnerAccess
    {
        IGH_Component OwnerComponent { get; }
    }
}
