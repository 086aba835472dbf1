/*
 * Declares what a clearance covers: a content ID with its work item type, the clearance type, and
 * identifier strings.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Internal.Security
{
    public interface IWorkflowSecurityClearanceProperties
    {
        long ContentID { get; }
        WorkItemType ContentType { get; }
        WorkflowSecurityClearanceType Type { get; }

        List<string> GetIdentifierList();
    }
}
