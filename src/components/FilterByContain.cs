/*
 * Splits a list of objects into those whose test point lies inside a region and those that lie
 * outside it. If the first region casts to WithinCurveRegionProject, that single region is used.
 * Otherwise each region is wrapped in a RegionInclude_Internal that keeps it as a closed curve, a
 * solid Brep or a closed mesh. Each object is tested with a supplied point when the point count
 * matches the object count, and with its bounding box center otherwise. An object is inside when
 * any usable region contains its point.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Linq;
using Rhino.Geometry.Collections;
using Common;
using TextResources;

namespace RenreTor
{
    public class FilterByContain : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex
        {
            get { return 1; }
        }

        public FilterByContain()
          : base(Strings.FilterByContainName(), Strings.FilterByContainName(), Strings.FilterByContainDescription(), Strings.Category(), Strings.FilterGroup())
        {
        }

        /// <summary>
        /// Calls license_checker.lc when the component is placed, and posts a blank-level message
        /// if oMain.lic_invalid is set after that call.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            license_checker.lc();
            if (oMain.lic_invalid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Strings.LicenseInvalidMessage());
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.ObjectsInputName(), Strings.ObjectsInputName(), Strings.ObjectsInputDescription(), GH_ParamAccess.list);
            pManager.AddGenericParameter(Strings.FilterGroup(), Strings.FilterGroup(), Strings.RegionInputDescription(), GH_ParamAccess.list);
            pManager.AddPointParameter(Strings.PointsInputName(), Strings.PointsInputNickname(), Strings.PointsInputDescription(), GH_ParamAccess.list);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.InsideOutput(), Strings.InsideOutput(), Strings.InsideOutput(), GH_ParamAccess.list);
            pManager.AddGenericParameter(Strings.OutsideOutput(), Strings.OutsideOutput(), Strings.OutsideOutput(), GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_Goo> goos = new List<IGH_Goo>();
            List<IGH_Goo> regions = new List<IGH_Goo>();
            // Objects and regions are both required. If either cannot be read, the component
            // returns with its outputs unset.
            if (!DA.GetDataList(0, goos)) { return; }
            if (!DA.GetDataList(1, regions)) { return; }

            this.Message = Strings.Blank();

            List<RegionInclude_Internal> aStatus = new List<RegionInclude_Internal>();
            int loopReportID = 0;
            bool region_is_curve = false;


            WithinCurveRegionProject regionCrv = null;
            // When the first region casts to WithinCurveRegionProject, that one region is used for
            // every test and the rest of the list is not read.
            if (regions.Count > 0 && regions[0] != null && regions[0].CastTo(out regionCrv))
            {
                region_is_curve = true;
            }
            else
            {
                foreach (IGH_Goo obj in regions)
                {
                    RegionInclude_Internal status = new RegionInclude_Internal(obj.ToGeometryBase(), out bool valid);
                    if (valid)
                    {
                        aStatus.Add(status);
                    }
                    else
                    {
                        // A rejected region is skipped with a warning that carries its index.
                        // loopReportID therefore counts every region, whether valid or not.
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format(Strings.InvalidRegionMessage(), loopReportID));
                    }
                    loopReportID++;
                }
            }
            List<Point3d> goo_pts = new List<Point3d>();
            // Supplied points are used only when there is exactly one per object. For example,
            // three objects with two points fall back to centers for all three.
            if (DA.GetDataList(2, goo_pts) && goo_pts.Count == goos.Count)
            {
                this.Message = Strings.UsingInputPointsMessage();
            }
            else
            {
                this.Message = Strings.UsingCenterPointsMessage();
                goo_pts.Clear();
                foreach (IGH_Goo goo in goos)
                {
                    GeometryBase g = goo.ToGeometryBase();
                    if (g != null)
                    {
                        goo_pts.Add(g.GetBoundingBox(true).Center);
                    }
                    else
                    {
                        // Point3d.Unset is not valid, so both test loops skip these objects. They
                        // end up in neither output, while indices still line up with goos.
                        goo_pts.Add(Point3d.Unset);
                    }
                }
            }

            List<IGH_Goo> result_goos = new List<IGH_Goo>();
            List<int> result_IDs = new List<int>();
            if (region_is_curve)
            {
                for (int i = 0; i < goo_pts.Count; i++)
                {
                    if (goo_pts[i].IsValid)
                    {
                        if (regionCrv.IsWithin(goo_pts[i]))
                        {
                            result_goos.Add(goos[i]);
                        }
                        else
                        {
                            result_IDs.Add(i);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < goo_pts.Count; i++)
                {
                    if (goo_pts[i].IsValid)
                    {
                        bool found = false;
                        // The first region that contains the point decides. Later regions are not
                        // tested for that object.
                        foreach (RegionInclude_Internal region in aStatus)
                        {
                            bool r = region.PtInRegion(goo_pts[i]);
                            if (r)
                            {
                                result_goos.Add(goos[i]);
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            result_IDs.Add(i);
                        }
                    }
                }
            }
            DA.SetDataList(0, result_goos);
            // Outside objects were stored as indices and are mapped back to goos here.
            DA.SetDataList(1, result_IDs.Select(i => goos[i]));
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Icons.FilterByContain(); }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.FilterByContainGuid()); }
        }

        /// <summary>
        /// Holds one region in the form its test needs. _t tags which field is set: 0 for a curve
        /// with its plane, 1 for a Brep, 2 for a mesh, and -1 when the constructor rejected the
        /// geometry.
        /// </summary>
        class RegionInclude_Internal
        {
            readonly Curve _c;
            readonly Plane _pl;
            readonly Brep _b;
            readonly Mesh _m;
            readonly int _t = -1;
            /// <summary>
            /// valid is set only for a closed curve, a solid Brep or a closed mesh. Anything else
            /// leaves valid false and _t at -1.
            /// </summary>
            public RegionInclude_Internal(GeometryBase goo, out bool valid)
            {
                valid = false;
                if (goo is Curve crv)
                {
                    if (!crv.IsClosed) { return; }
                    // A closed curve that is not planar is converted to NURBS. A plane is fitted
                    // to its control points and the curve is projected onto that plane, so the
                    // containment test has a planar curve and a plane. If the projected curve is
                    // invalid, the region is rejected.
                    if (!crv.TryGetPlane(out Plane pl))
                    {
                        NurbsCurve ncrv = crv.ToNurbsCurve();
                        Plane plane;
                        Plane.FitPlaneToPoints(ncrv.Points.ControlPolygon(), out plane);
                        ncrv.Transform(Transform.PlanarProjection(plane));
                        if (ncrv.IsValid)
                        {
                            _c = ncrv;
                            _pl = plane;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        _c = crv;
                        _pl = pl;
                    }
                    _t = 0;
                    valid = true;
                }
                else if (goo is Brep brep)
                {
                    if (!brep.IsSolid) { return; }
                    _b = brep;
                    _t = 1;
                    valid = true;
                }
                else if (goo is Mesh mesh)
                {
                    if (!mesh.IsClosed) { return; }
                    _m = mesh;
                    _t = 2;
                    valid = true;
                }
            }

            public bool PtInRegion(Point3d pt)
            {
                switch (_t)
                {
                    case 0:
                        // Only PointContainment.Inside counts, so a point lying on the curve
                        // within 0.001 returns false. The test is done in the stored plane.
                        if (_c.Contains(pt, _pl, 0.001) == PointContainment.Inside)
                        {
                            return true;
                        }
                        return false;
                    case 1:
                        // With strictlyIn false, a point on the Brep or mesh surface within 0.001
                        // counts as inside, unlike in the curve case.
                        if (_b.IsPointInside(pt, 0.001, false))
                        {
                            return true;
                        }
                        return false;
                    case 2:
                        if (_m.IsPointInside(pt, 0.001, false))
                        {
                            return true;
                        }
                        return false;
                    default:
                        return false;
                }
            }
        }
    }
}
