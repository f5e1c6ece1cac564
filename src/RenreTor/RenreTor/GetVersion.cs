using System;
using Grasshopper.Kernel;
using RenreTor.Properties;

namespace RenreTor
{
    /// <summary>
    /// Outputs version information. Output names are fixed when the parameters are registered.
    /// </summary>
    public class GetVersion : GH_Component, IObsolescence
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public GetVersion()
          : base(Resources.GetVersion_Name, Resources.GetVersion_Name, Resources.GetVersion_Name, Resources.Main_Tab, Resources.Utility_Sub)
        {
        }

        /// <summary>
        /// Replaces the attributes outright with custom ones, without calling the base first.
        /// </summary>
        public override void CreateAttributes()
        {
            m_attributes = new GetVersionAttribute(this);
        }

        /// <summary>
        /// Refreshes the version file whenever the component is placed in a document.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            ShortMethod.UpdateVersionFile();
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter(Resources.RenreTor_Trigger,
                Resources.RenreTor_Trigger,
                Resources.RenreTor_Trigger, GH_ParamAccess.item, 0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            string outfile = Resources.GetVersion_Result+ ShortVariable.RenreTor_VersionINfomation;
            pManager.AddTextParameter(outfile,
                outfile,
                Resources.GetVersion_Contents, GH_ParamAccess.list);
            // check_update is read when the outputs are registered. A later change does not rename
            // the output.
            string version = Resources.RenreTor_Version;
            if (ShortVariable.check_update)
            {
                version = Resources.RenreTor_VersionUpdateEXIST;
            }

            pManager.AddTextParameter(version,
                version,
                Resources.GetVersion_Version, GH_ParamAccess.item);

        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        /// The DA object can be used to retrieve data from input parameters and
        /// to store data in output parameters.
        /// </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The trigger input is not read here; changing it only causes a re-solve.
            DA.SetData(1, string.Format(Resources.GetVersion_ResultFormat, ShortVariable.CurrentVersion));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.Version;

        public ushort CategoryIndex => 9;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(Resources.GetVersion_Guid);
    }
}
