/*
 * Builds a magnet-like force field from a curve, a charge, a decay exponent and an optional
 * subdivision count, and outputs it as a one-element Grasshopper field. The field pushes points
 * away from the curve with a strength of charge divided by distance to the power of decay. When
 * the curve is subdivided, that closest-point force is blended with the average force from the
 * division points, and distance relative to the spacing decides the mix. The element also draws
 * its curve plus paired markers whose spread signals the charge sign.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace RenreTor
{
    public class CurveCharge_1 : GH_Component, 촤.촏
    {
        public CurveCharge_1()
          : base(a.ar.춌쵼(), a.ar.춌쵼(), a.ar.춌쵼(), a.ar.춌춆(),
              a.ar.촠쵸())
        {
        }

        public ushort CategoryIndex => 1;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(a.ar.촠쵭(), a.ar.춌쵡(), a.ar.춌쵼(),
                GH_ParamAccess.item);
            pManager.AddNumberParameter(a.ar.춌쵈(), a.ar.춌쵈(), a.ar.춌쵈(), GH_ParamAccess.item, 2);
            pManager.AddNumberParameter(a.ar.춌쵽(), a.ar.춌쵽(), a.ar.춌쵽(), GH_ParamAccess.item, 2);
            pManager.AddIntegerParameter(a.ar.춌촚(), a.ar.춌촚(), a.ar.춌촹(), GH_ParamAccess.item, 0);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter(a.ar.촠쵸(), a.ar.춌쵥(), a.ar.춌쵋(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            var charge = 0.0;
            var decay = 1.0;
            int submiss = 0;
            DA.GetData(0, ref curve);
            DA.GetData(1, ref charge);
            DA.GetData(2, ref decay);
            DA.GetData(3, ref submiss);

            // A missing curve or a negative decay leaves the output empty; negative subdivision
            // counts are treated as 0, which means no division points.
            if (curve == null || decay < 0) return;
            if (submiss < 0) submiss = 0;

            var field = new CurveChargeField { curve = curve, charge = charge, decay = decay };
            field.SetDivide(submiss);

            var output = new GH_Field();
            output.Elements.Add(field);

            DA.SetData(0, output);
        }

        protected override Bitmap Icon => global::촤.쵣.춇();

        public override Guid ComponentGuid => new Guid(a.ar.춌촢());
    }

    public class CurveChargeField : GH_FieldElement
    {
        private double m_Charge;
        private double m_Decay;
        private Curve m_Curve;
        private Point3d[] points;
        /// <summary>
        /// Holds curve length divided by the subdivision count, so a 100-unit curve split in 4
        /// gives 25.
        /// </summary>
        private double subdist2;

        public double decay
        {
            get => m_Decay;
            set => m_Decay = value;
        }

        public Curve curve
        {
            get => m_Curve;
            set => m_Curve = value;
        }

        public double charge { get => m_Charge; set => m_Charge = value; }

        public CurveChargeField() => m_Charge = 1.0;

        public override BoundingBox BoundingBox => curve.GetBoundingBox(false);

        public override Guid ElementGuid => new Guid(a.ar.쵫());

        public void SetDivide(int divide)
        {
            // Zero or less leaves points null and takes the plain closest-point path in Force.
            if (divide > 0)
            {
                curve.DivideByCount(divide, true, out points);
                subdist2 = curve.GetLength() / divide;
            }
        }

        public override bool IsCoincident(Point3d point, double tolerance)
        {
            double t;
            // Coincidence means a closest point exists within tolerance of the curve.
            return curve.ClosestPoint(point, out t, tolerance);
        }

        /// <summary>
        /// The copy refers to the same curve and points array objects as this element.
        /// </summary>
        public override IGH_FieldElement Duplicate() =>
            new CurveChargeField
            {
                IsLimited = IsLimited,
                Limits = Limits,
                charge = charge,
                decay = decay,
                points = points,
                subdist2 = subdist2,
                curve = curve
            };

        public override Vector3d Force(Point3d location)
        {
            double t;
            var segment = curve;
            if (!segment.ClosestPoint(location, out t)) return Vector3d.Zero;
            var force = Vector3d.Zero;
            if (points != null)
            {
                var ptCount = points.Length;
                var near = segment.PointAt(t);
                var center = location - near;
                var d = center.Length;
                center.Unitize();
                // Closest-point term: unit vector away from the curve, scaled by charge / d^decay.
                center *= charge / Math.Pow(d, decay);
                var sub = Vector3d.Zero;
                foreach (var pt in points)
                {
                    var dir = location - pt;
                    var d1 = dir.Length;
                    dir.Unitize();
                    // Each point contributes charge / (d1^decay · pointCount), so sub is the
                    // average of the point forces.
                    dir *= charge / (Math.Pow(d1, decay) * (ptCount / 1.0));
                    sub += dir;
                }

                // Mix weights depend on distance compared with 0.7 times the spacing. With decay 2
                // and spacing 25, d 17.5 gives centerP 1 and subP 1, an even blend. d 35 gives
                // 0.25 and 4, so the point average carries 80%.
                var centerP = Math.Pow(0.7 * subdist2 / d, decay);
                var subP = 1 / centerP;
                // Very close to the curve the curve term takes over completely, which avoids
                // dividing by huge weights.
                if (centerP > 1e20)
                {
                    subP = 0;
                    centerP = 1;
                }

                force = (center * centerP + sub * subP) / (centerP + subP);
            }
            else
            {
                var pt = segment.PointAt(t);
                force = location - pt;
                var d = force.Length;
                force.Unitize();
                force *= charge / Math.Pow(d, decay);
            }


            return force;
        }

        public override void DrawViewportWires(GH_PreviewWireArgs args)
        {
            args.Pipeline.DrawCurve(curve, args.Color, 3);

            if (charge == 0) return;

            Point3d[] pts;
            // Stored points are reused only when there are at least 5; otherwise 10 divisions
            // supply marker positions.
            if (points == null || points.Length < 5) curve.DivideByCount(10, true, out pts);
            else pts = points;

            // How big should the magnet marker be on screen?
            double ws;
            if (!args.Viewport.GetWorldToScreenScale(pts[0], out ws) || ws <= 0.0)
                return;
            // World-to-screen scale converts 12 and 4 pixel offsets into world units, so markers
            // keep a fixed on-screen size at any zoom.
            var north_south_offset = 12.0 / ws;
            var positive_marker_offset = 4.0 / ws;

            Plane frustum_plane;
            if (!args.Viewport.GetFrustumNearPlane(out frustum_plane))
                return;

            foreach (var pt in pts)
            {
                // Offsets are taken along the near frustum plane's X axis, so each marker pair
                // spreads horizontally on screen.
                frustum_plane.Origin = pt;

                if (charge > 0)
                {
                    var north = frustum_plane.PointAt(north_south_offset, 0.0, 0.0);
                    var south = frustum_plane.PointAt(-north_south_offset, 0.0, 0.0);
                    args.Pipeline.DrawMarker(north, north - pt, args.Color, 2, 10.0, Math.PI);
                    args.Pipeline.DrawMarker(south, south - pt, args.Color, 2, 10.0, Math.PI);
                }
                else
                {
                    var p1 = frustum_plane.PointAt(positive_marker_offset, 0.0, 0.0);
                    var p2 = frustum_plane.PointAt(-positive_marker_offset, 0.0, 0.0);
                    args.Pipeline.DrawMarker(p1, p1 - pt, args.Color, 2, 10.0);
                    args.Pipeline.DrawMarker(p2, p2 - pt, args.Color, 2, 10.0);
                }
            }
        }
    }
}
