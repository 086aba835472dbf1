/*
 * Event data pairing a workflow task list with one task item, both stored at construction and
 * exposed through getter-only properties.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Configuration.Repository.Items.Interfaces;

    public class TaskItemEventArgs : EventArgs
    {
        #region Instance Fields

        private WFTaskList _taskList;
        /// <summary>
        /// Typed as the ITaskItem interface, so handlers receive whatever concrete task item the
        /// raiser passed.
        /// </summary>
        private ITaskItem _taskItem;

        #endregion

        public TaskItemEventArgs(WFTaskList taskList, ITaskItem taskItem)
        {
            _taskList = taskList;
            _taskItem = taskItem;
        }

        public WFTaskList TaskList
        {
            get
            {
                return _taskList;
            }
        }

        public ITaskItem TaskItem
        {
            get
            {
                return _taskItem;
            }
        }
    }
}
