// String table (TalvaRel.Resources.MyLanguage) and icons of the TalvaRel curve components.
using System.Drawing;

namespace TalvaRel.Resources
{
    internal static partial class MyLanguage
    {
        internal static string Category => "RenreTor";
        internal static string SubCategory1_Surface => "Curve";

        // Divide Curve From Mid By Plane
        internal static string DivideCurveFromMidByPlane_Name => "Divide Curve From Mid By Plane";
        internal static string DivideCurveFromMidByPlane_NickName => "DivMidPln";
        internal static string DivideCurveFromMidByPlane_Description => "Divides a curve by a length both ways from where a plane cuts it, with a plane perpendicular to the curve at each point.";
        internal static string DivideCurveFromMidByPlane_Input2Name => "Plane";
        internal static string DivideCurveFromMidByPlane_Input2NickName => "P";
        internal static string DivideCurveFromMidByPlane_Input2Description => "The plane that cuts the curve once";
        internal static string PlanePosInterval_Name => "Length";
        internal static string PlanePosInterval_NickName => "L";
        internal static string PlanePosInterval_Description => "The distance between division points";
        internal static string DivideCurveFromMidByPlane_Output1Name => "Planes";
        internal static string DivideCurveFromMidByPlane_Output1Description => "Planes perpendicular to the curve at the division points";
        internal static string DivideCurveFromMidByPlane_Output2Name => "Parameters";
        internal static string InputNullError => "The curve or the plane is missing, or the length is not positive.";
        internal static string IntervalError => "The plane must cut the curve exactly once.";
        internal static string DivideCurveFromMidByPlane_Guid => "0c44c379-1877-45b9-be8e-84e7ff48db60";

        // Shrink And Extend Curve
        internal static string ShrinkAndExtendC_Name => "Shrink And Extend Curve";
        internal static string Shrink_and_Extend_Description => "Trims a curve at its ends by positive lengths and extends it by negative ones.";
        internal static string Startpoint_Name => "Start";
        internal static string ShrinkCurveStart_Description => "Length to trim at the start (a negative length extends)";
        internal static string Endpoint_Name => "End";
        internal static string ShrinkCurveEnd_Description => "Length to trim at the end (a negative length extends)";
        internal static string ShrinkAndExtendC_Guid => "7e41bde0-671b-4f98-8bdf-efda9e052ad9";
    }

    internal static partial class MyImportance
    {
        internal static Bitmap ConvertLine => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap Shrink => RenreTor.IconPlaceholder.Blank();
    }
}
