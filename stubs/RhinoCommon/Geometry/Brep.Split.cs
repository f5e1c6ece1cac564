// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a brep split by a cutter (cut as by
// several cutters, see Brep.SplitByBreps.cs), and the hits of a curve on a brep. A curve hits a face
// where its distance to the face's surface, measured along the surface normal, changes sign (found on
// 256 samples of the curve, then halved down) and the point lies on the face (inside its loops when it
// is trimmed).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public partial class Brep
    {
        /// <summary>The pieces of the brep cut by the cutter; empty when it cuts no face (see Brep.SplitByBreps.cs).</summary>
        public Brep[] Split(Brep cutter, double intersectionTolerance) => Split(new[] { cutter }, intersectionTolerance);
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
