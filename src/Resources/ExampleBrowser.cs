// String tables, settings and hooks of the RenreTor example browser (the Example object and its
// file-browser attributes), and the texts its folder list, preview and tips read from a.ar.
using System.Collections.Generic;
using System.Drawing;

namespace RenreTor.Example
{
    internal static partial class LanguageManager
    {
        private static readonly Dictionary<string, string> s_texts = new Dictionary<string, string>
        {
            ["Local_Example_Name"] = "Example Files",
            ["Local_Example_Description"] = "Browses the example folder: opens an example next to this object, or saves the objects grouped with it as an example.",
            ["Comp_InstanceDescription"] = "Group this object with others to save them as an example; choose an example to open it.",
            ["Comp_Debug_Description"] = "The debug check list is on: this object does not open or save examples.",
            ["Comp_AppendSave_Text"] = "Choose the example folder…",
            ["Comp_AppendSave_Text2"] = "Choose the example folder…",
            ["Comp_Group_Nickname"] = "Example: ",
            ["Comp_Group_Nickname2"] = "Example: ",
            ["Local_ExampleSave"] = "Save the example",
            ["Local_ExampleSaveFilter"] = "Grasshopper example (*.ghx)|*.ghx",
        };

        internal static string MainCategoryName => "RenreTor";
        internal static string SubCategoryName15 => "Utility";

        internal static string Localize(string key) => s_texts.TryGetValue(key, out string text) ? text : key;
    }

    /// <summary>The options of the example browser: English texts, no debug check list.</summary>
    internal static partial class ComponentOptions
    {
        internal static bool JP { get; private set; }
        internal static bool DebugCheckList { get; private set; }
        internal static void Check() { JP = false; DebugCheckList = false; }
    }
}

namespace Browser
{
    internal enum BrowserState { Collapsed, Expanded }

    /// <summary>
    /// The check for a newer plug-in release. No release feed is reachable from this plug-in, so the
    /// check never learns of a newer version.
    /// </summary>
    internal static partial class VersionInfo
    {
        internal static bool UpdateAvailable => false;
    }

    internal static partial class Strings
    {
        internal static partial class Text
        {
            internal static string HelpLabel() => "Help";
            internal static string LanguageLabel() => "Language";
            internal static string LanguageSettingKey() => "RenreTor.ExampleBrowser.PrimaryLanguage";
            internal static string OpenLabel() => "Open";
            internal static string OpenLabelAlt() => "Open";
            internal static string SaveLabel() => "Save";
            internal static string SaveLabelAlt() => "Save";
            internal static string Badge1() => "Examples";
            internal static string Badge1Alt() => "Examples";
            internal static string Badge2() => "Click a folder";
            internal static string Badge2Alt() => "Click a folder";
            internal static string Badge3() => "Double-click to open";
            internal static string Badge3Alt() => "Double-click to open";
            internal static string NoticeBadge() => "Update available";
            internal static string NoticeBadgeAlt() => "Update available";
            internal static string BadgePadding() => "  ";
            internal static string PageFormat() => "Page {0} of {1}";
            internal static string RefreshTitle() => "Reload";
            internal static string RefreshTitleAlt() => "Reload";
            internal static string RefreshText() => "Reads the example folder again.";
            internal static string RefreshTextAlt() => "Reads the example folder again.";
            internal static string RecentTitle() => "Folders";
            internal static string RecentTitleAlt() => "Folders";
            internal static string RecentText() => "The folders of the example folder; click one to show its examples.";
            internal static string RecentTextAlt() => "The folders of the example folder; click one to show its examples.";
            internal static string OpenTitle() => "Open";
            internal static string OpenTitleAlt() => "Open";
            internal static string OpenText() => "Opens the chosen example next to this object.";
            internal static string OpenTextAlt() => "Opens the chosen example next to this object.";
            internal static string SaveTitle() => "Save";
            internal static string SaveTitleAlt() => "Save";
            internal static string SaveText() => "Saves the objects grouped with this object as an example.";
            internal static string SaveTextAlt() => "Saves the objects grouped with this object as an example.";
            internal static string PathTitle() => "Examples";
            internal static string PathTitleAlt() => "Examples";
            internal static string PathText() => "Shows or hides the examples of the current folder.";
            internal static string PathTextAlt() => "Shows or hides the examples of the current folder.";
            internal static string ParentTitle() => "Up";
            internal static string ParentTitleAlt() => "Up";
            internal static string ParentText() => "Goes up to the parent folder.";
            internal static string ParentTextAlt() => "Goes up to the parent folder.";
            internal static string PreviousPageTitle() => "Previous page";
            internal static string PreviousPageText() => "Shows the previous page of examples.";
            internal static string PreviousPageAlt() => "Previous page";
            internal static string NextPageTitle() => "Next page";
            internal static string NextPageText() => "Shows the next page of examples.";
            internal static string NextPageAlt() => "Next page";
            internal static string BrowserTitle() => "Example";
            internal static string BrowserTitleAlt() => "Example";
            internal static string BrowserText() => "Click an example to choose it, double-click to open it.";
            internal static string BrowserTextAlt() => "Click an example to choose it, double-click to open it.";
            internal static string PreviousFileTitle() => "Previous example";
            internal static string PreviousFileTitleAlt() => "Previous example";
            internal static string PreviousFileText() => "Opens the example before the chosen one.";
            internal static string PreviousFileTextAlt() => "Opens the example before the chosen one.";
            internal static string NextFileTitle() => "Next example";
            internal static string NextFileTitleAlt() => "Next example";
            internal static string NextFileText() => "Opens the example after the chosen one.";
            internal static string NextFileTextAlt() => "Opens the example after the chosen one.";
        }
    }
}

namespace RenreTor.GH_Dependency
{
    internal static partial class Libs
    {
        internal static Bitmap component_Pin => IconPlaceholder.Blank();
    }
}

namespace a
{
    internal static partial class ar
    {
        internal static string 춌촿() => "Arial";
        internal static string 춌쵇() => "Example";
        internal static string 춌쵴() => "Definition";
        internal static string 춌쵌() => "RenreTor Example Files";
        internal static string 춌춋() => "ExampleRoot.txt";
        internal static string 춌쵹() => "More…";
        internal static string 춌촰() => "More…";
        internal static string 춌촸() => ".gh";
        internal static string 춌춉() => ".ghx";
        internal static string 춌쵵() => "Choose an example";
        internal static string 춌촼() => "Choose an example";
        internal static string 춌쵮() => "*.gh*";
        internal static string 춌쵊() => "Choose the example folder";
        internal static string 춌촖() => "Choose the example folder";
        internal static string 춌촒() => "Reload";
        internal static string 춌춃() => "Open the chosen example";
        internal static string 춌쵬() => "Show the examples";
        internal static string 춌촽() => "Save the group as an example";
        internal static string 춌촦() => "Example folders";
        internal static string 춌촬() => "Reload";
        internal static string 춌쵶() => "Open the chosen example";
        internal static string 춌쵳() => "Show the examples";
        internal static string 춌촐() => "Save the group as an example";
        internal static string 춌촣() => "Example folders";
    }
}
