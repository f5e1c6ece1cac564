/*
 * Outputs the shared construction plane, optionally moved to a given point. Before reading,
 * CPlane.CheckStillValid makes the shared plane Unset when no Set CPlane component remains in the
 * document, so removing it turns this output into a warning. Set CPlane schedules this component
 * to recompute by matching its name, GetOrthoCplane.
 */
using Grasshopper.Kernel;
using RenreTor.Midi;
using Rhino.Geometry;
using System;

namespace RenreTor.Pln {
    public class GetCPlaneXY_0 : GH_Component, ICategoryIndexed {
        public ushort CategoryIndex { get { return 0; } }
        public GetCPlaneXY_0 () : base(components.GetOrthoCplane, components.GetOrthoCplane, components.GetOrthoCplane, components.Category, components.CplaneSubCat) { }

        protected override void RegisterInputParams (GH_InputParamManager pManager) {
            pManager.AddPointParameter(
                components.relPosition,
                components.relPosition,
                components.relPosition,
                GH_ParamAccess.item);
            pManager[0].Optional = true;
        }
        protected override void RegisterOutputParams (GH_OutputParamManager pManager) {
            // XY plane
            pManager.AddPlaneParameter(
                components.putputNameXY,
                components.putputNameXY,
                components.putputNameXY,
                GH_ParamAccess.item);
        }
        protected override void SolveInstance (IGH_DataAccess DA) {
            // Must run before the validity test, so that a plane left over from a removed Set
            // CPlane is not output.
            CPlane.CheckStillValid(this.OnPingDocument());
            if(CPlane.currentCPlane.ValidCPlane) {

                this.Message = components.GetOrthoCplaneSol;

                Plane plane = CPlane.currentCPlane.CPlaneXY;
                Point3d center = Point3d.Unset;

                // Only the origin moves; the axes stay those of the shared plane, and an unset or
                // invalid point keeps the shared origin.
                if(DA.GetData(0, ref center))
                    if(center.IsValid)
                        plane.Origin = center;

                DA.SetData(0, plane);
            }
            else {
                // With no valid plane nothing is output, and the message also serves as the
                // warning text.
                this.Message = components.outMessage;
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, this.Message);
                return;
            }
        }
        protected override System.Drawing.Bitmap Icon => AtollGH.Properties.Resources.CPlaneXY;
        public override Guid ComponentGuid { get { return new Guid("799cee88-02f5-4fce-9c97-c20bf1fbc61f"); } }
    }
}
