/*
 * Declares a disposable security clearance bound to a session that can be validated, re-evaluated
 * for a document privilege, and turned into its serializable broker.
 */
using System;

namespace Meldanix.Workflow.Internal.Security
{
    public interface IWorkflowSecurityClearance : IDisposable
    {
        IWorkflowSecurityClearanceProperties Properties { get; }
        IDisposable SecurityMapKey { get; }
        DocumentPrivilege DocumentPrivilege { get; }
        ISession Session { get; }
        IWorkflowSecurityClearanceBroker Broker { get; }

        bool Validate();
        DocumentPrivilege ReEvaluate();
        IWorkflowSecurityClearanceBroker AsSerializable();
    }
}
