/*
 * Finds and removes rows in rights and assignment tables that point at user groups, life cycles,
 * queues, tasks, API tasks, users or roles no longer valid. Many members come in pairs: a Get
 * method returns the offending IDs, and a matching Delete method takes those IDs back to remove
 * the rows, so findings can be reported before anything is repaired. Some lookups are bounded by
 * life cycle, system task or API task IDs, while others scan a whole table.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface IItemRightsRefIntegrityDataAccess
  {
    // For use with IssueRepairByLifeCycleIds and a list of the UserGroup ids to check

    // userglc
    HashSet<long> GetInvalidUsergroupIdsInUserglcTable(
      IEnumerable<long> lifeCycleIds);

    /// <summary>
    /// Takes the same life cycle IDs given to the lookup above, together with the user group IDs
    /// that lookup returned.
    /// </summary>
    void DeleteUserglcRow_ForUsergroups(
      IEnumerable<long> lifeCycleIds,
      IEnumerable<long> userGroupIds);

    // userglcstate
    HashSet<long> GetInvalidUsergroupIdsInUserglcstateTable(
      IEnumerable<long> lifeCycleIds);

    /// <summary>
    /// Same pairing as above, for the userglcstate table.
    /// </summary>
    void DeleteUserglcstateRow_ForUsergroups(
      IEnumerable<long> lifeCycleIds,
      IEnumerable<long> userGroupIds);

    // usergxtasklist (LC)
    HashSet<long> GetInvalidUsergroupIdsInUsergxtasklistTable_LC(
      IEnumerable<long> lifeCycleIds);

    /// <summary>
    /// The _LC suffix marks the variant bounded by life cycle IDs; the _SysTasks pair below bounds
    /// the same table by system task IDs instead.
    /// </summary>
    void DeleteUsergxtasklistRowsInLC_ForUsergroups(
      IEnumerable<long> lifeCycleIds,
      IEnumerable<long> userGroupIds);

    // usergxtasklist (SYS_TASKS)
    HashSet<long> GetInvalidUsergroupIdsInUsergxtasklistTable_SysTasks(
      IEnumerable<long> systemTaskIds);

    /// <summary>
    /// Pass the system task IDs used for the lookup and the user group IDs it reported.
    /// </summary>
    void DeleteUsergxtasklistRowsInSysTasks_ForUsergroups(
      IEnumerable<long> systemTaskIds,
      IEnumerable<long> userGroupIds);

    // usergwfapitask
    HashSet<long> GetInvalidUsergroupIdsInUsergwfapitaskTable_ApiTasks(
      IEnumerable<long> apiTaskIds);

    /// <summary>
    /// Bounded by API task IDs rather than life cycles.
    /// </summary>
    void DeleteUsergwfapitaskRowsInApiTasks_ForUsergroups(
      IEnumerable<long> apiTaskIds,
      IEnumerable<long> userGroupIds);

    // For use with IssueRepairAllLifeCycles

    // userglc
    HashSet<long> GetInvalidLifeCyclesInUserglcTable();

    /// <summary>
    /// Unlike the scoped methods above, these whole-table lookups take no scope IDs, and each
    /// Delete takes only the IDs its Get returned.
    /// </summary>
    void DeleteInvalidLifeCyclesFromUserglc(
      IEnumerable<long> invalidIds);

    // userglcstate
    HashSet<long> GetInvalidQueuesInUserglcstateTable();

    void DeleteInvalidQueuesFromUserglcstate(
      IEnumerable<long> invalidIds);

    // usergxtasklist
    HashSet<long> GetInvalidTasksInUsergxtasklistTable();

    void DeleteInvalidTasksFromUsergxtasklist(
      IEnumerable<long> invalidIds);

    // usergwfapitask
    HashSet<long> GetInvalidApiTasksInUsergwfapitaskTable();

    void DeleteInvalidApiTasksFromUsergwfapitask(
      IEnumerable<long> invalidIds);

    // For use with IssueRepairLifeCycleIds & IssueRepairAllLifeCycles

    // itemlcxuser
    HashSet<long> GetInvalidQueuesInItemlcxuserTable(
      IEnumerable<long> lifecycleIdsToValidate);

    /// <summary>
    /// The lookup is limited to the given life cycles, but the delete takes only the invalid queue
    /// IDs, with no scope.
    /// </summary>
    void DeleteInvalidQueuesFromItemlcxuser(
      IEnumerable<long> invalidIds);

    // workitemlcxassignment
    HashSet<long> GetInvalidQueuesInWorkitemlcxassignmentTable(
      IEnumerable<long> lifecycleIdsToValidate);

    void DeleteInvalidQueuesFromWorkitemlcxassignment(
      IEnumerable<long> invalidIds);

    /// <summary>
    /// Returns queues, with ID and name, in the given life cycles that hold items with no
    /// assignees; the Legacy and Unity variants cover the two load-balancing schemes.
    /// </summary>
    IEnumerable<ItemIdAndName> GetLegacyLbQueuesHavingItemsWithZeroAssignees(
      IEnumerable<long> lifecycleIdsToValidate);

    IEnumerable<ItemIdAndName> GetUnityLbQueuesHavingItemsWithZeroAssignees(
      IEnumerable<long> lifecycleIdsToValidate);

    // Table itemlcxuser (Legacy Load Balanced)
    IEnumerable<long> GetDeletedUsersWithLegacyLbAssignments(
      IEnumerable<long> lifecycleIdsToValidate);

    /// <summary>
    /// Deleted and deactivated users come from separate lookups, but both kinds of ID go to the
    /// same delete methods below.
    /// </summary>
    IEnumerable<long> GetDeactivatedUsersWithLegacyLbAssignments(
      IEnumerable<long> lifecycleIdsToValidate);

    /// <summary>
    /// Unity counterparts of the two legacy user lookups above.
    /// </summary>
    IEnumerable<long> GetDeletedUsersWithUnityLbAssignments(
      IEnumerable<long> lifecycleIdsToValidate);

    IEnumerable<long> GetDeactivatedUsersWithUnityLbAssignments(
      IEnumerable<long> lifecycleIdsToValidate);

    /// <summary>
    /// Removes the given user IDs from itemlcxuser; its partner below does the same for
    /// workitemlcxassign, so legacy and Unity rows are cleared by separate calls.
    /// </summary>
    void DeleteInvalidUsersFromItemlcxuser(
      IEnumerable<long> invalidIds);

    void DeleteInvalidUsersFromWorkitemlcxassign(
      IEnumerable<long> invalidIds);

    // itemlcxuser (Legacy Load Balanced)

    void DeleteInvalidUserGroupsFromItemlcxuser(
      IEnumerable<long> invalidIds);

    // workitemlcxassignment (Unity Load Balanced)

    void DeleteInvalidUserGroupsFromWorkitemlcxassign(
      IEnumerable<long> invalidIds);

    /// <summary>
    /// Role deletes follow the same legacy and Unity split as the user and group deletes.
    /// </summary>
    void DeleteInvalidRolesFromItemlcxuser(
      IEnumerable<long> invalidIds);

    void DeleteInvalidRolesFromWorkitemlcxassign(
      IEnumerable<long> invalidIds);

    /// <summary>
    /// User groups and roles have only deleted-item lookups, with no deactivated counterpart.
    /// </summary>
    IEnumerable<long> GetDeletedUserGroupsWithLegacyLbAssignments(
      IEnumerable<long> lifecycleIdsToValidate);

    IEnumerable<long> GetDeletedUserGroupsWithUnityLbAssignments(
      IEnumerable<long> lifecycleIdsToValidate);

    IEnumerable<long> GetDeletedRolesWithLegacyLbAssignments(
      IEnumerable<long> lifecycleIdsToValidate);

    IEnumerable<long> GetDeletedRolesWithUnityLbAssignments(
      IEnumerable<long> lifecycleIdsToValidate);

    // For the next 2 methods, list of [Item1=UserId, Item2=QueueId]
    List<Tuple<ItemIdAndName, ItemIdAndName>> GetLbUsersWithNoLegacyQueueRights(
      IEnumerable<long> scopeLifeCycleIds);

    /// <summary>
    /// The two deletes below take the same user-then-queue order, but as plain IDs rather than ID
    /// and name pairs.
    /// </summary>
    List<Tuple<ItemIdAndName, ItemIdAndName>> GetLbUsersWithNoUnityQueueRights(
      IEnumerable<long> scopeLifeCycleIds);

    // lcstatexuser, valuesToDelete format: [Item1=user, Item2=queue]
    void DeleteFromLcstatexuserByUserAndState(IEnumerable<Tuple<long, long>> usersXqueues);

    // lcstatexassignment, valuesToDelete format: [Item1=user, Item2=queue]
    void DeleteFromLcstatexassignmentByUserAndState(IEnumerable<Tuple<long, long>> usersXqueues);

    // Table lcstateprops (only for privileges: _UsersCanPerformTaskDefaultTaskList & _PrivilegedUsersCanPerformTaskDefaultTaskList)
    IEnumerable<long> GetInvalidQueuesWithPrivileges();

    /// <summary>
    /// Users and user groups are checked only within the given life cycles, while the queue check
    /// above takes no scope.
    /// </summary>
    IEnumerable<long> GetInvalidUsersWithQueuePrivileges(
      IEnumerable<long> lifecycleIdsToValidate);

    IEnumerable<long> GetInvalidUserGroupsWithQueuePrivileges(
      IEnumerable<long> lifecycleIdsToValidate);

    void DeletePrivilegesForDeletedQueues(
      IEnumerable<long> invalidIds);

    /// <summary>
    /// Takes the invalid user IDs plus the life cycle IDs that bounded the lookup.
    /// </summary>
    void DeleteQueuePrivilegesForDeletedUsersInScopes(
      IEnumerable<long> invalidIds,
      IEnumerable<long> scopeLifeCycleIds);

    /// <summary>
    /// Group counterpart of the user privilege delete above.
    /// </summary>
    void DeleteQueuePrivilegesForDeletedUserGroupsInScopes(
      IEnumerable<long> invalidIds,
      IEnumerable<long> scopeLifeCycleIds);
  }
}
