using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows a new electronic form to the user and takes back the form created.
    /// </summary>
    public class CreateEFormSuspendedTask : ISuspendedTask
    {
        public CreateEFormSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.CreateEForm; }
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
        /// The keyword records the new form inherits that the form itself does not show.
        /// </summary>
        public IEnumerable<Meldanix.Keywords.IKeywordRecord> KeywordRecordsExcludingKeywordsOnEForm { get; set; }

        /// <summary>
        /// The keywords the form shows.
        /// </summary>
        public IEnumerable<Meldanix.Keywords.IKeyword> KeywordsOnEForm { get; set; }

        public Meldanix.IDocumentType EFormDocumentType { get; set; }

        /// <summary>
        /// The document ID of the form created.
        /// </summary>
        public long NewEFormID { get; set; }

        public ICoreObjectList<Meldanix.Keywords.IKeywordRecord> KeywordRecords { get; set; }

        /// <summary>
        /// The fields the user posted.
        /// </summary>
        public PostData PostData { get; set; }
    }
}
