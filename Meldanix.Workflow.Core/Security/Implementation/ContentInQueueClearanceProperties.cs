/*
 * Captures a content item's ID and type together with the ID and IsUnityLifeCycle flag of a queue,
 * both read once at construction, and exposes the two queue values as the clearance's identifier
 * list.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security.Implementation
{
    public class ContentInQueueClearanceProperties : IWorkflowSecurityClearanceProperties
    {
        public ContentInQueueClearanceProperties(long contentId, WorkItemType contentType, IQueue queue)
        {
            Guard.DoNotVerify(contentId);
            Guard.DoNotVerify(queue);

            ContentID = contentId;
            ContentType = contentType;
            QueueID = queue.ID;
            QueueIsUnity = queue.IsUnityLifeCycle;
        }

        public long ContentID { get; }
        public WorkItemType ContentType { get; }
        public WorkflowSecurityClearanceType Type => WorkflowSecurityClearanceType.ContentInQueue;

        public long QueueID { get; }
        public bool QueueIsUnity { get; }

        /// <summary>
        /// The order is fixed, queue ID first and then the flag: queue 42 with the flag set gives
        /// "42" then "True". The content ID and type are not included.
        /// </summary>
        public List<string> GetIdentifierList()
        {
            return new List<string>
            {
                QueueID.ToString(),
                QueueIsUnity.ToString()
            };
        }
    }
}
