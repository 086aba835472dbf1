/*
 * Lists the two approval outcomes as long values, Approve 0, Reject 1.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyApproveReject
{
	public enum ApprovalActionType : long
	{
		Approve,

		Reject
	}
}
