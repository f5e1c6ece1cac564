// String table and icon of the Internalise parameter.
using System.Drawing;

namespace TalvaRel
{
    internal static partial class TenThongDiep
    {
        internal static string Speedy => "Internalise";
        internal static string VersionBemerkung1 => "Turns the geometry referenced from Rhino in the document's parameters into internal data.";
        internal static string VersionBemerkung2 => "911ad006-05ec-4332-b986-bc63df3ee95a";
        internal static string VersionsnummerBemerkung1 => "Click to internalise every parameter that references Rhino geometry.";
        internal static string ReferenceBemerkung1 => "Referenced geometry internalised";
        internal static string ReferenceBemerkung2 => "No referenced geometry internalised";
        internal static string Reference1 => "{0} parameters internalised";
    }

    internal static partial class ChuyenDoiTo
    {
        internal static string MuAim => "RenreTor";
        internal static string PhanMucMacDinh => "Utility";
    }

    internal static partial class ICVecow
    {
        internal static Bitmap IconInternalise() => RenreTor.IconPlaceholder.Blank();
    }
}
