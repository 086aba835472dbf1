using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Has the client set the folder and template of the item without refreshing it.
    /// </summary>
    public class SetFolderAndTemplateNoRefreshSuspendedTask : ISuspendedTask
    {
        public SetFolderAndTemplateNoRefreshSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.SetFolderAndTemplateNoRefresh; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// Whether PortfolioTypeID is sent instead of FolderTypeID.
        /// </summary>
        public bool UsePortfolioType { get; set; }

        public long PortfolioTypeID { get; set; }

        public long FolderTypeID { get; set; }

        public long FolderTemplateID { get; set; }
    }
}
