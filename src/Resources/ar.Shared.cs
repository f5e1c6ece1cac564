// RenreTor's string table (a.ar): texts that the curve components share with other RenreTor components.
namespace a
{
    internal static partial class ar
    {
        internal static string 촞() => "";
        internal static string 촠쵭() => "Curve";
        internal static string 촠촮() => "Archi";
        internal static string 촠춊() => "Plane";
        internal static string 촞촣() => "Curve";
        internal static string 촞쵇() => "Radius";
        internal static string 춌쵁() => "Start";
        internal static string 쵓쵵() => "Line";
        internal static string 쵓춈() => "B";
        internal static string 쵱춅() => "A newer version of RenreTor is available.";
    }
}
