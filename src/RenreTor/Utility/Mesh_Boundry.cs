/*
 * Holds per-mesh vertex sets used to constrain later mesh editing: fixed vertex indices, plus
 * target vertex indices with a matching target point at the same list position. ToDataTree
 * flattens the three lists into strings on branches 0, 1 and 2. Merge combines several boundaries
 * built on meshes with the same vertex count into one.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

namespace RenreTor.Utility
{
    internal class MeshBoundary
    {
        /// <summary>
        /// Kept parallel to TargetIndices: entry i is the destination for vertex TargetIndices[i].
        /// </summary>
        public List<Point3d> TargetPoints = new List<Point3d>();
        public List<int> TargetIndices = new List<int>();
        public List<int> FixedIndices = new List<int>();
        public Mesh BaseMesh;

        public MeshBoundary(Mesh mesh)
        {
            BaseMesh = mesh;
        }

        public DataTree<string> ToDataTree()
        {
            var dataTree = new DataTree<string>();
            dataTree.AddRange(FixedIndices.Select(a => a.ToString()), new GH_Path(0));
            dataTree.AddRange(TargetIndices.Select(a => a.ToString()), new GH_Path(1));
            dataTree.AddRange(TargetPoints.Select(a => a.ToString()), new GH_Path(2));
            return dataTree;
        }

        /// <summary>
        /// Requires at least one entry, because the result uses the first boundary's mesh. It
        /// returns null as soon as any boundary's mesh has a different vertex count.
        /// </summary>
        public static MeshBoundary Merge(List<MeshBoundary> boundaries)
        {
            var Hline = new MeshBoundary(boundaries[0].BaseMesh);
            // One flag per vertex, set for every fixed index of any boundary, so the merged fixed
            // set is the union.
            var checkNakedVertices = Hline.BaseMesh.Vertices.Select(a => false).ToArray();
            foreach (var boundry in boundaries)
            {
                if (Hline.BaseMesh.Vertices.Count != boundry.BaseMesh.Vertices.Count) return null;
                foreach (var key in boundry.FixedIndices)
                    checkNakedVertices[key] = true;
            }

            foreach (var boundry in boundaries)
                for (var i = 0; i < boundry.TargetIndices.Count; i++)
                {
                    var key = boundry.TargetIndices[i];
                    // Fixed vertices never become targets, and the first boundary to name a vertex
                    // supplies its point. Example: vertex 7 targeted by boundaries A then B keeps
                    // A's point.
                    if (!checkNakedVertices[key] && !Hline.TargetIndices.Contains(key))
                    {
                        Hline.TargetIndices.Add(key);
                        Hline.TargetPoints.Add(boundry.TargetPoints[i]);
                    }
                }

            // The union is rebuilt in ascending index order without duplicates.
            var list = new List<int>();
            for (var i = 0; i < Hline.BaseMesh.Vertices.Count; i++)
                if (checkNakedVertices[i])
                    list.Add(i);
            Hline.FixedIndices = list;
            return Hline;
        }
    }
}
