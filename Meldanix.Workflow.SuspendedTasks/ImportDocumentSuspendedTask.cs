using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user import a document in the client, and takes back the imported documents.
    /// </summary>
    public class ImportDocumentSuspendedTask : ISuspendedTask
    {
        public ImportDocumentSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.ImportDocument; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public long DefaultDocumentTypeID { get; set; }

        public IDocumentType DisplayedDocumentType { get; set; }

        /// <summary>
        /// The document type of a WorkView object source; 0 for none.
        /// </summary>
        public long WorkViewDocumentTypeID { get; set; }

        public bool DisableKeywords { get; set; }

        public bool DisableInitiateWorkflowCheckBox { get; set; }

        public bool DisableDocumentTypeCombo { get; set; }

        public bool DisableFileTypeCombo { get; set; }

        /// <summary>
        /// Whether initiating workflow starts checked; null for no default.
        /// </summary>
        public bool? DefaultInitiateWorkflow { get; set; }

        public ICoreObjectList<Meldanix.Keywords.IKeywordRecord> KeywordRecords { get; set; }

        /// <summary>
        /// A security override token for the client to use while it works on the task.
        /// </summary>
        public string SecurityToken { get; set; }

        /// <summary>
        /// Set when the import starts from a WorkView object (class and object).
        /// </summary>
        public bool IsSourceWorviewObject { get; set; }

        public long ClassID { get; set; }

        public long ObjectID { get; set; }

        public bool SuppressWVKeywordUpdates { get; set; }

        /// <summary>
        /// The document imported; 0 when the client returned a list.
        /// </summary>
        public long ImportedDocumentID { get; set; }

        /// <summary>
        /// The documents imported.
        /// </summary>
        public IEnumerable<long> ImportedDocumentIDs { get; set; }
    }
}
