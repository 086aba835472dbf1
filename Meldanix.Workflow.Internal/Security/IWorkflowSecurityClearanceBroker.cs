/*
 * Declares the serializable form of a clearance, returned by AsSerializable: session, identifier,
 * content, clearance type, privilege, and Invalidate.
 */
namespace Meldanix.Workflow.Internal.Security
{
    public interface IWorkflowSecurityClearanceBroker
    {
        ISession Session { get; }
        string ID { get; }
        long ContentID { get; }
        WorkflowSecurityClearanceType ClearanceType { get; }
        DocumentPrivilege DocumentPrivilege { get; }

        void Invalidate();
    }
}
