/*
 * Builds a list of evenly spaced colours that sweep red, yellow, green, cyan and then blue, with
 * one colour for each item requested.
 */
using System.Collections.Generic;
using System.Drawing;

namespace RenreTor.Shared
{
    static internal class ColorRamp
    {
        public static List<Color> Rainbow(int c)
        {
            // After the decrement, c is the number of steps between colours, so any requested
            // count of 1 or less returns a single red.
            c--;
            var list = new List<Color>();
            int r = 255, g = 0, b = 0;
            if (c < 1)
            {
                list.Add(Color.Red);
                return list;
            }

            for (int i = 0; i < c + 1; i++)
            {
                // a runs from 0 to 1 across four quarters. For example, a count of 5 gives red,
                // yellow (255,255,0), green, cyan (0,255,255) and blue.
                var a = (double)i / c;
                if (a < 0.25)
                {
                    r = 255;
                    b = 0;
                    g = (int)(a * 1020);
                }
                else if (a < 0.5)
                {
                    g = 255;
                    b = 0;
                    r = (int)(510 - a * 1020);
                }
                else if (a < 0.75)
                {
                    g = 255;
                    r = 0;
                    b = (int)(a * 1020 - 510);
                }
                else
                {
                    r = 0;
                    b = 255;
                    g = (int)(1020 - a * 1020);
                }

                list.Add(Color.FromArgb(r, g, b));
            }

            return list;
        }
    }
}
