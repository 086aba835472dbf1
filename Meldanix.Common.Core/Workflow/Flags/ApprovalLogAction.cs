using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// The action group of an approval audit log entry, under the names the log entries are
    /// written with; the numbers are those of <see cref="ApprovalAuditLog.Action"/>, which reads
    /// them back.
    /// </summary>
    public enum ApprovalLogAction : long
    {
        ApprovalProcess = ApprovalAuditLog.Action.Item,
        AddUser = ApprovalAuditLog.Action.User,
        ChangeUserStatus = ApprovalAuditLog.Action.StatusChanged,
        CustomLogEntry = ApprovalAuditLog.Action.CustomLogEntry,
        GeneralApprovalError = ApprovalAuditLog.Action.Error,
    }
}
