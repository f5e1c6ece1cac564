// The three axis directions of a voxel cell's edges, and the texts the voxel subdivision writes.
namespace RenreTor.Shared
{
    /// <summary>The axis an edge of a voxel cell runs along: X, Y or Z.</summary>
    internal enum EdgeAxis
    {
        /// <summary>
        /// Members take 0, 1 and 2 in this order, so reordering changes any cast or stored value.
        /// </summary>
        X,
        Y,
        Z
    }
}

namespace a
{
    internal static partial class ar
    {
        /// <summary>
        /// Takes two arguments, the box's two corners.
        /// </summary>
        internal static string 쵕() => "The mesh's bounding box {0} - {1} lies outside the subdivided box.";
        /// <summary>
        /// Formats three coordinates, e.g. 1, 2, 3 gives "(1, 2, 3)".
        /// </summary>
        internal static string 쵪() => "({0}, {1}, {2})";
    }
}
