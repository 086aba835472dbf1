/*
 * Event data pairing a workflow queue with a task list held as a Web API task, both fixed at
 * construction.
 */
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;

namespace Meldanix.Configuration.Repository.Events
{
    public class WebAPITaskEventArgs : EventArgs
    {
        #region Instance Variables

        private WFQueue _queue;
        /// <summary>
        /// Typed as a general WFTaskList; this class does nothing to check what kind of task list
        /// it holds.
        /// </summary>
        private WFTaskList _webAPITask;

        #endregion

        #region Constructor

        public WebAPITaskEventArgs(WFQueue queue, WFTaskList webAPITask)
        {
            _queue = queue;
            _webAPITask = webAPITask;
        }

        #endregion

        #region Properties

        public WFQueue Queue
        {
            get
            {
                return _queue;
            }
        }

        public WFTaskList WebAPITask
        {
            get
            {
                return _webAPITask;
            }
        }
        #endregion
    }
}
