// String table (RG.Globals) and icon (res.add) of the TalvaRel Bounding Rectangle component, and the
// start-up hooks it runs when placed (TalvaRel.NameTools, TalvaRel.User).
using System.Drawing;

namespace RG
{
    internal static partial class Globals
    {
        internal static string cat_add => "RenreTor";
        internal static string cat_curve => "Rectangle";
        internal static string progress => "No geometry";
        internal static string isDeveloper => "Developer build";

        internal static string name_BoundingRectangle => "Bounding Rectangle";
        internal static string res_BoundingRectangle => "BndRec";
        internal static string tip_BoundingRectangleT => "The rectangles that bound the geometry in a plane: one around all of it, or one around each (right-click menu).";
        internal static string guid_BoundingRectangle => "50bb053c-d8a6-4bb5-9e3c-432ff92044b3";

        internal static string res_Geometries => "Geometries";
        internal static string def_Geomentry => "G";
        internal static string tip_Geomentry => "The geometry to bound";
        internal static string res_Plane => "Plane";
        internal static string def_Plane => "P";
        internal static string tip_Plane => "The plane the rectangles lie in";
        internal static string res_Rectangle => "Rectangle";
        internal static string def_Rectangle => "R";
        internal static string tip_Rectangle => "The bounding rectangles";

        internal static string res_MergeBoundingbox => "MergeBoundingbox";
        internal static string MergeBoundingbox => "Merge Bounding Boxes";
        internal static string IndividualBoundingbox => "Individual Bounding Boxes";
        internal static string tip_Mergebb => "On: one rectangle around all the geometry; off: one rectangle around each";
        internal static string res_Merge => "Merge bounding boxes";
        internal static string res_Individual => "Individual bounding boxes";
    }
}

namespace res
{
    internal static partial class add
    {
        internal static Bitmap get_RedOrange() => RenreTor.IconPlaceholder.Blank();
    }
}

namespace TalvaRel
{
    /// <summary>The component ids are checked when a component is placed; this build has nothing to check.</summary>
    internal static partial class NameTools
    {
        internal static void SetObjectIDVerified() { }
    }

    /// <summary>
    /// The user's licence. There is no licence to be had for this plug-in, so no user is a developer.
    /// </summary>
    internal static partial class User
    {
        internal static bool isDeveloper => false;
    }
}
