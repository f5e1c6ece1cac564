// Strings and icons of the TalvaRel list and filter components (XYZ Position, Rule Numbers, Filter by Contain).
using System.Drawing;

namespace TalvaRel
{
    internal static partial class Tags
    {
        internal static string XYZPosition => "XYZ Position";
        internal static string XYZPosition_NN => "XYZPos";
        internal static string XYZPosition_ID => "35d8b9ed-d543-4b65-990d-f217e473b9a0";
        internal static string Geometries => "Geometries";
        internal static string Geometries_NN => "G";
        internal static string Geometries_Description => "The geometry to sort by the side of their common bounding box each one lies against";
        internal static string Plane => "Plane";
        internal static string Plane_NN => "P";
        internal static string X_ => "Positive X";
        internal static string X_NN => "+X";
        internal static string NX_ => "Negative X";
        internal static string NX_NN => "-X";
        internal static string Y_ => "Positive Y";
        internal static string Y_NN => "+Y";
        internal static string NY_ => "Negative Y";
        internal static string NY_NN => "-Y";
        internal static string Z_ => "Positive Z";
        internal static string Z_NN => "+Z";
        internal static string NZ_ => "Negative Z";
        internal static string NZ_NN => "-Z";
    }

    internal static partial class SubCategories
    {
        internal static string CurveTools => "RenreTor";
        internal static string BoundaryBox => "Sets";
    }

    internal static partial class Pictures
    {
        internal static Bitmap XYZPosition() => RenreTor.IconPlaceholder.Blank();
    }
}

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap RuleNumbersIcon => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap OnlyWithinRegionIcon_24x24 => RenreTor.IconPlaceholder.Blank();
    }
}
