/*
 * Collects findings from system-issue checks, with one Add method for each kind of issue, and
 * writes them as text to a TextWriter as either a full report or a find-only report. The Add
 * methods fall into groups: load balancing, life cycles, predefined and ad hoc tasks, deleted user
 * groups and workflow objects, load-balancing queues and assignees, queue privileges and
 * resequenced task lists.
 */
namespace Meldanix.Workflow.Cca.SystemIssues;

using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;

internal interface IReportGenerator
{
    void WriteReport(TextWriter writer);

    void WriteFindOnlyReport(TextWriter writer);

    void AddCategory(ICategory category);

    /// <summary>
    /// T names the DataObject type of the linking table. Its rows arrive as values of
    /// TextReportGenerator's nested ItemIdAndNameWithColumn type.
    /// </summary>
    void AddDeletedLinkingTableRowsForOrphanedObjectIds<T>(
        IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> orphanObjectIds)
        where T:DataObject;

    // Load balancing
    void AddOrphanQueues(IEnumerable<ScopedToOrphanItem> orphanQueues);
    void AddStaledRuleBasedLoadBalanceAssignments(
        IEnumerable<ScopedToOrphanItem> staledAssignments);

    /// <summary>
    /// Takes a single orphan item, whereas the other load-balancing methods take sequences.
    /// </summary>
    void AddDeletedOrphanItem(ScopedToOrphanItem orphanItem);

    // Life Cycle
    void AddItemLCWithInconsistentStatus(IEnumerable<Tuple<itemlc, long>> wfDocuments);


    // WindowsImportSystemTask
    void AddQueuesHavingSameTaskAsPredefinedTasks(IEnumerable<long> queueIds);
    /// <summary>
    /// These methods take plain long ids for tasks rather than id-and-name pairs.
    /// </summary>
    void AddPreDefinedTasksUsedInMultipleQueues(IEnumerable<long> taskIds);
    void AddPreDefinedTasksNotHavingCorrespondingFlagSet(IEnumerable<long> taskIds);
    void AddPreDefinedTasksHavingWrongScopes(IEnumerable<long> taskIds);
    void AddAdHocTasksUsedAsPreDefinedTasks(IEnumerable<long> taskIds);
    void AddAdHocTasksUsedInMultipleScopes(IEnumerable<long> taskIds);

    /// <summary>
    /// T must derive from DataObject and sets the table type that the ids belong to.
    /// </summary>
    void AddRenamedTableRowsForTableIds<T>(IEnumerable<long> tableIds)
        where T : DataObject;

    // Deleted User Groups
    void AddDeletedUserGroupsWithRightsToWfItems(IEnumerable<long> groupIds);

    // Deleted Life-cycles, Queues and Tasks
    void AddDeletedLifeCyclesWithUserGroupsAssigned(IEnumerable<long> lifeCycleIds);
    void AddDeletedQueuesWithUserGroupsAssigned(IEnumerable<long> queueIds);
    void AddDeletedTasksWithUserGroupsAssigned(IEnumerable<long> taskIds);
    void AddDeletedApiTasksWithUserGroupsAssigned(IEnumerable<long> apiTaskIds);

    //Deleted LegacyLb queues and Unity Queues
    void AddInvalidLbLegacyQueuesWithItemsAssigned(IEnumerable<long> lbQueueIds);

    void AddInvalidLbUnityQueuesWithItemsAssigned(IEnumerable<long> lbQueueIds);

    void AddLegacyLbAssignmentsWithNoAssignee(IEnumerable<ItemIdAndName> queues);

    void AddUnityLbAssignmentsWithNoAssignee(IEnumerable<ItemIdAndName> queues);

    void AddInvalidLbUserIds(IEnumerable<long> userIds);

    void AddInvalidLbUserGroupIds(IEnumerable<long> userGroupIds);

    void AddInvalidLbRoleIds(IEnumerable<long> roleIds);

    /// <summary>
    /// Each tuple pairs two ItemIdAndName values, and this method takes a List where most others
    /// take any IEnumerable.
    /// </summary>
    void AddLbUsersWithoutQueueRights(List<Tuple<ItemIdAndName, ItemIdAndName>> usersInQueues);

    // UserPrivilege for Queue and Non-Context Queue
    void AddIdsOfInvalidQueuesWithPrivileges(IEnumerable<long> queueIds);

    void AddIdsOfInvalidUsersWithQueuePrivileges(IEnumerable<long> userIds);

    void AddIdsOfInvalidUserGroupsWithQueuePrivileges(IEnumerable<long> userIds);

    //Resequenced tasklists
    void AddResequencedTaskLists(IEnumerable<long> resequencedTaskListIds);
}
