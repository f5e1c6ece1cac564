// The plug-in's icon art is not part of its source: every icon provider hands out this blank placeholder.
using System.Drawing;

namespace RenreTor
{
    internal static partial class IconPlaceholder
    {
        internal static Bitmap Blank() => new Bitmap(24, 24);
    }
}
