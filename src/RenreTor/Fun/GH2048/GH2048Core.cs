using System;
using System.Collections.Generic;

namespace RenreTor.Fun.GH2048
{
    /// <summary>
    /// Direction of movement on the grid.
    /// </summary>
    internal enum GH2048_Directions
    {
        Up,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// Coordinate pair for empty tiles.
    /// </summary>
    internal struct GH2048_Coordinate
    {
        private int _x_pos;
        private int _y_pos;

        public int X_Pos_Get()
        {
            return _x_pos;
        }
        public void X_Pos_Set(int value)
        {
            _x_pos = value;
        }
        public int Y_Pos_Get()
        {
            return _y_pos;
        }
        public void Y_Pos_Set(int value)
        {
            _y_pos = value;
        }
        public GH2048_Coordinate(int fromX_Pos, int fromY_Pos)
        {
            // A struct constructor must assign every field before calling instance methods on
            // this.
            this = default;
            X_Pos_Set(fromX_Pos);
            Y_Pos_Set(fromY_Pos);
        }
    }

    /// <summary>
    /// A simple 2048 game box representation. The logic for shifting the grid and merging tiles.
    /// </summary>
    internal class GH2048Core
    {
        private readonly int[,] _grid;
        /// <summary>
        /// _line and _newLine are scratch buffers reused for every line of every move.
        /// </summary>
        private readonly int[] _line;
        private readonly int[] _newLine;
        /// <summary>
        /// Snapshot of the grid at the start of a shift, compared afterwards to detect a change.
        /// </summary>
        private readonly int[,] _gridStart;
        private bool _hasGridChanged;
        private readonly List<GH2048_Coordinate> _emptyTiles;
        private readonly Random _random;

        /// <summary>
        /// Get the current grid.
        /// </summary>
        /// <returns>The grid array.</returns>
        public int[,] Grid_Get()
        {
            // Returns the live array, not a copy. Callers write tiles through it.
            return _grid;
        }

        /// <summary>
        /// Initializes the game grid with zero values.
        /// </summary>
        public GH2048Core()
        {
            _grid = new int[4, 4];
            _line = new int[4];
            _newLine = new int[4];
            _emptyTiles = new List<GH2048_Coordinate>(16);
            _random = new Random();
            _gridStart = new int[4, 4];
        }

        /// <summary>
        /// Gets the current score from the grid.
        /// </summary>
        /// <returns>The sum of all tiles in the grid.</returns>
        public int Score_Get()
        {
            // The score is the sum of the tiles, so 2, 2 and 4 give 8. Merging leaves it
            // unchanged; only new tiles raise it.
            var score = 0;
            var grid = Grid_Get();
            var grid_upper_0 = grid.GetUpperBound(0);
            var grid_upper_1 = grid.GetUpperBound(1);

            for (int i = grid.GetLowerBound(0); i <= grid_upper_0; i++)
            {
                for (int j = grid.GetLowerBound(1); j <= grid_upper_1; j++)
                {
                    var _tileValue = grid[i, j];
                    score += _tileValue;
                }
            }

            return score;
        }

        /// <summary>
        /// Resets the grid to its initial state.
        /// </summary>
        public void Core_Reset()
        {
            // Clears the cells only. The empty-tile list and the change flag keep their old values
            // until the next Grid_AddTile or Grid_Shift.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    Grid_Get()[i, j] = 0;
                }
            }
        }

        /// <summary>
        /// Moves the non-zero values of the line to its start.
        /// </summary>
        private void RemovePlaceholders()
        {
            // Cleared first because the buffer still holds the previous line.
            for (int i = 0; i < 4; i++)
                _newLine[i] = 0;

            var index = 0;

            // Keeps order: 0, 2, 0, 4 becomes 2, 4, 0, 0.
            for (int i = 0; i < _line.Length; i++)
                if (_line[i] != 0)
                    _newLine[index++] = _line[i];

            _newLine.CopyTo(_line, 0);
        }

        /// <summary>
        /// Collapse the line, merging equal neighbours.
        /// </summary>
        private void CollapseGrid()
        {
            // Packing first lets tiles separated by gaps merge: 2, 0, 0, 2 becomes 2, 2, 0, 0.
            RemovePlaceholders();

            // A merge zeroes the next cell, so a new tile never merges again in the same move. 2,
            // 2, 2, 2 gives 4, 0, 4, 0 and then 4, 4, 0, 0.
            for (int i = 0; i < _line.Length - 1; i++)
                if (_line[i] != 0 && _line[i] == _line[i + 1])
                {
                    _line[i] += _line[i + 1];
                    _line[i + 1] = 0;
                }

            // Closes the gaps left by merges.
            RemovePlaceholders();
        }

        /// <summary>
        /// Shifts the columns up.
        /// </summary>
        private void MoveColsUp()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    _line[j] = Grid_Get()[j, i];
                }

                CollapseGrid();

                for (int j = 0; j < 4; j++)
                {
                    Grid_Get()[j, i] = _line[j];
                }
            }
        }

        /// <summary>
        /// Shifts the columns down.
        /// </summary>
        private void MoveColsDown()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 3; j >= 0; j--)
                {
                    // Reading the column backwards lets CollapseGrid, which packs toward index 0,
                    // pack toward index 3. For example, 2, 0, 0, 2 moved down gives 0, 0, 0, 4.
                    _line[3 - j] = Grid_Get()[j, i];
                }

                CollapseGrid();

                for (int j = 3; j >= 0; j--)
                {
                    Grid_Get()[j, i] = _line[3 - j];
                }
            }
        }

        /// <summary>
        /// Shifts the rows left.
        /// </summary>
        private void MoveRowsLeft()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    _line[j] = Grid_Get()[i, j];
                }

                CollapseGrid();

                for (int j = 0; j < 4; j++)
                {
                    Grid_Get()[i, j] = _line[j];
                }
            }
        }

        /// <summary>
        /// Shifts the rows right.
        /// </summary>
        private void MoveRowsRight()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 3; j >= 0; j--)
                {
                    // Same reversal as MoveColsDown, along the second index.
                    _line[3 - j] = Grid_Get()[i, j];
                }

                CollapseGrid();

                for (int j = 3; j >= 0; j--)
                {
                    Grid_Get()[i, j] = _line[3 - j];
                }
            }
        }

        /// <summary>
        /// Checks if the grid has changed.
        /// </summary>
        /// <returns>Boolean indicates if grid has or not changed.</returns>
        public bool GetGridHasChanged()
        {
            return _hasGridChanged;
        }

        /// <summary>
        /// Sets the grid has changed flag.
        /// </summary>
        /// <param name="value"></param>
        public void SetGridHasChanged(bool value)
        {
            _hasGridChanged = value;
        }

        /// <summary>
        /// Makes the grid to shift.
        /// </summary>
        /// <param name="direction"></param>
        public void Grid_Shift(GH2048_Directions direction)
        {
            // Array.Copy treats both 4x4 arrays as 16 flat elements.
            Array.Copy(_grid, _gridStart, _grid.Length);
            // Reset so that a previous move's result does not carry into this one.
            SetGridHasChanged(false);

            switch (direction)
            {
                // The attributes draw the first index along x and the second along y, so Up packs
                // toward second index 0 through MoveRowsLeft. The method names follow the array,
                // not the screen.
                case GH2048_Directions.Up:
                    MoveRowsLeft();
                    break;
                case GH2048_Directions.Down:
                    MoveRowsRight();
                    break;
                case GH2048_Directions.Left:
                    MoveColsUp();
                    break;
                case GH2048_Directions.Right:
                    MoveColsDown();
                    break;
            }

            // Only ever sets the flag to true. It stays false from above when nothing moved.
            HasGridChanged();
        }

        /// <summary>
        /// Checks if the grid has changed.
        /// </summary>
        private void HasGridChanged()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (_grid[i, j] != _gridStart[i, j])
                    {
                        SetGridHasChanged(true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the empty tiles.
        /// </summary>
        private void FindEmptyTiles()
        {
            // Rebuilt from scratch, so it matches the grid at the moment of this call.
            _emptyTiles.Clear();

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (Grid_Get()[i, j] == 0)
                    {
                        _emptyTiles.Add(new GH2048_Coordinate(i, j));
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new tile to the grid.
        /// </summary>
        public void Grid_AddTile()
        {
            FindEmptyTiles();

            // A full board adds nothing.
            if (_emptyTiles.Count > 0)
            {
                int _randomTileIndex = _random.Next(0, _emptyTiles.Count);

                GH2048_Coordinate _coordinate = _emptyTiles[_randomTileIndex];
                // Next(0, 10) yields 0 to 9, so a 4 appears one time in ten and a 2 otherwise.
                Grid_Get()[_coordinate.X_Pos_Get(), _coordinate.Y_Pos_Get()] =
                    _random.Next(0, 10) == 1 ? 4 : 2;

                // Drops the filled cell so the list still matches the grid for GameOverCheck.
                _emptyTiles.RemoveAt(_randomTileIndex);
            }
        }

        /// <summary>
        /// Checks if the game is over.
        /// </summary>
        /// <returns>Boolean indicates if game is over or not.</returns>
        public bool GameOverCheck()
        {
            // Uses the list as Grid_AddTile last left it. The grid is not rescanned here.
            if (_emptyTiles.Count > 0)
                return false;

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Swapping the indices checks both directions in one loop: 4 lines with 3
                    // pairs each way covers all 24 neighbour pairs.
                    if (_grid[i, j] == _grid[i, j + 1] || _grid[j, i] == _grid[j + 1, i])
                        return false;
                }
            }

            return true;
        }
    }
}
