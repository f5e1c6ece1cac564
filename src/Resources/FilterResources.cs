// Strings and icons of the RenreTor.Filter components in the RenreTor.Properties.Resources table.
using System.Drawing;

namespace RenreTor.Properties
{
    internal partial class Resources
    {
        internal static string TabName => "RenreTor";
        internal static string PanelName => "Filter";
        internal static string EmptyText => "";

        internal static string FilterClosed_3_Name => "Filter Closed";
        internal static string FilterCurveLength_Curves_Name => "Curves";
        internal static string FilterClosed_3_True => "Closed";
        internal static string FilterClosed_3_False => "Open";
        internal static string Filter_3_Guid => "b2a5fe60-2026-4a70-93c4-5d198a80179c";
        internal static Bitmap ClosedFilter_3 => IconPlaceholder.Blank();

        internal static string GroupByComponent_name => "Group By";
        internal static string GroupByComponent_description => "Puts the data into branches, one branch for each distinct key.";
        internal static string representative_Data => "Data";
        internal static string groupby_Data => "Keys";
        internal static string GroupByError => "Data and Keys must hold the same number of items.";
        internal static string GroupByComponent_GUID => "7239402c-b758-4ed5-bdcb-a2cedf82b043";
        internal static Bitmap GroupByIcon => IconPlaceholder.Blank();

        internal static string CreateCurvedRegion_Name => "Get Curve Region";
        internal static string CreateCurvedRegion_NickName => "CrvRegion";
        internal static string CreateCurvedRegion_Description => "Makes a region from a curve flattened to the XY plane: a point is within it when it lies within the tolerance of the curve.";
        internal static string CreateCurvedRegion_Curves_Name => "Curve";
        internal static string CreateCurvedRegion_Curves_tole => "Tolerance";
        internal static string CreateCurvedRegion_Creates => "Region";
        internal static string WithinCurve_Guid => "0b2e9268-042c-4645-aa14-16ef1eb86346";
        internal static Bitmap WithinCurve => IconPlaceholder.Blank();

        internal static string CenterFilter_name => "Plane Filter";
        internal static string CenterFilter_nickname => "PlnFilter";
        internal static string Filtered_name => "Geometry";
        internal static string Filtered_description => "The items to sort by the side of the plane their centre lies on";
        internal static string Plane_name => "Plane";
        internal static string PlaneFilter_Falses => "Above";
        internal static string PlaneFilter_Falses_Des => "The items whose centre lies above the plane (on the side its normal points to)";
        internal static string PlaneFilter_Trues => "Below";
        internal static string PlaneFilter_Trues_Des => "The items whose centre lies on or below the plane";
        internal static string PlaneFilter_Guid => "f79f96d0-862b-4204-9157-adc754113f9a";
        internal static Bitmap UpwardFilter => IconPlaceholder.Blank();
    }
}
