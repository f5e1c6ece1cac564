// String table, ids, icons and hooks of the block preview and block transform components.
using System.Drawing;

namespace RenreTor.Block
{
    internal static partial class Texts
    {
        internal const string Input_BlockCache = "Block";
        internal const string Input_BlockCache_NN = "B";
        internal const string Input_BlockCache_Description = "A block definition or a block instance";
        internal const string Output_Breps = "Geometry";
        internal const string Output_Breps_NN = "G";
        internal const string Output_Breps_Description = "The geometry of the block, placed as the instance is";
        internal const string Output_Plane = "Plane";
        internal const string Output_Plane_NN = "P";
        internal const string Output_Plane_Description = "The plane of the block";
        internal const string Menu_Gizmo = "Gizmo";
        internal const string Menu_Preview = "Preview";
        internal const string Font_Display = "Arial";
        internal const string Mark_ScaleFormat = "x{0:0.###}";
        internal const string JSON_Length = "ArrowLength";
        internal const string JSON_EdgeWidth = "BoundaryWidth";
        internal const string JSON_EdgeLength = "EdgeWidth";

        internal const string Input_Block = "Block";
        internal const string Input_Transform = "Transform";
        internal const string Input_Coplanar = "Coplanar";
        internal const string Input_Coplanar_NN = "C";
        internal const string Input_Coplanar_Description = "Place the block by its transformed plane only (no scale or shear)";
        internal const string Member_Coplanar = "Coplanar";
        internal const string Count_BlockComponent = "";
        internal const string Modify_Complete = " blocks transformed";
    }

    internal static partial class ARGB2
    {
        internal const string OOO = "RenreTor";
        internal static string BlockPreview() => "Block";
        internal static string DimensionPreview() => "PrevBlock";
    }

    internal static partial class Messages
    {
        internal static string InvalidInputMessage() => "The input is not a block instance.";
        internal static string PlugInRequestMessage() => "This component needs a newer release of RenreTor.";
    }

    internal static partial class Default
    {
        internal const string Message = "Block";
    }

    internal static partial class Images
    {
        internal static Bitmap Preview => IconPlaceholder.Blank();
        internal static Bitmap TransformBlock => IconPlaceholder.Blank();
    }

    internal static partial class GUID
    {
        internal const string Preview = "111544e7-1a3d-49e9-8c67-1a3594ea54fd";
        internal const string TransformBlock = "e5e4de6d-f5bc-4752-8de3-94f2afdf138b";
    }

    /// <summary>The startup hook that registers the components' texts; they are built in, so it has nothing to add.</summary>
    internal static partial class Langauge
    {
        internal static void Add() { }
    }

    /// <summary>
    /// The check that the installed plug-in is recent enough for the component. No release feed is
    /// reachable, so it never learns of a newer release.
    /// </summary>
    internal static partial class InstalledPlugIns
    {
        internal static bool Not => false;
    }
}
