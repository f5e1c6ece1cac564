// String table and icons of the RenreTor filter components (namespace TextResources).
using System.Drawing;

namespace TextResources
{
    internal static partial class Strings
    {
        internal static string Category() => "RenreTor";
        internal static string FilterGroup() => "Filter";

        internal static string FilterByAreaName() => "Filter By Area";
        internal static string FilterByAreaGuid() => "c4a98a85-32cf-41bf-bcd6-b8482ecb15b4";
        internal static string GeometryInputName() => "Geometry";
        internal static string GeometryInputDescription() => "Closed planar curves, breps or meshes to filter by their area";
        internal static string MinAreaName() => "Min Area";
        internal static string MinAreaDescription() => "The smallest area kept";
        internal static string MaxAreaName() => "Max Area";
        internal static string MaxAreaDescription() => "The largest area kept (0 or less: no upper bound)";
        internal static string OtherData() => "Other Data";
        internal static string FilteredGeometry() => "Filtered";
        internal static string Areas() => "Areas";
    }

    internal static partial class Icons
    {
        internal static Bitmap FilterByArea() => RenreTor.IconPlaceholder.Blank();
    }
}
