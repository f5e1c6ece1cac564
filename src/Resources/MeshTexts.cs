// String tables and icons of the mesh components.
using System.Drawing;

namespace TalvaRel.Resources
{
    internal static partial class MyLanguage
    {
        internal static string Mesh => "Mesh";
        internal static string Mesh_Description => "The mesh";
        internal static string Vector => "Vector";
        internal static string ExtrudeMesh_Name => "Extrude Mesh";
        internal static string ExtrudeMesh_Description => "Offsets a mesh along a vector and closes it into a solid.";
        internal static string ExtrudeMeshGuid => "4add9127-c132-40f6-b402-3b3194351a28";
    }

    internal static partial class MyImportance
    {
        internal static Bitmap MeshOffset => RenreTor.IconPlaceholder.Blank();
    }
}

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static string WINDOWS_ONLY_ERROR_MESSAGE => "This component is made for Rhino on Windows; on other systems it may not work fully.";
        internal static Bitmap ExtrudeMesh => RenreTor.IconPlaceholder.Blank();
        internal static string EXTRUDE_MESH_GUID => "147ad05a-7686-4b24-a666-e40344476b8f";
        internal static Bitmap MeshPipe => RenreTor.IconPlaceholder.Blank();
        internal static string MESH_PIPE_GUID => "b41c04b7-0010-46b7-8445-ee5654868443";
        internal static Bitmap Planarize => RenreTor.IconPlaceholder.Blank();
        internal static string MESH_PLANAR_NGONS_GUID => "7db53443-7bc8-41f2-87f7-fa974831d60a";
        internal static Bitmap MeshToNurbs => RenreTor.IconPlaceholder.Blank();
        internal static string MESH_TO_NURBS_GUID => "5c4e8788-a987-40ce-8792-2ec58efa8358";
        internal static Bitmap MorphMesh => RenreTor.IconPlaceholder.Blank();
        internal static string MORPH_MESH_GUID => "a7b229b6-cca8-4f9c-9e10-049303e126c6";
    }
}

namespace TalvaRel
{
    internal static partial class Res
    {
        internal static string MeshOffset => "Offset Mesh";
        internal static string Offset => "Offset";
        internal static string Mesh => "Mesh";
        internal static string MorphInputGeoDescription => "The mesh to offset";
        internal static string Value => "Distance";
        internal static string Length => "D";
        internal static string Outward => "Outward";
        internal static string V_EXPIRED_INFO => "This version of the plug-in has expired.";
    }

    internal static partial class AssemblyInfo
    {
        internal static string TabNameTalvaRel => "RenreTor";
    }

    internal static partial class CompGuid
    {
        internal static string MeshOffset => "5ed70b9d-0fb7-4743-be71-642ee9e8b651";
    }

    internal static partial class Icons
    {
        internal static Bitmap mesh_offset_ => RenreTor.IconPlaceholder.Blank();
    }
}

namespace RenreTor.Meshes
{
    internal static partial class T
    {
        /// <summary>The calling component's name, read from its class (LoftMesh_2 gives "Loft Mesh").</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string ComponentName()
        {
            // Frame 1 is the method that called this one. NoInlining keeps this method from being
            // merged into its caller, which would shift the frame to the caller's caller.
            string type = new System.Diagnostics.StackFrame(1).GetMethod().DeclaringType.Name;
            // Only a trailing underscore and digits are removed, so "LoftMesh_2" becomes
            // "LoftMesh".
            type = System.Text.RegularExpressions.Regex.Replace(type, @"_\d+$", "");
            // A space goes only between a lower-case and an upper-case letter. "FillMeshHoles"
            // gives "Fill Mesh Holes", while a run of capitals or a digit gets no space.
            return System.Text.RegularExpressions.Regex.Replace(type, "(?<=[a-z])(?=[A-Z])", " ");
        }
        internal static string CurveInput() => "Curves";
        internal static string LoftClosed() => "Closed";
        internal static string OutputMesh() => "Mesh";
        internal static string OutputMesh_Desc() => "The mesh with its holes filled";
        internal static string InputMesh() => "Mesh";
        internal static string InputMesh_Desc() => "A mesh with holes";
        internal static string Planar_Name() => "Planar";
        /// <summary>
        /// The planar option decides between flat patches and the host's own hole filling.
        /// </summary>
        internal static string Planar_Desc() => "Fill each hole with a flat patch (else with the host's hole filling)";
        internal static string ID_2() => "20c87093-285a-422b-9a20-d879ca01821d";
        internal static string ID_10() => "74bd787a-a6fe-4dc3-aea6-f4080956e8db";
    }

    internal static partial class ID
    {
        internal static string SubCategory00() => "RenreTor";
        internal static string Verb00() => "Mesh";
    }

    internal static partial class Utilities
    {
        internal static Bitmap LoftMesh_2 => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap FillMeshHoles_10 => RenreTor.IconPlaceholder.Blank();
    }
}

namespace a
{
    internal static partial class ar
    {
        internal static string 촠쵷() => "Mesh";
        internal static string 촫촠() => "Two Rectangle Mesh";
        internal static string 촫춌() => "TwoRecMesh";
        internal static string 촫쵱() => "Meshes the band between an outer and an inner rectangle.";
        internal static string 촫쵻() => "Outer";
        internal static string 촫쵫() => "O";
        internal static string 촫쵕() => "The outer rectangle";
        internal static string 촫쵪() => "Inner";
        internal static string 촫촞() => "I";
        internal static string 촫촫() => "The inner rectangle";
        /// <summary>
        /// Both rectangles need the same number of points, so each outer point pairs with one inner
        /// point.
        /// </summary>
        internal static string 촫쵓() => "Both curves must be polylines with the same number of points.";
        internal static string 촫쵉() => "e6aedf75-dbdf-4c19-84cf-0f329061d8df";

        /// <summary>
        /// These three messages repeat ajb, ajc and ajd in cf word for word; a change to one set
        /// does not reach the other.
        /// </summary>
        internal static string 촠쵮() => "The direction is zero or the curve is invalid.";
        internal static string 촠쵊() => "The curve could not be turned into a polyline.";
        internal static string 촠촖() => "The curve could not be offset.";
    }

    internal static partial class cf
    {
        internal static string agz() => "OK";
        internal static string ajb() => "The direction is zero or the curve is invalid.";
        internal static string ajc() => "The curve could not be turned into a polyline.";
        internal static string ajd() => "The curve could not be offset.";
    }
}

namespace RenreTor.Shared
{
    internal static partial class ComponentIcons
    {
        internal static Bitmap TwoRecMesh() => RenreTor.IconPlaceholder.Blank();
    }
}

namespace RenreTor
{
    public partial class RenreTorInfo
    {
        public static string Category => "RenreTor";
        public static string CategoryMesh => "Mesh";
        public static string AlignMeshGuid => "e8837476-1bfd-45bb-bdf1-06a7443ddce9";
    }

    internal static partial class RenreTorLangauge
    {
        internal static string Message() => "RenreTor";
        internal static string MeshInput() => "Meshes whose close vertices are joined";
        internal static string PolylineInput() => "Polylines whose close vertices are joined";
        /// <summary>
        /// The format gives at most three decimals: 0.12345 shows as "0.123" and 2 as "2", using
        /// the current culture's decimal separator.
        /// </summary>
        internal static string SolveMeshVerticesAutoRadiusMessage() => "Meshes, radius {0:0.###} (auto)";
        internal static string SolveMeshVerticesManualRadiusMessage() => "Meshes, radius {0:0.###}";
        internal static string SolveCurvesAutoCurveMessage() => "Polylines, radius {0:0.###} (auto)";
        internal static string SolveCurvesManualCurveMessage() => "Polylines, radius {0:0.###}";
        internal static string ThereIsAnUpdate() => "A newer version of RenreTor is available.";
    }
}

namespace RenreTor.Properties
{
    internal partial class Resources
    {
        internal static Bitmap AlignMesh => IconPlaceholder.Blank();
    }
}

namespace RenreTor.Archi
{
    internal static partial class Texts
    {
        internal static string Output_Mesh => "Beam Mesh";
    }

    internal static partial class AnyString
    {
        internal static string Geometry_Curve() => "Curve";
    }

    internal static partial class ARGB2
    {
        internal static string OOO => "RenreTor";
        internal static string ArchitectureXZ() => "Architecture";
    }

    internal static partial class Messages
    {
        internal static string PlugInRequestMessage() => "This component needs a plug-in that is not loaded.";
    }

    internal static partial class Images
    {
        internal static Bitmap CompoundMesh => IconPlaceholder.Blank();
    }

    internal static partial class GUID
    {
        internal static string NewMeshByMultiProfiles => "687f7cdc-e951-4203-ace8-aad68e6a36c8";
    }
}
