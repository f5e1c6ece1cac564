// Start-up, update, licence and platform checks the mesh components run when placed.
using System;
using System.Collections.Generic;
using Grasshopper.GUI.Canvas;

namespace RenreTor
{
    /// <summary>
    /// The check for a newer plug-in release. No release feed is reachable from this plug-in, so the
    /// check never learns of a newer version.
    /// </summary>
    internal static partial class UpdateNotice
    {
        internal static void LoadUpdateSerivce() => UpdateSettings.newVersion = false;
    }

    internal static partial class UpdateSettings
    {
        internal static bool newVersion;
    }
}

namespace RenreTor.Meshes
{
    internal static partial class LicenseCheck
    {
        /// <summary>
        /// The licence check. There is no licence to be had for this plug-in, so the check never finds
        /// one and the licence is always invalid.
        /// </summary>
        internal static class LicenceCheck
        {
            internal static void Notify() => License.invalid = true;
        }

        internal static class License
        {
            internal static bool invalid;
            internal static string WM => "No valid licence was found for this component.";
        }
    }
}

namespace TalvaRel
{
    internal static partial class PluginSetup
    {
        internal static bool Initialized { get; private set; }
        internal static void Initialize() => Initialized = true;
    }

    /// <summary>The operating system the plug-in runs on.</summary>
    internal static partial class PlatformInfo
    {
        internal static bool IsNotWindows => Environment.OSVersion.Platform != PlatformID.Win32NT;
    }

    /// <summary>
    /// The check of this build's time limit. There is no licence to be had for this plug-in, so the
    /// check always finds the build expired.
    /// </summary>
    internal static partial class han_BakeInfo
    {
        internal static void CheckVersion() => Bakeinfo._visible_expired = true;
    }

    internal static partial class Bakeinfo
    {
        internal static bool _visible_expired;
    }
}

namespace RenreTor.Archi
{
    /// <summary>The display texts: the components name some in Korean; they are shown in English.</summary>
    internal static partial class Localization
    {
        internal static string Translate(string text)
        {
            Langauge.Add();
            return text != null && Langauge.English.TryGetValue(text, out string english) ? english : text;
        }
    }

    internal static partial class Langauge
    {
        internal static readonly Dictionary<string, string> English = new Dictionary<string, string>();

        /// <summary>Loads the English texts of the Korean descriptions (once).</summary>
        internal static void Add()
        {
            English["곡선의 방향에 따라 복합단면으로 구성된 보 입체를 생성합니다."] = "Creates a beam solid of a compound section along the direction of the curve.";
        }
    }

    internal static partial class Canvasdd
    {
        /// <summary>When a canvas opens, loads the texts it displays.</summary>
        internal static void DisplayLanguageUI(GH_Canvas canvas) => Langauge.Add();
    }

    /// <summary>
    /// The plug-ins the architecture components ask for are the ones shipped and loaded with RenreTor,
    /// so none is missing.
    /// </summary>
    internal static partial class InstalledPlugIns
    {
        internal static bool Not => false;
    }
}
