/*
 * Runs a flocking simulation as a Grasshopper component with no outputs, drawing each boid in the
 * viewport as an arrow head with a trail of tail segments. SolveInstance reads the inputs, copies
 * the tuning values into static fields on BoidsSet, and then either starts the MultiThread driver
 * or stops it. While the driver runs, its start handler splits the boid indices into sixteen
 * contiguous ranges, the worker handler processes one range per index, and the end handler moves
 * the boids and prepares the next step. Each running solve sleeps briefly and expires itself, so
 * solving repeats for as long as Run stays true.
 */
using System;
using System.Threading;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TalvaRel.norsaDex;
using static TalvaRel.StringTable;
using System.Linq;

namespace TalvaRel.Fun
{
    public class Boids : GH_Component, GH.Util.IGH_InitCode
    {
        public ushort CategoryIndex => 0;

        #region Fields

        /// <summary>
        /// Number of index ranges the boids are split into, also passed to MultiThread. MT_Process
        /// indexes starts and ends with the worker index, so that index must stay below this count.
        /// </summary>
        private const int m_thread_num = 16;

        /// <summary>
        /// Squared neighbour distance, kept squared so DisplayBoids can compare it with
        /// DistanceToSquared without a square root. A distance of 20 gives 400.
        /// </summary>
        private double m_dist_thrd = 0;
        private MultiThread m_multithread;
        /// <summary>
        /// Filled by MTProcessStart: each range's end equals the next range's start, so together
        /// the ranges cover every index once.
        /// </summary>
        int[] starts;
        int[] ends;
        /// <summary>
        /// Null until a solve with Run false, or a Reset, builds the set.
        /// </summary>
        BoidsSet boids = null;

        #endregion

        #region Constructor

        public Boids() : base(bBoidsTitle, bBoidsTitle, bBoidsTitle, bComponentCategories, bDevTools)
        {
            // The handlers are attached once, here, so they are already in place whenever Begin is
            // called.
            m_multithread = new MultiThread(m_thread_num, 40);
            m_multithread.BefordStartEvent += MTProcessStart;
            m_multithread.WorkerJobEvent += MT_Process;
            m_multithread.ManagerJobEvent += MTProcessEnd;
        }

        #endregion

        #region Grasshopper GH_Component code

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter(bBoidsReset, bBoidsReset, bBoidsReset, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(bBoidsRun, bBoidsRun, bBoidsRun, GH_ParamAccess.item, false);
            pManager.AddBoxParameter(bBoidsBound, bBoidsBound, bBoidsBound, GH_ParamAccess.item, 
                new Box(Plane.WorldXY, new Point3d[] { Point3d.Origin, new Point3d(120, 120, 120) }));
            pManager.AddIntegerParameter(bAmountText, bAmountText, bAmountText, GH_ParamAccess.item, 1000);
            pManager.AddNumberParameter(bBoidsNeighbourDistance, bBoidsNeighbourDistance, bBoidsNeighbourDistance, 
                GH_ParamAccess.item, 20f);
            pManager.AddNumberParameter(bBoidsWeightDensity, bBoidsWeightDensity, bBoidsWeightDensity, 
                GH_ParamAccess.item, 0.5f);
            pManager.AddNumberParameter(bBoidsWeightInertia, bBoidsWeightInertia, bBoidsWeightInertia, 
                GH_ParamAccess.item, 0.2);
            pManager.AddNumberParameter(bBoidsWeightViscosity, bBoidsWeightViscosity, bBoidsWeightViscosity, 
                GH_ParamAccess.item, 0.6);
            pManager.AddNumberParameter(bBoidsWeightWander, bBoidsWeightWander, bBoidsWeightWander, 
                GH_ParamAccess.item, 0f);
            pManager.AddIntegerParameter(bBoidsTailsNum, bBoidsTailsNum, bBoidsTailsNum, GH_ParamAccess.item, 4);
            pManager.AddNumberParameter(bBoidsTailSpreadRatio, bBoidsTailSpreadRatio, bBoidsTailSpreadRatio, GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter(bBoidsArrowScale, bBoidsArrowScale, bBoidsArrowScale, GH_ParamAccess.item, 1.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool inReset = false;
            bool inRun = false;
            int inBoidsNum = 1000;
            Box inBoxBound = Box.Empty;
            double inNeighbourDist = 20f;
            double inWeightDensity = 0.5f;
            double inWeightInertia = 0.14;
            double inWeightViscosity = 0.6;
            int inTailsNum = 4;
            double inTailSpreadRatio = 0.5;
            double inWeightWander = 0;
            double inArrowScale = 1;

            //In Get data
            DA.GetData(0, ref inReset);
            DA.GetData(1, ref inRun);
            DA.GetData(2, ref inBoxBound);
            DA.GetData(3, ref inBoidsNum);

            DA.GetData(4, ref inNeighbourDist);
            DA.GetData(5, ref inWeightDensity);
            DA.GetData(6, ref inWeightInertia);
            DA.GetData(7, ref inWeightViscosity);
            DA.GetData(8, ref inWeightWander);
            DA.GetData(9, ref inTailsNum);
            DA.GetData(10, ref inTailSpreadRatio);
            DA.GetData(11, ref inArrowScale);

            m_dist_thrd = inNeighbourDist * inNeighbourDist;

            // Running needs an existing set. A first solve with Run true and no set falls to the
            // else branch, which builds the set and stops the driver, so the run starts on a later
            // solve.
            if (inRun && boids != null)
            {
                if (inReset && boids != null)
                {
                    // Reset while running stops the driver and rebuilds the set without calling
                    // ExpireSolution, so the animation halts until the component solves again.
                    m_multithread.Stop();
                    boids = new BoidsSet(inBoxBound, inBoidsNum);
                }
                else
                {
                    m_multithread.Begin();

                    // The static tuning fields are rewritten only when the driver reports a
                    // changed value, and the writes happen under the driver's lock.
                    if (m_multithread.IsRegisterParameterChanged( new double[] {
                        inTailsNum,                        
                        inTailSpreadRatio,
                        inArrowScale,
                        inNeighbourDist,
                        inNeighbourDist,
                        inWeightDensity,
                        inWeightInertia,
                        inWeightViscosity} ))
                    {
                        try
                        {
                            m_multithread.Locker().AcquireReaderLock(-1);

                            BoidsSet.bBoidsTailsNum = inTailsNum;
                            BoidsSet.bBoidsTailSpreadRatio = inTailSpreadRatio;
                            BoidsSet.bBoidsArrowScale = inArrowScale;
                            BoidsSet.bBoidsNeighbourDist = inNeighbourDist;
                            BoidsSet.bBoidsDist = inNeighbourDist * inNeighbourDist;
                            // Density is inverted here: a density weight of 0.5 gives a floor of
                            // 0.5, and 0.8 gives 0.2.
                            BoidsSet.bBoidsCohesionFloor = 1.0 - inWeightDensity;
                            BoidsSet.bWeightHeading = inWeightInertia;
                            BoidsSet.bWeightSeperate = inWeightViscosity;
                        }
                        finally
                        {
                            m_multithread.Locker().ReleaseReaderLock();
                        }
                    }

                    // ExpireSolution(true) schedules the next solve, so the component loops as an
                    // animation, paced by the 20 ms pause.
                    Thread.Sleep(20);
                    ExpireSolution(true);
                }
            }
            else
            {
                // These values are applied on every solve that is not running, so a paused set
                // previews the current tail and arrow settings.
                BoidsSet.bBoidsNeighbourDist = inNeighbourDist;
                BoidsSet.bBoidsDist = inNeighbourDist * inNeighbourDist;
                BoidsSet.bBoidsCohesionFloor = 1.0 - inWeightDensity;
                BoidsSet.bWeightHeading = inWeightInertia;
                BoidsSet.bWeightSeperate = inWeightViscosity;

                BoidsSet.bBoidsTailsNum = inTailsNum;
                BoidsSet.bBoidsTailSpreadRatio = inTailSpreadRatio;
                BoidsSet.bBoidsArrowScale = inArrowScale;

                // A new set is built on Reset or when none exists yet, and InitSolve prepares its
                // first step.
                if (inReset || boids == null)
                {
                    boids = new BoidsSet(inBoxBound, inBoidsNum);
                    boids.InitSolve();
                }

                m_multithread.Stop();
            }            
        }

        /// <summary>
        /// The box comes from the set's boundary so the viewport does not clip the boids. It is
        /// empty before any set exists.
        /// </summary>
        public override BoundingBox ClippingBox
        {
            get
            {
                if (boids != null)
                    return boids.boundary;
                else
                    return BoundingBox.Empty;
            }
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (boids != null)
            {

                // While the driver runs, drawing holds its lock so it does not read positions in
                // the middle of an update.
                if (m_multithread.IsRunning && m_multithread.Locker() != null)
                {
                    try
                    {
                        m_multithread.Locker().AcquireReaderLock(-1);
                        DisplayBoids(args);
                    }
                    finally
                    {
                        m_multithread.Locker().ReleaseReaderLock();
                    }
                }
                else
                {
                    DisplayBoids(args);
                }

            }
        }

        private void DisplayBoids(IGH_PreviewArgs args)
        {
            Point3d camPos = args.Viewport.CameraLocation;
            foreach (Boid item in boids.boids)
            {
                //Draw Boid
                double colorFactor = Math.Max(0.3, 1.0 - item.position.DistanceToSquared(camPos) / m_dist_thrd);
                // The arrow head is placed one velocity step ahead of the position and points
                // along the velocity.
                args.Display.DrawArrowHead(item.position + item.velocity, item.velocity, CalculateColor(item.SingleColor, colorFactor), 0, 3);

                //Draw Boid Tails
                int num = BoidsSet.bBoidsTailsNum;

                if (item.tailPositions != null)
                {
                    // Draws num - 1 segments joining consecutive tail points, using the static
                    // count, so tailPositions and tailColors need at least num entries. Each
                    // segment takes the colour of its later point.
                    for (int i = 1; i < num; i++)
                    {
                        args.Display.DrawLine(item.tailPositions[i - 1], item.tailPositions[i], CalculateColor(item.tailColors[i], colorFactor), 2);
                    }
                }
            }
        }

        Color CalculateColor(Color c, double c_factor)
        {
            // Scales each RGB channel by the factor. The three-argument FromArgb gives an opaque
            // colour, and a factor between 0.3 and 1 keeps every channel within 0 to 255.
            return Color.FromArgb((int)(c.R * c_factor), (int)(c.G * c_factor), (int)(c.B * c_factor));
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Boid;

        public override Guid ComponentGuid => new Guid(bComponentGUID);

        #endregion

        #region MultiThreading Delegate

        private void MTProcessStart()
        {
            starts = new int[m_thread_num];
            ends = new int[m_thread_num];
            // Integer division: 1000 boids give 62 per range, so ranges 0 to 14 cover 0 to 930 and
            // the last range takes 930 to 1000, which is 70 boids. With fewer than 16 boids,
            // per_num is 0 and all of them fall into the last range.
            int per_num = boids.num / m_thread_num;

            for (int i = 0; i < m_thread_num - 1; i++)
            {
                starts[i] = per_num * i;
                ends[i] = per_num * ( i + 1);
            }

            int lastIndex = m_thread_num - 1;
            starts[lastIndex] = per_num * lastIndex;
            ends[lastIndex] = boids.num;

            // The set is prepared for the step before any worker processes its range.
            boids.InitSolve();
        }
     
        private void MT_Process(int _index)
        {
            // Each worker touches only its own index range, so the workers do not share boid
            // indices.
            boids.Process(starts[_index], ends[_index]);
        }

        private void MTProcessEnd()
        {
            // Moves the boids to their computed positions, then prepares the set for the next
            // step.
            boids.UpdatePositions();
            boids.InitSolve();
        }

        #endregion
    }
}
