using System;
using System.Collections.Generic;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an approval level.
	/// </summary>
	public interface IApprovalLevel : ICoreObjectIndexedById
	{
		/// <summary>
		/// Gets the approval process.
		/// </summary>
		/// <value>
		/// The approval process.
		/// </value>
		IApprovalProcess ApprovalProcess { get; }
		/// <summary>
		/// Gets the approval process id.
		/// </summary>
		/// <value>
		/// The approval process id.
		/// </value>
		long ApprovalProcessID { get; }
		/// <summary>
		/// Gets the approval path id.
		/// </summary>
		/// <value>
		/// The approval path id.
		/// </value>
		long ApprovalPathID { get; }
		/// <summary>
		/// Gets the approval rule id.
		/// </summary>
		/// <value>
		/// The approval rule id.
		/// </value>
		long ApprovalRuleID { get; }
		/// <summary>
		/// Gets the type of the approval.
		/// </summary>
		/// <value>
		/// The type of the approval.
		/// </value>
		ApprovalType ApprovalType { get; }
		/// <summary>
		/// Gets the user rules.
		/// </summary>
		/// <value>
		/// The user rules.
		/// </value>
		ICoreObjectList<IApprovalUserRule> UserRules { get; }
		/// <summary>
		/// Gets the level number.
		/// </summary>
		/// <value>
		/// The level number.
		/// </value>
		long LevelNumber { get; }
		/// <summary>
		/// Gets the sequence.
		/// </summary>
		/// <value>
		/// The sequence.
		/// </value>
		long Sequence { get; }

		/// <summary>
		/// Gets the first approver user ids.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="workItem"></param>
		/// <returns></returns>
		List<long> GetFirstApproverUserIds(ISession session, IWorkItem workItem);
		/// <summary>
		/// Removes approval users.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="userList">List of users.</param>
		/// <returns>True of users removed, otherwise false.</returns>
		bool RemoveApprovalUsers(ISession session, IEnumerable<IApprovalUser> userList);
		/// <summary>
		/// Removes approval users.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="userList">List of users.</param>
		/// <returns>True of users removed, otherwise false.</returns>
		bool RemoveApprovalUsers(ISession session, IEnumerable<Tuple<ApprovalUserType, long>> userList);
		/// <summary>
		/// Gets the auto approved user ids.
		/// </summary>
		/// <param name="workItem"></param>
		/// <returns></returns>
		List<long> GetAutoApprovedUserIds(IWorkItem workItem);

		/// <summary>
		/// Creates the user rule.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="rule">The rule.</param>
		/// <returns>IApprovalUserRule</returns>
		IApprovalUserRule CreateUserRule(ISession session, IApprovalRule rule);
		/// <summary>
		/// Adds the approval users.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="userType">Type of the user.</param>
		/// <param name="idList">The id list.</param>
		void AddApprovalUsers(
			ISession session,
			ApprovalUserType userType,
			IEnumerable<long> idList);
		/// <summary>
		/// Deletes the user rule.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="userRule">The user rule.</param>
		void DeleteUserRule(ISession session, IApprovalUserRule userRule);
		/// <summary>
		/// Sets the options.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="approvalType">Type of the approval.</param>
		void SetOptions(ISession session, ApprovalType approvalType);
		/// <summary>
		/// Deletes the auto approved users.
		/// </summary>
		/// <param name="workItem"></param>
		void DeleteAutoApprovedUsers(IWorkItem workItem);
		/// <summary>
		/// Deletes the first approvers.
		/// </summary>
		/// <param name="workItem"></param>
		void DeleteFirstApprovers(IWorkItem workItem);
		/// <summary>
		/// Gets the approval users for work item.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="queue">The queue.</param>
		/// <param name="workItem">The work item.</param>
		/// <returns>
		/// Returns the approval users for a work item.
		/// </returns>
		List<IApprovalUser> GetApprovalUsersForWorkItem(
			ISession session,
			IApprovalQueue queue,
			IWorkItem workItem);
		/// <summary>
		/// Gets the assigned user ids for work item.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="queue">The queue.</param>
		/// <param name="workItem">The work item.</param>
		/// <returns>The user ids that are assigned the work item</returns>
		List<long> GetAssignedUserIdsForWorkItem(
			ISession session,
			IApprovalQueue queue,
			IWorkItem workItem);
		/// <summary>
		/// Tries the get approval user rule.
		/// </summary>
		/// <param name="userRuleID">The user rule identifier.</param>
		/// <param name="userRule">The user rule.</param>
		/// <returns></returns>
		bool TryGetApprovalUserRule(long userRuleID, out IApprovalUserRule userRule);
		/// <summary>
		/// Gets the default approval users.
		/// </summary>
		/// <returns></returns>
		List<IApprovalUser> GetDefaultApprovalUsers();
	}
}
