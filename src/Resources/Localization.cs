// String table and icons of the RenreTor.Sets components.
using System.Drawing;

namespace RenreTor.Localization
{
    internal static partial class Texts
    {
        internal static string Category() => "RenreTor";
        internal static string SubCategory() => "Sets";
        internal static string NewVersionMessage() => "A newer version of RenreTor is available.";

        internal static string Geometry() => "Geometry";
        internal static string Plane() => "Plane";
        internal static string Seed() => "Seed";
        internal static string ListName() => "List";
        internal static string ListNickName() => "L";
        internal static string ListDescription() => "The data to pair";

        internal static string DistributeArrayXName() => "Distribute Array X";
        internal static string DistributeArrayXNickName() => "DistX";
        internal static string DistributeArrayXDescription() => "Shrinks the geometry along the plane's X axis and repeats it Count times across its own width.";
        internal static string DistributeArrayXId() => "1d79cde8-94a7-4022-8d01-82f76e0f92ac";
        internal static string CountX() => "Count X";
        internal static string CountXNickName() => "X";

        internal static string DistributeArrayYName() => "Distribute Array Y";
        internal static string DistributeArrayYNickName() => "DistY";
        internal static string DistributeArrayYDescription() => "Shrinks the geometry along the plane's Y axis and repeats it Count times across its own depth.";
        internal static string DistributeArrayYId() => "f70d54d6-491f-429b-b80f-aa39b5d955d1";
        internal static string CountY() => "Count Y";
        internal static string CountYNickName() => "Y";

        internal static string DistributeArrayZName() => "Distribute Array Z";
        internal static string DistributeArrayZNickName() => "DistZ";
        internal static string DistributeArrayZDescription() => "Shrinks the geometry along the plane's Z axis and repeats it Count times across its own height.";
        internal static string DistributeArrayZId() => "eafe0275-2a8f-464c-a068-17f7ee7e28a5";
        internal static string CountZ() => "Count Z";
        internal static string CountZNickName() => "Z";

        internal static string EveryTwoName() => "Every Two";
        internal static string EveryTwoWarning() => "A branch holds fewer than two items, so it gives no pairs.";
        internal static string EveryTwoId() => "f5b03aba-fc42-4130-a67d-811d8c13577d";

        internal static string FillFromSourceName() => "Fill From Source";
        internal static string FillFromSourceNickName() => "Fill";
        internal static string FillFromSourceDescription() => "For every target item, picks a random item of the source list (seeded).";
        internal static string FillFromSourceId() => "81b23b22-dbd0-4ada-ac01-dbd64f14c8e7";
        internal static string TargetName() => "Target";
        internal static string TargetNickName() => "T";
        internal static string TargetDescription() => "The items to fill; one value is picked for each";
        internal static string SourceName() => "Source";
        internal static string SourceNickName() => "S";
        internal static string SourceDescription() => "The values to pick from";
        internal static string ValueName() => "Value";
        internal static string ValueDescription() => "The values picked from the source";
    }

    internal static partial class Sources
    {
        internal static Bitmap WidthAreaDistribute() => IconPlaceholder.Blank();
        internal static Bitmap HeightDistribute() => IconPlaceholder.Blank();
        internal static Bitmap VerticalDistribute() => IconPlaceholder.Blank();
        internal static Bitmap EveryTwoSrc() => IconPlaceholder.Blank();
        internal static Bitmap RandomSrc() => IconPlaceholder.Blank();
    }

    /// <summary>
    /// The check for a newer plug-in release. No release feed is reachable from this plug-in, so the
    /// check never learns of a newer version.
    /// </summary>
    internal static partial class PluginVersion
    {
        internal static void Check() => GhEnv.AboutPluginVersion = false;
    }

    internal static partial class GhEnv
    {
        internal static bool AboutPluginVersion { get; set; }
    }
}
