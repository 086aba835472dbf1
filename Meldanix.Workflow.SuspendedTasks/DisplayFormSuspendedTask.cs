using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows an HTML form to the user and takes back the posted fields and keyword records.
    /// </summary>
    public class DisplayFormSuspendedTask : ISuspendedTask
    {
        public DisplayFormSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public virtual SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayForm; }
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
        /// The item whose values the form shows.
        /// </summary>
        public IWorkItem FormWorkItem { get; set; }

        /// <summary>
        /// The keyword types the form held before it was shown, to tell fields added on the form.
        /// </summary>
        public Meldanix.Common.Core.Keywords.KeywordTypeList KeywordTypesOnFormBeforeDisplay { get; set; }

        public ICoreObjectList<Meldanix.Keywords.IKeywordRecord> KeywordRecords { get; set; }

        /// <summary>
        /// The fields the user posted.
        /// </summary>
        public PostData PostData { get; set; }

        /// <summary>
        /// The related items still to be processed when the task suspended; the task resumes on the
        /// current one.
        /// </summary>
        public IRelatedWorkItemResults RelatedItems { get; set; }
    }
}
