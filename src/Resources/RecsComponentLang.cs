// String table (ComponentLang, CCategory), icons (CBitmap) and licence check (CHelper, CData) of the
// RenreTor.Recs diamond subdivision and side-moving components; strings and icons of the rectangle
// deconstruction and offset (ConstMy, Resource1).
using System.Drawing;

namespace RenreTor.Recs
{
    internal static partial class CCategory
    {
        internal static string _0XD83E => "RenreTor";
        internal static string _0X339C => "Rectangle";
    }

    internal static partial class ComponentLang
    {
        internal static string _0X339C => "Rectangle";
        internal static string _0X3FA6 => "No RenreTor licence was found.";
        internal static string _0X3F8F => "The input is no rectangle (a closed polyline of four sides), or a count is less than 2.";

        // Rectangle Diamond Subdivide
        internal static string _0X3F8E => "Rectangle Diamond Subdivide";
        internal static string _0X3F97 => "RecDiamond";
        internal static string _0X3F94 => "Divides a rectangle or a surface into U by V diamonds.";
        internal static string _0X5748 => "75a86843-d164-471d-a144-09d691dc6c12";
        internal static string _0X3F90 => "Rectangle Or Surface";
        internal static string _0X33CF => "A rectangle (closed polyline of four sides) or a surface";
        internal static string _0X3FA5 => "Count";
        internal static string _0X3FA4 => "U";
        internal static string _0X3FA2 => "V";
        internal static string _0X3F96 => "Divisions along U; diamonds take two";
        internal static string _0X3FA3 => "Mesh";
        internal static string _0X3F9B => "The diamond mesh, with the half diamonds along the border";
        internal static string _0X3F93 => "Diamonds";
        internal static string _0X3FA9 => "D";
        internal static string _0X3F99 => "The whole diamonds as closed polylines";
        internal static string _0X0BAC => "Points";
        internal static string _0X33D0 => "The grid points whose U and V indices add up to an odd number";
        internal static string _0X33D2 => "The geometry is neither a surface nor a curve.";

        // Rectangle Move One Side
        internal static string _0X3F8C => "Rectangle Move One Side";
        internal static string _0X3F98 => "RecMoveSide";
        internal static string _0X3F87 => "Moves one side of a rectangle by a vector.";
        internal static string _0X3F8A => "1d68b4cb-0131-44c3-86d2-3e01c38ce912";
        internal static string _0X3F8D => "Rectangle";
        internal static string _0X0BB5 => "Vector";
        internal static string _0X0DAB => "The motion of the side";
        internal static string _0X33B4 => "Side";
        internal static string _0X33CB => "The side to move: 0 to 3, counted modulo 4";
    }

    internal static partial class CBitmap
    {
        internal static Bitmap _0X1200 => IconPlaceholder.Blank();
        internal static Bitmap _0X1207 => IconPlaceholder.Blank();
    }

    /// <summary>
    /// The licence check. There is no licence to be had for this plug-in, so the check never finds one and
    /// the licence is never valid.
    /// </summary>
    internal static partial class CHelper
    {
        internal static void Check() => CData.nv = true;
    }

    internal static partial class CData
    {
        /// <summary>True when no valid licence was found.</summary>
        internal static bool nv;
    }
}

namespace RenreTor
{
    internal static partial class ConstMy
    {
        internal static string Sub0_Recs => "Rectangle";
    }

    internal static partial class Resource1
    {
        internal static Bitmap DeconstructRectangle => IconPlaceholder.Blank();
        internal static Bitmap OffsetRec => IconPlaceholder.Blank();
    }
}
