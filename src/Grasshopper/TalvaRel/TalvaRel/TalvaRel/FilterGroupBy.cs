/*
 * Groups the items of the first input into tree branches by the key at the same index in the
 * second input. Each key is reduced by GetHash to an integer. The first time a hash value appears,
 * it is given the next branch number, counting from 0 in order of first appearance. Items whose
 * keys share a hash end up in the same branch. The two lists must have equal counts, otherwise an
 * error is raised and nothing is output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace TalvaRel
{
    public class FilterGroupBy : GH_Component, ICategoryIndexed
    {
        #region Setup

        public ushort CategoryIndex
        {
            get { return 4; }
        }

        /// <summary>
        /// Initializes a new instance of the FilterGroupBy class.
        /// </summary>
        public FilterGroupBy()
          : base(WR_Resource1.FbGroup_Title, WR_Resource1.FbGroup_Title, WR_Resource1.FbGroup_Description, WR_Resource1.WRCategory0, WR_Resource1.SubCategory4)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(WR_Resource1.FbGroup_InParam1, WR_Resource1.FbGroup_InParam1, WR_Resource1.FbGroup_InParam1, GH_ParamAccess.list);
            pManager.AddGenericParameter(WR_Resource1.FbGoup_InParam2, WR_Resource1.FbGoup_InParam2, WR_Resource1.FbGoup_InParam2, GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(WR_Resource1.FbGroup_InParam1, WR_Resource1.FbGroup_InParam1, WR_Resource1.FbGroup_InParam1, GH_ParamAccess.tree);
        }
        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var sourceGoo = new List<IGH_Goo>();
            // Input 1 supplies the keys and input 0 supplies the items to group; the names source
            // and target follow that split.
            DA.GetDataList(1, sourceGoo);

            var targetGoo = new List<IGH_Goo>();
            DA.GetDataList(0, targetGoo);

            if (targetGoo.Count != sourceGoo.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, WR_Resource1.FbGroup_Warning);
                return;
            }

            // Maps each hash value to the branch path it was first given.
            var keys = new Dictionary<int, Grasshopper.Kernel.Data.GH_Path>();
            int path = 0;

            var tree = new DataTree<IGH_Goo>();

            for (int i = 0; i < targetGoo.Count; i++)
            {
                var o = sourceGoo[i];
                int hash = GetHash(o);

                // The post-increment gives the first new key {0}, then {1}, and so on. Example:
                // keys a, b, a, c send the four items to {0}, {1}, {0}, {2}.
                if (!keys.ContainsKey(hash)) keys.Add(hash, new Grasshopper.Kernel.Data.GH_Path(path++));

                var p = keys[hash];
                tree.Add(targetGoo[i], p);
            }

            DA.SetDataTree(0, tree);
        }

        /// <summary>
        /// makes easier hashcodes
        /// </summary>
        private int GetHash(IGH_Goo o)
        {
            string key = WR_Resource1.Error;

            if (o == null)
                return 0;

            // Because the casts are tried in order, a value that converts to several types is
            // keyed by the earliest one that succeeds.
            if (o.CastTo(out int intData))
            {
                key += intData.ToString();
            }
            else if (o.CastTo(out double doubleData))
            {
                key += doubleData.ToString();
            }
            else if (o.CastTo(out Guid guidData))
            {
                key += guidData.ToString();
            }
            else if (o.CastTo(out bool boolData))
            {
                key += boolData.ToString();
            }
            else if (o.CastTo(out string stringData))
            {
                key += stringData;
            }
            else if (o.CastTo(out DateTime dataTimeData))
            {
                key += dataTimeData.ToString();
            }
            else if (o.CastTo(out System.Drawing.Color colourData))
            {
                // Colours are compared by their ARGB value rather than by name text.
                key += colourData.ToArgb().ToString();
            }
            else if (o.CastTo(out Grasshopper.Kernel.Types.Complex complexData))
            {
                key += complexData.ToString();
            }
            else if (o.CastTo(out Point3d pointData))
            {
                key += pointData.ToString();
            }

            return key.GetHashCode();
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return WR_Resource1.FilterGroupComponentIcon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(WR_Resource1.FbGroup_Guid); }
        }
    }
}
