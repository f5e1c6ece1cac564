/*
 * Builds a list as long as the first input by drawing items at random, with repetition, from the
 * second input. SolveInstance only uses the first list's count and never reads its items. The
 * integer seed feeds System.Random, so the same seed and reference list give the same picks each
 * time.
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
    public class FillFromSource : GH_Component, INI {
        public ushort CategoryIndex {
            get {
                return 4;
            }
        }
        public FillFromSource () : base ( NInspector.QCSG () , NInspector.QCSL () , NInspector.QCSJ () , NInspector.QQQQQ () , NInspector.QWEZXWCXZW () ) {
        }
        //3
        protected override void RegisterInputParams ( GH_Component.GH_InputParamManager pManager ) {
            pManager.AddGenericParameter ( NInspector.QQRW () , NInspector.QQRS () , NInspector.QQRT () , GH_ParamAccess.list );
            // Pool the output items are drawn from.
            pManager.AddGenericParameter ( NInspector.QQRM () , NInspector.QQRV () , NInspector.QQRN () , GH_ParamAccess.list );
            // Seed, 0 when unconnected.
            pManager.AddIntegerParameter ( NInspector.QQQT () , NInspector.QQQT () , NInspector.QQQT () , GH_ParamAccess.item , 0 );
        }
        //1
        protected override void RegisterOutputParams ( GH_Component.GH_OutputParamManager pManager ) {
            pManager.AddGenericParameter ( NInspector.QQRR () , NInspector.QQRR () , NInspector.QQRU () , GH_ParamAccess.list );
        }

        //------------------------------------------------------------------------------
        // CORE ALGORITHM
        //------------------------------------------------------------------------------
        protected override void SolveInstance ( IGH_DataAccess DA ) {
            //(1) Get My Inputs
            //(1.1) Prepare Storage
            var conductCountLists = new List<IGH_Goo> ();
            var conductCountReferences = new List<IGH_Goo> ();
            var seedNumber = 0;

            //(1.2) GetData
            DA.GetDataList ( 0 , conductCountLists );
            DA.GetDataList ( 1 , conductCountReferences );
            DA.GetData ( 2 , ref seedNumber );

            //(1.3) ChangeData
            if ( conductCountLists.Count == 0 || conductCountReferences.Count == 0 ) return;
            // This point is reached only with both lists non-empty, so the draw below never
            // indexes an empty pool.
            var conductCountListsLength = conductCountLists.Count;
            var conductCountReferencesLength = conductCountReferences.Count;
            // A fixed seed makes the draw repeat on every recompute instead of changing each time.
            var random = new Random ( seedNumber );

            //(2) Core Algorithm
            var results = new List<IGH_Goo> ();
            for ( var i=0;i<conductCountListsLength;i++) {
                // Next(n) returns 0 to n-1, so any reference can be picked, some more than once
                // and some never. Example: 5 targets and 3 references give 5 picks among indices
                // 0, 1 and 2.
                results.Add ( conductCountReferences [ random.Next ( conductCountReferencesLength ) ] );
            }

            DA.SetDataList ( 0 , results );
        }

        protected override Bitmap Icon {
            get {
                return BO_RESOURCE.FillFromSource ();
            }
        }

        public override Guid ComponentGuid {
            get { return new Guid ( NInspector.QCSE () ); }
        }
    }
}
