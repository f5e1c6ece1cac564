/*
 * Builds a shear transform that maps one rectangle onto another, with both rectangles given as
 * curves. Each curve goes through TryCastCurveToPolyRec, and if either result is null nothing is
 * output. The shear acts in a plane at corner 0 of the source rectangle. It sends the source edges
 * 0→1 and 0→3 onto the matching target edges and the plane normal onto a tilt vector. A
 * translation then moves corner 0 onto the target's corner 0. Optional geometry is transformed in
 * place and output.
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
    public class RecRecShearTransform_3 : GH_Component, IGH_InitCodeAware
    {
        public ushort CategoryIndex => 3;


        public RecRecShearTransform_3()
          : base(Common.Trans_XformShear, Common.Trans_XformShear, Common.Trans_XformShearDesc, Common.CatName, Common.Trans)
        {
        }
        public override void AddedToDocument(Grasshopper.Kernel.GH_Document document)
        {
            RenreTor.Info2.Common.RunningStamp();

            if (Info2.Common.Invalid)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                            "Please Load Exactly One Stable Version of This Plugin");
            }

        }


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Common.Trans_XformShear_inCurveFrom, Common.Trans_XformShear_inCurveFrom, Common.Trans_XformShear_inCurveFromDesc, GH_ParamAccess.item);
            pManager.AddCurveParameter(Common.Trans_XformShear_inCurveTo, Common.Trans_XformShear_inCurveTo, Common.Trans_XformShear_inCurveToDesc, GH_ParamAccess.item);
            pManager.AddVectorParameter(Common.Trans_XformShear_inCurveDirection, Common.Trans_XformShear_inCurveDirection, Common.Trans_XformShear_inCurveDirectionDesc, GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddGeometryParameter(Common.Geo, Common.Geo_Desc, Common.Geo_Desc, GH_ParamAccess.list);
            pManager[3].Optional = true;




        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTransformParameter(Common.Trans, Common.Trans, Common.Trans, GH_ParamAccess.item);
            pManager.AddGeometryParameter(Common.Geo, Common.Geo, Common.Geo, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curveFromInput = null;
            // Return values are not checked. A missing curve is handed on as null, and the null
            // check on the cast results below handles it.
            DA.GetData(0, ref curveFromInput);
            Polyline polyFrom = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(curveFromInput);

            Curve curveToInput = null;
            DA.GetData(1, ref curveToInput);
            Polyline polyTo = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(curveToInput);

            Vector3d tiltDirectionVector = Vector3d.Unset;
            DA.GetData(2, ref tiltDirectionVector);

            if (polyFrom is null || polyTo is null)
            {
                return;
            }

            // Normal of the source rectangle, taken from the cross product of its two edges at
            // corner 0.
            var orthogVectorFrom = Vector3d.CrossProduct(polyFrom[1] - polyFrom[0], polyFrom[3] - polyFrom[0]);
            orthogVectorFrom.Unitize();

            // When the tilt input is missing or zero, the target rectangle's unit normal is used
            // instead. The message shows "ReplaceND" in that case and "Enabled" when the given
            // vector is used.
            if (!tiltDirectionVector.IsValid || tiltDirectionVector.IsZero)
            {
                tiltDirectionVector = Vector3d.CrossProduct(polyTo[1] - polyTo[0], polyTo[3] - polyTo[0]);
                tiltDirectionVector.Unitize();
                Message = "ReplaceND";
            }
            else
            {
                Message = "Enabled";
            }

            Plane originalPlane = new Plane(polyFrom[0], orthogVectorFrom);
            // The plane is rebuilt so its X axis follows the projected edge 0→1 and its Y axis
            // comes from edge 0→3.
            originalPlane = new Plane(polyFrom[0],
                originalPlane.ClosestPoint(polyFrom[1]) - polyFrom[0],
                originalPlane.ClosestPoint(polyFrom[3]) - polyFrom[0]);

            Vector3d shears1 = EulerDestinationVector(polyFrom[1] - polyFrom[0],
                polyTo[1] - polyTo[0],
                originalPlane.XAxis) ;
            Vector3d shears2 = EulerDestinationVector(polyFrom[3] - polyFrom[0],
                polyTo[3] - polyTo[0],
                originalPlane.YAxis) ;
            // orthogVectorFrom was unitized, so dividing by its length of 1 leaves the tilt vector
            // at its given length.
            Vector3d shears3 = tiltDirectionVector / orthogVectorFrom.Length;
            // Shear keeps the plane origin, corner 0, fixed. The translation applied after it then
            // moves that corner onto the target's corner 0.
            Transform shearTransform = Transform.Translation(polyTo[0] - polyFrom[0]) *
                Transform.Shear(originalPlane, shears1, shears2, shears3);

            DA.SetData(0, shearTransform);

            var geometryListFrom = new List<GeometryBase>();
            DA.GetDataList(3, geometryListFrom);
            if (geometryListFrom.Count > 0)
            {
                foreach (var geo in geometryListFrom)
                {
                    // Each geometry object is changed in place. Null entries are skipped and
                    // remain in the output list.
                    geo?.Transform(shearTransform);
                }
                DA.SetDataList(1, geometryListFrom);
            }

        }

        /// <summary>
        /// Returns vectorB divided by the length of vectorA, plus vectorCenterA minus the unit
        /// direction of vectorA. Example: A (4,0,0), B (6,2,0) and center (1,0,0) give (1.5,0.5,0)
        /// + (1,0,0) − (1,0,0) = (1.5,0.5,0).
        /// </summary>
        private Vector3d EulerDestinationVector(Vector3d vectorA, Vector3d vectorB, Vector3d vectorCenterA)
        {
            vectorB = vectorB / vectorA.Length;
            vectorA.Unitize();
            return (vectorB + vectorCenterA - vectorA);
        }

        protected override System.Drawing.Bitmap Icon => Res.RenreTor_XformShear;

        public override Guid ComponentGuid => new Guid(Common.Trans_GUID_XformShear);

    }
}
