// Strings, icon and canvas helper of the TalvaRel Brep To Stairs component (WRDevHelpers).
using System.Drawing;
using Grasshopper.Kernel;
using TalvaRel.Utilities;

namespace WRDevHelpers.HelpText
{
    internal static partial class CONST_GH
    {
        internal static string N_BREPTOSTAIRS => "Brep To Stairs";
        internal static string SC_BREP => "Stairs";
        internal static string B_BREP_STAIR => "Cuts a brep into steps of the given height and extrudes each step down to the base (or, flipped, down by its own height).";
        internal static string ICON_RESHEULPT => "Archi";
        internal static string B_BREP => "Brep";
        internal static string N_BREP => "B";
        internal static string HELPSTRING_BREP_TO_STAIR_BREP => "The brep to turn into stairs";
        internal static string N_HEIGHT => "Height";
        internal static string S_HEIGHT => "H";
        internal static string HELPSTRING_STAIRHEIGHT => "The height of one step";
        internal static string N_FLIP => "Flip";
        internal static string HELPSTRING_STAIRFLIP => "False: each step reaches down to the base; true: each step keeps its own height";
        internal static string N_FLIPBUTTON => "Flip";
        internal static string GUID_BREP_TO_STAIRS => "a7cbf5d0-8ce5-4c9e-94a3-aa436e7e8d98";
    }

}

namespace WRDevHelpers
{
    internal static partial class Settings
    {
        /// <summary>Puts a toggle holding the value beside the input and wires it in (see FindExtractComponents).</summary>
        internal static bool ExtractButton(GH_Document document, IGH_Param param, float xOffset, float yOffset,
            out float width, out float height, string name, bool value) =>
            document.FindExtractComponents(param, xOffset, yOffset, out width, out height, name, value);
    }

    internal static partial class UserDataOptionParser
    {
        internal static Bitmap GetBrepToStairsBitmap() => RenreTor.IconPlaceholder.Blank();
    }
}
