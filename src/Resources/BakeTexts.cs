// String tables, ids and icons of the bake components (blocks, block definitions, objects to a layer) and
// of the Rhino object selection component.
using System.Drawing;

namespace RenreTor.Localization
{
    internal static partial class Strings
    {
        internal static string BakeBlockName() => "Bake Block";
        internal static string BakeBlockNickname() => "BakeBlk";
        internal static string BakeBlockDescription() => "Adds the block instances to the Rhino document, on a layer, with user strings.";
        internal static string BakeBlockGuid() => "6cad01fe-33c2-43c1-9057-4019004ea3e5";
        internal static string Category() => "RenreTor";
        internal static string SubcategoryBlocks() => "Block";
        internal static string NoticeMessage() => "A newer release of RenreTor is available.";
        internal static string BlocksParam() => "Blocks";
        internal static string BakeParam() => "Bake";
        internal static string BakeDescription() => "Bake the blocks when true";
        internal static string LayerParam() => "Layer";
        internal static string LayerDescription() => "Full path of the layer (Parent::Child); empty for the current layer";
        internal static string Blank() => "";
        internal static string KeysParam() => "Keys";
        internal static string KeysDescription() => "User string keys of the baked instances";
        internal static string ValuesParam() => "Values";
        internal static string ValuesDescription() => "User string values, one for each key";
        internal static string LayerErrorSeparator() => ": ";
        internal static string TooltipPrefix() => "Bake to ";
        internal static string TooltipTitle() => "Bake Block";
        internal static string NoBlocksMessage() => "No block instances in the input.";
        internal static string MissingDefinitionMessage() => "A block instance names a definition the document does not hold.";
        internal static string KeyValueMismatchMessage() => "Keys and values must be as many.";

        internal static string BakeDefinitionName() => "Bake Definition";
        internal static string BakeDefinitionNickname() => "BakeDef";
        internal static string BakeDefinitionDescription() => "Defines a block in the Rhino document from geometry, or replaces the geometry of a definition of that name.";
        internal static string BakeDefinitionGuid() => "592204aa-24f8-40a0-8d6d-512d36997ed4";
        internal static string SubCategory() => "Block";
        internal static string GeometryParam() => "Geometry";
        internal static string BakeToggleName() => "Bake";
        internal static string BakeToggleNickname() => "B";
        internal static string BakeToggleDescription() => "Define the block when true";
        internal static string DefinitionNameParam() => "Name";
        internal static string BakeNameDescription() => "Name of the block definition; empty for a new unused name";
        internal static string DefaultText() => "";
        internal static string BasePointParam() => "Base Point";
        internal static string BasePointDescription() => "Base point of the block; unset for the bottom centre of the geometry";
        internal static string DefinitionParam() => "Definition";
        internal static string BakeOutputDescription() => "The block definition made";
        internal static string BakeExistsPrefix() => "Exists: ";
        internal static string BakeExistsSuffix() => "\n";
        internal static string BakeNoBasePoint() => "Base point: bottom centre\n";
        internal static string BakeDone() => "Baked: ";
        internal static string BakeNoGeometry() => "No geometry to bake";
    }
}

namespace RenreTor
{
    internal static partial class IconTool
    {
        internal static Bitmap BakeDefinition() => IconPlaceholder.Blank();
    }
}

namespace RenreTor.Rh
{
    internal static partial class SR
    {
        internal const string BakeToLayer_3_Title = "Bake To Layer";
        internal const string BakeToLayer_3_Nickname = "BakeLayer";
        internal const string BakeToLayer_Component = "cc1d3a4a-ab73-4ea4-8727-8f906970db28";
        internal const string Category = "RenreTor";
        internal const string SubcategoryRh = "Rhino";
        internal const string Bake = "Bake";
        internal const string Geometry = "Geometry";
        internal const string Geometries = "The geometry to bake";
        internal const string LayerFullPath = "Layer";
        internal const string LayerFullPathDescription = "Full path of the layer (Parent::Child); empty for the current layer";
        internal const string TextPlaceholder = "";
        internal const string WildCardFind = "Find";
        internal const string WildCardDescription = "Texts to find";
        internal const string WildCardReplace = "Replace";
        internal const string WildCardReplaceDescription = "Texts to put in their place, one for each";
        internal const string InWhich = ": ";
        internal const string TipeOfLayer = "Bake to ";
        internal const string TooltipNameTitle = "Bake To Layer";
        internal const string NoGeometryFound = "No geometry in the input.";
        internal const string FindAndReplaceUnequal = "Find and Replace must hold as many texts.";
    }

}

namespace RenreTor.Rh.Resources
{
    internal static partial class Resource
    {
        internal static Bitmap BakeToLayer => IconPlaceholder.Blank();
    }
}

namespace RenreTor.Properties
{
    internal partial class Resources
    {
        internal static Bitmap SelectRhinoObject => IconPlaceholder.Blank();
    }
}
