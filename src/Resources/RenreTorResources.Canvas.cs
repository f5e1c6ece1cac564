// Icons of the canvas tools read from RenreTor.Properties.Resources.
using System.Drawing;

namespace RenreTor.Properties
{
    internal partial class Resources
    {
        internal static Bitmap ClickToPara => IconPlaceholder.Blank();
        internal static Bitmap RenreTor_Icon_GH2048 => IconPlaceholder.Blank();
        internal static Bitmap RenreTor => IconPlaceholder.Blank();
        internal static Bitmap Example => IconPlaceholder.Blank();
    }
}
