// Stand-in for Grasshopper (Rhino's node editor), not the real library: the data access a component's
// SolveInstance reads its inputs from and writes its outputs to, one iteration at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public partial interface IGH_DataAccess
    {
        int Iteration { get; }
        bool GetData<T>(int index, ref T destination);
        bool GetData<T>(string name, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataList<T>(string name, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool GetDataTree<T>(string name, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int paramIndex, object data);
        bool SetData(string paramName, object data);
        bool SetDataList(int paramIndex, IEnumerable data);
        bool SetDataList(string paramName, IEnumerable data);
        bool SetDataTree(int paramIndex, IGH_DataTree tree);
        bool SetDataTree(int paramIndex, IGH_Structure tree);
        void AbortComponentSolution();
        void DisableGapLogic();
        void DisableGapLogic(int paramIndex);
    }

    /// <summary>
    /// Iterates a component: non-tree inputs are matched branch by branch (the last branch repeats for
    /// shorter inputs); within a branch, item inputs are matched item by item (the last item repeats).
    /// Outputs go to the path of the input with the most branches; list and tree outputs get the
    /// iteration index appended when a branch runs more than once.
    /// </summary>
    internal partial class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component m_owner;
        private int m_branch, m_item, m_itemCount;
        private GH_Path m_outPath = new GH_Path(0);
        private bool m_abort;
        private int m_total;
        private readonly HashSet<int> m_setThisIteration = new HashSet<int>();

        internal GH_DataAccess(GH_Component owner) { m_owner = owner; }

        public int Iteration { get; private set; }

        private List<IGH_Param> Inputs => m_owner.Params.Input;
        private List<IGH_Param> Outputs => m_owner.Params.Output;

        internal void Run(Action<IGH_DataAccess> solve)
        {
            List<IGH_Param> matched = Inputs.Where(p => p.Access != GH_ParamAccess.tree).ToList();
            int branches = matched.Count == 0 ? 1 : Math.Max(1, matched.Max(p => p.VolatileData.PathCount));
            IGH_Param lead = matched.OrderByDescending(p => p.VolatileData.PathCount).FirstOrDefault();
            if (lead != null && matched.Max(p => p.VolatileData.PathCount) == 0) lead = null;
            List<IGH_Param> itemInputs = Inputs.Where(p => p.Access == GH_ParamAccess.item).ToList();
            m_total = 0;
            for (m_branch = 0; m_branch < branches; m_branch++)
                m_total += itemInputs.Count == 0 ? 1 : Math.Max(1, itemInputs.Max(p => Branch(p).Count));
            for (m_branch = 0; m_branch < branches && !m_abort; m_branch++)
            {
                m_outPath = lead == null ? new GH_Path(0) : lead.VolatileData.Paths[Math.Min(m_branch, lead.VolatileData.PathCount - 1)];
                List<IGH_Param> items = Inputs.Where(p => p.Access == GH_ParamAccess.item).ToList();
                m_itemCount = items.Count == 0 ? 1 : Math.Max(1, items.Max(p => Branch(p).Count));
                for (m_item = 0; m_item < m_itemCount && !m_abort; m_item++)
                {
                    m_setThisIteration.Clear();
                    solve(this);
                    Iteration++;
                }
            }
        }

        private IList Branch(IGH_Param p)
        {
            IGH_Structure s = p.VolatileData;
            if (s.PathCount == 0) return new List<object>();
            return s.get_Branch(Math.Min(m_branch, s.PathCount - 1));
        }

        private IGH_Goo Item(IGH_Param p)
        {
            IList b = Branch(p);
            if (b.Count == 0) return null;
            return (IGH_Goo)b[Math.Min(m_item, b.Count - 1)];
        }

        private int IndexOf(List<IGH_Param> list, string name)
        {
            int i = list.FindIndex(p => p.Name == name);
            if (i < 0) i = list.FindIndex(p => p.NickName == name);
            return i;
        }

        private bool Convert<T>(IGH_Param p, IGH_Goo goo, out T value)
        {
            value = default;
            if (goo == null) return false;
            if (goo is T direct) { value = direct; return true; }
            // geometry is handed out as a copy, which the component may change freely
            if (goo.CastTo(out T cast)) { value = cast is Rhino.Geometry.GeometryBase g ? (T)(object)g.Duplicate() : cast; return true; }
            m_owner.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Invalid cast: {goo.TypeName} » {typeof(T).Name}");
            return false;
        }

        public bool GetData<T>(int index, ref T destination)
        {
            if (index < 0 || index >= Inputs.Count) return false;
            IGH_Param p = Inputs[index];
            if (!Convert(p, Item(p), out T v)) return false;
            destination = v;
            return true;
        }

        public bool GetData<T>(string name, ref T destination) => GetData(IndexOf(Inputs, name), ref destination);

        public bool GetDataList<T>(int index, List<T> list)
        {
            if (index < 0 || index >= Inputs.Count || list == null) return false;
            IGH_Param p = Inputs[index];
            IList b = Branch(p);
            if (b.Count == 0) return false;
            foreach (object o in b)
                if (Convert(p, (IGH_Goo)o, out T v)) list.Add(v);
            return true;
        }

        public bool GetDataList<T>(string name, List<T> list) => GetDataList(IndexOf(Inputs, name), list);

        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            tree = new GH_Structure<T>();
            if (index < 0 || index >= Inputs.Count) return false;
            IGH_Param p = Inputs[index];
            IGH_Structure s = p.VolatileData;
            foreach (GH_Path path in s.Paths)
            {
                List<T> b = tree.EnsurePath(path);
                foreach (object o in s.get_Branch(path))
                {
                    if (o == null) { b.Add(default); continue; }
                    if (Convert(p, (IGH_Goo)o, out T v)) b.Add(v);
                }
            }
            return true;
        }

        public bool GetDataTree<T>(string name, out GH_Structure<T> tree) where T : IGH_Goo => GetDataTree(IndexOf(Inputs, name), out tree);

        private GH_Path ListPath => m_itemCount > 1 ? m_outPath.AppendElement(m_item) : m_outPath;

        public bool SetData(int paramIndex, object data)
        {
            if (paramIndex < 0 || paramIndex >= Outputs.Count) return false;
            IGH_ParamOutput o = (IGH_ParamOutput)Outputs[paramIndex];
            GH_Path path = Outputs[paramIndex].Access == GH_ParamAccess.item ? m_outPath : ListPath;
            if (m_setThisIteration.Contains(paramIndex)) o.ReplaceLast(data, path);
            else o.Append(data, path);
            m_setThisIteration.Add(paramIndex);
            return true;
        }

        public bool SetData(string paramName, object data) => SetData(IndexOf(Outputs, paramName), data);

        public bool SetDataList(int paramIndex, IEnumerable data)
        {
            if (paramIndex < 0 || paramIndex >= Outputs.Count) return false;
            IGH_ParamOutput o = (IGH_ParamOutput)Outputs[paramIndex];
            GH_Path path = ListPath;
            o.Ensure(path);
            if (data != null) foreach (object x in data) o.Append(x, path);
            return true;
        }

        public bool SetDataList(string paramName, IEnumerable data) => SetDataList(IndexOf(Outputs, paramName), data);

        public bool SetDataTree(int paramIndex, IGH_DataTree tree)
        {
            if (paramIndex < 0 || paramIndex >= Outputs.Count || tree == null) return false;
            IGH_ParamOutput o = (IGH_ParamOutput)Outputs[paramIndex];
            bool prefix = m_total > 1;
            foreach (GH_Path p in tree.Paths)
            {
                GH_Path target = prefix ? new GH_Path(ListPath.Indices.Concat(p.Indices).ToArray()) : p;
                o.Ensure(target);
                foreach (object x in tree.Branch(p)) o.Append(x, target);
            }
            return true;
        }

        public bool SetDataTree(int paramIndex, IGH_Structure tree)
        {
            if (paramIndex < 0 || paramIndex >= Outputs.Count || tree == null) return false;
            IGH_ParamOutput o = (IGH_ParamOutput)Outputs[paramIndex];
            foreach (GH_Path p in tree.Paths)
            {
                o.Ensure(p);
                foreach (object x in tree.get_Branch(p)) o.Append(x, p);
            }
            return true;
        }

        public void AbortComponentSolution() => m_abort = true;
        public void DisableGapLogic() { }
        public void DisableGapLogic(int paramIndex) { }
    }

    /// <summary>How data access writes into an output parameter of any type.</summary>
    internal partial interface IGH_ParamOutput
    {
        void Append(object value, GH_Path path);
        void ReplaceLast(object value, GH_Path path);
        void Ensure(GH_Path path);
    }
}
