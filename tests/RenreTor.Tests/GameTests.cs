using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Xunit;

namespace RenreTor.Tests
{
    public class GameTests
    {
        /// <summary>The game's 4×4 grid (first index: column from the left, second: row from the top).</summary>
        private static int[,] Grid(GH_Component c)
        {
            object core = c.Attributes.GetType().GetField("_gh2048", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c.Attributes);
            return (int[,])core.GetType().GetMethod("Grid_Get").Invoke(core, null);
        }

        private static void Set(int[,] grid, params (int x, int y, int v)[] tiles)
        {
            System.Array.Clear(grid, 0, grid.Length);
            foreach (var t in tiles) grid[t.x, t.y] = t.v;
        }

        private static int Count(int[,] grid) => grid.Cast<int>().Count(v => v != 0);

        /// <summary>The colour drawn near the left edge of a tile.</summary>
        private static Color Tile(GH_Canvas canvas, GH_Component c, int x, int y)
        {
            RectangleF b = c.Attributes.Bounds;
            Point p = Point.Round(canvas.Viewport.ProjectPoint(new PointF(b.X + 5 + x * 45 + 4, b.Y - 185 + y * 45 + 20)));
            return canvas.Image.GetPixel(p.X, p.Y);
        }

        [Fact]
        public void TilesSlideAndMergeOnArrowKeysAndTheBoardIsDrawn()
        {
            var c = Host.PlaceOnCanvas("2048", out GH_Canvas canvas);
            int[,] grid = Grid(c);
            Assert.Equal(1, Count(grid));

            Set(grid, (0, 0, 2), (1, 0, 2), (3, 0, 4), (2, 1, 8), (2, 3, 8));
            canvas.Press(Keys.Left);
            Assert.Equal(4, grid[0, 0]);
            Assert.Equal(4, grid[1, 0]);
            Assert.Equal(8, grid[0, 1]);
            Assert.Equal(8, grid[0, 3]);
            Assert.Equal(4 + 1, Count(grid));
            Assert.Contains(grid.Cast<int>().Sum() - 24, new[] { 2, 4 });

            Set(grid, (2, 1, 8), (2, 3, 8), (0, 3, 2));
            canvas.Press(Keys.Up);
            Assert.Equal(16, grid[2, 0]);
            Assert.Equal(2, grid[0, 0]);
            Assert.Equal(2 + 1, Count(grid));
            Assert.Equal(Point.Empty, canvas.Viewport.Target);

            Set(grid, (0, 0, 2), (1, 0, 4));
            canvas.Press(Keys.Up);
            Assert.Equal(2, Count(grid));

            canvas.Refresh();
            Assert.Equal(Color.FromArgb(238, 228, 218).ToArgb(), Tile(canvas, c, 0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(240, 200, 160).ToArgb(), Tile(canvas, c, 1, 0).ToArgb());
            Assert.Equal(Color.FromArgb(220, 220, 220).ToArgb(), Tile(canvas, c, 3, 3).ToArgb());
        }

        [Fact]
        public void TheGameEndsWhenNoMoveIsLeftAndResetStartsANewOne()
        {
            var c = Host.PlaceOnCanvas("2048", out GH_Canvas canvas);
            int[,] grid = Grid(c);
            System.Array.Clear(grid, 0, grid.Length);
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 3; y++)
                    grid[x, y] = (x + y) % 2 == 0 ? 64 : 128;
            grid[0, 3] = 8; grid[1, 3] = 16; grid[2, 3] = 32;
            canvas.Press(Keys.Right);                 // the last row slides right, the new tile fills the board
            Assert.Equal(new[] { 8, 16, 32 }, new[] { grid[1, 3], grid[2, 3], grid[3, 3] });
            Assert.Equal(16, Count(grid));

            canvas.Press(Keys.Left);                  // no move is left: the game is over
            grid[3, 3] = 0;
            canvas.Press(Keys.Right);
            Assert.Equal(0, grid[3, 3]);
            Assert.Equal(16, grid[2, 3]);

            RectangleF b = c.Attributes.Bounds;
            canvas.ClickAt(new PointF(b.X + 20, b.Y + 15));
            Assert.Equal(1, Count(grid));
            Assert.Contains(grid.Cast<int>().Max(), new[] { 2, 4 });
            int[] before = grid.Cast<int>().ToArray();
            canvas.Press(before.Take(4).Any(v => v != 0) ? Keys.Right : Keys.Left);
            Assert.NotEqual(before, grid.Cast<int>().ToArray());
        }
    }
}
