using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user create a document from a document template in the client, and takes back the
    /// document created.
    /// </summary>
    public class CreateDocumentFromEDMDocumentTemplateSuspendedTask : ISuspendedTask
    {
        public CreateDocumentFromEDMDocumentTemplateSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.CreateDocumentFromEDMDocumentTemplate; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public long TemplateDocumentID { get; set; }

        public long DefaultDocumentTypeID { get; set; }

        public bool DisableDocumentTypeCombo { get; set; }

        /// <summary>
        /// The keyword records the new document starts with.
        /// </summary>
        public ICoreObjectList<Meldanix.Keywords.IKeywordRecord> KeywordRecords { get; set; }

        /// <summary>
        /// The document the client created; null when it returned none.
        /// </summary>
        public long? ImportedDocumentID { get; set; }
    }
}
