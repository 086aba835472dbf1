/*
 * Event data carrying a single workflow task list, stored in the constructor and read through
 * TaskList; a null list is passed through unchanged.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class TaskListEventArgs : EventArgs
    {
        #region Instance Fields

        private WFTaskList _taskList;

        #endregion

        public TaskListEventArgs(WFTaskList taskList)
        {
            _taskList = taskList;
        }

        public WFTaskList TaskList
        {
            get
            {
                return _taskList;
            }
        }
    }
}
