using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using RenreTor.Properties;
using Grasshopper.Kernel;
using RenreTor.norsaDex;

namespace RenreTor
{
    /// <summary>
    /// Reports the file that the object wired into the input was loaded from. The button opens
    /// Explorer at that file.
    /// </summary>
    public class FindGHA : Component_AdditionButton, IObsolescence
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FindGHA()
          : base(Resources.FindGHA_Name, Resources.FindGHA_Name, Resources.FindGHA_Description, Resources.Main_Tab, Resources.Utility_Sub)
        {
            tooltipText = Resources.FindGHA_Hover;
            tooltipTitle = Resources.FindGHA_Hover_Title;
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Resources.FindGHA_Name,
                Resources.FindGHA_Name, 
                Resources.FindGHA_Name_Hover, GH_ParamAccess.item);
            pManager[0].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(Resources.Path_Path, 
                Resources.Path_Path, 
                Resources.Path_Path_Hover, GH_ParamAccess.item);
        }

        string source = Resources.Message_Nothing;
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        /// The DA object can be used to retrieve data from input parameters and
        /// to store data in output parameters.
        /// </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Reset on every solve, so an unwired component does not keep an older path.
            source = Resources.Message_Nothing;
            if (Params.Input[0].SourceCount == 1)
            {
                // GetTopLevel resolves a parameter owned by a component to the component itself,
                // so the component's guid is looked up.
                IGH_DocumentObject prev = Params.Input[0].Sources[0].Attributes.GetTopLevel.DocObject;
                Guid prevGuid = prev.ComponentGuid;
                System.Type prevType = prev.GetType();

                source = Grasshopper.Instances.ComponentServer.EmitObjectProxy(prevGuid).Location;
                string text = prevType.ToString().Replace(Resources.AdditionalParam, Resources.Message_ClusterComponent);
                Message = text;
            }
            else
            {
                Message = Resources.Message_Idle;
            }

            DA.SetData(0, source);
        }

        public override void ButtonDown()
        {
            // Only acts when the last solve produced a path to a file that exists.
            if (string.IsNullOrEmpty(source)) return;
            if (!File.Exists(source)) return;

            Process proc = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "explorer.exe",
                    Arguments = Resources.Path_Arg + source + "\"",
                },
            };
            proc.Start();
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.FindGHA;

        public ushort CategoryIndex => 8;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(Resources.FindGHA_Guid);
    }
}
