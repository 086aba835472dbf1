/*
 * Event data pairing a workflow queue with a workflow timer. Both are set once in the constructor
 * and exposed read-only to handlers.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class TimerEventArgs : EventArgs
    {
        #region Instance Fields

        private WFQueue _queue;
        private WFTimer _timer;

        #endregion

        public TimerEventArgs(WFQueue queue, WFTimer timer)
        {
            _queue = queue;
            _timer = timer;
        }

        public WFQueue Queue
        {
            get
            {
                return _queue;
            }
        }

        public WFTimer Timer
        {
            get
            {
                return _timer;
            }
        }
    }
}
