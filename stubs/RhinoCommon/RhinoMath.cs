// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: numeric constants and helpers.
using System;

namespace Rhino
{
    public static partial class RhinoMath
    {
        public const double UnsetValue = -1.23432101234321E+308;
        public const float UnsetSingle = -1.234321E+38f;
        public const double ZeroTolerance = 2.3283064365386963E-10;
        public const double SqrtEpsilon = 1.490116119385E-08;
        public const double DefaultAngleTolerance = Math.PI / 180.0;
        public const double Epsilon = double.Epsilon;

        public static bool IsValidDouble(double x) => x != UnsetValue && !double.IsNaN(x) && !double.IsInfinity(x);
        public static bool IsValidSingle(float x) => x != UnsetSingle && !float.IsNaN(x) && !float.IsInfinity(x);
        public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
        public static double ToDegrees(double radians) => radians * 180.0 / Math.PI;
        public static double Clamp(double value, double min, double max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static bool EpsilonEquals(double x, double y, double epsilon) => Math.Abs(x - y) <= epsilon;
        public static double Wrap(double value, double min, double max)
        {
            double range = max - min;
            if (range <= 0) return min;
            double r = (value - min) % range;
            if (r < 0) r += range;
            return min + r;
        }
    }

    public enum UnitSystem { None = 0, Millimeters = 2, Centimeters = 3, Meters = 4, Inches = 8, Feet = 9 }
}
