/*
 * Holds the build version string as an internal constant for the assembly.
 */
namespace RenreTor.Voxels
{
    internal class BuildInfo
    {
        internal const string Version = "2025.09.10.1721";
    }
}
