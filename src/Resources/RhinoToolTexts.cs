// String table and icons of the Rhino tools: scatter from a block library, the screen slider, select and tag.
using System.Drawing;

namespace RenreTor.Rh
{
    internal static partial class Language
    {
        internal static string 촤() => "RenreTor";
        internal static string 촠촱() => "Rhino";
        internal static string 촞() => "";
        internal static string 촠촼() => "_";

        internal static string 쵕쵦() => "Scatter From Library";
        internal static string 쵕촓() => "ScatterLib";
        internal static string 쵕쵿() => "Places the blocks and objects of a layer of a .3dm library file on planes, picked at random (seeded).";
        /// <summary>
        /// Kept in the 8-4-4-4-12 hex GUID form, as the other component id strings are.
        /// </summary>
        internal static string 쵕촖() => "731b65ad-a74a-442a-b76c-b6825a297a45";
        internal static string 쵕쵩() => "Planes";
        internal static string 쵕쵰() => "P";
        internal static string 쵕촲() => "Planes to place the library items on";
        internal static string 쵕쵔() => "Bake";
        internal static string 쵕쵃() => "Add the library's blocks and their instances to the Rhino document, instead of giving geometry";
        internal static string 쵕촡() => "Layer";
        internal static string 쵕쵂() => "Layer of the library file that holds the items";
        internal static string 쵕쵛() => "Count";
        /// <summary>
        /// A count of 0 stands for no limit, not for no items.
        /// </summary>
        internal static string 쵕촏() => "Most library items to use; 0 for all";
        internal static string 쵕촧() => "Seed";
        internal static string 쵕춄() => "S";
        internal static string 쵕촩() => "Seed of the random pick";
        internal static string 쵕쵆() => "Unit Scale";
        internal static string 쵕쵄() => "Scale";
        /// <summary>
        /// With 0, a file in millimetres placed in a metre document would scale by 0.001.
        /// </summary>
        internal static string 쵕촵() => "Scale of the library; 0 for the ratio of the file's units to the document's";
        internal static string 쵕쵤() => "Path";
        internal static string 쵕쵯() => "File";
        internal static string 쵕촴() => "Path of the .3dm library file";
        internal static string 쵕춍() => "Keep Original";
        internal static string 쵕쵲() => "Keep";
        internal static string 쵕쵢() => "Scale the block geometry itself instead of placing it with a scaled transform";
        internal static string 쵕쵀() => "Messages";
        internal static string 쵕쵾() => "M";
        internal static string 쵕쵍() => "What was read and placed";
        internal static string 쵕총() => "Layers";
        internal static string 쵕쵅() => "L";
        internal static string 쵕촥() => "The layers of the library and what each holds";
        internal static string 쵕촙() => "Geometry";
        internal static string 쵕춈() => "G";
        internal static string 쵕최() => "Library";
        internal static string 쵕촎() => "The library file does not exist.";
        internal static string 쵕촻() => "The library has no objects on that layer.";
        internal static string 쵕쵟() => "No usable items on that layer of the library.";
        /// <summary>
        /// Takes two arguments: the item count, then the layer name, e.g. "12 library items from
        /// layer Trees".
        /// </summary>
        internal static string 쵕쵗() => "{0} library items from layer {1}";
        internal static string 쵕촰() => "Nested block instances are left out.";
        internal static string 쵕쵹() => "A nested block instance was left out";
        /// <summary>
        /// Each of these one-placeholder texts needs at least one format argument, or string.Format
        /// throws a FormatException.
        /// </summary>
        internal static string 쵕촸() => "Stopped at {0} library items";
        internal static string 쵕춉() => "{0} library items read";
        internal static string 쵕촼() => "Block definition {0} added";
        internal static string 쵕쵵() => "Block definition {0} exists and is used";
        internal static string 쵕쵮() => "Layer: block instances, objects, block parts";
        /// <summary>
        /// Five placeholders in order: layer index or name, layer name, instance count, object
        /// count, block part count. Fewer arguments make string.Format throw.
        /// </summary>
        internal static string 쵕쵊() => "{0} {1}: {2} block instances, {3} objects, {4} block parts";

        internal static string 쵕쵌() => "Screen Slider";
        internal static string 쵕쵬() => "be641951-7aca-40ed-b813-9285c67d9938";
        internal static string 쵕춋() => "Domain";
        internal static string 쵕촒() => "Step";
        internal static string 쵕춃() => "Value";
        internal static string 쵣쵖() => "{F5}";

        internal static string 쵕촽() => "Select And Tag";
        internal static string 쵕촦() => "SelTag";
        internal static string 쵕쵇() => "af9744b5-b9cf-4026-bec7-2c07df4cbb51";
        internal static string 쵕촬() => "Points";
        internal static string 쵕쵶() => "Tags";
        internal static string 쵕쵳() => "Colours";
        internal static string 쵕촐() => "Selection radius";
        internal static string 쵕촣() => "Point";
        internal static string 쵕촿() => "Index";
    }
}

namespace RenreTor.Shared
{
    internal static partial class Resources
    {
        /// <summary>
        /// All three tools share the same blank bitmap, so they cannot be told apart by icon.
        /// </summary>
        internal static Bitmap ScatterFromLib() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap ScreenSlider() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap SelectAndTag() => RenreTor.IconPlaceholder.Blank();
    }
}
