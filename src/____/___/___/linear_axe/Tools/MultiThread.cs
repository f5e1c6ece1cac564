/*
 * Runs a polling manager-and-worker loop on dedicated threads. Begin raises BefordStartEvent,
 * creates a fresh ReaderWriterLock, marks every worker slot pending, and starts
 * workerCount_internal worker threads plus one manager thread. A worker whose slot in state is set
 * runs WorkerJobEvent with its index under a reader lock, clears its slot and sets isPrepare. The
 * manager, seeing isPrepare, takes the writer lock, asks IsFinishEvent whether to stop, runs
 * ManagerJobEvent and marks every slot pending again. Threads sleep loopPause_internal ms between
 * polls and leave on IsStop, on a lock change, or after waitLoop_internal rounds.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Linq;
using System.Resources;

using System.Threading;
using TalvaRel.Minimal;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using static TalvaRel.norsaDex.Tools;

namespace TalvaRel.norsaDex
{
    /// <summary>
    /// 多线程处理器类，用于管理多个工作线程并发地处理任务。
    /// 灌输客户指定函数 WorkerJobEvent 的任务到统一调度
    /// 管理单元函数 ManagerJobEvent 为管理员 参数保持一致
    /// 全局判断回调函数 IsFinishEvent 为是否当前参数条件已完成 参数保持一致
    /// 返回布尔值 管理循环结束条件
    /// BeforeStartEvent 代表的事件将在线程启动前执行
    /// 队列。采用共用参数的管理者和工作模式。
    /// </summary>
    public class MultiThread
    {

        public delegate void BeforeStartHandler();
        /* 委托函数 BeforeStartHandler 线程开启前执行的函数，返回void */


        public event BeforeStartHandler BefordStartEvent;
        /// <summary>
        /// IsStop starts true, is cleared by Begin, and is set again by Stop or by the manager when
        /// IsFinishEvent returns true.
        /// </summary>
        public bool IsRunning => !IsStop;
        private bool IsStop = true;
        /// <summary>
        /// Receives the worker's slot index, 0 to workerCount_internal - 1, so a handler can split
        /// its work by index.
        /// </summary>
        public delegate void WorkerJobHandler(int workerIndex);
        /* 客户灌入的工作事件 客户发布的任务信息 WorkerJobHandler 工作线程 返回void */
        public event WorkerJobHandler WorkerJobEvent;
        public delegate void ManagerJobHandler();
        /* 统一的管理事件 需要发生的持续的管理事件 ManagerJobHandler 管理线程 返回void */
        public event ManagerJobHandler ManagerJobEvent;
        /// <summary>
        /// Returning true ends the run after the current manager pass.
        /// </summary>
        public delegate bool IsFinishHandler();
        /* 判断是否结束的事件 IsFinishHandler 判断线程 返回bool */
        public event IsFinishHandler IsFinishEvent;


        /// <summary>
        /// workerCount is clamped to at least 1; loopPause is used as given.
        /// </summary>
        public MultiThread(int workerCount = 16, int loopPause = 40)
        {
            workerCount_internal = Math.Max(workerCount, 1);/* 线工作程池维数 */
            loopPause_internal = loopPause;/* 尽可能减少资源占用 休眠时间ms */
        }
        
        /// <summary>
        /// Last sum seen by IsRegisterParameterChanged; it starts at 0, so a first call whose
        /// arguments sum to 0 reports no change.
        /// </summary>
        private double register = 0;
        /// <summary>
        /// Compares only the sum of the arguments: (1, 2) after (0) returns true and stores 3, then
        /// (2, 1) returns false because the sum is still 3.
        /// </summary>
        public bool IsRegisterParameterChanged(params double[] parameters)
        {
            double sum = parameters.Sum();
            if (sum != register)
            {
                register = sum;
                return true;
            }
            return false;
        }
        private void OnBeforeStart()
        {
            // Invoked without a null check, so Begin needs a BefordStartEvent handler; the same
            // holds for WorkerJobEvent and ManagerJobEvent below.
            BefordStartEvent.Invoke();
        }
        private void OnWorkerJob(int workerIndex)
        {
            WorkerJobEvent.Invoke(workerIndex);
        }
        private void OnManagerJob()
        {
            ManagerJobEvent.Invoke();
        }
        private bool CheckFinish()
        {
            // With no finish handler this check never ends the loop; only Stop or the retry limit
            // do.
            if (IsFinishEvent == null)
                return false;
            return IsFinishEvent.Invoke();
        }
        /// <summary>
        /// Makes Begin act only after construction or Stop, and Stop act only after Begin.
        /// </summary>
        private bool IsInit = true;
        /// <summary>
        /// Default value only; the constructor assigns it every time.
        /// </summary>
        internal readonly int workerCount_internal = 20;/* 线工作程池维数 */
        /// <summary>
        /// 一条工作线程在线程池中最多等待运行次数
        /// waitLoop_internal * loopPause_internal ms
        /// <para>在等待次数用尽的情况下终止线程循环，</para>
        /// <para>避免无尽等待</para>
        /// </summary>
        internal long waitLoop_internal = 10000;
        /// <summary>
        /// Also assigned by the constructor; it is the sleep in every poll of both loops, so it
        /// bounds how soon a pending slot or isPrepare is noticed.
        /// </summary>
        internal int loopPause_internal = 40;/* 尽可能减少资源占用 休眠时间ms */
        private bool IsMultiStart()
        {/* 主函数的初始化*/
            OnBeforeStart();
            // A new lock object for each run: threads from an earlier run compare their captured
            // lock with this property and exit once it differs.
            readerWriterLock = new ReaderWriterLock();/* 读写锁装载 */
            IsStop = false;
            // Starting with isPrepare true lets the manager make a pass as soon as it starts.
            isPrepare = true;// 管理线程

            // One pending flag per worker; MultiInit sets all of them so every worker has a job
            // waiting.
            state = new bool[workerCount_internal];// 工作线程
            MultiInit();/* 状态初始化*/


            ThreadStart threadStart = new ThreadStart(ManageCore);// 委托管理线程
            Thread managerThread = new Thread(threadStart);            // 建立管理线程
            // Workers start before the manager, and each receives its slot index as the thread
            // argument.
            for (int i = 0; i < workerCount_internal; i++)
            {
                ParameterizedThreadStart param = new ParameterizedThreadStart(MultiCore);// 委托工作线程
                Thread thread = new Thread(param);                    // 建立子线程
                thread.Start(i);                                      // 派生子线程
            }
            managerThread.Start(); // 开启管理员线程
            return true;
        }
        public void Begin()
        {
            if (IsInit)
            {/* 开始计算 */
                IsInit = false;
                IsMultiStart();
            }
        }
        public void Stop()
        {
            if (!IsInit)// 要停止的条件
            {/* 停止计算 */
                IsInit = true;
                IsStop = true;
                // Clearing the lock makes every loop condition false, so workers and manager exit
                // at their next poll even without reaching the IsStop check.
                readerWriterLock = null;
            }
        }
        private void MultiCore(object i)
        {/* 工作线程 */
            int index = (int)i;
            int waitRetry = 0;
            // Captured once; comparing it with the property detects Stop (null) or a newer Begin
            // (a different lock).
            ReaderWriterLock threadLock = readerWriterLock;
            while (threadLock != null && threadLock == readerWriterLock)
            {
                if (state[index])
                {
                    // Counts jobs run, not idle polls: with waitLoop_internal at 10000 a worker
                    // runs 10001 jobs and returns at its next pending one.
                    if (waitRetry++ > waitLoop_internal)
                        return;

                    try
                    {
                        // Reader locks let workers run their jobs together while keeping them out
                        // of the manager's writer-locked pass.
                        threadLock.AcquireReaderLock(-1); //申请读取锁
                        OnWorkerJob(index);
                        // Each finished job clears its own slot and raises isPrepare, which lets
                        // the manager take its next pass.
                        state[index] = false;// 标记当前工作单元已完成
                        isPrepare = true;
                    }
                    finally
                    {
                        threadLock.ReleaseReaderLock();
                    }
                }
                // Checked after the job, so a worker completes a job it has started before
                // leaving.
                if (IsStop)
                    return;

                Thread.Sleep(loopPause_internal);
            }
        }
        private void ManageCore()
        {
            int waitRetry = 0;
            ReaderWriterLock threadLock = readerWriterLock;
            while (threadLock != null && threadLock == readerWriterLock)
            {
                if (isPrepare)
                {
                    try
                    {
                        // The writer lock waits until no worker holds a reader lock, so the finish
                        // check, ManagerJobEvent and the re-marking of slots run with no worker
                        // job in progress.
                        threadLock.AcquireWriterLock(-1); //申请写入锁（线程独占 ， 可写可读）
                        // A true result stops all threads after this pass; ManagerJobEvent still
                        // runs once more below.
                        if (CheckFinish())
                        {/* 结束的条件 */
                            IsStop = true;
                        }

                        OnManagerJob();
                        isPrepare = false;
                        // Re-marks every slot pending, which starts the next round for all
                        // workers.
                        MultiInit();
                    }
                    finally
                    {
                        threadLock.ReleaseWriterLock();   //释放写入锁
                    }
                    // Counts manager passes: with waitLoop_internal at 10000 the manager returns
                    // after its 10002nd pass.
                    if (waitRetry++ > waitLoop_internal)
                        return;/* 发现等待时间太久，将结束退出 */
                }

                if (IsStop) // 跳出事件
                    return;
                Thread.Sleep(loopPause_internal);    // 添加等待，避免空转
            }
        }
        private void MultiInit()
        {
            for (int i = 0; i < workerCount_internal; i++)
                state[i] = true;
        }
        /// <summary>
        /// Set by finishing workers and cleared by the manager; it is the only signal that starts a
        /// manager pass.
        /// </summary>
        private bool isPrepare;
        internal ReaderWriterLock readerWriterLock { get; private set; }
        /// <summary>
        /// state[i] true means worker i has a job waiting; only worker i clears it, and only
        /// MultiInit sets it.
        /// </summary>
        private bool[] state;// 确保多线程不重复占有
    }
}
