// String table, icons and licence check of the construction-plane components (namespace RenreTor.Pln).
using System.Drawing;

namespace RenreTor.Pln
{
    internal static partial class components
    {
        internal const string Category = "RenreTor";
        internal const string CplaneSubCat = "Plane";

        internal const string SetCPlaneName = "Set CPlane";
        internal const string SetCPlaneNick = "SetCPlane";
        internal const string SetCPlaneDesc = "Sets the Grasshopper construction plane from the input plane, or from the active Rhino viewport when none is given. Double-click to place the plane as a parameter.";
        internal const string SetCPlaneMessage = "Current";
        internal const string SetCplaneFromView = "From ";
        internal const string multMess = "CPlane input may only have 1 source or 1 item, not several.";
        internal const string multiWarning1 = "Only one Set CPlane component may be in the document.";
        internal const string multiWarning2 = "Duplicate";
        internal const string multWarning3 = "Duplicate";

        internal const string GetOrthoCplane = "Get CPlane XY";
        internal const string GetArbCplane = "Get CPlane XZ";
        internal const string GetCplaneYZ = "Get CPlane YZ";
        internal const string relPosition = "Position";
        internal const string putputNameXY = "CPlane";
        internal const string GetOrthoCplaneSol = "CPlane";
        internal const string outMessage = "No CPlane: place a Set CPlane component in the document.";

        internal const string PlaneByNYName = "Plane By Normal Y";
        internal const string PlaneByNYNick = "PlaneNY";
        internal const string PlaneByNYDesc = "Plane from a normal and a Y direction.";
        internal const string PlaneByNYXSol = "Normal exact";
        internal const string PlaneByNYYSol = "Y-axis exact";

        internal const string invalidLicence = "No valid licence was found for this component.";
    }

    internal static partial class AssemblyInfo
    {
        /// <summary>
        /// The licence check. There is no licence to be had for this plug-in, so the check never finds one
        /// and the licence is always invalid.
        /// </summary>
        internal static class LicenseCheck
        {
            internal static void Run() => License.Invalid = true;
        }

        internal static class License
        {
            internal static bool Invalid { get; set; } = true;
        }
    }
}

namespace AtollGH.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap CPlaneXY => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap CPlaneXZ => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap CPlaneYZ => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap CPlane => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap SetCPlane => RenreTor.IconPlaceholder.Blank();
    }
}
