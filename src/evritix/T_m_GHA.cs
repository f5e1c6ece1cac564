/*
 * Reports the file location of the plug-in assembly that defines whatever object feeds the single
 * input. A button press then starts an external process with that location in its arguments.
 * SolveInstance stores the path in the location field and ButtonDown reads it, so the button acts
 * on the result of the most recent solve.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TalvaRel.norsaDex;

namespace TalvaRel
{
    public class FindGHA : Component_AdditionButton, ThuyetMinh
    {
        public ushort CategoryIndex => 8;
        /// <summary>
        /// Holds the last solved location and is reset to the default constant at the start of
        /// every solve.
        /// </summary>
        private string location = ChuyenDoiTo.OnMessage;

        public FindGHA() : base(TenThongDiep.AktuellerTypName, TenThongDiep.AktuellerTypName, TenThongDiep.PingMessageRealtimeToolbarOhneName, ChuyenDoiTo.MuAim, ChuyenDoiTo.PhanMucMacDinh)
        {
            tooltipText = TenThongDiep.MiPhu;
            tooltipTitle = TenThongDiep.VersionName;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(TenThongDiep.Objekt, TenThongDiep.Objekt, TenThongDiep.Bauteil, GH_ParamAccess.tree);
            pManager[0].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(TenThongDiep.Ort, TenThongDiep.Ort, TenThongDiep.FilePfadBeschreibung, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            location = ChuyenDoiTo.OnMessage;
            // The input is optional, so this also runs with nothing wired. Only exactly one wire
            // is resolved.
            if (Params.Input[0].SourceCount == 1)
            {
                // Walks from the source parameter to the top-level object that owns it, such as
                // the component behind an output, so the lookup finds the plug-in that defines
                // that component.
                IGH_DocumentObject docObject = ((IGH_DocumentObject)Params.Input[0].Sources[0]).Attributes.GetTopLevel.DocObject;
                Guid guid = docObject.ComponentGuid;
                Type type = docObject.GetType();
                // Asks the component server for the proxy registered under that guid and takes its
                // Location.
                location = Instances.ComponentServer.EmitObjectProxy(guid).Location;
                string name = type.ToString().Replace(TenThongDiep.GhaBemerkung, TenThongDiep.VersionCodeEmail);
                Message = name;
            }
            else
                Message = TenThongDiep.Tin1GHA;

            DA.SetData(0, location);
        }

        public override void ButtonDown()
        {
            if (!string.IsNullOrEmpty(location))
            {
                // The process is started only if the path is non-empty and names an existing file.
                if (File.Exists(location))
                {
                    ProcessStartInfo info = new ProcessStartInfo()
                    {
                        FileName = TenThongDiep.Gha2GHA,
                        Arguments = TenThongDiep.Reader2 + location + TenThongDiep.Sender1
                    };
                    Process.Start(info);
                }
            }
        }

        protected override Bitmap Icon => ICVecow.IconFindGHA();
        public override Guid ComponentGuid => new Guid(TenThongDiep.Stick1);
    }
}
