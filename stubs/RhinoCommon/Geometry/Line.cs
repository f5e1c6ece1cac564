// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: lines and polylines.
using System;
using System.Collections.Generic;
using System.Globalization;
using Rhino.Collections;

namespace Rhino.Geometry
{
    [Serializable]
    public partial struct Line : IEquatable<Line>
    {
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public Line(Point3d start, Vector3d span) { From = start; To = start + span; }
        public Line(Point3d start, Vector3d direction, double length)
        {
            Vector3d d = direction; d.Unitize();
            From = start; To = start + d * length;
        }
        public Line(double x0, double y0, double z0, double x1, double y1, double z1)
            : this(new Point3d(x0, y0, z0), new Point3d(x1, y1, z1)) { }

        public Point3d From { get; set; }
        public Point3d To { get; set; }
        public double FromX { get => From.X; set => From = new Point3d(value, From.Y, From.Z); }
        public double FromY { get => From.Y; set => From = new Point3d(From.X, value, From.Z); }
        public double FromZ { get => From.Z; set => From = new Point3d(From.X, From.Y, value); }
        public double ToX { get => To.X; set => To = new Point3d(value, To.Y, To.Z); }
        public double ToY { get => To.Y; set => To = new Point3d(To.X, value, To.Z); }
        public double ToZ { get => To.Z; set => To = new Point3d(To.X, To.Y, value); }

        public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);
        public bool IsValid => From.IsValid && To.IsValid && From != To;
        public double Length { get => From.DistanceTo(To); set { Vector3d d = UnitTangent; To = From + d * value; } }
        public Vector3d Direction => To - From;
        public Vector3d UnitTangent { get { Vector3d d = To - From; d.Unitize(); return d; } }
        public BoundingBox BoundingBox => new BoundingBox(new[] { From, To });

        public Point3d PointAt(double t) => From + t * (To - From);
        public Point3d PointAtLength(double distance) => From + UnitTangent * distance;

        public double ClosestParameter(Point3d testPoint)
        {
            Vector3d d = To - From;
            double l2 = d * d;
            if (l2 <= 0) return 0;
            return ((testPoint - From) * d) / l2;
        }

        public Point3d ClosestPoint(Point3d testPoint, bool limitToFiniteSegment)
        {
            double t = ClosestParameter(testPoint);
            if (limitToFiniteSegment) t = Math.Max(0, Math.Min(1, t));
            return PointAt(t);
        }

        public double DistanceTo(Point3d testPoint, bool limitToFiniteSegment) => ClosestPoint(testPoint, limitToFiniteSegment).DistanceTo(testPoint);
        public double MinimumDistanceTo(Point3d testPoint) => DistanceTo(testPoint, true);

        public bool Transform(Transform xform)
        {
            Point3d a = From, b = To;
            a.Transform(xform); b.Transform(xform);
            From = a; To = b;
            return true;
        }

        public void Flip() { Point3d t = From; From = To; To = t; }

        public bool Extend(double startLength, double endLength)
        {
            if (!IsValid) return false;
            Vector3d d = UnitTangent;
            From -= d * startLength;
            To += d * endLength;
            return true;
        }

        /// <summary>Extends the infinite line so that it just spans the box.</summary>
        public bool ExtendThroughBox(BoundingBox box) => ExtendThroughBox(box, 0.0);
        public bool ExtendThroughBox(BoundingBox box, double additionalLength)
        {
            if (!IsValid || !box.IsValid) return false;
            Vector3d d = UnitTangent;
            double t0 = double.MaxValue, t1 = double.MinValue;
            foreach (Point3d c in box.GetCorners())
            {
                double t = (c - From) * d;
                t0 = Math.Min(t0, t); t1 = Math.Max(t1, t);
            }
            Point3d o = From;
            From = o + d * (t0 - additionalLength);
            To = o + d * (t1 + additionalLength);
            return true;
        }

        public bool ExtendThroughBox(Box box) => ExtendThroughBox(box.BoundingBox);

        public LineCurve ToLineCurve() => new LineCurve(this);
        /// <summary>The line as a degree-1 NURBS curve keeping the line's own parameters (0 at From, 1 at To).</summary>
        public NurbsCurve ToNurbsCurve() { NurbsCurve n = NurbsCurve.CreateFromLine(this); n.Domain = new Interval(0, 1); return n; }

        public static bool operator ==(Line a, Line b) => a.From == b.From && a.To == b.To;
        public static bool operator !=(Line a, Line b) => !(a == b);
        public bool Equals(Line other) => this == other;
        public bool EpsilonEquals(Line other, double epsilon) => From.EpsilonEquals(other.From, epsilon) && To.EpsilonEquals(other.To, epsilon);
        public override bool Equals(object obj) => obj is Line l && this == l;
        public override int GetHashCode() => From.GetHashCode() ^ (To.GetHashCode() * 31);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", From, To);
    }

    /// <summary>An ordered list of points; its parameter runs from 0 to SegmentCount, one per segment.</summary>
    public partial class Polyline : Point3dList
    {
        public Polyline() { }
        public Polyline(int initialCapacity) : base(initialCapacity) { }
        public Polyline(IEnumerable<Point3d> collection) : base(collection) { }

        public bool IsValid
        {
            get
            {
                if (Count < 2) return false;
                for (int i = 1; i < Count; i++) if (this[i] == this[i - 1]) return false;
                return true;
            }
        }

        public int SegmentCount => Math.Max(0, Count - 1);
        public bool IsClosed => Count > 2 && this[0].DistanceTo(this[Count - 1]) <= RhinoMath.ZeroTolerance;
        public bool IsClosedWithinTolerance(double tolerance) => Count > 2 && this[0].DistanceTo(this[Count - 1]) <= tolerance;

        public double Length
        {
            get
            {
                double l = 0;
                for (int i = 1; i < Count; i++) l += this[i - 1].DistanceTo(this[i]);
                return l;
            }
        }

        public Line SegmentAt(int index) => index < 0 || index >= SegmentCount ? Line.Unset : new Line(this[index], this[index + 1]);

        public Line[] GetSegments()
        {
            if (Count < 2) return null;
            Line[] lines = new Line[SegmentCount];
            for (int i = 0; i < lines.Length; i++) lines[i] = new Line(this[i], this[i + 1]);
            return lines;
        }

        public Point3d PointAt(double t)
        {
            if (Count == 0) return Point3d.Unset;
            if (Count == 1) return this[0];
            int i = (int)Math.Floor(t);
            if (i < 0) i = 0;
            if (i > Count - 2) i = Count - 2;
            return new Line(this[i], this[i + 1]).PointAt(t - i);
        }

        public Vector3d TangentAt(double t)
        {
            if (Count < 2) return Vector3d.Unset;
            int i = (int)Math.Floor(t);
            if (i < 0) i = 0;
            if (i > Count - 2) i = Count - 2;
            Vector3d d = this[i + 1] - this[i];
            d.Unitize();
            return d;
        }

        public double ClosestParameter(Point3d testPoint)
        {
            if (Count == 0) return RhinoMath.UnsetValue;
            if (Count == 1) return 0;
            double best = double.MaxValue, bestT = 0;
            for (int i = 0; i < Count - 1; i++)
            {
                Line l = new Line(this[i], this[i + 1]);
                double t = Math.Max(0, Math.Min(1, l.ClosestParameter(testPoint)));
                double d = l.PointAt(t).DistanceToSquared(testPoint);
                if (d < best) { best = d; bestT = i + t; }
            }
            return bestT;
        }

        public Point3d ClosestPoint(Point3d testPoint) => PointAt(ClosestParameter(testPoint));

        public Point3d CenterPoint()
        {
            if (Count == 0) return Point3d.Unset;
            if (Count == 1) return this[0];
            // length-weighted centre of the segments
            Vector3d sum = Vector3d.Zero;
            double total = 0;
            for (int i = 0; i < Count - 1; i++)
            {
                double l = this[i].DistanceTo(this[i + 1]);
                sum += l * new Vector3d(0.5 * (this[i] + new Vector3d(this[i + 1])));
                total += l;
            }
            if (total <= 0) return this[0];
            return new Point3d(sum / total);
        }

        public Polyline Duplicate() => new Polyline(this);

        public int DeleteShortSegments(double tolerance)
        {
            int removed = 0;
            for (int i = Count - 1; i > 0; i--)
            {
                if (this[i].DistanceTo(this[i - 1]) <= tolerance && Count > 2)
                {
                    if (i == Count - 1) RemoveAt(i - 1); else RemoveAt(i);
                    removed++;
                }
            }
            return removed;
        }

        public int CollapseShortSegments(double tolerance) => DeleteShortSegments(tolerance);

        public int MergeColinearSegments(double angleTolerance, bool includeSeam)
        {
            int removed = 0;
            for (int i = Count - 2; i >= 1; i--)
            {
                Vector3d a = this[i] - this[i - 1], b = this[i + 1] - this[i];
                if (a.IsParallelTo(b, angleTolerance) == 1) { RemoveAt(i); removed++; }
            }
            if (includeSeam && IsClosed && Count > 4)
            {
                Vector3d a = this[Count - 1] - this[Count - 2], b = this[1] - this[0];
                if (a.IsParallelTo(b, angleTolerance) == 1)
                {
                    RemoveAt(Count - 1);
                    RemoveAt(0);
                    Add(this[0]);
                    removed++;
                }
            }
            return removed;
        }

        public Curve[] BreakAtAngles(double angle)
        {
            List<Curve> pieces = new List<Curve>();
            Polyline current = new Polyline { this[0] };
            for (int i = 1; i < Count; i++)
            {
                current.Add(this[i]);
                if (i < Count - 1 && Vector3d.VectorAngle(this[i] - this[i - 1], this[i + 1] - this[i]) > angle)
                {
                    pieces.Add(new PolylineCurve(current));
                    current = new Polyline { this[i] };
                }
            }
            if (current.Count > 1) pieces.Add(new PolylineCurve(current));
            return pieces.ToArray();
        }

        public PolylineCurve ToPolylineCurve() => new PolylineCurve(this);
        public NurbsCurve ToNurbsCurve() => NurbsCurve.CreateFromPolyline(this);

        public static Polyline CreateInscribedPolygon(Circle circle, int sideCount)
        {
            if (sideCount < 3) return null;
            Polyline p = new Polyline(sideCount + 1);
            for (int i = 0; i < sideCount; i++) p.Add(circle.PointAt(2 * Math.PI * i / sideCount));
            p.Add(p[0]);
            return p;
        }
    }
}
