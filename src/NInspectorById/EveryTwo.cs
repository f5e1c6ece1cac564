/*
 * Turns every branch of a data tree into overlapping pairs of neighbouring items. SolveInstance
 * walks the branches in step with their paths. It writes items i and i+1 into a new branch whose
 * path is the source path with i appended. Branches with fewer than two items add a warning and
 * produce no branch.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace RenreTor {
    public class EveryTwo : GH_Component, INI {
        public ushort CategoryIndex {
            get {
                return 3;
            }
        }
        public EveryTwo () : base ( NInspector.QCSK () , NInspector.QCSK () , NInspector.QCSK () , NInspector.QQQQQ () , NInspector.QWEZXWCXZW () ) {
            // Hidden switches off the component's preview.
            this.Hidden = true;
        }

        //Version History Check
        public override void AddedToDocument ( GH_Document document ) {
            // Runs the version check when the component is placed, and adds a remark when
            // UpdateMessageVersion.yb is set.
            VersionHistory.CheckThisToolByDataPath ();
            if ( UpdateMessageVersion.yb ) this.AddRuntimeMessage ( GH_RuntimeMessageLevel.Remark , NInspector.QQME () );
        }
        protected override void RegisterInputParams ( GH_Component.GH_InputParamManager pManager ) {
            pManager.AddGenericParameter ( NInspector.QCSK () , NInspector.QCSH () , NInspector.QCSI () , GH_ParamAccess.tree );
            // Optional input; when GetDataTree reports no data, no output is set.
            pManager [ 0 ].Optional = true;
        }
        //1
        protected override void RegisterOutputParams ( GH_Component.GH_OutputParamManager pManager ) {
            pManager.AddGenericParameter ( NInspector.QQRC () , NInspector.QCSH () , NInspector.QCSI () , GH_ParamAccess.tree );
        }

        //------------------------------------------------------------------------------
        // CORE ALGORITHM
        //------------------------------------------------------------------------------
        protected override void SolveInstance ( IGH_DataAccess DA ) {
            var myData = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.IGH_Goo> ();
            if ( DA.GetDataTree ( 0 , out myData ) ) {
                var myReturn = new DataTree<IGH_Goo> ();
                // indx follows the loop position so Paths[indx] is the path of the current branch,
                // since Branches and Paths share order.
                var indx = 0;
                foreach (var branch in myData.Branches) {
                    if (branch.Count>1) {
                        // A branch of n items gives n-1 pairs. Example: {0} holding a,b,c,d gives
                        // {0;0} a,b, {0;1} b,c and {0;2} c,d, so each inner item appears twice.
                        for (var i =0,iMax = branch.Count-1;i<iMax;i++) {
                            var juPath = myData.Paths [ indx ].AppendElement ( i );
                            myReturn.Add ( branch[i] , juPath );
                            myReturn.Add ( branch[ i + 1 ], juPath );
                        }
                    } else {
                        // Empty or single-item branches raise a warning and contribute nothing.
                        this.AddRuntimeMessage ( GH_RuntimeMessageLevel.Warning , NInspector.QQMF () );
                    }
                    indx += 1;
                }

                DA.SetDataTree ( 0 , myReturn );
            }
        }

        protected override Bitmap Icon {
            get {
                return BO_RESOURCE.EveryTwo ();
            }
        }

        public override Guid ComponentGuid {
            get { return new Guid ( NInspector.QCSR () ); }
        }
    }
}
