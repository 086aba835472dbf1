using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Has the client compose a document from a template and archive it.
    /// </summary>
    public class ComposeDocumentSuspendedTask : ISuspendedTask
    {
        public ComposeDocumentSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.ComposeDocument; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public string AccessToken { get; set; }

        public bool IsImage { get; set; }

        public bool ForcePreview { get; set; }

        public bool InheritKeywords { get; set; }

        public bool ForceDocumentType { get; set; }

        public bool DisableImportDialog { get; set; }

        public bool ViewAfterArchiving { get; set; }

        public bool Interactive { get; set; }

        public bool OverrideTemplateOptions { get; set; }

        public bool UseBatchServices { get; set; }

        public bool Synchronous { get; set; }

        public bool LegacyTemplates { get; set; }

        public bool WorkItemSupportsKeywords { get; set; }

        /// <summary>
        /// Set for work items other than documents.
        /// </summary>
        public long ObjectID { get; set; }

        public long DCTemplateID { get; set; }

        public long DocumentTypeID { get; set; }

        public long LifeCycleID { get; set; }

        public PropertyBagType PropertyBagType { get; set; }

        /// <summary>
        /// The scoped property bag, as XML.
        /// </summary>
        public string ScopedPropertyBag { get; set; }

        /// <summary>
        /// The document the client archived.
        /// </summary>
        public long ImportedDocumentID { get; set; }
    }
}
