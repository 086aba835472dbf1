using System;
using System.Collections.Generic;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// Methods for managing approval user rules. 
	/// </summary>
	public interface IApprovalUserRule : ICoreObjectIndexedById
	{
		/// <summary>
		/// Gets the level ID.
		/// </summary>
		/// <value>
		/// The level id.
		/// </value>
		long LevelID { get; }
		/// <summary>
		/// Gets the approval rule id.
		/// </summary>
		/// <value>
		/// The approval rule id.
		/// </value>
		long ApprovalRuleID { get; }
		/// <summary>
		/// Gets the approval process the user rule is for.
		/// </summary>
		/// <value>
		/// The approval process.
		/// </value>
		IApprovalProcess ApprovalProcess { get; }
		/// <summary>
		/// Removes the approval users.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="userList">The user list.</param>
		/// <returns></returns>
		bool RemoveApprovalUsers(
			ISession session,
			IEnumerable<IApprovalUser> userList);
		/// <summary>
		/// Removes the approval users.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="userList">The user list.</param>
		/// <returns></returns>
		bool RemoveApprovalUsers(
			ISession session,
			IEnumerable<Tuple<ApprovalUserType, long>> userList);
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
		/// Gets the approval users.
		/// </summary>
		/// <returns></returns>
		List<IApprovalUser> GetApprovalUsers();
	}
}
