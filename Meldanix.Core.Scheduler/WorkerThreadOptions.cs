/*
 * Holds the state for one scheduler job: the job itself, a thread ID, an AutoResetEvent created
 * unsignaled, and a settable Aborting flag that other code can read and change.
 */
using System.Threading;

using Meldanix.Types;

namespace Meldanix.Core.Scheduler
{
    internal class WorkerThreadOptions
    {
        private readonly SchedulerJob _job;
        /// <summary>
        /// The only constructor always overwrites this with its threadid argument, so ThreadID
        /// reports the value that was passed in.
        /// </summary>
        private readonly long _threadID = Thread.CurrentThread.ManagedThreadId;
        /// <summary>
        /// Each Set releases a single waiting thread, then the event resets itself.
        /// </summary>
        private readonly AutoResetEvent _autoResetEvent = new AutoResetEvent(false);
        private bool _aborting;

        public WorkerThreadOptions(SchedulerJob job, long threadid)
        {
            Guard.VerifyArgumentNotNull(job, "job");
            _job = job;
            _threadID = threadid;
        }

        internal SchedulerJob SchedulerJob
        {
            get { return _job; }
        }

        public long ThreadID
        {
            get { return _threadID; }
        }

        public AutoResetEvent AutoResetEvent
        {
            get { return _autoResetEvent; }
        }

        public bool Aborting
        {
            get { return _aborting; }
            set { _aborting = value; }
        }
    }
}
