// Strings and icons of the simulation and solver components: boids, minimal-surface anchors and
// strength lines (CategoryName, SubCategoryName, Resourcer, GuidKeeper, RenreTorLangauge, RenreTorInfo,
// the Tools_EvenMesh messages and the Properties icons).
using System.Drawing;

namespace RenreTor
{
    internal static partial class CategoryName
    {
        internal static string Name() => "RenreTor";
    }

    internal static partial class SubCategoryName
    {
        internal static string TOOL() => "Simulation";
    }

    internal static partial class Resourcer
    {
        internal static Bitmap MinmalSurfIcon => IconPlaceholder.Blank();
        internal static Bitmap Freedom => IconPlaceholder.Blank();
    }

    internal static partial class GuidKeeper
    {
        internal static string Boids => "7a63fa7f-8f99-433d-83c6-74f57aa98575";
        internal static string MovableAnchors => "988621e8-be3b-4122-a678-080654aa80f0";
    }

    public partial class RenreTorInfo
    {
        public static string SubcategoryPost => "Simulation";
        public static string SolveStrengthLinesGuid => "be5c5924-69b0-41eb-8e10-bba38e3ec2af";
    }

    internal static partial class RenreTorLangauge
    {
        internal static string SolveStrengthLinesRectangleDescription => "Rectangle over which the field is sampled";
        internal static string SolveStrengthLinesResolutionDescription => "Number of samples along the longer side of the rectangle";
        internal static string SolveHyperLinesDescription => "Strengths at which lines of equal strength are drawn";
        internal static string SolveHyperLinesCurveOutput => "Lines of equal strength, one branch per strength";
        internal static string ConcurrentSolve() => "Solve on several threads";
        internal static string SolveModelChangeOff() => "Use the field's full strength";
        internal static string SolveModelChangeOn() => "Use the field's strength in the rectangle's plane";
        internal static string TriangleToString() => "Cell TL {0}, TR {1}, BL {2}, BR {3}";
    }
}

namespace RenreTor.Properties
{
    internal partial class Resources
    {
        internal static Bitmap StrengthLines => IconPlaceholder.Blank();
    }
}

namespace TalvaRel
{
    public partial class Tools_EvenMesh
    {
        internal static string AnchorDefault => "Search distance from input";
        internal static string MinSearch => "Search distance {0:0.###} (4 x shortest edge)";
    }
}

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap Soldalix_Anchor_Curve => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap Soldalix => RenreTor.IconPlaceholder.Blank();
    }
}
