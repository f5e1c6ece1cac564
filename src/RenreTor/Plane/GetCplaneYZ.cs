/*
 * Outputs a plane spanned by the shared construction plane's Y and Z axes, optionally moved to a
 * given point. It runs the same validity check as the XY reader and warns with no output when no
 * plane is set. Set CPlane schedules it to recompute by matching its name, GetCplaneYZ.
 */
using Grasshopper.Kernel;
using RenreTor.Midi;
using Rhino.Geometry;
using System;

namespace RenreTor.Pln
{
    public class GetCPlaneYZ_2 : GH_Component , ICategoryIndexed
    {
        public ushort CategoryIndex { get { return 2; } }
        public GetCPlaneYZ_2() : base(components.GetCplaneYZ, components.GetCplaneYZ, components.GetCplaneYZ, components.Category, components.CplaneSubCat) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(
                components.relPosition,
                components.relPosition,
                components.relPosition,
                GH_ParamAccess.item);
            pManager[0].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // YZ plane
            pManager.AddPlaneParameter(
                components.putputNameXY,
                components.putputNameXY,
                components.putputNameXY,
                GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            CPlane.CheckStillValid(this.OnPingDocument());
            if(CPlane.currentCPlane.ValidCPlane)
            {

                this.Message = components.GetOrthoCplaneSol;

                // Rhino builds the plane's normal as Y × Z of the shared plane, which is its X
                // axis; for the world XY plane this gives X (0,1,0), Y (0,0,1) and normal (1,0,0).
                Plane plane = CPlane.currentCPlane.CPlaneYZ;
                Point3d center = Point3d.Unset;

                // Only the origin is replaced, and only by a point that was supplied and is valid.
                if(DA.GetData(0, ref center))
                    if(center.IsValid)
                        plane.Origin = center;

                DA.SetData(0, plane);
            }
            else
            {
                // No plane is output here; the message is repeated as a warning.
                this.Message = components.outMessage;
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, this.Message);
                return;
            }
        }

        protected override System.Drawing.Bitmap Icon => AtollGH.Properties.Resources.CPlaneYZ;
        public override Guid ComponentGuid { get { return new Guid("ee105246-4a7b-41d9-97e4-b1bc3a90b85a"); } }
    }
}
