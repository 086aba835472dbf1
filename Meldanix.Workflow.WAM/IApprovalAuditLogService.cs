using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// Provides methods to create specific approval audit log entry types.
	/// </summary>
	public interface IApprovalAuditLogService
	{
		/// <summary>
		/// Creates a custom log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="message">The custom message.</param>
		void CreateCustomLogEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			string message);
		/// <summary>
		/// Creates a custom log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="message">The custom message.</param>
		void CreateCustomLogEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			string message);
		/// <summary>
		/// Creates an item assigned to approval path log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		void CreateItemAssignedToApprovalPathEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID);
		/// <summary>
		/// Creates an item assigned to first approval level log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		void CreateItemAssignedToFirstApprovalLevelEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID);
		/// <summary>
		/// Creates an item assigned to approval level log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		void CreateItemAssignedToApprovalLevelEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID);
		/// <summary>
		/// Creates an item skipped approval level log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		void CreateItemSkippedApprovalLevelEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID);
		/// <summary>
		/// Creates an item removed from process log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		void CreateItemRemovedFromProcessEntry(
			ISession session,
			IWorkItem workItem,
			long processID);
		/// <summary>
		/// Creates an item sent to previous approval level log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="currentLevelID">The current level identifier.</param>
		/// <param name="previousLevelID">The previous level identifier.</param>
		void CreateItemSentToPreviousApprovalLevelEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long currentLevelID,
			long previousLevelID);
		/// <summary>
		/// Creates an item approved log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="approvedQueueID">The approved queue identifier.</param>
		void CreateItemApprovedEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long approvedQueueID);
		/// <summary>
		/// Creates an item rejected log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="rejectedQueueID">The rejected queue identifier.</param>
		void CreateItemRejectedEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long rejectedQueueID);
		/// <summary>
		/// Creates an item auto approved log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="autoApprovalPathID">The auto-approved path identifier.</param>
		/// <param name="autoApprovalQueueID">The auto approval queue identifier.</param>
		void CreateItemAutoApprovedEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long autoApprovalPathID,
			long autoApprovalQueueID);
		/// <summary>
		/// Creates an item skipped approval process log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="defaultQueueID">The default queue identifier.</param>
		void CreateItemSkippedApprovalProcessEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long defaultQueueID);
		/// <summary>
		/// Creates an approval user assigned log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="userID">The user identifier.</param>
		/// <param name="assignAs">The user type.</param>
		/// <param name="mustApprove">if set to <c>true</c> [must approve].</param>
		void CreateApprovalUserAssignedEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long userID,
			AssignApproversAs assignAs,
			bool mustApprove);
		/// <summary>
		/// Creates a replaced user log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="fromUserID">From user identifier.</param>
		/// <param name="toUserID">To user identifier.</param>
		/// <param name="mustApprove">The user type.</param>
		void CreateReplacedUserEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long fromUserID,
			long toUserID,
			bool mustApprove);
		/// <summary>
		/// Creates an escalated user log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="fromUserID">From user identifier.</param>
		/// <param name="toUserID">To user identifier.</param>
		/// <param name="mustApprove">if set to <c>true</c> [must approve].</param>
		void CreateEscalatedUserEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long fromUserID,
			long toUserID,
			bool mustApprove);
		/// <summary>
		/// Creates a delegated to user log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="userID">The user identifier.</param>
		/// <param name="delegatedToUserID">The delegated to user identifier.</param>
		void CreateDelegatedToUserEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long userID,
			long delegatedToUserID);
		/// <summary>
		/// Creates a user approved item log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="userID">The user identifier.</param>
		void CreateUserApprovedItemEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long userID);
		/// <summary>
		/// Creates a user rejected item log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="userID">The user identifier.</param>
		void CreateUserRejectedItemEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long userID);
		/// <summary>
		/// Creates an approval user status changed log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="userID">The user identifier.</param>
		/// <param name="fromStatus">From status.</param>
		/// <param name="toStatus">To status.</param>
		void CreateApprovalUserStatusChangedEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long userID,
			ApprovalStatusType fromStatus,
			ApprovalStatusType toStatus);
		/// <summary>
		/// Creates approved on another level entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="userID">The user identifier.</param>
		/// <param name="prevLevelID">Levels where the user already approved the file.</param>
		void CreateApprovedOnAnotherLevelEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long userID,
			long prevLevelID);
		/// <summary>
		/// Creates an approval path evaluation failed log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="failedRuleID">The failed rule identifier.</param>
		/// <param name="errorQueueID">The error queue identifier.</param>
		void CreateApprovalPathEvaluationFailedEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long failedRuleID,
			long errorQueueID);
		/// <summary>
		/// Creates an approval level evaluation failed log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="failedRuleID">The failed rule identifier.</param>
		/// <param name="errorQueueID">The error queue identifier.</param>
		void CreateApprovalLevelEvaluationFailedEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long failedRuleID,
			long errorQueueID);
		/// <summary>
		/// Creates an approval user rule evaluation failed log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="levelID">The level id.</param>
		/// <param name="userRuleID">The user rule identifier.</param>
		/// <param name="failedRuleID">The failed rule identifier.</param>
		/// <param name="errorQueueID">The error queue identifier.</param>
		void CreateApprovalUserRuleEvaluationFailedEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long levelID,
			long userRuleID,
			long failedRuleID,
			long errorQueueID);
		/// <summary>
		/// Creates an approval proccess unsupported document type log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="errorQueueID">The error queue identifier.</param>
		/// <param name="documentTypeID">The document type id.</param>
		void CreateApprovalProcessUnsupportedDocTypeEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long errorQueueID,
			long documentTypeID);
		/// <summary>
		/// Creates an approval role empty or invalid user log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="ruleID">The user rule identifier.</param>
		/// <param name="failedApprovalRoleID">The failed approval role identifier.</param>
		/// <param name="userIdOrName">User identifier or name</param>
		void CreateApprovalRoleInvalidUserLogEntryEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long ruleID,
			long failedApprovalRoleID,
			string userIdOrName);
		/// <summary>
		/// Creates an approval role empty or invalid user log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="ruleID">The user rule identifier.</param>
		/// <param name="failedApprovalRoleID">The failed approval role identifier.</param>
		void CreateApprovalRoleEmptyUserLogEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long ruleID,
			long failedApprovalRoleID);
		/// <summary>
		/// Creates an Approval Role script execution failed log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="ruleID">The user rule identifier.</param>
		/// <param name="failedApprovalRoleID">The failed Approval Role identifier.</param>
		/// <param name="scriptExceptionMessage">The script exception message.</param>
		void CreateApprovalRoleScriptExecFailedLogEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long ruleID,
			long failedApprovalRoleID,
			string scriptExceptionMessage);
		/// <summary>
		/// Creates an approval queue assignment work failed log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="approvalQueueID">The approval queue identifier.</param>
		/// <param name="processID">The process identifier.</param>
		/// <param name="assignmentWorkID">The assignment work identifier.</param>
		/// <param name="taskExecExceptionMsg">The task exec exception message.</param>
		void CreateApprovalQueueAssignmentWorkFailedLogEntry(
			ISession session,
			IWorkItem workItem,
			long approvalQueueID,
			long processID,
			long assignmentWorkID,
			string taskExecExceptionMsg);
		/// <summary>
		/// Creates an assign deleted approval user log entry.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item that was approved.</param>
		/// <param name="processID">The process id.</param>
		/// <param name="pathID">The path id.</param>
		/// <param name="ruleID">The rule id that was used to assign the deleted user.</param>
		/// <param name="user">The user info.</param>
		void CreateAssignDeletedApprovalUserLogEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long ruleID,
			IUserInfo user);
		/// <summary>
		/// Create send to previous level invalid user account log entry.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="workItem"></param>
		/// <param name="processID"></param>
		/// <param name="pathID"></param>
		/// <param name="toLevelID"></param>
		/// <param name="queueID"></param>
		/// <param name="approverID"></param>
		void CreateSendToPreviousLevelInvalidUserAccountEntry(
			ISession session,
			IWorkItem workItem,
			long processID,
			long pathID,
			long toLevelID,
			long queueID,
			long approverID);
		/// <summary>
		/// Gets the log entries for the specified work item and process.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="processID">The process identifier.</param>
		/// <returns>A list of approval audit log entries.</returns>
		ICoreObjectList<IApprovalLogEntry> GetLogEntries(
			ISession session,
			IWorkItem workItem,
			long processID);
	}
}
