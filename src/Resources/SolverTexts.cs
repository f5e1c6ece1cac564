// Strings and icons of the RenreTor.Rh Solver component (ConstMy, Resource1).
using System.Drawing;

namespace RenreTor
{
    internal static partial class ConstMy
    {
        internal static string MainCategory => "RenreTor";
        internal static string Sub14_Rhino => "Rhino";
        internal static string CreateGhToggle => "Create Fire toggle";
        internal static string Fire => "Fire";
    }

    internal static partial class Resource1
    {
        internal static Bitmap SolverDam => IconPlaceholder.Blank();
    }
}
