/*
 * Splits a cube of space into a count-by-count-by-count grid of voxel cells, flags the cells a
 * mesh passes through, and flood-fills from a chosen cell to mark the region those flags enclose.
 * The constructor only sizes the grid. InitAllBoxes must run next to create the cells and link
 * each one to its face and edge neighbors, because the members that walk the array expect those
 * cells to exist. CalculateIntersection sets Touch flags, CalculateInside spreads Inside flags
 * that stop at Touch cells, and ClearIntersections resets both. Results are read back as bounding
 * boxes or as index-and-flag rows.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using RenreTor.Voxels;

namespace RenreTor
{
    public class SubdivideBox
    {
        /// <summary>
        /// Min corner of the grid; cell (i,j,k) starts at origin + (i,j,k) × length.
        /// </summary>
        private Point3d _origin;
        private readonly double _length;
        /// <summary>
        /// Number of cells along each of the three axes.
        /// </summary>
        private readonly int _count;
        private readonly VoxelCell[,,] _cells;

        /// <summary>
        /// Extent of the whole grid, which can be larger than the requested allLength because the
        /// count is rounded up.
        /// </summary>
        public BoundingBox UnionBoxPreview =>
            new BoundingBox(_origin, _origin + new Vector3d(_length * _count, _length * _count, _length * _count));

        public SubdivideBox(Point3d origin, double length, double allLength)
        {
            _origin = origin;
            _length = length;
            // Example: allLength 10 and length 3 give ceil(3.33) = 4 cells per axis, so the grid
            // is 12 wide.
            _count = (Int32)Math.Ceiling(allLength / length);
            // Entries stay null until InitAllBoxes creates them.
            _cells = new VoxelCell[_count, _count, _count];
        }

        public bool InitAllBoxes()
        {
            // Returns false without creating any cells when there would be fewer than 2 cells per
            // axis, the origin is invalid or the length is not positive.
            if (_count < 2 || !_origin.IsValid || _length <= 0)
                return false;

            CreateCells();

            var maxX = _cells.GetUpperBound(0);
            var maxY = _cells.GetUpperBound(1);
            var maxZ = _cells.GetUpperBound(2);
            // Visits every cell once. Neighbors are looked up by the cell's stored Index, not by
            // the loop variables.
            for (var x = _cells.GetLowerBound(0); x <= maxX; x++)
            for (var z = _cells.GetLowerBound(1); z <= maxY; z++)
            for (var y = _cells.GetLowerBound(2); y <= maxZ; y++)
            {
                var cell = _cells[x, z, y];
                var X = cell.Index.X;
                var Y = cell.Index.Y;
                var Z = cell.Index.Z;

                // GetCell returns null past the grid edge, so boundary cells keep null links. Face
                // links are Z±1 for up/down, X∓1 for left/right and Y∓1 for front/back. The next
                // three calls add the 12 edge-sharing cells; corner-sharing cells are never
                // linked.
                cell.SetFaceNeighbors(GetCell(X, Y, Z + 1), GetCell(X, Y, Z - 1), GetCell(X - 1, Y, Z), GetCell(X + 1, Y, Z), GetCell(X, Y - 1, Z), GetCell(X, Y + 1, Z));
                cell.SetLowerEdgeNeighbors(GetCell(X - 1, Y, Z - 1), GetCell(X + 1, Y, Z - 1), GetCell(X, Y - 1, Z - 1), GetCell(X, Y + 1, Z - 1));
                cell.SetSideEdgeNeighbors(GetCell(X - 1, Y - 1, Z), GetCell(X + 1, Y - 1, Z), GetCell(X - 1, Y + 1, Z), GetCell(X + 1, Y + 1, Z));
                cell.SetUpperEdgeNeighbors(GetCell(X - 1, Y, Z + 1), GetCell(X + 1, Y, Z + 1), GetCell(X, Y - 1, Z + 1), GetCell(X, Y + 1, Z + 1));
            }

            return true;
        }

        /// <summary>
        /// Returns the cell's box followed by the boxes of its linked neighbors, or an empty array
        /// when the index is off the grid.
        /// </summary>
        public BoundingBox[] PreviewOneBox(int x, int y, int z)
        {
            var boxes = new List<BoundingBox>();
            var cell = GetCell(x, y, z);
            if (cell == null) return boxes.ToArray();

            boxes.Add(cell.GetBoundingBox());
            boxes.AddRange(cell.NeighborBoxes());

            return boxes.ToArray();
        }

        /// <summary>
        /// Clears Touch and Inside on every cell; the cells must already exist.
        /// </summary>
        public void ClearIntersections()
        {
            var maxX = _cells.GetUpperBound(0);
            var maxY = _cells.GetUpperBound(1);
            var maxZ = _cells.GetUpperBound(2);
            for (var x = _cells.GetLowerBound(0); x <= maxX; x++)
            for (var y = _cells.GetLowerBound(1); y <= maxY; y++)
            for (var z = _cells.GetLowerBound(2); z <= maxZ; z++)
            {
                _cells[x, y, z].Reset();
            }
        }

        /// <summary>
        /// Marks as Touch every cell that shares a grid edge the mesh crosses, testing only cells
        /// inside the mesh's bounding box. Flags add up across calls until ClearIntersections runs.
        /// </summary>
        public void CalculateIntersection(Mesh mesh)
        {
            var meshLength = mesh.GetBoundingBox(true);
            // Indices of the cells overlapping the mesh's bounding box, clamped to the grid.
            var touched = GetCellIndices(meshLength);
            if (touched.Count == 0)
            {
                // Logs the mesh box corners when no grid cell overlaps it.
                RhinoApp.WriteLine(string.Format(a.ar.쵕(), meshLength.Min, meshLength.Max));
                return;
            }
            // A mesh whose box fits inside one cell may cross none of that cell's edges, so that
            // cell is flagged directly.
            if (touched.Count == 1)
            {
                var only = touched[0];
                _cells[only[0], only[1], only[2]].Touch = true;
            }

            foreach (var index in touched)
            {
                var cell = _cells[index[0], index[1], index[2]];
                // Each cell tests only the three edges that start at its own min corner.
                foreach (var edge in cell.Edges)
                {
                    int[] faceIds;
                    // An empty hit array means the mesh does not cross this edge.
                    if (Intersection.MeshLine(mesh, edge.Line, out faceIds).Length == 0)
                        continue;

                    // Up to four cells share the edge; the slots that fall off the grid are null.
                    foreach (var neighbor in cell.CellsAroundEdge(edge.Kind))
                    {
                        if (neighbor != null)
                            neighbor.Touch = true;
                    }

                    // After the first crossing edge, the cell's remaining edges are skipped.
                    break;
                }
            }
        }

        /// <summary>
        /// 데이터 셋으로 인출해보기
        /// </summary>
        public List<int[]> GetInsideBools()
        {
            // Produces count³ rows of {i, j, k, flag} with k varying fastest. The flag is 0 when
            // Inside is set and 1 otherwise.
            var data = new List<int[]>();
            for (var i = 0; i < _count; i++)
            for (var j = 0; j < _count; j++)
            for (var k = 0; k < _count; k++)
            {
                var inside = _cells[i, j, k].Inside ? 0 : 1;
                data.Add(new[] { i, j, k, inside });
            }

            return data;
        }

        /// <summary>
        /// Valid indices run from 0 to _count − 1.
        /// </summary>
        private bool IsInRange(int value)
        {
            return value > -1 && value < _count;
        }

        /// <summary>
        /// 바운드박스 전수 조사
        /// </summary>
        /// <param name="x">인덱스 x</param>
        /// <param name="y">인덱스 y</param>
        /// <param name="z">인덱스 z</param>
        public bool CalculateInside(int x, int y, int z)
        {
            // Flood-fills Inside across the 18-neighbor links, starting at the given cell and
            // stopping at Touch cells. Returns false and changes nothing when the index is off the
            // grid.
            if (!IsInRange(x) || !IsInRange(y) || !IsInRange(z)) return false;

            var start = _cells[x, y, z];
            // A start cell that is already filled, or that the mesh crosses, leaves every flag
            // unchanged.
            if (start.Inside || start.Touch) return false;

            var current = new List<VoxelCell> { start };
            var next = new List<VoxelCell>();

            // Works in breadth-first layers. A cell may be queued more than once, but Expand skips
            // it once it is filled. Each cell is marked at most once, so the layers empty out and
            // the loop ends.
            while (current.Count > 0)
            {
                foreach (var cell in current)
                {
                    var neighbors = Expand(cell);
                    if (neighbors != null) next.AddRange(neighbors);
                }

                current.Clear();
                current.AddRange(next);
                next.Clear();
            }

            return true;
        }

        /// <summary>
        /// Marks the cell and returns its neighbors, or returns null when the cell is already
        /// filled or is a Touch wall.
        /// </summary>
        private IEnumerable<VoxelCell> Expand(VoxelCell cell)
        {
            if (cell.Inside || cell.Touch) return null;
            cell.Inside = true;

            return cell.Neighbors();
        }

        /// <summary>
        /// 결정된 Inside 바운드박스
        /// </summary>
        public IEnumerable<BoundingBox> InsideBoxes
        {
            // Yields cells whose Inside flag is clear, which includes Touch cells. The flags are
            // read lazily, at enumeration time.
            get
            {
                var maxX = _cells.GetUpperBound(0);
                var maxY = _cells.GetUpperBound(1);
                var maxZ = _cells.GetUpperBound(2);

                for (var x = _cells.GetLowerBound(0); x <= maxX; x++)
                for (var z = _cells.GetLowerBound(1); z <= maxY; z++)
                for (var y = _cells.GetLowerBound(2); y <= maxZ; y++)
                {
                    var cell = _cells[x, z, y];
                    if (cell == null || cell.Inside) continue;

                    yield return cell.GetBoundingBox();
                }
            }
        }

        /// <summary>
        /// 교집합 바운드박스
        /// </summary>
        public IEnumerable<BoundingBox> IntersectedBoxes
        {
            // Yields cells the mesh was found to cross, read lazily at enumeration time.
            get
            {
                var maxX = _cells.GetUpperBound(0);
                var maxY = _cells.GetUpperBound(1);
                var maxZ = _cells.GetUpperBound(2);

                for (var x = _cells.GetLowerBound(0); x <= maxX; x++)
                for (var z = _cells.GetLowerBound(1); z <= maxY; z++)
                for (var y = _cells.GetLowerBound(2); y <= maxZ; y++)
                {
                    var cell = _cells[x, z, y];
                    if (cell == null || !cell.Touch) continue;

                    yield return cell.GetBoundingBox();
                }
            }
        }

        /// <summary>
        /// Converts the box corners to cell indices and clamps them to the grid. Example: count 10,
        /// min (−3,2,2) and max (12,4,2) give i 0..9, j 2..4 and k 2, which is 30 indices. A box
        /// lying wholly past one side clamps to min &gt; max and adds nothing.
        /// </summary>
        private List<int[]> GetCellIndices(BoundingBox box)
        {
            var data = new List<int[]>();

            var min = ToCellIndex(box.Min);
            var max = ToCellIndex(box.Max);

            // When both corners land in the same cell, that index is returned only if it lies on
            // the grid.
            if (min.Same(max))
            {
                if (IsInRange(min.X) && IsInRange(min.Y) && IsInRange(min.Z))
                    data.Add(min.Values);
                return data;
            }

            var minI = Math.Max(0, min.X);
            var minJ = Math.Max(0, min.Y);
            var minK = Math.Max(0, min.Z);

            var maxI = Math.Min(_count - 1, max.X);
            var maxJ = Math.Min(_count - 1, max.Y);
            var maxK = Math.Min(_count - 1, max.Z);

            for (var k = minK; k <= maxK; k++)
            for (var j = minJ; j <= maxJ; j++)
            for (var i = minI; i <= maxI; i++)
            {
                data.Add(new[] { i, j, k });
            }

            return data;
        }

        /// <summary>
        /// Creates each cell with its own index; links are set afterwards by InitAllBoxes.
        /// </summary>
        private void CreateCells()
        {
            for (var k = 0; k < _count; k++)
            for (var j = 0; j < _count; j++)
            for (var i = 0; i < _count; i++)
            {
                var cell = new VoxelCell(new CellIndex(i, j, k), _origin, _length);
                _cells[i, j, k] = cell;
            }
        }

        /// <summary>
        /// Uses Floor, so points below the origin give negative indices. Example: origin 0 and
        /// length 2 map x = 5 to 2 and x = −0.5 to −1. A point exactly on a cell's max face falls
        /// into the next cell.
        /// </summary>
        private CellIndex ToCellIndex(Point3d point3d)
        {
            var dif = point3d - _origin;

            var x = (Int32)Math.Floor(dif.X / _length);
            var y = (Int32)Math.Floor(dif.Y / _length);
            var z = (Int32)Math.Floor(dif.Z / _length);

            return new CellIndex(x, y, z);
        }

        /// <summary>
        /// Returns null for any index off the grid, and also before the cells are created.
        /// </summary>
        private VoxelCell GetCell(int x, int y, int z)
        {
            if (!IsInRange(x) || !IsInRange(y) || !IsInRange(z))
                return null;

            return _cells[x, y, z];
        }
    }
}
