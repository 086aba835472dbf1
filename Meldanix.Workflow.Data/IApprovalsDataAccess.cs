using System;
using System.Collections.Generic;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.Shared.WAM;
using Tuple = System.Tuple;

namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for accessing approval process information
    /// </summary>
    public interface IApprovalsDataAccess
    {
        /// <summary>
        /// Gets all the approval processes.
        /// </summary>
        /// <param name="datasourcename">The datasource.</param>
        /// <returns>Approval processes</returns>
        ICoreObjectList<IApprovalProcess> GetAllApprovalProcesses(string datasourcename);

        /// <summary>
        /// This stores the notification sequence number for one approver on one level. The item is
        /// identified by contentID, classID and contentType together, as in every item-level call
        /// on this interface. The sequence number is written as given and is not computed here.
        /// </summary>
        void SetWorkItemApproverNotificationSeqNumber(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID, long notifySeqNum);

        /// <summary>
        /// The result reports whether the rule was deleted, and the out flag reports whether the
        /// rule is in use. Callers should read isinuse whenever the result is false, to tell "in
        /// use" apart from other failures.
        /// </summary>
        bool DeleteApprovalRule(string datasourcename, long approvalprocessid, long approvalruleid, out bool isinuse);

        /// <summary>
        /// This creates and returns a new path under the given process and rule; the ID of the new
        /// path comes from the returned object.
        /// </summary>
        IApprovalPath CreateNewApprovalPath(string datasourcename, long approvalprocessid, long ruleid);

        /// <summary>
        /// This is the automatic counterpart of CreateNewApprovalPath; the two kinds of path have
        /// separate sequences, set through SetApprovalPathSequence and SetAutoApprovalPathSequence.
        /// </summary>
        IAutoApprovalPath CreateNewAutoApprovalPath(string datasourcename, long approvalprocessid, long ruleid);

        /// <summary>
        /// Check this before DeleteApprovalPath, because deletion takes no in-use flag of its own.
        /// </summary>
        bool IsApprovalPathInUse(string datasourcename, long approvalpathid);

        /// <summary>
        /// The Try pattern means the out values are meaningful only when the result is true. The
        /// start and end dates apply only when useDateRange is true.
        /// </summary>
        bool TryGetDelegationInfo(string datasourcename, long processID, long forUserID, out bool useDateRange, out System.DateTime startDate, out System.DateTime endDate, out long delegateToUserID);

        /// <summary>
        /// This returns the IDs of levels where the given user or role is assigned, as selected by
        /// approverType. The process is passed as an object, not an ID.
        /// </summary>
        long[] GetAssignedLevelIDsForApprovalUser(string datasourcename, IApprovalProcess approvalProcess, ApprovalUserType approverType, long approverID);

        /// <summary>
        /// This is like GetAssignedLevelIDsForApprovalUser but limited, as its name says, to
        /// assignments made through user rules.
        /// </summary>
        long[] GetAssignedLevelIDsForApprovalUser_UserRulesOnly(string datasourcename, IApprovalProcess approvalProcess, ApprovalUserType approverType, long approverID);

        /// <summary>
        /// Deletion takes no in-use result, so callers should check IsApprovalPathInUse first if
        /// in-use paths must be kept.
        /// </summary>
        void DeleteApprovalPath(string datasourcename, long approvalprocessid, long approvalpathid);

        /// <summary>
        /// Returns whether or not the specified item is contained in any approval process.
        /// </summary>
        /// <param name="datasourcename"></param>
        /// <param name="contentID"></param>
        /// <param name="classID"></param>
        /// <param name="contentType"></param>
        /// <returns></returns>
        bool IsItemInAnyApprovalProcess(string datasourcename, long contentID, long classID, WorkItemType contentType);

        /// <summary>
        /// Gets the ids of all the work-item types
        /// configured for an approval process id.
        /// </summary>
        /// <param name="datasourcename"></param>
        /// <param name="processID"></param>
        /// <returns></returns>
        System.Collections.Generic.List<long> GetWorkItemTypeIdsForApprovalProcessId(string datasourcename, long processID);

        /// <summary>
        /// Remove work item from the given approval process. The given process should be tied to the 
        /// to the same object as the given contentID, classID, and contentType.
        /// </summary>
        /// <param name="datasourcename">datasource name</param>
        /// <param name="contentID">work item id</param>
        /// <param name="classID">work item class id</param>
        /// <param name="contentType">work item type (document, folder, or work view item)</param>
        /// <param name="approvalprocessid">approval process id</param>
        /// <returns>Returns true if successful otherwise false</returns>
        bool RemoveItemFromApprovalProcess(string datasourcename, long contentID, long classID, WorkItemType contentType, long approvalprocessid);

        /// <summary>
        /// Gets a <see cref="IWorkItemApproval"/> object that represents the work item in the approval process
        /// defined by the <paramref name="approvalprocessid"/>.
        /// If a match is found a <see cref="IWorkItemApproval"/> i returned otherwise null is returned.
        /// </summary>
        /// <param name="datasourcename"></param>
        /// <param name="contentID"></param>
        /// <param name="classID"></param>
        /// <param name="contentType"></param>
        /// <param name="approvalprocessid"></param>
        /// <returns></returns>
        IWorkItemApproval GetWorkItemApprovalForApprovalProcessId(string datasourcename, long contentID, long classID, WorkItemType contentType, long approvalprocessid);

        /// <summary>
        /// The timestamp is the one written by UpdateLastModifiedTimestamp, so it changes only when
        /// that call is made.
        /// </summary>
        DateTime GetApprovalProcessLastUpdated(string datasourcename, long approvalprocessid);

        /// <summary>
        /// Gets the Unity Form Keyword types (Business Fields) that are used in
        /// approval processes.
        /// </summary>
        /// <param name="datasourcename"></param>
        /// <param name="approvalprocessid">Only gets Business Fields defined for this Approval ProcessID, by default is 0. (Gets all approval business fields)</param>
        /// <returns></returns>
        ICoreObjectList<IKeywordType> GetBusinessFieldsForApprovalProcess(string datasourcename, long approvalprocessid);

        /// <summary>
        /// The notifications come back already in order, so callers can send them in list order
        /// without sorting.
        /// </summary>
        ICoreObjectList<IApprovalNotification> GetOrderedReminderNotifications(string datasourcename, long processID);

        /// <summary>
        /// The user ID is recorded with the change, so pass the acting user rather than the
        /// approver the change concerns.
        /// </summary>
        void UpdateLastModifiedTimestamp(string datasourcename, long approvalprocessid, long userID);

        /// <summary>
        /// Clears the past and future assignment for the specified user.
        /// </summary>
        /// <param name="datasourcename"></param>
        /// <param name="processID"></param>
        void ClearDelegationInfo(string datasourcename, long processID, long userID);

        /// <summary>
        /// Dates are used only when useDateRange is true. ClearDelegationInfo removes what this
        /// sets, and UpdateDelegationDateRange changes only the range.
        /// </summary>
        void SetDelegationInfo(string datasourcename, long processID, long forUserID, bool useDateRange, System.DateTime startDate, System.DateTime endDate, long delegateToUserID);

        /// <summary>
        /// Check this before DeleteLevel, which reports no in-use result of its own.
        /// </summary>
        bool IsLevelInUse(string datasourcename, long levelID);

        /// <summary>
        /// This is keyed by level ID alone, with no process ID.
        /// </summary>
        void DeleteLevel(string datasourcename, long levelID);

        /// <summary>
        /// The new level belongs to a path inside a process. Its order among the path's levels is
        /// set with SetLevelSequence.
        /// </summary>
        IApprovalLevel CreateNewLevel(string datasourcename, long approvalprocessid, long approvalpathid, long ruleid);

        /// <summary>
        /// The levels come back in sequence order, which SetLevelSequence controls.
        /// </summary>
        ICoreObjectList<IApprovalLevel> GetOrderedApprovalLevelsForApprovalPathID(string datasourcename, long approvalpathid);

        /// <summary>
        /// Returns administrators that have been auto-approved for first-approver levels of an approval process.
        /// </summary>
        /// <param name="datasourcename">The datasource name.</param>
        /// <param name="contentID">The work item ID.</param>
        /// <param name="classID">The work item class ID.</param>
        /// <param name="contentType">The type of work item.</param>
        /// <param name="processId">The id of the approval process.</param>
        /// <returns>The list of auto-approved users.</returns>
        ICoreObjectList<IWorkItemApproverStatus> GetAutoApprovedUsers(string datasourcename, long contentID, long classID, WorkItemType contentType, long processId);

        /// <summary>
        /// This removes the stored first approvers for one item in one process.
        /// ClearFirstWorkItemApprovers takes the same inputs in a different order, so check the
        /// argument order before calling either.
        /// </summary>
        void DeleteWorkItemFirstApprovers(string datasourcename, long contentID, long classID, WorkItemType contentType, long processID);

        /// <summary>
        /// This overload takes approval user objects; the other overload takes (type, id) pairs and
        /// documents its result as true when at least one user was removed.
        /// </summary>
        bool RemoveApprovalUserFromLevel(string datasourcename, long levelID, IEnumerable<IApprovalUser> userList);

        /// <summary>
        /// Removes approval users from an approval level
        /// </summary>
        /// <param name="datasourcename">The datasource</param>
        /// <param name="levelID">The level ID to remove users from</param>
        /// <param name="userList">The user rules to remove</param>
        /// <returns>True if at least one user was removed; false if all specified users were not on the level
        /// or were otherwise not removed</returns>
        bool RemoveApprovalUserFromLevel(string datasourcename, long levelID, IEnumerable<Tuple<ApprovalUserType, long>> userList);

        /// <summary>
        /// This sets the level's approval type, which governs how its approvers' decisions combine.
        /// </summary>
        void SetApprovalLevelOptions(string datasourcename, long levelID, ApprovalType approvalType);

        /// <summary>
        /// This returns a List, so the caller receives a collection it may modify.
        /// </summary>
        System.Collections.Generic.List<IApprovalUser> GetApprovalUsersForLevelID(string datasourcename, long levelID);

        /// <summary>
        /// The same item and process keys as DeleteWorkItemFirstApprovers apply here, but this
        /// clears auto-approved users instead.
        /// </summary>
        void DeleteWorkItemAutoApprovedUsers(string datasourcename, long contentID, long classID, WorkItemType contentType, long processID);

        /// <summary>
        /// The parameter is named contenttype here but contentType elsewhere; the meaning is the
        /// same.
        /// </summary>
        ICoreObjectList<IWorkItemApproverStatus> GetWorkItemFirstApprovers(string datasourcename, long contentID, long classID, WorkItemType contenttype, long processId);

        /// <summary>
        /// Deletes a user rule from an approval process. This includes all users assigned to that rule
        /// </summary>
        /// <param name="datasourcename">The name of the data source</param>
        /// <param name="userRuleID">The ID of the user rule to delete</param>
        void DeleteUserRule(string datasourcename, long userRuleID);

        /// <summary>
        /// The new user rule is attached to an approval level and a rule. It is removed with
        /// DeleteUserRule, which also removes its users.
        /// </summary>
        IApprovalUserRule CreateNewUserRule(string datasourcename, long approvallevelid, long ruleid);

        /// <summary>
        /// Retrieves user rules in the system based on an approval level id
        /// </summary>
        /// <param name="datasourcename">The name of the data source</param>
        /// <param name="approvallevelid">The ID of the approval level to retrieve user rules by</param>
        /// <returns>A list of user rules</returns>
        ICoreObjectList<IApprovalUserRule> GetApprovalUserRulesForApprovalLevelID(string datasourcename, long approvallevelid);

        /// <summary>
        /// Gets the approval process id for a level id
        /// </summary>
        /// <param name="datasourcename">The name of the data source</param>
        /// <param name="levelID">The ID of the approval level to use</param>
        /// <returns>The ID of the approval process that is associated with the specified approval level</returns>
        long GetApprovalProcessIdForApprovalLevelId(string datasourcename, long levelID);

        /// <summary>
        /// Add approval users to an approval level
        /// </summary>
        /// <param name="datasourcename">The datasource</param>
        /// <param name="levelID">The level ID to add users to</param>
        /// <param name="userList">The users to add</param>
        void AddApprovalUserToLevel(string datasourcename, long levelID, IEnumerable<IApprovalUser> userList);

        /// <summary>
        /// Update an approval process rule with a new name and description
        /// </summary>
        /// <param name="datasourcename">The name of the datasource</param>
        /// <param name="ruleID">The ID of approval rule to update</param>
        /// <param name="name">The new name of the rule</param>
        /// <param name="description">The new description of the rule</param>
        /// <param name="deleteConditions">If true, deletes all the approval rule conditions with the approval rule.</param>
        void UpdateApprovalRule(string datasourcename, long ruleID, string name, string description, bool deleteConditions);

        /// <summary>
        /// Determines whether an approval rule name used by a specific approval rule type is already in use
        /// </summary>
        /// <param name="datasourcename">The datasource name</param>
        /// <param name="ruletype">The type of approval rule to check</param>
        /// <param name="rulename">The name to check against</param>
        /// <param name="approvalprocessid">The id of the approval process to check</param>
        /// <returns>True if the name is in use; otherwise false</returns>
        bool IsApprovalRuleNameInUse(string datasourcename, ApprovalRuleType ruletype, string rulename, long approvalprocessid);

        /// <summary>
        /// Determines whether an approval rule name used by a specific approval rule type is already in use
        /// </summary>
        /// <param name="datasourcename">The datasource name</param>
        /// <param name="ruletype">The type of approval rule to check</param>
        /// <param name="rulename">The name to check against</param>
        /// <param name="approvalprocessid">The id of the approval process to check</param>
        /// <param name="excludeid">The id of the approval rule to exclude from the check</param>
        /// <returns>True if the name is in use; otherwise false</returns>
        bool IsApprovalRuleNameInUse(string datasourcename, ApprovalRuleType ruletype, string rulename, long approvalprocessid, long excludeid);

        /// <summary>
        /// This returns the users of one user rule; to edit them, use AddApprovalUserToUserRule and
        /// RemoveApprovalUserFromUserRule.
        /// </summary>
        System.Collections.Generic.List<IApprovalUser> GetApprovalUsersForUserRuleID(string datasourcename, long userRuleID);

        /// <summary>
        /// Add approval users to a user rule
        /// </summary>
        /// <param name="datasourcename">The datasource</param>
        /// <param name="userRuleID">The user rule to add users to</param>
        /// <param name="userList">The users to add to the user rule</param>
        void AddApprovalUserToUserRule(string datasourcename, long userRuleID, IEnumerable<IApprovalUser> userList);

        /// <summary>
        /// Removes approval users from a user rule
        /// </summary>
        /// <param name="datasourcename">The datasource</param>
        /// <param name="userRuleID">The user rule to remove users from</param>
        /// <param name="userList">A tuple consisting of the user type and user ID to remove from the user rule</param>
        /// <returns>True if at least one user was removed; false if all specified users were not on the level
        /// or were otherwise not removed</returns>
        bool RemoveApprovalUserFromUserRule(string datasourcename, long userRuleID, IEnumerable<Tuple<ApprovalUserType, long>> userList);

        /// <summary>
        /// Updates the delegation date range for the specified user.
        /// </summary>
        /// <param name="datasourcename"></param>
        void UpdateDelegationDateRange(string datasourcename, long forUserID, bool useDateRange, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Gets all Approval Processes for a workitem type
        /// </summary>
        /// <param name="datasourcename">The datasource to check</param>
        /// <param name="itemtypeid">The ID number of the item type to check</param>
        /// <param name="contenttype">The content type to check</param>
        /// <returns>A collection of approval processes associated with the specified work item type</returns>
        ICoreObjectList<IApprovalProcess> GetAllApprovalProcessesForWorkItemType(string datasourcename, long itemtypeid, WorkItemType contenttype);

        /// <summary>
        /// This takes a session rather than a datasource name, unlike most members of this
        /// interface.
        /// </summary>
        IEnumerable<IUserInfo> GetAllUsersAssignedToApprovalProcess(ISession session, long approvalprocessid);

        /// <summary>
        /// Returns a member for each approver assigned at the levels specified
        /// </summary>
        /// <param name="datasourcename">The name of the datasource</param>
        /// <param name="approverType">The approver type for which to return values from the specified level list</param>
        /// <param name="approvalLevels">A collection of levels containing approvers of the specified type to return</param>
        /// <returns>A collection of user or role IDs which must approve at the specified approval levels (as specified
        /// by the approverType parameter)</returns>
        IEnumerable<long> GetApproversOfTypeOnSpecifiedApprovalLevels(string datasourcename, ApprovalUserType approverType, IEnumerable<long> approvalLevels);

        /// <summary>
        /// This returns every process the item is in; an item may be in more than one.
        /// </summary>
        ICoreObjectList<IApprovalProcess> GetWorkItemProcesses(string datasourcename, long contentID, long classID, WorkItemType contentType);

        /// <summary>
        /// The approval process numbers recorded for the item in the approval audit log.
        /// </summary>
        IEnumerable<long> GetProcessesForWorkItemFromAuditLog(string datasourcename, long contentID, long classID, WorkItemType contentType);

        /// <summary>
        /// This overload returns every status; the next one filters to a single ApprovalStatusType.
        /// </summary>
        ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusListForProcessLevel(string datasourcename, long contentID, long classID, WorkItemType contenttype, long approvalprocessid, long approvallevelid);

        /// <summary>
        /// Only approvers whose status equals specificstatus are returned.
        /// </summary>
        ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusListForProcessLevel(string datasourcename, long contentID, long classID, WorkItemType contenttype, long approvalprocessid, long approvallevelid, ApprovalStatusType specificstatus);

        /// <summary>
        /// This is process-wide, across all levels, filtered to one status.
        /// </summary>
        ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusListForProcess(string datasourcename, long contentID, long classID, WorkItemType contenttype, long approvalprocessid, ApprovalStatusType specificstatus);

        /// <summary>
        /// This is process-wide and unfiltered.
        /// </summary>
        ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusListForProcess(string datasourcename, long contentID, long classID, WorkItemType contenttype, long approvalprocessid);

        /// <summary>
        /// This returns a list even for a single user, because one user can hold a status on
        /// several levels.
        /// </summary>
        ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusForProcessUser(string datasourcename, long contentID, long classID, WorkItemType contenttype, long approvalprocessid, long userid);
        

        /// <summary>
        /// Use this for an item not yet recorded in the process; UpdateExistingWorkItemApproval
        /// handles one that already exists.
        /// </summary>
        bool InsertNewWorkItemApproval(string datasourcename, IWorkItemApproval workitemapproval);

        /// <summary>
        /// This returns a long, not a bool, unlike the insert call; callers should not treat it as
        /// a success flag.
        /// </summary>
        long UpdateExistingWorkItemApproval(string datasourcename, IWorkItemApproval workitemapproval);

        /// <summary>
        /// Level ID narrows the lookup to a single status object.
        /// </summary>
        IWorkItemApproverStatus GetWorkItemApproverStatusForProcessUserOnLevel(string datasourcename, long contentID, long classID, WorkItemType contenttype, long approvalprocessid, long levelID, long userid);

        /// <summary>
        /// The bool result reports whether the row was added.
        /// </summary>
        bool AddAutoApprovedUser(string datasourcename, long processID, long contentID, long classID, WorkItemType contentType, long userID);

        /// <summary>
        /// This overwrites the approver's status on the given level with the status passed in.
        /// </summary>
        void UpdateWorkItemApproverUserStatus(string datasourcename, long contentID, long classID, WorkItemType contentType, long approvalprocessid, long levelID, long userID, ApprovalStatusType status);

        /// <summary>
        /// This is scoped to one level of one process for the item.
        /// </summary>
        bool RemoveCurrentWorkItemApproversFromApprovalProcess(string datasourcename, long contentID, long classID, WorkItemType contentType, long approvalprocessid, long approvallevelid);

        /// <summary>
        /// This overload passes no mustapprove flag; the next overload sets it explicitly.
        /// </summary>
        bool AddWorkItemApprover(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID);

        /// <summary>
        /// mustapprove marks whether this approver's decision is required.
        /// </summary>
        bool AddWorkItemApprover(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID, bool mustapprove);

        /// <summary>
        /// The key matches AddWorkItemApprover, so the same process, level, item and user must be
        /// supplied to remove that approver.
        /// </summary>
        bool DeleteWorkItemApprover(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID);

        /// <summary>
        /// The parameter order differs here: userID comes before contentType, unlike in the
        /// neighbouring Add calls.
        /// </summary>
        bool AddWorkItemSystemAutoApproved(string datasourcename, long processID, long contentID, long classID, long userID, WorkItemType contentType);

        /// <summary>
        /// This is level-scoped, unlike AddAutoApprovedUser, which takes no level.
        /// </summary>
        bool AddWorkItemAutoApprovedUser(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID);

        /// <summary>
        /// The out list is meaningful only when the result is true.
        /// </summary>
        bool TryGetUsersInApprovalRole(string datasourcename, long roleid, out System.Collections.Generic.List<long> userids);

        /// <summary>
        /// This returns the conditions attached to one rule; their properties are read with
        /// GetApprovalRuleConditionProperties.
        /// </summary>
        ICoreObjectList<IApprovalRuleCondition> GetConditionsForApprovalRule(string datasourcename, long ruleID);

        /// <summary>
        /// This returns every rule in the process.
        /// </summary>
        ICoreObjectList<IApprovalRule> GetApprovalRulesForApprovalProcessID(string datasourcename, long approvalprocessid);

        /// <summary>
        /// This returns the user rules across the whole process, not per level.
        /// </summary>
        ICoreObjectList<IApprovalUserRule> GetAllUserRulesForProcess(string datasourcename, long processID);

        /// <summary>
        /// In each pair the first value is the rule ID, so a user can appear once per rule they
        /// belong to.
        /// </summary>
        System.Collections.Generic.List<Tuple<long, IApprovalUser>> GetAllApprovalUsersForProcessIDByRule(string datasourcename, long processID);

        /// <summary>
        /// Deletes an automatic approval path and it's conditions recursively
        /// </summary>
        /// <param name="datasourcename">The data source name</param>
        /// <param name="approvalprocessid">The id of the approval process</param>
        /// <param name="autoapprovalpathid">The id of the approval path to delete</param>
        void DeleteAutoApprovalPath(string datasourcename, long approvalprocessid, long autoapprovalpathid);

        /// <summary>
        /// Gets a list of role ids that are assigned to an approval process
        /// </summary>
        /// <param name="datasourcename">The datasource to check</param>
        /// <param name="approvalprocessid">The approval process id to check</param>
        /// <returns>A list of role ids</returns>
        IEnumerable<long> GetApprovalRolesAssignedToApprovalProcess(string datasourcename, long approvalprocessid);

        /// <summary>
        /// Retrieves a list of all work items that are still pending approval given a specific approval process
        /// </summary>
        /// <param name="datasourcename">The name of the datasource</param>
        /// <param name="approvalprocessid">The id of the approval process</param>
        /// <param name="status">The status of pending work items to retrieve</param>
        /// <returns>A list of work items that are pending approval in an approval process</returns>
        IEnumerable<IWorkItemApproval> GetAllApprovalPendingWorkItemsOfProcess(string datasourcename, long approvalprocessid, ApprovalStatusType status);

        /// <summary>
        /// Determines if a process has been attached to any work item records.
        /// </summary>
        /// <param name="datasourcename">The datasource name.</param>
        /// <param name="processID">The process to check.</param>
        /// <returns>True if process is in use; otherwise false.</returns>
        bool IsApprovalProcessInUse(string datasourcename, long processID);

        /// <summary>
        /// This returns the levels across all paths of the process; for the levels of one path in
        /// order, use GetOrderedApprovalLevelsForApprovalPathID.
        /// </summary>
        ICoreObjectList<IApprovalLevel> GetAllApprovalLevelsForProcess(string datasourcename, long processID);

        /// <summary>
        /// In each pair the first value is the level ID.
        /// </summary>
        System.Collections.Generic.List<Tuple<long, IApprovalUser>> GetDefaultApprovalUsersForProcessIDByLevel(string datasourcename, long processID);

        /// <summary>
        /// The array order defines the sequence, so the first ID in the array becomes the first
        /// level.
        /// </summary>
        void SetLevelSequence(string datasourcename, long[] levelIdList);

        /// <summary>
        /// Assigns sequence numbers to approval paths.
        /// </summary>
        /// <param name="datasourcename">The name of the data source</param>
        /// <param name="approvalpathids">The list of approval path IDs in their order</param>
        void SetApprovalPathSequence(string datasourcename, long[] approvalpathids);

        /// <summary>
        /// Assigns sequence numbers to auto approval paths
        /// </summary>
        /// <param name="datasourcename">The name of the datasource</param>
        /// <param name="autoapprovalpathids">A list of auto approval path IDs in their sequence order</param>
        void SetAutoApprovalPathSequence(string datasourcename, long[] autoapprovalpathids);

        /// <summary>
        /// The misspelled name is part of the contract; renaming it breaks implementers. This takes
        /// a session rather than a datasource name.
        /// </summary>
        ICoreObjectList<IApprovalProcess> GetAllApprovaProcessesForSession(ISession session);

        /// <summary>
        /// Gets a set of approval log entries from the data source.
        /// </summary>
        /// <param name="datasourcename">The name of the data source.</param>
        /// <param name="processIds">The list of process IDs to gather entries for.</param>
        /// <param name="fromDateTime">The beginning point of when entries are extracted.</param>
        /// <returns>A collection of approval log entries.</returns>
        IEnumerable<IApprovalLogEntry> GetApprovalLogEntriesForReport(string datasourcename, IEnumerable<long> processIds, DateTime fromDateTime);

        /// <summary>
        /// Creates a new rule condition within an approval process.
        /// </summary>
        /// <param name="datasourcename">The datasource.</param>
        /// <param name="approvalRuleID">The id of the approval rule to associate the condition with.</param>
        /// <param name="conditionType">The type of condition to create.</param>
        /// <param name="parentConditionID">The ID of the of the parent condition of the rule condition to create.</param>
        /// <param name="sequence">The sequence number of the newly created rule condition.</param>
        /// <param name="properties">A series key-value pairs that configure the rule condition.</param>
        /// <returns>The condition that has been created.</returns>
        IApprovalRuleCondition CreateNewApprovalRuleCondition(string datasourcename, long approvalRuleID, ApprovalConditionType conditionType, long parentConditionID, long sequence, System.Collections.Generic.Dictionary<string, string> properties);

        /// <summary>
        /// Retrieves a collection of the extra available properties of the condition from the datasource
        /// </summary>
        /// <param name="datasourcename">The datasource name</param>
        /// <param name="conditionID">The id of the approval rule condition to gather properties for.</param>
        IConfigurationProperties GetApprovalRuleConditionProperties(string datasourcename, long conditionID);

        /// <summary>
        /// isRoleID decides whether userOrRoleID is read as a user or as a role.
        /// </summary>
        bool AddFirstApprover(string datasourcename, long processID, long contentID, long classID, WorkItemType contentType, long userOrRoleID, bool isRoleID);

        /// <summary>
        /// The argument order here puts processID first, unlike DeleteWorkItemFirstApprovers.
        /// </summary>
        void ClearFirstWorkItemApprovers(string datasourcename, long processID, long contentID, long classID, WorkItemType contentType);

        /// <summary>
        /// This reads process IDs from the audit log, so it can include processes the item is no
        /// longer in.
        /// </summary>
        System.Collections.Generic.IEnumerable<long> GetApprovalProcessesForWorkItemFromAuditLog(string datasourcename, long contentID, long classID, WorkItemType contentType);

        /// <summary>
        /// This moves the item's approval record from fromLevelID back to toLevelID. It is paired
        /// with the _UpdateApprovers calls that follow.
        /// </summary>
        bool SendWorkItemToPreviousApprovalLevel_WorkItemApproval(string datasourcename, long contentID, long classID, WorkItemType contentType, long processID, long fromLevelID, long toLevelID);

        /// <summary>
        /// This resets approvers on the target level, recording usernum as the acting user.
        /// </summary>
        void SendWorkItemToPreviousApprovalLevel_UpdateApprovers(string datasourcename, long contentID, long classID, WorkItemType contentType, long processID, long toLevelID, long usernum);

        /// <summary>
        /// delegatenum records the delegate when the action is taken on another user's behalf.
        /// </summary>
        void SendWorkItemToPreviousApprovalLevel_UpdateApprovers(string datasourcename, long contentID, long classID, WorkItemType contentType, long processID, long toLevelID, long usernum, long delegatenum);

        /// <summary>
        /// This returns all roles in the datasource, not just the roles of one process.
        /// </summary>
        ICoreObjectList<IApprovalRole> GetAllApprovalRoles(string datasourcename);

        /// <summary>
        /// This takes a session; the name is checked separately with IsApprovalRuleNameInUse.
        /// </summary>
        IApprovalRule CreateNewApprovalRule(ISession session, long approvalprocessid, ApprovalRuleType ruleType, string name, string description);

        /// <summary>
        /// Gets the Approval Paths in their ordered sequence assigned to an approval process.
        /// </summary>
        /// <param name="datasourcename">The data source name</param>
        /// <param name="approvalprocessid">The id of the approval process</param>
        /// <returns>A collection of approval paths ordered by their sequence</returns>
        ICoreObjectList<IApprovalPath> GetOrderedApprovalPathsForApprovalProcessID(string datasourcename, long approvalprocessid);

        /// <summary>
        /// Gets the Automatic Approval Paths in their ordered sequence assigned to an approval process.
        /// </summary>
        /// <param name="datasourcename">The name of the datasource</param>
        /// <param name="approvalprocessid">The id of the approval process</param>
        /// <returns>A collection of automatic approval paths ordered by their sequence</returns>
        ICoreObjectList<IAutoApprovalPath> GetOrderedAutoApprovalPathsForApprovalProcessID(string datasourcename, long approvalprocessid);

        /// <summary>
        /// Each pair links a process to a user group; the order within the pair is not named here.
        /// </summary>
        IEnumerable<System.Tuple<long,long>> GetAllApprovalProcessUserGroupPermissions(string datasourcename);

        /// <summary>
        /// Retrieves approval log entries from the data source for a specific work item.
        /// </summary>
        /// <param name="datasourcename">The name of the data source.</param>
        /// <param name="contentID">The ID of the work item to retrieve the log entries for.</param>
        /// <param name="classID">The Class ID of the work item.</param>
        /// <param name="contentType">The type of work item.</param>
        /// <param name="processID">An optional parameter indicating the Process ID to limit the log entries for.</param>
        ICoreObjectList<IApprovalLogEntry> GetWorkItemLogEntries(string datasourcename, long contentID, long classID, WorkItemType contentType, long processID);

        /// <summary>
        /// Gets a snapshot of approval configuration values for a set of approval process IDs.
        /// </summary>
        /// <param name="datasourcename">The data source name.</param>
        /// <param name="processIds">The collection of process IDs</param>
        /// <returns>A collection of report data rows consisting of the specified configuration settings for the specified approval process IDs</returns>
        IEnumerable<IConfigurationReportDataRow> GetConfigurationForReport(string datasourcename, IEnumerable<long> processIds);

        /// <summary>
        /// Retrieves the current database date/time.
        /// </summary>
        /// <param name="datasourcename">The name of the data source.</param>
        /// <returns>The current date and time of the database at UTC.</returns>
        DateTime GetDatabaseDateTime(string datasourcename);

        /// <summary>
        /// Retrieves a collection of users that are delegating their work to another user.
        /// </summary>
        /// <param name="datasourcename">The name of the data source.</param>
        /// <param name="processIds">The process IDs to filter the query by.</param>
        /// <returns>The collection of users configured to delegate their work.</returns>
        IEnumerable<IApprovalRelatedUser> GetDelegatingUsersForReport(string datasourcename, IEnumerable<long> processIds);

        /// <summary>
        /// Each pair holds an ID and a name for a form field.
        /// </summary>
        IEnumerable<Tuple<long, string>> GetUnityFormFieldForApprovalProcess(string datasourcename, long approvalprocessid);

        /// <summary>
        /// contentType is a long here, not WorkItemType, so cast it explicitly. The long result is
        /// returned to the caller.
        /// </summary>
        long DeleteApprovalsForItem(string dataSourceName, long itemID, long classID, long contentType);

        /// <summary>
        /// This is like DeleteApprovalsForItem but removes approver rows.
        /// </summary>
        long DeleteApproversForItem(string dataSourceName, long itemID, long classID, long contenttype);

        /// <summary>
        /// The result is limited to the given user IDs.
        /// </summary>
        ICoreObjectList<IWorkItemApproverStatus>GetApprovedWorkItemApproverStatusListForProcess(string datasourcename, long contentID, long classID, WorkItemType contenttype, long approvalprocessid, IEnumerable<long> userIDs);
    }
}
