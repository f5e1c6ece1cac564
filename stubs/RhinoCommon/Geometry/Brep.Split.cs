// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a brep split by a planar cutter, and
// the hits of a curve on a brep. The cutter acts through its plane; each planar face whose loops cross it
// is cut into the parts of its loops (as polylines) on either side, and each side's faces make one brep.
// Curved faces are not cut. A curve hits a face where its distance to the face's surface, measured along
// the surface normal, changes sign (found on 256 samples of the curve, then halved down) and the point
// lies on the face (inside its loops when it is trimmed).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public partial class Brep
    {
        /// <summary>The pieces of the brep on either side of the cutter; empty when the cutter cuts no face.</summary>
        public Brep[] Split(Brep cutter, double intersectionTolerance)
        {
            if (cutter == null || cutter.m_faces.Count == 0 || !cutter.m_faces[0].TryGetPlane(out Plane plane, Math.Max(intersectionTolerance, 1e-9)))
                return new Brep[0];
            double tol = Math.Max(intersectionTolerance, RhinoMath.SqrtEpsilon);
            Brep below = new Brep(), above = new Brep();
            bool cut = false;
            foreach (BrepFace f in m_faces)
            {
                List<Point3d>[] loops = f.BoundaryCurves().Select(c => c.Samples()).ToArray();
                double[] d = loops.SelectMany(l => l).Select(p => plane.DistanceTo(p)).ToArray();
                bool crosses = d.Any(x => x < -tol) && d.Any(x => x > tol);
                if (!crosses || !f.TryGetPlane(out Plane _, tol))
                {
                    Brep side = d.Sum() < 0 ? below : above;
                    side.m_faces.Add(f.CopyTo(side));
                    continue;
                }
                cut = true;
                foreach (var (sign, target) in new[] { (-1.0, below), (1.0, above) })
                {
                    List<Curve> parts = loops.Select(l => Clip(l, plane, sign)).Where(p => p.Count > 3)
                        .Select(p => (Curve)new PolylineCurve(p)).ToList();
                    Brep[] faces = CreatePlanarBreps(parts, tol);
                    if (faces == null) continue;
                    foreach (Brep b in faces) foreach (BrepFace pf in b.m_faces) target.m_faces.Add(pf.CopyTo(target));
                }
            }
            if (!cut) return new Brep[0];
            return new[] { below, above }.Where(b => b.m_faces.Count > 0).ToArray();
        }

        /// <summary>The closed polygon's part on one side of the plane (sign -1: below, 1: above), closed again.</summary>
        private static List<Point3d> Clip(List<Point3d> loop, Plane plane, double sign)
        {
            List<Point3d> pts = loop.ToList();
            if (pts.Count > 1 && pts[0].DistanceTo(pts[pts.Count - 1]) <= RhinoMath.ZeroTolerance) pts.RemoveAt(pts.Count - 1);
            List<Point3d> kept = new List<Point3d>();
            for (int i = 0; i < pts.Count; i++)
            {
                Point3d a = pts[i], b = pts[(i + 1) % pts.Count];
                double da = sign * plane.DistanceTo(a), db = sign * plane.DistanceTo(b);
                if (da >= 0) kept.Add(a);
                if ((da > 0 && db < 0) || (da < 0 && db > 0)) kept.Add(a + (b - a) * (da / (da - db)));
            }
            if (kept.Count > 0) kept.Add(kept[0]);
            return kept;
        }
    }
}

namespace Rhino.Geometry.Intersect
{
    public static partial class Intersection
    {
        /// <summary>The parameters where the curve meets the brep's faces, in order along the curve.</summary>
        public static bool CurveBrep(Curve curve, Brep brep, double tolerance, double angleTolerance, out double[] t)
        {
            t = new double[0];
            if (curve == null || brep == null) return false;
            double tol = Math.Max(tolerance, RhinoMath.SqrtEpsilon);
            Interval dom = curve.Domain;
            const int n = 256;
            List<double> hits = new List<double>();
            foreach (BrepFace face in brep.Faces)
            {
                double Signed(double s)
                {
                    Point3d p = curve.PointAt(s);
                    face.ClosestPoint(p, out double u, out double v);
                    return (p - face.PointAt(u, v)) * face.NormalAt(u, v);
                }
                double s0 = dom.T0, f0 = Signed(s0);
                for (int i = 1; i <= n; i++)
                {
                    double s1 = dom.ParameterAt((double)i / n), f1 = Signed(s1);
                    if (f0 == 0 || (f0 < 0) != (f1 < 0))
                    {
                        double a = s0, b = s1, fa = f0;
                        for (int k = 0; k < 60 && fa != 0; k++)
                        {
                            double m = (a + b) / 2, fm = Signed(m);
                            if ((fa < 0) == (fm < 0)) { a = m; fa = fm; } else b = m;
                        }
                        double hit = fa == 0 ? a : (a + b) / 2;
                        if (OnFace(face, curve.PointAt(hit), tol) && !hits.Any(h => Math.Abs(h - hit) <= RhinoMath.SqrtEpsilon * Math.Max(1, dom.Length)))
                            hits.Add(hit);
                    }
                    s0 = s1; f0 = f1;
                }
            }
            hits.Sort();
            t = hits.ToArray();
            return true;
        }

        private static bool OnFace(BrepFace face, Point3d point, double tolerance)
        {
            face.ClosestPoint(point, out double u, out double v);
            if (face.PointAt(u, v).DistanceTo(point) > tolerance * 10) return false;
            if (face.IsSurface || !face.TryGetPlane(out Plane plane)) return true;
            List<Curve> loops = face.BoundaryCurves();
            if (loops[0].Contains(point, plane, tolerance) == PointContainment.Outside) return false;
            return loops.Skip(1).All(h => h.Contains(point, plane, tolerance) != PointContainment.Inside);
        }
    }
}
