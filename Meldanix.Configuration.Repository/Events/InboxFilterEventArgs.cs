/*
 * Event data for an inbox filter on a workflow queue. The constructor takes both the queue and the
 * filter, and handlers read the filter through Filter.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class InboxFilterEventArgs : EventArgs
    {
        #region Instance Fields

        private WFQueue _queue;
        private RepositoryItem _filter;

        #endregion

        public InboxFilterEventArgs(WFQueue queue, RepositoryItem filter)
        {
            _queue = queue;
            _filter = filter;
        }

        public RepositoryItem Filter
        {
            get
            {
                return _filter;
            }
        }
    }
}
