/*
 * Grasshopper component that builds a transform carrying a source plane onto a target plane, with
 * a shear that sends a source point to a target point and an optional per-axis scale.
 * SolveInstance reads both planes and points, takes scale ratios from the optional scale points,
 * and derives a shear vector from both points in plane-local coordinates. It then outputs the
 * combined transform and transformed copies of any input geometry.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Windows.Forms;
using RenreTor.Core;
using RenreTor.Localization;

namespace RenreTor
{
    /*PLANE SHEAR TRANSFORM COMPONENT*/
    public class PlaneShearTransform : GH_Component, ICategoryIndexed
    {

        public ushort CategoryIndex { get { return 2; } }

        public PlaneShearTransform()
          : base(Strings.PlaneShearTransform_Name(), Strings.PlaneShearTransform_Nickname(), Strings.PlaneShearTransform_Description(), Strings.Category(), Strings.TransformLabel()) { }

        public override void AddedToDocument(GH_Document document)
        {
            d_bug.d_switch();
            if (d_debug.on)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Strings.DebugMessage());
            }
        }

protected override void RegisterInputParams(GH_InputParamManager pManager)
{
pManager.AddPlaneParameter(Strings.SourcePlaneLabel(), Strings.SourcePlaneLabel(), Strings.SourcePlaneDescription(), GH_ParamAccess.item);
pManager.AddPointParameter(Strings.SourcePointLabel(), Strings.SourcePointLabel(), Strings.SourcePointDescription(), GH_ParamAccess.item, Point3d.Unset);

pManager.AddPointParameter(Strings.SourceScaleName(), Strings.SourceScaleNickname(), Strings.SourceScaleDescription(), GH_ParamAccess.item, Point3d.Unset);
// Index 2 is the source scale point just added.
pManager[2].Optional = true;
// dest

pManager.AddPlaneParameter(Strings.TargetPlaneLabel(), Strings.TargetPlaneLabel(), Strings.TargetPlaneLabel(), GH_ParamAccess.item);
pManager.AddPointParameter(Strings.TargetPointLabel(), Strings.TargetPointLabel(), Strings.TargetPointDescription(), GH_ParamAccess.item);

pManager.AddPointParameter(Strings.TargetScaleName(), Strings.TargetScaleNickname(), Strings.TargetScaleDescription(), GH_ParamAccess.item, Point3d.Unset);
// Index 5 is the target scale point. Scaling happens only when both scale points are supplied.
pManager[5].Optional = true;

pManager.AddGeometryParameter(Strings.GeometryLabel(), Strings.GeometryLabel(), Strings.GeometryLabel(), GH_ParamAccess.list);
// With no geometry, only the transform output is set.
pManager[6].Optional = true;
}

protected override void RegisterOutputParams(GH_OutputParamManager pManager)
{
pManager.AddTransformParameter(Strings.TransformLabel(), Strings.TransformLabel(), Strings.TransformLabel(), GH_ParamAccess.item);
pManager.AddGeometryParameter(Strings.GeometryLabel(), Strings.GeometryLabel(), Strings.GeometryLabel(), GH_ParamAccess.list);
}

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane src = Plane.Unset;
            Point3d point3d1 = Point3d.Unset;
            Plane dest = Plane.Unset;
            Point3d point3d2 = Point3d.Unset;

            DA.GetData(0, ref src);
            DA.GetData(1, ref point3d1);
            DA.GetData(3, ref dest);
            DA.GetData(4, ref point3d2);

            // The source point must lie off the source plane, because its signed distance is used
            // as a divisor below. If any check fails, neither output is set.
            if (src.IsValid && point3d1.IsValid && dest.IsValid && point3d2.IsValid && src.DistanceTo(point3d1) != 0)
            {
                Point3d point3d3 = Point3d.Unset;
                Point3d point3d4 = Point3d.Unset;

                DA.GetData(2, ref point3d3);
                DA.GetData(5, ref point3d4);

                double x1 = 1;
                double y1 = 1;
                // Each axis factor is the target's plane parameter divided by the source's. For
                // example, u=2 and w=4 give x1=2. A zero on either side leaves that axis at 1.
                if (point3d3.IsValid && point3d4.IsValid)
                {
                    double u, v;
                    src.ClosestParameter(point3d3, out u, out v);
                    double w, t;
                    dest.ClosestParameter(point3d4, out w, out t);
                    if (w * u != 0) x1 = w / u;
                    if (t * v != 0) y1 = t / v;
                }

                Point3d source;
                src.RemapToPlaneSpace(point3d1, out source);
                var s = 1.0 / src.DistanceTo(point3d1);
                Point3d d;
                dest.RemapToPlaneSpace(point3d2, out d);

                // Z is replaced by the target height rather than the difference. After scaling by
                // 1/h, the source point's local (a,b,h) shears to (a,b,0)+h·bias = target local
                // coordinates. Example: source (0,0,2), target (1,0,2) gives bias (0.5,0,1).
                var bias = d - source;
                bias.Z = d.Z;
                bias *= s;

                // Converts the local bias into a world vector aligned to the source plane, which
                // Shear uses as the image of the plane's Z axis.
                bias.Transform(Transform.PlaneToPlane(Plane.WorldXY, src));
                // The product applies right to left: scale, then shear, then plane-to-plane.
                Transform t1 = Transform.PlaneToPlane(src, dest) *
                               Transform.Shear(src, src.XAxis, src.YAxis, bias) *
                               Transform.Scale(src, x1, y1, 1);
                DA.SetData(0, t1);

                var geometries = new List<GeometryBase>();
                DA.GetDataList(6, geometries);
                // Duplicates leave the input geometry unchanged. Null entries stay null and are
                // skipped below.
                geometries = geometries.ConvertAll(g => g?.Duplicate());
                if (geometries.Count > 0)
                {
                    foreach (var g in geometries)
                    {
                        if (g == null) continue;
                        g.Transform(t1);
                    }

                    DA.SetDataList(1, geometries);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Icons.PlaneShear();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.PlaneShearTransform_Guid()); }
        }
    }
}
