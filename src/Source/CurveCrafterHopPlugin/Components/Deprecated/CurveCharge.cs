/*
 * Grasshopper component that wraps a curve in a charged field element and outputs it as a
 * Grasshopper field, together with the CurveChargeField class that computes forces and draws the
 * preview. SolveInstance reads the curve, charge, decay and division count and builds the field
 * element. It calls SetDivide only after the curve is set, because SetDivide samples that curve.
 * Force then uses either the nearest curve point alone or, when a division was set, a blend of the
 * nearest-point force with the average force from the sampled points. Duplicate and
 * DrawViewportWires reuse the same sample points.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino;
using Rhino.Collections;
using Grasshopper.Kernel.Types;
using System.Linq;
using Rhino.Display;
using Grasshopper.GUI;
using Grasshopper.Kernel.Parameters;
using System.Windows.Forms;
using Grasshopper.Kernel.Special;

using Grasshopper;
using GH_IO.Serialization;
using CurveCrafterHopPlugin;
using RenreTor.Midi;


namespace TalvaRel
{
    public class CurveCharge : GH_Component, ICategoryIndexed
    {
        public CurveCharge()
          : base(Language.name_CurveCharge, Language.name_CurveCharge, Language.name_CurveCharge, Language.category_Curve, Language.subcategory_Vector)
        { }
        public ushort CategoryIndex => 0;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Language.param_l01_name_Curve, Language.param_l01_nickname_Curve, Language.name_CurveCharge, GH_ParamAccess.item);
            // Charge and decay both default to 2.0 when left unconnected. Divide defaults to 0,
            // which means no sampling.
            pManager.AddNumberParameter(Language.param_l08_name_Charge, Language.param_l08_name_Charge, Language.param_l08_name_Charge, GH_ParamAccess.item, 2.0);
            pManager.AddNumberParameter(Language.param_l09_name_Decay, Language.param_l09_name_Decay, Language.param_l09_name_Decay, GH_ParamAccess.item, 2.0);
            pManager.AddIntegerParameter(Language.param_l10_name_Divide, Language.param_l10_name_Divide, Language.param_l10_description_Divide, GH_ParamAccess.item, 0);
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter(Language.subcategory_Vector, Language.param_o03_name_Field, Language.param_o04_description_Field, GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve charge = null;//l01
            double ch = 0.0;//l08
            double de = 1.0;//l09
            int num = 0;//l10
            DA.GetData(0, ref charge);
            DA.GetData(1, ref ch);
            DA.GetData(2, ref de);
            DA.GetData(3, ref num);
            // No curve, or a negative decay, produces no output. A decay of zero makes the force
            // magnitude equal to the charge at any distance, since dist^0 is 1.
            if (charge == null || de < 0.0) return;
            // Negative counts become 0, which SetDivide ignores, so the field stays in
            // nearest-point mode.
            if (num < 0) num = 0;

            CurveChargeField field = new CurveChargeField
            {
                curve = charge,
                charge = ch,
                decay = de
            };
            // Must come after the initializer, because SetDivide reads curve, which is set above.
            field.SetDivide(num);
            // The output field holds this single element.
            var ffield = new Grasshopper.Kernel.Types.GH_Field();
            ffield.Elements.Add(field);

            DA.SetData(0, ffield);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => IconManager.GetCurveCharge();

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new System.Guid("57a8961f-01ae-4b1b-9c07-b4c61ba82d70");
    }

    /// <summary>
    /// 这个类会将曲线离散化为电荷场域
    /// 根据曲线 线电荷密度 电荷衰减 计算力矢量
    /// </summary>
    public class CurveChargeField : GH_FieldElement
    {
        /// <summary>
        /// Starts at 1 and is set to 1 again in the constructor; the component overwrites it with
        /// the input charge.
        /// </summary>
        private double _charge = 1;

        private double _decay = 0;

        /// <summary>
        /// Arc length of one division segment. SetDivide sets it, and Force uses it to weight the
        /// two force terms.
        /// </summary>
        double _length = 0;
        private Curve _curve;
        /// <summary>
        /// Sample points from SetDivide. When null, Force uses only the nearest curve point and the
        /// preview makes its own 10 divisions.
        /// </summary>
        private Point3d[] points;

        public double decay { get => _decay; set => _decay = value; }

        public Curve curve { get => _curve; set => _curve = value; }

        public double charge { get => _charge; set => _charge = value; }

        public CurveChargeField()
        {
            _charge = 1;

        }
        /// <summary>
        /// Requires curve to be set. It returns the curve's bounding box, not a tight-fit one.
        /// </summary>
        public override BoundingBox BoundingBox => curve.GetBoundingBox(false);

        public override Guid ElementGuid => new Guid("96ee8938-4fae-4cb0-a1b3-3a31dff779a3");
        /// <summary>
        /// Divides into divide segments with end points included, so an open curve gets divide + 1
        /// points and a closed curve gets divide points. Example: a 30-unit curve with divide 3
        /// gives _length 10. A zero or negative divide leaves points and _length unchanged.
        /// </summary>
        public void SetDivide(int divide)
        {
            if (divide > 0)
            {
                curve.DivideByCount(divide, true, out points);
                _length = curve.GetLength() / divide;
            }
        }

        public override bool IsCoincident(Point3d point, double tolerance)
        {
            // True when ClosestPoint finds a curve point within tolerance of the given point.
            return curve.ClosestPoint(point, out double t, tolerance);
        }

        public override IGH_FieldElement Duplicate()
        {
            // The copy refers to the same curve object and the same points array as the original,
            // so sampling is not repeated.
            return new CurveChargeField
            {
                IsLimited = IsLimited,
                Limits = Limits,
                charge = charge,
                decay = decay,
                points = points,
                _length = _length,
                curve = curve
            };
        }
        /// <summary>
        /// 力的计算
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public override Vector3d Force(Point3d location)
        {
            //获取曲线上最近的点
            if (!  curve.ClosestPoint(location, out double t)) return Vector3d.Zero;

            Vector3d f0 = Vector3d.Zero;

            //看离散后的点，如果没有要求离散点，则直接为曲线上的点
            if (points != null)
            {
                //按照离散出来的点，计算电场力距离，并按照密度求和

                int len = points.Length;
                //获取非离散化曲线上的点
                var p0 = curve.PointAt(t);

                //计算矢量 

                var tmpV = location - p0;

                // Nearest-point term: a unit vector from the nearest curve point toward location,
                // scaled by charge / dist^decay. Example: charge 2, decay 2 and dist 2 give
                // magnitude 0.5.
                double dist = tmpV.Length;
                tmpV.Unitize();
                tmpV *= charge / Math.Pow(dist, decay);

                var tmpV1 = Vector3d.Zero;
                //遍历点
                foreach (var p in points)
                {

                    //计算矢量 
                    var tmpV2 = location - p;
                    var dist2 = tmpV2.Length;
                    tmpV2.Unitize();
                    // Sample term: each sample's contribution is divided by the sample count len,
                    // so tmpV1 is the average of the per-point forces rather than their sum.
                    tmpV2 *= charge / (Math.Pow(dist2, decay) * (len / (1.0)));

                    tmpV1 += tmpV2;
                }

                // Blend weights are wt1 = (0.7 × segment length / dist)^decay and wt2 = 1/wt1.
                // Example: segment length 10, decay 2 and dist 1 give wt1 = 49, so the
                // nearest-point term carries about 99.96%. At dist 70, wt1 = 0.01 and the sample
                // average dominates.
                var wt1 = Math.Pow(0.7 * _length / dist, decay);
                var wt2 = 1d / wt1;
                // Very close to the curve, wt1 grows without bound. Above 1E+20 the sample term is
                // dropped and f0 equals the nearest-point term.
                if (wt1 > 1E+20)
                {
                    wt2 = 0;
                    wt1 = 1;
                }
                f0 = (tmpV * wt1 + tmpV1 * wt2) / (wt1 + wt2);
            }
            else
            {
                //离散未指定的情况下按曲线处理
                var tmpP = curve.PointAt(t);

                //计算矢量
                f0 = location - tmpP;
                // Without samples, the force is only the nearest-point term. It points from the
                // curve toward location with magnitude charge / dist^decay.
                var dist = f0.Length;
                f0.Unitize();
                f0 *= charge / Math.Pow(dist, decay);
            }

            return f0;
        }

        public override void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // The curve is drawn at thickness 3 first, so a zero charge still shows the curve but
            // no markers.
            args.Pipeline.DrawCurve(curve, args.Color, 3);

            if (charge == 0) return;

            Point3d[] tmpPts;
            // With fewer than five samples, or none, the markers fall back to 10 divisions, which
            // gives 11 points on an open curve.
            if (points == null || points.Length < 5)
            {
                curve.DivideByCount(10, true, out tmpPts);
            }
            else tmpPts = points;

            // scale converts pixels to world units at the first marker point, so 12 and 4 pixels
            // become world lengths and markers keep a constant on-screen size.
            if (!args.Viewport.GetWorldToScreenScale(tmpPts[0], out double scale)) return;
            if (scale <= 0) return;

            double length = 12 / scale;
            double delta = 4 / scale;

            // The near frustum plane is parallel to the view. Moving its origin to each point
            // keeps the markers aligned with the screen.
            if (!args.Viewport.GetFrustumNearPlane(out Plane pln)) return;
            foreach (var tmpp in tmpPts)
            {

                pln.Origin = tmpp;

                // Positive charge places markers 12 pixels to either side along the plane's X
                // axis, rotated by π. Negative charge places them only 4 pixels out, unrotated, so
                // the two signs look different.
                if (charge > 0)
                {
                    var xp0 = pln.PointAt(length, 0, 0);
                    var xp1 = pln.PointAt(-length, 0, 0);

                    args.Pipeline.DrawMarker(xp0, xp0 - tmpp, args.Color, 2, 10, Math.PI);
                    args.Pipeline.DrawMarker(xp1, xp1 - tmpp, args.Color, 2, 10, Math.PI);
                }
                else
                {
                    var xp0 = pln.PointAt(delta, 0, 0);
                    var xp1 = pln.PointAt(-delta, 0, 0);

                    args.Pipeline.DrawMarker(xp0, xp0 - tmpp, args.Color, 2, 10);
                    args.Pipeline.DrawMarker(xp1, xp1 - tmpp, args.Color, 2, 10);
                }
            }
        }
    }
}
