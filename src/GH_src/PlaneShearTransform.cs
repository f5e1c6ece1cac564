/*
 * Grasshopper component that builds one transform carrying a source plane onto a target plane,
 * with a shear chosen so the source point follows the target point, plus optional per-axis
 * scaling. SolveInstance reads the planes and points and derives a shear vector in plane-local
 * coordinates. It composes scale, shear and plane-to-plane mapping, then outputs the transform and
 * transformed copies of any supplied geometry.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using WRDevHelpers;
using WRDevHelpers.HelpText;

namespace TalvaRel
{
    //Transform in X and Y (3D) using shear transformation

    public class PlaneShearTransform : GH_Component, IWRDevComponent
    {
        public ushort CategoryIndex => 2;
        public PlaneShearTransform() : base(CONST_GH.B_PLANETRANSTRANS, CONST_GH.N_PLANETRANSTRANS, CONST_GH.PLANETRANSTRANS_DESCR,
            CONST_GH.CLASS_GEOMETRY_GH, CONST_GH.A_PLANETRANSTRANS_GH) { }

        public override void AddedToDocument(GH_Document document)
        {
            Login.RunLoginCheck();
            // SolveInstance does not consult this flag; it only adds a blank-level message.
            if (UserData.problemWithUserDataFile) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, SystemText.USERDATAFILEISNULL);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter(CONST_GH.B_PL_SOURCE, CONST_GH.B_PL_SOURCE, CONST_GH.PLANETRANSTRANS_DESCR_PLA, GH_ParamAccess.item);
            pManager.AddPointParameter(CONST_GH.B_PT_SOURCE, CONST_GH.B_PT_SOURCE, CONST_GH.PLANETRANSTRANS_DESCR_PSO, GH_ParamAccess.item);
            // Defaults to Point3d.Unset, which fails IsValid, so leaving it unconnected skips
            // scaling; input 5 works the same way.
            pManager.AddPointParameter(CONST_GH.N_PT_REF, CONST_GH.N_PT_REF + CONST_GH.REL_SCALE, CONST_GH.PLANETRANSTRANS_DESCR_PT_REF,
                GH_ParamAccess.item, Point3d.Unset);
            pManager[2].Optional = true;

            pManager.AddPlaneParameter(CONST_GH.B_PL_TARGET, CONST_GH.B_PL_TARGET, CONST_GH.PLANETRANSTRANS_DESCR_PLAT, GH_ParamAccess.item);
            pManager.AddPointParameter(CONST_GH.B_PT_TARGET, CONST_GH.B_PT_TARGET, CONST_GH.PLANETRANSTRANS_DESCR_PTA, GH_ParamAccess.item);
            pManager.AddPointParameter(CONST_GH.N_PT_SCA, CONST_GH.N_PT_SCA + CONST_GH.REL_SCALE, CONST_GH.PLANETRANSTRANS_DESCR_PT_SCA,
                GH_ParamAccess.item, Point3d.Unset);
            pManager[5].Optional = true;
            pManager.AddGeometryParameter(CONST_GH.B_GEO, CONST_GH.B_GEO, CONST_GH.N_GEOMETRY, GH_ParamAccess.list);
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTransformParameter(CONST_GH.A_PLANETRANSTRANS_GH, CONST_GH.A_PLANETRANSTRANS_GH, CONST_GH.A_PLANETRANSTRANS_GH, GH_ParamAccess.item);
            pManager.AddGeometryParameter(CONST_GH.B_GEO, CONST_GH.B_GEO, CONST_GH.B_GEO, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane _Sou_Pla_Local = Plane.Unset;
            Point3d _Sou_Pt_Local = Point3d.Unset;
            Plane _Tar_Pla_Local = Plane.Unset;
            Point3d _Tar_Pt_Local = Point3d.Unset;

            //Point source and Planes. 
            DA.GetData(0, ref _Sou_Pla_Local);
            DA.GetData(1, ref _Sou_Pt_Local);
            DA.GetData(3, ref _Tar_Pla_Local);
            DA.GetData(4, ref _Tar_Pt_Local);

            // The source point must lie off the source plane, because its signed distance is
            // inverted below; if any check fails, no output is set.
            if (_Sou_Pla_Local.IsValid && _Sou_Pt_Local.IsValid && _Tar_Pla_Local.IsValid && _Tar_Pt_Local.IsValid && _Sou_Pla_Local.DistanceTo(_Sou_Pt_Local) != 0)
            {
                //OPTIONAL
                // If you need to scale then input this, one point on your Plane and one on your target Plane
                Point3d _Ref_Pt_Local = Point3d.Unset;
                Point3d _Sca_Pt_Local = Point3d.Unset;
                DA.GetData(2, ref _Ref_Pt_Local);
                DA.GetData(5, ref _Sca_Pt_Local);
                double _Scale_Overall = 1;
                double _Scale_Height = 1;
                if (_Ref_Pt_Local.IsValid && _Sca_Pt_Local.IsValid)
                {
                    // Scale factors are ratios of plane parameters: a reference point at u=2 on
                    // the source plane and a scale point at u1=4 on the target plane give an X
                    // scale of 2. A zero on either side leaves that factor at 1.
                    _Sou_Pla_Local.ClosestParameter(_Ref_Pt_Local, out double u, out double v);
                    _Tar_Pla_Local.ClosestParameter(_Sca_Pt_Local, out double u1, out double v1);
                    if (u1 * u != 0) _Scale_Overall = u1 / u;
                    if (v1 * v != 0) _Scale_Height = v1 / v;
                }
                _Sou_Pla_Local.RemapToPlaneSpace(_Sou_Pt_Local, out Point3d t00);  //Source point 3D in source Plane local coordinates.
                var _Inv_Dist_Local = 1 / _Sou_Pla_Local.DistanceTo(_Sou_Pt_Local); //Inv distance From Source point 3D to source Plane. 
                _Tar_Pla_Local.RemapToPlaneSpace(_Tar_Pt_Local, out Point3d t11);
                // Dividing by the height d gives the shift per unit of height, so a point at
                // height d moves by the full in-plane offset.
                Vector3d v01 = (t11 - t00) * _Inv_Dist_Local; //Vector from source to target ( accomodates only planar shift, non rotational).
                // Z becomes the target point's height over d, not a difference. Example: d=2,
                // t00=(1,1,2) and t11=(3,1,4) give v01=(1,0,2), and local (1,1,2) shears to
                // (1,1,0)+2*(1,0,2)=(3,1,4).
                v01.Z = t11.Z * _Inv_Dist_Local;
                v01.Transform(Transform.PlaneToPlane(Plane.WorldXY, _Sou_Pla_Local)); //thow it into the world.

                // Applied right to left: scale within the source plane, then shear sending the
                // plane normal to v01, then map the source plane onto the target plane. Without
                // scaling, the source point lands on the target point; scaling runs first, so it
                // can shift that point.
                var _Xform_Local = Transform.PlaneToPlane(_Sou_Pla_Local, _Tar_Pla_Local) * // Where the fun is...
                Transform.Shear(_Sou_Pla_Local, _Sou_Pla_Local.XAxis, _Sou_Pla_Local.YAxis, v01) * // Shear is Y-dominant (a dog standing on owners feet)
                Transform.Scale(_Sou_Pla_Local,_Scale_Overall, _Scale_Height, 1); // Scaling.

                DA.SetData(0, _Xform_Local);

                var list = new List<GeometryBase>();
                DA.GetDataList(6, list);
                // Copies are transformed so upstream geometry stays unchanged; null entries stay
                // null and pass through.
                list = list.ConvertAll(ele => ele?.Duplicate());
                // Geometry output is set only when a list was supplied, while the transform output
                // above is always set once the checks pass.
                if (list.Count > 0)
                {
                    foreach (var ele in list) if (ele != null) ele.Transform(_Xform_Local);
                    DA.SetDataList(1, list);
                }
            }
        }

        // for using with phicons
        protected override Bitmap Icon => UserDataOptionParser.GetPlaneShearTransformBitmap();
        /// <summary>
        /// Grasshopper identifies the component by this GUID, so changing the constant breaks saved
        /// definitions that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid(CONST_GH.GUID_PLANETRANSSHEAR);
    }
}
