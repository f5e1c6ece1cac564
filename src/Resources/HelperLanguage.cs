// String table (RenreTor.Helper.Language) and icon of the Text Flow On Curve component.
using System.Drawing;

namespace RenreTor.Helper
{
    internal static partial class Language
    {
        internal static string Subcategory9N => "RenreTor";
        internal static string TextN1 => "Curve";
        internal static string NullI => "";

        internal static string TextFlowOnCrvN => "Text Flow On Curve";
        internal static string TextFlowOnCrvNN => "TextFlow";
        internal static string TextFlowOnCrvGuid => "7607df23-5fb4-4d70-aaab-3c29e13edf6d";
        internal static string TextFlowOnCrvTxt => "Text";
        internal static string TextFlowOnCrvTxtTip => "The text to write";
        internal static string CurveN => "The curve the text flows along (optional: without it the text lies on the XY plane)";
        internal static string TextFlowOnCrvMsh => "Mesh";
        internal static string MeshOpT => "A mesh whose normals tilt the text (optional)";
        internal static string TextFlowOnCrvSize => "Size";
        internal static string OpS => "The text height; 0 fits the text to the curve's length";
        internal static string TextFlowOnCrvFont => "Font";
        internal static string TextFlowOnCrvFontOpt => "The font's name; add bold, italic or underline to style it";
        internal static string TextFlowOnCrvFontDefault => "Arial";
        internal static string DefaultFontName => "Arial";
        internal static string TextFlowOnCrvFontBold => "bold";
        internal static string TextFlowOnCrvFontItalic => "italic";
        internal static string TextFlowOnCrvFontUnderline => "underline";
        internal static string TextFlowOnCrvOut => "Breps";
        internal static string TextFlowOnCrvOutNN => "B";
        internal static string BreposT => "The letters as breps";
        internal static string TextFlowOnCrvRuntimeE1 => "The curve is invalid or too short.";
        internal static string TextFlowOnCrvMsg1 => "Font: ";
        internal static string TextFlowOnCrvMsgB => " Bold";
        internal static string TextFlowOnCrvMsgI => " Italic";
        internal static string TextFlowOnCrvMsgU => " Underline";
    }
}

namespace DravoLor.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap TextFlowOnCrv => RenreTor.IconPlaceholder.Blank();
    }
}
