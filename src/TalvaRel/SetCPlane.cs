/*
 * Keeps one construction plane, shared across the plugin, in the static CPlane.currentCPlane. The
 * Set ConstructionPlane component writes it from its optional plane input or, when that input is
 * empty, from the construction plane of Rhino's active viewport. Double-clicking the component
 * runs ExtractData, which creates or refreshes a plane parameter feeding the input and then
 * re-solves. Solving also schedules a re-solve of objects named after the Toggle CPlane
 * components, and only one Set ConstructionPlane per document is accepted.
 */
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;


namespace TalvaRel
{
    /// <summary>
    /// Mutable holder for a plane that exposes derived plane views; an invalid stored plane makes
    /// every view return Plane.Unset.
    /// </summary>
    public class CPlane
    {
        private Rhino.Geometry.Plane plane = Rhino.Geometry.Plane.Unset;
        private readonly static System.Guid CPlaneInstance = new Guid("9a737972-f55b-4763-98c3-444f5de467d5");

        public CPlane(Rhino.Geometry.Plane plane)
        {
            this.plane = plane;
        }

        /// <summary>
        /// Resets the shared plane when no Set ConstructionPlane component remains in the document.
        /// CPlaneInstance carries the same GUID as SetCPlane.ComponentGuid, and one match is enough
        /// to keep the plane.
        /// </summary>
        public static void CheckStillValid(GH_Document document)
        {
            foreach (var obj in document.Objects)
            {
                if (obj.ComponentGuid == CPlaneInstance)
                {
                    return;
                }
            }

            // Mutates the shared instance rather than replacing it, so code holding that reference
            // sees the reset.
            currentCPlane.SetCPlane(Plane.Unset);
        }

        public bool ValidCPlane => plane.IsValid;

        public void SetCPlane(Rhino.Geometry.Plane plane)
        {
            this.plane = plane;
        }

        public static CPlane Unset => new CPlane(Plane.Unset);

        /// <summary>
        /// The stored Y and Z axes become this plane's X and Y, so its normal is the stored X axis;
        /// for world XY this gives world YZ facing +X.
        /// </summary>
        public Rhino.Geometry.Plane CPlaneYZ 
        {
            get
            {
                if (plane.IsValid)
                    return new Plane(plane.Origin, plane.YAxis, plane.ZAxis);
                else
                    return Plane.Unset;
            }
        }
        /// <summary>
        /// The stored X and Z axes become this plane's X and Y, so its normal is X × Z, which is
        /// the stored −Y direction.
        /// </summary>
        public Rhino.Geometry.Plane CPlaneXZ 
        {
            get
            {
                if (plane.IsValid)
                    return new Plane(plane.Origin, plane.XAxis, plane.ZAxis);
                else
                    return Plane.Unset;
            }
        }
        public Rhino.Geometry.Plane CPlaneXY 
        {
            get 
            { 
                if (plane.IsValid)
                    return plane;
                else
                    return Plane.Unset;
            }
        }

        /// <summary>
        /// Shared by every component in the process; it starts out unset, so ValidCPlane is false
        /// until a Set ConstructionPlane solves.
        /// </summary>
        public static CPlane currentCPlane = Unset;
    }

    /// <summary>
    /// Component attributes that turn a double-click on the component body into a call to
    /// ExtractData.
    /// </summary>
    public class SetCPlaneAttribuates : GH_ComponentAttributes
    {
        readonly SetCPlane owner;

        public SetCPlaneAttribuates(SetCPlane owner) : base(owner)
        {
            this.owner = owner;
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (ContentBox.Contains(e.CanvasLocation))
            {
                owner.ExtractData();
                return GH_ObjectResponse.Handled;
            }
            else
            {
                return GH_ObjectResponse.Ignore;
            }
        }
    }

    public class SetCPlane : GH_Component, IGH_HideObject
    {
        public ushort CategoryIndex => 4;
        public SetCPlane() : base("Set ConstructionPlane", "Set ConstructionPlane", 
            "Extracts the current construction plane from a given viewport (default current).",
            "ZenveDor", "Display") { }
        /// <summary>
        /// Set once the plane has been read from the viewport. After that, a plane arriving through
        /// the input no longer sets Message to "Current", so the viewport name and time stay shown.
        /// </summary>
        private bool firstRun = false;
        public override void AddedToDocument(GH_Document document)
        {
            ProductID.CheckProductIdentifier();

            if (ProductID.testmode)
            {
                AddRuntimeMessage((GH_RuntimeMessageLevel)255, "WARNING: This Plugin is Untested");
            }
        }

        public override void CreateAttributes()
        {
            base.CreateAttributes();
            this.m_attributes = new SetCPlaneAttribuates(this);
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("CPlane", "CPlane", "A Construction Plane for the model", 
                GH_ParamAccess.item);
            pManager.Param(0).Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            
        }
        /// <summary>
        /// With no source on the input, a new plane parameter holding the shared plane's current
        /// value is placed left of the component and wired in. Otherwise the plane is first re-read
        /// from the active viewport and written into the existing source.
        /// </summary>
        public void ExtractData()
        {
            var w = Attributes.Bounds.Width;
            var x = (int)Attributes.Pivot.X - (int)w;
            var y = 0;

            Param_Plane plane = (Param_Plane)Params.Input[0];

            if (plane.SourceCount == 0)
            {
                var planeParam = new Param_Plane();
                // This branch uses whatever the shared plane holds now and does not read the
                // viewport.
                var desiredPlane = new GH_Plane(CPlane.currentCPlane.CPlaneXY);

                planeParam.CreateAttributes();
                planeParam.SetPersistentData(desiredPlane);

                // Places the new parameter one own-width to the left of x, which is itself the
                // component's width left of its pivot, at the height of the CPlane input.
                var cx = x - (int)planeParam.Attributes.Bounds.Width;
                var cy = (int)plane.Attributes.Pivot.Y - y;

                planeParam.Attributes.Pivot = new PointF(cx, cy);
                planeParam.Attributes.ExpireLayout();

                var doc = OnPingDocument();
                
                doc.AddObject(planeParam, false, int.MaxValue);
                // The parameter is added to the document first so that it can become a source of
                // the input.
                plane.AddSource(planeParam);
            }
            else
            {
                ExtractCurrentSelectedPlane();

                var planeParam = plane.Sources[0] as Param_Plane;
                var desiredPlane = new GH_Plane(CPlane.currentCPlane.CPlaneXY);

                // A source that is not a plane parameter is left untouched.
                if (planeParam != null)
                {
                    planeParam.PersistentData.Clear();
                    planeParam.SetPersistentData(desiredPlane);
                }
            }

            Attributes.PerformLayout();
            // Expiring with recompute runs SolveInstance again, which stores the new plane in the
            // shared holder.
            ExpireSolution(true);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // More than one wire or more than one plane item is rejected before any shared state
            // is touched.
            if (Params.Input[0].SourceCount > 1 || Params.Input[0].VolatileDataCount > 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "CPlane input may only have 1 source OR 1 volatile data" +
                                                                  " type, not multiple of either.");
                Params.Input[0].Name = "CPlane";
                Params.Input[0].NickName = "CPlane";
            }
            else
            {
                var compID = InstanceGuid;
                var doc = OnPingDocument();

                foreach (var obj in doc.Objects)
                {
                    switch (obj.Name)
                    {
                        case "Set ConstructionPlane":
                            // Any other Set ConstructionPlane in the document makes this one
                            // report an error and stop. Because each such component finds the
                            // others, all of them report it and the shared plane stays as it was.
                            if (obj.InstanceGuid != compID)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "CPlane input may only have 1 source OR 1 volatile data" +
                                                " type, not multiple of either.");
                                Params.Input[0].Name = "CPlane";
                                Params.Input[0].NickName = "CPlane";
                                Message = string.Empty;

                                return;
                            }
                            break;
                        case "Toggle CPlaneYZ":
                            // The expiry is scheduled for the next solution rather than done now,
                            // so the toggles re-solve after this one has stored the new plane.
                            doc.ScheduleSolution(1, d => obj.ExpireSolution(false));
                            break;
                        case "Toggle CPlaneXZ":
                            doc.ScheduleSolution(1, d => obj.ExpireSolution(false));
                            break;
                        case "Toggle CPlaneXY":
                            doc.ScheduleSolution(1, d => obj.ExpireSolution(false));
                            break;
                        default:
                            break;
                    }
                }

                var plane = Plane.Unset;

                // An empty optional input makes GetData return false, which selects the viewport
                // branch.
                if (DA.GetData(0, ref plane))
                {
                    Params.Input[0].Name = "CPlane";
                    Params.Input[0].NickName = "CPlane";
                    
                    CPlane.currentCPlane.SetCPlane(plane);

                    if (!firstRun)
                    {
                        Message = "Current";
                    }
                }
                else
                {
                    // The input is renamed to show that the plane now comes from the XY view of
                    // the viewport's construction plane.
                    Params.Input[0].Name = "CPlaneXY";
                    Params.Input[0].NickName = "CPlaneXY";

                    ExtractCurrentSelectedPlane();
                }
                
            }

        }

        private void ExtractCurrentSelectedPlane()
        {
            // Reads Rhino's active document, view and viewport at the moment of the call.
            var view = Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport;

            // Shows the viewport name with local time in 12-hour form, e.g. "Top at 03:15:42 PM".
            Message = view.Name + " at " + System.DateTime.Now.ToString("hh:mm:ss tt");

            var plane = view.GetConstructionPlane().Plane;

            CPlane.currentCPlane.SetCPlane(plane);
            firstRun = true;
        }
        protected override Bitmap Icon => TalvaRel.Properties.Resources.SetCPlaneIcon_24x24;
        public override Guid ComponentGuid => new Guid("9a737972-f55b-4763-98c3-444f5de467d5");
    }
}
