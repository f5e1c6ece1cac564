// Stand-in for Grasshopper (Rhino's node editor), not the real library: the skin colours of locked objects
// that are selected.
using System.Drawing;

namespace Grasshopper.GUI.Canvas
{
    public static partial class GH_Skin
    {
        public static GH_PaletteStyle palette_locked_selected = new GH_PaletteStyle(Color.FromArgb(150, 170, 140), Color.FromArgb(80, 100, 80));
    }
}
