// Strings, icons and start-up checks of the surface and brep components (Boxes To Vertical Surfaces,
// Brep Bottom Top, Brep Loops, Brep Side, Diamond Srf, Transpose Srf).
using System.Drawing;

namespace TalvaRel
{
    internal static partial class Tag
    {
        internal static string NickName_BoxesToSurfaces => "Boxes To Vertical Surfaces";
        internal static string BoxesToSurfaces_Nick => "BoxSrf";
        internal static string BoxesToSurfaces_Des => "Takes a box apart: its upright faces as surfaces, rectangles starting on their lowest edge and planes on them, and its horizontal faces as rectangles.";
        internal static string Rhino_Extrusion => "Surface";
        internal static string Brep => "Brep";
        internal static string Brep2MessyBrep => "B";
        /// <summary>
        /// Several classes each keep their own "Surface" text, so moving these components to
        /// another category means changing every copy.
        /// </summary>
        internal static string Surface => "Surface";
        internal static string RecCurved => "Caps";
        internal static string RecCapBottom => "Bottom";
        /// <summary>
        /// This check counts faces only, so any six-faced brep passes as a box.
        /// </summary>
        internal static string MsgError_Brep_Box => "The brep does not have six faces, so it is not a box.";
        internal static string GUID_BoxesToSurfaces => "bc0dc5d1-9913-43d2-a1ff-88b09098a1f3";
    }

    internal static partial class SVNmango_Image
    {
        /// <summary>
        /// Every icon in this file comes from the same IconPlaceholder.Blank call.
        /// </summary>
        internal static Bitmap Component_BoxToSurfaces() => RenreTor.IconPlaceholder.Blank();
    }

    internal static partial class Res
    {
        internal static string BrepSide => "Brep Side";
        internal static string BrepSides => "Brep Sides";
        internal static string Surface => "Surface";
        internal static string Box => "Box";
        internal static string Sides => "Sides";
    }

    internal static partial class Icons
    {
        internal static Bitmap brep_sides => RenreTor.IconPlaceholder.Blank();
    }

    internal static partial class CompGuid
    {
        /// <summary>
        /// BrepSide parses this with new Guid on every ComponentGuid read, so it must stay a valid
        /// GUID. Changing it gives the component a new identity.
        /// </summary>
        internal static string BrepSides => "f35ef6e6-78df-4eaf-a87c-54e7bb1c62c2";
    }

}

namespace RG
{
    internal static partial class Globals
    {
        internal static string name_BrepLoops => "Brep Loops";
        internal static string res_BrepLoops => "Loops";
        internal static string tip_BrepLoops => "Gives every loop of a brep's faces (outer and inner boundaries) as a closed curve.";
        internal static string cat_Mesh => "Surface";
        internal static string def_Brep => "Brep";
        internal static string guid_BrepLoops => "5601a139-d8a9-4d78-a844-0cc1b1302b19";
    }
}

namespace res
{
    internal static partial class add
    {
        internal static Bitmap get_IceOrange() => RenreTor.IconPlaceholder.Blank();
    }
}

namespace a
{
    internal static partial class ar
    {
        // Brep Bottom Top
        internal static string 쵱촬() => "Brep Bottom Top";
        internal static string 쵱쵶() => "BrepBT";
        internal static string 쵱쵳() => "Sorts a brep's faces by height: those at the bottom, those at the top and those between.";
        internal static string 촠쵎() => "Surface";
        internal static string 쵱쵊() => "Brep";
        internal static string 쵱촐() => "Bottom";
        internal static string 쵱촣() => "Top";
        internal static string 쵱촿() => "Middle";
        internal static string 쵱쵇() => "1f54f742-7a1d-4cee-ab63-4d6ef1bc8a28";
    }
}

namespace RenreTor.Shared
{
    internal static partial class ComponentIcons
    {
        internal static Bitmap BrepBottomTop() => RenreTor.IconPlaceholder.Blank();
    }
}

namespace RenreTor
{
    internal static partial class BOZH
    {
        internal static string SUBCATEGORY => "Surface";
        internal static string NAME_DIAMONDSRF => "Diamond Srf";
        internal static string NAME_DIAMONDSRF_AL => "Diamond";
        internal static string DES_DIAMONDSRF => "Lays a diamond grid on a surface, by counts or by ratios along u and v: a mesh of diamonds, their outlines, the diagonal lines across the grid and the points where the diamonds meet side by side.";
        /// <summary>
        /// This text stays unused while PluginInfo.IsPreview is false.
        /// </summary>
        internal static string PreviewVersion => "This is a preview version of RenreTor.";
        internal static string Surface => "Surface";
        internal static string I_XCount => "X Count";
        internal static string I_YCount => "Y Count";
        internal static string D_XRatios => "X Ratios";
        internal static string D_YRatios => "Y Ratios";
        internal static string B_Close => "Close";
        internal static string Mesh => "Mesh";
        internal static string Curve => "Curve";
        internal static string Geodesic => "Geodesic";
        internal static string Point => "Point";
        internal static string DES_DIAMONDSRF_Point => "The grid points where two diamonds meet side by side";
        internal static string M_XandYCount => "By count";
        internal static string M_XandYRatio => "By ratios";
        internal static string none => "No count or ratios";
        internal static string COMPONENTID_DIAMONDSRF => "4a1b8624-4f1b-4c7c-8aaf-37dc1ce0eff2";
    }

    /// <summary>The build's kind: this is a release build, not a preview.</summary>
    internal static partial class PluginInfo
    {
        /// <summary>
        /// Always false, so anything that branches on it takes the release path.
        /// </summary>
        internal static bool IsPreview => false;
    }

    /// <summary>
    /// The check for a newer plug-in release. No release feed is reachable from this plug-in, so the
    /// check never learns of a newer version.
    /// </summary>
    internal static partial class UpdateChecker
    {
        /// <summary>
        /// The setter is private to UpdateChecker, so code outside the class can only read the
        /// flag.
        /// </summary>
        internal static bool NewVersion { get; private set; }
        /// <summary>
        /// Assigns rather than queries: after Check, NewVersion is false.
        /// </summary>
        internal static void Check() => NewVersion = false;
    }
}

namespace RenreTor.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// Written without the RenreTor prefix because this namespace is nested in RenreTor, where
        /// IconPlaceholder resolves.
        /// </summary>
        internal static Bitmap DiamondSrf => IconPlaceholder.Blank();
    }
}

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap TransposeSrfIcon_24x24 => RenreTor.IconPlaceholder.Blank();
    }
}
