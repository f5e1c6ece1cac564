// The start-up notice of the RenreTor curve components: a check for a newer release. No release feed is
// reachable from this plug-in, so the check never finds one and the notice is never shown.
namespace RenreTor.Shared
{
    internal static partial class ManagerValidator
    {
        /// <summary>
        /// Always clears the flag, so the start-up notice stays hidden whatever was set before.
        /// </summary>
        internal static void Validate() => Preferences.ShowNotice = false;
    }

    internal static partial class Preferences
    {
        internal static bool ShowNotice { get; set; }
    }
}
