/*
 * Holds a content ID and type for an unmanaged clearance and gives each instance its own random
 * GUID as its only identifier.
 */
using System;
using System.Collections.Generic;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security.Implementation
{
    public class UnmanagedClearanceProperties : IWorkflowSecurityClearanceProperties
    {
        private readonly string _id;
        public UnmanagedClearanceProperties(long contentId, WorkItemType contentType)
        {
            Guard.DoNotVerify(contentId);

            ContentID = contentId;
            ContentType = contentType;

            // Because every instance gets a new GUID, two properties objects for the same content
            // ID and type still produce different identifier lists.
            _id = Guid.NewGuid().ToString();
        }

        public long ContentID { get; }
        public WorkItemType ContentType { get; }
        public WorkflowSecurityClearanceType Type => WorkflowSecurityClearanceType.Unmanaged;

        public List<string> GetIdentifierList()
        {
            return new List<string>
            {
                _id
            };
        }
    }
}
