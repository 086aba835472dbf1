using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user pick the first approvers (users and roles) of an approval process.
    /// </summary>
    public class AddFirstApproversSuspendedTask : ISuspendedTask
    {
        public AddFirstApproversSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.AddFirstApprovers; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// The users already assigned; the user's choice when the task resumes.
        /// </summary>
        public ICoreObjectList<Meldanix.IUserInfo> AssignedUsers { get; set; }

        /// <summary>
        /// The users that can still be picked.
        /// </summary>
        public ICoreObjectList<Meldanix.IUserInfo> AvailableUsers { get; set; }

        /// <summary>
        /// The roles already assigned; the user's choice when the task resumes.
        /// </summary>
        public ICoreObjectList<Meldanix.Workflow.WAM.IApprovalRole> AssignedRoles { get; set; }

        /// <summary>
        /// The roles that can still be picked.
        /// </summary>
        public ICoreObjectList<Meldanix.Workflow.WAM.IApprovalRole> AvailableRoles { get; set; }
    }
}
