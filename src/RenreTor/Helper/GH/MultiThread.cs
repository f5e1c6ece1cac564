/*
 * Runs one job in parallel on a set of worker threads, coordinated by a single manager thread that
 * repeatedly runs its own job and re-arms the workers. Each worker runs its job under a shared
 * reader lock when its pending flag is set, then flags the manager. The manager, under the
 * exclusive writer lock, checks the finish handler, runs its job and sets every worker flag again.
 * Begin starts the threads only when idle. Stop, the finish handler or the per-thread loop cap end
 * the run by setting finished, and each exiting loop decrements activeThreads.
 */
namespace RenreTor.Helper.GH {
    using System;
    using System.Linq;
    using System.Threading;
    
    
    public class MultiThread {
        
        /// <summary>
        /// True until Begin starts threads; Stop or a loop reaching maxLoops sets it back so Begin
        /// can start again.
        /// </summary>
        private bool idle = true;
        
        private readonly ReaderWriterLock rwLock = new ReaderWriterLock();
        
        /// <summary>
        /// The constructor replaces this initializer and clamps the count to at least 1.
        /// </summary>
        internal readonly int workerCount = 20;
        
        /// <summary>
        /// A worker runs maxLoops + 1 jobs before exiting; the manager, whose check follows its
        /// job, runs maxLoops + 2.
        /// </summary>
        internal long maxLoops = 10000;
        
        internal int loopPause = 40;
        
        /// <summary>
        /// One flag per worker; true means its job is due. The manager sets these and each worker
        /// clears its own.
        /// </summary>
        private bool[] workerPending;
        
        private bool managerPending;
        
        private bool finished = true;
        
        private double lastParameterSum;
        
        /// <summary>
        /// Set to workerCount + 1 at start; each loop decrements it once on exit, so zero means no
        /// thread is left.
        /// </summary>
        private int activeThreads;
        
        public MultiThread(int workerCount = 16, int loopPause = 40) {
            this.workerCount = System.Math.Max(workerCount, 1);
            this.loopPause = loopPause;
        }
        
        public event BeforeStartHandler BefordStartEvent;
        
        public event WorkerJobHandler WorkerJobEvent;
        
        public event ManagerJobHandler ManagerJobEvent;
        
        public event IsFinishHandler IsFinishEvent;
        
        public bool IsRunning {
            get {
                return !this.finished;
            }
        }
        
        /// <summary>
        /// Only the sum is compared, so (1, 2) followed by (2, 1) reports no change. A first call
        /// whose sum is 0 also returns false, because the stored sum starts at 0.
        /// </summary>
        public bool IsRegisterParameterChanged(params double[] parameters) {
            double sum = parameters.Sum();
            if ((sum != this.lastParameterSum)) {
                this.lastParameterSum = sum;
                return true;
            }
            return false;
        }
        
        private void RaiseBeforeStart() {
            if ((this.BefordStartEvent != null)) {
                this.BefordStartEvent();
            }
        }
        
        private void RunWorkerJob(int workerIndex) {
            this.WorkerJobEvent(workerIndex);
        }
        
        private void RunManagerJob() {
            this.ManagerJobEvent();
        }
        
        /// <summary>
        /// With no handler, the run ends only through Stop or the loop cap.
        /// </summary>
        private bool IsFinished() {
            if ((this.IsFinishEvent == null)) {
                return false;
            }
            return this.IsFinishEvent();
        }
        
        internal ReaderWriterLock GetLock() {
            return this.rwLock;
        }
        
        public void Begin() {
            if (this.idle) {
                this.idle = false;
                this.StartThreads();
            }
        }
        
        public void Stop() {
            if ((this.idle == false)) {
                this.idle = true;
                this.finished = true;
                // Blocks the caller until every worker and the manager have exited.
                while ((Thread.VolatileRead(ref this.activeThreads) > 0)) {
                    Thread.Sleep(this.loopPause);
                }
            }
        }
        
        private void StartThreads() {
            // Waits for threads from a previous run to exit before the shared flags are replaced.
            while ((Thread.VolatileRead(ref this.activeThreads) > 0)) {
                Thread.Sleep(this.loopPause);
            }
            this.RaiseBeforeStart();
            this.finished = false;
            // Counted before any thread starts, so a Stop call made now still waits for all of
            // them.
            this.activeThreads = (this.workerCount + 1);
            // Lets the manager job run once without waiting for a worker.
            this.managerPending = true;
            this.workerPending = new bool[this.workerCount];
            this.ResetWorkerFlags();
            Thread manager = new Thread(new ThreadStart(this.ManagerLoop));
            for (int i = 0; (i < this.workerCount); i++) {
                Thread thd = new Thread(new ParameterizedThreadStart(this.WorkerLoop));
                thd.Start(i);
            }
            manager.Start();
        }
        
        private void WorkerLoop(object state) {
            int index = ((int)(state));
            int n = 0;
            for (; true; ) {
                if (this.workerPending[index]) {
                    if ((n++ > this.maxLoops)) {
                        this.finished = true;
                        this.idle = true;
                        Interlocked.Decrement(ref this.activeThreads);
                        return;
                    }
                    try {
                        // Workers can hold the reader lock together but are excluded while the
                        // manager holds the writer lock.
                        this.GetLock().AcquireReaderLock(-1);
                        this.RunWorkerJob(index);
                        this.workerPending[index] = false;
                        this.managerPending = true;
                    }
                    finally {
                        this.GetLock().ReleaseReaderLock();
                    }
                }
                if (this.finished) {
                    Interlocked.Decrement(ref this.activeThreads);
                    return;
                }
                Thread.Sleep(this.loopPause);
            }
        }
        
        private void ManagerLoop() {
            int n = 0;
            for (; true; ) {
                if (this.managerPending) {
                    try {
                        this.GetLock().AcquireWriterLock(-1);
                        // The finish check comes before the manager job, so that job still runs
                        // once on the final pass.
                        if (this.IsFinished()) {
                            this.finished = true;
                        }
                        this.RunManagerJob();
                        this.managerPending = false;
                        // Re-arms every worker while the writer lock is still held, so no worker
                        // sees a half-set array.
                        this.ResetWorkerFlags();
                    }
                    finally {
                        this.GetLock().ReleaseWriterLock();
                    }
                    if ((n++ > this.maxLoops)) {
                        this.finished = true;
                        this.idle = true;
                        Interlocked.Decrement(ref this.activeThreads);
                        return;
                    }
                }
                if (this.finished) {
                    Interlocked.Decrement(ref this.activeThreads);
                    return;
                }
                Thread.Sleep(this.loopPause);
            }
        }
        
        private void ResetWorkerFlags() {
            for (int i = 0; (i < this.workerCount); i++) {
                this.workerPending[i] = true;
            }
        }
        
        public delegate void BeforeStartHandler();
        
        public delegate void WorkerJobHandler(int workerIndex);
        
        public delegate void ManagerJobHandler();
        
        public delegate bool IsFinishHandler();
    }
}
