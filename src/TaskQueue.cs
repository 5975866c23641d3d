/*
 * Runs a producer/consumer queue. Any thread can post tasks; PostTask appends under a lock on the
 * list, drops the oldest entries once MaxTasks is exceeded, and signals an auto-reset event. Start
 * launches one background thread running TaskProcessor. That thread waits on the event in 500 ms
 * slices, swaps out the whole list under the same lock, and passes each task in order to the
 * ProcessTask subscribers. Any exception a subscriber throws goes to the HandleError subscribers.
 * Stop clears the active flag and joins the thread. Both subscriber lists are guarded by a lock on
 * the queue object itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Cursed
{
    public delegate void TaskQueueEventHandler<TaskType>(TaskType task);
    public delegate void TaskQueueErrorHandler(Exception ex);

    public class TaskQueue<TaskType>
    {
        string m_name;
        List<TaskType> m_taskQueue;
        AutoResetEvent m_taskEvent;
        Thread m_taskThread;
        /// <summary>
        /// Volatile so the worker sees Stop's write without taking a lock.
        /// </summary>
        volatile bool IsActive = false;
        /// <summary>
        /// Cap on queued tasks, counted after each add. With MaxTasks 0 or below, every post
        /// empties the list, including the task just added.
        /// </summary>
        public int MaxTasks;

        private TaskQueueEventHandler<TaskType> processTaskEvent;
        public event TaskQueueEventHandler<TaskType> ProcessTask
        {
            add { lock (this) { processTaskEvent += value; } }
            remove { lock (this) { processTaskEvent -= value; } }
        }

        private TaskQueueErrorHandler errorHandlerEvent;
        public event TaskQueueErrorHandler HandleError
        {
            add { lock (this) { errorHandlerEvent += value; } }
            remove { lock (this) { errorHandlerEvent -= value; } }
        }

        public TaskQueue()
        {
            m_name = "<no name>";
            m_taskQueue = new List<TaskType>();
            m_taskEvent = new AutoResetEvent(false);
            MaxTasks = int.MaxValue;
        }

        public TaskQueue(string taskQueueName)
        {
            m_name = taskQueueName;
            m_taskQueue = new List<TaskType>();
            m_taskEvent = new AutoResetEvent(false);
            MaxTasks = int.MaxValue;
        }

        /// <summary>
        /// This method will be called to add a task to the queue.
        /// </summary>
        /// <param name="task">The task.</param>
        public void PostTask(TaskType task)
        {
            lock (m_taskQueue)
            {
                m_taskQueue.Add(task);
                while (m_taskQueue.Count > MaxTasks) m_taskQueue.RemoveAt(0);
                // The event stays signalled until the worker's next WaitOne. Several posts before
                // the worker wakes give a single wake-up, but the snapshot below still collects
                // all of them.
                m_taskEvent.Set();
            }
        }

        /// <summary>
        /// This method is called on the owner thread to start processing tasks on a new thread.
        /// </summary>
        public void Start()
        {
            // Calling Start again while a thread exists does nothing. IsActive is set before the
            // thread starts so its first check does not return at once.
            if (m_taskThread == null)
            {
                m_taskThread = new Thread(TaskProcessor);
                IsActive = true;
                m_taskThread.IsBackground = true;
                m_taskThread.Name = m_name + "_Thread";
                m_taskThread.Start();
            }
        }

        public void Stop()
        {
            if (m_taskThread != null)
            {
                IsActive = false;
                // Can wait up to the 500 ms poll plus the handler running for the current task.
                m_taskThread.Join();
                m_taskThread = null;
            }
        }

        void TaskProcessor()
        {
            while (true)
            {
                if (!IsActive) return;

                // The timeout lets the loop recheck IsActive even when nothing is posted.
                if (!m_taskEvent.WaitOne(500, false))
                {
                    continue;
                }
                TaskType[] popped = null;
                lock (m_taskQueue)
                {
                    // Copies and clears under the lock so handlers run without holding it. Tasks
                    // posted meanwhile go into the emptied list and set the event again.
                    popped = m_taskQueue.ToArray();
                    m_taskQueue.Clear();
                }
                // With no ProcessTask subscriber, the popped batch is discarded.
                if (processTaskEvent != null)
                {
                    foreach (TaskType next in popped)
                    {
                        // After Stop, the rest of the popped batch is dropped, not requeued.
                        if (!IsActive)
                        {
                            break;
                        }
                        try
                        {
                            processTaskEvent(next);
                        }
                        catch (Exception ex)
                        {
                            // Exceptions never end the loop. With no HandleError subscriber they
                            // are swallowed.
                            if (errorHandlerEvent != null)
                            {
                                errorHandlerEvent(ex);
                            }
                        }
                    }
                }
            }
        }
    }
}
