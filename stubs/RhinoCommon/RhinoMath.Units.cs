// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: scale factors between unit systems.
using System;

namespace Rhino
{
    public static partial class RhinoMath
    {
        /// <summary>The factor that turns a length in one unit system into the other (1 when either is None).</summary>
        public static double UnitScale(UnitSystem from, UnitSystem to)
        {
            double a = MetersPerUnit(from), b = MetersPerUnit(to);
            return a <= 0 || b <= 0 ? 1.0 : a / b;
        }

        private static double MetersPerUnit(UnitSystem units)
        {
            switch (units)
            {
                case UnitSystem.Millimeters: return 0.001;
                case UnitSystem.Centimeters: return 0.01;
                case UnitSystem.Meters: return 1.0;
                case UnitSystem.Inches: return 0.0254;
                case UnitSystem.Feet: return 0.3048;
                default: return 0;
            }
        }
    }
}
