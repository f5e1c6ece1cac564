// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: the document's object table (objects
// added, found, transformed, deleted and selected) and its group table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
    public partial class ObjectTable : IEnumerable<RhinoObject>
    {
        private readonly List<RhinoObject> m_objects = new List<RhinoObject>();

        internal ObjectTable(RhinoDoc doc) { Document = doc; }

        public RhinoDoc Document { get; }
        public int Count => m_objects.Count;

        /// <summary>Adds a copy of valid geometry with a copy of the attributes; Guid.Empty when it can't.</summary>
        public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null || !geometry.IsValid) return Guid.Empty;
            if (geometry is InstanceReferenceGeometry r && Document.InstanceDefinitions.FindId(r.ParentIdefId) == null) return Guid.Empty;
            ObjectAttributes a = attributes?.Duplicate() ?? new ObjectAttributes();
            if (a.LayerIndex < 0 || a.LayerIndex >= Document.Layers.Count) a.LayerIndex = Document.Layers.CurrentLayerIndex;
            a.Mode = ObjectMode.Normal;
            RhinoObject o = new RhinoObject(Document, geometry.Duplicate(), a, Guid.NewGuid());
            m_objects.Add(o);
            return o.Id;
        }

        /// <summary>Places an instance of the definition with that index; Guid.Empty when there is none.</summary>
        public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform, ObjectAttributes attributes)
        {
            InstanceDefinition idef = Document.InstanceDefinitions[instanceDefinitionIndex];
            if (idef == null || idef.IsDeleted || !instanceXform.IsValid) return Guid.Empty;
            return Add(new InstanceReferenceGeometry(idef.Id, instanceXform), attributes);
        }

        public RhinoObject Find(Guid objectId) => m_objects.FirstOrDefault(o => o.Id == objectId);

        public GeometryBase FindGeometry(Guid id) => Find(id)?.Geometry;

        public bool Delete(Guid objectId, bool quiet)
        {
            RhinoObject o = Find(objectId);
            if (o == null) return false;
            o.Unselect();
            o.IsDeleted = true;
            return m_objects.Remove(o);
        }

        /// <summary>
        /// Transforms an object: with deleteOriginal the object keeps its id and takes the transformed
        /// geometry, else a transformed copy is added. Returns the id of the transformed object.
        /// </summary>
        public Guid Transform(Guid objectId, Transform xform, bool deleteOriginal)
        {
            RhinoObject o = Find(objectId);
            if (o == null || !xform.IsValid) return Guid.Empty;
            GeometryBase g = o.Geometry.Duplicate();
            if (!g.Transform(xform)) return Guid.Empty;
            if (!deleteOriginal) return Add(g, o.Attributes);
            o.Geometry = g;
            return o.Id;
        }

        /// <summary>Selects the objects with these ids; returns how many were selected.</summary>
        public int Select(IEnumerable<Guid> objectIds) => objectIds.Count(id => Select(id));

        public bool Select(Guid objectId) => Find(objectId)?.Select(true) == 1;

        public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) =>
            m_objects.Where(o => o.IsSelected(false) > 0).ToList();

        public IEnumerator<RhinoObject> GetEnumerator() => m_objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class GroupTable
    {
        internal GroupTable(RhinoDoc doc) { Document = doc; }
        public RhinoDoc Document { get; }
        public int Count { get; private set; }

        /// <summary>Adds a new (empty) group; returns its index.</summary>
        public int Add() => Count++;
    }
}

namespace Rhino
{
    using Rhino.DocObjects.Tables;

    public partial class RhinoDoc
    {
        private ObjectTable m_objectTable;
        private LayerTable m_layerTable;
        private InstanceDefinitionTable m_idefTable;
        private GroupTable m_groupTable;

        public ObjectTable Objects => m_objectTable ?? (m_objectTable = new ObjectTable(this));
        public LayerTable Layers => m_layerTable ?? (m_layerTable = new LayerTable(this));
        public InstanceDefinitionTable InstanceDefinitions => m_idefTable ?? (m_idefTable = new InstanceDefinitionTable(this));
        public GroupTable Groups => m_groupTable ?? (m_groupTable = new GroupTable(this));
    }
}
