using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user re-index the document, and takes back how it is saved and its new keywords.
    /// </summary>
    public class ReindexDocumentSuspendedTask : ISuspendedTask, ISuspendedTaskSecurityClearances
    {
        public ReindexDocumentSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.ReindexDocument; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public bool ClearKeywords { get; set; }

        public bool ReplaceKeywords { get; set; }

        public bool AutoIndex { get; set; }

        public bool ResolveDocumentType { get; set; }

        public bool UseActiveKeywords { get; set; }

        public bool DisplayKeywordsReadOnly { get; set; }

        public bool DisplayDocumentTypeReadOnly { get; set; }

        public bool DoNotExpandAutofill { get; set; }

        public bool EnableReverseKeysetLookup { get; set; }

        public bool DoNotChangeDocumentType { get; set; }

        public bool SuppressPromptForAutofillInWFReIndex { get; set; }

        public long DefaultDocumentTypeGroupID { get; set; }

        public long DefaultDocumentTypeID { get; set; }

        /// <summary>
        /// A security override token for the client to use while it works on the task.
        /// </summary>
        public string SecurityToken { get; set; }

        /// <summary>
        /// How the user chose to save the re-indexed document.
        /// </summary>
        public ReindexRevisionStatus RevisionStatus { get; set; }

        public string RevisionComment { get; set; }

        /// <summary>
        /// The document type and date chosen for a separate new document.
        /// </summary>
        public long DocumentTypeID { get; set; }

        public DateTime? DocumentDate { get; set; }

        /// <summary>
        /// The existing document that the re-indexed one is saved onto.
        /// </summary>
        public long ParentDocumentID { get; set; }

        public ICoreObjectList<Meldanix.Keywords.IKeywordRecord> KeywordRecords { get; set; }

        /// <summary>
        /// The key of the restricted keyword data kept for the client, checked on resume.
        /// </summary>
        public string KeywordGUID { get; set; }

        /// <summary>
        /// The clearances that let the client reach the items of the task; none unless the task
        /// sets them.
        /// </summary>
        public IEnumerable<IWorkflowSecurityClearanceBroker> SecurityClearances { get; set; } = Enumerable.Empty<IWorkflowSecurityClearanceBroker>();
    }
}
