/*
 * Splits a cubic region into a count×count×count grid of equal cells, marks the cells a mesh
 * passes through, and flood-fills outward from a seed cell up to those marked cells. The
 * constructor only sizes the grid. InitAllBoxes must run next, because it creates the cells and
 * links each one to its neighbours. After that, CalculateIntersection sets Intersect flags,
 * CalculateInside spreads Inside flags through the neighbour links, and the results are read
 * through GetInsideBools, InsideBoxes and IntersectedBoxes. All of these share the singleBoxes
 * array and the two flags kept on each cell.
 */
using System;
using System.Collections.Generic;
using RenreTor.Common;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace RenreTor.Subdivide
{
    public class SubdivideBox
    {
        #region 属性

        private Point3d origin;
        private double length;
        private int count;

        private SingleBox[,,] singleBoxes;

        /// <summary>
        /// The preview cube is built from count whole cells, so it can reach past allLength: origin
        /// 0, length 2, count 5 gives a cube from (0,0,0) to (10,10,10).
        /// </summary>
        public BoundingBox UnionBoxPreview =>
            new BoundingBox(this.origin,
                this.origin + new Vector3d(this.length * this.count, this.length * this.count, this.length * this.count));

        #endregion

        #region 方法

        public SubdivideBox(Point3d origin, double length, double allLength)
        {
            this.origin = origin;
            this.length = length;
            // The count is rounded up so the grid covers at least allLength on each axis. For
            // example, allLength 10 and length 3 give Ceiling(3.33) = 4 cells, spanning 12.
            this.count = (int) Math.Ceiling(allLength / length);
            this.singleBoxes = new SingleBox[this.count, this.count, this.count];
        }

        public bool InitAllBoxes()
        {
            // A grid with fewer than two cells per axis, an invalid origin or a non-positive cell
            // size is refused, and the cells are left unset.
            if (this.count < 2 || !this.origin.IsValid || this.length <= 0)
                return false;
            //添加包围
            InitContent();
            foreach (SingleBox box in this.singleBoxes)
            {
                // Collects 18 neighbours: the 6 that share a face, then the 4 edge neighbours in
                // the layer below (z-1), the 4 diagonal ones in the same layer, and the 4 in the
                // layer above (z+1). A neighbour outside the grid comes back from GetBox as null.
                int ix = box.Index.X, iy = box.Index.Y, iz = box.Index.Z;
                var x1 = GetBox(ix, iy, iz + 1);
                var x2 = GetBox(ix, iy, iz - 1);
                var x3 = GetBox(ix - 1, iy, iz);
                var x4 = GetBox(ix + 1, iy, iz);
                var x5 = GetBox(ix, iy - 1, iz);
                var x6 = GetBox(ix, iy + 1, iz);

                var x7 = GetBox(ix - 1, iy, iz - 1);
                var x8 = GetBox(ix + 1, iy, iz - 1);
                var x9 = GetBox(ix, iy - 1, iz - 1);
                var x10 = GetBox(ix, iy + 1, iz - 1);

                var x11 = GetBox(ix - 1, iy - 1, iz);
                var x12 = GetBox(ix + 1, iy - 1, iz);
                var x13 = GetBox(ix - 1, iy + 1, iz);
                var x14 = GetBox(ix + 1, iy + 1, iz);

                var x15 = GetBox(ix - 1, iy, iz + 1);
                var x16 = GetBox(ix + 1, iy, iz + 1);
                var x17 = GetBox(ix, iy - 1, iz + 1);
                var x18 = GetBox(ix, iy + 1, iz + 1);

                box.AddChildren(x1, x2, x3, x4, x5, x6);
                box.AddLowerChildren(x7, x8, x9, x10);
                box.AddMiddleChildren(x11, x12, x13, x14);
                box.AddUpperChildren(x15, x16, x17, x18);
            }

            return true;
        }

        public BoundingBox[] PreviewOneBox(int x, int y, int z)
        {
            var boxes = new List<BoundingBox>();
            // A coordinate outside the grid yields null here, so the method returns an empty
            // array.
            var sbox = GetBox(x, y, z);
            if (sbox != null)
            {
                boxes.Add(sbox.BoundingBox);
                boxes.AddRange(sbox.Decorate());
            }

            return boxes.ToArray();
        }

        public void ClearIntersections()
        {
            // Needs InitAllBoxes to have filled the grid, because each element is dereferenced.
            foreach (SingleBox box in this.singleBoxes)
                box.ClearIntersected();
        }

        public void CalculateIntersection(Mesh mesh)
        {
            var box = mesh.GetBoundingBox(true);
            // Only the grid cells covered by the mesh's bounding box are tested.
            var pts = GetIntersectedIndexes(box);
            if (pts.Count == 0)
            {
                // Nothing is marked when the mesh's bounding box lies entirely outside the grid.
                // Only a message with the box corners is printed.
                RhinoApp.WriteLine(string.Format(a.aq.쿽쾭(), box.Min, box.Max));
                return;
            }

            if (pts.Count == 1)
            {
                var it = pts[0];
                singleBoxes[it[0], it[1], it[2]].Intersect = true;
            }

            foreach (int[] pt in pts)
            {
                SingleBox sp = this.singleBoxes[pt[0], pt[1], pt[2]];
                foreach (Node node in sp.Nodes)
                {
                    // The search stops at the first node whose line hits the mesh. The cells
                    // across that node's face are marked, and then the loop moves on to the next
                    // candidate cell.
                    if (Intersection.MeshLine(mesh, node.Line, out int[] _).Length <= 0)
                        continue;
                    foreach (SingleBox box2 in sp.GetCrossFaceBoxes(node.Face()))
                        if (box2 != null)
                            box2.Intersect = true;
                    break;
                }
            }
        }

        public List<int[]> GetInsideBools()
        {
            var list = new List<int[]>();
            for (int x = 0; x < this.count; x++)
            for (int y = 0; y < this.count; y++)
            for (int z = 0; z < this.count; z++)
            {
                // Each entry has the form [x, y, z, v], where v is 0 for cells flagged Inside and
                // 1 for the rest.
                int v = this.singleBoxes[x, y, z].Inside ? 0 : 1;
                list.Add(new[] {x, y, z, v});
            }

            return list;
        }

        public bool CalculateInside(int x, int y, int z)
        {
            if (ContainsIndex(x) && ContainsIndex(y) && ContainsIndex(z))
            {
                SingleBox iniBox = this.singleBoxes[x, y, z];
                // The seed must be an unmarked, non-intersected cell, so a repeated call on a
                // filled region returns false.
                if (iniBox.Inside || iniBox.Intersect)
                    return false;
                else
                {
                    var aZones = new List<SingleBox>();
                    var bZones = new List<SingleBox>();
                    aZones.AddRange(CollectInside(iniBox));
                    // This is a breadth-first fill, one ring of children per pass. A cell reached
                    // twice is already flagged Inside on the second visit, so CollectInside
                    // returns null for it and it adds nothing. The loop ends once a pass finds no
                    // new cells.
                    while (aZones.Count > 0)
                    {
                        foreach (var bar in aZones)
                        {
                            var foo = CollectInside(bar);
                            if (foo != null) bZones.AddRange(foo);
                        }

                        aZones.Clear();
                        aZones.AddRange(bZones);
                        bZones.Clear();
                    }

                    return true;
                }
            }
            else
                return false;
        }

        private IEnumerable<SingleBox> CollectInside(SingleBox box)
        {
            // Intersected cells act as walls, and cells already flagged are not expanded a second
            // time.
            if (box.Inside || box.Intersect)
                return null;
            box.Inside = true;
            return box.Children;
        }

        public IEnumerable<BoundingBox> InsideBoxes
        {
            get
            {
                foreach (SingleBox box in this.singleBoxes)
                {
                    // Null entries are skipped, so these enumerations can run before InitAllBoxes.
                    if (box == null || box.Inside) continue;
                    yield return box.BoundingBox;
                }
            }
        }

        public IEnumerable<BoundingBox> IntersectedBoxes
        {
            get
            {
                foreach (SingleBox box in this.singleBoxes)
                {
                    if (box == null || !box.Intersect) continue;
                    yield return box.BoundingBox;
                }
            }
        }

        private bool ContainsIndex(int i) => i > -1 && i < this.count;

        private SingleBox GetBox(int x, int y, int z)
        {
            if (ContainsIndex(x) && ContainsIndex(y) && ContainsIndex(z))
                return this.singleBoxes[x, y, z];
            else
                return null;
        }

        private List<int[]> GetIntersectedIndexes(BoundingBox box)
        {
            var list = new List<int[]>();
            var iniIndex = GetIndex(box.Min);
            var endIndex = GetIndex(box.Max);
            // The early path handles a mesh box that falls within a single cell. That cell is kept
            // only if its index lies in the grid.
            if (iniIndex.Equals(endIndex))
            {
                if (ContainsIndex(iniIndex.X) && ContainsIndex(iniIndex.Y) && ContainsIndex(iniIndex.Z))
                    list.Add(iniIndex.ToArray());
                return list;
            }

            // Clamping limits the range to the grid. For example, with origin 0 and length 2,
            // corners (1,3,-1) and (5,3.5,1) give indexes (0,1,-1) and (2,1,0), which clamp to x
            // 0..2, y 1, z 0, so 3 cells. If the box lies wholly outside on an axis, the start
            // ends up greater than the end and the list stays empty.
            int x1 = Math.Max(0, iniIndex.X),
                y1 = Math.Max(0, iniIndex.Y),
                z1 = Math.Max(0, iniIndex.Z),
                x2 = Math.Min(this.count - 1, endIndex.X),
                y2 = Math.Min(this.count - 1, endIndex.Y),
                z2 = Math.Min(this.count - 1, endIndex.Z);
            for (int z = z1; z <= z2; z++)
                for (int y = y1; y <= y2; y++)
                    for (int x = x1; x <= x2; x++)
                        list.Add(new[] {x, y, z});
            return list;
        }

        private void InitContent()
        {
            for (int k = 0; k < this.count; k++)
            for (int j = 0; j < this.count; j++)
            for (int i = 0; i < this.count; i++)
            {
                var index = new I3(i, j, k);
                var li = new SingleBox(index, this.origin, this.length);
                this.singleBoxes[i, j, k] = li;
            }
        }

        private I3 GetIndex(Point3d pt)
        {
            Vector3d v = pt - this.origin;
            // Floor rather than truncation puts points just below the origin at index -1. For
            // example, -0.5/2 becomes -1, not 0, so ContainsIndex then rejects them.
            int x = (int) Math.Floor(v.X / this.length);
            int y = (int) Math.Floor(v.Y / this.length);
            int z = (int) Math.Floor(v.Z / this.length);
            return new I3(x, y, z);
        }

        #endregion
    }
}
