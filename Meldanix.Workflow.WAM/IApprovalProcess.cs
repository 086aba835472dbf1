using System;
using System.Collections.Generic;
using Meldanix.Keywords;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.PropertyBags;
using System.Threading.Tasks;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an approval process.
	/// </summary>
	public interface IApprovalProcess : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
	{
		/// <summary>
		/// Gets the ordered reminder notifications.
		/// </summary>
		/// <value>
		/// The ordered reminder notifications.
		/// </value>
		ICoreObjectList<IApprovalNotification> OrderedReminderNotifications { get; }
		/// <summary>
		/// Gets the approval rules.
		/// </summary>
		/// <value>
		/// The approval rules.
		/// </value>
		ICoreObjectList<IApprovalRule> ApprovalRules { get; }
		/// <summary>
		/// Gets the cached client configuration.
		/// </summary>
		/// <value>
		/// The cached client configuration.
		/// </value>
		IApprovalProcessConfiguration SnapshotClientConfiguration { get; }
		/// <summary>
		/// Gets the business fields.
		/// </summary>
		/// <value>
		/// The business fields.
		/// </value>
		ICoreObjectList<IKeywordType> BusinessFields { get; }
		/// <summary>
		/// Gets the type of the content.
		/// </summary>
		/// <value>
		/// The type of the content.
		/// </value>
		WorkItemType ContentType { get; }
		/// <summary>
		/// Gets the work item type ids.
		/// </summary>
		/// <value>
		/// The work item type ids.
		/// </value>
		List<long> WorkItemTypeIds { get; }
		/// <summary>
		/// Gets the approval levels.
		/// </summary>
		/// <value>
		/// The approval levels.
		/// </value>
		ICoreObjectList<IApprovalLevel> ApprovalLevels { get; }
		/// <summary>
		/// Gets the initial assignment notification.
		/// </summary>
		/// <value>
		/// The initial assignment notification.
		/// </value>
		IApprovalNotification InitialAssignmentNotification { get; }
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		string Description { get; }
		/// <summary>
		/// Gets a value indicating whether [delegation enabled].
		/// </summary>
		/// <value>
		/// <c>true</c> if [delegation enabled]; otherwise, <c>false</c>.
		/// </value>
		bool DelegationEnabled { get; }
		/// <summary>
		/// Gets the ordered auto approval paths.
		/// </summary>
		/// <value>
		/// The ordered auto approval paths.
		/// </value>
		ICoreObjectList<IAutoApprovalPath> OrderedAutoApprovalPaths { get; }
		/// <summary>
		/// Gets the ordered approval paths.
		/// </summary>
		/// <value>
		/// The ordered approval paths.
		/// </value>
		ICoreObjectList<IApprovalPath> OrderedApprovalPaths { get; }

		/// <summary>
		/// Gets the work item approval for the approval process.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <returns>An IWorkItemApproval with a matching work item and approval processID, or null if no match found.</returns>
		IWorkItemApproval GetWorkItemApproval(IWorkItem content);

		/// <summary>
		/// Removes the work item from the approval process.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="item">The work item.</param>
		/// <returns>
		/// Returns true if removed from
		/// the process successfully.
		/// </returns>
		bool RemoveWorkItem(ISession session, IWorkItem item);
		/// <summary>
		/// Tries to get an approval path.
		/// </summary>
		/// <param name="pathID">The approval path identifier.</param>
		/// <param name="path">The approval path.</param>
		/// <returns>
		/// Returns true if path is found.
		/// </returns>
		bool TryGetApprovalPath(
			long pathID,
			out IApprovalPath path);
		/// <summary>
		/// Deletes the approval rules.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="approvalRules">The approval rules.</param>
		void DeleteApprovalRules(ISession session, IEnumerable<IApprovalRule> approvalRules);
		/// <summary>
		/// Gets the approval rules.
		/// </summary>
		/// <param name="ruleType">The approval rule type to filter by.</param>
		/// <param name="startsWith">Only approval rules starting with the specified text will be returned (if non-empty).</param>
		/// <returns>Returns approval rules.</returns>
		ICoreObjectList<IApprovalRule> GetApprovalRules(
			ApprovalRuleType ruleType,
			string startsWith = "");
		/// <summary>
		/// Sets the approval path sequence.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="orderedapprovalpathids">The ordered approval path ids.</param>
		void SetApprovalPathSequence(ISession session, IEnumerable<long> orderedapprovalpathids);
		/// <summary>
		/// Deletes the approval path.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="approvalpath">The approval path.</param>
		void DeleteApprovalPath(ISession session, IApprovalPath approvalpath);
		/// <summary>
		/// Creates the new approval path.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="rule">The rule.</param>
		/// <returns></returns>
		IApprovalPath CreateNewApprovalPath(ISession session, IApprovalRule rule);
		/// <summary>
		/// Tries the get approval rule.
		/// </summary>
		/// <param name="ruleID">The rule identifier.</param>
		/// <param name="rule">The rule.</param>
		/// <returns></returns>
		bool TryGetApprovalRule(long ruleID, out IApprovalRule rule);
		/// <summary>
		/// Sets the skip rule sequence.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="orderedautoapprovalpathids">The ordered auto approval path ids.</param>
		void SetSkipRuleSequence(ISession session, IEnumerable<long> orderedautoapprovalpathids);
		/// <summary>
		/// Gets the users.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="startsWith">The start of the name for users to retrieve.</param>
		/// <remarks>Use empty string '' to get all available users.</remarks>
		/// <returns>Returns IUserInfo for all users beginning with the startsWith text specified. If no text specified, returns
		/// all users.  ** WARNING ** this may be an agregious number of users for an organization.</returns>
		IEnumerable<IUserInfo> GetAllUsers(ISession session, string startsWith = "");
		/// <summary>
		/// Gets the approval roles.
		/// </summary>
		/// <param name="startsWith">
		/// If not blank, only approval roles starting
		/// with the specified text are returned.
		/// </param>
		/// <returns>
		/// Returns a list of approval roles.
		/// </returns>
		IEnumerable<IApprovalRole> GetApprovalRoles(string startsWith = "");
		/// <summary>
		/// Sets the delegation information.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="forUserID">For user identifier.</param>
		/// <param name="useDateRange">if set to <c>true</c> [use date range].</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <param name="delegateToUserID">The delegate to user identifier.</param>
		void SetDelegationInfo(
			ISession session,
			long forUserID,
			bool useDateRange,
			DateTime startDate,
			DateTime endDate,
			long delegateToUserID);
		/// <summary>
		/// Removes the approver from process.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="approverType">Type of the approver.</param>
		/// <param name="approverID">The approver identifier.</param>
		void RemoveApproverFromProcess(
			ISession session,
			ApprovalUserType approverType,
			long approverID);
		/// <summary>
		/// Creates the new auto approval path.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="rule">The approval rule.</param>
		/// <returns>
		/// Returns the new auto approval path.
		/// </returns>
		IAutoApprovalPath CreateNewAutoApprovalPath(
			ISession session,
			IApprovalRule rule);
		/// <summary>
		/// Deletes the auto approval path.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="autoapprovalpath">The auto approval path.</param>
		void DeleteAutoApprovalPath(ISession session, IAutoApprovalPath autoapprovalpath);
		/// <summary>
		/// Gets the users with delegation enabled.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="startsWith">An empty string to retrieve all users or a string used to search for users that start with</param>
		/// <returns></returns>
		IEnumerable<IUserInfo> GetAllDelegatableUsers(ISession session, string startsWith);
		/// <summary>
		/// Tries the get auto approval path.
		/// </summary>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		bool TryGetAutoApprovalPath(long pathID, out IAutoApprovalPath path);
		/// <summary>
		/// Evaluates the specified session.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="queue">The queue.</param>
		/// <param name="content">The content.</param>
		/// <param name="allowedSuspendedTaskTypes">The allowed suspended task types.</param>
		/// <param name="scopedProperties">Scoped property bag</param>
		/// <returns></returns>
		ISuspendedTask Evaluate(
			ISession session, 
			IQueue queue, 
			IWorkItem content,
			IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes,
			IScopedPropertyBag scopedProperties);
		/// <summary>
		/// Clears the cached client lists.
		/// </summary>
		void ClearCachedClientLists();
		/// <summary>
		/// Creates the type of the work item approval.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="approvalPath">The approval path.</param>
		/// <param name="approvallevel">The approvallevel.</param>
		/// <returns></returns>
		IWorkItemApproval CreateWorkItemApproval(IWorkItem content, IApprovalPath approvalPath, IApprovalLevel approvallevel);
		/// <summary>
		/// Creates the type of the work item approval.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="approvalPath">The approval auto path.</param>
		/// <param name="approvallevel">The approvallevel.</param>
		/// <returns></returns>
		IWorkItemApproval CreateWorkItemApproval(IWorkItem content, IAutoApprovalPath approvalPath, IApprovalLevel approvallevel);
		/// <summary>
		/// Tries the get delegation information.
		/// </summary>
		/// <param name="forUserID">For user identifier.</param>
		/// <param name="useDateRange">if set to <c>true</c> use date range.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <param name="delegateToUserID">The delegate to user identifier.</param>
		/// <returns></returns>
		bool TryGetDelegationInfo(
			long forUserID,
			out bool useDateRange,
			out DateTime startDate,
			out DateTime endDate,
			out long delegateToUserID);

		/// <summary>
		/// Asynchronously replaces all usages of Approver with withApprover within Assignment Rules and, optionally,
		/// within WorkItems.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="replaceInAssignmentRules">Whether to modify all references to approver within assignment rules.</param>
		/// <param name="replaceInWorkItemAssignments">Whether to modify approver within approval workflows (approvals/rules).</param>
		/// <param name="approverType">Approver type of the approver to replace.</param>
		/// <param name="approverID">Approver ID of the approver to replace.</param>
		/// <param name="withApproverType">Approver type of the approval to replace the approver.</param>
		/// <param name="withApproverID">Approver ID of the approval to replace the approver.</param>
		/// <param name="progress">An optional IProgress to report progress including warnings</param>
		/// <returns>An awaitable task so the calling code does not have to wait for processing to complete.</returns>
		Task ReplaceApproverAsync(
			ISession session,
			bool replaceInAssignmentRules,
			bool replaceInWorkItemAssignments,
			ApprovalUserType approverType, long approverID,
			ApprovalUserType withApproverType, long withApproverID,
			IProgress<ReplaceApproverProgressInfo> progress = null);
	}
}
