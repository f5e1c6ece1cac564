/*
 * Runs a crowd-movement simulation inside a box as a Grasshopper component and previews it as
 * arrow heads with fading trail lines. SolveInstance copies the inputs into static Crowd settings
 * and, while Run is true and a crowd already exists, keeps a MultiThread pool going and
 * re-triggers itself about every 20 ms. Before the pool starts, the agent indices are split into
 * one range per thread. Each worker updates its own range, and the manager job then moves every
 * agent and prepares the next step. Drawing takes the pool's reader lock while the pool is
 * running, so it does not read agents that are being moved.
 */
using RenreTor.Helper.GH;
using RenreTor.Midi;
using TalvaRel.Fun;
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Color = System.Drawing.Color;

namespace RenreTor.Fun
{
    /// <summary>
    /// Registers no outputs, so the simulation is visible only through the viewport preview.
    /// </summary>
    public class Boids : GH_Component, ICategoryIndexed
    {
        // multiThreads manager
        private const int numThreads = 16;
        // multi-thread vari
        private MultiThread multiThread;
        /// <summary>
        /// Stored squared, so Draw can compare it directly with squared camera distances.
        /// </summary>
        private double maxTrailsDist;
        /// <summary>
        /// Per-thread start and end indices into the crowd, rebuilt each time the pool is about to
        /// start.
        /// </summary>
        private int[] jobStart;
        private int[] jobEnd;
        /// <summary>
        /// Stays null until the first solve, and the preview and clipping box check for that.
        /// </summary>
        private Crowd boidsAgents;
        //interface
        public ushort CategoryIndex => 0;


        public Boids()
          : base("Boids", "Boids", "Boids", CategoryName.Name(), SubCategoryName.TOOL())
        {
            // The three handlers must be attached before Begin is called, because starting the
            // pool raises them.
            multiThread = new MultiThread(numThreads, 40);
            multiThread.WorkerJobEvent += MultiThread_WorkerJobEvent;
            multiThread.BefordStartEvent += MultiThread_BefordStartEvent;
            multiThread.ManagerJobEvent += MultiThread_ManagerJobEvent;
        }

        //GH
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Reset", "R", "重置数据", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Run", "Run", "真：开始按照params运动\n 假：不动， 步点关闭\n", GH_ParamAccess.item, false);
            pManager.AddBoxParameter("Box", "Box", "边界", GH_ParamAccess.item, Box.Empty); pManager[2].Optional = true;
            pManager.AddIntegerParameter("Num", "Num", "数量", GH_ParamAccess.item, 1000);
            pManager.AddNumberParameter("Speed", "Speed", "基础速度", GH_ParamAccess.item, 20);
            pManager.AddNumberParameter("Sight", "Sight", "视线，获取速度的参考范围半径", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Separation", "Separation", "分离力，距离平均值越大，让开的越好，值域（0-1）", GH_ParamAccess.item, 0.2);
            pManager.AddNumberParameter("Alignment", "Alignment", "协调力，值域（0-1）", GH_ParamAccess.item, 0.1);
            pManager.AddNumberParameter("Cohesion", "Cohesion", "要求中心力，值域（0-1）", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Trails", "Trails", "跟踪点数量", GH_ParamAccess.item, 4);
            pManager.AddNumberParameter("TrailsDist", "TrailsDist", "步点之间的最小距离", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("MiddleWeight", "MiddleWeight", "运动和步点的插值参数, 0为步点，1为真实点", GH_ParamAccess.item, 1);
        }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool reset = false;
            bool run = false;
            int num = 1000;
            Box bBox = Box.Empty;
            double speed = 20;
            double sight = 0.5;
            double separation = 0.14;
            double sail = 0.6;
            int trails = 4;
            double trailsDist = 0;
            double middleWeight = 0.5;
            double gravityWeight = 1;
            // Inputs are read by position, so each local holds whatever parameter sits at that
            // index, whatever its own name says.
            DA.GetData(0, ref reset);
            DA.GetData(1, ref run);
            DA.GetData(2, ref bBox);
            DA.GetData(3, ref num);
            DA.GetData(4, ref speed);
            DA.GetData(5, ref sight);
            DA.GetData(6, ref separation);
            DA.GetData(7, ref sail);
            DA.GetData(8, ref trailsDist);
            DA.GetData(9, ref trails);
            DA.GetData(10, ref middleWeight);
            DA.GetData(11, ref gravityWeight);
            // A missing optional box arrives as Box.Empty, which is invalid, and tiny boxes are
            // replaced too, so a 120-unit cube from the origin is always used in those cases.
            if (!bBox.IsValid || bBox.Volume <= 0.001)
            {
                bBox = new Box(Plane.WorldXY, new List<Point3d> { Point3d.Origin, new Point3d(120, 120, 120) });
            }
            // For example, a value of 0.5 gives 0.25.
            this.maxTrailsDist = trailsDist * trailsDist;
            // With Run on but no crowd yet, the else branch builds the crowd, and the threaded
            // path begins on the next solve.
            if (run && boidsAgents != null)
            {
                if (reset)
                {
                    // Rebuilding the crowd while threads are stopped keeps workers from using the
                    // old agent array, and with no ExpireSolution here the loop pauses until the
                    // next solve.
                    multiThread.Stop();
                    boidsAgents = new Crowd(bBox, num);
                }
                else
                {
                    multiThread.Begin();
                    //更多的参数有变化， 需要同时进入控制栏
                    if (multiThread.IsRegisterParameterChanged(trails, middleWeight, gravityWeight, speed, speed, sight, separation, sail))
                    {
                        // Settings are rewritten only when the registered values differ, and the
                        // shared lock is held so the change does not happen halfway through a
                        // step.
                        try
                        {
                            multiThread.GetLock().AcquireReaderLock(Timeout.Infinite);
                            Crowd.TraceCount = trails;
                            Crowd.TraceEpsilon = middleWeight;
                            Crowd.StepFactor = gravityWeight;
                            Crowd.NearDistance = speed;
                            Crowd.SquareNearDistance = speed * speed;
                            Crowd.KeepPreDirectionParameter = 1 - sight;
                            Crowd.RandomDirectionParameter = separation;
                            Crowd.CenterDirectionParameter = sail;
                        }
                        finally
                        {
                            multiThread.GetLock().ReleaseReaderLock();
                        }
                    }
                    // Sleeping and then expiring the solution makes SolveInstance run again, which
                    // is the animation loop while Run stays true.
                    Thread.Sleep(20);
                    ExpireSolution(true);
                }
            }
            else
            {
                // The threads are not stopped until the end of this branch, so these settings are
                // written before Stop.
                Crowd.NearDistance = speed;
                Crowd.SquareNearDistance = speed * speed;
                Crowd.KeepPreDirectionParameter = 1 - sight;
                Crowd.RandomDirectionParameter = separation;
                Crowd.CenterDirectionParameter = sail;
                Crowd.StepFactor = gravityWeight;
                Crowd.TraceCount = trails;
                Crowd.TraceEpsilon = middleWeight;
                if (reset || boidsAgents == null)
                {
                    boidsAgents = new Crowd(bBox, num);
                    // PreMove prepares the new crowd before its first step.
                    boidsAgents.PreMove();
                }
                multiThread.Stop();
            }
        }
        /// <summary>
        /// Using the crowd's box keeps the preview from being clipped away.
        /// </summary>
        public override BoundingBox ClippingBox => boidsAgents != null ? boidsAgents.box : BoundingBox.Empty;

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (boidsAgents != null)
            {
                // The lock is taken only while workers may be changing agents. Otherwise Draw
                // reads them directly.
                if (multiThread.IsRunning)
                {
                    try
                    {
                        multiThread.GetLock().AcquireReaderLock(Timeout.Infinite);
                        Draw(args);
                    }
                    finally
                    {
                        multiThread.GetLock().ReleaseReaderLock();
                    }
                }
                else Draw(args);
            }
        }

        /// <summary>
        /// 画图
        /// </summary>
        /// <param name="args"></param>
        void Draw(IGH_PreviewArgs args)
        {
            var camPos = args.Viewport.CameraLocation;
            foreach (Bird b in boidsAgents.birds)
            {
                // Brightness falls with squared camera distance but never below 0.3. For example,
                // with maxTrailsDist 100 and a squared distance of 50, the factor is 0.5.
                double factors = Math.Max(0.3, 1 - b.location.DistanceToSquared(camPos) / maxTrailsDist);
                args.Display.DrawArrowHead(b.location + b.direction, b.direction, FadeColor(b.color, factors), 0, 3);
                int trails = Crowd.TraceCount;
                //绘制历史路径的方式是绘制一个又一个点，这样可以限定每个部分的显示颜色
                if (b.traces != null)
                {
                    // Draws the segments between consecutive trace points, limited by both
                    // TraceCount and the array length, each colored by the later point's trace
                    // color.
                    for (int i = 1; i < trails && i < b.traces.Length; i++)
                    {
                        args.Display.DrawLine(b.traces[i - 1], b.traces[i], FadeColor(b.tracesColor[i], factors), 2);
                    }
                }
            }
        }
        /// <summary>
        /// Scales each RGB channel. For example, (200,100,50) at 0.5 gives (100,50,25), and alpha
        /// is not carried over.
        /// </summary>
        Color FadeColor(System.Drawing.Color rgb, double factor)
        {
            return Color.FromArgb((int)(rgb.R * factor), (int)(rgb.G * factor), (int)(rgb.B * factor));
        }
        protected override Bitmap Icon => Resourcer.MinmalSurfIcon;
        public override Guid ComponentGuid => new Guid(GuidKeeper.Boids);


        /// <summary>
        /// 将source分为 numThreads 份 
        /// </summary>
        private void MultiThread_BefordStartEvent()
        {
            jobStart = new int[numThreads];
            jobEnd = new int[numThreads];
            // Integer division, so the last range takes the remainder. With 1000 agents, interval
            // is 62, the first 15 ranges end at 930, and the last range covers 930 to 1000. With
            // fewer than 16 agents, every range but the last is empty.
            int interval = boidsAgents.Count / numThreads;
            for (int f = 0; f < numThreads - 1; f++)
            {
               jobStart[f] = interval * f;
               jobEnd[f] = interval * (f + 1);
            }
            int lastF = numThreads - 1;
            jobStart[lastF] = interval * lastF;
            jobEnd[lastF] = boidsAgents.Count;
            // PreMove runs once here so that the first worker pass has prepared data.
            boidsAgents.PreMove();
        }

        private void MultiThread_WorkerJobEvent(int tid)
        {
            // Each worker touches only its half-open range, so ranges never overlap.
            boidsAgents.UpdateStep(jobStart[tid], jobEnd[tid]);
        }
        private void MultiThread_ManagerJobEvent()
        {
            // Applies the step the workers computed, then prepares the data for the next round.
            boidsAgents.MoveStep();
            boidsAgents.PreMove();
        }

    }
}
