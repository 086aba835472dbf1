/*
 * Event data pairing a lifecycle with a workflow queue.
 */
using Meldanix.Configuration.Repository.Items;
using System;

namespace Meldanix.Configuration.Repository.Events
{
    public class WFQueueEventArgs : EventArgs
    {
        /// <summary>
        /// Both fields are readonly, so unlike most event data here they cannot change, even inside
        /// the class, after construction.
        /// </summary>
        private readonly WFLifeCycle _lifeCycle;
        private readonly WFQueue _queue;

        public WFQueueEventArgs(WFLifeCycle lifeCycle, WFQueue queue)
        {
            _lifeCycle = lifeCycle;
            _queue = queue;
        }

        public WFLifeCycle LifeCycle
        {
            get
            {
                return _lifeCycle;
            }
        }

        public WFQueue Queue
        {
            get
            {
                return _queue;
            }
        }
    }
}
