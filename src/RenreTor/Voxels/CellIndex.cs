/*
 * Integer grid coordinate of a cell's min corner, with helpers to step along one axis, compare
 * coordinates and convert to a world point at origin + index × length.
 */
using Rhino.Geometry;
using RenreTor.Shared;

namespace RenreTor.Voxels
{
    internal struct CellIndex
    {
        public CellIndex(int x, int y, int z) : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public int X { get; private set; }

        public int Y { get; private set; }

        public int Z { get; private set; }

        /// <summary>
        /// Allocates a new array on every read.
        /// </summary>
        public int[] Values => new[] { X, Y, Z };

        /// <summary>
        /// Moves one unit along the named axis; any other value returns this index unchanged.
        /// </summary>
        public CellIndex Step(EdgeAxis kind)
        {
            switch (kind)
            {
                case EdgeAxis.X:
                    return new CellIndex(X + 1, Y, Z);
                case EdgeAxis.Y:
                    return new CellIndex(X, Y + 1, Z);
                case EdgeAxis.Z:
                    return new CellIndex(X, Y, Z + 1);
                default:
                    return this;
            }
        }

        public CellIndex Diagonal => new CellIndex(X + 1, Y + 1, Z + 1);

        public Point3d ToPoint(double len, Point3d origin)
        {
            return ToPoint(X, Y, Z, len, origin);
        }

        public bool Same(CellIndex other)
        {
            return X == other.X && Y == other.Y && Z == other.Z;
        }

        /// <summary>
        /// Example: index (1,2,3), len 0.5 and origin (10,0,0) give the point (10.5, 1, 1.5).
        /// </summary>
        public static Point3d ToPoint(int x, int y, int z, double len, Point3d origin)
        {
            return origin + new Vector3d(x * len, y * len, z * len);
        }

        public override string ToString()
        {
            return string.Format(a.ar.쵪(), X, Y, Z);
        }
    }
}
