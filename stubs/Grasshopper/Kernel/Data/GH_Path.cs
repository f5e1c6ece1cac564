// Stand-in for Grasshopper (Rhino's node editor), not the real library: data tree paths, structures and trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    /// <summary>A branch address such as {0;2;1}.</summary>
    public sealed partial class GH_Path : IComparable<GH_Path>, IEquatable<GH_Path>
    {
        private readonly int[] m_indices;

        public GH_Path() { m_indices = new[] { 0 }; }
        public GH_Path(int index) { m_indices = new[] { index }; }
        public GH_Path(params int[] indices) { m_indices = indices == null || indices.Length == 0 ? new[] { 0 } : (int[])indices.Clone(); }
        public GH_Path(GH_Path other) { m_indices = (int[])other.m_indices.Clone(); }
        public GH_Path(GH_Path other, int index) { m_indices = other.m_indices.Concat(new[] { index }).ToArray(); }

        public int[] Indices => (int[])m_indices.Clone();
        public int Length => m_indices.Length;
        public int this[int index] => m_indices[index];
        public bool Valid => m_indices.Length > 0 && m_indices.All(i => i >= 0);

        public GH_Path AppendElement(int element) => new GH_Path(m_indices.Concat(new[] { element }).ToArray());
        public GH_Path PrependElement(int element) => new GH_Path(new[] { element }.Concat(m_indices).ToArray());
        public GH_Path CullElement() => m_indices.Length <= 1 ? new GH_Path(m_indices) : new GH_Path(m_indices.Take(m_indices.Length - 1).ToArray());
        public GH_Path CullFirstElement() => m_indices.Length <= 1 ? new GH_Path(m_indices) : new GH_Path(m_indices.Skip(1).ToArray());
        public GH_Path Increment(int index) => Increment(index, 1);
        public GH_Path Increment(int index, int offset)
        {
            int[] r = Indices;
            r[index] += offset;
            return new GH_Path(r);
        }

        /// <summary>True when this path starts with the other one; depth is how many elements are left over.</summary>
        public bool IsAncestor(GH_Path potentialDescendant, ref int generation)
        {
            if (potentialDescendant == null || potentialDescendant.Length <= Length) return false;
            for (int i = 0; i < Length; i++) if (m_indices[i] != potentialDescendant.m_indices[i]) return false;
            generation = potentialDescendant.Length - Length;
            return true;
        }

        public bool IsCoincident(GH_Path other) => Equals(other);

        public int CompareTo(GH_Path other)
        {
            if (other is null) return 1;
            for (int i = 0; i < Math.Min(Length, other.Length); i++)
                if (m_indices[i] != other.m_indices[i]) return m_indices[i].CompareTo(other.m_indices[i]);
            return Length.CompareTo(other.Length);
        }

        public bool Equals(GH_Path other) => other is object && CompareTo(other) == 0;
        public override bool Equals(object obj) => obj is GH_Path p && Equals(p);
        public override int GetHashCode() { int h = 17; foreach (int i in m_indices) h = h * 31 + i; return h; }
        public static bool operator ==(GH_Path a, GH_Path b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(GH_Path a, GH_Path b) => !(a == b);
        public override string ToString() => "{" + string.Join(";", m_indices) + "}";
        public string ToString(bool includeBrackets) => includeBrackets ? ToString() : string.Join(";", m_indices);

        public static bool TryParse(string text, out GH_Path path)
        {
            path = null;
            if (string.IsNullOrWhiteSpace(text)) return false;
            string[] parts = text.Trim().Trim('{', '}').Split(';');
            List<int> ind = new List<int>();
            foreach (string s in parts) { if (!int.TryParse(s.Trim(), out int v)) return false; ind.Add(v); }
            path = new GH_Path(ind.ToArray());
            return true;
        }
    }

    /// <summary>Untyped view of a data structure (what a parameter holds).</summary>
    public partial interface IGH_Structure
    {
        IList<GH_Path> Paths { get; }
        int PathCount { get; }
        int DataCount { get; }
        bool IsEmpty { get; }
        IList get_Branch(int index);
        IList get_Branch(GH_Path path);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
        IGH_Goo get_DataItem(GH_Path path, int index);
        void Clear();
        string DataDescription(bool includeIndices, bool includePaths);
    }

    /// <summary>A tree that can be set on an output (DataTree; a GH_Structure is set as an IGH_Structure).</summary>
    public partial interface IGH_DataTree
    {
        IList<GH_Path> Paths { get; }
        int BranchCount { get; }
        IList Branch(GH_Path path);
        int DataCount { get; }
    }

    public partial interface IGH_StructureEnumerator : IEnumerable<IGH_Goo> { }

    /// <summary>Branches of goo kept in path order.</summary>
    public partial class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
    {
        private readonly SortedList<GH_Path, List<T>> m_data = new SortedList<GH_Path, List<T>>();

        public GH_Structure() { }

        public GH_Structure(GH_Structure<T> other, bool shallowCopy)
        {
            foreach (var kv in other.m_data)
                m_data[new GH_Path(kv.Key)] = kv.Value.Select(x => shallowCopy || x == null ? x : (T)x.Duplicate()).ToList();
        }

        public IList<GH_Path> Paths => m_data.Keys.ToList();
        public IList<List<T>> Branches => m_data.Values.ToList();
        public int PathCount => m_data.Count;
        public int BranchCount => m_data.Count;
        public int DataCount => m_data.Values.Sum(b => b.Count);
        public bool IsEmpty => DataCount == 0;

        public List<T> this[GH_Path path] => get_Branch(path) as List<T>;

        public List<T> get_Branch(int index) => m_data.Values[index];
        IList IGH_Structure.get_Branch(int index) => m_data.Values[index];
        public List<T> get_Branch(GH_Path path) => m_data.TryGetValue(path, out List<T> b) ? b : null;
        IList IGH_Structure.get_Branch(GH_Path path) => get_Branch(path);
        public GH_Path get_Path(int index) => m_data.Keys[index];
        public T get_DataItem(GH_Path path, int index)
        {
            List<T> b = get_Branch(path);
            return b != null && index >= 0 && index < b.Count ? b[index] : default;
        }
        IGH_Goo IGH_Structure.get_DataItem(GH_Path path, int index) => get_DataItem(path, index);
        public T get_FirstItem(bool skipNulls) => AllData(skipNulls).FirstOrDefault();

        public bool PathExists(GH_Path path) => m_data.ContainsKey(path);
        public bool PathExists(params int[] path) => PathExists(new GH_Path(path));

        public List<T> EnsurePath(GH_Path path) => BranchTable.Ensure(m_data, path);
        public List<T> EnsurePath(params int[] path) => EnsurePath(new GH_Path(path));

        public void Append(T data) => Append(data, new GH_Path(0));
        public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);
        public void AppendRange(IEnumerable<T> data) => AppendRange(data, new GH_Path(0));
        public void AppendRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);
        public void Insert(T data, GH_Path path, int index) => EnsurePath(path).Insert(index, data);
        public bool RemovePath(GH_Path path) => m_data.Remove(path);
        public void Clear() => m_data.Clear();

        public void MergeStructure(GH_Structure<T> other)
        {
            foreach (var kv in other.m_data) EnsurePath(kv.Key).AddRange(kv.Value);
        }

        public IEnumerable<T> AllData(bool skipNulls) => m_data.Values.SelectMany(b => b).Where(x => !skipNulls || x != null);
        IEnumerable<IGH_Goo> IGH_Structure.AllData(bool skipNulls) => AllData(skipNulls).Cast<IGH_Goo>();

        public GH_Structure<T> Duplicate() => new GH_Structure<T>(this, false);
        public GH_Structure<T> ShallowDuplicate() => new GH_Structure<T>(this, true);

        public void Flatten() => Flatten(new GH_Path(0));
        public void Flatten(GH_Path path)
        {
            List<T> all = AllData(false).ToList();
            m_data.Clear();
            m_data[path] = all;
        }

        public void Graft(bool ignoreEmptyBranches) => BranchTable.Graft(m_data, ignoreEmptyBranches);

        /// <summary>Removes the path elements that every path shares.</summary>
        public void Simplify(GH_SimplificationMode mode)
        {
            if (m_data.Count == 0) return;
            List<GH_Path> paths = Paths.ToList();
            int shared = 0;
            int minLen = paths.Min(p => p.Length);
            while (shared < minLen - 1 && paths.All(p => p[shared] == paths[0][shared])) shared++;
            if (paths.Count == 1) shared = Math.Max(0, paths[0].Length - 1);
            if (shared == 0) return;
            List<KeyValuePair<GH_Path, List<T>>> old = m_data.ToList();
            m_data.Clear();
            foreach (var kv in old) EnsurePath(new GH_Path(kv.Key.Indices.Skip(shared).ToArray())).AddRange(kv.Value);
        }

        public void Reverse() { foreach (List<T> b in m_data.Values) b.Reverse(); }

        public string DataDescription(bool includeIndices, bool includePaths)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (var kv in m_data)
            {
                if (includePaths) sb.AppendLine(kv.Key.ToString());
                for (int i = 0; i < kv.Value.Count; i++)
                    sb.AppendLine((includeIndices ? i + ": " : "") + (kv.Value[i]?.ToString() ?? "<null>"));
            }
            return sb.ToString();
        }

        public IEnumerator<T> GetEnumerator() => AllData(false).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override string ToString() => $"Tree (Paths={PathCount}, Data={DataCount})";
    }

    /// <summary>What structures and data trees do alike to their path-ordered branches.</summary>
    internal static class BranchTable
    {
        internal static List<T> Ensure<T>(SortedList<GH_Path, List<T>> data, GH_Path path)
        {
            if (!data.TryGetValue(path, out List<T> b)) { b = new List<T>(); data[new GH_Path(path)] = b; }
            return b;
        }

        /// <summary>Puts every item in a branch of its own, its index appended to its path.</summary>
        internal static void Graft<T>(SortedList<GH_Path, List<T>> data, bool ignoreEmptyBranches)
        {
            List<KeyValuePair<GH_Path, List<T>>> old = data.ToList();
            data.Clear();
            foreach (var kv in old)
            {
                if (kv.Value.Count == 0 && !ignoreEmptyBranches) data[kv.Key] = new List<T>();
                for (int i = 0; i < kv.Value.Count; i++) data[kv.Key.AppendElement(i)] = new List<T> { kv.Value[i] };
            }
        }
    }

    public enum GH_SimplificationMode { None = 0, CollapseLeadingOverlaps = 1, CollapseAllOverlaps = 2 }
}

namespace Grasshopper
{
    using Grasshopper.Kernel.Data;

    /// <summary>A tree of plain values (not goo), as script components build them.</summary>
    public partial class DataTree<T> : IGH_DataTree, IEnumerable<T>
    {
        private readonly SortedList<GH_Path, List<T>> m_data = new SortedList<GH_Path, List<T>>();

        public DataTree() { }
        public DataTree(IEnumerable<T> data, GH_Path path) { AddRange(data, path); }
        public DataTree(DataTree<T> other) { foreach (var kv in other.m_data) m_data[kv.Key] = new List<T>(kv.Value); }

        public IList<GH_Path> Paths => m_data.Keys.ToList();
        public List<List<T>> Branches => m_data.Values.ToList();
        public int BranchCount => m_data.Count;
        public int DataCount => m_data.Values.Sum(b => b.Count);
        public List<T> AllData() => m_data.Values.SelectMany(b => b).ToList();
        public GH_Path Path(int index) => m_data.Keys[index];
        public List<T> Branch(GH_Path path) => m_data.TryGetValue(path, out List<T> b) ? b : null;
        public List<T> Branch(params int[] path) => Branch(new GH_Path(path));
        public List<T> Branch(int index) => m_data.Values[index];
        IList IGH_DataTree.Branch(GH_Path path) => Branch(path);
        public bool PathExists(GH_Path path) => m_data.ContainsKey(path);
        public bool PathExists(params int[] path) => PathExists(new GH_Path(path));

        public List<T> EnsurePath(GH_Path path) => BranchTable.Ensure(m_data, path);
        public List<T> EnsurePath(params int[] path) => EnsurePath(new GH_Path(path));

        public void Add(T data) => Add(data, new GH_Path(0));
        public void Add(T data, GH_Path path) => EnsurePath(path).Add(data);
        public void AddRange(IEnumerable<T> data) => AddRange(data, new GH_Path(0));
        public void AddRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);
        public void Insert(T data, GH_Path path, int index) => EnsurePath(path).Insert(index, data);
        public bool RemovePath(GH_Path path) => m_data.Remove(path);
        public void Clear() => m_data.Clear();
        public T this[GH_Path path, int index] { get => m_data[path][index]; set => m_data[path][index] = value; }

        public void Flatten() => Flatten(new GH_Path(0));
        public void Flatten(GH_Path path) { List<T> all = AllData(); m_data.Clear(); m_data[path] = all; }
        public void Graft(bool ignoreEmptyBranches) => BranchTable.Graft(m_data, ignoreEmptyBranches);

        public IEnumerator<T> GetEnumerator() => AllData().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override string ToString() => $"Tree (Branches={BranchCount}, Items={DataCount})";
    }
}
