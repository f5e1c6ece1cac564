// String table, icons and update check of the CurveCrafter curve components.
using System.Drawing;

namespace CurveCrafterHopPlugin
{
    internal static partial class Language
    {
        internal static string category_Curve => "RenreTor";
        internal static string subcategory_Curve => "Curve";
        internal static string subcategory_Vector => "Vector";

        internal static string param_l01_name_Curve => "Curve";
        internal static string param_l01_nickname_Curve => "C";
        internal static string param_l04_name_Plane => "Plane";
        internal static string param_l11_name_Curve => "Curves";
        internal static string param_o03_name_t => "Parameters";

        // Curve Charge
        internal static string name_CurveCharge => "Curve Charge";
        internal static string param_l08_name_Charge => "Charge";
        internal static string param_l09_name_Decay => "Decay";
        internal static string param_l10_name_Divide => "Divide";
        internal static string param_l10_description_Divide => "Number of point charges along the curve; 0 charges the whole curve";
        internal static string param_o03_name_Field => "Field";
        internal static string param_o04_description_Field => "The charge field of the curve";

        // Curve Plane Intersect
        internal static string name_CurvePlane => "Curve Plane Intersect";
        internal static string nickname_CurvePlane => "CrvPln";
        internal static string introduction_CurvePlane => "Moves each plane's origin to the nearest point where the curves cross it.";
        internal static string param_l07_description_Curves => "The curves that cut the planes";
        internal static string param_l08_name_IsIgnoreNull => "Keep Misses";
        internal static string param_l08_description_IsIgnoreNull => "Keep the planes no curve crosses (their origin is unset)";
        internal static string param_o01_name_bPoints => "Planes";
        internal static string param_o01_name_bPlane => "The planes moved to the crossing points";

        // Curves Region
        internal static string name_CurvesRegion => "Curves Region";
        internal static string nickname_CurvesRegion => "CrvReg";
        internal static string introduction_CurvesRegion => "Trims or extends a ring of curves at their corners so that they bound one region.";
        internal static string param_o01_name_Crv => "Curves";
        internal static string warn_CreateRountCorner => "A corner could not be made between two of the curves.";

        // Divide Curve Evenly
        internal static string name_DivideCurveEvenly => "Divide Curve Evenly";
        internal static string nickname_DivideCurveEvenly => "DivEven";
        internal static string introduction_DivideCurveEvenly => "Divides a curve into equal segments as near as possible to a length, with a plane at each point.";
        internal static string param_l04_name_LenFD => "Length";
        internal static string param_l06_name_IsBoth => "Upright";
        internal static string param_l06_description_IsBoth => "True: the planes stand upright across the curve; false: they follow the curve's slope";
        internal static string param_o01_name_Num => "Count";
        internal static string param_o05_nickname_Num => "N";
        internal static string param_o02_name_Pt => "Points";
        internal static string param_o06_nickname_Pt => "P";
        internal static string param_o04_name_Planes => "Planes";
        internal static string info_OuterVerticalCurve => "The curve runs vertically at a point: a horizontal plane is used there.";
        internal static string info_HorizontalCurve => "Upright";
        internal static string info_FreeCurve => "Free";
    }

    internal static partial class IconManager
    {
        internal static Bitmap GetCurveCharge() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap GetCurvePlaneIntersect() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap GetCurvesRegion() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap GetDivideCurveEvenly() => RenreTor.IconPlaceholder.Blank();
    }
}
