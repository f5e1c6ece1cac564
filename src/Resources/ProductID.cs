// The product key and release checks of the TalvaRel version component, and its icons.
using System.Drawing;

namespace TalvaRel
{
    /// <summary>
    /// The product key check. No product key can be had for this build, so the check finds none: the
    /// product is unregistered.
    /// </summary>
    internal static partial class ProductID
    {
        internal static bool HasProductKey { get; private set; }
        internal static bool testmode => false;
        internal static string PluginTypeName => "RenreTor ";
        internal static string PluginVersion => TalvaRel.Version.version;
        internal static string PluginTypeShortName => HasProductKey ? "Registered" : "Unregistered";
        internal static void CheckProductIdentifier() => HasProductKey = false;
    }
}

namespace TalvaRel.brasaRo
{
    /// <summary>
    /// The check for a newer plug-in release. No release feed is reachable from this plug-in, so the
    /// check never learns of a newer version.
    /// </summary>
    internal static partial class Verify
    {
        internal static string FendeNia => TalvaRel.Version.version;
        internal static bool HasNewVersion => false;
        internal static string NewVersion => FendeNia;
    }
}

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap GetVersion_24x24 => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap VersionLogo => RenreTor.IconPlaceholder.Blank();
    }
}
