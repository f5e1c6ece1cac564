/*
 * Holds a mesh together with the vertex indices to keep fixed and the vertex indices to move, each
 * moved index paired by position with a target point. Print writes the three lists as text into
 * tree branches 0, 1 and 2. Union merges several such sets that share one vertex count into a
 * single set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel.Data;

namespace RenreTor
{
    public class MinimalSurfaceData
    {
        /// <summary>
        /// moveToPoints[i] is the target for movedVerticesIndex[i], so the two lists must always be
        /// appended together to stay aligned.
        /// </summary>
        public List<Point3d> moveToPoints;
        public List<int> movedVerticesIndex;
        public List<int> anchorVerticesIndex;
        public Mesh mesh;

        public MinimalSurfaceData(Mesh mesh)
        {
            this.moveToPoints = new List<Point3d>();
            this.movedVerticesIndex = new List<int>();
            this.anchorVerticesIndex = new List<int>();
            this.mesh = mesh;
        }

        public DataTree<string> Print()
        {
            var thisdata = new DataTree<string>();

            thisdata.AddRange(anchorVerticesIndex.Select(m => m.ToString()), new Grasshopper.Kernel.Data.GH_Path(0));
            thisdata.AddRange(movedVerticesIndex.Select(m => m.ToString()), new Grasshopper.Kernel.Data.GH_Path(1));
            thisdata.AddRange(moveToPoints.Select(p => p.ToString()), new Grasshopper.Kernel.Data.GH_Path(2));

            return thisdata;
        }

        /// <summary>
        /// Needs at least one element, and the result keeps a reference to the first item's mesh.
        /// An anchor in any input wins over every move of that vertex, and for a vertex moved in
        /// several inputs the first in list order wins. Example: A anchors {2} and moves 1→p, 2→q;
        /// B moves 1→r, 3→s; the union anchors [2] and moves [1, 3] to [p, s]. Returns null if any
        /// vertex count differs.
        /// </summary>
        static public MinimalSurfaceData Union(List<MinimalSurfaceData> datas)
        {

            MinimalSurfaceData newData = new MinimalSurfaceData(datas[0].mesh);

            var anchorVerticeStates = newData.mesh.Vertices.Select(m => false).ToArray();

            foreach (var data in datas)
            {
                if (newData.mesh.Vertices.Count != data.mesh.Vertices.Count)
                {
                    return null;
                }
                foreach (var anchor in data.anchorVerticesIndex)
                {
                    anchorVerticeStates[anchor] = true;
                }
            }

            foreach (var data in datas)
            {
                for (int i = 0; i < data.movedVerticesIndex.Count; i++)
                {
                    var MVindex = data.movedVerticesIndex[i];

                    if (anchorVerticeStates[MVindex])
                        continue;

                    if (newData.movedVerticesIndex.Contains(MVindex))
                        continue;



                    newData.movedVerticesIndex.Add(MVindex);
                    newData.moveToPoints.Add(data.moveToPoints[i]);

                }
            }


            // Rebuilding the anchors from the flag array sorts them ascending and drops duplicates
            // that came from overlapping inputs.
            var anchorVerticesIndex = new List<int>();
            for (int i = 0; i < newData.mesh.Vertices.Count; i++)
            {
                if (anchorVerticeStates[i])
                {
                    anchorVerticesIndex.Add(i);
                }
            }
            newData.anchorVerticesIndex = anchorVerticesIndex;
            return newData;
        }
    }
}
