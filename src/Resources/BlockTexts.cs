// String tables, ids, icons and hooks of the block components (definitions, instances, explode, import)
// and of the block bake component.
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino;

namespace RenreTor.Block
{
    internal static partial class Components
    {
        internal const string CategoryBO = "RenreTor";
        internal const string SubCategoryBO = "Block";

        internal const string BlockDefinitionFromName = "Block Definition From Name";
        internal const string DeconstructBlock = "Deconstruct Block";
        internal const string DefinitionToBlock = "Definition To Block";
        internal const string ExistBlockDefinition = "Existing Block Definitions";
        internal const string ExplodeBlock = "Explode Block";
        internal const string ImportBlockReference = "Import Block Instances";
    }

    internal static partial class Hints
    {
        /// <summary>
        /// The trailing space keeps the text that follows apart from the colon.
        /// </summary>
        internal const string OK = "OK: ";
        internal const string DuplicateComponents = "RenreTor is loaded more than once; remove the older copy.";
        internal const string Type_BlockDefinitionName = "Block definition";
        /// <summary>
        /// The leading space is there so the text follows a count, as in "3 block instances".
        /// </summary>
        internal const string Type_InstanceReferenceItems = " block instances";
        /// <summary>
        /// The trailing space comes before the definition name that follows.
        /// </summary>
        internal const string UnableFindBlockDefinition = "No block definition named ";
        internal const string ErrorType_InstanceReference = "The input is not a block instance.";
        internal const string ErrorType_InstanceDefinition = "The input is not a block definition.";
        internal const string DefinitionNotInDocument = "Block definition not found in the active document.";

        internal static partial class Block
        {
            internal const string BlockDefinitionFromName = "DefName";
            internal const string DeconstructBlock = "DeBlock";
            internal const string DefinitionToBlock = "Def2Block";
            internal const string ImportBlockReference = "ImpBlock";
            internal const string ExistBlockDefinition_ToolTipTitle = "Existing block definitions";
            internal const string ExistBlockDefinition_ToolTipText = "Lists the block definitions of the Rhino document again.";
        }

        internal static partial class McTips
        {
            /// <summary>
            /// Like the instance texts above, these start with a space so they can follow a count.
            /// </summary>
            internal const string SelectedBlocks = " block instances taken from the selection";
            internal const string UnableFindSelectedBlocks = " block instances taken, none found in the document";
            internal const string ClickButtonToSelectBlocks = "Select block instances in Rhino, then click the button";
        }
    }

    /// <summary>The descriptions of the Block panel's components, by their place in the panel.</summary>
    internal static partial class SubCategoryIndex
    {
        /// <summary>
        /// Only places 1, 3, 5, 6 and 7 have their own text; any other index, 0 included, gets
        /// "Block tools".
        /// </summary>
        internal static string Block(int index)
        {
            switch (index)
            {
                case 1: return "Gives the definition, its index, the transform and the name of a block instance.";
                case 3: return "Lists the named block definitions of the Rhino document.";
                case 5: return "Finds the block definition of the Rhino document with the given name.";
                case 6: return "Makes a block instance of a definition, placed by a transform.";
                case 7: return "Takes the block instances selected in Rhino when the button is clicked.";
                default: return "Block tools";
            }
        }
    }

    internal static partial class Guids
    {
        internal static partial class Block
        {
            internal const string BlockDefinitionFromName = "0bfff5b6-a189-4722-bce7-a5944162b4fc";
            internal const string Deconstruct = "74cad3bd-692a-49a4-915d-8cdac63cb34e";
            internal const string DefinitionToBlock = "9f13616f-4601-4429-92f8-df2e0ac98f8d";
            internal const string BlockReferenceList = "2433d5dd-1524-4b81-a943-f662a3cfbc65";
            internal const string Explode = "dc612356-8e6b-4987-ab64-3c71a759d2cd";
            internal const string MoreBlockInstanceIO = "23a6a6b8-6bba-4243-9aee-2bc9fad4f619";
        }
    }

    internal static partial class Resource_Icon
    {
        internal static Bitmap BlockDefinitionFromName => IconPlaceholder.Blank();
        internal static Bitmap DeconstructBlock => IconPlaceholder.Blank();
        internal static Bitmap DefinitionToBlock => IconPlaceholder.Blank();
        internal static Bitmap BIPath => IconPlaceholder.Blank();
        internal static Bitmap ExplodeBlock => IconPlaceholder.Blank();
        internal static Bitmap ImportBlockInstance => IconPlaceholder.Blank();
    }

    /// <summary>The hook that told the plug-in's update service which components are placed; there is none to tell.</summary>
    internal static partial class ComponentOrder
    {
        /// <summary>
        /// Does nothing.
        /// </summary>
        internal static void Record() { }
    }

    internal static partial class DuplicateState
    {
        /// <summary>True when more than one RenreTor assembly is loaded (two installed copies of the plug-in).</summary>
        internal static bool MultipleInClass =>
            AppDomain.CurrentDomain.GetAssemblies().Count(a => a.GetName().Name == typeof(DuplicateState).Assembly.GetName().Name) > 1;
    }

    /// <summary>Turns an input into a panel listing the block definitions of the Rhino document.</summary>
    internal static partial class LimitedInput3DM
    {
        /// <summary>
        /// With a null document or param nothing is done. Only named definitions are listed, one
        /// per line.
        /// </summary>
        internal static void Extract(GH_Document document, IGH_Param param, string label, float x, float y, float width, float height)
        {
            if (document == null || param == null) return;
            GH_Panel panel = new GH_Panel { NickName = label };
            panel.SetUserText(string.Join(Environment.NewLine, RhinoDoc.ActiveDoc.InstanceDefinitions.Where(d => d.HasName).Select(d => d.Name)));
            // Grasshopper creates Attributes here, so the pivot can only be set after this call.
            panel.CreateAttributes();
            PointF pivot = param.Attributes.Pivot;
            // The panel sits left of the param by its width and is centred on the pivot's height.
            // For example, pivot (100, 50) with x 0, y 0, width 150 and height 40 gives (-50, 30).
            panel.Attributes.Pivot = new PointF(pivot.X + x - width, pivot.Y + y - height * 0.5f);
            panel.Attributes.ExpireLayout();
            document.AddObject(panel, false);
            // Old wires are removed first, so the panel becomes the param's only source.
            param.RemoveAllSources();
            param.AddSource(panel);
        }
    }
}

namespace RenreTor.BlocksPlus
{
    internal static partial class Icons
    {
        internal static Bitmap BakeBlock() => IconPlaceholder.Blank();
    }

    /// <summary>The startup hook of the block bake component and the notice it may raise.</summary>
    internal static partial class Loader
    {
        /// <summary>
        /// Always clears the notice.
        /// </summary>
        internal static void Initialize() => Status.ShowNotice = false;
    }

    internal static partial class Status
    {
        /// <summary>Set when a newer release is known; no release feed is reachable, so never.</summary>
        internal static bool ShowNotice { get; set; }
    }
}

namespace RenreTor.GH_Dependency
{
    internal static partial class Local
    {
        internal const string ComponentName_SelectRhinoObject = "Select Rhino Object";
        internal const string ComponentDescription_SelectRhinoObject = "Selects in Rhino the objects that referenced geometry comes from.";
        internal const string ComponentCategory = "RenreTor";
        internal const string ComponentSubCategory_Filter = "Filter";
        internal const string InputName_Input = "Geometry";
        internal const string InputName_Select = "Select";
    }

    internal static partial class Strings
    {
        internal static string rhinoCommandIssue_1 => "There is no active Rhino document.";
        internal static string selectRhinoObjectIssue_1 => "The input holds no geometry referenced from Rhino.";
    }
}
