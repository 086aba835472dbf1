/*
 * Event data pairing a workflow queue with a workflow transition. Both are stored at construction
 * and read back through Queue and Transition without checks.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class TransitionEventArgs : EventArgs
    {
        #region Instance Fields

        private WFQueue _queue;
        private WFTransition _transition;

        #endregion

        public TransitionEventArgs(WFQueue queue, WFTransition transition)
        {
            _queue = queue;
            _transition = transition;
        }

        public WFQueue Queue
        {
            get
            {
                return _queue;
            }
        }

        public WFTransition Transition
        {
            get
            {
                return _transition;
            }
        }
    }
}
