/*
 * Draws a horizontal slider bar along the bottom of Rhino viewports and outputs a value picked
 * from it. The nested ScreenSliderClick mouse callback turns left clicks and drags in the bar into
 * param, a fraction from 0 to 1. The PostDrawObjects handler draws the bar and handle from param,
 * stores their rectangles for hit testing, and expires the solution when the snapped value
 * changes. SolveInstance maps param into the input interval, snapped by the step.
 */
using System;
using System.Windows.Forms;
using System.Linq;

using System.Drawing;
using System.Threading;
using Grasshopper.Kernel;
using Rhino.Geometry;
using a = TalvaRel.Globale;
using b = TalvaRel.Fonction;
using Grasshopper.Kernel.Parameters;
using Rhino.UI;
using Rhino.Input.Custom;



namespace TalvaRel
{
    public class ScreenSlider : GH_Component, Fonction.IGH_VariableParameterComponent
    {
        public ushort CategoryIndex
        {
            get { return 13; }
        }

        double t_step = 1;  // Amount by which to round sample positions.
        /// <summary>
        /// Stays Unset until a solve reads a valid, non-singleton interval; f_calcValue maps param
        /// into it.
        /// </summary>
        Interval t_domain = Interval.Unset;

        int w_height = 20;
        Color color_bg = Color.FromArgb(100, Color.DarkSlateGray);

        Color color_sl = Color.FromArgb(200, Color.DarkSeaGreen);
        Color color_sl_click = Color.DarkSeaGreen;
         
        private ScreenSliderClick ssClick;
        /// <summary>
        /// plateau is the handle and zone the whole bar, both in viewport pixels; they are
        /// rewritten on each redraw and read by the mouse callback for hit tests.
        /// </summary>
        internal Rectangle plateau, zone;
        internal int width_sl = 10;
        /// <summary>
        /// The handle position as a fraction of client_width; it starts centred and stays within 0
        /// to 1 once written by the mouse.
        /// </summary>
        internal double param = 0.5;
        /// <summary>
        /// The viewport width less the handle width, so at param 1 the handle still fits inside the
        /// bar.
        /// </summary>
        internal int client_width = 100;
        /// <summary>
        /// True while the button is held on the bar; it switches the handle to a black outline and
        /// an opaque fill.
        /// </summary>
        internal bool click = false;

        double t_value = 0;
   
        public ScreenSlider() : base(Globale.ScreenSlider_Name, Globale.ScreenSlider_Name, Globale.ScreenSlider_Name, Fonction.Titre, Fonction.SousTitre_Affichage)
        
        {
            ssClick = new ScreenSliderClick(this);
        }

        public override void AddedToDocument(GH_Document document)
        {
            //we enable the event
            Rhino.Display.DisplayPipeline.PostDrawObjects += new EventHandler<Rhino.Display.DrawEventArgs>(f_PostDrawObjects);

        }

        public override void RemovedFromDocument(GH_Document document)
        {
            //we disable the event
            Rhino.Display.DisplayPipeline.PostDrawObjects -= f_PostDrawObjects;
            ssClick.Enabled = false;
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter(Globale.Locked_name, Globale.Locked_name, Globale.Locked_name, GH_ParamAccess.item, new Interval(0, 1));
            pManager.AddNumberParameter(Globale.STEP_name, Globale.STEP_name, Globale.STEP_name, GH_ParamAccess.item, 0.01);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter(Globale.Valeur_name, Globale.Valeur_name, Globale.Valeur_name, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Interval domain = Interval.Unset;
            // Reset first, so every early return below leaves the domain Unset.
            t_domain = domain;

            if (!DA.GetData(0, ref domain)) return;
            if (!domain.IsValid) return;
            if (domain.IsSingleton) return;// Can't get valid between max==min

            t_domain = domain;
            double step = 1;
            DA.GetData(1, ref step);
            // Guards the division in f_calcValue; a missing step keeps 1.
            if (step <= 0) step = 1;

            t_step = step;
            t_value = f_calcValue(param);
            DA.SetData(0, t_value);

            if (this.Locked || this.Hidden) ssClick.Enabled = false;
          else ssClick.Enabled = true;
        }

        public override bool IsPreviewCapable
        {
            get => true;
        }

        /// <summary>
        /// Return the variable value.
        /// </summary>
        private double f_calcValue(double t)
        {

            // ParameterAt gives T0 + t·(T1 − T0), and the offset from T0 is then cut to whole
            // steps, truncating toward zero. With domain 0 to 1, step 0.3 and t 0.5, val is 0.5,
            // div is 1 and the result is 0.3. With domain 10 to 0, step 3 and t 0.5, val is 5, div
            // is −1 and the result is 7.
            double val = t_domain.ParameterAt(t);
            int div = (int)((val - t_domain.T0) / t_step);
            val = t_domain.T0 + div * t_step;

            return val;
        }

        private void f_PostDrawObjects(object sender, Rhino.Display.DrawEventArgs e)
        {
            if (this.Locked || this.Hidden)
            {
            }
            else
            {
                // Draw parameter area and bar.
                Rectangle vp = e.Display.Viewport.Bounds;
                // Recomputed from whichever viewport is being drawn, so with several viewports the
                // fields hold the last one drawn.
                client_width = vp.Width - width_sl;
                zone = new Rectangle(0, vp.Height - w_height, vp.Width, w_height);
                e.Display.Draw2dRectangle(zone, color_bg, 0, color_bg);

                // An 810-pixel viewport gives client_width 800, so param 0.5 puts the handle's
                // left edge at 400.
                int sx = (int)(client_width * param);
                plateau = new Rectangle(sx, zone.Y+1, width_sl, zone.Height-2);
                if (click)
                    e.Display.Draw2dRectangle(plateau, Color.Black, 2, color_sl_click);
                else
                    e.Display.Draw2dRectangle(plateau, Color.White, 2, color_sl);

                double val = f_calcValue(param);

                // Only a change of the snapped value triggers a new solve, so dragging within one
                // step redraws without recomputing.
                if (val != t_value)
                {
                    t_value = val;
                    this.ExpireSolution(true);
                }
            }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Ressources.ScreenSlider;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Globale.ScreenSlider_GUID); }
        }

        /// <summary>
        ///  Class for user input in the viewport.
        /// </summary>
        public class ScreenSliderClick : MouseCallback
        {
            public ScreenSlider instance;

            bool m_isClicked = false;           
            bool m_performClickKey = false;

            public ScreenSliderClick(ScreenSlider ins)
            {
                instance = ins;
            }

            protected override void OnMouseMove(MouseCallbackEventArgs args)
            {              
                if (m_isClicked)
                {
                    WriteVariableParameter(args.ViewportPoint);
                    if (m_performClickKey)
                    {
                        m_performClickKey = false;
                        PerformClickKey();
                    }
                }
            }

            protected override void OnMouseUp(MouseCallbackEventArgs args)
            {
                if (m_isClicked)
                {
                    m_isClicked = false;
                    instance.click = false;

                    instance.ExpirePreview(true);
                }
            }

            protected override void OnMouseDown(MouseCallbackEventArgs args)
            {
                if (args.MouseButton == Rhino.UI.MouseButton.Left && instance.Hidden==false && instance.Locked==false)
                {
                    // The handle is tested first because it lies inside the bar. Pressing it
                    // starts a drag without moving it, while pressing elsewhere in the bar jumps
                    // the handle to the pointer.
                    if (instance.plateau.Contains(args.ViewportPoint))
                    {
                        m_isClicked = true;
                        m_performClickKey = true;
                        instance.click = true;                         
                    }
                    else if (instance.zone.Contains(args.ViewportPoint))
                    {
                        instance.click = true;
                        m_isClicked = true;
                        m_performClickKey = true;
                        WriteVariableParameter(args.ViewportPoint);

                    }
                }
               
            }

            private void WriteVariableParameter(System.Drawing.Point p)
            {
              
                 // Subtracting half the handle width centres the handle under the pointer: x 405
                 // with width_sl 10 and client_width 800 gives 0.5. Clamping keeps param in 0 to 1
                 // when the pointer leaves the bar.
                 double val = (double)(p.X - instance.width_sl * 0.5) / instance.client_width;
                instance.param = Math.Min(1, Math.Max(0, val));

                // The redraw runs f_PostDrawObjects, which decides whether the output must be
                // recomputed.
                instance.ExpirePreview(true);

            }

            private void PerformClickKey()
            {
                // Runs on a new thread so the mouse handler returns at once; that thread waits 100
                // ms, then sends the keys in Globale.ScreenSlider_Key to the active window.
                ThreadStart starter = KeyThread;
                Thread thread = new Thread(starter);
                thread.Start();
            }

            private void KeyThread()
            {
                Thread.Sleep(100);
                SendKeys.SendWait(Globale.ScreenSlider_Key);
            }
        }
    }
}
