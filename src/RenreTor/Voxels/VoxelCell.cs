/*
 * A single cube of the grid. It holds its index, its three min-corner edges, the Touch and Inside
 * flags used for mesh crossing and flood fill, and links to up to 18 neighbors that the grid sets
 * after all cells exist. Neighbors feeds the flood fill, CellsAroundEdge names the cells sharing
 * one of its edges, and GetBoundingBox places the cell in world space. Links stay null past the
 * grid boundary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using RenreTor.Shared;

namespace RenreTor.Voxels
{
    internal class VoxelCell
    {
        public readonly CellIndex Index;
        /// <summary>
        /// One edge per axis, each starting at the min corner, so a cell owns only the three edges
        /// meeting there.
        /// </summary>
        public readonly CellEdge[] Edges;
        /// <summary>
        /// Set when the mesh crosses an edge this cell shares; the flood fill treats the cell as a
        /// wall.
        /// </summary>
        public bool Touch;
        /// <summary>
        /// Set by the flood fill. Cells already marked are skipped, so each one is filled at most
        /// once.
        /// </summary>
        public bool Inside;
        private readonly double _length;
        private Point3d _origin;
        /// <summary>
        /// Face neighbors as wired by the grid: up/down are Z+1/Z−1, left/right X−1/X+1 and
        /// front/back Y−1/Y+1.
        /// </summary>
        private VoxelCell _up;
        private VoxelCell _down;
        private VoxelCell _left;
        private VoxelCell _right;
        private VoxelCell _front;
        private VoxelCell _back;
        /// <summary>
        /// Edge neighbors one step up in Z combined with one step in X or Y.
        /// </summary>
        private VoxelCell _upLeft;
        private VoxelCell _upRight;
        private VoxelCell _upFront;
        private VoxelCell _upBack;
        /// <summary>
        /// Edge neighbors in the same Z layer, differing in both X and Y.
        /// </summary>
        private VoxelCell _leftFront;
        private VoxelCell _rightFront;
        private VoxelCell _leftBack;
        private VoxelCell _rightBack;
        /// <summary>
        /// Edge neighbors one step down in Z combined with one step in X or Y.
        /// </summary>
        private VoxelCell _downLeft;
        private VoxelCell _downRight;
        private VoxelCell _downFront;
        private VoxelCell _downBack;

        public VoxelCell(CellIndex index, Point3d origin, double length)
        {
            Index = index;
            _origin = origin;
            _length = length;
            Edges = new[]
            {
                new CellEdge(index, EdgeAxis.X, origin, length),
                new CellEdge(index, EdgeAxis.Y, origin, length),
                new CellEdge(index, EdgeAxis.Z, origin, length)
            };
            // A new cell starts with both flags clear.
            Reset();
        }

        /// <summary>
        /// 바운드박스 초기화
        /// </summary>
        public void Reset()
        {
            Touch = false;
            Inside = false;
        }

        public void SetFaceNeighbors(VoxelCell up, VoxelCell down, VoxelCell left, VoxelCell right, VoxelCell front, VoxelCell back)
        {
            _up = up;
            _down = down;
            _left = left;
            _right = right;
            _front = front;
            _back = back;
        }

        public void SetUpperEdgeNeighbors(VoxelCell left, VoxelCell right, VoxelCell front, VoxelCell back)
        {
            _upLeft = left;
            _upRight = right;
            _upFront = front;
            _upBack = back;
        }

        public void SetSideEdgeNeighbors(VoxelCell leftFront, VoxelCell rightFront, VoxelCell leftBack, VoxelCell rightBack)
        {
            _leftFront = leftFront;
            _rightFront = rightFront;
            _leftBack = leftBack;
            _rightBack = rightBack;
        }

        public void SetLowerEdgeNeighbors(VoxelCell left, VoxelCell right, VoxelCell front, VoxelCell back)
        {
            _downLeft = left;
            _downRight = right;
            _downFront = front;
            _downBack = back;
        }

        /// <summary>
        /// Example: index (2,0,1), length 1 and origin zero give the box (2,0,1)–(3,1,2).
        /// </summary>
        public BoundingBox GetBoundingBox()
        {
            var min = Index.ToPoint(_length, _origin);
            var max = min + new Vector3d(_length, _length, _length);

            return new BoundingBox(min, max);
        }

        /// <summary>
        /// Yields the linked cells in a fixed order: six faces, then the upper, same-layer and
        /// lower edge cells. Null links are skipped, so a boundary cell yields fewer than 18.
        /// </summary>
        public IEnumerable<VoxelCell> Neighbors()
        {
            if (_up != null)
                yield return _up;
            if (_down != null)
                yield return _down;
            if (_left != null)
                yield return _left;
            if (_right != null)
                yield return _right;
            if (_front != null)
                yield return _front;
            if (_back != null)
                yield return _back;

            if (_upLeft != null)
                yield return _upLeft;
            if (_upRight != null)
                yield return _upRight;
            if (_upFront != null)
                yield return _upFront;
            if (_upBack != null)
                yield return _upBack;

            if (_leftFront != null)
                yield return _leftFront;
            if (_rightFront != null)
                yield return _rightFront;
            if (_leftBack != null)
                yield return _leftBack;
            if (_rightBack != null)
                yield return _rightBack;

            if (_downLeft != null)
                yield return _downLeft;
            if (_downRight != null)
                yield return _downRight;
            if (_downFront != null)
                yield return _downFront;
            if (_downBack != null)
                yield return _downBack;
        }

        /// <summary>
        /// Evaluates the neighbor sequence eagerly into an array of boxes.
        /// </summary>
        public BoundingBox[] NeighborBoxes()
        {
            return Neighbors().Select(it => it.GetBoundingBox()).ToArray();
        }

        /// <summary>
        /// Returns this cell and the three others that share the edge starting at this cell's min
        /// corner along kind. For X these are the cells at Z−1, Y−1 and both; for Y at Z−1, X−1 and
        /// both; for Z at X−1, Y−1 and both. Slots that fall off the grid are null, so callers must
        /// skip them.
        /// </summary>
        public VoxelCell[] CellsAroundEdge(EdgeAxis kind)
        {
            var cells = new[] { this, null, null, null };
            switch (kind)
            {
                case EdgeAxis.X:
                    cells[1] = _down;
                    cells[2] = _front;
                    cells[3] = _downFront;
                    return cells;
                case EdgeAxis.Y:
                    cells[1] = _down;
                    cells[2] = _downLeft;
                    cells[3] = _left;
                    return cells;
                case EdgeAxis.Z:
                    cells[1] = _left;
                    cells[2] = _front;
                    cells[3] = _leftFront;
                    return cells;
            }

            // Any other axis value returns only this cell, followed by three nulls.
            return cells;
        }
    }
}
