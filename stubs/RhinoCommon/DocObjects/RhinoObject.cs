// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: the objects a document holds, each a
// geometry with its attributes (layer, groups, user strings), and their selection state.
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public enum ObjectMode { Normal = 0, Hidden = 1, Locked = 2, InstanceDefinitionObject = 3 }

    /// <summary>The attributes of a document object: layer, groups and user strings.</summary>
    public partial class ObjectAttributes : Runtime.CommonObject
    {
        private readonly List<int> m_groups = new List<int>();

        public ObjectAttributes() { }

        /// <summary>The layer of the object; an index outside the layer table means the current layer.</summary>
        public int LayerIndex { get; set; } = -1;
        public string Name { get; set; }
        public Guid ObjectId { get; internal set; }
        public ObjectMode Mode { get; set; }
        public bool IsInstanceDefinitionObject => Mode == ObjectMode.InstanceDefinitionObject;

        public void AddToGroup(int groupIndex) { if (groupIndex >= 0 && !m_groups.Contains(groupIndex)) m_groups.Add(groupIndex); }

        public ObjectAttributes Duplicate()
        {
            ObjectAttributes a = new ObjectAttributes { LayerIndex = LayerIndex, Name = Name, ObjectId = ObjectId, Mode = Mode };
            a.m_groups.AddRange(m_groups);
            a.CopyUserStringsFrom(this);
            return a;
        }
    }

    /// <summary>An object of a document (or of a block definition): its geometry and attributes.</summary>
    public partial class RhinoObject
    {
        private bool m_selected;

        internal RhinoObject(RhinoDoc document, GeometryBase geometry, ObjectAttributes attributes, Guid id)
        {
            Document = document;
            Geometry = geometry;
            Attributes = attributes;
            Id = id;
            Attributes.ObjectId = id;
        }

        public RhinoDoc Document { get; }
        public Guid Id { get; }
        public GeometryBase Geometry { get; internal set; }
        public ObjectAttributes Attributes { get; internal set; }
        public ObjectType ObjectType => Geometry.ObjectType;
        public bool IsDeleted { get; internal set; }
        public bool IsNormal => !IsDeleted && Attributes.Mode == ObjectMode.Normal;

        public GeometryBase DuplicateGeometry() => Geometry.Duplicate();

        /// <summary>1 when the object is selected, else 0.</summary>
        public int IsSelected(bool checkSubObjects) => m_selected ? 1 : 0;

        /// <summary>Selects or deselects a normal object; returns 1 when it is selected afterwards.</summary>
        public int Select(bool on)
        {
            if (!IsNormal) return 0;
            m_selected = on;
            return m_selected ? 1 : 0;
        }

        internal void Unselect() => m_selected = false;

        public override string ToString() => ObjectType + " " + Id;
    }

    /// <summary>A text object (annotation).</summary>
    public partial class TextObject : RhinoObject
    {
        internal TextObject(RhinoDoc document, GeometryBase geometry, ObjectAttributes attributes, Guid id) : base(document, geometry, attributes, id) { }
    }
}
