// Icon of the Slope Line component and the offset messages of the TalvaRel curve helpers.
using System.Drawing;

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap LineSlopeIcon => RenreTor.IconPlaceholder.Blank();
    }
}

namespace TalvaRel.Lang
{
    internal static partial class Reminder
    {
        internal static string ok => "";
        internal static string intersection => "The offset intersects itself; only its first piece is kept.";
    }
}
