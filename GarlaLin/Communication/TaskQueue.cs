/*
 * Runs submitted actions either one at a time on a dedicated thread or on the .NET thread pool,
 * chosen by IsExecutionMonoThreaded at each AddTask call. In the single-thread mode, AddTask
 * enqueues under a lock and signals an auto-reset event; the worker drains the queue, then waits
 * on the event for up to a second. Dispose sets a flag and wakes the worker, which stops after one
 * last drain. Failing actions are logged in both modes and do not stop later ones.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Norrizo.Tools.Common;

namespace GarlaLin.Communication
{
    public class TaskQueue : IDisposable
    {
        private Thread workerThread = null;
        private bool isDisposed = false;
        public bool IsExecutionMonoThreaded { get; set; }
        private object locker = new object();
        private  Queue<Action> monoThreadQueue = new Queue<Action>();

        private EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
        
        public TaskQueue()
        {
            // The worker thread starts in both modes; being a background thread, it does not keep
            // the process alive.
            workerThread = new Thread(workerThreadStart);
            workerThread.Name = "TaskQueue.workerThread";
            workerThread.IsBackground = true;
            workerThread.Start();

            int TaskQueueThreadCount = AppSettingTools.GetInt("TaskQueueThreadCount", 0);
            if (TaskQueueThreadCount > 0)
            {
                // Max and min are set twice because SetMaxThreads refuses a value below the
                // current minimum and SetMinThreads refuses one above the current maximum; the
                // second pair succeeds whichever limit blocked the first.
                ThreadPool.SetMaxThreads(TaskQueueThreadCount, TaskQueueThreadCount);
                ThreadPool.SetMinThreads(TaskQueueThreadCount, TaskQueueThreadCount);
                ThreadPool.SetMaxThreads(TaskQueueThreadCount, TaskQueueThreadCount);
                ThreadPool.SetMinThreads(TaskQueueThreadCount, TaskQueueThreadCount);
            }
            int workerThreads, completionPortThreads;

            ThreadPool.GetMaxThreads(out workerThreads, out completionPortThreads);

            string message ="ThreadPool.Max.workerThread = " + workerThreads.ToString()
                     + ", ThreadPool.Max.completionPortThreads=" + completionPortThreads.ToString();

            ThreadPool.GetMinThreads(out workerThreads, out completionPortThreads);

            message += "\nThreadPool.Min.workerThread = " + workerThreads.ToString()
                     + ", ThreadPool.Min.completionPortThreads=" + completionPortThreads.ToString();

            Log.Info("TaskQueue started", message);
        }



        public void AddTask(Action methodHandler)
        {
            if (IsExecutionMonoThreaded)
            {
                lock (locker)
                {
                    monoThreadQueue.Enqueue(methodHandler);
                }
                // Signalled outside the lock; without the signal the task would still run, but
                // only once the worker's one-second wait ends.
                eventWaitHandle.Set();
            }
            else
            {
                // A failing pool task is logged, as in the worker loop.
                ThreadPool.QueueUserWorkItem((o) => { try { methodHandler(); } catch (Exception e) { Log.Error(e); } });
            }
        }

        /// <summary>
        /// A null action enqueued by AddTask comes back as null too and ends the current drain
        /// early; tasks behind it run on the next wake-up.
        /// </summary>
        private Action pop()
        {
            lock (locker)
            {
                if (monoThreadQueue.Count == 0)
                {
                    return null;
                }
                return monoThreadQueue.Dequeue();
            }
        }

        private void workerThreadStart()
        {
            // The flag is read before each drain, so the tasks queued before Dispose still run.
            bool disposed = false;
            while (!disposed)
            {
                disposed = isDisposed;
                Action methodHandler;
                while ((methodHandler= pop()) != null)
                {
                    try
                    {
                        methodHandler.Invoke();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                    }
                }
                // The timeout lets the worker recheck the queue and the disposed flag even when no
                // signal arrives.
                eventWaitHandle.WaitOne(TimeSpan.FromSeconds(1));
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            isDisposed = true;
            eventWaitHandle.Set();
        }

        #endregion
    }
}
