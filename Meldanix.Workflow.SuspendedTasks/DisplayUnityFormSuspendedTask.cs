using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows a Unity form to the user (a new form, or a form instance of the item) and takes back
    /// the submitted form data.
    /// </summary>
    public class DisplayUnityFormSuspendedTask : ISuspendedTask, ISuspendedTaskSecurityClearances
    {
        public DisplayUnityFormSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayUnityForm; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public bool AllowDiscardAndCancel { get; set; }

        public bool AllowDiscardAndContinue { get; set; }

        public string LanguageID { get; set; }

        public long FormID { get; set; }

        public string InstanceID { get; set; }

        public long RevisionNumber { get; set; }

        /// <summary>
        /// The form data the user submitted (XML).
        /// </summary>
        public string SubmittedData { get; set; }

        /// <summary>
        /// Set when the user cancelled at least one form.
        /// </summary>
        public bool CancelPressed { get; set; }

        public long DocumentID { get; set; }

        public bool DocumentLockAquired { get; set; }

        public string WorkflowGuidLock { get; set; }

        /// <summary>
        /// The documents shown with the form; the client returns the list it ends with.
        /// </summary>
        public IEnumerable<IWorkItem> Documents { get; set; } = Enumerable.Empty<IWorkItem>();

        /// <summary>
        /// The related items still to be processed when the task suspended; the task resumes on the
        /// current one.
        /// </summary>
        public IRelatedWorkItemResults RelatedItems { get; set; }

        /// <summary>
        /// The clearances that let the client reach the items of the task; none unless the task
        /// sets them.
        /// </summary>
        public IEnumerable<IWorkflowSecurityClearanceBroker> SecurityClearances { get; set; } = Enumerable.Empty<IWorkflowSecurityClearanceBroker>();
    }
}
