/*
 * Wraps one tasklistxtask row linking a task list number to a task number, and exposes its ids and
 * sequence. The entry's kind comes from the low two bits of its flags column, and a task-list
 * entry with sequence -1 is the on-abort list.
 */
using System;

using FenteLor;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core
{
    internal class TaskListxTask: WFCoreDataObjectContainer<tasklistxtask>, ITaskListxTask
    {
        /// <summary>
        /// The low two bits hold a single type code rather than independent bits, and the value 0
        /// matches none of the three kinds.
        /// </summary>
        private enum Flags: long
        {
            Rule = 1L,
            Action = 2L,
            TaskList = 3L,

            TypeMask = 3L,
        }


        public TaskListxTask(string dataSourceName, tasklistxtask dbTaskListxTask):
            base(dataSourceName, dbTaskListxTask)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbTaskListxTask, nameof(dbTaskListxTask));
        }

        public long TaskListID
        {
            get { return dataObject.tasklistnum; }
        }

        public long TaskID
        {
            get { return dataObject.tasknum; }
        }

        public bool IsAction
        {
            // Masking drops higher bits, so flags 6 gives 6 & 3 = 2 and counts as an action.
            get { return (dataObject.flags & (long)Flags.TypeMask) == (long)Flags.Action; }
        }

        public bool IsRule
        {
            get { return (dataObject.flags & (long)Flags.TypeMask) == (long)Flags.Rule; }
        }

        public bool IsTaskList
        {
            get { return (dataObject.flags & (long)Flags.TypeMask) == (long)Flags.TaskList; }
        }

        public bool IsOnAbortTaskList
        {
            get
            {
                // A rule or action entry with sequence -1 still yields false.
                if (IsTaskList && (dataObject.seqnum == -1))
                {
                    return true;
                }

                return false;
            }
        }

        public long Sequence
        {
            get { return dataObject.seqnum; }
        }
    }
}
