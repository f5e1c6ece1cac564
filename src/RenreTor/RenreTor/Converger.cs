/*
 * Drives an iterative search for an input value that makes a measured result match a goal. Each
 * time the toggle is on, the component writes "current value + step" into the panel feeding input
 * 2 and, when needed, a new step into the panel feeding input 3. The write expires that panel,
 * Grasshopper recomputes everything downstream, a new result arrives on input 1, and
 * `SolveInstance` runs again. This repeats as long as the toggle stays on. `prevDif` and `check`
 * carry state between runs: the step is halved when the error changes sign, and reversed and
 * shrunk when the error grows. `ExtractPanel` builds and groups the helper panels, slider and
 * toggle around the component.
 */
using System;
using System.Collections.Generic;
using RenreTor.Properties;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor
{
    public class Converger : GH_Component, IObsolescence
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Converger()
          : base(Resources.Converger_Id, Resources.Converger_Name, Resources.Converger_Description, Resources.Main_Tab, Resources.Utility_Sub)
        {
            Message = Resources.Converger_Message;
        }

        /// <summary>
        /// After `ShortMethod.UpdateVersionFile` runs, the `ShortVariable.check_update` flag
        /// decides whether an update notice is attached to the component as a blank-level runtime
        /// message.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            ShortMethod.UpdateVersionFile();
            if (ShortVariable.check_update) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Resources.Converger_Update);
        }
        public override void CreateAttributes()
        {
            base.CreateAttributes();
            // The base attributes are replaced here, so `ConvergerAttribute` handles all drawing
            // and mouse handling for this component.
            m_attributes = new ConvergerAttribute(this);
        }

#region update_management
        /// <summary>
        /// Error (result minus goal) from the previous run with the toggle on. The next run
        /// compares against it to detect an overshoot (sign change) or divergence (larger
        /// magnitude).
        /// </summary>
        private double prevDif;
        /// <summary>
        /// When true, the next run with the toggle on skips the comparison with `prevDif` and only
        /// clears the flag. It starts true, is set again whenever the toggle is off, and is set
        /// after every step change.
        /// </summary>
        private bool check = true;
#endregion

#region input/output
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter(Resources.Converger_Goal, 
                Resources.Converger_Goal, 
                Resources.Converger_Goal, GH_ParamAccess.item);
            pManager.AddNumberParameter(Resources.Main_Result,
                Resources.Converger_Result,
                Resources.Converger_Result, GH_ParamAccess.item);
            pManager.AddNumberParameter(Resources.Converger_Interval,
                Resources.Converger_Interval_des, 
                Resources.Converger_Interval_des, GH_ParamAccess.item);
            pManager.AddNumberParameter(Resources.Converger_ValueTune,
                Resources.Converger_ValueTune_des, 
                Resources.Converger_ValueTune_des, GH_ParamAccess.item);
            pManager.AddBooleanParameter(Resources.Bool_On, 
                Resources.Bool_On, 
                Resources.Converger_On, GH_ParamAccess.item, false);

            // Only the toggle has a default (false). The other four inputs are optional, so
            // missing data is reported through the Message output below rather than by the
            // framework.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(Resources.Message_Message,
                Resources.Message_Message,
                Resources.Message_Message, GH_ParamAccess.item);
        }
#endregion

#region main_function

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        /// The DA object can be used to retrieve data from input parameters and
        /// to store data in output parameters.
        /// </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double goal = 0;
            double outcome = 0;
            // `v0` defaults to 1 so that a run where input 3 yields no data still steps by 1.
            double v0 = 1;
            double vt = 0;
            bool on = false;

            string message = Resources.Message_Nothing;

            DA.GetData(2, ref vt);
            DA.GetData(3, ref v0);
            DA.GetData(4, ref on);
            if (!DA.GetData(0, ref goal))
            {
                message = Resources.Converger_GoalError;
                DA.SetData(0, message);
                return;
            }
            if (!DA.GetData(1, ref outcome))
            {
                message = Resources.Converger_OutcomeError;
                DA.SetData(0, message);
                return;
            }

            // Inputs 2 and 3 are written back to, not just read. Each must therefore have exactly
            // one source, and that source must be unlocked, so that `Sources[0]` exists and can be
            // recomputed.
            if (Params.Input[2].SourceCount != 1
                || Params.Input[2].Sources[0].Locked)
            {
                message = Resources.Converger_UnacceptableValueTuneError;
                DA.SetData(0, message);
                return;
            }


            if (Params.Input[3].SourceCount != 1
                || Params.Input[3].Sources[0].Locked)
            {
                message = Resources.Converger_UnacceptableOutputError;
                DA.SetData(0, message);
                return;
            }

            // The source must be a panel with no wires into it, because `SetUserText` overwrites
            // its text. A panel fed from upstream would ignore its own text and show the upstream
            // data instead.
            GH_Panel v0Panel = Params.Input[2].Sources[0] as GH_Panel;
            if (v0Panel == null)
            {
                message = Resources.Converger_Panel_Vtune_TypeError;
                DA.SetData(0, message);
                return;
            }

            if (v0Panel.SourceCount > 0)
            {
                message = Resources.Converger_Panel_Vtune_ConnectedError;
                DA.SetData(0, message);
                return;
            }

            GH_Panel v1Panel = Params.Input[3].Sources[0] as GH_Panel;
            if (v1Panel == null)
            {
                message = Resources.Converger_Panel_Vout_TypeError;
                DA.SetData(0, message);
                return;
            }

            if (v1Panel.SourceCount > 0)
            {
                message = Resources.Converger_Panel_Vout_ConnectedError;
                DA.SetData(0, message);
                return;
            }

            // Zero and near-zero steps are rejected separately. The second check appends the
            // current result to its message.
            if (v0 == 0)
            {
                message = Resources.Converger_IntervalZeroError;
                DA.SetData(0, message);
                return;
            }

            if (Math.Abs(v0) < 0.00000000000001)
            {
                message = Resources.Converger_IntervalTooSmallError + outcome ;
                DA.SetData(0, message);
                return;
            }

            if (on)
            {
                double pVt = vt;
                double dif = outcome - goal;

                // The next value is the current value plus the current step, computed before the
                // step is adjusted below. For example, vt = 10 and v0 = 1 give pVt = 11, even if
                // v0 is halved in this same run.
                pVt = v0 + pVt;

                // Initial input or transition from off to on
                if (check)
                {
                    check = false;
                }
                else
                {
                    // A negative product means the error crossed zero. Example: with goal 5, a
                    // previous result of 3 gives prevDif = -2, and a result of 6 gives dif = 1.
                    // The product is -2, so v0 goes from 1 to 0.5.
                    if (prevDif * dif < 0)
                    {
                        // It is a sign of significant value update to the point, where
                        // overshot happens. We need to clarify this boundary.
                        v0 *= 0.5;
                        check = true;
                    }

                    // The error grew, so the step reverses and shrinks by 10%, e.g. 2 becomes
                    // -1.8. Both branches can fire in the same run: 1 becomes 0.5, then -0.45.
                    if (Math.Abs(prevDif) < Math.Abs(dif))
                    {
                        // Updating in the wrong direction
                        v0 *= -0.9;
                        check = true;
                    }

                    // The step panel is rewritten only when the step changed. `check` stays true,
                    // so the next run only clears the flag and does not compare.
                    if (check) UpdateInterval(v0);
                }

                message = Resources.Converger_Start + outcome ;

                // The error is stored before the write is scheduled, so the rerun triggered by
                // `QueryTrueParameter` compares against this run's error.
                prevDif = dif;
                // This write closes the loop. The value panel expires, downstream components
                // recompute, a new result reaches input 1, and this method runs again while the
                // toggle is on.
                QueryTrueParameter(pVt);
            }
            else
            {
                message = Resources.Converger_NotComputed + outcome;
                // Turning the toggle off resets `check`, so switching it back on starts a fresh
                // sequence without comparing to a stale `prevDif`.
                check = true;
            }
            DA.SetData(0, message);
        }

        /// <summary>
        /// Writes the step into the panel feeding input 3. The change runs in a solution scheduled
        /// 1 ms later instead of mid-solution. `ExpireSolution(false)` only marks the panel stale,
        /// and the scheduled solution then recomputes it.
        /// </summary>
        private void UpdateInterval(double val)
        {
            var goo = Params.Input[3].Sources[0] as GH_Panel;
            OnPingDocument().ScheduleSolution(1, d =>
            {
                goo.SetUserText(val.ToString());
                goo.ExpireSolution(false);
            });
        }

        /// <summary>
        /// Writes the next trial value into the panel feeding input 2. It uses the same deferred
        /// schedule-and-expire pattern as `UpdateInterval`.
        /// </summary>
        private void QueryTrueParameter(double val)
        {
            GH_Panel panel = Params.Input[2].Sources[0] as GH_Panel;
            OnPingDocument().ScheduleSolution(1, d =>
            {
                panel.SetUserText(val.ToString());
                panel.ExpireSolution(false);
            });
        }
#endregion




#region plugins
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Extract Panel", ExtractPanel, true);
            base.AppendAdditionalComponentMenuItems(menu);
        }

        /// <summary>
        /// Builds a layout of helper objects around the component's inputs and output. Every object
        /// added to the document during the call is collected by GUID and grouped together with
        /// this component.
        /// </summary>
        public void ExtractPanel(Object sender, EventArgs e)
        {
            float width = Attributes.Bounds.Width;
            // Height is twice the vertical spacing between the first two input grips. For example,
            // pivots 20 units apart give height 40, and deltaY becomes 24.
            float height = 2 * (float)(Params.Input[1].Attributes.Pivot.Y - Params.Input[0].Attributes.Pivot.Y);

            GH_Document doc = OnPingDocument();

            float xShift = -width * 1.8f;
            float yShift = -width * 1.5f;
            float deltaY = height * 0.6f;

            // While subscribed, the handler records the GUID of every object added to the
            // document, whichever helper adds it. It is unsubscribed once all placement is done.
            doc.ObjectsAdded += Doc_ObjNicknamChanged;

            // The list is recreated on each call, so a second extraction groups only its own new
            // objects.
            groupObjIDs = new List<Guid>(4);
            float x, y; GH_Panel py;
            if (ShortCanvas.FindFloatPosition(doc, Params.Input[1], Resources.Converger_Panel_Result, yShift, -deltaY * 2, width, height, out x, out y, out py))
            {
                ShortCanvas.PlaceObjectAt(doc, Resources.Converger_Place_Result, x + xShift, y);
            }

            float x2, y2; GH_Panel vg;
            if (ShortCanvas.FindFloatPosition(doc, Params.Input[2], Resources.Converger_Panel_Value, yShift, -deltaY, width, height, out x2, out y2, out vg))
            {
                ShortCanvas.PlaceObjectAt(doc, Resources.Converger_Place_Value, x2 + xShift, y2);

                float slideX, slideY;
                // A number parameter is wired out of the value panel, offset by one component
                // width and seven deltaY steps. A slider is then placed to the left of that
                // position.
                AddNumberParamToPanelBehind(doc, vg, width, deltaY * 7, out slideX, out slideY);
                ShortCanvas.PlaceObjectAt(doc, Resources.Converger_Place_Slider, slideX - width * 2.4f, slideY);

                float excitingX, excitingY; Param_Number slider;
                if (ShortCanvas.FindFloatPosition(doc, Params.Input[0], 0, slideY - Params.Input[0].Attributes.Pivot.Y, out excitingX, out excitingY, out slider))
                {
                    ShortCanvas.PlaceObjectAt(doc, Resources.Converger_Place_Goal, excitingX + width * 1.6f, excitingY);
                    GH_Panel sliderResult = new GH_Panel();
                    sliderResult.CreateAttributes();
                    sliderResult.Attributes.Bounds = new RectangleF(0, 0, width, height);
                    sliderResult.Attributes.Pivot = new PointF(excitingX + width * 0.5f, excitingY - height * 0.5f);
                    sliderResult.Attributes.ExpireLayout();
                    doc.AddObject(sliderResult, false, int.MaxValue);

                    // The wire is registered on both ends, as sources on the panel and as
                    // recipients on the slider, so both objects agree on the connection.
                    sliderResult.Sources.Add(slider);
                    slider.Recipients.Add(sliderResult);
                }
            }

            // If no position is found for input 3, `v1X` stays 0 and the toggle below is placed at
            // x = 0.
            float v1X = 0;
            GH_Panel v1;
            if (ShortCanvas.FindFloatPosition(doc, Params.Input[3], Resources.Converger_Panel_Value, yShift, 0, width, height, out x2, out y2, out v1))
            {
                v1X = x2 + xShift;
                ShortCanvas.PlaceObjectAt(doc, Resources.Converger_Place_Interval, v1X, y2);
            }

            float x3, y4;
            if (ShortCanvas.FindFloatPosition(doc, Params.Input[4], yShift, deltaY, out x3, out y4, Resources.Bool_On))
            {
                ShortCanvas.PlaceObjectAt(doc, Resources.Converger_Place_Toggle, v1X, y4);
            }



            // The message output gets a panel twice the component's width and twice `height`.
            ShortCanvas.PlaceObjectAt(doc, Params.Output[0], Resources.Message_Nothing, width * 0.5f, 0, width * 2, height * 2);


            doc.ObjectsAdded -= Doc_ObjNicknamChanged;
            // A group is added only if something was created. It also includes this component, so
            // the helper objects move with it.
            if (groupObjIDs.Count > 0)
            {
                GH_Group group = new GH_Group();
                group.CreateAttributes();
                group.NickName = Resources.Converger_Panel_Name;
                group.ObjectIDs.AddRange(groupObjIDs);
                group.ObjectIDs.Add(InstanceGuid);
                group.Attributes.ExpireLayout();

                // The group is filled with white at alpha 150 out of 255, which makes it
                // semi-transparent.
                group.Colour = Color.FromArgb(150, Color.White);

                doc.AddObject(group, false, int.MaxValue);
            }

            // Expiring with recompute makes the component re-evaluate against its newly wired
            // sources.
            ExpireSolution(true);
        }

        /// <summary>
        /// Stays null until `ExtractPanel` first runs, and is filled only between the subscribe and
        /// unsubscribe calls there.
        /// </summary>
        List<Guid> groupObjIDs;
        /// <summary>
        /// Despite its name, this handles `ObjectsAdded`: it appends the GUID of each newly added
        /// object to `groupObjIDs`.
        /// </summary>
        private void Doc_ObjNicknamChanged(object sender, GH_DocObjectEventArgs e)
        {
            foreach (IGH_DocumentObject obj in e.Objects)
            {
                groupObjIDs.Add(obj.InstanceGuid);
            }
        }

        /// <summary>
        /// Creates a number parameter wired from `panel` and positioned relative to it. It returns
        /// that position through x and y for placing further objects.
        /// </summary>
        public void AddNumberParamToPanelBehind(GH_Document document, GH_Panel panel, float xOffset, float yOffset, out float x, out float y)
        {
            Param_Number num = new Param_Number();
            num.CreateAttributes();
            // The new parameter's centre is placed at the panel's pivot plus xOffset, shifted left
            // by half its own width. Vertically it sits at yOffset below the pivot plus half the
            // panel height. For example, pivot (100, 50), panel height 20, offsets (40, 30) and
            // width 50 give (115, 90).
            x = panel.Attributes.Pivot.X + xOffset - num.Attributes.Bounds.Width * 0.5f;
            y = panel.Attributes.Pivot.Y + yOffset + panel.Attributes.Bounds.Height * 0.5f;
            num.Attributes.Pivot = new PointF(x, y);
            num.Attributes.ExpireLayout();
            document.AddObject(num, false, int.MaxValue);
            num.Sources.Add(panel);
            panel.Recipients.Add(num);
        }
#endregion



        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.Converger;



        public ushort CategoryIndex => 6;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(Resources.Converger_Guid);



    }
}
