/*
 * Describes one row of an approval configuration report. Rows can be compared with each other, so
 * a collection of rows can be sorted. The Type property holds a ConfigurationReportDataRowType,
 * and the remaining properties hold process, path, level, user rule and assigned approver IDs.
 */
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
	public interface IConfigurationReportDataRow : System.IComparable<IConfigurationReportDataRow>
	{
		ConfigurationReportDataRowType Type { get; }
		IApprovalPath ApprovalPath { get; }
		IApprovalProcess ApprovalProcess { get; }
		IApprovalLevel ApprovalLevel { get; }
		IApprovalUserRule ApprovalUserRule { get; }
		long AssignedUserRuleApproverRuleID { get; }
		long AssignedUserRuleApproverUserID { get; }
		long AssignedUserRuleApproverRoleID { get; }
		long AssignedLevelApproverLevelID { get; }
		long AssignedLevelApproverUserID { get; }
		ApprovalUserType AssignedLevelApprovalUserType { get; }		
	}
}
