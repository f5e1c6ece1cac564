// Icon of the Slope Line component.
using System.Drawing;

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap LineSlopeIcon => RenreTor.IconPlaceholder.Blank();
    }
}
