/*
 * Drops the first and last items of a list and outputs the inner ones. Lists of two items or fewer
 * give an empty output and a warning.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace RenreTor {
    public class SubListOne : GH_Component, INI {
        public ushort CategoryIndex {
            get {
                return 6;
            }
        }
        public SubListOne () : base ( NInspector.QCSP () , NInspector.QCSU () , NInspector.QCSV () , NInspector.QQQQQ () , NInspector.QWEZXWCXZW () ) {
        }
        //1
        protected override void RegisterInputParams ( GH_Component.GH_InputParamManager pManager ) {
            pManager.AddGenericParameter ( NInspector.QQRQ () , NInspector.QQRQ () , NInspector.QQRQ () , GH_ParamAccess.list );
            // Optional input; if no list is read, the solve stops without setting output.
            pManager [ 0 ].Optional = true;
        }
        //1
        protected override void RegisterOutputParams ( GH_Component.GH_OutputParamManager pManager ) {
            pManager.AddGenericParameter ( NInspector.QQRC () , NInspector.QQRC () , NInspector.QQRC () , GH_ParamAccess.list );
        }

        //------------------------------------------------------------------------------
        // CORE ALGORITHM
        //------------------------------------------------------------------------------
        protected override void SolveInstance ( IGH_DataAccess DA ) {
            var myData = new List<IGH_Goo> ();
            if ( !DA.GetDataList ( 0 , myData ) ) return;
            if ( myData.Count > 2 ) {
                // Example: a,b,c,d becomes b,c; a,b,c becomes b.
                myData.RemoveAt ( myData.Count - 1 );
                myData.RemoveAt ( 0 );
            } else {
                // Two or fewer items have no inner part, so an empty list is output with the
                // warning.
                myData.Clear ();
                this.AddRuntimeMessage ( GH_RuntimeMessageLevel.Warning , NInspector.QQMO () );
            }
            DA.SetDataList ( 0 , myData );
        }

        protected override Bitmap Icon {
            get {
                return BO_RESOURCE.SubListOne ();
            }
        }

        public override Guid ComponentGuid {
            get { return new Guid ( NInspector.QCST () ); }
        }
    }
}
