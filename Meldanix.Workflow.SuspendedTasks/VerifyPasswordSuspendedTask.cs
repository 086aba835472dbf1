using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Asks the user for the password before the task list goes on.
    /// </summary>
    public class VerifyPasswordSuspendedTask : ISuspendedTask
    {
        public VerifyPasswordSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.VerifyPassword; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// The form shown.
        /// </summary>
        public string HTML { get; set; }

        /// <summary>
        /// Whether a password was already refused.
        /// </summary>
        public bool RetryingPassword { get; set; }

        public string Password { get; set; }

        public string PasswordEquivalent { get; set; }
    }
}
