// String table (ARCHIVE), icons and licence check of the RenreTor.Recs side-removal and subdivision
// components (Remove Bottom/Left/Top Side, Rectangle Subdivide).
using System.Drawing;

namespace RenreTor.Components
{
    internal static partial class ARCHIVE
    {
        internal static string Category() => "RenreTor";
        internal static string SubCategory() => "Rectangle";
        internal static string NoticeMessage() => "No RenreTor licence was found.";

        internal static string RecParam() => "Rectangle";
        internal static string AlignParam() => "Align";
        internal static string ToVertical() => "Turn the rectangle so that its lowest side comes first";

        internal static string RemoveBottomName() => "Remove Bottom Side";
        internal static string RemoveBottomNickname() => "RecNoBottom";
        internal static string RemoveBottomRectangle() => "Open Rectangle";
        internal static string RemoveBottomLine() => "Bottom Side";
        internal static string RemoveBottomGuid() => "d08fb09f-e684-4c6c-b1a4-35729f33aabb";

        internal static string RemoveLeftName() => "Remove Left Side";
        internal static string RemoveLeftNickname() => "RecNoLeft";
        internal static string RemoveLeftRectangle() => "Open Rectangle";
        internal static string RemoveLeftLine() => "Left Side";
        internal static string RemoveLeftGuid() => "f6ebb1b4-eff5-4377-b298-e32f2e6b6598";

        internal static string RemoveTopName() => "Remove Top Side";
        internal static string RemoveTopNickname() => "RecNoTop";
        internal static string RemoveTopRectangle() => "Open Rectangle";
        internal static string RemoveTopLine() => "Top Side";
        internal static string RemoveTopGuid() => "a7187da6-f147-428d-ac3a-0a57a33e3b1d";

        internal static string SubdivideName() => "Rectangle Subdivide";
        internal static string SubdivideNickname() => "RecSub";
        internal static string SubdivideDescription() => "Divides a rectangle into U by V cells.";
        internal static string SubdivideGuid() => "fb8aba0f-8dd1-4e6e-afd5-22414bf671c6";
        internal static string RecCurveParam() => "Rectangle";
        internal static string RecCurveDescription() => "The rectangle to divide";
        internal static string UCountParam() => "U Count";
        internal static string UCountDescription() => "The number of cells along the first side";
        internal static string VCountParam() => "V Count";
        internal static string VCountDescription() => "The number of cells along the second side";
        internal static string CellsTreeParam() => "Cells";
        internal static string CellsTreeDescription() => "The cells, one branch for each row";
    }

    internal static partial class Resources
    {
        internal static Bitmap RemoveBottomIcon() => IconPlaceholder.Blank();
        internal static Bitmap RemoveLeftIcon() => IconPlaceholder.Blank();
        internal static Bitmap RemoveTopIcon() => IconPlaceholder.Blank();
        internal static Bitmap SubdivideIcon() => IconPlaceholder.Blank();
    }

    /// <summary>
    /// The licence check. There is no licence to be had for this plug-in, so the check never finds one and
    /// the licence is never valid.
    /// </summary>
    internal static partial class HandlerAssembly
    {
        internal static void Initialize() => EncryptionManager.nv = true;
    }

    internal static partial class EncryptionManager
    {
        /// <summary>True when no valid licence was found.</summary>
        internal static bool nv;
    }
}
