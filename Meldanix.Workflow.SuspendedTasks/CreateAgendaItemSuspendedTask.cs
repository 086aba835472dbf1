using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows the agenda item form to the user and takes back the values entered.
    /// </summary>
    public class CreateAgendaItemSuspendedTask : ISuspendedTask
    {
        public CreateAgendaItemSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.CreateAgendaItem; }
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

        public long AgendaItemID { get; set; }

        public long AgendaItemTypeID { get; set; }

        public long MeetingTypeID { get; set; }

        public string AgendaTitle { get; set; }

        public long ClosedSession { get; set; }

        public long Status { get; set; }

        public long Submitter { get; set; }

        public long TargetMeeting { get; set; }

        public string AMNumber { get; set; }

        public string Minutes { get; set; }
    }
}
