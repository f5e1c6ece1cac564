/*
 * Scales a list of geometry along the Z axis of a chosen plane and stacks the given number of
 * copies along that axis, so together they fill the original combined height. SolveInstance
 * measures one bounding box around all items in plane coordinates and moves the plane origin to
 * that box's lowest corner. It derives one scale and one step from that box. Copy i of every item
 * lands in output branch {i}, keeping input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace RenreTor {
    public class DistributeArrayZ : GH_Component, INI {
        /// <summary>
        /// Fixed value reported through INI; each sibling component here returns a different
        /// number.
        /// </summary>
        public ushort CategoryIndex {
            get {
                return 2;
            }
        }
        public DistributeArrayZ () : base ( NInspector.QCRU () , NInspector.QCRQ () , NInspector.QCRN () , NInspector.QQQQQ () , NInspector.QWEZXWCXZW () ) {
        }
        //3
        protected override void RegisterInputParams ( GH_Component.GH_InputParamManager pManager ) {
            pManager.AddGeometryParameter ( NInspector.QQRQ () , NInspector.QQRQ () , NInspector.QQRQ () , GH_ParamAccess.list );
            // Number of layers, 1 when unconnected; values below 1 are clamped to 1 further down.
            pManager.AddIntegerParameter ( NInspector.QQRA () , NInspector.QQRB () , NInspector.QQRA () , GH_ParamAccess.item , 1 );
            pManager.AddPlaneParameter ( NInspector.QQQQ () , NInspector.QQQQ () , NInspector.QQQQ () , GH_ParamAccess.item , Plane.WorldXY );
        }
        //1
        protected override void RegisterOutputParams ( GH_Component.GH_OutputParamManager pManager ) {
            pManager.AddGeometryParameter ( NInspector.QQRQ () , NInspector.QQRQ () , NInspector.QQRQ () , GH_ParamAccess.tree );
        }

        //------------------------------------------------------------------------------
        // CORE ALGORITHM
        //------------------------------------------------------------------------------
        protected override void SolveInstance ( IGH_DataAccess DA ) {
            //(1) Get My Inputs
            //(1.1) Prepare Storage
            var myInputs = new List<IGH_Goo> ();
            var myPlane = Plane.WorldXY;
            var myDifferArrayCount = 1;

            //(1.2) GetData
            DA.GetDataList ( 0 , myInputs );
            DA.GetData ( 1 , ref myDifferArrayCount );
            DA.GetData ( 2 , ref myPlane );

            //(1.3) ChangeData
            var myGeos = myInputs.CastToGeometryBase ( true );
            // With no geometry the solve stops before myGeos[0] is read, and no output is set.
            if ( myGeos.Count == 0 ) return;

            //(2) Core Algorithm
            var myStartBBox = myGeos [ 0 ].GetBoundingBox ( myPlane );
            // Starting from the first item's box, the loop encloses every item, measured along the
            // plane axes.
            foreach ( var geo in myGeos ) {
                myStartBBox.Union ( geo.GetBoundingBox ( myPlane ) );
            }
            // The box minimum in world space becomes the plane origin, so the scale leaves that
            // corner in place.
            myPlane.Origin = myPlane.PointAt ( myStartBBox.Min.X , myStartBBox.Min.Y , myStartBBox.Min.Z );

            //Move Vector
            if ( myDifferArrayCount < 1 ) myDifferArrayCount = 1;
            // Example: count 5 gives divideValue 0.2, so a height of 10 along the plane Z axis
            // shrinks to 2.
            var divideValue = 1.0 / myDifferArrayCount;
            // Only the plane Z factor is divideValue; X and Y stay at 1.
            var pratScale = Transform.Scale ( myPlane , 1.0 , 1.0 , divideValue );//진짜Scale

            //Set Distribute Vector
            var translateVec = myPlane.ZAxis * ( ( myStartBBox.Max.Z - myStartBBox.Min.Z ) * divideValue );

            //Return
            var results = new DataTree<GeometryBase> ();
            var paths = new List<GH_Path> ();
            // One path per layer index, reused for every item.
            for ( var i = 0 ; i < myDifferArrayCount ; i++ ) {
                paths.Add ( new GH_Path ( i ) );
            }
            foreach ( var geo in myGeos ) {
                // Scaling a duplicate leaves the input unchanged; each layer gets its own further
                // duplicate.
                var juGeo = geo.Duplicate ();
                juGeo.Transform ( pratScale );
                for ( var i = 0 ; i < myDifferArrayCount ; i++ ) {
                    var juGeoRe = juGeo.Duplicate ();
                    // Layer i rises i steps of height times divideValue along the plane Z axis;
                    // height 10 and count 5 give offsets 0, 2, 4, 6 and 8.
                    juGeoRe.Translate ( ( double ) i * translateVec );
                    results.Add ( juGeoRe , paths [ i ] );
                }
                // The scaled template is released once its layers are built.
                juGeo.Dispose ();
            }
            DA.SetDataTree ( 0 , results );
        }

        protected override Bitmap Icon {
            get {
                return BO_RESOURCE.DistributeArrayZ ();
            }
        }

        public override Guid ComponentGuid {
            get { return new Guid ( NInspector.QCWO () ); }
        }

    }
}
