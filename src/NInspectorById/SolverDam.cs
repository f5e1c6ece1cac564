/*
 * Gates data in a definition: the tree from the second input passes to the output only while the
 * Boolean input is true. When the gate is false, or no data arrives, no output is set. A context
 * menu entry creates a Boolean toggle left of the component and wires it to the Boolean input if
 * that input has no source, then recomputes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace RenreTor {
    public class SolverDam : GH_Component, INI {
        public ushort CategoryIndex {
            get {
                return 14;
            }
        }
        public SolverDam () : base ( NInspector.QCTF () , NInspector.QCTF () , NInspector.QCTG () , NInspector.QQQQQ () , NInspector.QWEZXWCXZQ () ) {
        }
        protected override void RegisterInputParams ( GH_Component.GH_InputParamManager pManager ) {
            pManager.AddBooleanParameter ( NInspector.QCTO () , NInspector.QQQO () , NInspector.QCTO () , GH_ParamAccess.item , true );
            // Hides the wire drawn into the Boolean input.
            pManager [ 0 ].WireDisplay = GH_ParamWireDisplay.hidden;
            pManager.AddGenericParameter ( NInspector.QQQS () , NInspector.QQQS () , NInspector.QQQP () , GH_ParamAccess.list );
            // Optional, so an unconnected data input simply leaves the output unset.
            pManager [ 1 ].Optional = true;
        }
        protected override void RegisterOutputParams ( GH_Component.GH_OutputParamManager pManager ) {
            pManager.AddGenericParameter ( NInspector.QQQS () , NInspector.QQQS () , NInspector.QQQN () , GH_ParamAccess.list );
        }

        //------------------------------------------------------------------------------
        // CORE ALGORITHM
        //------------------------------------------------------------------------------
        protected override void SolveInstance ( IGH_DataAccess DA ) {
            var inputTree = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.IGH_Goo> ();
            // Reading the whole tree keeps branch paths through the pass-through, even though the
            // parameters are registered as lists.
            if ( DA.GetDataTree ( 1 , out inputTree ) ) {
                var switchF = false;
                // switchF starts false, so a failed read keeps the gate closed.
                DA.GetData ( 0 , ref switchF );
                if ( switchF ) {
                    DA.SetDataTree ( 0, inputTree);
                }
            }
        }

        protected override void AppendAdditionalComponentMenuItems ( ToolStripDropDown menu ) {
            base.AppendAdditionalComponentMenuItems ( menu );
            GH_DocumentObject.Menu_AppendItem ( menu , NInspector.QCTM () , ( s , e ) => {
                var width = this.Attributes.Bounds.Width;
                // oriX is the pivot X minus the full width of the component.
                var oriX = ( int ) this.Attributes.Pivot.X - ( int ) width;
                var heightChange = ( int ) ( this.Attributes.Bounds.Height / 4 );

                var input = this.Params.Input [ 0 ] as Param_Boolean;
                // Does nothing when the Boolean input already has a source, so a second toggle is
                // never stacked.
                if ( input.SourceCount > 0 ) return;

                var toggle = new Grasshopper.Kernel.Special.GH_BooleanToggle ();
                // Attributes must exist before the pivot and bounds below are read or set.
                toggle.CreateAttributes ();
                toggle.Name = NInspector.QCTO ();
                toggle.NickName = NInspector.QCTO ();
                toggle.Value = true;

                // Puts the toggle one toggle-width left of oriX and a quarter of the component
                // height above the input's pivot. Example: oriX 380 and toggle width 100 give x =
                // 280.
                var x = oriX - ( int ) toggle.Attributes.Bounds.Width;
                var y = ( int ) input.Attributes.Pivot.Y - heightChange;
                toggle.Attributes.Pivot = new PointF ( x , y );
                toggle.Attributes.ExpireLayout ();

                this.OnPingDocument ().AddObject ( toggle , false , int.MaxValue );
                // Connecting after the toggle is in the document gives the input a live source.
                input.AddSource ( toggle );
                // Recomputing at once makes the toggle's true value open the gate straight away.
                this.ExpireSolution ( true );
            } );
        }

        protected override Bitmap Icon {
            get {
                return BO_RESOURCE.SolverDam ();
            }
        }

        public override Guid ComponentGuid {
            get { return new Guid ( NInspector.QWEOXM () ); }
        }

    }
}
