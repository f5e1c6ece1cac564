/*
 * Turns each branch of a tree into overlapping consecutive pairs. Items j and j+1 are written to a
 * new branch whose path is the original path with j appended. A branch of n items therefore
 * becomes n-1 branches of two. Branches with fewer than two items give no output and raise a
 * warning instead. When placed on the canvas, the component runs DocumentChecker.DocChecking and
 * shows a blank-level message if DocumentState.documentBool is then set.
 */
using System;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;

namespace TalvaRel
{
    public class EveryTwo : GH_Component, ICategoryIndexed
    {
        #region Setup

        public ushort CategoryIndex
        {
            get { return 3; }
        }

        /// <summary>
        /// Initializes a new instance of the EveryTwo class.
        /// </summary>
        public EveryTwo()
          : base(WR_Resource1.Everytwo_Title, WR_Resource1.Everytwo_Title, WR_Resource1.Everytwo_Title, WR_Resource1.WRCategory0, WR_Resource1.SubCategory3)
        {
            // Hidden turns off this component's geometry preview in the Rhino viewport.
            Hidden = true;
        }

        public override void AddedToDocument(GH_Document document)
        {
            DocumentChecker.DocChecking();
            // The flag is read right after DocChecking, so the message reflects the check just
            // made.
            if (DocumentState.documentBool)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, WR_Resource1.SampleWarningMessage);
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(WR_Resource1.everyTwoParam, WR_Resource1.everyTwoParam, WR_Resource1.everyTwoParam, GH_ParamAccess.tree);
            // Optional keeps an unconnected input from flagging the component with a missing-input
            // warning.
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(WR_Resource1.everyTwoParam, WR_Resource1.everyTwoParam_Nick, WR_Resource1.everyTwoParam_Description, GH_ParamAccess.tree);
        }

        #endregion



        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<IGH_Goo> data;
            if (DA.GetDataTree(0, out data))
            {
                var tree = new DataTree<IGH_Goo>();

                // Branches and Paths are enumerated in the same order, so i pairs each branch with
                // its path.
                int i = 0;
                foreach (var branch in data.Branches)
                {
                    if (branch.Count > 1)
                    {
                        // Example: branch {0} holding a, b, c gives {0;0} = a, b and {0;1} = b, c.
                        // Every inner item appears in two pairs.
                        for (int j = 0; j < branch.Count - 1; j++)
                        {
                            var path = data.Paths[i].AppendElement(j);
                            tree.Add(branch[j], path);
                            tree.Add(branch[j + 1], path);
                        }
                    }
                    else
                    {
                        // One warning is added for each branch with zero or one item.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, WR_Resource1.Everytwo_Error);
                    }
                    i++;
                }

                DA.SetDataTree(0, tree);
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return WR_Resource1.Everytwo_Icon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(WR_Resource1.ET_Guid); }
        }
    }
}
