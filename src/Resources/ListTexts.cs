// Strings, icons and colours of the RenreTor.Sets list and preview components (Jitter List, Preview Plane).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenreTor.Localization
{
    internal static partial class Texts
    {
        internal static string Result() => "Result";

        internal static string JitterListName() => "Jitter List";
        internal static string JitterListId() => "b92b6a10-3f8f-425b-97da-b86c33eaacf2";
        internal static string Ratio() => "Ratio";
        internal static string RatioDescription() => "The share of the list's length (0 to 1) that gives the number of random swaps";
        internal static string JitterMessage() => "Jitter";
        internal static string JitterCountPrefix() => "Swaps: ";

        internal static string PreviewPlaneName() => "Preview Plane";
        internal static string PreviewPlaneNickName() => "PrevPln";
        internal static string PreviewPlaneId() => "10d0e939-07ed-46ae-a011-433ea751ddb4";
        internal static string Scale() => "Scale";
    }

    internal static partial class Sources
    {
        internal static Bitmap JitterSrc() => IconPlaceholder.Blank();
        internal static Bitmap PlaneDistributionSrc() => IconPlaceholder.Blank();
    }

    internal static partial class ColorUtil
    {
        /// <summary>count colours with hues spread evenly around the colour wheel.</summary>
        internal static List<Color> Palette(int count)
        {
            List<Color> colours = new List<Color>(Math.Max(0, count));
            for (int i = 0; i < count; i++)
            {
                double h = 6.0 * i / count;
                int sector = (int)h;
                double f = h - sector;
                int hi = 230, lo = 40;
                int up = (int)Math.Round(lo + (hi - lo) * f), down = (int)Math.Round(hi - (hi - lo) * f);
                switch (sector)
                {
                    case 0: colours.Add(Color.FromArgb(hi, up, lo)); break;
                    case 1: colours.Add(Color.FromArgb(down, hi, lo)); break;
                    case 2: colours.Add(Color.FromArgb(lo, hi, up)); break;
                    case 3: colours.Add(Color.FromArgb(lo, down, hi)); break;
                    case 4: colours.Add(Color.FromArgb(up, lo, hi)); break;
                    default: colours.Add(Color.FromArgb(hi, lo, down)); break;
                }
            }
            return colours;
        }
    }
}
