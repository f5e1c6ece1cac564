// Stand-in for Grasshopper (Rhino's node editor), not the real library: conversions of canvas coordinates.
using System;
using System.Drawing;

namespace Grasshopper.Kernel
{
    public static partial class GH_Convert
    {
        /// <summary>The canvas point rounded to whole pixels.</summary>
        public static Point ToPoint(PointF pt) => new Point((int)Math.Round(pt.X), (int)Math.Round(pt.Y));
    }
}
