using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Types;

namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for accessing legacy queue information
    /// </summary>
    internal interface ILegacyQueueDataAccess
    {
        /// <summary>
        /// Removes all rule based load balance user assignments from the an 
        /// entry in RuleBasedLoadBalanceAssignments
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="lifeCycleID">The life cycle id</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <param name="userID">The user id</param>
        /// <returns>True if a user was assigned, else false</returns>
        bool RemoveWorkItemRulesBasedLoadBalanceUserAssignment(string dataSourceName,
                                                               long lifeCycleID,
                                                               long queueID,
                                                               long documentID,
                                                               long userID);

        /// <summary>
        /// Removes all rule based load balance user group assignments from the an 
        /// entry in RuleBasedLoadBalanceAssignments
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="lifeCycleID">The life cycle id</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <param name="userGroupID">The user group id</param>
        /// <returns>True if user groups were removed, else false</returns>
        bool RemoveWorkItemRulesBasedLoadBalanceUserGroupAssignment(string dataSourceName,
                                                                    long lifeCycleID,
                                                                    long queueID,
                                                                    long documentID,
                                                                    long userGroupID);

        /// <summary>
        /// Removes all rule based load balance role assignments from the an 
        /// entry in RuleBasedLoadBalanceAssignments
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="lifeCycleID">The life cycle id</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <param name="roleID">The role id</param>
        /// <returns>True if a role was assigned, else false</returns>
        bool RemoveWorkItemRulesBasedLoadBalanceRoleAssignment(string dataSourceName,
                                                               long lifeCycleID,
                                                               long queueID,
                                                               long documentID,
                                                               long roleID);

        /// <summary>
        /// Removes all rule based assignments from the an entry in RuleBasedLoadBalanceAssignments
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <returns>True if assignments were removed, else false</returns>
        bool DeleteAllRuleBasedAssignments(string dataSourceName, long queueID, long documentID);

        /// <summary>
        /// Determines if a user is assigned to a work item
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="lifeCycleID">The life cycle id</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <param name="userID">The user id</param>
        /// <param name="userGroupID">The user group id</param>
        /// <param name="roleID">The role id</param>
        /// <returns>True if the user is assigned, else false</returns>
        bool IsDocumentLoadBalancedToMember(string dataSourceName,
                                            long lifeCycleID,
                                            long queueID,
                                            long documentID,
                                            long userID,
                                            long userGroupID,
                                            long roleID);

        /// <summary>
        /// Adds an assignment to a work item
        /// </summary>
        /// <remarks>
        /// Provide only one id.  For example, if userID is non-zero,
        /// provide userID and -1 for the other two.
        /// </remarks>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="lifeCycleID">The life cycle id</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <param name="userID">The user id</param>
        /// <param name="userGroupID">The user group id</param>
        /// <param name="roleID">The role id</param>
        void AddDocumentAssignment(string dataSourceName,
                                   long lifeCycleID,
                                   long queueID,
                                   long documentID,
                                   long userID,
                                   long userGroupID,
                                   long roleID);

        /// <summary>
        /// Gets a list of users the work item is assigned to through user groups in a rules based queue
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <returns>List of users</returns>
        ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInRulesBasedLegacyQueueByUserGroup(string dataSourceName,
                                                                                                long queueID,
                                                                                                long documentID);

        /// <summary>
        /// Gets a list of users the work item is assigned to through user groups in a nonrules based queue
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <returns>List of users</returns>
        ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUserGroup(string dataSourceName,
                                                                                                   long queueID,
                                                                                                   long documentID);

        /// <summary>
        /// Gets a list of users the work item is assigned to in a rules based queue
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <returns>List of users</returns>
        ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInRulesBasedLegacyQueueByUser(string dataSourceName,
                                                                                           long queueID,
                                                                                           long documentID);

        /// <summary>
        /// Gets a list of users the work item is assigned to in a nonrules based queue
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <returns>List of users</returns>
        ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUser(string dataSourceName,
                                                                                              long queueID,
                                                                                              long documentID);

        /// <summary>
        /// Gets a list of users the work item is assigned to through roles in a rules based queue
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <returns>List of users</returns>
        ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInRulesBasedLegacyQueueByRole(string dataSourceName,
                                                                                           long queueID,
                                                                                           long documentID);

        /// <summary>
        /// Persists a legacy work item to the data base
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="workItem">The work item</param>
        void UpdateWorkItem(string dataSourceName,
                            ILegacyWorkItem workItem);

        /// <summary>
        /// Gets the work item assignment as a object.
        /// </summary>
        /// <remarks>
        /// Provide only one id.  For example, if userID is non-zero,
        /// provide userID and -1 for the other two.
        /// </remarks>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="lifeCycleID">The life cycle id</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        /// <param name="userID">The user id</param>
        /// <param name="userGroupID">The user group id</param>
        /// <param name="roleID">The role id</param>
        /// <returns>The assignment provided a conversion function</returns>
        T GetDocumentAssignment<T>(string dataSourceName,
                                   long lifeCycleID,
                                   long queueID,
                                   long documentID,
                                   long userID,
                                   long userGroupID,
                                   long roleID,
                                   Func<Object, T> fnConv) where T : class;

        /// <summary>
        /// Removes all rule based load balance assignments from the an entry in RuleBasedLoadBalanceAssignments table
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="lifeCycleID">The life cycle id</param>
        /// <param name="queueID">The queue id</param>
        /// <param name="documentID">The document id</param>
        void RemoveWorkItemRulesBasedLoadBalanceAssignments(string dataSourceName,
                                                            long lifeCycleID,
                                                            long queueID,
                                                            long documentID);
    }
}
