/*
 * Splits the unit range 0..1 into parameter lists. Piece lengths are gathered by a fixed length, a
 * repeating pattern, weights or a count. Normalize then turns the pieces into cumulative fractions
 * that end at 1, and ToIntervals pairs each value with the next to make intervals.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace RenreTor.Shared
{
    internal static class Division
    {
        public static List<double> ByLength(double c, double d)
        {
            // p is the piece length as a fraction of the total d. A non-positive length, or a
            // piece at least as long as the total, gives the single span {0, 1}.
            var p = c / d;
            if (c <= 0 || p >= 1)
            {
                return new List<double> { 0, 1 };
            }

            double sum = 0;
            var re = new List<double> { 0 };
            for (var i = 0; i < 200; i++)
            {
                sum += p;
                if (sum > 1)
                {
                    // The last piece is the leftover remainder. For example, c=3 and d=10 give
                    // pieces 0.3, 0.3, 0.3 and 0.1, which normalize to {0, 0.3, 0.6, 0.9, 1}.
                    re.Add(1 + p - sum);
                    break;
                }

                if (sum == 1)
                {
                    re.Add(p);
                    break;
                }

                re.Add(p);
            }

            Normalize(ref re);
            return re;
        }

        public static List<double> ByPattern(List<double> c, double d)
        {
            double sum = 0;
            var re = new List<double> { 0 };
            var iter = 0;
            while (sum < d && iter < 200 && c.Count > 0)
            {
                foreach (var p in c)
                {
                    iter++;
                    if (sum + p < d)
                    {
                        re.Add(p);
                        sum += p;
                    }
                    else
                    {
                        if (sum + p == d)
                        {
                            re.Add(p);
                            // The extra 1 pushes sum past d so the while loop stops. For example,
                            // pattern {2,3} with d=7 gives {0, 2/7, 5/7, 1}, and with d=6 the last
                            // piece is trimmed to 1.
                            sum += p + 1;
                            break;
                        }

                        var t = d - sum;
                        re.Add(t);
                        sum += p;
                        break;
                    }
                }
            }

            Normalize(ref re);
            return re;
        }

        public static List<double> ByWeights(List<double> c)
        {
            var re = new List<double> { 0 };
            re.AddRange(c);
            Normalize(ref re);
            return re;
        }

        public static List<double> ByCount(int c)
        {
            var re = new List<double>();
            var d = (double)c;
            for (var i = 0; i <= c; i++)
            {
                re.Add(i / d);
            }

            return re;
        }

        public static void Normalize(ref List<double> c)
        {
            // Each entry becomes the running total divided by the overall sum, so a leading 0
            // stays 0 and the last entry becomes 1.
            var sum = c.Sum();
            double pp = 0;
            for (var i = 0; i < c.Count; i++)
            {
                pp += c[i] / sum;
                c[i] = pp;
            }
        }

        public static List<Interval> ToIntervals(List<double> c)
        {
            var re = new List<Interval>();
            for (var i = 1; i < c.Count; i++)
            {
                re.Add(new Interval(c[i - 1], c[i]));
            }

            return re;
        }
    }
}
