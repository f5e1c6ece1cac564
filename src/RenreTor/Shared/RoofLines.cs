/*
 * Builds lines inside a closed planar outline from its edges. Each pair of segments gets a
 * bisector line, extended across the outline's bounding box. The bisectors are then trimmed to the
 * span between points where three of them meet, and the trimmed lines are written to the first
 * output.
 */
using a;
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTor.Shared {
  public partial class RoofLines : GH_Component, ICategoryIndexed {
    public ushort CategoryIndex => 11;

    public RoofLines() : base(ar.쵣촪(), ar.쵣촷(), ar.쵣쵒(), ar.촤(), ar.촠촮()) { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddCurveParameter(ar.촞촣(), ar.촞촣(), ar.촞촣(), GH_ParamAccess.item);
      pManager.AddNumberParameter(ar.쵉촤(), ar.쵉촤(), ar.쵉촤(), GH_ParamAccess.item, 10);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      pManager.AddCurveParameter(ar.쵣촨(), ar.쵣촨(), ar.쵣촨(), GH_ParamAccess.list);

      pManager.AddBrepParameter(ar.쵣촕(), ar.쵣촕(), ar.쵣촕(), GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA) {
      Curve curve = null;
      DA.GetData(0, ref curve);
      Polyline outline = GeometryConvert.AsPolyline(curve);

      // A missing curve or a two-point outline returns with no output and no message. An open
      // outline is closed by repeating its first point, so the closing edge also appears among the
      // segments.
      if ((outline == null) || (outline.Count == 2)) {
        return;
      }
      if (!outline.IsClosed) {
        outline.Add(outline.First);
      }
      if (!curve.TryGetPlane(out var plane)) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ar.쵣쵨());

        return;
      }
      if (plane.OriginZ < 0.0) {
        plane.Flip();
      }
      var box = outline.BoundingBox;
      double tolerance = 0.0;
      DA.GetData(1, ref tolerance);
      // Each entry from PairWithNext holds two segments, and the bisector is built from pair[0]
      // and pair[1].
      Line[][] pairs =
        PairWithNext<Line>(outline.GetSegments()).ToArray();
      Line[] bisectors = new Line[pairs.Length];
      for (int i = 0; i < pairs.Length; i++) {
        Line[] pair = pairs[i];
        Line bisector = Bisector(pair[0], pair[1], box);
        bisectors[i] = bisector;
      }
      TrimmedSegment[] segments = bisectors.Select(line => new TrimmedSegment(line)).ToArray();
      FindJunctions(segments);
      DA.SetDataList(0, segments.Select(segment => segment.ToLine()));
    }

    /// <summary>
    /// A junction is a point where segments i and j intersect and some later segment k passes
    /// within 0.001 of it. Points already found within that tolerance are skipped. For each new
    /// junction, the parameter of that point on all three lines widens their trimmed range.
    /// </summary>
    private Point3d[] FindJunctions(TrimmedSegment[] segments) {
      int count = segments.Length;
      List<Point3d> junctions = new List<Point3d>();
      for (int i = 0; i < count; i++) {
        for (int j = i + 1; j < count; j++) {
          Line first = segments[i].Source;
          Line second = segments[j].Source;

          if (Intersection.LineLine(first, second, out double firstParameter, out double secondParameter)) {
            Point3d point = first.PointAt(firstParameter);
            for (int k = j + 1;
                 k < count;
                 k++) {
              double thirdParameter = segments[k].Source.ClosestParameter(point);
              if (segments[k].Source.PointAt(thirdParameter).EpsilonEquals(point, 0.001)) {
                if (!junctions.Any(p => p.EpsilonEquals(point, 0.001))) {
                  junctions.Add(point);

                  segments[i].Include(firstParameter);
                  segments[j].Include(secondParameter);
                  segments[k].Include(thirdParameter);
                }
              }
            }
          }
        }
      }

      return junctions.ToArray();
    }

    /// <summary>
    /// For crossing lines, the bisector runs from the corner toward the sum of unit vectors
    /// pointing to each line's midpoint. If those vectors are (1,0,0) and (0,1,0), the end is
    /// corner plus (1,1,0), at 45 degrees to both.
    /// </summary>
    private Line Bisector(Line first, Line second, BoundingBox box) {
      Line result;
      if (Intersection.LineLine(first, second, out double firstParameter, out double secondParameter)) {
        Point3d corner = first.PointAt(firstParameter);
        Vector3d toFirst = first.PointAt(0.5) - corner;
        Vector3d toSecond = second.PointAt(0.5) - corner;
        toFirst.Unitize();
        toSecond.Unitize();
        Point3d end = corner + toFirst + toSecond;
        result = new Line(corner, end);
      } else {
        //내적 -1 ≤ cosθ ≤ 1
        //同一線上	180°	cosθ = -1
        //直角に交わる	90°	cosθ = 0
        //鋭角の構造体模様	0°	cosθ = 1
        //もし、同じかもしれないとみなした直線がベクトル角度が90度以上になったら中点を算出できない
        //ため、90度以上の角度が検出されると、同一線上ではないと判断してその線を反転させて
        //指定する処理を加えた
        if (first.Direction * second.Direction < 0.0) {
          first.Flip();
        }
        // After aligning directions, the middle line joins the midpoint of the two start points to
        // the midpoint of the two end points.
        result = new Line((first.From + second.From) * 0.5, (first.To + second.To) * 0.5);
      }
      // Extending through the outline's bounding box makes every bisector long enough to reach the
      // others before junctions are searched.
      result.ExtendThroughBox(box);

      return result;
    }

    protected override System.Drawing.Bitmap Icon => ComponentIcons.RoofLines();

    public override Guid ComponentGuid => new Guid(ar.쵣춇());
  }

  /// <summary>
  /// Min starts at 1 and Max at -1, an empty range, so a segment keeps its full Source line until
  /// two different parameters have been included.
  /// </summary>
  internal struct TrimmedSegment {
    public Line Source;

    public double Min;

    public double Max;

    public TrimmedSegment(Line source) {
      Source = source;
      Min = 1.0;
      Max = -1.0;
    }

    public void Include(double parameter) {
      if (parameter > Max) {
        Max = parameter;
      }
      if (parameter < Min) {
        Min = parameter;
      }
    }

    /// <summary>
    /// With a single included parameter p, Min equals Max and the full Source is returned. After
    /// including 0.2 and 0.8, the line runs from PointAt(0.2) to PointAt(0.8).
    /// </summary>
    public Line ToLine() {
      if (Min >= Max) {
        return Source;
      }
      return new Line(Source.PointAt(Min), Source.PointAt(Max));
    }
  }
}
