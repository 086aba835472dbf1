using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Asks the user a question with yes, no and cancel buttons.
    /// </summary>
    public class QuestionSuspendedTask : ISuspendedTask
    {
        public QuestionSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.Question; }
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

        public string Message { get; set; }

        public string YesButtonCaption { get; set; }

        public string NoButtonCaption { get; set; }

        public string CancelButtonCaption { get; set; }

        public bool IncludeCancelButton { get; set; }
    }
}
