/*
 * Carries the data for an event raised after a timer has processed documents: the session, the
 * timer, the queue, the work item and the number of items processed. The constructor stores each
 * value once, and read-only properties return it, so the values cannot change after the event is
 * raised.
 */
using System;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Timers
{
    internal class DocumentsProcessedEventArgs : EventArgs
    {
        private Timer _timer;
        private IQueue _queue;
        private IWorkItem _workItem;
        /// <summary>
        /// The zero initializer is always replaced by the constructor argument, because the
        /// constructor is the only way to create the object.
        /// </summary>
        private long _itemsProcessedCount = 0;
        private Meldanix.Core.Session _session;

        internal DocumentsProcessedEventArgs(Meldanix.Core.Session session, Timer timer, IQueue queue, IWorkItem workitem, long itemsProcessedCount) : base()
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(timer);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(workitem);
            Guard.DoNotVerify(itemsProcessedCount);

            _session = session;
            _timer = timer;
            _queue = queue;
            _workItem = workitem;
            _itemsProcessedCount = itemsProcessedCount;
        }

        public Meldanix.Core.Session Session
        {
            get { return _session; }
        }

        public Timer Timer
        {
            get { return _timer; }
        }

        public IQueue Queue
        {
            get { return _queue; }
        }

        public IWorkItem WorkItem
        {
            get { return _workItem; }
        }

        public long ItemsProcessedCount
        {
            get { return _itemsProcessedCount; }
        }
    }
}
