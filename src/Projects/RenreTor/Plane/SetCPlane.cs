/*
 * Lets a canvas component publish a construction plane into the shared CPlane.currentCPlane, which
 * the Get CPlane components read. SolveInstance takes the plane from the optional input. When
 * nothing arrives, it takes the plane from the active Rhino viewport, and it schedules the Get
 * components it finds by name to re-solve so they pick up the change. Double-clicking the
 * component body runs ExtractData, which either creates and wires a plane parameter holding the
 * current plane or, when a source is wired, refreshes that source from the viewport. Its
 * ComponentGuid is the id that CPlane.CheckStillValid searches for, so removing the component
 * makes the shared plane Unset for the readers.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using RenreTor.Midi;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Pln {
    /// <summary>
    /// Custom attributes that change only double-click handling; they keep a typed reference to the
    /// owner so they can call ExtractData directly.
    /// </summary>
    public class SetCPlaneAttribuates : GH_ComponentAttributes {
        readonly SetCPlane component;

        public SetCPlaneAttribuates (SetCPlane owner) : base(owner) { this.component = owner; }

        public override GH_ObjectResponse RespondToMouseDoubleClick (GH_Canvas sender, GH_CanvasMouseEvent e) {
            // Only double-clicks inside the component body run the extraction; clicks elsewhere
            // return Ignore so default handling still runs.
            if(this.ContentBox.Contains(e.CanvasLocation)) {
                this.component.ExtractData();
                return GH_ObjectResponse.Handled;
            }

            return GH_ObjectResponse.Ignore;
        }
    }

    public class SetCPlane : GH_Component, ICategoryIndexed {
        /// <summary>
        /// Becomes true after the first viewport read and is never cleared in this class, so from
        /// then on an input plane does not replace the viewport message.
        /// </summary>
        bool setFromView;

        public ushort CategoryIndex
        {
            get
            {
                return 4;
            }
        }
        public SetCPlane () : base(components.SetCPlaneName, components.SetCPlaneNick, components.SetCPlaneDesc, components.Category, components.CplaneSubCat) { }

        public override void AddedToDocument (GH_Document document) {
            // The license check runs each time the component is placed; an invalid license only
            // adds a remark and does not stop solving.
            AssemblyInfo.LicenseCheck.Run();
            if(AssemblyInfo.License.Invalid)
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, components.invalidLicence);
        }
        /// <summary>
        /// The default attributes are replaced at once by the custom ones that handle
        /// double-clicks.
        /// </summary>
        public override void CreateAttributes () { base.CreateAttributes(); this.m_attributes = new SetCPlaneAttribuates(this); }
        protected override void RegisterInputParams (GH_InputParamManager pManager) {
            pManager.AddPlaneParameter(
                components.SetCPlaneName,
                components.SetCPlaneName,
                components.SetCPlaneName,
                GH_ParamAccess.item);
            // Optional so an unconnected input still solves; SolveInstance then falls back to the
            // active viewport.
            pManager[0].Optional = true;
        }
        protected override void RegisterOutputParams (GH_OutputParamManager pManager) {
            // No outputs. The result is stored as the current construction plane.
        }

        /// <summary>
        /// New parameters are placed relative to this component, and xPos is its left edge: pivot X
        /// minus its width.
        /// </summary>
        public void ExtractData () {
            float width = this.Attributes.Bounds.Width;
            int xPos = (int)this.Attributes.Pivot.X - (int)width;
            int yPos = 0;

            Param_Plane param = this.Params.Input[0] as Param_Plane;

            // With nothing wired, a new plane parameter holding the current XY plane is placed so
            // its right edge meets xPos, at the input's height. Example: pivot X 200 and width 80
            // give xPos 120, so a 50-wide parameter lands at x 70.
            if(param.SourceCount == 0) {
                Param_Plane input = new Param_Plane();
                Grasshopper.Kernel.Types.GH_Plane plane = new Grasshopper.Kernel.Types.GH_Plane(CPlane.currentCPlane.CPlaneXY);
                input.CreateAttributes();
                input.SetPersistentData(plane);
                int x = xPos - (int)input.Attributes.Bounds.Width;
                int y = (int)param.Attributes.Pivot.Y - yPos;
                input.Attributes.Pivot = new PointF(x, y);
                input.Attributes.ExpireLayout();

                // Added at the end of the document's object list without recording undo, then
                // wired in as this input's source.
                this.OnPingDocument().AddObject(input, false, int.MaxValue);
                param.AddSource(input);
            }
            else
            {
                // With a source wired, the viewport plane is read first so the shared plane is
                // current before it is copied into the source; a source that is not a Param_Plane
                // is left unchanged.
                this.SetFromActiveViewport();
                Param_Plane input = param.Sources[0] as Param_Plane;
                Grasshopper.Kernel.Types.GH_Plane plane = new Grasshopper.Kernel.Types.GH_Plane(CPlane.currentCPlane.CPlaneXY);
                if(input != null) {
                    // Clearing first leaves the source holding exactly one plane;
                    // ExpireSolution(false) only marks it stale, and the ExpireSolution(true)
                    // below starts the recompute.
                    input.PersistentData.Clear();
                    input.SetPersistentData(plane);
                    input.ExpireSolution(false);
                }
            }

            // Layout is redone because the input wiring may have changed, then a full recompute is
            // started.
            this.Attributes.PerformLayout();
            this.ExpireSolution(true);
            return;
        }

        protected override void SolveInstance (IGH_DataAccess DA) {
            Guid thisId = this.InstanceGuid;

            // More than one source or more than one plane is refused with a warning, and the
            // shared plane is left as it was.
            if(this.Params.Input[0].SourceCount > 1 || this.Params.Input[0].VolatileDataCount > 1) {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, components.multMess);
                this.Params.Input[0].Name = components.SetCPlaneName;
                this.Params.Input[0].NickName = components.SetCPlaneName;
                return;
            }

            // Objects are matched by display name. A second Set CPlane component stops this one
            // with a warning and a renamed input, so only one writer updates the shared plane.
            // Each Get CPlane component found is expired by a callback scheduled one millisecond
            // later, so it re-reads the plane in a later solution rather than inside this one.
            foreach(IGH_DocumentObject o in this.OnPingDocument().Objects) {
                switch(o.Name) {
                    case components.SetCPlaneName:
                        if(o.InstanceGuid != thisId) {
                            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, components.multiWarning1);
                            this.Params.Input[0].Name = components.multiWarning2;
                            this.Params.Input[0].NickName = components.multiWarning2;
                            this.Message = components.multWarning3;
                            return;
                        }
                        break;
                    case components.GetArbCplane:
                        this.OnPingDocument().ScheduleSolution(1, d => o.ExpireSolution(false));
                        break;
                    case components.GetOrthoCplane:
                        this.OnPingDocument().ScheduleSolution(1, d => o.ExpireSolution(false));
                        break;
                    case components.GetCplaneYZ:
                        this.OnPingDocument().ScheduleSolution(1, d => o.ExpireSolution(false));
                        break;
                }
            }

            Plane plane = Plane.Unset;

            if(!DA.GetData(0, ref plane)) {
                // No input plane; take the construction plane of the active viewport.
                this.Params.Input[0].Name = components.SetCPlaneName;
                this.Params.Input[0].NickName = components.SetCPlaneName;
                this.SetFromActiveViewport();
            }
            else {
                // Set plane with input data
                this.Params.Input[0].Name = components.SetCPlaneName;
                this.Params.Input[0].NickName = components.SetCPlaneName;
                // The plane is stored as given, with no validity test here; the readers check
                // ValidCPlane themselves.
                CPlane.currentCPlane.SetCPlane(plane);
                if(!this.setFromView)
                    this.Message = components.SetCPlaneMessage;
            }
        }

        /// <summary>
        /// Converts a Rhino Viewport into a construction plane and sets it to Grasshopper Construction Plane.
        /// </summary>
        void SetFromActiveViewport () {
            // The message carries the viewport name and the local time of the read, which shows
            // when the plane was last taken.
            RhinoViewport view = Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport;
            this.Message = components.SetCplaneFromView + view.Name + '_' + DateTime.Now.ToString(@"dd/MM/yyyy HH:mm:ss");
            Plane plane = view.GetConstructionPlane().Plane;
            CPlane.currentCPlane.SetCPlane(plane);
            this.setFromView = true;
        }

        protected override Bitmap Icon => AtollGH.Properties.Resources.SetCPlane;

        /// <summary>
        /// Must equal CPlane.requiredComponentId; if the two differ, every reader finds no Set
        /// CPlane and treats the plane as unset.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("bce835e5-7b13-46d9-8cfb-0619f2a38fdd"); } }
    }
}
