// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: grouping document objects. A new group
// takes the objects with the given ids into it (their attributes list the group's index).
using System;
using System.Collections.Generic;

namespace Rhino.DocObjects
{
    public partial class ObjectAttributes
    {
        public void RemoveFromAllGroups() => m_groups.Clear();
    }
}

namespace Rhino.DocObjects.Tables
{
    public partial class GroupTable
    {
        /// <summary>Adds a group holding the objects with these ids; returns its index.</summary>
        public int Add(IEnumerable<Guid> objectIds)
        {
            int index = Add();
            foreach (Guid id in objectIds) Document.Objects.Find(id)?.Attributes.AddToGroup(index);
            return index;
        }
    }
}
