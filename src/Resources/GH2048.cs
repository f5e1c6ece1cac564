// String table of the 2048 game component.
namespace RenreTor.Fun.GH2048
{
    internal static partial class ComponentInfo
    {
        internal static string Name => "2048";
        internal static string Nickname => "2048";
        internal static string Description => "The 2048 game on the canvas: the arrow keys slide the tiles, two equal tiles that meet merge into one.";
        internal static string Category => "RenreTor";
        internal static string SubCategory => "Utility";
        internal static string ComponentGUID => "618416d5-ca6f-4e86-a0a1-9147d0a40157";
        internal static string ResetText => "New game";
        internal static string GameOverText => "Game over";
        internal static string ScoreText => "Score: ";
        internal static string HelpText => "Score: 0";
    }
}
