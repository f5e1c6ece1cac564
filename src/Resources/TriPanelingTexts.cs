// Strings, icon, expiry check and canvas helper of the TalvaRel Tri Paneling Srf component.
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static string Name_NORSADEX_TriGrid => "Tri Paneling Srf";
        internal static string NickName_NORSADEX_TriGrid => "TriPanel";
        internal static string Description_NORSADEX_TriGrid => "Divides a surface into an n by m grid of quads, or of triangles, with the grid's u, v and diagonal lines.";
        internal static string CategoryName => "RenreTor";
        internal static string SubCategoryName_Paneling => "Surface";
        internal static string WarningMessage_Expired => "This version of the plug-in has expired.";
        internal static string GH_Parameter_Surface => "Surface";
        internal static string GH_Parameter_n => "n";
        internal static string GH_Parameter_m => "m";
        internal static string GH_Parameter_ToTriangulate_Name => "Triangulate";
        internal static string GH_Parameter_FirstTriangleRule_Name => "Diagonal";
        internal static string GH_Parameter_FirstTriangleRule_Description => "Which diagonal splits each quad: false from its first corner's neighbours, true from its first corner";
        internal static string Panel_ControlGrids => "Triangulate";
        internal static string GH_Parameter_Mesh => "Mesh";
        internal static string GH_Parameter_UCurves => "U Curves";
        internal static string GH_Parameter_VCurves => "V Curves";
        internal static string GH_Parameter_XCurves => "Diagonals";
        internal static Bitmap TriPaneling => RenreTor.IconPlaceholder.Blank();
        internal static string Guid_NORSADEX_TriGrid => "84f5a915-74ad-4c25-9006-618966d16060";
    }
}

namespace TalvaRel.Utilities
{
    /// <summary>
    /// The check of this build's time limit. There is no licence to be had for this plug-in, so the
    /// check always finds the build expired.
    /// </summary>
    internal static partial class GH_ComponentHelpers
    {
        internal static bool SetExpired { get; private set; }
        internal static void CheckExpireDay() => SetExpired = true;
    }

    internal static partial class GH_DocumentExtract
    {
        /// <summary>
        /// Puts a boolean toggle named after the input, holding the value, to the left of an input that has
        /// no source yet and wires it in; gives the toggle's size. False when the input already has a source.
        /// </summary>
        internal static bool FindExtractComponents(this GH_Document document, IGH_Param param, float xOffset, float yOffset,
            out float width, out float height, string name, bool value)
        {
            width = 0f;
            height = 0f;
            if (param.Kind != GH_ParamKind.input || param.SourceCount > 0) return false;
            GH_BooleanToggle toggle = new GH_BooleanToggle { Value = value, NickName = name };
            toggle.CreateAttributes();
            width = 100f;
            height = param.Attributes.Bounds.Height > 0 ? param.Attributes.Bounds.Height : 20f;
            toggle.Attributes.Bounds = new RectangleF(0f, 0f, width, height);
            toggle.Attributes.Pivot = new PointF(param.Attributes.Pivot.X + xOffset - width, param.Attributes.Pivot.Y + yOffset - height * 0.5f);
            toggle.Attributes.ExpireLayout();
            document.AddObject(toggle, false, int.MaxValue);
            param.AddSource(toggle);
            return true;
        }
    }
}
