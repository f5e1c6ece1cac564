// String table and icon of the Converger component (namespace RenreTor.cs): the component drives the
// number written in its Output panel, one step per solution, until the measured value meets the
// desired one; its step is kept in the Step panel.
using System.Drawing;

namespace RenreTor.cs
{
    internal static partial class Resource
    {
        internal static string ConvergerTitle => "Converger";
        internal static string ConvergerDescription => "Writes a new value into the Output panel on each solution, stepping it until the Measured value meets the Desired value. The step is kept in the Step panel and halved or reversed when the measure overshoots or gets worse.";
        internal static string ConvergerMessage => "Converger";
        internal static string ConvergerGUID => "9daaa131-792e-407d-af60-2edb7a554934";
        internal static Bitmap ConvergerIcon => IconPlaceholder.Blank();
        internal static string ConvergerWarningUnitNotMm => "The Rhino document is not in millimetres: choose the step in the document's units.";

        internal static string IOMeasuredIN => "Measured";
        internal static string IODesiredIN => "Desired";
        internal static string IOOutputIN => "Output";
        internal static string IOStepIN => "Step";
        internal static string IOEnableIN => "Enable";
        internal static string IoStatusOUT => "Status";

        internal static string ConvergerErrorNoMeasuredValue => "No Measured value.";
        internal static string ConvergerErrorNoDesiredValue => "No Desired value.";
        internal static string ErrorAmbiguousOutput => "Output needs exactly one source, and it must not be locked.";
        internal static string ErrorAmbiguousStep => "Step needs exactly one source, and it must not be locked.";
        internal static string ErrorOutputIsNotGH_Panel => "The source of Output must be a panel.";
        internal static string ErrorOutputIsNotRoot => "The Output panel must have no source of its own.";
        internal static string ErrorStepIsNotGH_Panel => "The source of Step must be a panel.";
        internal static string ErrorStepIsNotRoot => "The Step panel must have no source of its own.";
        internal static string ConvergerErrorStepIsZero => "The step is zero.";
        internal static string ConvergerImpossibleStepValue => "The step has become too small to go on; Desired value: ";
        internal static string ConvergerMessageConverge => "Converging on ";
        internal static string ConvergerMessageEvaluation => "Enable is off; ready to converge on ";

        internal static string RightClickedText => "Extract Panels";
        internal static string IOMeasuredPanel => "0";
        internal static string IODesiredPanel => "0";
        internal static string IOOutputPanel => "0";
        internal static string IOStatusPanel => "Status";
        internal static string IOEnablePanel => "Enable";
        internal static string IOMeasuredOutY => "Measured value";
        internal static string IODesiredOutY => "Desired value";
        internal static string IOOutputOutY => "Output value";
        internal static string IOEnableOutY => "Enable converging";
        internal static string AdditionAdd => "Add ";
        internal static string CanvasVariableName => "Measured value";
    }
}
