/*
 * Finds the assembly file that defines a component wired to this one. It checks the first input's
 * single source first, then the first output's single recipient. For that object's ComponentGuid,
 * the component server's proxy Location is stored in _path and sent to the path output. The
 * object's type name, minus the Grasshopper.Kernel. prefix, becomes the message. ButtonDown starts
 * a process with that path when the file exists and a single connection is still present;
 * otherwise it recomputes.
 */
#region Using Statements

using System;
using System.IO;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using RenreTor.cs;
using RenreTor.Midi;
using TalvaRel.norsaDex;

#endregion

namespace RenreTor.Rh
{
    public class FindGha_8 : Component_AdditionButton, ICategoryIndexed
    {
        #region Load/Add

        public FindGha_8() : base( Resource.RightGhaTitle, Resource.RightGhaTitle, Resource.RightGhaDesc, Resource.Category, Resource.SubCategory )
        {
            tooltipText = Resource.RightGhaDescTooltip;
            tooltipTitle = Resource.RightGhaDescTooltipTite;
        }

        #endregion

        #region Attributes & Parameters

        public ushort CategoryIndex { get { return 8; } }

        /// <summary>
        /// Path from the last solution, kept for ButtonDown. It is reset at the start of each
        /// solution, so a lost connection leaves it empty.
        /// </summary>
        private string _path = Resource.Empty;

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddGenericParameter( Resource.RightGhaOption, Resource.RightGhaOption, Resource.RightGhaOptionDesc, GH_ParamAccess.list );
            pManager[ 0 ].Optional = true;

        }

        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
            pManager.AddGenericParameter( Resource.RightGhaOption, Resource.RightGhaOption, Resource.RightGhaOptionDesc, GH_ParamAccess.tree );
            pManager.AddTextParameter( Resource.RightGhaPath, Resource.RightGhaPath, Resource.RightGhaPathDesc, GH_ParamAccess.item );
        }

        #endregion

        #region Solver

        protected override void SolveInstance( IGH_DataAccess DA )
        {
            _path = Resource.Empty;

            // Exactly one source is required. With several sources the output side is tried, and
            // with no single link on either side the message reports no connection.
            if( Params.Input[ 0 ].SourceCount == 1 )
            {
                // GetTopLevel resolves a parameter owned by a component to that component, so the
                // proxy lookup uses the component's guid.
                var sourceObj = Params.Input[ 0 ].Sources[ 0 ].Attributes.GetTopLevel.DocObject;

                Guid guid = sourceObj.ComponentGuid;
                Type type = sourceObj.GetType();

                // Get Actual File!
                _path = Instances.ComponentServer.EmitObjectProxy( guid ).Location;
                // Example: Grasshopper.Kernel.Special.GH_Panel is shown as Special.GH_Panel.
                string message = type.ToString().Replace( "Grasshopper.Kernel.", "" );

                Message = message;
            }
            else if( Params.Output[ 0 ].Recipients.Count == 1 )
            {
                var sourceObj = Params.Output[ 0 ].Recipients[ 0 ].Attributes.GetTopLevel.DocObject;

                Guid guid = sourceObj.ComponentGuid;
                Type type = sourceObj.GetType();

                // Get Actual File!
                _path = Instances.ComponentServer.EmitObjectProxy( guid ).Location;
                string message = type.ToString().Replace( "Grasshopper.Kernel.", "" );

                Message = message;
            }
            else
            {
                Message = Resource.RightGhaNoConnection;
            }

            DA.SetData( 1, _path );
        }

        #endregion

        #region Button

        public override void ButtonDown()
        {
            // Nothing is launched unless the stored path names an existing file and the connection
            // that produced it still has exactly one link.
            if( !string.IsNullOrEmpty( _path ) && File.Exists( _path ) )
            {
                if( Params.Input[ 0 ].SourceCount == 1 || Params.Output[ 0 ].Recipients.Count == 1 )
                {
                    System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = Resource.RightGhaGhools,
                        Arguments = Resource.RightGhaFilePath + _path + Resource.RightGhaSelectFile

                    } );
                    return;
                }
            }

            // Otherwise, recomputing refreshes _path and the message for the current wiring.
            ExpireSolution( true );
        }

        #endregion

        #region Icon & Guid

        protected override Bitmap Icon => Resource.RightGhaIcon;

        public override Guid ComponentGuid => new Guid( Resource.RightGhaGUID );

        #endregion
    }
}
