/*
 * Simulates a flock of birds inside a Rhino box. Crowd scatters birds at random, and the tuning
 * values it holds are static, so every Crowd shares them. PreMove samples the flock to reset its
 * centre and bounds, UpdateStep steers birds over an index range using that centre, and MoveStep
 * advances each bird along the heading UpdateStep left, so the calls go in that order. Each bird
 * blends its neighbours' headings, its old heading, a pull toward the centre and random noise. A
 * bird with no neighbour chases one fixed partner instead, and birds can keep a fading trail.
 */
using Rhino.Geometry;
using System;
using System.Drawing;

namespace TalvaRel.Fun
{
    internal class Crowd
    {
        public static double NearDistance = 50;
        public static double KeepPreDirectionParameter = 0.5;
        public static double RandomDirectionParameter = 0.3;
        public static double CenterDirectionParameter = 0.5;

        // computational
        public static double SquareNearDistance = NearDistance * NearDistance;
        public static double StepFactor = 1;
        /// <summary>
        /// Trail length per bird; zero turns off trail recording in UpdateStep.
        /// </summary>
        public static int TraceCount = 0;
        /// <summary>
        /// Per-axis distance a bird must move from its newest trail point before a new point is
        /// recorded.
        /// </summary>
        public static double TraceEpsilon = 1;


        public Bird[] birds;
        public BoundingBox box;
        public int Count;

        /// <summary>
        /// Mean of the 100 positions sampled by the last PreMove, or the start box centre before
        /// that; every bird's centre pull aims here.
        /// </summary>
        private Point3d crowdCenter;


        public Crowd(Box box0, int count)
        {
            box = box0.BoundingBox;
            crowdCenter = box.Center;
            birds = RandomBirdCrowd(count);
            Count = birds.Length;
        }

        public void PreMove()
        {
            GetBoundingBox(birds);
        }

        /// <summary>
        /// Steers birds with indices from rangeS up to but not including rangeT. Locations stay
        /// fixed until MoveStep, but a bird later in the range reads neighbour directions already
        /// changed earlier in the same pass.
        /// </summary>
        public void UpdateStep(int rangeS, int rangeT)
        {
            for (int i = rangeS; i < rangeT; i++)
            {
                Bird bird = birds[i];
                bird.UpdateDirection(this, crowdCenter);
                if (TraceCount > 0) bird.RecordTrace(TraceCount, TraceEpsilon);
            }
        }

        public void MoveStep()
        {
            foreach (Bird bird in birds)
            {
                bird.MoveOneStep();
            }
        }

        private Bird[] RandomBirdCrowd(int count)
        {
            Random rand = new Random();

            // GetBoundingBox samples 100 indices, so at least 100 birds are made; with count 250
            // the step is 2.5 and the indices run 0, 2, 5 up to 247.
            if (count < 100) count = 100;

            Bird[] birds = new Bird[count];

            for (int i = 0; i < count; i++)
            {
                // random value for locations
                double pu = rand.NextDouble();
                double pv = rand.NextDouble();
                double pw = rand.NextDouble();

                // random value for direction
                double dx = rand.NextDouble() - 0.5;
                double dy = rand.NextDouble() - 0.5;
                double dz = rand.NextDouble() - 0.5;

                Point3d pt = box.PointAt(pu, pv, pw);
                // Horizontal components span -1 to 1 and the vertical one -0.5 to 0.5, so starting
                // headings lean flat.
                Vector3d dir = new Vector3d(2 * dx, 2 * dy, dz);
                Bird bird = new Bird(pt, dir);
                // The partner may be any bird, this one included.
                bird.pairIndex = rand.Next(0, count);

                birds[i] = bird;
            }

            return birds;
        }

        private void GetBoundingBox(Bird[] crowd)
        {
            box = BoundingBox.Empty;

            double unit = crowd.Length * 0.01;
            crowdCenter = Point3d.Origin;
            for (int i = 0; i < 100; i++)
            {
                Point3d pt = crowd[(int)(i * unit)].location;
                // Each sample weighs 0.01, so the sum of 100 samples is their mean.
                crowdCenter += pt * 0.01;
                box.Union(pt);
            }

            Point3d center = box.Center;
            // Doubles the extent about the centre: Min 0 and Max 10 with centre 5 become -5 and
            // 15.
            box.Max = (Point3d)(2 * box.Max - center);
            box.Min = (Point3d)(2 * box.Min - center);
        }

    }

    internal class Bird
    {
        // driving factors
        public Point3d location;
        public Vector3d direction;
        public double crowdFactor;
        public Color color;
        public Point3d[] traces;
        public Color[] tracesColor;

        // computational opacity
        public int pairIndex;

        // private field
        private Random rand;


        public Bird(Point3d startPt, Vector3d startDir)
        {
            rand = new Random();

            location = startPt;
            // A zero-length start direction cannot be unitized, so the bird heads along the X axis
            // instead.
            if (!startDir.Unitize()) startDir = Vector3d.XAxis;
            direction = startDir;

            crowdFactor = 0;
            color = GetColor(0);
        }

        private bool IsNear(Bird another)
        {
            // Point3d.EpsilonEquals tests each coordinate alone, so near means inside a cube
            // reaching NearDistance along each axis; a bird is always near itself.
            return location.EpsilonEquals(another.location, Crowd.NearDistance);
        }

        public void UpdateDirection(Crowd crowd, Point3d center)
        {
            Vector3d dir = Vector3d.Zero;
            double samePos = 0;
            int sameDir = 0;

            foreach (Bird neighbor in crowd.birds)
            {
                if (IsNear(neighbor))
                {
                    if (location.EpsilonEquals(neighbor.location, Crowd.NearDistance * 0.5)) samePos++;

                    // Only the first 200 near birds add to the heading sum; the 201st stops the
                    // scan with sameDir at 201.
                    if (sameDir++ < 200)
                    {
                        // Closer birds weigh more: at distance 25 with NearDistance 50 the weight
                        // is 1 - 625/2500 = 0.75.
                        double factor = 1 - neighbor.location.DistanceToSquared(location) / Crowd.SquareNearDistance;
                        dir += neighbor.direction * factor;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            crowdFactor = Math.Min(1, sameDir / 200.0);
            samePos = Math.Min(1, samePos / 200);
            // The tenth power keeps the colour near its sparse end until the bird is crowded: 0.5
            // gives about 0.001 and 0.9 about 0.35.
            color = GetColor(Math.Pow(crowdFactor, 10));

            // Get a random dir.
            Vector3d rndDir;
            if (Crowd.RandomDirectionParameter > 0)
            {
                rndDir = new Vector3d(2 * (rand.NextDouble() - 0.5), 2 * (rand.NextDouble() - 0.5), rand.NextDouble() - 0.5);
                rndDir.Unitize();
            }
            else rndDir = Vector3d.Zero;

            // sameDir counts the bird itself, so a value above 1 means at least one other bird is
            // near.
            if (sameDir > 1)
            {
                dir.Unitize();

                Vector3d centerDir = center - location;
                centerDir.Unitize();

                // With the default parameters the centre weight is (0.75 - samePos) * 0.5. It
                // falls from 0.375 to -0.125 as samePos reaches 1, so crowded birds turn away from
                // the centre.
                direction = dir * (1 - Crowd.KeepPreDirectionParameter)
                    + direction * (Crowd.KeepPreDirectionParameter)
                    + centerDir * (0.5 + Crowd.CenterDirectionParameter * 0.5 - samePos) * Crowd.CenterDirectionParameter
                    + rndDir * Crowd.RandomDirectionParameter;
                direction.Unitize();
            }
            else
            {
                direction = crowd.birds[pairIndex].location - location;
                direction.Unitize();
                direction += rndDir * Crowd.RandomDirectionParameter;
                direction.Unitize();
            }

        }

        public void MoveOneStep()
        {
            location += direction * Crowd.StepFactor;
        }

        public void RecordTrace(int traceCount, double traceEpsilon)
        {
            // On first use, or when the trail length changes, the trail is rebuilt and filled with
            // the current position and colour.
            if (traces == null || traces.Length != traceCount)
            {
                traces = new Point3d[traceCount];
                tracesColor = new Color[traceCount];
                for (int i = 0; i < traceCount; i++)
                {
                    traces[i] = this.location;
                    tracesColor[i] = color;
                }
            }

            if (!this.location.EpsilonEquals(traces[0], traceEpsilon))
            {
                for (int i = traceCount - 1; i > 0; i--)
                {
                    traces[i] = traces[i - 1];
                    // Alpha is set from the slot index, not multiplied: with traceCount 4, slots
                    // 1, 2 and 3 get 255, 191 and 127.
                    double factor = (double)(traceCount - i + 1) / traceCount;
                    tracesColor[i] = FadeColor(factor, tracesColor[i - 1]);
                }

                traces[0] = this.location;
                tracesColor[0] = color;
            }
        }

        private Color FadeColor(double t, Color color)
        {
            return Color.FromArgb((int)(255 * t), color);
        }

        private Color GetColor(double t)
        {
            // Blends linearly from RGB (21, 83, 170) at t = 0 to (54, 191, 191) at t = 1.
            return Color.FromArgb((int)(54 * t + 21 * (1 - t)), (int)(191 * t + 83 * (1 - t)), (int)(191 * t + 170 * (1 - t)));
        }

    }
}
