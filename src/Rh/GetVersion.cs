/*
 * Version component whose panel drawing and link handling live in GetVersionAttributes. Output
 * names are fixed when the parameters are registered. The first name includes pluginVersionShort,
 * and the second reads RhinoWarning instead of RhinoCommonVersion when
 * RhinoSettings.unitSystemIsNotCool is set. Each solution fills only the second output, with the
 * formatted RhinoCommon version.
 */
#region Using Statements

using RenreTor.cs;

using Rhino;

using Grasshopper.Kernel;

using System;
using System.Drawing;

#endregion

namespace RenreTor.Rh
{
    public class GetVersion_9 : GH_Component, ICategoryIndexed
    {
        #region Load/Add

        public GetVersion_9() : base( Resource.GetVersionTitle, Resource.GetVersionTitle, Resource.GetVersionTitle, Resource.Category, Resource.SubCategory )
        {
        }

        #endregion

        #region Attributes & Parameters

        public ushort CategoryIndex { get { return 9; } }

        public override void CreateAttributes()
        {
            // The base CreateAttributes is not called, so these attributes alone do the layout and
            // rendering.
            m_attributes = new GetVersionAttributes( this );
        }

        public override void AddedToDocument( GH_Document document )
        {
            ResourceExtractor.Extract();
        }

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddIntegerParameter( Resource.Empty, Resource.Empty, Resource.Empty, GH_ParamAccess.item, 0 );
        }

        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
            // Built once at registration, so later changes to the settings do not rename the
            // outputs.
            string pName = Resource.VersionText + RhinoSettings.pluginVersionShort;
            pManager.AddTextParameter( pName, pName, Resource.VersionOutDesc, GH_ParamAccess.list );

            string cName = Resource.RhinoCommonVersion;
            if( RhinoSettings.unitSystemIsNotCool )
            {
                cName = Resource.RhinoWarning;
            }
            pManager.AddTextParameter( cName, cName, Resource.RhinoCommonVersionDesc, GH_ParamAccess.item );
        }

        #endregion

        #region Solver

        protected override void SolveInstance( IGH_DataAccess DA )
        {
            DA.SetData( 1, string.Format( Resource.RhinoCommonMessage, RhinoSettings.RhinoCommonVersionShort ) );
        }

        #endregion

        #region Icon & Guid

        protected override Bitmap Icon => Resource.GetVersionIcon;

        public override Guid ComponentGuid => new Guid( Resource.GetVersionGUID );

        #endregion
    }
}
