using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user confirm the version the document is stamped with.
    /// </summary>
    public class StampVersionSuspendedTask : ISuspendedTask
    {
        public StampVersionSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.StampVersion; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public long RevisionNumber { get; set; }

        public long VersionNumber { get; set; }

        public long FileTypeID { get; set; }

        public string FileTypeName { get; set; }

        public long UserID { get; set; }

        public string UserName { get; set; }

        public DateTime ReleaseDate { get; set; }

        public string VersionName { get; set; }
    }
}
