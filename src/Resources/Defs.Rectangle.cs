// String table (RenreTor.Defs), icons (RenreTor.Properties.Resources), settings and start-up hook of the
// RenreTor rectangle components (Subdivide Side, To Surface, Split With Curve, Split With Plane), and
// the string table of Offset Rectangle Edge By Vector (RenreTor.Localization.Texts).
using System.Drawing;

namespace RenreTor
{
    internal static partial class Defs
    {
        internal static partial class Tabs
        {
            internal static string RenreTor => "RenreTor";
        }

        internal static partial class SubCategories
        {
            internal static string CurvePoint => "Rectangle";
            internal static string Curve => "Curve";
            internal static string Plane => "Plane";
            internal static string LabelBetaComponents => "Beta";
        }

        internal static partial class RecSubDivideSide
        {
            internal static string Name => "Rectangle Subdivide Side";
            internal static string Nickname => "RecSubSide";
            internal static string Description => "Divides two opposite sides of a rectangle into equal steps: the lines across and the strips between them.";
            internal static string Guid => "39cc0412-27fc-40a6-829a-495d7f4b0674";
            internal static string input_CRV => "Rectangle";
            internal static string input_steps => "Steps";
            internal static string input_stepsDesc => "The number of strips; at least 1";
            internal static string input_toggle => "Direction";
            internal static string input_toggleNickname => "D";
            internal static string input_toggleDesc => "True: divide the sides 0-3 and 1-2; false: divide the sides 0-1 and 3-2";
            internal static string output_dividedLines => "Lines";
            internal static string output_dividedRecs => "Strips";
            internal static string Warning_invlaidRectangle => "The curve is no rectangle (a closed polyline of four sides).";
        }

        internal static partial class RecToSrf
        {
            internal static string Name => "Rectangle To Surface";
            internal static string Nickname => "RecSrf";
            internal static string Description => "The surface with the rectangle's four corners.";
            internal static string Guid => "7bf7717b-40b9-4e52-ace9-46168a1f708e";
            internal static string input_CRV => "Rectangle";
            internal static string output_Srf => "Surface";
        }

        internal static partial class SplitRecWithCurve
        {
            internal static string Name => "Split Rectangle With Curve";
            internal static string Nickname => "SplitRecCrv";
            internal static string Description => "Splits a rectangle in two where a curve, projected onto a plane, crosses two opposite sides.";
            internal static string Guid => "387fd392-be16-4140-afad-4c59a2ad86a1";
            internal static string input_CRV => "Rectangle";
            internal static string input_RefCrv => "Cutter";
            internal static string input_RefPlane => "Projection Plane";
            internal static string output_1 => "Rectangle A";
            internal static string output_2 => "Rectangle B";
            internal static string Warning_invlaidRectangle => "The curve is no rectangle (a closed polyline of four sides).";
        }

        internal static partial class SplitRecWithPlane
        {
            internal static string Name => "Split Rectangle With Plane";
            internal static string Nickname => "SplitRecPln";
            internal static string Description => "Splits a rectangle in two where a plane crosses two opposite sides.";
            internal static string Guid => "cbb0d808-750e-4b68-b2df-855ac863a5d2";
            internal static string input_CRV => "Rectangle";
            internal static string input_Pln => "Plane";
        }
    }

    /// <summary>
    /// The developer abbreviations are added to Grasshopper's search when a component is placed; this build
    /// has none to add.
    /// </summary>
    internal static partial class AbbrevationUtils
    {
        internal static readonly DevAbbreviator devAbbreviator = new DevAbbreviator();

        internal sealed class DevAbbreviator
        {
            internal void AddAbbreviation() { }
        }
    }
}

namespace RenreTor.Properties
{
    /// <summary>The plug-in's user settings, at their defaults: beta components are not enabled.</summary>
    internal sealed partial class Settings
    {
        internal static Settings Default { get; } = new Settings();
        internal bool EnableBetaComponents2 => false;
    }

    internal partial class Resources
    {
        internal static Bitmap Offset_Rec_Edge_By_Vector => IconPlaceholder.Blank();
        internal static Bitmap RecSubDivideSide => IconPlaceholder.Blank();
        internal static Bitmap RecToSrf => IconPlaceholder.Blank();
        internal static Bitmap SplitRecWithCurve => IconPlaceholder.Blank();
        internal static Bitmap splitRecWithPlane => IconPlaceholder.Blank();
    }
}

namespace RenreTor.Localization
{
    internal static partial class Texts
    {
        internal static string Curve() => "Curve";
        internal static string Rectangle() => "The rectangle to offset";
        internal static string OffsetRecEdgeByVectorName() => "Offset Rectangle Edge By Vector";
        internal static string OffsetRecEdgeByVectorDescription() => "Moves the sides of a rectangle inwards by distances measured along a direction; gives the moved rectangle and the strips between.";
        internal static string OffsetRecEdgeByVectorGuid() => "679e9016-640c-484a-a0d6-dc79b3582b5d";
        internal static string OffsetX() => "Offset X";
        internal static string OffsetXNickname() => "X";
        internal static string OffsetXNegative() => "Offset -X";
        internal static string OffsetXNegativeNickname() => "-X";
        internal static string OffsetY() => "Offset Y";
        internal static string OffsetYNickname() => "Y";
        internal static string OffsetYNegative() => "Offset -Y";
        internal static string OffsetYNegativeNickname() => "-Y";
        internal static string Direction() => "Direction";
        internal static string DirectionDescription() => "The direction the offsets are measured along";
        internal static string OffsetRectangleDescription() => "The rectangle with its sides moved";
        internal static string FirstStrip() => "First Strip";
        internal static string FirstStripDescription() => "The strip between the rectangle and the moved one, when one side or two opposite sides move";
        internal static string SecondStrip() => "Second Strip";
        internal static string SecondStripDescription() => "The strip at the opposite side, when two opposite sides move";
    }
}
