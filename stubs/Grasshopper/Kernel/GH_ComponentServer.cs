// Stand-in for Grasshopper (Rhino's node editor), not the real library: the component server that loads
// a plug-in assembly (.gha) and keeps a proxy for each object it offers, and Grasshopper's global instances.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel
{
    public enum GH_LibraryLicense { unset = 0, free = 1, opensource = 2, commercial = 3, developer = 4 }

    /// <summary>The description a plug-in gives of itself.</summary>
    public abstract partial class GH_AssemblyInfo
    {
        public virtual string Name => GetType().Assembly.GetName().Name;
        public virtual Bitmap Icon => null;
        public virtual string Description => string.Empty;
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => string.Empty;
        public virtual string AuthorContact => string.Empty;
        public virtual string Version => GetType().Assembly.GetName().Version.ToString();
        public virtual string AssemblyVersion => GetType().Assembly.GetName().Version.ToString();
        public virtual GH_LibraryLicense License => GH_LibraryLicense.unset;
        public Assembly Assembly => GetType().Assembly;
        public string Location => GetType().Assembly.Location;
    }

    public partial interface IGH_ObjectProxy
    {
        Guid Guid { get; }
        Guid LibraryGuid { get; }
        IGH_InstanceDescription Desc { get; }
        GH_Exposure Exposure { get; }
        Bitmap Icon { get; }
        Type Type { get; }
        string Location { get; }
        IGH_DocumentObject CreateInstance();
    }

    internal partial class GH_ObjectProxy : IGH_ObjectProxy
    {
        internal GH_ObjectProxy(IGH_DocumentObject sample, Guid library)
        {
            Type = sample.GetType();
            Guid = sample.ComponentGuid;
            LibraryGuid = library;
            Desc = new GH_InstanceDescription(sample);
            Exposure = sample.Exposure;
            Icon = sample.Icon_24x24;
        }
        public Guid Guid { get; }
        public Guid LibraryGuid { get; }
        public IGH_InstanceDescription Desc { get; }
        public GH_Exposure Exposure { get; }
        public Bitmap Icon { get; }
        public Type Type { get; }
        public string Location => Type.Assembly.Location;
        public IGH_DocumentObject CreateInstance() => (IGH_DocumentObject)Activator.CreateInstance(Type);
    }

    public partial class GH_ComponentServer
    {
        private readonly List<GH_AssemblyInfo> m_libraries = new List<GH_AssemblyInfo>();
        private readonly List<IGH_ObjectProxy> m_proxies = new List<IGH_ObjectProxy>();
        private readonly Dictionary<string, Bitmap> m_categoryIcons = new Dictionary<string, Bitmap>();
        private readonly Dictionary<string, string> m_categoryShortNames = new Dictionary<string, string>();
        private readonly List<string> m_loadingErrors = new List<string>();

        public IList<GH_AssemblyInfo> Libraries => m_libraries;
        public IList<IGH_ObjectProxy> ObjectProxies => m_proxies;
        public IList<string> LoadingErrors => m_loadingErrors;

        /// <summary>
        /// Loads a plug-in file: its GH_AssemblyInfo, and every public object type with a public
        /// parameterless constructor, each created once to read its description and id.
        /// </summary>
        public GH_AssemblyInfo LoadExternalFile(string path)
        {
            Assembly asm = Assembly.LoadFrom(Path.GetFullPath(path));
            Type[] types;
            try { types = asm.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }

            GH_AssemblyInfo info = types
                .Where(t => t.IsPublic && !t.IsAbstract && typeof(GH_AssemblyInfo).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (GH_AssemblyInfo)Activator.CreateInstance(t)).FirstOrDefault();
            if (info != null && !m_libraries.Contains(info)) m_libraries.Add(info);

            foreach (Type t in types.Where(t => t.IsPublic && !t.IsAbstract && typeof(IGH_DocumentObject).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
            {
                try
                {
                    IGH_DocumentObject sample = (IGH_DocumentObject)Activator.CreateInstance(t);
                    if (m_proxies.Any(p => p.Guid == sample.ComponentGuid))
                    {
                        m_loadingErrors.Add($"{t.FullName}: id {sample.ComponentGuid} is already taken");
                        continue;
                    }
                    m_proxies.Add(new GH_ObjectProxy(sample, info?.Id ?? Guid.Empty));
                }
                catch (Exception ex)
                {
                    m_loadingErrors.Add($"{t.FullName}: {(ex.InnerException ?? ex).Message}");
                }
            }
            return info;
        }

        public IGH_ObjectProxy EmitObjectProxy(Guid id) => m_proxies.FirstOrDefault(p => p.Guid == id);
        public IGH_DocumentObject EmitObject(Guid id) => EmitObjectProxy(id)?.CreateInstance();

        public IGH_ObjectProxy FindObjectByName(string name, bool ignoreWhitespace, bool ignoreCapitalization)
        {
            Func<string, string> norm = s => s == null ? null : (ignoreWhitespace ? s.Replace(" ", "") : s);
            StringComparison cmp = ignoreCapitalization ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return m_proxies.FirstOrDefault(p => string.Equals(norm(p.Desc.Name), norm(name), cmp))
                ?? m_proxies.FirstOrDefault(p => string.Equals(norm(p.Type.Name), norm(name), cmp));
        }

        public bool AddCategoryIcon(string category, Bitmap icon) { m_categoryIcons[category] = icon; return true; }
        public Bitmap GetCategoryIcon(string category) => m_categoryIcons.TryGetValue(category, out Bitmap b) ? b : null;
        public bool AddCategoryShortName(string category, string shortName) { m_categoryShortNames[category] = shortName; return true; }
        public bool AddCategorySymbolName(string category, char symbol) => true;
    }
}

namespace Grasshopper
{
    /// <summary>Grasshopper's global objects: the component server and the active canvas.</summary>
    public static partial class Instances
    {
        private static bool s_conduit;

        public static GH_ComponentServer ComponentServer { get; } = new GH_ComponentServer();
        public static GH_Canvas ActiveCanvas { get; set; }
        public static GH_DocumentServer DocumentServer { get; } = new GH_DocumentServer();
        public static Version Version => typeof(Instances).Assembly.GetName().Version;
        public static string Settings => string.Empty;

        public delegate void CanvasCreatedEventHandler(GH_Canvas canvas);
        public static event CanvasCreatedEventHandler CanvasCreated;
        internal static void OnCanvasCreated(GH_Canvas canvas) { ActiveCanvas = canvas; CanvasCreated?.Invoke(canvas); }

        public static void InvalidateCanvas() => ActiveCanvas?.Refresh();
        public static void RedrawCanvas() => ActiveCanvas?.Refresh();
        public static void RedrawAll() { ActiveCanvas?.Refresh(); Rhino.RhinoDoc.ActiveDoc.Views.Redraw(); }

        /// <summary>Grasshopper's preview conduit: the active canvas document draws after Rhino's objects.</summary>
        internal static void EnsurePreviewConduit()
        {
            if (s_conduit) return;
            s_conduit = true;
            Rhino.Display.DisplayPipeline.PostDrawObjects += (s, e) => ActiveCanvas?.Document?.DrawPreview(e.Display);
        }
    }

    public partial class GH_DocumentServer : IEnumerable<GH_Document>
    {
        private readonly List<GH_Document> m_docs = new List<GH_Document>();
        public int DocumentCount => m_docs.Count;
        public void AddDocument(GH_Document doc) { if (!m_docs.Contains(doc)) m_docs.Add(doc); }
        public void RemoveDocument(GH_Document doc) => m_docs.Remove(doc);
        public IEnumerator<GH_Document> GetEnumerator() => m_docs.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static partial class Folders
    {
        public static string DefaultAssemblyFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Grasshopper", "Libraries") + Path.DirectorySeparatorChar;
        public static string AppDataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Grasshopper") + Path.DirectorySeparatorChar;
        public static IList<string> AssemblyFolders => new[] { DefaultAssemblyFolder };
    }
}
