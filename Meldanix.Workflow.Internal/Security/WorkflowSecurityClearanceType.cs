/*
 * Enumerates the clearance kinds ContentInQueue, RelatedItem, Unmanaged and Empty, numbered 0 to 3
 * in declaration order.
 */
using System.Collections.Concurrent;
using Meldanix.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using System.Security.Principal;

namespace Meldanix.Workflow.Internal.Security
{
    public enum WorkflowSecurityClearanceType
    {
        ContentInQueue,
        RelatedItem,
        Unmanaged,
        Empty
    }
}
