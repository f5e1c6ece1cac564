/*
 * Geometry helpers for Rhino curves and polylines. They compare tangent directions, estimate a
 * unit normal from a polyline's turning edges, derive a length-based snapping tolerance, and
 * divide a curve outward from a chosen middle parameter. The methods are independent static
 * functions with no shared state. Poly.PlsToPointsList uses PolylineTolerance to set its
 * point-merging distance.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using System.Linq;

namespace TalvaRel.brileLor
{
    public static class Evaluate
    {
        /// <summary>
        /// 判断两条曲线的端点方向是否一致
        /// </summary>
        /// <param name="crvA"></param>
        /// <param name="crvB"></param>
        /// <returns></returns>
        public static bool IsDirectonAligned(Curve crvA, Curve crvB)
        {
            // Both dot products must be strictly positive. So the curves count as aligned only
            // when the start tangents and the end tangents each lie within 90 degrees of each
            // other; a perpendicular pair at either end fails.
            return crvA.TangentAtStart * crvB.TangentAtStart > 0 && crvA.TangentAtEnd * crvB.TangentAtEnd > 0;
        }

        /// <summary>
        /// 计算polyline的Z向量方向
        /// </summary>
        /// <param name="pl">polyline</param>
        /// <returns></returns>
        public static Vector3d PolylineZDirection(Polyline pl)
        {
            Vector3d val = Vector3d.Zero;
            double ptCount = pl.Count;
            // With fewer than three points there are no two edges to cross, so the zero vector is
            // returned.
            if (ptCount < 3) return val;

            // A closed quad stores five points, with the last repeating the first. Points 0, 1 and
            // 3 are distinct corners, so the edges from 0 to 1 and from 0 to 3 give the normal
            // directly.
            if (pl.IsClosed && ptCount == 5)
            {
                //闭合四边形，直接由两条邻边求法向
                val = Vector3d.CrossProduct(pl[1] - pl[0], pl[3] - pl[0]);
                val.Unitize();
                return val;
            }
            else
            {
                //创建一个轴列表
                List<Vector3d> axisList = new List<Vector3d>();
                // Edge vectors are collected and the cross products of consecutive edges are
                // summed. Each term is weighted by both edge lengths and the sine of the turn, so
                // long edges and sharp turns dominate; e.g. edges (1,0,0) then (0,1,0) add
                // (0,0,1). Opposite turns cancel, and a straight polyline leaves the sum at zero.
                for (int i = 1; i < ptCount; i++)
                {
                    //添加相邻两点形成的边向量
                    axisList.Add(pl[i] - pl[i - 1]);
                }
                // For a closed polyline the first edge is appended, so the summing loop also
                // crosses the last edge with the first and covers the corner at the seam.
                if (pl.IsClosed)
                {
                    //闭合时补上第一条边，使首尾边也参与计算
                    axisList.Add(axisList[0]);
                }
                else
                {
                    // An open polyline with n points has n-1 edges but only n-2 corners, so the
                    // count is reduced to stop at the last real pair of edges.
                    ptCount--;
                }
                //遍历数值
                for (int i = 1; i < ptCount; i++)
                {
                    //计算出向量的叉乘，向量的长度=|a||b|sinθ
                    val += Vector3d.CrossProduct(axisList[i - 1], axisList[i]);
                }
                //向量单位化处理
                val.Unitize();
                return val;
            }
        }

        //取所有polyline平均段长的0.05倍作为容差
        public static double PolylineTolerance(List<Polyline> polylines)
        {
            double distance = 0;
            int segmentCount = 0;
            foreach (var p in polylines)
            {
                distance += p.Length;
                segmentCount += p.SegmentCount;
            }
            // Average segment length times 0.05: e.g. polylines of length 10 with 4 segments and 6
            // with 2 segments give 0.05 × 16 / 6 ≈ 0.133. An empty list, or one with no segments,
            // divides zero by zero and yields NaN.
            return 0.05 * distance / segmentCount;
        }

        /// <summary>
        /// 从中间值往前往后平均分线段
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="midParameter"></param>
        /// <param name="divideDistance"></param>
        /// <returns></returns>
        public static List<double> DivideCurveFromMid(Curve curve, double midParameter, double divideDistance)
        {
            // With strict set to false the domain ends are accepted too; a parameter outside the
            // domain gives null rather than an empty list.
            if (!curve.Domain.IncludesParameter(midParameter, false)) return null;

            // 确定变量
            var leftDomain = curve.Domain;
            leftDomain.T1 = midParameter;        // 左侧域
            var rightDomain = curve.Domain;
            rightDomain.T0 = midParameter;       // 右侧域

            // 使用 DivideByLength 方法
            double[] parameters1;
            if (leftDomain.Length > 0)
            {
                var left1 = curve.ToNurbsCurve(leftDomain);
                // After reversal, division starts measuring at midParameter. The reversed curve's
                // domain is the negated interval, so its parameters must be negated again when the
                // list is assembled.
                left1.Reverse();    // 需要先反向，保证参数从中间值到左侧
                // Ends are excluded, so midParameter is not produced twice; a null result becomes
                // an empty array.
                parameters1 = left1.DivideByLength(divideDistance, false) ?? new double[0];
            }
            else parameters1 = new double[0];

            double[] parameters2;
            if (rightDomain.Length > 0)
            {
                var right = curve.ToNurbsCurve(rightDomain);
                parameters2 = right.DivideByLength(divideDistance, false) ?? new double[0];
            }
            else parameters2 = new double[0];

            // Negating maps the reversed-curve parameters back into the original domain. Reversing
            // the list puts them in ascending order ahead of midParameter; e.g. domain [0,10] with
            // mid 4, division points -3 and -1 become 3 and 1, then 1, 3.
            var parameters = parameters1.Select(d => -d).ToList();
            parameters.Reverse();
            parameters.Add(midParameter);                   // 添加中间值
            parameters.AddRange(parameters2);
            return parameters;
        }
    }
}
