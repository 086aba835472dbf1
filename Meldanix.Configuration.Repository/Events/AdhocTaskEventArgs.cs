/*
 * Event data carrying a workflow queue and an ad hoc task list, both fixed at construction and
 * exposed through getter-only properties.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class AdhocTaskEventArgs : EventArgs
    {
        #region Instance Fields

        private WFQueue _queue;
        private WFTaskList _adhocTask;

        #endregion

        /// <summary>
        /// Neither argument is checked, so a null queue or task list reaches handlers as null.
        /// </summary>
        public AdhocTaskEventArgs(WFQueue queue, WFTaskList adhocTask)
        {
            _queue = queue;
            _adhocTask = adhocTask;
        }

        public WFQueue Queue
        {
            get
            {
                return _queue;
            }
        }

        public WFTaskList AdhocTask
        {
            get
            {
                return _adhocTask;
            }
        }
    }
}
