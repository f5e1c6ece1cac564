// RenreTor's string table (a.ar) for the curve components, and their icons.
using System.Drawing;

namespace a
{
    internal static partial class ar
    {
        // Curve End
        internal static string 춌촺() => "Curve End";
        internal static string 춌촮() => "CrvEnd";
        internal static string 춌촭() => "Gives the end point of a curve.";
        internal static string 춌쵭() => "End";
        internal static string 춌춊() => "The end point of the curve";
        internal static string 춌촱() => "345ad0d4-0be4-4b18-8c43-f83659921f7a";

        // Curve Start
        internal static string 쵓촪() => "Curve Start";
        internal static string 쵓촷() => "CrvStart";
        internal static string 쵓쵒() => "Gives the start point of a curve.";
        internal static string 쵓촨() => "The start point of the curve";
        internal static string 쵓촕() => "9e00ddd0-66a5-4eaf-9c91-73e4c9f1cda0";

        // Deconstruct Circle
        internal static string 쵓쵨() => "Deconstruct Circle";
        internal static string 쵓춇() => "DeCircle";
        internal static string 쵓쵙() => "Circle";
        internal static string 쵓쵖() => "65ea30cc-667b-4fc9-ad65-4bee9383bb96";

        // Divide Curve From Mid
        internal static string 쵓촴() => "Divide Curve From Mid";
        internal static string 쵓춍() => "DivMid";
        /// <summary>
        /// For example, a length of 2 from the mid parameter puts points 2 units apart, walking
        /// toward both ends.
        /// </summary>
        internal static string 쵓쵲() => "Divides a curve by a length both ways from a parameter, with a plane perpendicular to the curve at each point.";
        internal static string 쵓쵢() => "Mid Parameter";
        internal static string 쵓쵀() => "t";
        internal static string 쵓쵾() => "The curve parameter the division starts from";
        internal static string 쵓촗() => "Length";
        internal static string 쵪쵒() => "L";
        internal static string 쵓촩() => "The distance between division points";
        internal static string 쵓쵆() => "Planes";
        internal static string 쵓쵄() => "Planes perpendicular to the curve at the division points";
        internal static string 쵓쵿() => "Parameters";
        /// <summary>
        /// Shared by both failing cases: a missing curve and a length of zero or less.
        /// </summary>
        internal static string 쵓촵() => "The curve is missing or the length is not positive.";
        internal static string 쵓쵍() => "cc571764-43a4-40a6-9771-bc4e6bf2f4a2";

        // Extend Lines
        internal static string 쵓총() => "Extend Lines";
        internal static string 쵓쵅() => "ExtLn";
        internal static string 쵓촥() => "Extends or trims lines, seen in a plane, to the nearest boundary curves on both sides.";
        internal static string 쵪촸() => "Lines";
        internal static string 쵓촙() => "Boundaries";
        internal static string 쵓최() => "The curves the lines run to";
        internal static string 쵓촎() => "The plane lines and boundaries are seen in";
        internal static string 쵓촻() => "Keep End";
        internal static string 쵓쵟() => "E";
        /// <summary>
        /// This flag is only consulted when a single boundary crosses the line. With boundaries on
        /// both sides it has no say.
        /// </summary>
        internal static string 쵓쵗() => "When a single boundary crosses a line: keep the part after it (true) or before it (false)";
        internal static string 쵓촰() => "To boundaries";
        internal static string 쵓쵹() => "663ceefb-0908-4937-a034-38efabec187c";

        // Extend Line To Plane
        internal static string 쵓촸() => "Extend Line To Plane";
        internal static string 쵓춉() => "ExtPln";
        /// <summary>
        /// The line runs through the curve's start and end points, so a bent curve extends along
        /// its chord, not along its own path.
        /// </summary>
        internal static string 쵓촼() => "Moves the end of the line through a curve's end points to where it meets a plane.";
        internal static string 쵓쵮() => "The curve whose end points give the line";
        internal static string 쵓쵊() => "The plane to reach";
        internal static string 쵓촖() => "The line from the curve's start to the plane";
        internal static string 쵪쵉() => "Point";
        internal static string 쵓쵌() => "Where the line meets the plane";
        internal static string 쵓춋() => "04af443f-de98-4b45-b75f-13de6661a65d";

        // Roof Lines (corner bisectors of an outline)
        internal static string 쵣촪() => "Roof Lines";
        internal static string 쵣촷() => "RoofLn";
        /// <summary>
        /// The outline must be closed and planar. The non-planar case has its own message below.
        /// </summary>
        internal static string 쵣쵒() => "Bisects the corners of a closed planar outline and finds where the bisectors meet, as the lines of a hip roof.";
        internal static string 쵉촤() => "Tolerance";
        internal static string 쵣촨() => "Lines";
        internal static string 쵣촕() => "Roof";
        internal static string 쵣쵨() => "The outline is not planar.";
        internal static string 쵣춇() => "44142533-9607-4cb6-bd59-726f486d257d";

        // Direction of a curve (GeometryConvert.TryGetDirection)
        internal static string 촠춃() => "No direction is given.";
        internal static string 촠쵬() => "The direction vector is zero or invalid.";
        internal static string 촠촽() => "The distance is zero: nothing moves.";
        internal static string 촠촦() => "The curve has no plane whose normal could give the direction.";
        internal static string 촠촬() => "The direction must be a vector or a number.";
    }
}

namespace RenreTor.Shared
{
    internal static partial class Resources
    {
        /// <summary>
        /// Resources is partial across several files here, so every member name must stay unique
        /// among all its parts.
        /// </summary>
        internal static Bitmap End() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap Start() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap circle() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap DivideCurveFromMid() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap extend() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap Line() => RenreTor.IconPlaceholder.Blank();
    }

    internal static partial class ComponentIcons
    {
        internal static Bitmap RoofLines() => RenreTor.IconPlaceholder.Blank();
    }
}
