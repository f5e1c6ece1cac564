/*
 * When the toggle input is true, takes the geometry returned by GH_GeometryGetter.GetGeometries
 * and registers each item that references a Rhino document object with the shared
 * FaceToScreenRotator. The second input sets the rotator's throttle. When the toggle is false, the
 * rotator is stopped if one exists. Message shows the count of registered objects or the off
 * state, and the component has no outputs.
 */
#region Using Statements

using Rhino;
using Rhino.Geometry;

using Grasshopper.Getters;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using RenreTor.cs;
using RenreTor.Midi;

using System;
using System.Collections.Generic;

using System.Drawing;


#endregion

namespace RenreTor.Rh
{
    public class FaceToScreen_1 : GH_Component, ICategoryIndexed
    {
        #region Load/Add

        public FaceToScreen_1() : base( Resource.FaceToScreenTitle, Resource.FaceToScreenTitle, Resource.FaceToScreenDesc, Resource.Category, Resource.SubCategory )
        {
        }

        #endregion

        #region Attributes & Parameters

        public ushort CategoryIndex { get { return 1; } }

        protected override void RegisterInputParams( GH_InputParamManager pManager )


        {
            pManager.AddBooleanParameter( Resource.ToggleColouringInputTitle, Resource.ToggleColouringInputTitle, Resource.ToggleColouringInputDesc, GH_ParamAccess.item, false );
            pManager.AddNumberParameter( Resource.ThrottleIntputTitle, Resource.ThrottleIntputTitle, Resource.ThrottleIntputDesc, GH_ParamAccess.item, 0.3 );
        }

        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
        }

        #endregion

        #region Solver

        protected override void SolveInstance( IGH_DataAccess DA )
        {
            Message = Resource.Empty;
            // Get The Data

            bool toggle = true;

            // The local default of true is overwritten by the input, whose own default is false.
            DA.GetData( 0, ref toggle );

            if( toggle )
            {
                double throttle = 0.3;
                DA.GetData( 1, ref throttle );

                // Scaled by 1000 for ThrottleMilliseconds, so 0.3 becomes 300.
                throttle *= 1000;

                // Get All In Component
                List< IGH_GeometricGoo > geo = GH_GeometryGetter.GetGeometries();

                if( geo == null || geo.Count == 0 )
                {
                    Message = Resource.ErrorParamsIsNull;
                    return;
                }

                // Begin is called before Instance is used. Each solution while on adds the current
                // referenced IDs again.
                RenreTor.Shared.FaceToScreenRotator.Begin();
                RenreTor.Shared.FaceToScreenRotator.Instance.ThrottleMilliseconds = (long)throttle;

                int count = 0;

                foreach( IGH_GeometricGoo g in geo )
                {
                    // Only referenced geometry carries a ReferenceID for a document object. Other
                    // items are skipped and not counted.
                    if( g.IsReferencedGeometry )
                    {
                        RenreTor.Shared.FaceToScreenRotator.Instance.AddObject( g.ReferenceID );

                        count++;
                    }
                }

                Message = string.Format( Resource.MessageIsOn, count );
            }
            else
            {
                // Stop is called only when an instance exists.
                if( RenreTor.Shared.FaceToScreenRotator.Instance != null )
                {
                    RenreTor.Shared.FaceToScreenRotator.Instance.Stop();
                }

                Message = Resource.MessageIsOff;
            }
        }

        #endregion

        #region Icon & Guid

        protected override Bitmap Icon => Resource.FaceToScreenIcon;

        public override Guid ComponentGuid => new Guid( Resource.FaceToScreenGUID );

        #endregion
    }
}
