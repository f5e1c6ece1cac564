// Strings and icons of the TalvaRel Point To Rectangle, Rectangle XY Lines and Two Lines To Rectangle
// components (TalvaRel.Tag, CurveCrafterHopPlugin.Language, icon providers).
using System.Drawing;

namespace TalvaRel
{
    internal static partial class Tag
    {
        internal static string Cate_RenreTor => "RenreTor";
        internal static string Rec => "Rectangle";
        internal static string RecPlane => "Point To Rectangle";
        internal static string RecPlane_Nick => "PtRec";
        internal static string GUID_RecPlane => "4e7f11fa-2c47-4a2d-bf79-3c498243f81f";
        internal static string Plane => "Plane";
        internal static string Scale => "Width";
        internal static string Rec_Width => "W";
        internal static string Rec_Height => "Height";
        internal static string Rec_Height_Des => "H";
    }

    internal static partial class SVNmango_Image
    {
        internal static Bitmap Component_PointToRec() => RenreTor.IconPlaceholder.Blank();
    }

    internal static partial class Resources_Developer
    {
        internal static Bitmap T31_RecXYLine => RenreTor.IconPlaceholder.Blank();
    }
}

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap TwoLinesToRecIcon_24x24 => RenreTor.IconPlaceholder.Blank();
    }
}

namespace CurveCrafterHopPlugin
{
    internal static partial class Language
    {
        internal static string Category_General => "RenreTor";
        internal static string Subcategory_Line => "Rectangle";
        internal static string RecXYLine => "Rectangle XY Lines";
        internal static string RecXYLineGUID => "bd61c0e0-58b7-436a-b219-02bf6ae65a1e";
        internal static string Curve => "Rectangle";
        internal static string XLine => "Middle Lines";
        internal static string X => "M";
        internal static string XLineDescription => "True: the two lines through the middles of opposite sides; false: the two sides at corner 0";
        internal static string FirstLine => "First Line";
        internal static string SecondLine => "Second Line";
    }
}
