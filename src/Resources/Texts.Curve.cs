// String table (RenreTor.Localization.Texts) of the offset, projection and direction curve components,
// and their icons (RenreTor.Functions.PluginIcon).
using System.Drawing;

namespace RenreTor.Localization
{
    internal static partial class Texts
    {
        internal static string Name_Tab_Curve() => "Curve";
        internal static string Update() => "A newer version of RenreTor is available.";
        internal static string ComponentMessage_Empty() => "";

        internal static string Input_Curve() => "Curve";
        internal static string Input_Curves() => "The curves";
        internal static string Input_Plane() => "Plane";
        internal static string Input_Vector() => "Vector";

        // Offset Cap
        internal static string ComponentName_OffsetCap_4() => "Offset Cap";
        internal static string ComponentID_OffsetCap_4() => "32df4581-0d48-4411-ac51-79c365e42364";
        internal static string Input_Number() => "Distance";
        internal static string Input_StartMapping() => "Both Sides";
        internal static string Input_Culling() => "Loose";

        // Offset Inner
        internal static string ComponentName_OffsetInner_5() => "Offset Inner";
        internal static string ComponentID_OffsetInner_5() => "2de8f72c-edf3-412a-a5c6-63a4d719053c";
        internal static string Input_IlCurve() => "The curve to offset; a closed curve goes inwards";
        internal static string Input_OffsetValue() => "Distance";
        internal static string Input_InOff() => "D";
        internal static string Input_Initial_Instr() => "The offset distance; 0 gives the curve back";
        internal static string Input_Return() => "Offset Plane";
        internal static string Input_RePlane() => "The plane the offset is made in";
        internal static string Input_Result() => "Result";
        internal static string Output_Curves() => "Curves";

        // Offset Z
        internal static string ComponentName_OffsetZ_6() => "Offset Z";
        internal static string ComponentDescription_OffsetZ_6() => "Moves a curve by a vector, or by a distance along the normal of its plane.";
        internal static string ComponentID_OffsetZ_6() => "56a1f13e-e620-4298-aace-9531c90eb95e";
        internal static string Input_Scale() => "Scale";
        internal static string Output_Curve() => "Curve";

        // Project Curve Loose
        internal static string ComponentName_ProjectCurveLoose_13() => "Project Curve Loose";
        internal static string ComponentNickName_ProjectCurveLoose_13() => "PrjLoose";
        internal static string ComponentDescription_ProjectCurveLoose_13() => "Projects the control points of curves onto meshes and breps along a direction.";
        internal static string ComponentID_ProjectCurveLoose_13() => "7d25b194-ef27-4ec7-bc4f-1618e1098478";
        internal static string Input_Direction() => "The direction to project along";
        internal static string Input_Geometry() => "Geometry";
        internal static string Input_Geo() => "Geo";
        internal static string Input_Projection_Geometry() => "The meshes and breps to project onto";
        internal static string Input_CurveList() => "Curves";
        internal static string Input_ProjectedCurves() => "The projected curves";

        // Show Curve Direction
        internal static string ComponentName_SCD_14() => "Show Curve Direction";
        internal static string ComponentDescription_SCD_14() => "Previews curves with a point at their start and an arrow along their direction.";
        internal static string ComponentID_SCD_14() => "b1c4cbba-485f-4dc1-a547-45df6320cf51";
        internal static string Option_SCD() => "Length=20, PointSize=3, Thickness=1";
        internal static string Option_SCD_Length() => "LENGTH";
        internal static string Option_SCD_PointSize() => "POINTSIZE";
        internal static string Option_SCD_CurveThickness() => "THICKNESS";
    }
}

namespace RenreTor
{
    internal static partial class Functions
    {
        internal static partial class PluginIcon
        {
            internal static Bitmap OffsetCap() => IconPlaceholder.Blank();
            internal static Bitmap OffsetInner() => IconPlaceholder.Blank();
            internal static Bitmap OffsetZ() => IconPlaceholder.Blank();
            internal static Bitmap ProjectCurveLoose() => IconPlaceholder.Blank();
            internal static Bitmap ShowCurveDir() => IconPlaceholder.Blank();
        }
    }
}
