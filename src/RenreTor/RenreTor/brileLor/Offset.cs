/*
 * Offsets curves and polylines within a plane, either with RhinoCommon's Curve.Offset or with a
 * loose scheme that moves each control-polygon vertex along its corner bisector. It also shrinks
 * four-sided polylines by sliding corners along their edges. OffsetWithCap chooses between the two
 * offset paths; for open curves it passes the original or both offsets to
 * Modify.ConnectTwoCurveEnds. Every loose overload relies on the private GetOffsetPt, which uses
 * GetClampAxis and GetRayAxis to find the unit directions into and out of a vertex. Those helpers
 * skip coincident points and wrap across the seam of a closed polyline. OffsetInner may reverse
 * the caller's closed curve in place, and the ref OffsetLoose rewrites the control points of the
 * curve it is given.
 */
using System;
using System.Linq;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
namespace TalvaRel.brileLor
{
    public static class Offset
    {
        public static Curve[] OffsetInner(Curve curve, double distance, Plane plane)
        {
            Curve[] res;
            //对闭合曲线，使用Offset(plane)方法
            if (curve.IsClosed)
            {
                // Closed curves are forced to clockwise orientation relative to plane, so a given
                // sign of distance picks the same side whatever the input winding. The Reverse
                // acts on the caller's curve object.
                if (curve.ClosedCurveOrientation(plane) == CurveOrientation.CounterClockwise)
                    curve.Reverse();
                res = curve.Offset(plane, distance, 0.001, CurveOffsetCornerStyle.Sharp);
            }
            else
            {
                // An open curve has no orientation, so it is offset toward the center point of its
                // control polygon instead. Both branches use tolerance 0.001 and sharp corners.
                Point3d controlCenter = curve.ToNurbsCurve().Points.ControlPolygon().CenterPoint();
                res = curve.Offset(controlCenter, plane.ZAxis, distance, 0.001, CurveOffsetCornerStyle.Sharp);
            }
            return res;
        }

        //将四边形的顶点向内收缩，返回新的polyline
        //offset01和offset03分别表示沿边0-1和边0-3方向的偏移值，每次偏移不超过对应边长的0.4倍.
        public static Polyline OffsetQuadPoint(Polyline polyline, double offset01, double offset03)
        {
            // Only the first four vertices are read, so the input needs at least four points; a
            // closed quad's fifth point is rebuilt from pt0 below.
            Point3d pt0 = polyline[0];
            Point3d pt1 = polyline[1];
            Point3d pt2 = polyline[2];
            Point3d pt3 = polyline[3];
            OffsetQuadPoint(ref pt0, ref pt1, ref pt2, ref pt3, offset01, offset03);
            // A four-point result is returned when the moved pt3 lies within about 0.03 of pt0
            // (squared distance under 0.001), or when the input had exactly four points. Otherwise
            // the outline is closed by repeating pt0.
            if (pt3.DistanceToSquared(pt0) < 0.001 || polyline.Count == 4)                 //区分四边形还是五边形
            {
                Polyline rec = new Polyline(4);
                rec.Add(pt0);
                rec.Add(pt1);
                rec.Add(pt2);
                rec.Add(pt3);
                return rec;
            }
            else
            {
                Polyline rec = new Polyline(5);
                rec.Add(pt0);
                rec.Add(pt1);
                rec.Add(pt2);
                rec.Add(pt3);
                rec.Add(pt0);
                return rec;
            }
        }

        /// <summary>
        /// Pulls paired corners toward each other along opposite edges: offset01 acts on edges 0-1
        /// and 3-2, then offset03 on edges 0-3 and 1-2. Each move is capped at 0.4 of the current
        /// edge length, so the two ends of an edge never cross. For example, edge length 10 with
        /// offset01 = 5 moves each end 4, leaving 2. A negative offset passes Math.Min unchanged
        /// and pushes the corners apart with no cap.
        /// </summary>
        public static void OffsetQuadPoint(ref Point3d pt0, ref Point3d pt1, ref Point3d pt2, ref Point3d pt3, double offset01, double offset03)
        {
            Vector3d vec = pt0 - pt1;
            double dist = vec.Length * 0.4;
            vec.Unitize();
            vec *= Math.Min(offset01, dist);
            pt1 = pt1 + vec;
            pt0 = pt0 - vec;
            vec = pt2 - pt3;
            dist = vec.Length * 0.4;
            vec.Unitize();
            vec *= Math.Min(offset01, dist);
            pt3 = pt3 + vec;
            pt2 = pt2 - vec;
            // Edges 0-3 and 1-2 are measured from the corners already moved by offset01. Swapping
            // the two passes would change both the caps and the final points.
            vec = pt3 - pt0;
            dist = vec.Length * 0.4;
            vec.Unitize();
            vec *= Math.Min(offset03, dist);
            pt0 = pt0 + vec;
            pt3 = pt3 - vec;
            vec = pt2 - pt1;
            dist = vec.Length * 0.4;
            vec.Unitize();
            vec *= Math.Min(offset03, dist);
            pt1 = pt1 + vec;
            pt2 = pt2 - vec;
        }


        /// <summary>
        /// 给矩形（必须是polyline矩形,返回polyline矩形）
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="offset01"></param>
        /// <param name="offset12"></param>
        /// <param name="offset23"></param>
        /// <param name="offset30"></param>
        /// <returns></returns>
        public static Polyline OffsetQuadPoint(Polyline rec, double offset01, double offset12, double offset23, double offset30)
        {
            // Moves whole sides by sliding each corner along its two edges. offset01 slides
            // corners 0 and 3 toward side 1-2, and offset12 slides corners 0 and 1 toward side
            // 3-2. offset23 slides corners 1 and 2 toward side 0-3, and offset30 slides corners 2
            // and 3 toward side 0-1. Working on a duplicate leaves rec unchanged; at least five
            // points are needed because index 4 is written.
            Polyline recOut = rec.Duplicate();
            Vector3d vec = recOut[1] - recOut[0];
            vec.Unitize();
            Vector3d v2 = -vec;
            Vector3d vec2 = recOut[2] - recOut[1];
            vec2.Unitize();
            Vector3d v3 = -vec2;
            Vector3d vec3 = recOut[3] - recOut[2];
            vec3.Unitize();
            Vector3d v4 = -vec3;
            // vec4 runs from corner 0 to corner 3, so it already points along corner 0's second
            // edge; its reverse v5 is used at corner 3.
            Vector3d vec4 = recOut[3] - recOut[0];
            vec4.Unitize();
            Vector3d v5 = -vec4;
            vec *= offset01;
            v4 *= offset01;
            vec2 *= offset12;
            vec4 *= offset12;
            vec3 *= offset23;
            v2 *= offset23;
            v5 *= offset30;
            v3 *= offset30;
            // Polyline is a reference type, so pline is the same object as recOut, and each +=
            // below edits recOut directly.
            Polyline pline = recOut;
            // E.g. rectangle (0,0),(10,0),(10,5),(0,5) with offset01 = 1 and offset12 = 2 moves
            // corner 0 to (1,2).
            pline[0] += vec + vec4;
            pline = recOut;
            pline[1] += v2 + vec2;
            pline = recOut;
            pline[2] += v3 + vec3;
            pline = recOut;
            pline[3] += v5 + v4;
            // Only corner 0 was moved, not its copy at index 4, so the outline is re-closed here.
            recOut[4] = recOut[0];
            return recOut;
        }


        /// <summary>
        /// Each corner slides along an edge by the fraction of that edge that changes its position
        /// along direction by the given offset. That fraction is t = offset / |edge · direction|.
        /// E.g. with direction X and edge 0-1 from (0,0) to (8,6), offset30 = 2 gives t = 0.25 and
        /// moves corner 0 by (2,1.5), exactly 2 along X. Edge vectors are taken once from the
        /// unmodified copy, so earlier moves do not change later ratios.
        /// </summary>
        public static Polyline OffsetQuadPointByDirection(Polyline recRaw, Vector3d direction, double offset01, double offset12, double offset23, double offset30)
        {
            Polyline rec = recRaw.Duplicate();

            // A zero direction cannot be unitized, so the unchanged copy is returned.
            if (direction.Unitize() == false) return rec;
            Vector3d vec = rec[1] - rec[0];
            Vector3d vec2 = rec[3] - rec[2];
            Vector3d vec3 = rec[3] - rec[0];
            Vector3d vec4 = rec[2] - rec[1];

            double value0 = Math.Abs(vec * direction);
            // An edge perpendicular to direction has zero projection and no finite t, so its moves
            // are skipped.
            if (value0 != 0)
            {
                // offset30 moves corners 0 and 3 along edges 0-1 and 3-2, shifting side 0-3 toward
                // side 1-2. offset12 below moves side 1-2 back toward side 0-3 along the same
                // edges.
                double t = offset30 / value0;
                rec[0] += vec * t;
                // Index 4 mirrors corner 0 so the five-point closed outline stays closed.
                rec[4] = rec[0];
            }

            double value1 = Math.Abs(vec2 * direction);
            if (value1 != 0)
            {
                double t = offset30 / value1;
                rec[3] -= vec2 * t;
            }

            if (value0 != 0)
            {
                double t = offset12 / value0;
                rec[1] -= vec * t;
            }

            if (value1 != 0)
            {
                double t = offset12 / value1;
                rec[2] += vec2 * t;
            }

            // offset01 and offset23 act on edges 0-3 and 1-2. offset01 moves side 0-1 toward side
            // 3-2, and offset23 moves side 3-2 toward side 0-1.
            double value3 = Math.Abs(vec3 * direction);
            if (value3 != 0)
            {
                double t = offset01 / value3;
                rec[0] += vec3 * t;
                rec[4] = rec[0];
            }
            double value4 = Math.Abs(vec4 * direction);
            if (value4 != 0)
            {
                double t = offset01 / value4;
                rec[1] += vec4 * t;
            }

            if (value3 != 0)
            {
                double t = offset23 / value3;
                rec[3] -= vec3 * t;
            }

            if (value4 != 0)
            {
                double t = offset23 / value4;
                rec[2] -= vec4 * t;
            }

            return rec;
        }


        /// <summary>
        /// Builds a closed outline, either around curve (bothSide) or between curve and one offset.
        /// loose moves control points only, keeping their count; otherwise Curve.Offset with sharp
        /// corners is used. Closed inputs return the two curves as they are, while open ones are
        /// joined by Modify.ConnectTwoCurveEnds.
        /// </summary>
        public static Curve[] OffsetWithCap(Curve curve, double distance, Plane plane, bool loose, bool bothSide, out string info)
        {
            // info stays ok on both loose paths; only the Curve.Offset paths can change it, to
            // failed (with null returned) or intersection.
            info = Lang.Reminder.ok;        //初始默认为OK
            if (loose)                  //宽松偏移模式
            {
                //3.1 对非闭合曲线的端点进行松弛OffsetLoose
                if (bothSide)
                {
                    NurbsCurve curve1;
                    NurbsCurve curve2;
                    OffsetLoose(curve.ToNurbsCurve(), distance, plane, out curve1, out curve2);
                    if (curve.IsClosed)
                        return new Curve[] { curve1, curve2 };
                    else
                        return Modify.ConnectTwoCurveEnds(curve1, curve2);
                }
                else
                {
                    //3.2 单边
                    var origin = curve.ToNurbsCurve();
                    // output is a copy, so origin keeps the undisplaced control points and serves
                    // as the other edge of the outline.
                    var output = new NurbsCurve(origin);
                    OffsetLoose(ref output, distance, plane);
                    if (curve.IsClosed)
                        return new Curve[] { origin, output };
                    else
                        return Modify.ConnectTwoCurveEnds(origin, output);
                }
            }
            else　　 //非宽松模式
            {
                // The fitting tolerance is 1% of distance, e.g. 0.05 for a distance of 5.
                double tol = distance * 0.01;
                if (bothSide)            //双边模式 
                {
                    //3.3 双边Offset,分两次进行偏移
                    Curve[] curves = curve.Offset(plane, distance, tol, CurveOffsetCornerStyle.Sharp);
                    if (curves == null || curves.Length == 0) { info = Lang.Reminder.failed; return null; }
                    // When Offset returns more than one piece, only the first is kept and info
                    // flags intersection.
                    if (curves.Length > 1) info = Lang.Reminder.intersection;
                    Curve curve1 = curves[0];
                    // The second side reuses curves. An intersection flag from the first side
                    // survives a clean second side and is replaced only on failure.
                    curves = curve.Offset(plane, -distance, tol, CurveOffsetCornerStyle.Sharp);
                    if (curves == null || curves.Length == 0) { info = Lang.Reminder.failed; return null; }
                    if (curves.Length > 1) info = Lang.Reminder.intersection;
                    Curve curve2 = curves[0];
                    if (curve.IsClosed)
                        return new Curve[] { curve1, curve2 };
                    else
                        return Modify.ConnectTwoCurveEnds(curve1, curve2);
                }
                else
                {
                    //3.4 单边Offset
                    Curve[] curves = curve.Offset(plane, distance, tol, CurveOffsetCornerStyle.Sharp);
                    if (curves == null || curves.Length == 0) { info = Lang.Reminder.failed; return null; }
                    if (curves.Length > 1) info = Lang.Reminder.intersection;
                    // The original curve object itself, not a copy, goes into the result alongside
                    // its offset.
                    Curve curve2 = curves[0];
                    if (curve.IsClosed)
                        return new Curve[] { curve, curve2 };
                    else
                        return Modify.ConnectTwoCurveEnds(curve, curve2);
                }
            }
        }


        /// <summary>
        /// 使用松弛偏移方法来偏移曲线
        /// </summary>
        /// <param name="crv">需要偏移的NurbsCurve</param>
        /// <param name="distance">偏移距离</param>
        /// <param name="plane">一个平面</param>
        /// <returns>是否偏移成功</returns>
        public static bool OffsetLoose(ref NurbsCurve crv, double distance, Rhino.Geometry.Plane plane)
        {
            // Each control point moves to the loose offset of its matching control-polygon vertex,
            // so the curve follows its polygon's offset rather than an exact parallel. The polygon
            // is captured before any point moves, so every offset uses the original positions.
            // With fewer than two polygon points it returns false and changes nothing.
            Polyline polyline = crv.Points.ControlPolygon();
            if (polyline == null || polyline.Count < 2)
                return false;
            //++ controlPolygon()就是提取所有的控制点,能通过controlPolygon.Count获得点的数量;
            //++ 逐个控制点按控制多边形的偏移点移动
            bool isPeriodic = crv.IsPeriodic;
            for (int i = 0; i < crv.Points.Count; i++)
            {
                int index = i;
                // A periodic curve repeats its first Degree control points at the end. The modulo
                // maps those repeats back to their originals, so twins get identical positions;
                // e.g. 7 points of degree 3 map indices 4, 5, 6 to 0, 1, 2.
                if (isPeriodic == true)
                { index = index % (crv.Points.Count - crv.Degree); }
                Point3d ptLoc = polyline.GetOffsetPt(index, distance, plane);
                var ctrlPt = crv.Points[i];
                ctrlPt.Location = ptLoc;
                crv.Points[i] = ctrlPt;
            }
            return true;
        }

        //双侧偏移Polyline
        public static bool OffsetLoose(Polyline polyline, double distance, Plane plane, out Polyline pl1, out Polyline pl2)
        {
            //如果polyline为空或者点数量不足以形成线，就返回false
            if (polyline == null || polyline.Count < 2)
            {
                pl1 = null;
                pl2 = null;
                return false;
            }

            //++ 结果集1-2
            pl1 = new Polyline(polyline.Count);
            // pl1 gets the +distance point and pl2 the −distance point for each vertex, so both
            // have as many points as the input.
            pl2 = new Polyline(polyline.Count);
            for (int i = 0; i < polyline.Count; i++)
            {

                //++ 分别向两侧偏移得到新的点（遍历）
                Point3d pt = polyline.GetOffsetPt(i, distance, plane);
                Point3d ptInv = polyline.GetOffsetPt(i, -distance, plane);

                //添加点到结果集1-2
                pl1.Add(pt);
                pl2.Add(ptInv);
            }
            return true;
        }

        //双侧偏移NurbsCurve
        public static bool OffsetLoose(NurbsCurve crv, double distance, Plane plane, out NurbsCurve crv1, out NurbsCurve crv2)
        {
            Polyline polyline = crv.Points.ControlPolygon();
            // The copies are made before the size check, so when false is returned the out curves
            // are unmodified copies.
            crv1 = new NurbsCurve(crv);
            crv2 = new NurbsCurve(crv);
            if (polyline == null || polyline.Count < 2)
                return false;
            //++ controlPolygon()就是提取所有的控制点,能通过controlPolygon.Count获得点的数量;
            //++ 逐个控制点按控制多边形的偏移点向两侧移动
            bool crvIsPeriodic = crv.IsPeriodic;
            for (int i = 0; i < crv.Points.Count; i++)
            {
                int index = i;
                if (crvIsPeriodic == true)
                { index = index % (crv.Points.Count - crv.Degree); }
                Point3d ptPosOffset = polyline.GetOffsetPt(index, distance, plane);
                Point3d ptNegOffset = polyline.GetOffsetPt(index, -distance, plane);
                var ctrlPos = crv1.Points[i];
                var ctrlNeg = crv2.Points[i];
                ctrlPos.Location = ptPosOffset;
                ctrlNeg.Location = ptNegOffset;
                crv1.Points[i] = ctrlPos;
                crv2.Points[i] = ctrlNeg;
            }
            return true;
        }


        //PolyLine内部一些获得偏移量的私有处理方法
        #region
        //在polyline上根据index，参考两侧相邻点计算该点在平面内的偏移点
        private static Point3d GetOffsetPt(this Polyline polyline, int index, double distance, Plane plane)
        {
            // Returns the vertex moved sideways within plane by a miter offset. The incoming and
            // outgoing unit directions are summed, projected and turned −90° about plane.ZAxis, so
            // a positive distance lands to the right of the travel direction seen from the plane's
            // Z side.
            bool isClosed = polyline.IsClosed;
            //1.分别获得索引点处来自前一个点和指向后一个点的单位向量
            Vector3d prevAxis = polyline.GetClampAxis(index, isClosed);
            Vector3d nextAxis = polyline.GetRayAxis(index, isClosed);

            //2.获得两个向量的夹角弧度，折返(夹角为PI)时返回原点
            double angle = Vector3d.VectorAngle(prevAxis, nextAxis);
            // VectorAngle lies in [0, π], so this catches an exact reversal, where the two
            // directions cancel and no bisector exists; the vertex stays put.
            if (angle >= Math.PI) { return polyline[index]; }

            //3.两个向量相加得到平分方向，投影到平面后绕平面Z轴旋转-PI/2得到偏移方向
            Vector3d offsetDir = prevAxis + nextAxis;                  //两个向量相加
            // Projecting after the sum keeps the direction in plane even for a vertex bent out of
            // it. If the projection is zero, Unitize below fails and the vertex is returned
            // unchanged.
            offsetDir.Transform(Transform.PlanarProjection(plane));    //投影到平面
            offsetDir.Rotate(-Math.PI / 2.0, plane.ZAxis);             //绕平面Z轴旋转
            //如果向量无法单位化就返回原始点
            if (!offsetDir.Unitize()) { return polyline[index]; }
            //4. 偏移距离除以半角余弦得到实际偏移长度
            double length = distance / Math.Cos(0.5 * angle);
            // Dividing by the cosine of half the turn keeps both adjacent offset edges at
            // distance. A 90° corner with distance 1 moves about 1.414, and a straight run moves
            // exactly 1. At an open end both axes are the same edge, so the end shifts straight
            // sideways.
            offsetDir *= length;
            return polyline[index] + offsetDir;
        }

        //获得从前一个不重合点指向当前点的单位向量
        private static Vector3d GetClampAxis(this Polyline polyline, int index, bool isClosed)
        {
            // Walks backward to the nearest vertex that differs from the current one, so repeated
            // points do not give a zero axis. At the start of an open polyline the outgoing
            // direction is reused. On a closed one the search wraps by Count − 1 because the last
            // vertex repeats the first; e.g. with 5 points, index 0 looks at vertex 3.
            for (int i = index - 1; i > int.MinValue; i--)
            {
                int prevIndex = i;
                if (prevIndex < 0)
                {
                    //非闭合时起点没有前一个点，沿用后一段的方向
                    if (!isClosed)
                    { return polyline.GetRayAxis(index, false); }
                    //PolyLine封闭特例：从末尾继续查找
                    prevIndex += polyline.Count - 1;
                }
                //回到当前点，说明所有点都重合
                if (prevIndex == index) { return Vector3d.Unset; }
                //2-点的差异变成矢量，然后进行单位化.
                Vector3d val = polyline[index] - polyline[prevIndex];
                //单位化成功(两点不重合)就返回
                if (val.Unitize()) { return val; }
            }
            return Vector3d.Unset;
        }

        //获得从当前点指向后一个不重合点的单位向量
        private static Vector3d GetRayAxis(this Polyline polyline, int index, bool isClosed)
        {
            // Searches forward the same way. Past the end of a closed polyline it wraps by Count −
            // 1, skipping vertex 0, which equals the last; e.g. with 5 points, index 4 looks at
            // vertex 1. The end of an open polyline reuses its incoming direction.
            for (int i = index + 1; i < int.MaxValue; i++)
            {
                int nextIndex = i;
                if (nextIndex >= polyline.Count)
                {
                    //非闭合时终点没有后一个点，沿用前一段的方向
                    if (!isClosed)
                    { return polyline.GetClampAxis(index, false); }
                    //PolyLine封闭特例：从开头继续查找
                    nextIndex -= polyline.Count - 1;
                }

                //回到当前点，说明所有点都重合
                if (nextIndex == index) { return Vector3d.Unset; }
                Vector3d val = polyline[nextIndex] - polyline[index];
                //单位化成功(两点不重合)就返回
                if (val.Unitize()) { return val; }
            }
            return Vector3d.Unset;
        }
        #endregion

    }
}
