/*
 * Turns one number into a two-item list holding the number and its negation. A version check runs
 * when the component is placed on the canvas.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace RenreTor {
    public class NegPosi : GH_Component, INI {
        public ushort CategoryIndex {
            get {
                return 5;
            }
        }
        public NegPosi () : base ( NInspector.QCSO () , NInspector.QCSN () , NInspector.QCSM () , NInspector.QQQQQ () , NInspector.QWEZXWCXZW () ) {
        }
        //Version History Check
        public override void AddedToDocument ( GH_Document document ) {
            VersionHistory.CheckThisToolByDataPath ();
            // Adds a remark only when UpdateMessageVersion.yb is set after the check.
            if ( UpdateMessageVersion.yb ) this.AddRuntimeMessage ( GH_RuntimeMessageLevel.Remark , NInspector.QQME () );
        }
        //1
        protected override void RegisterInputParams ( GH_Component.GH_InputParamManager pManager ) {
            // Defaults to 0 when unconnected.
            pManager.AddNumberParameter ( NInspector.QQQW () , NInspector.QQQM () , NInspector.QQQW () , GH_ParamAccess.item , 0 );
        }
        //1
        protected override void RegisterOutputParams ( GH_Component.GH_OutputParamManager pManager ) {
            pManager.AddNumberParameter ( NInspector.QQQX () , NInspector.QQRX () , NInspector.QQRY () , GH_ParamAccess.list );
        }

        //------------------------------------------------------------------------------
        // CORE ALGORITHM
        //------------------------------------------------------------------------------
        protected override void SolveInstance ( IGH_DataAccess DA ) {
            var val = 0.0;
            DA.GetData ( 0 , ref val );
            // Order is fixed: the value first, its negation second. Example: 2.5 gives [2.5,
            // -2.5]; -3 gives [-3, 3]; 0 gives 0 and negative zero, which compare equal.
            DA.SetDataList ( 0 , new double [] { val , -val } );
        }

        protected override Bitmap Icon {
            get {
                return BO_RESOURCE.NegPosi ();
            }
        }

        public override Guid ComponentGuid {
            get { return new Guid ( NInspector.QCSS () ); }
        }
    }
}
