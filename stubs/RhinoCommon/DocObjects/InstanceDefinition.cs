// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: block definitions and the document's
// table of them. A definition owns copies of its objects, stored relative to its base point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public partial class InstanceDefinition : Runtime.CommonObject
    {
        internal readonly List<RhinoObject> m_objects = new List<RhinoObject>();

        internal InstanceDefinition(RhinoDoc doc, int index, string name, string description)
        {
            Document = doc;
            Index = index;
            Name = name;
            Description = description;
        }

        public RhinoDoc Document { get; }
        public Guid Id { get; } = Guid.NewGuid();
        public int Index { get; }
        public string Name { get; internal set; }
        public string Description { get; internal set; }
        public bool HasName => !string.IsNullOrEmpty(Name);
        public bool IsDeleted { get; internal set; }
        /// <summary>True for a definition linked from another file; definitions here are always embedded.</summary>
        public bool IsReference => false;

        public RhinoObject[] GetObjects() => m_objects.ToArray();

        public override string ToString() => "Block " + Name;
    }
}

namespace Rhino.DocObjects.Tables
{
    public partial class InstanceDefinitionTable : IEnumerable<InstanceDefinition>
    {
        private readonly List<InstanceDefinition> m_definitions = new List<InstanceDefinition>();

        internal InstanceDefinitionTable(RhinoDoc doc) { Document = doc; }

        public RhinoDoc Document { get; }
        public int Count => m_definitions.Count;
        public InstanceDefinition this[int index] => index >= 0 && index < m_definitions.Count ? m_definitions[index] : null;

        public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry) =>
            Add(name, description, basePoint, geometry, null);

        /// <summary>
        /// Defines a block from copies of the geometry moved so that the base point lies at the origin.
        /// Returns its index, or -1 when the name is empty or taken, there is no geometry, or a nested
        /// instance names an unknown definition.
        /// </summary>
        public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes)
        {
            if (string.IsNullOrWhiteSpace(name) || Find(name) != null || geometry == null || !basePoint.IsValid) return -1;
            List<GeometryBase> items = geometry.Where(g => g != null).ToList();
            if (items.Count == 0 || !ReferencesKnown(items)) return -1;
            InstanceDefinition idef = new InstanceDefinition(Document, m_definitions.Count, name, description ?? string.Empty);
            SetObjects(idef, items, attributes?.ToList(), Geometry.Transform.Translation(Point3d.Origin - basePoint));
            m_definitions.Add(idef);
            return idef.Index;
        }

        /// <summary>Replaces the objects of a definition by copies of the geometry (taken as they are).</summary>
        public bool ModifyGeometry(int idefIndex, IEnumerable<GeometryBase> newGeometry)
        {
            InstanceDefinition idef = this[idefIndex];
            List<GeometryBase> items = newGeometry?.Where(g => g != null).ToList();
            if (idef == null || idef.IsDeleted || items == null || items.Count == 0 || !ReferencesKnown(items)) return false;
            if (items.OfType<InstanceReferenceGeometry>().Any(r => Nests(r.ParentIdefId, idef.Id))) return false;
            SetObjects(idef, items, null, Geometry.Transform.Identity);
            return true;
        }

        private bool ReferencesKnown(IEnumerable<GeometryBase> items) =>
            items.OfType<InstanceReferenceGeometry>().All(r => FindId(r.ParentIdefId) != null);

        /// <summary>True when the definition (or one it nests) is the one sought.</summary>
        private bool Nests(Guid definitionId, Guid sought)
        {
            if (definitionId == sought) return true;
            InstanceDefinition d = FindId(definitionId);
            return d != null && d.m_objects.Select(o => o.Geometry).OfType<InstanceReferenceGeometry>().Any(r => Nests(r.ParentIdefId, sought));
        }

        private void SetObjects(InstanceDefinition idef, List<GeometryBase> items, List<ObjectAttributes> attributes, Transform xform)
        {
            idef.m_objects.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                GeometryBase g = items[i].Duplicate();
                g.Transform(xform);
                ObjectAttributes a = attributes != null && i < attributes.Count && attributes[i] != null ? attributes[i].Duplicate() : new ObjectAttributes();
                a.Mode = ObjectMode.InstanceDefinitionObject;
                if (a.LayerIndex < 0 || a.LayerIndex >= Document.Layers.Count) a.LayerIndex = Document.Layers.CurrentLayerIndex;
                idef.m_objects.Add(new RhinoObject(Document, g, a, Guid.NewGuid()));
            }
        }

        /// <summary>The definition with the name (names compare without case), not deleted; else null.</summary>
        public InstanceDefinition Find(string instanceDefinitionName) =>
            m_definitions.FirstOrDefault(d => !d.IsDeleted && string.Equals(d.Name, instanceDefinitionName, StringComparison.OrdinalIgnoreCase));

        public InstanceDefinition FindId(Guid id) => m_definitions.FirstOrDefault(d => d.Id == id);

        /// <summary>"Block 01", "Block 02", … : the first such name no definition has.</summary>
        public string GetUnusedInstanceDefinitionName()
        {
            for (int i = 1; ; i++)
            {
                string name = "Block " + i.ToString("00");
                if (Find(name) == null) return name;
            }
        }

        public IEnumerator<InstanceDefinition> GetEnumerator() => m_definitions.Where(d => !d.IsDeleted).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
