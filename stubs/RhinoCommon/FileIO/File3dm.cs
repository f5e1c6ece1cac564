// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: reading a Rhino model file. Rhino's own
// .3dm format is binary and is not rebuilt here; this stand-in reads a plain-text model with the same
// content (units, layers, block definitions, objects), one record per line, fields separated by tabs:
//
//   3dm stand-in                                   first line
//   units   <UnitSystem name>
//   layer   <name>   <parent layer index, or -1>   layers get indices 0, 1, … in file order
//   block   <id>     <name>   <description>        a block definition
//   object  <id>     <layer index>   <block id, or ->   <kind>   <numbers…>
//
// An object that names a block is one of that block's objects. Kinds: "point x y z", "polyline x y z x y z
// …" (two points or more) and "instance <block id> m00 m01 … m33" (a block instance, its transform by rows).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public enum ModelComponentType { Unset = 0, Layer = 5, InstanceDefinition = 11, ModelGeometry = 12 }
}

namespace Rhino.Geometry
{
    /// <summary>A block definition of a model file: its name, description and the ids of its objects.</summary>
    public partial class InstanceDefinitionGeometry
    {
        internal readonly List<Guid> m_objectIds = new List<Guid>();
        internal InstanceDefinitionGeometry(Guid id, string name, string description) { Id = id; Name = name; Description = description; }
        public Guid Id { get; }
        public string Name { get; }
        public string Description { get; }
        public Guid[] GetObjectIds() => m_objectIds.ToArray();
    }
}

namespace Rhino.FileIO
{
    public partial class File3dm : IDisposable
    {
        internal const string Header = "3dm stand-in";

        private File3dm() { }

        public File3dmSettings Settings { get; } = new File3dmSettings();
        public File3dmObjectTable Objects { get; } = new File3dmObjectTable();
        public File3dmLayerTable AllLayers { get; } = new File3dmLayerTable();
        public File3dmInstanceDefinitionTable AllInstanceDefinitions { get; } = new File3dmInstanceDefinitionTable();

        /// <summary>Reads a model file; null when the file can't be read or is not a model.</summary>
        public static File3dm Read(string path)
        {
            try
            {
                string[] lines = File.ReadAllLines(path);
                if (lines.Length == 0 || lines[0].Trim() != Header) return null;
                File3dm model = new File3dm();
                foreach (string line in lines.Skip(1))
                {
                    if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                    if (!model.ReadRecord(line.Split('\t'))) return null;
                }
                return model;
            }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }

        private bool ReadRecord(string[] f)
        {
            switch (f[0])
            {
                case "units":
                    if (f.Length != 2 || !Enum.TryParse(f[1], out UnitSystem units)) return false;
                    Settings.ModelUnitSystem = units;
                    return true;
                case "layer":
                    if (f.Length != 3 || !int.TryParse(f[2], out int parent) || parent >= AllLayers.Count) return false;
                    AllLayers.Add(f[1], parent < 0 ? null : AllLayers.FindIndex(parent));
                    return true;
                case "block":
                    if (f.Length != 4 || !Guid.TryParse(f[1], out Guid blockId)) return false;
                    AllInstanceDefinitions.m_items.Add(new InstanceDefinitionGeometry(blockId, f[2], f[3]));
                    return true;
                case "object":
                    if (f.Length < 5 || !Guid.TryParse(f[1], out Guid id) || !int.TryParse(f[2], out int layer) || layer < 0 || layer >= AllLayers.Count) return false;
                    InstanceDefinitionGeometry owner = null;
                    if (f[3] != "-" && (!Guid.TryParse(f[3], out Guid ownerId) || (owner = AllInstanceDefinitions.FindId(ownerId)) == null)) return false;
                    GeometryBase geometry = ReadGeometry(f[4], f.Skip(5).ToArray());
                    if (geometry == null) return false;
                    ObjectAttributes attributes = new ObjectAttributes { LayerIndex = layer, Mode = owner != null ? ObjectMode.InstanceDefinitionObject : ObjectMode.Normal };
                    Objects.m_items.Add(new File3dmObject(id, Objects.m_items.Count, geometry, attributes, AllLayers.FindIndex(layer)));
                    owner?.m_objectIds.Add(id);
                    return true;
            }
            return false;
        }

        private static GeometryBase ReadGeometry(string kind, string[] f)
        {
            if (kind == "instance")
            {
                if (f.Length != 17 || !Guid.TryParse(f[0], out Guid idef)) return null;
                double[] m = Numbers(f.Skip(1));
                if (m == null) return null;
                Transform x = new Transform();
                for (int i = 0; i < 16; i++) x[i / 4, i % 4] = m[i];
                return new InstanceReferenceGeometry(idef, x);
            }
            double[] n = Numbers(f);
            if (n == null || n.Length % 3 != 0) return null;
            List<Point3d> points = new List<Point3d>();
            for (int i = 0; i < n.Length; i += 3) points.Add(new Point3d(n[i], n[i + 1], n[i + 2]));
            if (kind == "point" && points.Count == 1) return new Rhino.Geometry.Point(points[0]);
            if (kind == "polyline" && points.Count >= 2) return new PolylineCurve(points);
            return null;
        }

        private static double[] Numbers(IEnumerable<string> fields)
        {
            List<double> r = new List<double>();
            foreach (string s in fields)
            {
                if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return null;
                r.Add(d);
            }
            return r.ToArray();
        }

        public void Dispose() { }
    }

    public partial class File3dmSettings
    {
        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;
    }

    /// <summary>An object of a model file.</summary>
    public partial class File3dmObject
    {
        private readonly Layer m_layer;

        internal File3dmObject(Guid id, int index, GeometryBase geometry, ObjectAttributes attributes, Layer layer)
        {
            Id = id; Index = index; Geometry = geometry; Attributes = attributes; m_layer = layer;
            attributes.ObjectId = id;
        }

        public Guid Id { get; }
        public int Index { get; }
        public GeometryBase Geometry { get; }
        public ObjectAttributes Attributes { get; }
        public ModelComponentType ComponentType => ModelComponentType.ModelGeometry;
        /// <summary>True for the components Rhino makes itself; every object read from a file is the user's.</summary>
        public bool IsSystemComponent => false;
        internal Layer Layer => m_layer;
    }

    public partial class File3dmObjectTable
    {
        internal readonly List<File3dmObject> m_items = new List<File3dmObject>();

        public File3dmObject FindId(Guid id) => m_items.FirstOrDefault(o => o.Id == id);

        /// <summary>The objects on the layer with that name or full path (compared without case).</summary>
        public File3dmObject[] FindByLayer(string layer) =>
            m_items.Where(o => string.Equals(o.Layer.Name, layer, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(o.Layer.FullPath, layer, StringComparison.OrdinalIgnoreCase)).ToArray();
    }

    public partial class File3dmLayerTable : IEnumerable<Layer>
    {
        private readonly List<Layer> m_layers = new List<Layer>();

        public int Count => m_layers.Count;

        internal void Add(string name, Layer parent) =>
            m_layers.Add(new Layer { Name = name, ParentLayerId = parent?.Id ?? Guid.Empty, Index = m_layers.Count, Table = this });

        public Layer FindIndex(int index) => index >= 0 && index < m_layers.Count ? m_layers[index] : null;

        public IEnumerator<Layer> GetEnumerator() => m_layers.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class File3dmInstanceDefinitionTable
    {
        internal readonly List<InstanceDefinitionGeometry> m_items = new List<InstanceDefinitionGeometry>();
        public InstanceDefinitionGeometry FindId(Guid id) => m_items.FirstOrDefault(d => d.Id == id);
    }
}
