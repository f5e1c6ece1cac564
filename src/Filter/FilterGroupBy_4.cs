/*
 * Groups the items of one list into data-tree branches according to the matching values in a
 * second list of the same length. Each value is reduced to an integer key through
 * CommonValuetoHashValues. Items with equal keys share a branch, and branches are numbered in the
 * order their key first appears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Properties;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper;
using RenreTor.Midi;

namespace RenreTor.Filter
{
	    public class FilterGroupBy_4 : GH_Component, ICategoryIndexed
            {
                public ushort CategoryIndex => 4;

                public FilterGroupBy_4()
                          : base(Resources.GroupByComponent_name, Resources.GroupByComponent_name, Resources.GroupByComponent_description, Resources.TabName, Resources.PanelName)
                        {
                }

                protected override void RegisterInputParams(GH_InputParamManager pManager)
                {
                            pManager.AddGenericParameter(Resources.representative_Data, Resources.representative_Data, Resources.representative_Data, GH_ParamAccess.list);
                    pManager.AddGenericParameter(Resources.groupby_Data, Resources.groupby_Data, Resources.groupby_Data, GH_ParamAccess.list);
                }

                protected override void RegisterOutputParams(GH_OutputParamManager pManager)
                {
                    pManager.AddGenericParameter(Resources.representative_Data, Resources.representative_Data, Resources.representative_Data, GH_ParamAccess.tree);
                }

                protected override void SolveInstance(IGH_DataAccess DA)
                {
                    List<IGH_Goo> values = new List<IGH_Goo>();
                    DA.GetDataList(1, values);
                    List<IGH_Goo> presentation = new List<IGH_Goo>();
                    DA.GetDataList(0, presentation);
                    // The two lists must have equal counts because they are paired by index; a
                    // mismatch reports an error and produces no tree.
                    if (presentation.Count != values.Count)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Resources.GroupByError);
                        return;
                    }
                    // Maps each key to its branch path. For example, values a, b, a give paths
                    // {0}, {1}, {0}, so the first and third items end up in branch {0}.
                    Dictionary<int, GH_Path> paths = new Dictionary<int, GH_Path>();
                    int index = 0;
                    var tree = new DataTree<IGH_Goo>();
                    for (int i = 0; i < presentation.Count; i++)
                    {
                        var value = values[i];
                        var hashValue = CommonValuetoHashValues(value);
                        if (!paths.ContainsKey(hashValue))
                        {
                            paths.Add(hashValue, new GH_Path(index++));
                        }
                        var path = paths[hashValue];
                        tree.Add(presentation[i], path);
                    }
                    DA.SetDataTree(0, tree);
                }
            /// <summary>
            /// Builds a string from the first type the goo casts to, trying int, double, Guid,
            /// bool, string, DateTime, colour, complex and point in that order, and returns the
            /// string's hash code. A null goo returns 0 directly. Goo matching none of these types
            /// keeps only the starting text, so all such values share one key.
            /// </summary>
            private int CommonValuetoHashValues(IGH_Goo goo)
            {
                string str = Resources.EmptyText;
                if (goo is null) { return 0; }
                // Because int is tried before double, a value that casts to both is keyed by its
                // integer text.
                if (goo.CastTo(out int r)) { str += r.ToString(); }
                else if (goo.CastTo(out double r1)) { str += r1.ToString(); }
                else if (goo.CastTo(out Guid r4)) { str += r4.ToString(); }
                else if (goo.CastTo(out bool r2)) { str += r2.ToString(); }
                else if (goo.CastTo(out string r3)) { str += r3; }
                else if (goo.CastTo(out DateTime r5)) { str += r5.ToString(); }
                else if (goo.CastTo(out Color r6)) { str += r6.ToArgb().ToString(); }
                else if (goo.CastTo(out Grasshopper.Kernel.Types.Complex r7)) { str += r7.ToString(); }
                else if (goo.CastTo(out Point3d r8)) { str += r8.ToString(); }
                return str.GetHashCode();
            }
            protected override Bitmap Icon => Resources.GroupByIcon;

            public override Guid ComponentGuid => new Guid(Resources.GroupByComponent_GUID);
        }
}
