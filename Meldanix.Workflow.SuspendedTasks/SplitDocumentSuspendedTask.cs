using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user split pages of the document into new documents in the client.
    /// </summary>
    public class SplitDocumentSuspendedTask : ISuspendedTask, ISuspendedTaskSecurityClearances
    {
        public SplitDocumentSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.SplitDocument; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public bool DeleteCopiedPagesFromSource { get; set; }

        public bool AllowModifyKeywords { get; set; }

        public bool InheritNotes { get; set; }

        public bool InitiateWorkflow { get; set; }

        public long RenditionID { get; set; }

        public long BatchID { get; set; }

        /// <summary>
        /// A security override token for the client to use while it works on the task.
        /// </summary>
        public string SecurityToken { get; set; }

        /// <summary>
        /// Set when the client leaves the split to the server with the values below.
        /// </summary>
        public bool SplitByCore { get; set; }

        public bool UseClientDocumentSeparator { get; set; }

        /// <summary>
        /// The documents the client made.
        /// </summary>
        public IEnumerable<long> NewDocumentIDs { get; set; }

        public long SplitDocumentTypeID { get; set; }

        public DateTime? SplitDocumentDate { get; set; }

        /// <summary>
        /// The pages of the new document, one-based (such as "1-3,5").
        /// </summary>
        public string PageRanges { get; set; }

        public bool DeleteFromSource { get; set; }

        public ICoreObjectList<Meldanix.Keywords.IKeywordRecord> KeywordRecords { get; set; }

        public string KeywordGUID { get; set; }

        /// <summary>
        /// The clearances that let the client reach the items of the task; none unless the task
        /// sets them.
        /// </summary>
        public IEnumerable<IWorkflowSecurityClearanceBroker> SecurityClearances { get; set; } = Enumerable.Empty<IWorkflowSecurityClearanceBroker>();
    }
}
