// Stand-in for Grasshopper (Rhino's node editor), not the real library: parameters, which collect data
// from their sources (wires) or their persistent data and convert it to their own type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public partial interface IGH_Param : IGH_ActiveObject
    {
        GH_ParamKind Kind { get; }
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        Type Type { get; }
        string TypeName { get; }
        IList<IGH_Param> Sources { get; }
        IList<IGH_Param> Recipients { get; }
        int SourceCount { get; }
        IGH_Structure VolatileData { get; }
        int VolatileDataCount { get; }
        GH_ParamWireDisplay WireDisplay { get; set; }
        GH_DataMapping DataMapping { get; set; }
        bool Reverse { get; set; }
        bool Simplify { get; set; }
        void AddSource(IGH_Param source);
        void AddSource(IGH_Param source, int index);
        void RemoveSource(IGH_Param source);
        void RemoveSource(Guid sourceId);
        void RemoveAllSources();
        void AddVolatileData(GH_Path path, int index, object data);
        void AddVolatileDataList(GH_Path path, IEnumerable list);
        void AddVolatileDataTree(IGH_Structure tree);
    }

    public abstract partial class GH_Param<T> : GH_ActiveObject, IGH_Param, IGH_ParamBinding, IGH_ParamOutput, GH_ParamOwnerAccess where T : class, IGH_Goo
    {
        protected GH_Structure<T> m_data = new GH_Structure<T>();
        private readonly List<IGH_Param> m_sources = new List<IGH_Param>();
        private readonly List<IGH_Param> m_recipients = new List<IGH_Param>();
        internal GH_ParamKind m_kind = GH_ParamKind.floating;
        internal IGH_Component m_owner;

        protected GH_Param(IGH_InstanceDescription tag) : base(tag) { }
        protected GH_Param(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag) { Access = access; }
        protected GH_Param(string name, string nickname, string description, string category, string subcategory, GH_ParamAccess access)
            : base(new GH_InstanceDescription(name, nickname, description, category, subcategory)) { Access = access; }

        public virtual GH_ParamKind Kind => m_kind;
        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public Type Type => typeof(T);
        public virtual string TypeName
        {
            get
            {
                try { return typeof(T).IsAbstract || typeof(T).IsInterface ? "Data" : ((T)Activator.CreateInstance(typeof(T))).TypeName; }
                catch (MissingMethodException) { return typeof(T).Name; }
            }
        }
        public virtual bool IconCapableUI => false;
        public IList<IGH_Param> Sources => m_sources;
        public IList<IGH_Param> Recipients => m_recipients;
        public int SourceCount => m_sources.Count;
        public IGH_Structure VolatileData => m_data;
        public int VolatileDataCount => m_data.DataCount;
        public GH_ParamWireDisplay WireDisplay { get; set; }
        public GH_DataMapping DataMapping { get; set; }
        public bool Reverse { get; set; }
        public bool Simplify { get; set; }

        void IGH_ParamBinding.Bind(GH_ParamKind kind, IGH_Component owner) { m_kind = kind; m_owner = owner; }
        void IGH_ParamBinding.SetDefaults(object[] values) => SetDefaultData(values);
        internal virtual void SetDefaultData(object[] values) { }

        /// <summary>The component that owns this parameter, when it is an input or output.</summary>
        public IGH_Component Owner => m_owner;
        IGH_Component GH_ParamOwnerAccess.OwnerComponent => m_owner;

        public override void CreateAttributes()
        {
            m_attributes = m_owner == null ? (IGH_Attributes)new GH_FloatingParamAttributes(this) : new GH_LinkedParamAttributes(this, m_owner.Attributes);
        }

        public void AddSource(IGH_Param source) => AddSource(source, m_sources.Count);
        public void AddSource(IGH_Param source, int index)
        {
            if (source == null || m_sources.Contains(source)) return;
            m_sources.Insert(Math.Min(index, m_sources.Count), source);
            if (!source.Recipients.Contains(this)) source.Recipients.Add(this);
        }
        public void RemoveSource(IGH_Param source) { m_sources.Remove(source); source?.Recipients.Remove(this); }
        public void RemoveSource(Guid sourceId) { IGH_Param s = m_sources.FirstOrDefault(x => x.InstanceGuid == sourceId); if (s != null) RemoveSource(s); }
        public void RemoveAllSources() { foreach (IGH_Param s in m_sources.ToList()) RemoveSource(s); }

        /// <summary>Turns any goo into this parameter's type; null and an error message when it can't.</summary>
        protected virtual T ConvertToT(IGH_Goo goo)
        {
            if (goo == null) return null;
            if (goo is T t) return t;
            if (typeof(T) == typeof(IGH_GeometricGoo)) return GH_Convert.ToGeometricGoo(goo) as T;
            if (!typeof(T).IsAbstract && !typeof(T).IsInterface)
            {
                T created = (T)Activator.CreateInstance(typeof(T));
                if (created.CastFrom(goo)) return created;
            }
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Data conversion failed from {goo.TypeName} to {TypeName}");
            return null;
        }

        /// <summary>Turns a plain value (or goo) into this parameter's type.</summary>
        internal T ConvertValue(object value)
        {
            if (value == null) return null;
            if (value is IGH_Goo g) return ConvertToT(g);
            if (typeof(T) == typeof(IGH_Goo)) return GH_Convert.ToGoo(value) as T;
            if (typeof(T) == typeof(IGH_GeometricGoo)) return GH_Convert.ToGeometricGoo(value) as T;
            if (!typeof(T).IsAbstract && !typeof(T).IsInterface)
            {
                T created = (T)Activator.CreateInstance(typeof(T));
                if (created.CastFrom(value)) return created;
            }
            IGH_Goo wrapped = GH_Convert.ToGoo(value);
            return wrapped is T w ? w : ConvertToT(wrapped);
        }

        public void AddVolatileData(GH_Path path, int index, object data)
        {
            List<T> b = m_data.EnsurePath(path);
            T v = ConvertValue(data);
            if (index >= 0 && index < b.Count) b[index] = v; else b.Add(v);
        }

        public void AddVolatileDataList(GH_Path path, IEnumerable list)
        {
            foreach (object o in list) m_data.Append(ConvertValue(o), path);
        }

        public void AddVolatileDataTree(IGH_Structure tree)
        {
            foreach (GH_Path p in tree.Paths)
                foreach (object o in tree.get_Branch(p)) m_data.Append(ConvertValue(o), p);
        }

        void IGH_ParamOutput.Append(object value, GH_Path path) => m_data.Append(ConvertValue(value), path);
        void IGH_ParamOutput.Ensure(GH_Path path) => m_data.EnsurePath(path);
        void IGH_ParamOutput.ReplaceLast(object value, GH_Path path)
        {
            List<T> b = m_data.EnsurePath(path);
            if (b.Count > 0) b[b.Count - 1] = ConvertValue(value); else b.Add(ConvertValue(value));
        }

        /// <summary>Gathers data from the sources, or (without sources) from CollectVolatileData_Custom.</summary>
        public override void CollectData()
        {
            m_data.Clear();
            if (m_sources.Count > 0)
            {
                foreach (IGH_Param s in m_sources)
                    foreach (GH_Path p in s.VolatileData.Paths)
                    {
                        List<T> b = m_data.EnsurePath(p);
                        foreach (object o in s.VolatileData.get_Branch(p)) b.Add(o == null ? null : ConvertToT((IGH_Goo)o));
                    }
            }
            else CollectVolatileData_Custom();
            if (DataMapping == GH_DataMapping.Flatten) m_data.Flatten();
            else if (DataMapping == GH_DataMapping.Graft) m_data.Graft(false);
            if (Simplify) m_data.Simplify(GH_SimplificationMode.CollapseAllOverlaps);
            if (Reverse) m_data.Reverse();
            Phase = GH_SolutionPhase.Collected;
        }

        protected virtual void CollectVolatileData_Custom() { }

        public override void ComputeData() => Phase = GH_SolutionPhase.Computed;

        public override void ClearData()
        {
            base.ClearData();
            m_data.Clear();
        }

        protected override void ExpireDownStreamObjects()
        {
            foreach (IGH_Param r in m_recipients)
            {
                IGH_ActiveObject top = GH_Document.TopLevel(r);
                if (top.Phase != GH_SolutionPhase.Blank) top.ExpireSolution(false);
            }
        }

        public override bool DependsOn(IGH_ActiveObject potentialSource) =>
            m_sources.Any(s => s == potentialSource || GH_Document.TopLevel(s) == potentialSource);

        public override bool Write(GH_IWriter writer)
        {
            base.Write(writer);
            writer.SetBoolean("Optional", Optional);
            writer.SetInt32("Access", (int)Access);
            return true;
        }
    }

    /// <summary>A parameter that also keeps data of its own (used when it has no sources).</summary>
    public abstract partial class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
    {
        private GH_Structure<T> m_persistent = new GH_Structure<T>();

        protected GH_PersistentParam(IGH_InstanceDescription tag) : base(tag) { }
        protected GH_PersistentParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }
        protected GH_PersistentParam(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory, GH_ParamAccess.item) { }

        public GH_Structure<T> PersistentData => m_persistent;
        public int PersistentDataCount => m_persistent.DataCount;

        public void SetPersistentData(params object[] values)
        {
            m_persistent.Clear();
            foreach (object v in values)
            {
                if (v is IEnumerable e && !(v is string) && !(v is IGH_Goo) && !(v is Rhino.Collections.RhinoList<Rhino.Geometry.Point3d>))
                    foreach (object x in e) m_persistent.Append(ConvertValue(x), new GH_Path(0));
                else m_persistent.Append(ConvertValue(v), new GH_Path(0));
            }
        }

        internal override void SetDefaultData(object[] values) => SetPersistentData(values);
        public void SetPersistentData(GH_Structure<T> data) => m_persistent = data.Duplicate();
        public void SetPersistentData(T data) { m_persistent.Clear(); m_persistent.Append(data, new GH_Path(0)); }
        public void ClearPersistentData() => m_persistent.Clear();

        protected override void CollectVolatileData_Custom() => m_data = m_persistent.Duplicate();
    }

    public abstract partial class GH_PersistentGeometryParam<T> : GH_PersistentParam<T> where T : class, IGH_GeometricGoo
    {
        protected GH_PersistentGeometryParam(IGH_InstanceDescription tag) : base(tag) { }
        protected GH_PersistentGeometryParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }
        protected GH_PersistentGeometryParam(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory) { }
    }
}
