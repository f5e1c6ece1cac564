// String table and icons of the TalvaRel filter components (WR_Resource1).
using System.Drawing;

namespace TalvaRel
{
    internal static partial class WR_Resource1
    {
        internal static string WRCategory0 => "RenreTor";
        internal static string SubCategory4 => "Filter";

        internal static string FbLength_Title => "Filter By Length";
        internal static string FbLength_Description => "Keeps the curves whose length lies between Min and Max, with the matching items of the data list.";
        internal static string FbLength_Guid => "bce8caae-347c-49be-b22f-d2c0a45f7b50";
        internal static string Param_InputParam => "Curves";
        internal static string CvPerim_InputParam => "The curves to filter by length";
        internal static string InputParam_Min => "Min";
        internal static string CvPerim_InputParam2 => "The shortest length kept";
        internal static string InputParam_Max => "Max";
        internal static string CvPerim_InputParam1 => "The longest length kept (0 or less: no upper bound)";
        internal static string Param_InputPram2 => "Data";
        internal static Bitmap FilterByLengthComponentIcon => RenreTor.IconPlaceholder.Blank();
    }
}
