/*
 * Shows the plugin's identity on the canvas. The first output is named from the plugin type name
 * and version when the parameters are registered, and solving fills the second output with the
 * product's short type name.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using RenreTor.Midi;

namespace TalvaRel
{
    public class GetVersion : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 9;

        public GetVersion() : base("Get Plugin Version and Type", "Get Plugin Version and Type",
            "Get Plugin Version and Type",
            "ZenveDor", "Devtools") { }
        public override void CreateAttributes()
        {
            // Swaps in GetVersionAttributes in place of the default component attributes.
            m_attributes = new GetVersionAttributes(this);
        }
        public override void AddedToDocument(GH_Document document)
        {
            ProductID.CheckProductIdentifier();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Version Number", "Version Number", "Version Number", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The type name and version are joined with no separator, and the label is fixed at
            // registration.
            var pluginTypeName = ProductID.PluginTypeName + ProductID.PluginVersion;
            pManager.AddTextParameter(pluginTypeName, pluginTypeName, "A string representation of the plugin's name, type and version", GH_ParamAccess.list);

            var productLicenseName = "Product Type";
            // In test mode the second output gets a different label, so test builds can be told
            // apart on the canvas.
            if (ProductID.testmode)
            {
                productLicenseName = "Product Type (plugin.example)";
            }
            pManager.AddTextParameter(productLicenseName, productLicenseName, "The current product key type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DA.SetData(1, string.Format("{0}", ProductID.PluginTypeShortName));
        }

        protected override System.Drawing.Bitmap Icon => TalvaRel.Properties.Resources.GetVersion_24x24;
        public override Guid ComponentGuid => new Guid("361b0f41-4c4b-41db-9676-d6e9d6d0dc04");        
    }
}
