/*
 * Groups one list into tree branches by the value of a parallel key list. GetHashID reduces each
 * key to an integer. The first time an integer is seen, it gets the next branch number, and every
 * data item whose key yields that integer is appended to that branch, keeping input order within
 * each branch.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
    public class FilterGroupBy : GH_Component, KeywordComponent
    {
        public ushort CategoryIndex => 4;

        public FilterGroupBy()
          : base(aq.쿅(), aq.쿅(), aq.쿾쿀(), aq.쾵(), aq.쿡쿀())
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(aq.쿾쿊(), aq.쿾쿊(), aq.쿾쿊(), GH_ParamAccess.list);
            pManager.AddGenericParameter(aq.쿾쿉(), aq.쿾쿉(), aq.쿾쿉(), GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(aq.쿾쿊(), aq.쿾쿊(), aq.쿾쿊(), GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_Goo> search_target = new List<IGH_Goo>();
            DA.GetDataList(1, search_target);
            List<IGH_Goo> target_data = new List<IGH_Goo>();
            DA.GetDataList(0, target_data);
            // Data and keys are matched by index, so unequal lengths stop the solve with an error
            // and no output.
            if (target_data.Count != search_target.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, aq.쿾퀑());
                return;
            }
            Dictionary<int, GH_Path> has_paths = new Dictionary<int, GH_Path>();
            int index = 0;
            DataTree<IGH_Goo> output = new DataTree<IGH_Goo>();
            for (int i = 0; i < target_data.Count; i++)
            {
                IGH_Goo goo = search_target[i];
                int id = GetHashID(goo);
                if (!has_paths.ContainsKey(id))
                {
                    // Branches are numbered in order of first appearance: keys a, b, a, c give
                    // paths {0}, {1}, {0}, {2}.
                    has_paths.Add(id, new GH_Path(index++));
                }
                GH_Path path = has_paths[id];
                output.Add(target_data[i], path);
            } 
            DA.SetDataTree(0, output);
        }
        /// <summary>
        /// Appends the key's value as text to a fixed prefix and hashes the whole string. Only the
        /// first cast that succeeds is used, tried in the order int, double, Guid, bool, string,
        /// DateTime, Color, Complex and Point3d. A null key returns 0 directly.
        /// </summary>
        int GetHashID (IGH_Goo goo)
        {
            string toString = aq.쾨();
            if (goo == null) { return 0; }
            if(goo.CastTo(out int gint))
            {
                toString += gint.ToString();
            }    
            else if(goo.CastTo(out double gdouble))
            {
                toString += gdouble.ToString();
            }    
            else if (goo.CastTo(out Guid gGuid))
            {
                toString += gGuid.ToString();
            }   
            else if (goo.CastTo(out bool gbool))
            {
                toString += gbool.ToString();
            }    
            else if (goo.CastTo(out string gstring))
            {
                toString += gstring;
            }   
            else if (goo.CastTo(out DateTime gDateTime))
            {
                toString += gDateTime.ToString();
            }
            else if (goo.CastTo(out System.Drawing.Color gColor))
            {
                // Colours are keyed by their packed ARGB integer.
                toString += gColor.ToArgb().ToString();
            }
            else if (goo.CastTo(out Complex gComplex))
            {
                toString += gComplex.ToString();
            }
            else if (goo.CastTo(out Rhino.Geometry.Point3d gPoint))
            {
                toString += gPoint.ToString();
            }
            // A key that matches none of the casts hashes only the prefix, so all such keys share
            // one branch.
            return toString.GetHashCode();
        }

        protected override System.Drawing.Bitmap Icon => Resource.Tree;

        public override Guid ComponentGuid => new Guid(aq.쿾퀊());
    }
}
