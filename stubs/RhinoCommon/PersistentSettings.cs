// Stand-in for RhinoCommon (Rhino's SDK), not the real library: Rhino's application settings, kept for
// the session (this host stores no settings file).
using System.Collections.Generic;

namespace Rhino
{
    public partial class PersistentSettings
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public static PersistentSettings RhinoAppSettings { get; } = new PersistentSettings();

        public bool GetBool(string key, bool defaultValue) => m_values.TryGetValue(key, out object v) && v is bool b ? b : defaultValue;
        public void SetBool(string key, bool value) => m_values[key] = value;
    }
}
