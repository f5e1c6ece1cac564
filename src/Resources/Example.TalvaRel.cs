// String tables, icon and licence check of the TalvaRel example browser (a parameter that opens example
// definitions from a folder and saves grouped objects as examples).
using System.Drawing;

namespace TalvaRel
{
    internal static partial class CanvasText
    {
        internal static string ExceptionMessageExampleName() => "Example";
        internal static string ExceptionMessageWith() => "Opens example definitions from the example folder and saves the objects grouped with it as an example.";
        internal static string ExceptionMessageAngleshoot() => "RenreTor";
        internal static string ExceptionMessageEmoji() => "Utility";
        internal static string ExceptionMessageComponentGuid() => "f719a3c1-6850-4405-a2a7-3a5399a93857";
        internal static string ExceptionMessagepipe() => "RenreTor Examples";
        internal static string ExceptionMessagePath() => "ExampleFolder.txt";
        internal static string ExceptionMessageRE() => ".gh";
        internal static string ExceptionMessageSearchPattern() => "*";
        internal static string ExceptionMessageDoubleClick() => "No example file chosen";
        internal static string ExceptionMessageItIs() => "This copy of the example browser is not activated.";
        internal static string ExceptionMessagePlease() => "Choose an example (";
        internal static string ExceptionMessageTo() => ") to open";
        internal static string ExceptionMessageGeometrica() => "Example files|*";
        internal static string ExceptionMessageNicksFolder() => "Choose the folder of the example (";
        internal static string ExceptionMessageFilediretoryselect() => ") files";
        internal static string ExceptionMessageRandomsquitting() => "Change the example folder…";
        internal static string ExceptionMessageGeometricChunk() => "Example";
        internal static string ExceptionMessageAdd() => "Location";
        internal static string ExceptionMessageSave() => "Save the example (";
        internal static string ExceptionMessageToSave() => ")";
        internal static string NotaHermitian() => "Example: ";
    }

    /// <summary>
    /// The activation check of the example browser. No activation can be had for this build: the check
    /// always finds the copy not activated.
    /// </summary>
    internal static partial class TablesEyes
    {
        internal static void einstein_forCopyOnWrite() => TheAmishKeyboard.isNotTouched = true;
    }

    internal static partial class TheAmishKeyboard
    {
        internal static bool isNotTouched { get; set; } = true;
    }

    internal static partial class TheImageReconstructor
    {
        internal static Bitmap GetExampleIcon() => RenreTor.IconPlaceholder.Blank();
    }
}

namespace TalvaRel.Recursos
{
    internal static partial class Textos
    {
        internal static string DOTGH => ".gh";
        internal static string OUTPUT_MORE => "More…";
        internal static string SELECT_FILE => "Choose an example";
        internal static string PAGINA_TEXT => "Page {0} of {1}";
        internal static string VOLVER_LINEA => "Open";
        internal static string BUSCAR_LINEA => "Save";
        internal static string ESTRUCTURA_TITULO => "Reload";
        internal static string ESTRUCTURA_TEXTO => "Reads the example folder again.";
        internal static string ABRIR_TITULO => "Folders";
        internal static string ABRIR_TEXTO => "The folders of the example folder; click one to show its examples.";
        internal static string VOLVER_TITULO => "Open";
        internal static string VOLVER_TEXTO => "Opens the chosen example next to this object.";
        internal static string BUSCAR_TITULO => "Save";
        internal static string BUSCAR_TEXTO => "Saves the objects grouped with this object as an example.";
        internal static string CERRAR_TITULO => "Examples";
        internal static string CERRAR_TEXTO => "Shows or hides the examples of the current folder.";
        internal static string DIR_TITULO => "Up";
        internal static string DIR_TEXTO => "Goes up to the parent folder.";
        internal static string BACK_TITULO => "Previous page";
        internal static string BACK_TEXTO => "Shows the previous page of examples.";
        internal static string FORWARD_TITULO => "Next page";
        internal static string FORWARD_TEXTO => "Shows the next page of examples.";
        internal static string FICHERO_TITULO => "Example";
        internal static string FICHERO_TEXTO => "Click an example to choose it, double-click to open it.";
    }
}
