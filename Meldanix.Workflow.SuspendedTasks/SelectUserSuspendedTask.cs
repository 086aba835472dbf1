using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user pick a user or a member of a group.
    /// </summary>
    public class SelectUserSuspendedTask : ISuspendedTask
    {
        public SelectUserSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.SelectUser; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// What the members listed are; the numbers follow the queue's load balance member type.
        /// </summary>
        public enum SelectMemberType
        {
            None = 0,
            User = 1,
            UserGroup = 2,
            Role = 3,
        }

        /// <summary>
        /// The form shown.
        /// </summary>
        public string HTML { get; set; }

        public string Instructions { get; set; }

        public SelectMemberType MemberType { get; set; }

        /// <summary>
        /// The members that can be picked.
        /// </summary>
        public IEnumerable<Meldanix.Workflow.Shared.IDNamePair> IdAndNames { get; set; }

        public bool UseRealNames { get; set; }

        /// <summary>
        /// The ID the user picked.
        /// </summary>
        public long SelectedID { get; set; }
    }
}
