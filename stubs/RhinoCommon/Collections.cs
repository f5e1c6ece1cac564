// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: Rhino's list types.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Collections
{
    /// <summary>A List with Rhino's extra members (First, Last, negative-safe access).</summary>
    public partial class RhinoList<T> : IList<T>, IReadOnlyList<T>
    {
        protected readonly List<T> m_items;

        public RhinoList() { m_items = new List<T>(); }
        public RhinoList(int initialCapacity) { m_items = new List<T>(Math.Max(0, initialCapacity)); }
        public RhinoList(IEnumerable<T> collection) { m_items = new List<T>(collection); }

        public int Count { get => m_items.Count; }
        public int Capacity { get => m_items.Capacity; set => m_items.Capacity = value; }
        public bool IsReadOnly => false;

        public T this[int index] { get => m_items[index]; set => m_items[index] = value; }

        public T First { get => m_items.Count > 0 ? m_items[0] : default; set { if (m_items.Count > 0) m_items[0] = value; } }
        public T Last { get => m_items.Count > 0 ? m_items[m_items.Count - 1] : default; set { if (m_items.Count > 0) m_items[m_items.Count - 1] = value; } }

        public void Add(T item) => m_items.Add(item);
        public void AddRange(IEnumerable<T> collection) => m_items.AddRange(collection);
        public void Insert(int index, T item) => m_items.Insert(index, item);
        public void InsertRange(int index, IEnumerable<T> collection) => m_items.InsertRange(index, collection);
        public bool Remove(T item) => m_items.Remove(item);
        public void RemoveAt(int index) => m_items.RemoveAt(index);
        public void RemoveRange(int index, int count) => m_items.RemoveRange(index, count);
        public int RemoveAll(Predicate<T> match) => m_items.RemoveAll(match);
        public void Clear() => m_items.Clear();
        public bool Contains(T item) => m_items.Contains(item);
        public int IndexOf(T item) => m_items.IndexOf(item);
        public void CopyTo(T[] array, int arrayIndex) => m_items.CopyTo(array, arrayIndex);
        public void Reverse() => m_items.Reverse();
        public void Sort() => m_items.Sort();
        public void Sort(Comparison<T> comparison) => m_items.Sort(comparison);
        public T[] ToArray() => m_items.ToArray();
        public List<T> GetRange(int index, int count) => m_items.GetRange(index, count);
        public T Find(Predicate<T> match) => m_items.Find(match);
        public List<T> FindAll(Predicate<T> match) => m_items.FindAll(match);
        public void ForEach(Action<T> action) => m_items.ForEach(action);
        public IEnumerator<T> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_items.GetEnumerator();
    }

    public partial class Point3dList : RhinoList<Point3d>
    {
        public Point3dList() { }
        public Point3dList(int initialCapacity) : base(initialCapacity) { }
        public Point3dList(IEnumerable<Point3d> collection) : base(collection) { }
        public Point3dList(params Point3d[] points) : base(points) { }

        public void Add(double x, double y, double z) => Add(new Point3d(x, y, z));

        public BoundingBox BoundingBox => new BoundingBox(m_items);

        public void Transform(Transform xform)
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                Point3d p = m_items[i];
                p.Transform(xform);
                m_items[i] = p;
            }
        }

        public int ClosestIndex(Point3d testPoint)
        {
            int best = -1;
            double d = double.MaxValue;
            for (int i = 0; i < m_items.Count; i++)
            {
                double di = m_items[i].DistanceToSquared(testPoint);
                if (di < d) { d = di; best = i; }
            }
            return best;
        }

        public static int ClosestIndexInList(IList<Point3d> list, Point3d testPoint) => new Point3dList(list).ClosestIndex(testPoint);
        public static Point3d ClosestPointInList(IList<Point3d> list, Point3d testPoint)
        {
            int i = ClosestIndexInList(list, testPoint);
            return i < 0 ? Point3d.Unset : list[i];
        }
    }
}
