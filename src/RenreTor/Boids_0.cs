/*
 * Runs a 3D flocking simulation as a Grasshopper component and draws it in the Rhino viewport.
 * SolveInstance reads the inputs and copies them into static Flock settings. When resuming, it
 * starts the MultiThread helper and re-expires itself, so the solution keeps re-running. The
 * helper's events split the boids into index ranges: worker jobs compute new directions per range
 * through Flock.Update, and a manager job moves every boid and recomputes the bounds. While the
 * helper runs, drawing reads the shared boid array under a reader lock.
 */
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;
using System;
using RenreTor.Helper.GH;

namespace RenreTor
{
    public class Boids_0 : GH_Component, 촤.촏
    {
        /// <summary>
        /// Number of index ranges the flock is split into; each worker index gets one range.
        /// </summary>
        private const int ThreadCount = 16;
        private readonly MultiThread mthread;
        /// <summary>
        /// Square of the trail-distance input; Visualize divides squared camera distances by it to
        /// dim far boids.
        /// </summary>
        private double arrowDisplayDistanceSquared;
        /// <summary>
        /// Half-open boid index ranges [starts[i], ends[i]) for each worker index, rebuilt in
        /// Manager_BefordStartEvent.
        /// </summary>
        private int[] starts, ends;

        /// <summary>
        /// Stays null until SolveInstance first reaches its non-resume branch; ClippingBox and
        /// DrawViewportWires skip work while it is null.
        /// </summary>
        private Flock boids;

        public ushort CategoryIndex => 0;

        public Boids_0()
          : base(a.ar.춌쵸(), a.ar.춌쵸(), a.ar.춌쵸(), a.ar.촤(), a.ar.촠촳())
        {
            mthread = new MultiThread(ThreadCount, 40);
            mthread.BefordStartEvent += Manager_BefordStartEvent;
            mthread.WorkerJobEvent += Manager_WorkerJobEvent;
            mthread.ManagerJobEvent += Manager_ManagerJobEvent;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter(a.ar.춌쵏(), a.ar.춌쵏(), a.ar.춌쵏(), GH_ParamAccess.item);
            pManager.AddBooleanParameter(a.ar.춌쵁(), a.ar.춌쵁(), a.ar.춌쵁(), GH_ParamAccess.item);
            pManager.AddBoxParameter(a.ar.춌쵎(), a.ar.춌쵎(), a.ar.춌쵎(), GH_ParamAccess.item, Box.Empty);
            pManager[2].Optional = true;
            pManager.AddIntegerParameter(a.ar.춌촳(), a.ar.춌촳(), a.ar.춌촳(), GH_ParamAccess.item, 1000);
            pManager.AddNumberParameter(a.ar.춌촑(), a.ar.춌촑(), a.ar.춌촑(), GH_ParamAccess.item, 20);
            pManager.AddNumberParameter(a.ar.춌쵷(), a.ar.춌쵷(), a.ar.춌쵷(), GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter(a.ar.춌촟(), a.ar.춌촟(), a.ar.춌촟(), GH_ParamAccess.item, 0.2);
            pManager.AddNumberParameter(a.ar.춌촶(), a.ar.춌촶(), a.ar.춌촶(), GH_ParamAccess.item, 0.1);
            pManager.AddNumberParameter(a.ar.춌촘(), a.ar.춌촘(), a.ar.춌촘(), GH_ParamAccess.item, 0.0);
            pManager.AddIntegerParameter(a.ar.춌쵘(), a.ar.춌쵘(), a.ar.춌쵘(), GH_ParamAccess.item, 4);
            pManager.AddNumberParameter(a.ar.춌촾(), a.ar.춌촾(), a.ar.춌촾(), GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter(a.ar.춌춁(), a.ar.춌춁(), a.ar.춌춁(), GH_ParamAccess.item, 1.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool clear = false;
            bool resume = false;
            int boidCount = 1000;
            Box boundingBox = Box.Empty;
            double distance = 20;
            double cohesion = 0.5;
            double separation = 0.14;
            double alignment = 0.6;
            int trailCount = 4;
            double trailSize = 0.5;
            double trailDistance = 0.0;
            double arrowLength = 1.0;

            DA.GetData(0, ref clear);
            DA.GetData(1, ref resume);
            DA.GetData(2, ref boundingBox);
            DA.GetData(3, ref boidCount);
            DA.GetData(4, ref distance);
            DA.GetData(5, ref cohesion);
            DA.GetData(6, ref separation);
            DA.GetData(7, ref alignment);
            DA.GetData(8, ref trailDistance);
            DA.GetData(9, ref trailCount);
            DA.GetData(10, ref trailSize);
            DA.GetData(11, ref arrowLength);

            // A missing, invalid or nearly flat box (volume 0.001 or less) falls back to the cube
            // spanning 0 to 120 on each axis.
            if (boundingBox.IsValid == false || boundingBox.Volume <= 0.001)
            {
                boundingBox = new Box(Plane.WorldXY, new[] { Point3d.Origin, new Point3d(120, 120, 120) });
            }

            arrowDisplayDistanceSquared = trailDistance * trailDistance;

            // Resume applies only once a flock exists; before that, control falls through to the
            // setup branch below, which creates it.
            if (resume == true && boids != null)
            {
                // Clear during resume stops the helper before replacing the flock; the new flock
                // is not stepped in this solution.
                if (clear == true && boids != null)
                {
                    mthread.Stop();
                    boids = new Flock(boundingBox, boidCount);
                    return;
                }

                mthread.Begin();
                // The static settings are rewritten only when the helper reports a change in this
                // value list, and only while holding its lock.
                if (mthread.IsRegisterParameterChanged(new double[] { trailCount, trailSize, arrowLength, distance, distance,
                    separation, cohesion, alignment }))
                {
                    try
                    {
                        mthread.촤().AcquireReaderLock(-1);
                        Flock.TrailCount = trailCount;
                        Flock.TrailSize = trailSize;
                        Flock.StepLength = arrowLength;
                        Flock.Distance = distance;
                        Flock.DistanceSquared = distance * distance;
                        Flock.Inertia = 1 - cohesion;
                        Flock.Separation = separation;
                        Flock.Alignment = alignment;
                    }
                    finally
                    {
                        mthread.촤().ReleaseReaderLock();
                    }
                }
                // ExpireSolution(true) schedules another SolveInstance, so resume keeps the
                // component re-solving roughly every 20 milliseconds until resume is turned off.
                System.Threading.Thread.Sleep(20);
                ExpireSolution(true);
                return;
            }

            // Cohesion is stored inverted as Inertia: a cohesion of 0.8 gives Inertia 0.2, so
            // Boid.Update weights the neighbour average by 0.8 and the old heading by 0.2.
            Flock.Distance = distance;
            Flock.DistanceSquared = distance * distance;
            Flock.Inertia = 1 - cohesion;
            Flock.Separation = separation;
            Flock.Alignment = alignment;
            Flock.StepLength = arrowLength;
            Flock.TrailCount = trailCount;
            Flock.TrailSize = trailSize;

            // A new flock is built only on clear or when none exists, so turning resume off keeps
            // the current positions.
            if (clear == true || boids == null)
            {
                boids = new Flock(boundingBox, boidCount);
                boids.UpdateBounds();
            }

            mthread.Stop();
        }

        /// <summary>
        /// Uses the flock's enlarged sampled bounds, so boids outside the sampled points are still
        /// drawn.
        /// </summary>
        public override BoundingBox ClippingBox
            => boids != null ? boids.Bounds : BoundingBox.Empty;

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (boids != null)
            {
                // While the helper runs, worker and manager jobs change the boid array, so drawing
                // holds the reader lock for the whole pass.
                if (mthread.IsRunning == true)
                {
                    try
                    {
                        mthread.촤().AcquireReaderLock(-1);
                        Visualize(args);
                    }
                    finally
                    {
                        mthread.촤().ReleaseReaderLock();
                    }
                }
                else
                {
                    Visualize(args);
                }
            }
        }

        private void Visualize(IGH_PreviewArgs args)
        {
            var cameraLocation = args.Viewport.CameraLocation;
            foreach (var beam in boids.Boids)
            {
                // Brightness falls with squared camera distance and never drops below 0.3: with
                // trail distance 100, a boid 50 away gives 1 - 2500/10000 = 0.75.
                var r = Math.Max(0.3, 1 - beam.Location.DistanceToSquared(cameraLocation) / arrowDisplayDistanceSquared);

                args.Display.DrawArrowHead(beam.Location + beam.Direction, beam.Direction, Convert2(beam.BodyColor, r), 0, 3.0);

                var count = Flock.TrailCount;
                if (beam.Trail != null)
                {
                    // Bounded by both TrailCount and the array length, because a trail is resized
                    // only at its next worker update after TrailCount changes.
                    for (int i = 1; i < count && i < beam.Trail.Length; i++)
                    {
                        args.Display.DrawLine(beam.Trail[i - 1], beam.Trail[i], Convert2(beam.TrailColors[i], r), 2);
                    }
                }
            }
        }

        /// <summary>
        /// Scales the RGB channels by r; the three-argument Color.FromArgb yields a fully opaque
        /// colour.
        /// </summary>
        private Color Convert2(Color c, double r) => Color.FromArgb((int)(c.R * r), (int)(c.G * r), (int)(c.B * r));

        protected override Bitmap Icon => global::촤.쵣.촞();

        public override Guid ComponentGuid => new Guid(a.ar.춌쵺());

        /// <summary>
        /// Example: 1000 boids over 16 ranges gives subamount 62, so ranges 0 to 14 hold 62 boids
        /// each and the last range, 930 to 1000, holds 70.
        /// </summary>
        private void Manager_BefordStartEvent()
        {
            starts = new int[ThreadCount];
            ends = new int[ThreadCount];

            int subamount = boids.Count / ThreadCount;
            for (int i = 0; i < ThreadCount - 1; i++)
            {
                starts[i] = subamount * i;
                ends[i] = subamount * (i + 1);
            }
            // The last range always ends at Count, absorbing the division remainder.
            int index = ThreadCount - 1;
            starts[index] = subamount * index;
            ends[index] = boids.Count;

            boids.UpdateBounds();
        }

        /// <summary>
        /// A worker changes directions and trails only within its own range; locations change only
        /// in the manager job.
        /// </summary>
        private void Manager_WorkerJobEvent(int threadIndex)
        {
            boids.Update(starts[threadIndex], ends[threadIndex]);
        }

        /// <summary>
        /// Moves every boid along its current direction, then resamples the bounds and the center
        /// for the next Update.
        /// </summary>
        private void Manager_ManagerJobEvent()
        {
            boids.Move();
            boids.UpdateBounds();
        }
    }

    internal class Flock
    {
        public Boid[] Boids;
        public BoundingBox Bounds;
        /// <summary>
        /// These static settings are shared by all Flock instances; DistanceSquared must be kept
        /// equal to Distance squared.
        /// </summary>
        public static double Distance = 50;
        public static double Inertia = 0.5;
        public static double Separation = 0.3;
        public static double Alignment = 0.5;
        public static double DistanceSquared = 2500;
        public static double StepLength = 1.0;
        public static int TrailCount = 0;
        public static double TrailSize = 1.0;
        /// <summary>
        /// Actual boid count, which can exceed the requested count because CreateBoids raises it to
        /// at least 100.
        /// </summary>
        public int Count;
        private Point3d center;

        public Flock(Box Box, int count)
        {
            Bounds = Box.BoundingBox;
            center = Bounds.Center;

            Boids = CreateBoids(count);
            Count = Boids.Length;
        }

        public void UpdateBounds()
        {
            UpdateBounds(Boids);
        }

        public void Update(int start, int end)
        {
            for (int i = start; i < end; i++)
            {
                var boid = Boids[i];
                boid.Update(this, center);
                if (TrailCount > 0) boid.UpdateTrail(TrailCount, TrailSize);
            }
        }

        public void Move()
        {
            foreach (var boid in Boids) boid.Move();
        }

        private Boid[] CreateBoids(int count)
        {
            var random = new Random();

            // The 100 minimum is needed by UpdateBounds, which samples 100 boids by index.
            if (count < 100) count = 100;
            var boids = new Boid[count];
            for (int i = 0; i < count; i++)
            {
                var u = random.NextDouble();
                var v = random.NextDouble();
                var w = random.NextDouble();

                var x = random.NextDouble() - 0.5;
                var y = random.NextDouble() - 0.5;
                var z = random.NextDouble() - 0.5;

                var location = Bounds.PointAt(u, v, w);
                // x and y span -1 to 1 while z spans -0.5 to 0.5, so starting headings lean toward
                // the horizontal.
                var dir = new Vector3d(x * 2, y * 2, z);
                var boid = new Boid(location, dir);
                // A random index, possibly its own, that the boid heads toward when it has no
                // other neighbour.
                boid.Target = random.Next(0, count);
                boids[i] = boid;
            }
            return boids;
        }

        /// <summary>
        /// Estimates the bounds and center from 100 evenly spaced boids: with 1000 boids the step
        /// is 10, so indices 0, 10, …, 990 are sampled and each adds one hundredth of its location
        /// to center.
        /// </summary>
        private void UpdateBounds(Boid[] list)
        {
            Bounds = BoundingBox.Empty;

            var step = list.Length * 0.01;
            center = Point3d.Origin;
            for (int i = 0; i < 100; i++)
            {
                var pt = list[(int)(i * step)].Location;
                center += pt * 0.01;
                Bounds.Union(pt);
            }
            var bbc = Bounds.Center;

            // Doubles the box about its center: a sampled span of 0..10 becomes -5..15, leaving
            // room for the unsampled boids.
            Bounds.Max = (Point3d)(2 * Bounds.Max - bbc);
            Bounds.Min = (Point3d)(2 * Bounds.Min - bbc);
        }
    }

    internal class Boid
    {
        public Point3d Location;
        public Vector3d Direction;
        public double Density;
        public Color BodyColor;
        public Point3d[] Trail;
        public Color[] TrailColors;
        public int Target;
        private readonly Random random;

        public Boid(Point3d location, Vector3d dir)
        {
            random = new Random();
            Location = location;

            // A zero vector cannot be unitized, so it falls back to the X axis.
            if (!dir.Unitize()) dir = Vector3d.XAxis;
            Direction = dir;

            Density = 0;
            BodyColor = Convert2(0);
        }

        /// <summary>
        /// EpsilonEquals compares each coordinate separately, so the neighbourhood is a cube of
        /// half-width Distance, and a boid always counts itself as a neighbour.
        /// </summary>
        private bool IsNeighbor(Boid v)
        {
            return Location.EpsilonEquals(v.Location, Flock.Distance);
        }

        public void Update(Flock flock, Point3d center)
        {
            var avgVector = Vector3d.Zero;
            double near2Center = 0;
            int avgCount = 0;
            foreach (var obj in flock.Boids)
            {
                if (!IsNeighbor(obj)) continue;

                if (Location.EpsilonEquals(obj.Location, Flock.Distance * 0.5)) near2Center++;
                // Counting stops at 201 neighbours; the 201st is counted but not averaged, which
                // caps the work in dense regions, so Density reaches 1 at 200.
                if (avgCount++ >= 200) break;

                // The weight is 1 at zero distance and 0 at Distance; in the cube corners it goes
                // negative, down to -2.
                var weight = 1 - obj.Location.DistanceToSquared(Location) / Flock.DistanceSquared;
                avgVector += obj.Direction * weight;
            }
            Density = Math.Min(1, avgCount / 200.0);
            near2Center = Math.Min(1, near2Center / 200.0);

            // The tenth power keeps most boids near the dark end: a density of 0.9 gives about
            // 0.35.
            BodyColor = Convert2(Math.Pow(Density, 10));

            Vector3d randomVector;
            if (Flock.Separation > 0)
            {
                randomVector = new Vector3d(2.0 * (random.NextDouble() - 0.5), 2.0 * (random.NextDouble() - 0.5),
                    random.NextDouble() - 0.5);
                randomVector.Unitize();
            }
            else
            {
                randomVector = Vector3d.Zero;
            }
            // avgCount includes the boid itself, so a value above 1 means at least one other
            // neighbour.
            if (avgCount > 1)
            {
                avgVector.Unitize();

                var vector2Center = center - Location;
                vector2Center.Unitize();

                // The center weight is (0.5 + 0.5·Alignment - near2Center)·Alignment: with
                // Alignment 0.6 and no close neighbours it is 0.48, and it turns negative, pushing
                // away from the center, once near2Center exceeds 0.8.
                Direction = avgVector * (1 - Flock.Inertia) + Direction * Flock.Inertia + vector2Center * (0.5 + Flock.Alignment * 0.5 - near2Center) * Flock.Alignment +
                      randomVector * Flock.Separation;
                Direction.Unitize();
            }
            else
            {
                // A boid with no other neighbour steers toward its Target boid, plus jitter.
                Direction = flock.Boids[Target].Location - Location;
                Direction.Unitize();
                Direction += randomVector * Flock.Separation;
                Direction.Unitize();
            }
        }

        public void Move()
        {
            Location += Direction * Flock.StepLength;
        }

        public void UpdateTrail(int count, double length)
        {
            // A new or resized trail starts collapsed at the current location, in the current body
            // colour.
            if (Trail == null || Trail.Length != count)
            {
                Trail = new Point3d[count];
                TrailColors = new Color[count];
                for (int i = 0; i < count; i++)
                {
                    Trail[i] = Location;
                    TrailColors[i] = BodyColor;
                }
            }

            // A point is recorded only after the boid has moved beyond length along some axis from
            // the newest point.
            if (!Location.EpsilonEquals(Trail[0], length))
            {
                for (int i = count - 1; i > 0; i--)
                {
                    Trail[i] = Trail[i - 1];
                    //color는 시간이 지나면서 점점 희미하게 보임
                    var r = (double)(count - i + 1) / count;
                    // r depends only on the slot index: with count 4, slots 1, 2 and 3 get alpha
                    // 255, 191 and 127, each keeping the RGB shifted in from the slot before.
                    TrailColors[i] = Convert2(r, TrailColors[i - 1]);
                }

                Trail[0] = Location;
                TrailColors[0] = BodyColor;
            }
        }

        /// <summary>
        /// Replaces only the alpha channel; 255·v must stay within 0..255, or Color.FromArgb
        /// throws.
        /// </summary>
        private Color Convert2(double v, Color c)
        {
            return Color.FromArgb((int)(255 * v), c);
        }

        /// <summary>
        /// Linear blend from (21, 83, 170) at v = 0 to (54, 191, 191) at v = 1; v = 0.5 gives (37,
        /// 137, 180).
        /// </summary>
        private Color Convert2(double v)
        {
            return Color.FromArgb((int)(54 * v + 21 * (1 - v)), (int)(191 * v + 83 * (1 - v)),
                (int)(191 * v + 170 * (1 - v)));
        }
    }
}
