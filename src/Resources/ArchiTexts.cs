// Strings, icons and start-up checks of the architecture tools (Floor Heights, Get Ramp, Get Ramp New,
// Line To Column, Panel From Lines, Panel From Points, Paneling Recs, Paneling Surface, Point To Column).
using System.Drawing;

namespace RenreTor.Core
{
    /// <summary>Counts how often the architecture components are created and placed.</summary>
    internal static partial class Usage
    {
        /// <summary>
        /// Both counters only count up; nothing here resets them.
        /// </summary>
        internal static int Registered { get; private set; }
        internal static int Placed { get; private set; }
        internal static void Register() => Registered++;
        internal static void Update() => Placed++;
    }

    /// <summary>
    /// The free trial of the architecture components. There is no licence to be had for this plug-in, so
    /// the trial always counts as expired.
    /// </summary>
    internal static partial class Trial
    {
        /// <summary>
        /// A fixed value, so every check on it takes the expired path.
        /// </summary>
        internal static bool Expired => true;
    }

    internal static partial class Icons
    {
        /// <summary>
        /// Every icon here is the same blank bitmap.
        /// </summary>
        internal static Bitmap RampCategory() => IconPlaceholder.Blank();
        internal static Bitmap GetRamp() => IconPlaceholder.Blank();
        internal static Bitmap LineToCollum() => IconPlaceholder.Blank();
        internal static Bitmap PanelFromLines() => IconPlaceholder.Blank();
        internal static Bitmap PanelFromPoints() => IconPlaceholder.Blank();
        internal static Bitmap PanelingSurface() => IconPlaceholder.Blank();
    }
}

namespace TalvaRel
{
    internal static partial class Tag
    {
        internal static string PointToCollum => "Point To Column";
        internal static string Collum => "Column";
        internal static string Rhino_Offset14 => "Archi";
        internal static string Generic_Check_noAccess => "No licence was found for this component.";
        internal static string Height => "Height";
        internal static string Collum_High => "H";
        internal static string Collum_Base => "Scale Y";
        internal static string Vector => "Vector";
        internal static string Collum_Height_Vec_Des => "Direction";
        /// <summary>
        /// Where this string serves as a component id, it must stay fixed, or saved Grasshopper
        /// files no longer find the component.
        /// </summary>
        internal static string GUID_PointToCollum => "5ee53dbd-f518-42c2-b0f5-7f56f55bb2b9";
    }

    internal static partial class SVNmango_Image
    {
        internal static Bitmap Component_PointToCollum() => RenreTor.IconPlaceholder.Blank();
    }

    /// <summary>
    /// The online licence check. There is no licence to be had for this plug-in, so the check always
    /// finds no access.
    /// </summary>
    internal static partial class Component_Initialization
    {
        /// <summary>
        /// Every call sets the flag to true; nothing here clears it.
        /// </summary>
        internal static void internetInitilization() => Component_Access.noAccess = true;
    }

    internal static partial class Component_Access
    {
        /// <summary>
        /// Stays false until internetInitilization runs.
        /// </summary>
        internal static bool noAccess;
    }

    internal static partial class Res
    {
        internal static string GridLines_VerticalHeights => "Floor Heights";
        internal static string Z => "Z";
        internal static string GridLines_VerticalHeightsDescription => "Reads floor heights (a number, or a number*count for repeated floors) and gives each floor's height and level.";
        internal static string Curve_Boundary => "Archi";
        internal static string Height => "Height";
        internal static string HeightNick => "H";
        internal static string MultiplierIndex => "Skip Levels";
        internal static string Height_ => "Levels";
        internal static string Height_Nick => "L";
        /// <summary>
        /// For example, heights 3, 3 and 4 give levels 0, 3 and 6, because each level sums only the
        /// floors below it.
        /// </summary>
        internal static string Height_Desc => "The level of each floor, the sum of the heights below it; the floors whose index is listed in Skip Levels are left out";
    }

    internal static partial class _Common
    {
        /// <summary>
        /// The separator of repeated floors in the Floor Heights input. For example, 3.5*4 reads as
        /// four floors of 3.5.
        /// </summary>
        internal static string Multiplier => "*";
    }

    internal static partial class Icons
    {
        internal static Bitmap floor_heightsdds => RenreTor.IconPlaceholder.Blank();
    }

    internal static partial class CompGuid
    {
        internal static string FloorHeight => "f928d4b3-e5b6-47ad-b842-9024a9960a00";
    }
}

namespace CurveCrafterHopPlugin
{
    internal static partial class Language
    {
        internal static string name_GetRampNew => "Get Ramp New";
        internal static string introduction_GetRampNew => "Raises two edge curves evenly along their length up to a height and gives the ramp surface between them.";
        internal static string subcategory_Ext => "Archi";
        internal static string param_l01_name_CurveT => "Curve A";
        internal static string param_l01_nickname_CurveT => "A";
        internal static string param_l01_description_CurveT => "One edge of the ramp";
        internal static string param_l02_name_CurveB => "Curve B";
        internal static string param_l02_nickname_CurveB => "B";
        internal static string param_l02_description_CurveB => "The other edge of the ramp";
        internal static string param_l05_name_Num => "Height";
        internal static string param_l05_nickname_Num => "H";
        internal static string param_l05_description_Num => "The height the ramp climbs from the start to the end of the curves";
        internal static string param_o01_name_Srf => "Ramp";
        internal static string param_o02_description_Curves => "The first edge raised along the ramp";
        internal static string param_o03_description_Curves => "The second edge raised along the ramp";
        /// <summary>
        /// The warning compares knot counts, not curve lengths.
        /// </summary>
        internal static string warn_CurveLengthNotEquality => "The two curves are not built alike (different knot counts): the ramp between them may twist.";
        internal static string wireter_SameDir => "SameDirection";
    }

    internal static partial class IconManager
    {
        internal static Bitmap GetRampNew() => RenreTor.IconPlaceholder.Blank();
    }
}

namespace a
{
    internal static partial class ar
    {
        // Paneling Recs
        internal static string 쵐촘() => "Paneling Recs";
        internal static string 쵐쵘() => "PanelRecs";
        /// <summary>
        /// Division runs along the first edge before the second, so swapping the A and B inputs
        /// changes the panels.
        /// </summary>
        internal static string 쵐촾() => "Divides a four-cornered boundary into panels, first along its first edge then along its second, by lengths or counts; gives the panels, the panels drawn in, a mesh of them and a thick solid for each.";
        internal static string 쵐춁() => "Boundary";
        internal static string 쵪쵂() => "B";
        internal static string 쵐쵺() => "A closed polyline with four corners";
        internal static string 쵐쵼() => "Inset A";
        internal static string 쵐춆() => "IA";
        internal static string 쵐쵡() => "Inset B";
        internal static string 쵐쵈() => "IB";
        internal static string 쵐쵽() => "Thickness";
        /// <summary>
        /// A thickness of 0 gives no solids.
        /// </summary>
        internal static string 쵐촚() => "The thickness of each panel's solid; 0 gives no solids";
        internal static string 쵐촹() => "Ratios A";
        internal static string 쵐쵥() => "RA";
        internal static string 쵐쵋() => "Ratios B";
        internal static string 쵐촢() => "RB";
        internal static string 쵐촜() => "Lengths A";
        internal static string 쵐쵚() => "LA";
        internal static string 쵐쵝() => "Lengths B";
        internal static string 쵐촯() => "LB";
        internal static string 쵣촤() => "Panels";
        internal static string 쵣촠() => "Inset Panels";
        internal static string 쵣춌() => "Mesh";
        internal static string 쵣쵱() => "Solids";
        internal static string 쵣쵻() => "The boundary must be a polyline with at least four corners.";
        internal static string 쵣쵫() => "8fd81645-9cb3-4dbc-9e60-e7dd74d443ae";
    }
}

namespace RenreTor.Shared
{
    internal static partial class ComponentIcons
    {
        internal static Bitmap PanelingRecs() => RenreTor.IconPlaceholder.Blank();
    }
}
