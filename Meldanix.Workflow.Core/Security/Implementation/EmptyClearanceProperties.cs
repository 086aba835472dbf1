/*
 * Carries only the content ID and type for an empty clearance and reports the Empty clearance
 * type.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security.Implementation
{
    public class EmptyClearanceProperties : IWorkflowSecurityClearanceProperties
    {
        public EmptyClearanceProperties(long contentId, WorkItemType contentType)
        {
            Guard.DoNotVerify(contentId);

            ContentID = contentId;
            ContentType = contentType;
        }

        public long ContentID { get; }
        public WorkItemType ContentType { get; }
        public WorkflowSecurityClearanceType Type => WorkflowSecurityClearanceType.Empty;

        /// <summary>
        /// Returns a new empty list on each call, so no identifier tells one empty clearance from
        /// another.
        /// </summary>
        public List<string> GetIdentifierList()
        {
            return new List<string>();
        }
    }
}
