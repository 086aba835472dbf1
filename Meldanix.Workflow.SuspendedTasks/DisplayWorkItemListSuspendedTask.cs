using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows a list of related items and takes back those the user selected.
    /// </summary>
    public class DisplayWorkItemListSuspendedTask : ISuspendedTask
    {
        public DisplayWorkItemListSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayWorkItemList; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// The related items still to be processed when the task suspended; the task resumes on the
        /// current one.
        /// </summary>
        public IRelatedWorkItemResults RelatedItems { get; set; }

        /// <summary>
        /// The IDs of the items listed.
        /// </summary>
        public IEnumerable<WorkItemID> RelatedItemIDs { get; set; }

        /// <summary>
        /// The items the user selected.
        /// </summary>
        public IEnumerable<IWorkItem> SelectedItems { get; set; }
    }
}
