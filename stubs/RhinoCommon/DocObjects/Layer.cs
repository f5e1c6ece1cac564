// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: layers and the document's layer table.
// A layer's full path joins the names of its parents and its own with "::".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.DocObjects
{
    public partial class Layer
    {
        public Layer() { }

        public string Name { get; set; }
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public Guid ParentLayerId { get; set; }
        public int Index { get; internal set; } = -1;
        /// <summary>The table (of a document or a file) the layer belongs to.</summary>
        internal IEnumerable<Layer> Table { get; set; }

        /// <summary>"Parent::Child" from the layer table the layer belongs to; the name alone outside a table.</summary>
        public string FullPath
        {
            get
            {
                Layer parent = ParentLayerId == Guid.Empty ? null : Table?.FirstOrDefault(l => l.Id == ParentLayerId);
                return parent == null ? Name : parent.FullPath + "::" + Name;
            }
        }

        /// <summary>The layers whose parent is this layer, or null when it has none.</summary>
        public Layer[] GetChildren()
        {
            Layer[] children = Table?.Where(l => l.ParentLayerId == Id).ToArray();
            return children == null || children.Length == 0 ? null : children;
        }

        public override string ToString() => FullPath;
    }
}

namespace Rhino.DocObjects.Tables
{
    public partial class LayerTable : IEnumerable<Layer>
    {
        private readonly List<Layer> m_layers = new List<Layer>();

        internal LayerTable(RhinoDoc doc)
        {
            Document = doc;
            Add(new Layer { Name = "Default" });
            CurrentLayerIndex = 0;
        }

        public RhinoDoc Document { get; }
        public int Count => m_layers.Count;
        public Layer this[int index] => m_layers[index];
        public int CurrentLayerIndex { get; private set; }
        public Layer CurrentLayer => m_layers[CurrentLayerIndex];

        /// <summary>Adds a copy of the layer; -1 when it has no name or its parent already holds a layer of that name.</summary>
        public int Add(Layer layer)
        {
            if (layer == null || string.IsNullOrWhiteSpace(layer.Name)) return -1;
            if (layer.ParentLayerId != Guid.Empty && FindId(layer.ParentLayerId) == null) return -1;
            if (m_layers.Any(l => l.ParentLayerId == layer.ParentLayerId && string.Equals(l.Name, layer.Name, StringComparison.OrdinalIgnoreCase))) return -1;
            Layer copy = new Layer { Name = layer.Name, ParentLayerId = layer.ParentLayerId, Index = m_layers.Count, Table = this };
            m_layers.Add(copy);
            return copy.Index;
        }

        public Layer FindId(Guid id) => id == Guid.Empty ? null : m_layers.FirstOrDefault(l => l.Id == id);

        public Layer FindIndex(int index) => index >= 0 && index < m_layers.Count ? m_layers[index] : null;

        /// <summary>The first layer with the name, under any parent (names compare without case).</summary>
        public Layer FindName(string layerName) =>
            m_layers.FirstOrDefault(l => string.Equals(l.Name, layerName, StringComparison.OrdinalIgnoreCase));

        /// <summary>The index of the layer with the full path ("Parent::Child"), else notFoundReturnValue.</summary>
        public int FindByFullPath(string layerPath, int notFoundReturnValue)
        {
            Layer l = m_layers.FirstOrDefault(x => string.Equals(x.FullPath, layerPath, StringComparison.OrdinalIgnoreCase));
            return l == null ? notFoundReturnValue : l.Index;
        }

        public IEnumerator<Layer> GetEnumerator() => m_layers.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
