/*
 * Builds a sloping ramp surface in Grasshopper from a plan curve, a rise height, a half-width and
 * optional boundary curves. SolveInstance reads the inputs and lifts the curve into a rising
 * centreline with CreateRampCurve. It then offsets the original curve to each side and lifts each
 * offset the same way. Boundary curves, if given, trim each half of the ramp before the two halves
 * are joined. Curves that could not be built or joined go to the third output so the failure can
 * be inspected.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreTor.Archi
{
    /// <summary>
    /// Grasshopper component with one plan curve, a height, an offset and a boundary list as
    /// inputs, and ramp breps, the lifted centreline and diagnostic curves as outputs.
    /// </summary>
    public class GetRamp_2 : GH_Component, 촤.촏
    {
        public ushort CategoryIndex => 2;
        public GetRamp_2()
          : base(global::a.ar.쵐쵅(), global::a.ar.쵐촏(), global::a.ar.쵐촥(), global::a.ar.촤(), global::a.ar.촠촮())
        {
            global::촤.춄.쵻();
            Instances.ComponentServer.AddCategoryIcon(global::a.ar.촤(), global::촤.쵣.쵕());
        }

        public override void AddedToDocument(GH_Document document)
        {
            global::촤.춄.쵫();
            if (global::촤.촩.nv)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, global::a.ar.쵱춅());
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(global::a.ar.쵐촙(), global::a.ar.촠쵭(), global::a.ar.쵐춈(), GH_ParamAccess.item);
            pManager.AddNumberParameter(global::a.ar.쵐촵(), global::a.ar.쵐촵(), global::a.ar.쵐최(), GH_ParamAccess.item, 10.0);
            pManager.AddNumberParameter(global::a.ar.쵐촎(), global::a.ar.촞쵝(), global::a.ar.쵐촻(), GH_ParamAccess.item, 0.0);
            pManager.AddCurveParameter(global::a.ar.쵓춈(), global::a.ar.쵓춈(), global::a.ar.쵐쵟(), GH_ParamAccess.list);
            // Boundaries are optional, so a ramp can be built from the offset alone; with an
            // offset of zero they are also needed to derive the width.
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter(global::a.ar.쵐촏(), global::a.ar.쵐촏(), global::a.ar.쵐촏(), GH_ParamAccess.list);
            pManager.AddCurveParameter(global::a.ar.쵐쵗(), global::a.ar.촠쵭(), global::a.ar.쵐쵗(), GH_ParamAccess.item);
            pManager.AddCurveParameter(global::a.ar.쵐촰(), global::a.ar.쵐쵹(), global::a.ar.쵐촸(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Sets a default status text first; later branches overwrite it to report the outcome.
            Message = global::a.ar.촞();
            Curve c = (Curve)null;
            double num1 = 0.0;
            double networkOffsetDistance = 0.0;
            List<Curve> curveList1 = new List<Curve>();
            List<Curve> curveList2 = new List<Curve>();
            DA.GetData<Curve>(0, ref c);
            DA.GetData<double>(1, ref num1);
            DA.GetData<double>(2, ref networkOffsetDistance);
            DA.GetDataList<Curve>(3, curveList1);
            // A zero height or a missing curve ends the solve with no outputs at all.
            if (num1 == 0.0 || (object)c == null)
                return;
            // Plane at the curve's start, lowered by half the height. Boundary curves are
            // projected onto it and extruded upward by twice the height, so the cutters reach from
            // h/2 below the start to 1.5h above it and span the whole rise.
            Plane worldXy = Plane.WorldXY;
            worldXy.Origin = c.PointAtStart;
            worldXy.OriginZ -= num1 * 0.5;
            // Failed pieces from every CreateRampCurve call collect in curveList2, which is the
            // list later written to the third output.
            Curve center = this.CreateRampCurve(c, num1, ref curveList2);
            if ((object)center == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, global::a.ar.쵐춉());
                Message = global::a.ar.쵐촼();
                DA.SetDataList(2, (IEnumerable<Curve>)curveList2);
            }
            else
            {
                DA.SetData(1, (object)center);
                // An offset of zero means the width is derived from the boundaries: the largest
                // maximum distance to any boundary, times 1.2. For example, boundaries at most 5
                // away give an offset of 6.
                if (networkOffsetDistance == 0.0)
                {
                    if (curveList1.Count > 0)
                    {
                        double num2 = 0.0;
                        foreach (Curve otherCurve2 in curveList1)
                        {
                            double maxDistance;
                            double maxParameterA;
                            double maxParameterB;
                            double minDistance;
                            double minParameterA;
                            double minParameterB;
                            // Curves for which the distance query fails are ignored; if every
                            // query fails, num2 stays 0 and the offset becomes 0.
                            if (Curve.GetDistancesBetweenCurves(c, otherCurve2, 0.001, out maxDistance, out maxParameterA, out maxParameterB, out minDistance, out minParameterA, out minParameterB) && num2 < maxDistance)
                                num2 = maxDistance;
                        }
                        networkOffsetDistance = num2 * 1.2;
                        Message = global::a.ar.쵐쵵() + networkOffsetDistance.ToString();
                    }
                    else
                    {
                        // With neither an offset nor boundaries there is no width, so only the
                        // centreline is output.
                        Message = global::a.ar.쵐쵮();
                        return;
                    }
                }
                // A null offset result is treated as an empty array. The pieces are joined so that
                // a side made of several segments can still count as one curve.
                Curve[] curveArray1 = Curve.JoinCurves((IEnumerable<Curve>)(c.Offset(Plane.WorldXY, networkOffsetDistance, 0.1, CurveOffsetCornerStyle.Sharp) ?? new Curve[0]));
                Curve[] curveArray2 = Curve.JoinCurves((IEnumerable<Curve>)(c.Offset(Plane.WorldXY, -networkOffsetDistance, 0.1, CurveOffsetCornerStyle.Sharp) ?? new Curve[0]));
                // Each side must come out as exactly one joined curve; otherwise the offset pieces
                // are shown and the ramp is not built.
                if (((IEnumerable<Curve>)curveArray1).Count<Curve>() != 1 || ((IEnumerable<Curve>)curveArray2).Count<Curve>() != 1)
                {
                    curveList2.AddRange((IEnumerable<Curve>)curveArray1);
                    curveList2.AddRange((IEnumerable<Curve>)curveArray2);
                    DA.SetDataList(2, (IEnumerable<Curve>)curveList2);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, global::a.ar.쵐쵊());
                }
                else
                {
                    // Each side is lifted over its own length. Both sides therefore reach the full
                    // height even where an offset is longer or shorter than the centreline.
                    Curve curve1 = this.CreateRampCurve(curveArray1[0], num1, ref curveList2);
                    Curve curve2 = this.CreateRampCurve(curveArray2[0], num1, ref curveList2);
                    if ((object)curve1 == null || (object)curve2 == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, global::a.ar.쵐춉());
                        Message = global::a.ar.쵐촖();
                        DA.SetDataList(2, (IEnumerable<Curve>)curveList2);
                    }
                    else
                    {
                        if (curveList1.Count > 0)
                        {
                            // Two ruled surfaces, centreline to each side, keep the halves apart
                            // so each can be trimmed on its own.
                            Brep brep1 = NurbsSurface.CreateRuledSurface(center, curve1).ToBrep();
                            Brep brep2 = NurbsSurface.CreateRuledSurface(center, curve2).ToBrep();
                            if (curveList1.Count > 0)
                            {
                                List<Brep> brepList1 = new List<Brep>();
                                Transform transform = Transform.PlanarProjection(worldXy);
                                // The boundary curves are duplicated before being transformed, so
                                // the input geometry is left unchanged.
                                foreach (Curve curve3 in curveList1.Select(x => x.DuplicateCurve()))
                                {
                                    curve3.Transform(transform);
                                    brepList1.Add(Surface.CreateExtrusion(curve3, new Vector3d(0.0, 0.0, 2.0 * num1)).ToBrep());
                                }
                                List<Brep> brepList2 = new List<Brep>();
                                List<Brep> brepList3 = new List<Brep>();
                                // Split pieces from every joined cutter go into the same list, so
                                // the next step picks among all of them.
                                foreach (Brep brep3 in Brep.JoinBreps((IEnumerable<Brep>)brepList1, 0.0001))
                                {
                                    brepList2.AddRange((IEnumerable<Brep>)brep1.Split(brep3, 0.0001));
                                    brepList3.AddRange((IEnumerable<Brep>)brep2.Split(brep3, 0.0001));
                                }
                                double num2 = double.MaxValue;
                                Brep brep4 = (Brep)null;
                                // Keeps the piece whose bounding-box centre is nearest, by squared
                                // distance, to its closest point on the centreline, which is the
                                // piece adjoining the centreline.
                                foreach (Brep brep5 in brepList2)
                                {
                                    Point3d center1 = ((GeometryBase)brep5).GetBoundingBox(false).Center;
                                    double t;
                                    center.ClosestPoint(center1, out t);
                                    double num3 = center.PointAt(t).DistanceToSquared(center1);
                                    if (num3 < num2)
                                    {
                                        num2 = num3;
                                        brep4 = brep5;
                                    }
                                }
                                double num4 = double.MaxValue;
                                Brep brep6 = (Brep)null;
                                foreach (Brep brep7 in brepList3)
                                {
                                    Point3d center2 = ((GeometryBase)brep7).GetBoundingBox(false).Center;
                                    double t;
                                    center.ClosestPoint(center2, out t);
                                    double num3 = center.PointAt(t).DistanceToSquared(center2);
                                    if (num3 < num4)
                                    {
                                        num4 = num3;
                                        brep6 = brep7;
                                    }
                                }
                                // If splitting produced no piece, the untrimmed half is kept and
                                // its side curve is reported with a warning.
                                if ((object)brep4 != null)
                                {
                                    brep1 = brep4;
                                }
                                else
                                {
                                    curveList2.Add(curve1);
                                    Message = global::a.ar.쵐쵌();
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, global::a.ar.쵐춋());
                                }
                                if ((object)brep6 != null)
                                {
                                    brep2 = brep6;
                                }
                                else
                                {
                                    curveList2.Add(curve2);
                                    Message = global::a.ar.쵐쵌();
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, global::a.ar.쵐춋());
                                }
                                DA.SetDataList(2, (IEnumerable<Curve>)curveList2);
                            }
                            // The two halves share the centreline edge and are joined at a
                            // tolerance of 0.001.
                            DA.SetDataList(0, (IEnumerable<Brep>)Brep.JoinBreps((IEnumerable<Brep>)new Brep[2]
                            {
                brep1,
                brep2
                            }, 0.001));
                        }
                        else
                        {
                            // Without boundaries, a single ruled surface spans straight from one
                            // lifted side to the other.
                            Brep brep = NurbsSurface.CreateRuledSurface(curve1, curve2).ToBrep();
                            DA.SetDataList(0, (IEnumerable<Brep>)new Brep[1] { brep });
                        }
                        DA.SetDataList(2, (IEnumerable<Curve>)new Curve[2]
                        {
              curve1,
              curve2
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Lifts a curve into a ramp path that rises by height along its length. Each segment rises
        /// in proportion to its share of the total length. For a curve of length 30 with segments
        /// 10 and 20 and a height of 6, the segments rise 2 and 4. The result is null if the pieces
        /// do not join into exactly one curve.
        /// </summary>
        private Curve CreateRampCurve(Curve curve, double height, ref List<Curve> failedCurves)
        {
            Curve[] curveArray = curve.DuplicateSegments();
            // A curve with no separate segments is treated as one segment.
            if (curveArray.Length == 0)
                curveArray = new Curve[1] { curve };
            double totalLength = curve.GetLength();
            double[] array = curveArray.Select(segment => segment.GetLength()).ToArray().Select(length => length * height / totalLength).ToArray();
            List<Curve> curveList = new List<Curve>();
            double z = 0.0;
            for (int index = 0; index < curveArray.Length; ++index)
            {
                NurbsSurface nurbsSurface = Surface.CreateExtrusion(curveArray[index], new Vector3d(0.0, 0.0, array[index])).ToNurbsSurface();
                // Extrudes the segment vertically by its rise and takes the shortest path across
                // the surface. The path runs from the domain's minimum corner (segment start,
                // bottom) to its maximum corner (segment end, top).
                Curve segmentPath = ((Surface)nurbsSurface).ShortPath(new Point2d(((Surface)nurbsSurface).Domain(0).Min, ((Surface)nurbsSurface).Domain(1).Min), new Point2d(((Surface)nurbsSurface).Domain(0).Max, ((Surface)nurbsSurface).Domain(1).Max), 0.0);
                ((GeometryBase)segmentPath).Translate(new Vector3d(0.0, 0.0, z));
                curveList.Add(segmentPath);
                z += array[index];
            }
            Curve[] curveArray1 = Curve.JoinCurves((IEnumerable<Curve>)curveList);
            // Several joined pieces mean the segment paths did not meet end to end; they are
            // reported as failed.
            if (((IEnumerable<Curve>)curveArray1).Count<Curve>() > 1)
            {
                failedCurves.AddRange((IEnumerable<Curve>)curveArray1);
                return (Curve)null;
            }
            if (((IEnumerable<Curve>)curveArray1).Count<Curve>() != 0)
                return curveArray1[0];
            // When joining returns nothing, the unjoined segment paths are reported instead.
            failedCurves.AddRange((IEnumerable<Curve>)curveList);
            return (Curve)null;
        }

        protected override Bitmap Icon => global::촤.쵣.춈();

        /// <summary>
        /// Grasshopper identifies this component in saved documents by this GUID, so it has to stay
        /// the same.
        /// </summary>
        public override Guid ComponentGuid => new Guid(global::a.ar.쵐촒());
    }
}
