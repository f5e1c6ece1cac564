using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Runtime;

namespace RenreTor.Rh
{
  public class GHConnectMidiComponent_11 : GH_Component, RenreTor.ICategoryIndex
  {
    // GH helpers
    private DateTime _earliestTime = DateTime.MinValue;
    private RenreTor.GHConnectMidiComponent_11 _listener = null;

    public ushort CategoryIndex { get { return 11; } }

    /// <summary>
    /// Each implementation of GH_Component must provide a public 
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel. If you use non-existing tab or panel names, 
    /// new tabs/panels will automatically be created.
    /// </summary>
    public GHConnectMidiComponent_11()
      : base(BRABEVAN_GH.Names.SEVEN, BRABEVAN_GH.Nicknames.SEVEN, BRABEVAN_GH.Descriptions.SEVEN, BRABEVAN_GH.Categories.Infrastructure,
          BRABEVAN_GH.Categories.Preview)
    {

    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // Use the pManager object to register your input parameters.
      pManager.AddBooleanParameter(
      BRABEVAN_GH.Names.READ, 
      BRABEVAN_GH.Names.READ, 
      BRABEVAN_GH.Descriptions.SEVENONE,
       GH_ParamAccess.item, false);
      pManager.AddIntegerParameter(
        BRABEVAN_GH.Names.TIMER, 
        BRABEVAN_GH.Names.DELAY, 
        BRABEVAN_GH.Descriptions.SEVENTWO,
          GH_ParamAccess.item, 100);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      // Use the pManager object to register your output parameters.
      pManager.AddIntegerParameter(
        BRABEVAN_GH.Names.BNRYMIDI,
        BRABEVAN_GH.Nicknames.BNRYMIDI,
         BRABEVAN_GH.Descriptions.NINETYNINE,
         GH_ParamAccess.list);
      pManager.AddBooleanParameter(
        BRABEVAN_GH.Names.HTNERROR,
        BRABEVAN_GH.Nicknames.HTNERROR,
        BRABEVAN_GH.Descriptions.HUNDRED, 
        GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {

      // Outside Windows the component only reports an error and returns without scheduling
      // anything, so it will not re-run by itself.
      if (!HostUtils.RunningOnWindows)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, BRABEVAN_GH.Warnings.EIGHT);
        return;
      }

      // Automatic management of the listener to not freeze GH
      if (RenreTor.GHConnectMidiComponent_11.MidiListCount_11() > 0)
      {
        if (_listener == null)
        {
          Message = BRABEVAN_GH.Messages.CONNECTED;
        }

        bool read = false;
        int tout = 100;
        // If an input cannot be read, read stays false and tout stays 100, which match the
        // registered defaults.
        DA.GetData(0, ref read);
        DA.GetData(1, ref tout);

        if (read)
        {
          // A new device is added
          if (_listener == null)
          {
            // The first solve with read true only opens and starts the listener. Outputs are first
            // filled on the next timer-driven solve.
            _listener = new RenreTor.GHConnectMidiComponent_11();
            bool opending = _listener.OpenFirstInputDevice(0);
            if (opending) opending = _listener.BeginRead();
            if (opending)
            {

              Message = BRABEVAN_GH.Messages.LISTENTO;
              this.StarTimer(tout);
            }
            else
            {
              Message = BRABEVAN_GH.Messages.FAILURETOSTART;
              this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, BRABEVAN_GH.Messages.FAILURETOSTART);
              // A failed open or BeginRead closes the input and clears _listener, so the next
              // solve with read true tries again from scratch.
              _listener.CloseInput();
              _listener = null;
            }
            return;
          }

          // Update time and continue
          this.StarTimer(tout);
          _listener.UpdateData();

          DA.SetDataList(0, _listener.Note);
          DA.SetData(1, _listener.Pending);
          // End normal loop
        }
        else
        {
          // Turning read off ends and closes the listener and schedules no new solve, so polling
          // stops here.
          if (_listener != null) // Manual close
          {
            Message = BRABEVAN_GH.Messages.LISTENDED;
            _listener.EndRead();
            _listener.CloseInput();
            _listener = null;

          }
        }
      }
      else
      {
        Message = BRABEVAN_GH.Messages.NODEVICE;
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, BRABEVAN_GH.Messages.NODEVICE);
        // With no device the listener is dropped and the component keeps re-checking every 1000 ms
        // instead of every tout.
        _listener = null;
        this.StarTimer(1000); // Restart at a slower rate to look for input devices
      }
    }

    // Manage the listener external to GH with this
    public override void RemovedFromDocument(GH_Document document)
    {
      base.RemovedFromDocument(document);

      // Without this the listener stays open after the component is deleted.
      if (_listener != null)
      {
        _listener.EndRead();
        _listener.CloseInput();
      }

    }

    // BELOW ARE THE HELPERS TO CONTROL THE TIMER-DELAYED COMPONENT CALL
    // THIS LEAVES THE GH UI RECEPTIVE APPROXIMATELY EVERY delay(ms), WE NEED UPDATES

    private void StarTimer(int delay)
    {
      // Locked components and disabled or missing documents get no schedule, which stops the loop.
      if (!this.Locked)
      {
        GH_Document doc = OnPingDocument();
        if (doc != null && doc.Enabled)
        {

          GH_Document.GH_ScheduleDelegate callback = new GH_Document.GH_ScheduleDelegate(ScheduleCallback);
          // If the existing schedule ends earlier, eliminate the previous
          if (DateTime.Compare(_earliestTime, DateTime.Now) > 0)
          {
            double latest = (_earliestTime - DateTime.Now).TotalMilliseconds;
            if (latest < delay)
            {
              latest = Math.Max(latest, 5);
              doc.ScheduleSolution(Convert.ToInt32(latest), callback);
              return;
            }
          }

          // We hack the maximum time the component will wait to be reexecuted, we need very small values
          // of the it to allow receiving the user intended events of interacting with the UI.
          doc.ScheduleSolution(delay, callback);
          // Records when this schedule is due, so later calls and the callback can compare against
          // it.
          _earliestTime = DateTime.Now + TimeSpan.FromMilliseconds(delay);
        }
      }
    }
    private void ScheduleCallback(GH_Document doc)
    {
      if (!this.Locked)
      {
        // Solve manually if yet too early, this allow instantaneous reaption to user clicks and not
        // only interactions with the Rhino document
        if (DateTime.Compare(DateTime.Now, _earliestTime + TimeSpan.FromMilliseconds(2)) < 0)
        {
          this.ExpireSolution(false);
          return;
        }
        _earliestTime = DateTime.MinValue;
        this.ExpireSolution(false);
      }
    }

    // The GUI icon
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return BRABEVAN_GH.ComponentIcons.componentIcons_11();
      }
    }

    public override System.Guid ComponentGuid
    {
      // Grasshopper identifies this component in saved files by this GUID, so changing it breaks
      // loading of existing definitions.
      get { return new Guid(BRABEVAN_GH.Guids.SEVEN); }
    }
  }
}
