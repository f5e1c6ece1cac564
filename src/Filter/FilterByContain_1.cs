/*
 * Splits a list of items into those whose reference point lies inside a region and those that do
 * not. The region input is read in one of two ways. If its first item casts to a
 * WithinCurveRegionProject, that object alone tests each point. Otherwise every region item is
 * turned into a curveRegionContainInfo, and a point counts as inside if any of them contains it.
 * Each item's reference point comes from the optional center input when its count matches the
 * items, or else from the center of the item's bounding box.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Drawing;
using RenreTor.Properties;
using RenreTor.Common;
using Rhino.Geometry;
using System.Linq;
using Grasshopper.Kernel.Special;
using System.Windows.Forms;

namespace RenreTor.Filter
{
    public class FilterByContain_1 : GH_Component, ICategorized
    {
        public ushort CategoryIndex => 1;

        public FilterByContain_1()
          : base(Resources.ContainFilter_name, Resources.ContainFilter_name, Resources.ContainFilter_description, Resources.TabName, Resources.PanelName)
        {
        }
        public override void AddedToDocument(GH_Document document)
        {
            // When the component is placed on the canvas, it refreshes the license state and shows
            // a blank-level message if the license is not verified.
            LicenseChecker.UpdateLicense();
            if (LicenseState.NotVerified) { AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Resources.IdiotReport); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Resources.Filtered_name, Resources.Filtered_nick, Resources.Filtered_description, GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.Geo_nickName, Resources.Geo_nickName, Resources.filter_description, GH_ParamAccess.list);
            pManager.AddPointParameter(Resources.CenterPoints_name, Resources.CenterPoints_nickname, Resources.CenterPoints_description, GH_ParamAccess.list);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Resources.Included_name, Resources.Included_name, Resources.Included_name, GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.Excluded_name, Resources.Excluded_name, Resources.Excluded_name, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Input List
            List<IGH_Goo> kepts = new List<IGH_Goo>();
            List<IGH_Goo> areaGoos = new List<IGH_Goo>();
            // 입력
            if (!DA.GetDataList(0, kepts)) return;
            if (!DA.GetDataList(1, areaGoos)) return;

            // Check Type
            this.Message = Resources.EmptyText;
            List<curveRegionContainInfo> curveInfos = new List<curveRegionContainInfo>();

            int index = 0;
            bool unnull = false;
            WithinCurveRegionProject project = null;
            // Only the first region item is checked for a WithinCurveRegionProject. When it
            // matches, the remaining region items are ignored.
            if (areaGoos.Count > 0 && areaGoos[0] != null && areaGoos[0].CastTo(out project))
            {
                unnull = true;
            }
            else
            {
                foreach (var goo in areaGoos)
                {
                    // Region items that are not a closed curve, a solid Brep or a closed mesh are
                    // left out with a warning giving their index in the region list.
                    var info = new curveRegionContainInfo(GooConverter.ToGeometry(goo), out var valid);
                    if (valid) curveInfos.Add(info);
                    else AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format(Resources.CurveInfoError, index));

                    index++;
                }
            }

            List<Point3d> centers = new List<Point3d>();
            // Supplied centers are used only when there is exactly one per item. Any other count
            // discards them and falls back to bounding-box centers.
            if (DA.GetDataList(2, centers) && centers.Count == kepts.Count)
            {
                this.Message = Resources.CenterPointMessage;
            }
            else
            {
                this.Message = Resources.DefaultMessage;
                centers.Clear();
                foreach (var goo in kepts)
                {
                    GeometryBase geo = GooConverter.ToGeometry(goo);
                    if (geo != null)
                    {
                        centers.Add(geo.GetBoundingBox(true).Center);
                    }
                    else
                    {
                        // Items that do not convert to geometry get an unset point. This keeps the
                        // centers aligned with the items by index.
                        centers.Add(Point3d.Unset);
                    }
                }
            }

            // 필터링 
            List<IGH_Goo> included = new List<IGH_Goo>();
            List<int> excluded_Index = new List<int>();
            if (unnull)
            {
                for (int i = 0; i < centers.Count; i++)
                {
                    // Unset centers are skipped without being added to either list, so such items
                    // appear in neither output.
                    if (!centers[i].IsValid) continue;
                    if (project.IsWithin(centers[i])) { included.Add(kepts[i]); continue;}
                    excluded_Index.Add(i);
                }
            }
            else
            {
                for (int i = 0; i < centers.Count; i++)
                {
                    if (!centers[i].IsValid) continue;
                    // A point is inside if at least one region contains it; with no valid regions,
                    // every item with a center is excluded.
                    if (curveInfos.Any(rule => rule.IsInside(centers[i])))
                    {
                        included.Add(kepts[i]);
                        continue;
                    }
                    excluded_Index.Add(i);
                }
            }

            // 결과 출력
            DA.SetDataList(0, included);
            // Excluded items are gathered by index so that their input order is kept.
            DA.SetDataList(1, excluded_Index.Select(t => kepts[t]));
        }
        protected override Bitmap Icon => Resources.ContainFilter;

        public override Guid ComponentGuid => new Guid(Resources.Contain_Guid);
        /// <summary>
        /// Holds one region in one of three forms, recorded in type: 0 for a closed planar curve
        /// with its plane, 1 for a solid Brep, and 2 for a closed mesh. A type of -1 means invalid,
        /// and IsInside then answers false.
        /// </summary>
        private class curveRegionContainInfo
        {
            private readonly Curve curve;
            private readonly Plane plane3d;
            private readonly Brep brep;
            private readonly Mesh mesh;
            private readonly int type = -1;

            public curveRegionContainInfo(GeometryBase geo, out bool valid)
            {
                valid = false;
                switch (geo)
                {
                    case Curve crv when crv.IsClosed:
                        // A closed curve that is not planar is converted to NURBS and projected
                        // onto a plane fitted to its control polygon, so it can then be tested as
                        // a planar region.
                        if (!crv.TryGetPlane(out var plane))
                        {
                            var nurbs = crv.ToNurbsCurve();
                            Plane.FitPlaneToPoints(nurbs.Points.ControlPolygon(), out var fittedPlane);
                            nurbs.Transform(Transform.PlanarProjection(fittedPlane));
                            if (nurbs.IsValid)
                            {
                                curve = nurbs;
                                plane3d = fittedPlane;
                            }
                            else
                            {
                                // If the projected curve is invalid, the constructor returns with
                                // valid left false.
                                return;
                            }
                        }
                        else
                        {
                            curve = crv;
                            plane3d = plane;
                        }
                        type = 0;
                        valid = true;
                        break;
                    case Brep b when b.IsSolid:
                        brep = b;
                        type = 1;
                        valid = true;
                        break;
                    case Mesh m when m.IsClosed:
                        mesh = m;
                        type = 2;
                        valid = true;
                        break;
                    default:
                        return;
                }
            }
            /// <summary>
            /// Every containment test uses a fixed tolerance of 0.001. For curves, a point lying on
            /// the boundary does not count as inside. For Breps and meshes the strict flag is
            /// false, so points within the tolerance of the surface count.
            /// </summary>
            public bool IsInside(Point3d point)
            {
                switch (type)
                {
                    case 0:
                        if (curve.Contains(point, plane3d, 0.001) == PointContainment.Inside) return true;
                        return false;
                    case 1:
                        if (brep.IsPointInside(point, 0.001, false)) return true;
                        return false;
                    case 2:
                        if (mesh.IsPointInside(point, 0.001, false)) return true;
                        return false;
                    default:
                        return false;
                }
            }
        }
    }
}
