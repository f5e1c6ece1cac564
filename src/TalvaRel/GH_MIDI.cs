/*
 * Polls a MIDI input device and outputs key strengths and pedal state, re-solving itself on a
 * timer. While Active is true, the first solve opens and starts device 0. Every later solve
 * schedules the next one after the refresh interval, pulls fresh data and sets the outputs.
 * Turning Active off, or removing the component, stops and closes the device. ScheduleUpdate and
 * ScheduleAgent share solverTimer so that a request never pushes back a solution already due
 * sooner.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper;
using System.Timers;
using TalvaRel.norsaDex;
using RenreTor.Midi;
using TalvaRel.Midi;

namespace TalvaRel
{
    public class GHConnectMidiComponent : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 11;
        /// <summary>
        /// The time the pending scheduled solution is due; DateTime.MinValue means none is pending.
        /// </summary>
        private DateTime solverTimer = DateTime.MinValue;
        /// <summary>
        /// The open device wrapper; null while inactive, after a failed open, or when no input
        /// exists.
        /// </summary>
        private StartMidiPort instance = null;

        public GHConnectMidiComponent() : base(TenThongDiep.VersionsnummerBemerkung2, TenThongDiep.VersionsnummerBemerkung2Nick, TenThongDiep.Versionsnummer3, ChuyenDoiTo.MuAim, ChuyenDoiTo.PhanMucMacDinh) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter(TenThongDiep.Aktiv, TenThongDiep.Aktiv, TenThongDiep.AktivBemerkung, GH_ParamAccess.item, false);
            pManager.AddIntegerParameter(TenThongDiep.RefreshRateInMs, TenThongDiep.RefreshRateInMsNick, TenThongDiep.RefreshRateInMsBemerkung, GH_ParamAccess.item, 100);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter(TenThongDiep.MidiEingang, TenThongDiep.MidiEingangNick, TenThongDiep.MidiEingangBemerkung, GH_ParamAccess.list);
            pManager.AddBooleanParameter(TenThongDiep.MidiAktiv, TenThongDiep.MidiAktivNick, TenThongDiep.MidiAktivBemerkung, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (StartMidiPort.InputCount > 0)
            {
                if (instance == null)
                    Message = TenThongDiep.MidiInputStarting;

                bool active = false;
                int refreshRate = 100;

                DA.GetData(0, ref active);
                DA.GetData(1, ref refreshRate);

                // component is active
                if (active)
                {
                    // create new instance
                    if (instance == null)
                    {
                        // The pass that opens the device sets no outputs; the first data appears
                        // on the scheduled solve that follows.
                        instance = new StartMidiPort();
                        bool b = instance.Open(0);
                        if (b)
                            b = instance.Start();

                        if (b)
                        {
                            Message = TenThongDiep.MidiInputActive;
                            ScheduleUpdate(refreshRate);
                        }
                        // failed opening/connecting device
                        else
                        {
                            Message = TenThongDiep.MidiInputFailed;
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TenThongDiep.MidiInputFailed);
                            // Closing and dropping the instance means the next solve with Active
                            // true tries again.
                            instance.Close();
                            instance = null;
                        }
                    }
                    // existing instance
                    else
                    {
                        // Scheduling before reading keeps the polling loop going on every active
                        // solve.
                        ScheduleUpdate(refreshRate);
                        instance.UpdateMidiDataNow();
                        DA.SetDataList(0, instance.keyStrengthWithDecay);
                        DA.SetData(1, instance.pedalState);
                    }
                }
                // component is deactivated
                else
                {
                    if (this.instance != null)
                    {
                        Message = TenThongDiep.MidiInputInactive;
                        instance.Stop();
                        instance.Close();
                        instance = null;
                    }
                }
            }
            // no midi input available
            else
            {
                Message = TenThongDiep.MidiInputUnavailable;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, TenThongDiep.MidiInputUnavailable);

                // With no devices the reference is dropped and availability is rechecked every
                // second.
                instance = null;
                ScheduleUpdate(1000);
            }
        }

        public override void RemovedFromDocument(GH_Document document)
        {
            base.RemovedFromDocument(document);
            if(instance != null)
            {
                instance.Stop();
                instance.Close();
            }
        }

        /// <summary>
        /// Schedules a solution after the given delay unless an earlier one is pending. Example:
        /// with a solution due in 30 ms and a request for 100, it schedules at 30 and leaves the
        /// timer alone. With 150 ms remaining it schedules at 100 and moves the timer to now + 100.
        /// </summary>
        private void ScheduleUpdate(int milliseconds)
        {
            if (Locked)
                return;

            GH_Document document = OnPingDocument();
            if (document != null && document.Enabled)
            {
                GH_Document.GH_ScheduleDelegate del = new GH_Document.GH_ScheduleDelegate(ScheduleAgent);
                if (DateTime.Compare(this.solverTimer, DateTime.Now) > 0)
                {
                    double totalMs = (this.solverTimer - DateTime.Now).TotalMilliseconds;
                    if (totalMs < milliseconds)
                    {
                        // Never schedule sooner than 5 ms.
                        totalMs = Math.Max(totalMs, 5.0);
                        document.ScheduleSolution(Convert.ToInt32(totalMs), del);
                        return;
                    }
                }

                document.ScheduleSolution(milliseconds, del);
                this.solverTimer = DateTime.Now + TimeSpan.FromMilliseconds(milliseconds);
            }
        }

        /// <summary>
        /// Runs just before the scheduled solution and expires this component without recomputing,
        /// because the scheduled solve itself does the work.
        /// </summary>
        private void ScheduleAgent(GH_Document doc)
        {
            if (Locked)
                return;

            // Within 2 ms after the due time the timer is kept; past that it is reset to MinValue
            // so the next ScheduleUpdate starts fresh.
            if (DateTime.Compare(DateTime.Now, this.solverTimer + TimeSpan.FromMilliseconds(2.0)) < 0)
                ExpireSolution(false);
            else
            {
                this.solverTimer = DateTime.MinValue;
                ExpireSolution(false);
            }
        }

        protected override Bitmap Icon => ICVecow.IconMidi();
        public override Guid ComponentGuid => new Guid(TenThongDiep.Versionsnummer4);
    }
}
