// Strings and icons of the RenreTor.Trans shear components (Plane Shear Transform, Rectangle Shear
// Transform) in the RenreTor.Sockets tables.
using System.Drawing;

namespace RenreTor.Sockets
{
    internal static partial class Common
    {
        internal static string Trans_PlaneShearTransfo => "Plane Shear Transform";
        internal static string Trans_PlaneShearTransfoDesc => "Maps a plane onto another, sheared so that a point off the first plane lands on a point off the second; two optional points scale the plane's X and Y.";
        internal static string Trans_GUID_PlaneShearTransfo => "92387f80-a776-4b20-815a-7559243452fb";
        internal static string Trans_PlaneShearTransfo_inPlaneFrom => "Plane From";
        internal static string Trans_PlaneShearTransfo_inPlaneFromDesc => "The plane to map from";
        internal static string Trans_PlaneShearTransfo_inPlaneFromPoint => "Point From";
        internal static string Trans_PlaneShearTransfo_inPlaneFromPointDesc => "A point off the first plane";
        internal static string Trans_PlaneShearTransfo_inPlaneFromPointDirection => "Scale From";
        internal static string Trans_PlaneShearTransfo_inPlaneFromPointDirectionDesc => "Optional: a point on the first plane whose X and Y, with Scale To, give the scale";
        internal static string Trans_PlaneShearTransfo_inPlaneTo => "Plane To";
        internal static string Trans_PlaneShearTransfo_inPlaneToDesc => "The plane to map onto";
        internal static string Trans_PlaneShearTransfo_inPlaneToPoint => "Point To";
        internal static string Trans_PlaneShearTransfo_inPlaneToPointDesc => "The point Point From lands on";
        internal static string Trans_PlaneShearTransfo_inPlaneToPointDirection => "Scale To";
        internal static string Trans_PlaneShearTransfo_inPlaneToPointDirectionDesc => "Optional: the point on the second plane that Scale From's X and Y are scaled to";

        internal static string Trans_XformShear => "Rectangle Shear Transform";
        internal static string Trans_XformShearDesc => "The shear that maps one rectangle onto another: corner onto corner, sides onto sides, and the first rectangle's normal onto a direction.";
        internal static string Trans_GUID_XformShear => "f3cc8532-04a0-4d53-a06b-5106f695bebb";
        internal static string Trans_XformShear_inCurveFrom => "Rectangle From";
        internal static string Trans_XformShear_inCurveFromDesc => "The rectangle to map from";
        internal static string Trans_XformShear_inCurveTo => "Rectangle To";
        internal static string Trans_XformShear_inCurveToDesc => "The rectangle to map onto";
        internal static string Trans_XformShear_inCurveDirection => "Direction";
        internal static string Trans_XformShear_inCurveDirectionDesc => "Where the first rectangle's unit normal goes; the second rectangle's unit normal when empty";
    }

    internal static partial class Res
    {
        internal static Bitmap RenreTor_PlaneShearTransfo => IconPlaceholder.Blank();
        internal static Bitmap RenreTor_XformShear => IconPlaceholder.Blank();
    }
}
