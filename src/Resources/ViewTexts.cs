// String tables, icons and start-up hooks of the view and image components: BmpToJpeg, FaceToScreen,
// the clipping image parameter, PanoramaView and the tag overlay.
using System.Drawing;

namespace RenreTor.Rh
{
    internal static partial class SR
    {
        internal const string BmpToJpeg_0_Title = "Bmp To Jpeg";
        internal const string BmpToJpeg_0_Nickname = "Bmp2Jpg";
        internal const string BmpToJpeg_0_Component = "7f0e75b3-4d75-43a8-843c-449d3083f921";
        internal const string FolderPath = "Folder";
        internal const string FolderPathNickname = "F";
        internal const string RunBakeToJpeg = "Convert";
        internal const string MoveBitMapToBackup = "Backup";
        internal const string MoveBitMapToBackupNickname = "B";
        internal const string MoveBitMapToBackupDescription = "Move the converted bitmaps into a backup folder instead of deleting them";
        internal const string Bmp = "*.bmp";
        internal const string BitmapBackup = "BitmapBackup";
        internal const string Dotjpg = ".jpg";
        internal const string Converted = " converted";
        internal const string IsReadyToConvert = " ready to convert";
    }

    internal static partial class Strings
    {
        internal static string ComponentName() => "Clipping Image";
        internal static string ComponentTypeName() => "Image";
        internal static string ComponentDescription() => "Holds a capture of the active Rhino view (double-click) or an image file dropped on it; gives its nickname.";
        internal static string Category() => "RenreTor";
        internal static string SubCategory() => "Display";
        internal static string ComponentGuid() => "973b4203-1458-4a50-b867-3d93bddb612b";
        internal static string EmptyNickName() => "Empty";
        internal static string FileNickName() => "Image File";
        internal static string StartupError() => "The plug-in failed to start.";
        internal static string RecoverViewLabel() => "Recover view";
        internal static string ResetImageLabel() => "Reset image";
        internal static string PasteImageLabel() => "Paste from clipboard";
        internal static string NoClipboardImage() => "The clipboard holds no image.";
        internal static string EmptyImageDescription() => "No image.";
        internal static string ImageDescriptionFormat() => "An image of {0} x {1} pixels.";
        internal static string MissingFilePrefix() => "File ";
        internal static string MissingFileSuffix() => " does not exist.";
        internal static string ImageExtension1() => ".jpg";
        internal static string ImageExtension2() => ".png";
        internal static string ImageExtension3() => ".tif";
        internal static string ImageExtension4() => ".tiff";
        internal static string ImageExtension5() => ".bmp";
        internal static string RecoverViewTooltipTitle() => "Recover view";
        internal static string RecoverViewTooltipText() => "Double-click to set the active viewport back to the view of the capture.";
        internal static string DropImageHint() => "Double-click to capture the view, or drop an image file";
        internal static string ImageKey() => "Image";
        internal static string ParallelProjectionKey() => "ParallelProjection";
        internal static string DirectionLockedKey() => "DirectionLocked";
        internal static string UpLockedKey() => "UpLocked";
        internal static string CameraAngleKey() => "CameraAngle";
        internal static string CameraPointsKey() => "CameraPoints";
        internal static string FrustumKey() => "Frustum";
    }

    /// <summary>The plug-in's start-up: it has nothing to load that could fail.</summary>
    internal static partial class Startup
    {
        internal static void Initialize() => StartupState.HasError = false;
    }

    internal static partial class StartupState
    {
        internal static bool HasError { get; set; }
    }

    internal static partial class triadphoto
    {
        internal static Bitmap load_dark_icon24() => IconPlaceholder.Blank();
    }
}

namespace RenreTor.Rh.Resources
{
    internal static partial class Resource
    {
        internal static Bitmap BmpToJpeg => IconPlaceholder.Blank();
    }
}

namespace RenreTor.cs
{
    internal static partial class Resource
    {
        internal static string FaceToScreenTitle => "Face To Screen";
        internal static string FaceToScreenDesc => "Turns the selected Rhino objects about their centres to face the camera while the view turns.";
        internal static string ToggleColouringInputTitle => "Enable";
        internal static string ToggleColouringInputDesc => "True turns the selected objects to the camera, false puts them back";
        internal static string ThrottleIntputTitle => "Throttle";
        internal static string ThrottleIntputDesc => "Seconds between two turns";
        internal static string ErrorParamsIsNull => "No geometry selected";
        internal static string MessageIsOn => "{0} objects";
        internal static string MessageIsOff => "Off";
        internal static string FaceToScreenGUID => "a51d4f16-f7ee-430b-ad57-919755a95bfc";
        internal static Bitmap FaceToScreenIcon => IconPlaceholder.Blank();
    }
}

namespace RenreTor
{
    internal static partial class ConstMy
    {
        internal static string FontName => "Arial";
    }
}

namespace CurveCrafterHopPlugin
{
    internal static partial class Language
    {
        internal static string PanoramaView => "Panorama View";
        internal static string PanoramaViewGUID => "9939e297-a21d-4540-aff9-1afd0a3605ce";
        internal static string Subcategory_Surface => "Surface";
        internal static string SrcPoint => "Centre";
        internal static string SrcPointDescription => "The centre the panorama is seen from (its height is ignored)";
        internal static string Radius => "Radius";
        internal static string RadiusDescription => "Objects whose centres lie within this distance of the centre are unrolled; 0 takes every object";
        internal static string StartPoint => "Start";
        internal static string Length => "Length";
        internal static string LengthDescription => "Length of the unrolled panorama; 0 takes the circumference";
        internal static string Geometry => "Geometry";
        internal static string Colors => "Colours";
        internal static string PlaneLocationEditing => "Editing";
        internal static string PlaneLocationEdited => "Final";
        internal static string OnlyChangePlaneLocation => ", no radius";
        internal static string SearchRadius => ", in radius";
        internal static string ObjectsInRange => ", objects found";
        internal static string CylindricalRadiusIs0 => "The radius of the panorama cylinder is 0.";
        internal static string ChangeEditState => "Editing / final";
        internal static string ApplyToTableObject => "Add the unrolled objects to the Rhino document";
        internal static string TheFaceCannotBeConvertedAtTheOriginPoint => "A face through the centre cannot be unrolled.";
    }
}

namespace TalvaRel
{
    internal static partial class Resources_Developer
    {
        internal static Bitmap T20_PanoramaView => RenreTor.IconPlaceholder.Blank();
    }
}

namespace a
{
    internal static partial class ar
    {
        /// <summary>The key of a grid cell from its three indices.</summary>
        internal static string 촠쵵() => "{0};{1};{2}";
    }
}
