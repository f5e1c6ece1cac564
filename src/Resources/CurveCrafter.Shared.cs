// String table and update check shared by every CurveCrafter component. No release feed is reachable
// from this plug-in, so the update check never finds a newer version.
namespace CurveCrafterHopPlugin
{
    internal static partial class Language
    {
        internal static string category => "RenreTor";
        internal static string info_UpdateSafeNeededMessage => "A newer version of RenreTor is available.";
    }

    internal static partial class UpdateManager
    {
        internal static bool needUpdate { get; private set; }
        internal static void UpdateJudgement() => needUpdate = false;
    }
}
