/*
 * Builds ramp surfaces from a plan curve. SetRamp turns a curve into a sloped 3D profile: it
 * splits the curve into segments and raises each one by a share of the total height that matches
 * its share of the length. SolveInstance makes that profile for the input curve. It then offsets
 * the curve to both sides in the XY plane, makes profiles for both offsets the same way, and
 * builds ruled surfaces between the profiles. When optional section curves are given, they can set
 * the side width, and they trim each half surface. Curves that fail are sent to the third output
 * so they can be checked.
 */
using RenreTor.Midi;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using Rhino;
using System.Linq;
using Rhino.DocObjects;
using Grasshopper;
using Grasshopper.Kernel.Data;

namespace RenreTor
{
    public class GetRamp : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 2;

        public GetRamp()
          : base("GetRamp (냪)", "GetRamp", "해링본과 턴형 램프의 단면 선큐브 곡선(들)를 입력해 한 쪽 길이가 다른 평행한 램프 면을 만듭니다.\nBY torsatec", "RenreTor", "16. 빔 콜럼및 프레임")
        {
            Core.Usage.Register();
            Instances.ComponentServer.AddCategoryIcon("RenreTor", Core.Icons.RampCategory());
        }

        public override void AddedToDocument(GH_Document document)
        {
            Core.Usage.Update();
            // Only adds a remark and does not stop the component from solving.
            if (Core.Trial.Expired)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "무료 사용 기간이 끝났습니다.");
            }
        }

        // 입력 패널 설정
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("입력 단면 선큐브", "", "입력할 단면 선큐브를 연결합니다.", GH_ParamAccess.item);
            // A height of zero makes SolveInstance return without any output.
            pManager.AddNumberParameter("램프 높이", "높이", "램프의 높이한 입력\n0이면 작동하지 않습니다.", GH_ParamAccess.item, 10);
            // With the default of zero and section curves connected, the width is worked out from
            // those curves.
            pManager.AddNumberParameter("한 쪽 길이", "한 쪽 길이", "도로 중심으로부터 한 쪽 길이를 입력합니다\n두 번째 단면이 입력되면 이 패널은\n계산 중 사용되지 않으며 램프 면이 완성됩니다.", GH_ParamAccess.item, 0.0);
            pManager.AddCurveParameter("단면 곡선(들)", "", "옵션\n입력할 단면 곡선들을 연결합니다.", GH_ParamAccess.list);

            pManager[3].Optional = true;
        }

        // 출력 패널 설정
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("GetRamp", "GetRamp", "GetRamp", GH_ParamAccess.list);
            pManager.AddCurveParameter("생성된 단면 선", "", "생성된 단면 선", GH_ParamAccess.item);
            pManager.AddCurveParameter("정확성을 위해 출력되는 선들", "", "겉보기에 잘못 이어진 것처럼 보인다면\n정력 계산을 위해 출력된 곡선이 있는지 확인해 보세요", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Cleared on each solve so a message from an earlier run does not stay on the
            // component.
            base.Message = "";

            Curve theCurve = null;
            double rampHeight = 0;
            double pluralNum = 0;
            List<Curve> stairCurves = new List<Curve>();
            List<Curve> ramp = new List<Curve>();

            DA.GetData(0, ref theCurve);
            DA.GetData(1, ref rampHeight);
            DA.GetData(2, ref pluralNum);
            DA.GetDataList(3, stairCurves);

            if (rampHeight == 0 || theCurve == null)
            {
                return;
            }

            // The plane passes through the curve start, half the height below it. Section curves
            // are flattened onto it and then extruded by twice the height. For example, with the
            // start at Z=0 and a height of 10, the cutters span Z=-5 to Z=15, which covers the
            // profile's rise from 0 to 10.
            Plane rampPlane = Plane.WorldXY;
            rampPlane.Origin = theCurve.PointAtStart;
            rampPlane.OriginZ -= rampHeight * 0.5;

            // The ramp list collects the pieces that failed, so they can be shown on the third
            // output.
            Curve rampProfile1 = SetRamp(theCurve, rampHeight, ref ramp);
            if (rampProfile1 == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "잘못된 조건으로 곡선의 간격을 찾지 못했습니다. \n선을 분리하거나 다른 곡선을 연결한 후 다시 시도해 주세요.");
                base.Message = "다른 곡선을 연결한 후 다시 시도해 주세요";
                DA.SetDataList(2, ramp);

                return;
            }

            DA.SetData(1, rampProfile1);

            if (pluralNum == 0)
            {
                if (stairCurves.Count > 0)
                {
                    // Uses the largest distance between the input curve and any section curve.
                    // Curves whose distance cannot be found are skipped. For example, a maximum of
                    // 5 gives a width of 6.
                    double maxDis = 0;
                    foreach (var sc in stairCurves)
                    {
                        if (Curve.GetDistancesBetweenCurves(theCurve, sc, 0.001, out double max, out double maxA, out double maxB, out double min, out double minA, out double minB) && maxDis < max) maxDis = max;
                    }

                    pluralNum = maxDis * 1.2;
                    base.Message = "지정된 램프 길이는 " + pluralNum.ToString();
                }
                else
                {
                    base.Message = "해링본 단면이 연결되지 않았기 때문에\n지정된 램프 길이는 제로입니다";
                    return;
                }
            }

            // If Offset returns null, it becomes an empty array, so the join gives no curves and
            // the check below catches it. Each side must join into exactly one curve.
            Curve[] rampCurvesP = Curve.JoinCurves(theCurve.Offset(Plane.WorldXY, pluralNum, 0.1, CurveOffsetCornerStyle.Sharp) ?? new Curve[0]);
            Curve[] rampCurvesM = Curve.JoinCurves(theCurve.Offset(Plane.WorldXY, -pluralNum, 0.1, CurveOffsetCornerStyle.Sharp) ?? new Curve[0]);

            if (rampCurvesP.Length != 1 || rampCurvesM.Length != 1)
            {
                ramp.AddRange(rampCurvesP);
                ramp.AddRange(rampCurvesM);

                DA.SetDataList(2, ramp);
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "기준 곡선의 일부가 길이 약속값에\n영향을 미치고 있습니다. \n선을 분리하거나 드로잉 방향을 바로 잡아 다시 시도해 보세요");

                return;
            }

            // Each offset is scaled against its own length. This way the inner and outer profiles
            // both rise by the full height even though their lengths differ.
            Curve rampProfile2P = SetRamp(rampCurvesP[0], rampHeight, ref ramp);
            Curve rampProfile2M = SetRamp(rampCurvesM[0], rampHeight, ref ramp);

            if (rampProfile2P == null || rampProfile2M == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "잘못된 조건으로 곡선의 간격을 찾지 못했습니다. \n선을 분리하거나 다른 곡선을 연결한 후 다시 시도해 주세요.");
                base.Message = "다른 곡선을 연결한 후 다시 시도해 주세요";
                DA.SetDataList(2, ramp);

                return;
            }
            
            if (stairCurves.Count > 0)
            {
                // Two half surfaces, one from the centre profile to each offset profile.
                Brep sp = NurbsSurface.CreateRuledSurface(rampProfile1, rampProfile2P).ToBrep();
                Brep sm = NurbsSurface.CreateRuledSurface(rampProfile1, rampProfile2M).ToBrep();

                if (stairCurves.Count > 0)
                {
                    List<Brep> stairOutlines = new List<Brep>();

                    // Duplicates are projected so the input curves are left unchanged.
                    var transform = Transform.PlanarProjection(rampPlane);

                    foreach (var stc in stairCurves.Select(c => c.DuplicateCurve()))
                    {
                        stc.Transform(transform);
                        stairOutlines.Add(Surface.CreateExtrusion(stc, new Vector3d(0, 0, 2 * rampHeight)).ToBrep());
                    }

                    // Each joined cutter splits both halves, and the pieces from every cutter are
                    // gathered into one list per side.
                    var extrusions = Brep.JoinBreps(stairOutlines, 0.0001);

                    var splittedsP = new List<Brep>();
                    var splittedsM = new List<Brep>();

                    foreach (var extrusion in extrusions)
                    {
                        splittedsP.AddRange(sp.Split(extrusion, 0.0001));
                        splittedsM.AddRange(sm.Split(extrusion, 0.0001));
                    }

                    // Keeps the piece whose bounding box centre is closest, by squared distance,
                    // to the centre profile.
                    var minMaxs = double.MaxValue;
                    Brep matchingBrepsP = null;
                    foreach (var brep in splittedsP)
                    {
                        var bmp = brep.GetBoundingBox(false).Center;
                        rampProfile1.ClosestPoint(bmp, out double paraP);
                        var mmp = rampProfile1.PointAt(paraP).DistanceToSquared(bmp);
                        if (mmp < minMaxs)
                        {
                            minMaxs = mmp;
                            matchingBrepsP = brep;
                        }
                    }

                    minMaxs = double.MaxValue;
                    Brep matchingBrepsM = null;
                    foreach (var brep in splittedsM)
                    {
                        var bmp = brep.GetBoundingBox(false).Center;
                        rampProfile1.ClosestPoint(bmp, out double paraP);
                        var mmp = rampProfile1.PointAt(paraP).DistanceToSquared(bmp);

                        if (mmp < minMaxs)
                        {
                            minMaxs = mmp;
                            matchingBrepsM = brep;
                        }
                    }

                    // If no piece was found, the unsplit half is kept and its offset profile is
                    // added to the diagnostic curves.
                    if (matchingBrepsP != null) sp = matchingBrepsP;
                    else
                    {
                        ramp.Add(rampProfile2P);
                        base.Message = "기준 곡선의 일부가 길이 약속값에\n영향을 미치고 있습니다";
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "기준 곡선의 일부가 길이 약속값에\n영향을 미치고 있습니다. \n선을 분리하거나 드로잉 방향을 바루 잡아 다시 시도해 보세요");
                    }

                    if (matchingBrepsM != null) sm = matchingBrepsM;
                    else
                    {
                        ramp.Add(rampProfile2M);
                        base.Message = "기준 곡선의 일부가 길이 약속값에\n영향을 미치고 있습니다";
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "기준 곡선의 일부가 길이 약속값에\n영향을 미치고 있습니다. \n선을 분리하거나 드로잉 방향을 바루 잡아 다시 시도해 보세요");                        
                    }

                    DA.SetDataList(2, ramp);
                }

                // Joining the two halves can still give more than one brep, which is why this
                // output is a list.
                DA.SetDataList(0, Brep.JoinBreps(new Brep[] { sp, sm }, 0.001));
            }
            else
            {
                // Without section curves, a single surface spans from one offset profile to the
                // other, giving a full width of twice the side width.
                Brep r = NurbsSurface.CreateRuledSurface(rampProfile2P, rampProfile2M).ToBrep();
                DA.SetDataList(0, new Brep[] { r });
            }

            // On each path that gets this far, this call comes last for the third output and hands
            // over the two offset profiles.
            DA.SetDataList(2, new Curve[] { rampProfile2P, rampProfile2M });

        }

        /// <summary>
        /// Returns the joined sloped profile, or null when the pieces do not join into one curve.
        /// In that case the pieces are appended to the ramp list.
        /// </summary>
        Curve SetRamp(Curve c, double rampHeight, ref List<Curve> ramp)
        {
            // Rise of a segment = segment length × height / total length. For example, with a
            // 30-long curve and a height of 10, segments of 10 and 20 rise by 3.33 and 6.67.
            Func<double, double, double> Diste = (d, t) => d * rampHeight / t;

            Curve[] allCurves = c.DuplicateSegments();
            // When no segments come back, the whole curve is treated as one segment.
            if (allCurves.Length == 0) allCurves = new Curve[] { c };
            double cGetLength = c.GetLength();
            var h = allCurves.Select((Curve c2) => c2.GetLength()).Select((double c2) => Diste(c2, cGetLength)).ToArray();

            List<Curve> profile = new List<Curve>();
            double translator = 0.0;
            for (int i = 0; i < allCurves.Length; i++)
            {
                // The segment is extruded upward by its own rise. The shortest path from one
                // corner of the surface domain to the opposite corner then runs diagonally up
                // across it, which gives the sloped piece.
                var stairCurve = Surface.CreateExtrusion(allCurves[i], new Vector3d(0, 0, h[i])).ToNurbsSurface();
                var rampCurve = stairCurve.ShortPath(new Point2d(stairCurve.Domain(0).Min, stairCurve.Domain(1).Min), new Point2d(stairCurve.Domain(0).Max, stairCurve.Domain(1).Max), 0);

                // The running total lifts each piece so it starts where the previous one ended. In
                // the example, the second piece is raised by 3.33.
                rampCurve.Translate(new Vector3d(0, 0, translator));
                profile.Add(rampCurve);
                translator += h[i];
            }

            var curveIsJoinable = Curve.JoinCurves(profile);
            // A gap gives more than one joined curve and cannot form a single profile.
            if (curveIsJoinable.Length > 1)
            {
                ramp.AddRange(curveIsJoinable);
                return null;
            }
            else if (curveIsJoinable.Length == 0)
            {
                ramp.AddRange(profile);
                return null;
            }

            return curveIsJoinable[0];
        }

        protected override System.Drawing.Bitmap Icon => Core.Icons.GetRamp();
        public override Guid ComponentGuid => new Guid("e6cccf59-26a2-4f60-87c3-69a416308f10");
    }
}
