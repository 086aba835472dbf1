using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Has the client generate a document packet from a template.
    /// </summary>
    public class GenerateDocumentPacketSuspendedTask : ISuspendedTask
    {
        public GenerateDocumentPacketSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.GenerateDocumentPacket; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// The packet template model.
        /// </summary>
        public object TemplateModel { get; set; }

        public string PrimaryDocumentName { get; set; }

        public bool OverrideKeywords { get; set; }

        public long PrimaryDocumentID { get; set; }

        public string AccessToken { get; set; }

        /// <summary>
        /// Sent only when keywords are overridden.
        /// </summary>
        public Meldanix.Types.ElementList KeywordValues { get; set; }

        public string KeywordValuesCacheGuid { get; set; }

        /// <summary>
        /// The packet document generated.
        /// </summary>
        public long PacketDocumentHandle { get; set; }
    }
}
