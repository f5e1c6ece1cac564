// RenreTor's string table (names, descriptions and ids the components and the plug-in info read).
namespace a
{
    internal static partial class ar
    {
        internal static string 촤() => "RenreTor";
        internal static string 촠() => "Grasshopper tools for curves, rectangles, meshes, surfaces, blocks, planes, views and lists.";
        internal static string 춌() => "58c001aa-b14a-4e81-bdf8-b8dfd3e585f8";
        internal static string 쵱() => "RenreTor";
        internal static string 쵻() => "RenreTor developers";
    }
}
