// String table and icons of the RenreTor.Rh canvas tools (namespace RenreTor.cs), and the start-up
// hooks they call.
using System.Drawing;
using Rhino;

namespace RenreTor.cs
{
    internal static partial class Resource
    {
        internal static string Category => "RenreTor";
        internal static string SubCategory => "Utility";
        internal static string Empty => string.Empty;

        internal static string RightGhaTitle => "Find GHA";
        internal static string RightGhaDesc => "Finds the plug-in file (.gha) of the object wired to the input or the output.";
        internal static string RightGhaDescTooltipTite => "Show the file";
        internal static string RightGhaDescTooltip => "Opens the folder of the plug-in file and selects it.";
        internal static string RightGhaOption => "Object";
        internal static string RightGhaOptionDesc => "Wire the object whose plug-in file you look for to the input or the output";
        internal static string RightGhaPath => "Path";
        internal static string RightGhaPathDesc => "The path of the plug-in file";
        internal static string RightGhaNoConnection => "No object wired";
        internal static string RightGhaGhools => "explorer.exe";
        internal static string RightGhaFilePath => "/select,\"";
        internal static string RightGhaSelectFile => "\"";
        internal static string RightGhaGUID => "371a5f70-b2f2-489b-929e-104c01bc1aec";
        internal static Bitmap RightGhaIcon => IconPlaceholder.Blank();
    }

    /// <summary>Copies the plug-in's bundled files to disk on first use; this build bundles none.</summary>
    internal static partial class ResourceExtractor
    {
        internal static void Extract() { }
    }

    internal static partial class RhinoSettings
    {
        /// <summary>True when the Rhino document is not modelled in millimetres.</summary>
        internal static bool unitSystemIsNotCool => RhinoDoc.ActiveDoc.ModelUnitSystem != UnitSystem.Millimeters;
    }
}
