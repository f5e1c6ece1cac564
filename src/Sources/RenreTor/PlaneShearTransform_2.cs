/*
 * Builds a Grasshopper transform that carries geometry from one plane to another, with a shear
 * taken from two reference points and an optional per-axis scale taken from two more points. It
 * then applies that transform to copies of the input geometry. SolveInstance reads both planes and
 * their reference points, and works out a shear vector in the source plane's local coordinates. It
 * composes a scale, that shear and a plane-to-plane mapping, then outputs the transform and the
 * transformed duplicates. AddedToDocument calls a shared stamp and raises an error message when
 * the shared Info2 state reports itself invalid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Sockets;
using RenreTor.Utilities;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace RenreTor.Trans
{
    public class PlaneShearTransform_2 : GH_Component, IGH_InitCodeAware
    {
        public ushort CategoryIndex => 2;


        public PlaneShearTransform_2()
          : base(Common.Trans_PlaneShearTransfo, Common.Trans_PlaneShearTransfo, Common.Trans_PlaneShearTransfoDesc, Common.CatName, Common.Trans)
        {
        }
        public override void AddedToDocument(Grasshopper.Kernel.GH_Document document)
        {
            Info2.Common.RunningStamp();

            if (Info2.Common.Invalid)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                            "Please Load Exactly One Stable Version of This Plugin");
            }

        }


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter(Common.Trans_PlaneShearTransfo_inPlaneFrom, Common.Trans_PlaneShearTransfo_inPlaneFrom, Common.Trans_PlaneShearTransfo_inPlaneFromDesc, GH_ParamAccess.item);
            pManager.AddPointParameter(Common.Trans_PlaneShearTransfo_inPlaneFromPoint, Common.Trans_PlaneShearTransfo_inPlaneFromPoint, Common.Trans_PlaneShearTransfo_inPlaneFromPointDesc, GH_ParamAccess.item);
            // This point has no real default, so when it is left unconnected it stays Unset and
            // the scale step keeps ratios of 1.
            pManager.AddPointParameter(Common.Trans_PlaneShearTransfo_inPlaneFromPointDirection, Common.Trans_PlaneShearTransfo_inPlaneFromPointDirection, Common.Trans_PlaneShearTransfo_inPlaneFromPointDirectionDesc, GH_ParamAccess.item, Point3d.Unset);
            pManager[2].Optional = true;
            pManager.AddPlaneParameter(Common.Trans_PlaneShearTransfo_inPlaneTo, Common.Trans_PlaneShearTransfo_inPlaneTo, Common.Trans_PlaneShearTransfo_inPlaneToDesc, GH_ParamAccess.item);
            pManager.AddPointParameter(Common.Trans_PlaneShearTransfo_inPlaneToPoint, Common.Trans_PlaneShearTransfo_inPlaneToPoint, Common.Trans_PlaneShearTransfo_inPlaneToPointDesc, GH_ParamAccess.item);
            pManager.AddPointParameter(Common.Trans_PlaneShearTransfo_inPlaneToPointDirection, Common.Trans_PlaneShearTransfo_inPlaneToPointDirection, Common.Trans_PlaneShearTransfo_inPlaneToPointDirectionDesc, GH_ParamAccess.item, Point3d.Unset);
            pManager[5].Optional = true;
            // Geometry is optional, so the component can output only the transform.
            pManager.AddGeometryParameter(Common.Geo, Common.Geo_Desc, Common.Geo_Desc, GH_ParamAccess.list);
            pManager[6].Optional = true;


        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTransformParameter(Common.Trans, Common.Trans, Common.Trans, GH_ParamAccess.item);
            pManager.AddGeometryParameter(Common.Geo, Common.Geo, Common.Geo, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                var PlaneFrom = Plane.Unset;
                var InPlaneFromPointFrom = Point3d.Unset;

                DA.GetData(0, ref PlaneFrom);
                DA.GetData(1, ref InPlaneFromPointFrom);

                var PlaneTo = Plane.Unset;
                var InPlaneToPointTo = Point3d.Unset;

                DA.GetData(3, ref PlaneTo);
                DA.GetData(4, ref InPlaneToPointTo);

                // Solving needs both planes, both reference points, and a From point that lies off
                // PlaneFrom. Its distance is later inverted, so a zero distance would divide by
                // zero.
                if (PlaneFrom.IsValid && InPlaneFromPointFrom.IsValid && PlaneTo.IsValid && InPlaneToPointTo.IsValid && PlaneFrom.DistanceTo(InPlaneFromPointFrom) != 0)
                {
                    Point3d PtTargetPlaneTo = Point3d.Unset;
                    Point3d InPlaneToPointTarget = Point3d.Unset;
                    DA.GetData(2, ref PtTargetPlaneTo);
                    DA.GetData(5, ref InPlaneToPointTarget);
                    double xRatioValue = 1.0;
                    double yRatioValue = 1.0;
                    if (PtTargetPlaneTo.IsValid && InPlaneToPointTarget.IsValid)
                    {
                        PlaneFrom.ClosestParameter(PtTargetPlaneTo, out var paramXFrom, out var paramYFrom);
                        PlaneTo.ClosestParameter(InPlaneToPointTarget, out var paramXTarget, out var paramYTarget);
                        // Each ratio compares the target's plane coordinate with the source's. For
                        // example, paramXFrom 2 and paramXTarget 6 give 3. If either coordinate is
                        // 0, the ratio falls back to 1 and avoids a division by zero.
                        xRatioValue = ( (paramXTarget * paramXFrom) == 0 )?1.0d:(paramXTarget / paramXFrom);
                        yRatioValue = ( ( paramYTarget * paramYFrom ) == 0 )?1.0d:( paramYTarget / paramYFrom ) ;
                    }
                    // Both reference points are expressed in their own plane's local coordinates,
                    // so their offsets can be compared directly.
                    PlaneFrom.RemapToPlaneSpace(InPlaneFromPointFrom, out Point3d movedFromPlane);
                    var One_TotalLength = 1.0 / PlaneFrom.DistanceTo(InPlaneFromPointFrom);
                    PlaneTo.RemapToPlaneSpace(InPlaneToPointTo, out Point3d movedToPlane);
                    // The in-plane offset is divided by the From point's height. For example,
                    // local From (0,0,2) and To (1,0,4) give 0.5 times (1,0,2), which is
                    // (0.5,0,1). The next line then replaces Z with 4 × 0.5 = 2, the ratio of the
                    // two heights.
                    var directionGroup = (movedToPlane - movedFromPlane)* One_TotalLength;
                    directionGroup.Z = movedToPlane.Z * One_TotalLength;
                    // The shear vector is built in local coordinates, so it is mapped into
                    // PlaneFrom's world orientation before Transform.Shear uses it.
                    directionGroup.Transform(Transform.PlaneToPlane(Plane.WorldXY, PlaneFrom));
                    // The rightmost factor acts first: geometry is scaled in PlaneFrom, then
                    // sheared there, then moved onto PlaneTo.
                    var shearTransform = Transform.PlaneToPlane(PlaneFrom, PlaneTo)
                        * Transform.Shear(PlaneFrom, PlaneFrom.XAxis, PlaneFrom.YAxis, directionGroup)
                        * Transform.Scale(PlaneFrom, xRatioValue, yRatioValue, 1);

                    DA.SetData(0, shearTransform);
                    var geometryListFrom = new List<GeometryBase>();
                    DA.GetDataList(6, geometryListFrom);
                    // Duplicating keeps the caller's input geometry unchanged, while null entries
                    // stay null.
                    geometryListFrom = geometryListFrom.ConvertAll(geo => geo?.Duplicate());
                    // With no geometry supplied, the geometry output is left unset.
                    if (geometryListFrom.Count > 0)
                    {
                        foreach (var geo in geometryListFrom)
                        {
                            geo?.Transform(shearTransform);
                        }
                        DA.SetDataList(1, geometryListFrom);
                    }

                }

            }


        }

        protected override System.Drawing.Bitmap Icon => Res.RenreTor_PlaneShearTransfo;

        public override Guid ComponentGuid => new Guid(Common.Trans_GUID_PlaneShearTransfo);
    }
}
