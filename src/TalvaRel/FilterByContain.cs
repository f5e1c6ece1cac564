/*
 * Splits a list of items into those whose test point lies inside any of the given regions and
 * those that do not. Regions are closed curves, solid breps or closed meshes, each wrapped in a
 * FilterRegion. If the first region item casts to WithinCurveRegionProject, that object alone
 * decides containment instead. Each item's test point comes from the Base input when it supplies
 * exactly one point per item, and otherwise from the centre of the item's bounding box. Both
 * outputs keep input order, and an item whose test point is not valid appears in neither output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenreTor.Midi;
using RenreTor.Filter;

namespace TalvaRel
{
    public class FilterByContain : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 1;

        public FilterByContain() : base("Filter by Contain", "Filter by Contain",
            "Filter a list of objects so that only those falling inside a given region remain.",
            "ZenveDor", "Region") { }
        /// <summary>
        /// Runs the product identifier check when the component is placed on the canvas, and adds a
        /// runtime message while the plugin runs in test mode.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            ProductID.CheckProductIdentifier();

            if (ProductID.testmode)
            {
                AddRuntimeMessage((GH_RuntimeMessageLevel)255, "WARNING: This Plugin is Untested");
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Items to Filter", "items", "The list of objects to be filtered.",
                GH_ParamAccess.list);
            pManager.AddGenericParameter("Region", "region", "A filter region. This can from any number of sources.",
                GH_ParamAccess.list);
            pManager.AddPointParameter("Base", "base", "The base point used when filtering the items. This point " +
                                                       "may be specified here or can be automatically generated from " +
                                                       "the bounding box of the item.",
                GH_ParamAccess.list);
            // Base is the only optional input; when it is left empty, bounding-box centres are
            // used instead.
            Params.Input[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Inside", "Inside",
                "Inside", GH_ParamAccess.list);
            pManager.AddGenericParameter("Outside", "Outside",
                "Outside", GH_ParamAccess.list);
        }
        /// <summary>
        /// Wraps one region and answers point containment for it. The type field records which
        /// geometry field is set (0 curve, 1 brep, 2 mesh) and stays -1 when the geometry was
        /// rejected.
        /// </summary>
        private class FilterRegion
        {
            private readonly Curve curve;
            private readonly Plane curvePlane;
            private readonly Brep brep;
            private readonly Mesh mesh;
            private readonly int type = -1;

            /// <summary>
            /// valid stays false for open curves, non-solid breps, open meshes, any other geometry
            /// type and null, and the caller drops such instances.
            /// </summary>
            public FilterRegion(GeometryBase obj, out bool valid)
            {
                valid = false;

                switch (obj)
                {
                    case Curve c:
                        if (!c.IsClosed) return;

                        // A planar closed curve is used as it is, together with its own plane.
                        if (c.TryGetPlane(out var tempPlane))
                        {
                            curve = c;
                            curvePlane = tempPlane;
                        }
                        else
                        {
                            // A non-planar closed curve is flattened: a plane is fitted to its
                            // NURBS control points and the curve is projected onto that plane, so
                            // containment is then tested in that plane.
                            var temp = c.ToNurbsCurve();

                            Plane.FitPlaneToPoints(temp.Points.ControlPolygon(), out var plane);
                            temp.Transform(Transform.PlanarProjection(plane));

                            // The region is rejected if the projection leaves an invalid curve.
                            if (!temp.IsValid)
                            {
                                return;
                            }
                            curve = temp;
                            curvePlane = plane;
                        }
                        type = 0;

                        valid = true;
                        break;
                    case Brep b:
                        if (!b.IsSolid) return;

                        brep = b;
                        type = 1;
                        valid = true;
                        break;
                    case Mesh m:
                        if (!m.IsClosed) return;

                        mesh = m;
                        type = 2;
                        valid = true;
                        break;
                }
            }
            
            public bool IsInside(Point3d pt)
            {
                switch (type)
                {
                    case 0:
                        // Only PointContainment.Inside counts, so a point within the 0.001
                        // tolerance of the curve itself (Coincident) is treated as outside.
                        if (curve.Contains(pt, curvePlane, 0.001) == PointContainment.Inside) return true;

                        break;
                    case 1:
                        // With strictlyIn set to false, points lying on the brep's surface count
                        // as inside; the mesh case below follows the same rule.
                        if (brep.IsPointInside(pt, 0.001, false)) return true;

                        break;
                    case 2:
                        if (mesh.IsPointInside(pt, 0.001, false)) return true;

                        break;
                }

                return false;
            }
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var items = new List<IGH_Goo>();
            var items2 = new List<IGH_Goo>();

            if (!DA.GetDataList(0, items)) return;
            if (!DA.GetDataList(1, items2)) return;

            Message = "Boundary Filter";

            var regions = new List<FilterRegion>();

            var i = 0;
            var useWithinCurve = false;

            WithinCurveRegionProject withinCurveRegionProj = null;

            // Only the first region item is tested for the projection type; once it matches, every
            // other region item is ignored.
            if (items2.Count > 0 && items2[0] != null && items2[0].CastTo(out withinCurveRegionProj))
            {
                useWithinCurve = true;
            }
            else
            {
                foreach (var creg in items2)
                {
                    // If the cast yields null, no case in FilterRegion matches and the item is
                    // reported as invalid.
                    var geo = brasaRo.Cast.CastToGeometryBase(creg);
                    var r = new FilterRegion(geo, out var valid);

                    if (valid) regions.Add(r);
                    else AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                        $"Detected region selection of data at index {i} is invalid and was skipped.");

                    i++;
                }
            }

            var points = new List<Point3d>();
            
            // Given points pair with items by index, so they are used only when the two counts are
            // equal; any other count falls back silently to bounding boxes.
            if (DA.GetDataList(2, points) && points.Count == items.Count)
            {
                Message = "Point Filter";
            }
            else
            {
                Message = "Bounding Box Filter";
                // Discards points read from a mismatched Base input so that the bounding-box
                // centres stay aligned with the items by index.
                points.Clear();

                foreach (var itm in items)
                {
                    var obj = brasaRo.Cast.CastToGeometryBase(itm);
                    
                    // Unset stands for an item that is not geometry and fails IsValid below.
                    // Example: items [brep, number, curve] give [centre, Unset, centre], and the
                    // number reaches neither output.
                    points.Add(obj != null ? obj.GetBoundingBox(true).Center : Point3d.Unset);
                }
            }

            var final = new List<IGH_Goo>();
            // Holds indices rather than items; they are mapped back to items when the Outside
            // output is set.
            var failed = new List<int>();

            if (useWithinCurve)
            {
                for (var j = 0; j < points.Count; j++)
                {
                    if (!points[j].IsValid) continue;

                    if (withinCurveRegionProj.IsWithin(points[j]))
                    {
                        final.Add(items[j]);
                    }
                    else failed.Add(j);
                }
            }
            else
            {
                for (var j = 0; j < points.Count; j++)
                {
                    if (!points[j].IsValid) continue;

                    var inside = false;

                    // The first region that contains the point wins, so an item inside several
                    // overlapping regions is still output only once.
                    foreach (var reg in regions)
                    {
                        if (!reg.IsInside(points[j])) continue;

                        final.Add(items[j]);
                        inside = true;
                        break;
                    }

                    if (!inside) failed.Add(j);
                }
            }

            DA.SetDataList(0, final);
            DA.SetDataList(1, failed.Select(k => items[k]));
        }

        protected override Bitmap Icon => TalvaRel.Properties.Resources.OnlyWithinRegionIcon_24x24;

        public override Guid ComponentGuid => new Guid("6b563c13-ad87-42c0-9b2b-4c8e18e6ef95");
    }
}
