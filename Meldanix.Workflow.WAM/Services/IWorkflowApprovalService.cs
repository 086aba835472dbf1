using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.WorkItemMeta;
using System;
using System.Collections.Generic;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WFLogs;

namespace Meldanix.Workflow.WAM.Services
{
	public interface IWorkflowApprovalService
	{
		/// <summary>Determines if a content item is in an approval process</summary>
		/// <param name="session">session to search within</param>
		/// <param name="content">content to search for</param>
		/// <returns>true if content is in the process</returns>
		bool IsWorkItemInAnyApprovalProcess( ISession session, IWorkItem content );

		/// <summary>Update the last modified timestamp to mark a change to the process</summary>
		/// <param name="session">session to update within</param>
		/// <param name="approvalprocessid">id of approval process object to update</param>
		/// <param name="clearClientCachedLists">clear the client cached lists</param>
		void UpdateLastModifiedTimestamp( ISession session, long approvalprocessid, bool clearClientCachedLists );

		/// <summary>
		/// Overload without the clearClientCachedLists argument.
		/// </summary>
		void UpdateLastModifiedTimestamp( ISession session, long approvalprocessid );

		/// <summary>checks whether a rule name is in use already. </summary>
		/// <param name="session">session to update within</param>
		/// <param name="processId">process the rule belongs to; comparisons with other rules</param>
		/// <param name="ruleType">type of rule</param>
		/// <param name="name">proposed name</param>
		/// <returns>true if the name is not already in use</returns>
		bool IsRuleNameInUse( ISession session, long processId, ApprovalRuleType ruleType, string name );

		/// <summary>Updates the delegate date range.</summary>
		/// <param name="session">session to update within</param>
		/// <param name="startDate">The start date of the delegation.</param>
		/// <param name="endDate">The end date of the delegation.</param>
		void UpdateDelegateDateRange(ISession session, bool useDateRange, DateTime startDate, DateTime endDate);

		/// <summary>Fetches all the approval process for a work item type from any lifecycle based on the datasource associated
		/// with the session passed in</summary>
		/// <param name="session">Session for the datasource to query on</param>
		/// <param name="content">work item to retrieve the approval processes for</param>
		/// <returns>a core object list of IApprovalProcess objects</returns>
		ICoreObjectList<IApprovalProcess> GetAllApprovalProcessesForWorkItemType(ISession session, IWorkItem content);

		/// <summary>Fetches all the approval process for a work item that is currently active based on the datasource associated
		/// with the session passed in</summary>
		/// <param name="session">Session for the datasource to query on</param>
		/// <param name="content">work item to retrieve the approval processes for</param>
		/// <returns>a core object list of IApprovalProcess objects that can be empty</returns>
		ICoreObjectList<IApprovalProcess> GetAllCurrentApprovalProcessesForWorkItem(ISession session, IWorkItem content);

		/// <summary>Removes the work item from all approval processes in all lifecycles configured for that work item type
		/// it completely removes them from the approval process and appends the status for each user to the audit trail</summary>
		/// <param name="session">Session for the datasource to process</param>
		/// <param name="content">work item to remove </param>
		/// <returns>returns true if the work item was removed from the approval process</returns>
		bool RemoveWorkItemFromAllApprovalProcesses(ISession session, IWorkItem content);

		/// <summary>Fetches all the approval process for a work item that is currently active based on the datasource associated
		/// with the session passed in</summary>
		/// <param name="session">Session for the datasource to query on</param>
		/// <returns>a core object list of IApprovalProcess objects that can be empty</returns>
		ICoreObjectList<IApprovalProcess> GetDelegationApprovalProcessesForSession(ISession session);

		/// <summary>
		/// Returns the approval user from the list of provided approval users
		/// </summary>
		/// <param name="session">Session object.</param>
		/// <param name="approvalUsers">the approval users from which to fetch the user from.</param>
		/// <param name="workItem">workItem.</param>
		/// <returns>returns the approvalusers.</returns>
		List<long> GetUserIdsFromApprovalUsers( ISession session, List<IApprovalUser> approvalUsers, IWorkItem workItem );

		/// <summary>
		/// Evaluates the user rule and returns the result
		/// </summary>
		/// <param name="session">Session object.</param>
		/// <param name="process">process.</param>
		/// <param name="workItem">workItem.</param>
		/// <param name="queue">queue object</param>
		/// <param name="userRule">user rule collection.</param> 
		/// <param name="rule">the rule that failed the evaluate, else Null</param>
		/// <param name="evalResult">the result of the  evaluation if the rule failed to evaluate </param>
		/// <returns>an out value of if it was able to evaluate the rule or</returns>
		bool TryEvaluateApprovalUserRule( ISession session, IApprovalProcess process, IWorkItem workItem, IApprovalQueue queue, IApprovalUserRule userRule, out IApprovalRule rule, out bool evalResult );

		/// <summary>gets the the approval status name from resx</summary>
		/// <param name="statusType">Approval status type</param>
		/// <param name="isAutoApproved">True if automatically approved, otherwise false (the default).</param>
		/// <returns>the resx pending status name</returns>
		string GetApprovalStatusTypeDisplayText( ApprovalStatusType statusType, bool isAutoApproved = false );

		/// <summary>
		/// Sets a new order for the process items
		/// </summary>
		/// <typeparam name="Tbusinessobject">business object</typeparam>
		/// <param name="allList">The complete list of business objects that will have the orderedIdList applied to them</param>
		/// <param name="orderedIdList">ordered id list to apply</param>
		/// <param name="fnDataAccessMethod">data access method to apply to apply the new order</param>
		void SetSequence<Tbusinessobject>(IEnumerable<Tbusinessobject> allList, IEnumerable<long> orderedIdList, Action<IApprovalsDataAccess, long[]> fnDataAccessMethod) where Tbusinessobject : ICoreObjectIndexedById;

		/// <summary>Creates a unique name for a new approval rule starting with the base</summary>
		/// <param name="datasourcename">The data source name.</param>
		/// <param name="processID">The process ID.</param>
		/// <param name="approvalRuleType">Type of the approval rule.</param>
		/// <param name="startingName">The base to use for the name</param>
		string CreateUniqueApprovalRuleName( string datasourcename, long processID, ApprovalRuleType approvalRuleType, string startingName );

		/// <summary>
		/// Gets the first approvers configured in the process.
		///  If none are confgured then the lifecycle first approvers are used if they are configured
		///  note if neither are configured then it is a process assignment see IApprovalPath.AllUsersProcessApproval
		/// </summary>
		/// <param name="session">session object</param>
		/// <param name="process">the process containing the first level approvers</param>
		/// <param name="content">The content.</param>
		/// <param name="userList">the user list to add</param>
		/// <param name="roleList">the role list to add</param>
		void GetFirstApprovers( ISession session, IApprovalProcess process, IWorkItem content, out ICoreObjectList<IUserInfo> userList, out ICoreObjectList<IApprovalRole> roleList );

		/// <summary>Add the approver to the right level of the process. adds the approver to the top level of the process or the lifecycle if
		///	 NULL use the lifecycle </summary>
		/// <param name="session">The session.</param>
		/// <param name="process">the IApprovalProcess object</param>
		/// <param name="content">object.</param>
		/// <param name="userType">"User or Role"</param>
		/// <param name="userID">User or role ID.</param>
		/// <returns>true if successful</returns>
		bool AddFirstApprover( ISession session, IApprovalProcess process, IWorkItem content, ApprovalUserType userType, long userID );

		/// <summary>
		///  clears the first approvers from the process or it lifecycle, only use this if you really want to start with 
		///	 No first approvers configured.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="process">The IApprovalProcess object</param>
		/// <param name="content">The content.</param>
		void ClearFirstApprovers( ISession session, IApprovalProcess process, IWorkItem content );

		/// <summary>
		/// Returns the approval process objects the worktiem is assigned to.  If its still running or can be started againt it will 
		/// show a 1.  This gives you a local list of all the process that the workitem was assigned to.uses the contentid and 
		/// the processid in the worktiemapproval to fetch the id for the process.  It is possible that the lifecycle was changed and the workitem
		/// was added to a different approval process.  This does not take that into account.  
		/// In that situation there will be several labels for the lifecycle but only the current one will have a 1.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="content">The content.</param>
		/// <returns>a core object list of process.</returns>
		ICoreObjectList<IApprovalProcess> GetApprovalProcessesForWorkItemFromAuditLog( ISession session, IWorkItem content );

		/// <summary>return whether the date falls into the date range.</summary>
		/// <param name="date">date to check.</param>
		/// <param name="startDate">The start date of the delegation.</param>
		/// <param name="endDate">The end date of the delegation.</param>
		/// <returns>true if date falls between start and end</returns>
		bool IsDateWithinApprovalDelegationDateRange(DateTime date, DateTime startDate, DateTime endDate);

		/// <summary>
		/// creates a test approval role.
		/// </summary>
		/// <param name="datasourcename">datasource</param>
		/// <returns>An isolated approval role for testing</returns>
		IApprovalRole CreateTestApprovalRole(string datasourcename);
	}
}
