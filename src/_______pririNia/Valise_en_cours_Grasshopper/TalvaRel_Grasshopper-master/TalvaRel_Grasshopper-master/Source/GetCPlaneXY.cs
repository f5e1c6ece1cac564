/*
 * Outputs the XY plane of the shared CPlane.currentCPlane state, optionally moved to a supplied
 * point. Each solve first calls CPlane.CheckStillValid with the owning document. A valid CPlane
 * publishes the plane with Globale.ValidCPlan as the component message; otherwise
 * Globale.InvalidCPlan is shown as both message and error, and the output stays empty.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;


using a = TalvaRel.Globale;
using Fonction = TalvaRel.Fonction;

namespace TalvaRel
{
    public class GetCPlaneXY : GH_Component, Fonction.IGH_VariableParameterComponent
    {
        public ushort CategoryIndex
        {
            get { return 0; }
        }

        public GetCPlaneXY() : base(Globale.GetCPlaneXY_Name, Globale.GetCPlaneXY_Name, Globale.GetCPlaneXY_Name, Fonction.Titre, Fonction.SousTitre_CPlan)
        {
        }
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(Globale.Val_name, Globale.Val_name, Globale.OPTIONEL_Description, GH_ParamAccess.item);
            // Marked optional so the component still solves with nothing connected and keeps the
            // stored origin.
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(Globale.Plan_name, Globale.Plan_name, Globale.Plan_name, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            CPlane.CheckStillValid(OnPingDocument());

            if(CPlane.currentCPlane.ValidCPlane)
            {
                Message = Globale.ValidCPlan;

                // Plane is a struct, so changing this copy's origin leaves the shared CPlane
                // untouched.
                Plane plane = CPlane.currentCPlane.CPlaneXY;

                Point3d pt = Point3d.Unset;
                // Point3d.Unset is not valid, so an unconnected or invalid point keeps the stored
                // origin.
                if (DA.GetData(0, ref pt) && pt.IsValid) plane.Origin =  pt;

                DA.SetData(0, plane);
            }
            else
            {
                Message = Globale.InvalidCPlan;

                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Message);
            }


        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Ressources.CPXY;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Globale.GetCPlaneXY_GUID); }
        }
    }
}
