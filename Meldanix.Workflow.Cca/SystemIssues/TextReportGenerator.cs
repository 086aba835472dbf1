/*
 * Collects the findings of workflow system-issue checks into per-category buckets and writes them
 * out as a plain-text report. A caller first calls AddCategory, which makes a new CategoryIssues
 * the current one. Every later Add call forwards to that current category, so each finding lands
 * in whichever category was added last. WriteReport or WriteFindOnlyReport then writes a header
 * with date, user and mode. It walks the categories in the order they were added, writing each
 * finding section that has content, then one sub-section per scoped item, and a no-issues line
 * when a category's running count stays at zero. All labels come from the localized string
 * provider by resource key, and id lists are sorted and wrapped by AppendIds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.SystemIssues
{
    /// <summary>
    /// Nothing in this class ever clears _categories or the category buckets, so calling a write
    /// method twice on the same instance writes the same content twice, and findings added between
    /// the two calls appear in the second output.
    /// </summary>
    internal sealed class TextReportGenerator : IReportGenerator
    {
        #region inner Objects

        /// <summary>
        /// An ItemIdAndName that also carries the name of the referencing column.
        /// AddDeletedOrphanRowsForTables groups these by that column, so rows from the same table
        /// but different columns get separate headings.
        /// </summary>
        public class ItemIdAndNameWithColumn : ItemIdAndName
        {
            public ItemIdAndNameWithColumn(long id, string name, ItemKind kind, string refColumnName)
                : base(id, name, kind)
            {
                _refColumnName = refColumnName;
            }

            /// <summary>
            /// The column name is folded into the hash, so two entries that differ only by column
            /// hash differently in the HashSet that stores them. A null refColumnName passed to the
            /// constructor makes this call throw, because GetHashCode is invoked on the field
            /// directly.
            /// </summary>
            public override int GetHashCode()
            {
                return HashCode.Combine(Id, Name, Kind, _refColumnName.GetHashCode());
            }
            public string ReferencingColumnName { get { return _refColumnName; } }
            /// <summary>
            /// The string.Empty initializer is always overwritten by the constructor, so the field
            /// holds exactly what the caller passed, null included.
            /// </summary>
            string _refColumnName = string.Empty;
        }



        #endregion

        #region Private Members

        /// <summary>
        /// Supplies the timestamp printed in the report header; it is read once per write call.
        /// </summary>
        readonly IClock _clock;
        readonly ILocalizedStringProvider _localizedStringProvider;
        /// <summary>
        /// Used together with _userId only in AddHeader, to resolve the display name printed on the
        /// user line.
        /// </summary>
        readonly IUserInfoProvider _userInfoProvider;
        readonly long _userId;
        /// <summary>
        /// Categories in the order AddCategory was called; the report writes them in this same
        /// order.
        /// </summary>
        readonly List<CategoryIssues> _categories = new List<CategoryIssues>();
        /// <summary>
        /// Null until the first AddCategory call. Every forwarding Add method dereferences it, so
        /// calling any of them before AddCategory throws a NullReferenceException.
        /// </summary>
        CategoryIssues _currentCategory;
        
        /// <summary>
        /// Holds all findings for one category. Most buckets are plain id sets or lists filled by
        /// the Add methods, while the three scoped buckets also record their scope item in _scopes
        /// so the writer can emit one sub-section per scope.
        /// </summary>
        class CategoryIssues
        {
            readonly ICategory _category;
            /// <summary>
            /// Distinct scope items gathered from orphan queues, stale assignments and deleted
            /// orphan items. WriteReport iterates this set to build the per-scope sub-sections, and
            /// HashSet gives no guaranteed enumeration order for them.
            /// </summary>
            readonly HashSet<ItemIdAndName> _scopes = new HashSet<ItemIdAndName>();
            readonly HashSet<ScopedToOrphanItem> _orphanQueues = new HashSet<ScopedToOrphanItem>();
            readonly HashSet<ScopedToOrphanItem> _staledRuleBasedLBAssignments = new HashSet<ScopedToOrphanItem>();
            readonly HashSet<ScopedToOrphanItem> _deletedOrphanItems = new HashSet<ScopedToOrphanItem>();            
            /// <summary>
            /// Keyed by the DataObject type passed as the generic argument. Each value is the
            /// caller's sequence, or a lazy Concat chain of several, and is enumerated only when
            /// the report is written.
            /// </summary>
            readonly Dictionary<Type, IEnumerable<long>> _renamedItems = new Dictionary<Type, IEnumerable<long>>();
            /// <summary>
            /// Keyed by DataObject type even though the name mentions table names.
            /// AddDeletedLinkingTableRowsForOrphanedObjectIds stores each value as a HashSet, so
            /// repeated rows across calls collapse.
            /// </summary>
            readonly Dictionary<Type, IEnumerable<ItemIdAndNameWithColumn>> _tableNameToDeletedObjIds = new Dictionary<Type, IEnumerable<ItemIdAndNameWithColumn>>();
            /// <summary>
            /// Item1 supplies the lcnum, statenum, itemnum and status fields and Item2 a separate
            /// long; all five go into one localized detail line per tuple.
            /// </summary>
            readonly List<Tuple<itemlc, long>> _wfDocumentsWithWrongStatus = new List<Tuple<itemlc, long>>();
            /// <summary>
            /// The HashSet buckets from here on drop repeated ids, so the per-id counts in the
            /// report are counts of distinct ids. The List buckets below keep every entry passed
            /// in, duplicates included.
            /// </summary>
            readonly HashSet<long> _queuesHavingSameTaskAsPredefinedTasks = new HashSet<long>();
            readonly HashSet<long> _predefinedTasksUsedInMultipleQueues = new HashSet<long>();
            readonly HashSet<long> _predefinedTasksNotHavingFlagSet = new HashSet<long>();
            readonly HashSet<long> _predefinedTasksHavingWrongScopes = new HashSet<long>();
            readonly HashSet<long> _adhocTasksUsedAsPredefinedTask = new HashSet<long>();
            readonly HashSet<long> _adhocTasksUsedInMultipleScopes = new HashSet<long>();
            readonly HashSet<long> _invalidUserGroupIds = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidLifeCyclesWithUserGroupsAssigned = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidQueuesWithUserGroupsAssigned = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidTasksWithUserGroupsAssigned = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidApiTasksWithUserGroupsAssigned = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidLegacyLbQueuesWithItemsAssigned = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidUnityLbQueuesWithItemsAssigned = new HashSet<long>();
            /// <summary>
            /// Kept as lists, so a queue passed twice is printed and counted twice.
            /// </summary>
            readonly List<ItemIdAndName> _legacyLbQueuesWithZeroAssignees = new List<ItemIdAndName>();
            readonly List<ItemIdAndName> _unityLbQueuesWithZeroAssignees = new List<ItemIdAndName>();
            readonly HashSet<long> _idsOfInvalidLbUsers  = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidLbUserGroups = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidLbRoles = new HashSet<long>();
            /// <summary>
            /// Each tuple pairs a user (Item1) with a queue (Item2); AddLbUsersWithNoQueueRights
            /// prints the name and id of both.
            /// </summary>
            readonly List<Tuple<ItemIdAndName, ItemIdAndName>> _usersInQueues = new List<Tuple<ItemIdAndName, ItemIdAndName>>();
            readonly HashSet<long> _idsOfInvalidQueusWithPrivileges = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidUsersWithPrivileges = new HashSet<long>();
            readonly HashSet<long> _idsOfInvalidUserGroupsWithPrivileges = new HashSet<long>();
            readonly HashSet<long> _resequencedTaskLists = new HashSet<long>();

            public CategoryIssues(ICategory category)
            {
                _category = category;
            }

            public string Name { get { return _category.Name; } }
            /// <summary>
            /// Exposes the scope set so WriteReport can drive the per-scope sub-sections from it.
            /// </summary>
            public IEnumerable<ItemIdAndName> ScopedItems { get { return _scopes; } }
            public IEnumerable<ScopedToOrphanItem> OrphanQueues { get { return _orphanQueues; } }
            public IEnumerable<ScopedToOrphanItem> StaledRuleBasedLBAssignments { get { return _staledRuleBasedLBAssignments; } }
            public IEnumerable<ScopedToOrphanItem> DeletedOrphanItems { get { return _deletedOrphanItems; } }
            /// <summary>
            /// Exposed as the live dictionary, not a copy; AddDeletedOrphanRowsForTables enumerates
            /// it while writing.
            /// </summary>
            public IDictionary<Type, IEnumerable<ItemIdAndNameWithColumn>> DeletedOrphanRowsForTableToIds { get { return _tableNameToDeletedObjIds; } }
            public IDictionary<Type, IEnumerable<long>> RenamedItems { get { return _renamedItems; } }
            public IEnumerable<Tuple<itemlc, long>> WorkflowDocumentsWithWrongStatus { get { return _wfDocumentsWithWrongStatus; } }
            public IEnumerable<long> QueuesHavingSameTaskAsPredefinedTasks { get { return _queuesHavingSameTaskAsPredefinedTasks; } }
            public IEnumerable<long> PreDefinedTasksUsedInMultipleQueues { get { return _predefinedTasksUsedInMultipleQueues; } }
            public IEnumerable<long> PreDefinedTasksNotHavingCorrespondingFlagSet { get { return _predefinedTasksNotHavingFlagSet; } }
            public IEnumerable<long> PreDefinedTasksHavingWrongScopes { get { return _predefinedTasksHavingWrongScopes; } }
            public IEnumerable<long> AdHocTasksUsedAsPreDefinedTasks { get { return _adhocTasksUsedAsPredefinedTask; } }
            public IEnumerable<long> AdHocTasksUsedInMultipleScopes { get { return _adhocTasksUsedInMultipleScopes; } }
            public IEnumerable<long> IDsOfInvalidUserGroupsWithRightsToWF { get { return _invalidUserGroupIds; } }
            public IEnumerable<long> IdsOfInvalidLifeCyclesWithUserGroupsAssigned { get { return _idsOfInvalidLifeCyclesWithUserGroupsAssigned; } }
            public IEnumerable<long> IdsOfInvalidQueuesWithUserGroupsAssigned { get { return _idsOfInvalidQueuesWithUserGroupsAssigned; } }
            public IEnumerable<long> IdsOfInvalidTasksWithUserGroupsAssigned { get { return _idsOfInvalidTasksWithUserGroupsAssigned; } }
            public IEnumerable<long> IdsOfInvalidApiTasksWithUserGroupsAssigned { get { return _idsOfInvalidApiTasksWithUserGroupsAssigned; } }
            public IEnumerable<long> IdsOfInvalidLegacyLbQueuesWithItemsAssigned { get { return _idsOfInvalidLegacyLbQueuesWithItemsAssigned; } }
            public IEnumerable<long> IdsOfInvalidUnityLbQueuesWithItemsAssigned { get { return _idsOfInvalidUnityLbQueuesWithItemsAssigned; } }
            public IEnumerable<ItemIdAndName> LegacyLbQueuesWithZeroAssignees { get { return _legacyLbQueuesWithZeroAssignees; } }
            public IEnumerable<ItemIdAndName> UnityLbQueuesWithZeroAssignees { get { return _unityLbQueuesWithZeroAssignees; } } 
            public IEnumerable<long> IdsOfInvalidLbUsers { get { return _idsOfInvalidLbUsers; } } 
            public IEnumerable<long> IdsOfInvalidLbUserGroups { get { return _idsOfInvalidLbUserGroups; } } 
            public IEnumerable<long> IdsOfInvalidLbRoles { get { return _idsOfInvalidLbRoles; } } 
            public IEnumerable<Tuple<ItemIdAndName, ItemIdAndName>> LbUserMembersInQueuesNoRights { get { return _usersInQueues; } } 
            public IEnumerable<long> IdsOfInvalidQueusWithPrivileges { get { return _idsOfInvalidQueusWithPrivileges; } } 
            public IEnumerable<long> IdsOfInvalidUsersWithPrivileges { get { return _idsOfInvalidUsersWithPrivileges; } } 
            public IEnumerable<long> IdsOfInvalidUserGroupsWithPrivileges { get { return _idsOfInvalidUserGroupsWithPrivileges; } } 
            public IEnumerable<long> ResequencedTaskLists { get { return _resequencedTaskLists; } }
            /// <summary>
            /// For each orphan queue, records its scope item as well as the queue itself. Without
            /// the _scopes entry, the queue would never be printed, because per-scope output is
            /// driven only by ScopedItems.
            /// </summary>
            public void AddFixedOrphanedQueues(IEnumerable<ScopedToOrphanItem> orphanQueues)
            {
                foreach (var orphanQueue in orphanQueues)
                {
                    _scopes.Add(orphanQueue.ScopedToItem);
                    _orphanQueues.Add(orphanQueue);
                }
            }

            /// <summary>
            /// Same pattern as the orphan queues: the scope item is registered so
            /// AddStaledAssignments gets called for it.
            /// </summary>
            public void AddStaledRuleBasedLBAssignments(IEnumerable<ScopedToOrphanItem> staledAssignments)
            {
                foreach (var staledAssignment in staledAssignments)
                {
                    _scopes.Add(staledAssignment.ScopedToItem);
                    _staledRuleBasedLBAssignments.Add(staledAssignment);
                }
            }

            /// <summary>
            /// Takes a single item, unlike the sequence-based adders, and registers its scope item
            /// so the deleted item shows under that scope's sub-section.
            /// </summary>
            public void AddDeletedOrphanItem(ScopedToOrphanItem orphanItem)
            {
                _scopes.Add(orphanItem.ScopedToItem);
                _deletedOrphanItems.Add(orphanItem);
            }



            /// <summary>
            /// Creates the HashSet bucket for type T on first use and then adds to it. A null
            /// argument still creates an empty bucket for T, which AddDeletedOrphanRowsForTables
            /// later skips because it checks Any before writing.
            /// </summary>
            public void AddDeletedLinkingTableRowsForOrphanedObjectIds<T>(IEnumerable<ItemIdAndNameWithColumn> orphanObjectIds) where T : DataObject
            {
                var key = typeof(T);
                if (!_tableNameToDeletedObjIds.ContainsKey(key))
                    _tableNameToDeletedObjIds[key] = new HashSet<ItemIdAndNameWithColumn>();

                // The cast relies on the branch above creating every entry as a HashSet.
                var value = (HashSet<ItemIdAndNameWithColumn>)_tableNameToDeletedObjIds[key];
                if (orphanObjectIds != null) value.AddRange(orphanObjectIds);
            }

            /// <summary>
            /// On first use for T, stores the sequence as given. Later calls chain with Concat,
            /// which keeps duplicates across calls. For example, ids {1,2} then {2,3} enumerate as
            /// 1,2,2,3, and AppendIds prints all four.
            /// </summary>
            public void AddRenamedTableRowsForTableIds<T>(IEnumerable<long> tableIds) where T : DataObject
            {
                var key = typeof(T);
                if (!_renamedItems.ContainsKey(key))
                    _renamedItems[key] = tableIds;
                else
                    _renamedItems[key] = _renamedItems[key].Concat(tableIds);
            }

            /// <summary>
            /// Appends to a list, so the same tuple added twice prints two detail lines.
            /// </summary>
            public void AddWorkflowDocumentsWithInconsistentStatus(IEnumerable<Tuple<itemlc, long>> wfDocuments)
            {
                _wfDocumentsWithWrongStatus.AddRange(wfDocuments);
            }

            public void AddQueuesHavingSameTaskAsPredefinedTasks(IEnumerable<long> queueIds)
            {
                _queuesHavingSameTaskAsPredefinedTasks.AddRange(queueIds);
            }

            public void AddPredefinedTasksUsedInMultipleQueues(IEnumerable<long> taskIds)
            {
                _predefinedTasksUsedInMultipleQueues.AddRange(taskIds);
            }

            public void AddPredefinedTasksNotHavingCorrespondingFlagSet(IEnumerable<long> taskIds)
            {
                _predefinedTasksNotHavingFlagSet.AddRange(taskIds);
            }

            public void AddPredefinedTasksHavingWrongScopes(IEnumerable<long> taskIds)
            {
                _predefinedTasksHavingWrongScopes.AddRange(taskIds);
            }

            public void AddAdHocTasksUsedAsPredefinedTasks(IEnumerable<long> taskIds)
            {
                _adhocTasksUsedAsPredefinedTask.AddRange(taskIds);
            }

            public void AddAdHocTasksUsedInMultipleScopes(IEnumerable<long> taskIds)
            {
                _adhocTasksUsedInMultipleScopes.AddRange(taskIds);
            }

            public void AddDeletedUserGroupsWithRightsToWfItems(IEnumerable<long> usergroupIDs)
            {
                _invalidUserGroupIds.AddRange(usergroupIDs);
            }
            
            public void AddDeletedLifeCyclesWithUserGroupsAssigned(IEnumerable<long> lifecycleIDs)
            {
                _idsOfInvalidLifeCyclesWithUserGroupsAssigned.AddRange(lifecycleIDs);
            }

            public void AddDeletedQueuesWithUserGroupsAssigned(IEnumerable<long> queueIds)
            {
                _idsOfInvalidQueuesWithUserGroupsAssigned.AddRange(queueIds);
            }

            public void AddDeletedTasksWithUserGroupsAssigned(IEnumerable<long> taskIds)
            {
                _idsOfInvalidTasksWithUserGroupsAssigned.AddRange(taskIds);
            }

            public void AddDeletedApiTasksWithUserGroupsAssigned(IEnumerable<long> taskIds)
            {
                _idsOfInvalidApiTasksWithUserGroupsAssigned.AddRange(taskIds);
            }

            public void AddInvalidLbLegacyQueuesWithItemsAssigned(IEnumerable<long> queueIds)
            {
                _idsOfInvalidLegacyLbQueuesWithItemsAssigned.AddRange(queueIds);
            }

            public void AddInvalidLbUnityQueuesWithItemsAssigned(IEnumerable<long> queueIds)
            {
                _idsOfInvalidUnityLbQueuesWithItemsAssigned.AddRange(queueIds);
            }

            public void AddLegacyLbAssignmentsWithNoAssignee(IEnumerable<ItemIdAndName> queues)
            {
                _legacyLbQueuesWithZeroAssignees.AddRange(queues);
            }

            public void AddUnityLbAssignmentsWithNoAssignee(IEnumerable<ItemIdAndName> queues)
            {
                _unityLbQueuesWithZeroAssignees.AddRange(queues);
            }

            public void AddInvalidLbUserIds(IEnumerable<long> userIds)
            {
                _idsOfInvalidLbUsers.AddRange(userIds);
            }

            public void AddInvalidLbUserGroupIds(IEnumerable<long> userGroupIds)
            {
                _idsOfInvalidLbUserGroups.AddRange(userGroupIds);
            }

            public void AddInvalidLbRoleIds(IEnumerable<long> roleIds)
            {
                _idsOfInvalidLbRoles.AddRange(roleIds);
            }

            /// <summary>
            /// Unlike its neighbours, this takes a List, so callers must materialize their pairs
            /// before passing them.
            /// </summary>
            public void AddLbUsersWithoutQueueRights(List<Tuple<ItemIdAndName, ItemIdAndName>> usersInQueues)
            {
                _usersInQueues.AddRange(usersInQueues);
            }

            public void AddIdsOfInvalidQueuesWithPrivileges(IEnumerable<long> queueIds)
            {
                _idsOfInvalidQueusWithPrivileges.AddRange(queueIds);
            }

            public void AddIdsOfInvalidUsersWithQueuePrivileges(IEnumerable<long> userIds)
            {
                _idsOfInvalidUsersWithPrivileges.AddRange(userIds);
            }

            public void AddIdsOfInvalidUserGroupsWithQueuePrivileges(IEnumerable<long> userGrIds)
            {
                _idsOfInvalidUserGroupsWithPrivileges.AddRange(userGrIds);
            }

            /// <summary>
            /// Despite the parameter name, only ids are stored; the report prints just the sorted
            /// ids of resequenced task lists.
            /// </summary>
            public void AddResequencedTaskLists(IEnumerable<long> resequencedTaskListIdAndNames)
            {
                _resequencedTaskLists.AddRange(resequencedTaskListIdAndNames);
            }

        }
        #endregion

        /// <summary>
        /// Banner lines for the three heading levels: report header, category header, and the
        /// shorter scope sub-header.
        /// </summary>
        const string Heading1Line = "================================================================================";
        const string Heading2Line = "--------------------------------------------------------------------------------";
        const string Heading3Line = "----------------------------------------------------------------------";

        /// <summary>
        /// Passed to Chunk in AppendIds as the group size, which sets how many ids are written per
        /// line.
        /// </summary>
        public static int MaxIdsPerLine { get { return 10; } }

        public TextReportGenerator(IClock clock, ILocalizedStringProvider localizedStringProvider, 
                                   IUserInfoProvider userInfoProvider, long userId)
        {
            _clock = clock;
            _localizedStringProvider = localizedStringProvider;
            _userInfoProvider = userInfoProvider;
            _userId = userId;
        }

        /// <summary>
        /// Starts a new category and makes it the target of every later Add call. Calling it twice
        /// with the same category yields two separate sections in the report.
        /// </summary>
        public void AddCategory(ICategory category)
        {
            _currentCategory = new CategoryIssues(category);
            _categories.Add(_currentCategory);
        }


        /// <summary>
        /// Each forwarding method below passes its argument straight to the current category, so
        /// the category that receives it is decided by call order, not by anything in the argument.
        /// </summary>
        public void AddDeletedLinkingTableRowsForOrphanedObjectIds<T>(IEnumerable<ItemIdAndNameWithColumn> orphanObjectIds) where T : DataObject
        {
            _currentCategory.AddDeletedLinkingTableRowsForOrphanedObjectIds<T>(orphanObjectIds);
        }

        public void AddOrphanQueues(IEnumerable<ScopedToOrphanItem> orphanedQueues)
        {
            _currentCategory.AddFixedOrphanedQueues(orphanedQueues);
        }

        public void AddStaledRuleBasedLoadBalanceAssignments(IEnumerable<ScopedToOrphanItem> staledAssignments)
        {
            _currentCategory.AddStaledRuleBasedLBAssignments(staledAssignments);
        }

        public void AddDeletedOrphanItem(ScopedToOrphanItem orphanItem)
        {
            _currentCategory.AddDeletedOrphanItem(orphanItem);
        }

        public void AddRenamedTableRowsForTableIds<T>(IEnumerable<long> tableIds) where T : DataObject
        {
            _currentCategory.AddRenamedTableRowsForTableIds<T>(tableIds);
        }

        public void AddResequencedTaskLists(IEnumerable<long> resequencedTaskListIdAndNames)
        {
            _currentCategory.AddResequencedTaskLists(resequencedTaskListIdAndNames);
        }

        public void AddItemLCWithInconsistentStatus(IEnumerable<Tuple<itemlc, long>> wfDocuments)
        {
            _currentCategory.AddWorkflowDocumentsWithInconsistentStatus(wfDocuments);
        }

        public void AddQueuesHavingSameTaskAsPredefinedTasks(IEnumerable<long> queueIds)
        {
            _currentCategory.AddQueuesHavingSameTaskAsPredefinedTasks(queueIds);
        }

        public void AddPreDefinedTasksUsedInMultipleQueues(IEnumerable<long> taskIds)
        {
            _currentCategory.AddPredefinedTasksUsedInMultipleQueues(taskIds);
        }

        public void AddPreDefinedTasksNotHavingCorrespondingFlagSet(IEnumerable<long> taskIds)
        {
            _currentCategory.AddPredefinedTasksNotHavingCorrespondingFlagSet(taskIds);
        }

        public void AddPreDefinedTasksHavingWrongScopes(IEnumerable<long> taskIds)
        {
            _currentCategory.AddPredefinedTasksHavingWrongScopes(taskIds);
        }

        public void AddAdHocTasksUsedAsPreDefinedTasks(IEnumerable<long> taskIds)
        {
            _currentCategory.AddAdHocTasksUsedAsPredefinedTasks(taskIds);
        }

        public void AddAdHocTasksUsedInMultipleScopes(IEnumerable<long> taskIds)
        {
            _currentCategory.AddAdHocTasksUsedInMultipleScopes(taskIds);
        }

        public void AddDeletedUserGroupsWithRightsToWfItems(IEnumerable<long> groupIds)
        {
            _currentCategory.AddDeletedUserGroupsWithRightsToWfItems(groupIds);
        }

        public void AddDeletedLifeCyclesWithUserGroupsAssigned(IEnumerable<long> lifecycleIds)
        {
            _currentCategory.AddDeletedLifeCyclesWithUserGroupsAssigned(lifecycleIds);
        }

        public void AddDeletedQueuesWithUserGroupsAssigned(IEnumerable<long> queueIds)
        {
            _currentCategory.AddDeletedQueuesWithUserGroupsAssigned(queueIds);
        }

        public void AddDeletedTasksWithUserGroupsAssigned(IEnumerable<long> taskIds)
        {
            _currentCategory.AddDeletedTasksWithUserGroupsAssigned(taskIds);
        }
        
        public void AddDeletedApiTasksWithUserGroupsAssigned(IEnumerable<long> taskIds)
        {
            _currentCategory.AddDeletedApiTasksWithUserGroupsAssigned(taskIds);
        }
        public void AddInvalidLbLegacyQueuesWithItemsAssigned(IEnumerable<long> queueIds)
        {
            _currentCategory.AddInvalidLbLegacyQueuesWithItemsAssigned(queueIds);
        }

        public void AddInvalidLbUnityQueuesWithItemsAssigned(IEnumerable<long> queueIds)
        {
            _currentCategory.AddInvalidLbUnityQueuesWithItemsAssigned(queueIds);
        }

        public void AddLegacyLbAssignmentsWithNoAssignee(IEnumerable<ItemIdAndName> queues)
        {
            _currentCategory.AddLegacyLbAssignmentsWithNoAssignee(queues);
        }

        public void AddUnityLbAssignmentsWithNoAssignee(IEnumerable<ItemIdAndName> queues)
        {
            _currentCategory.AddUnityLbAssignmentsWithNoAssignee(queues);
        }

        public void AddInvalidLbUserIds(IEnumerable<long> userIds)
        {
            _currentCategory.AddInvalidLbUserIds(userIds);
        }

        public void AddInvalidLbUserGroupIds(IEnumerable<long> userGroupIds)
        {
            _currentCategory.AddInvalidLbUserGroupIds(userGroupIds);
        }

        public void AddInvalidLbRoleIds(IEnumerable<long> roleIds)
        {
            _currentCategory.AddInvalidLbRoleIds(roleIds);
        }

        public void AddLbUsersWithoutQueueRights(List<Tuple<ItemIdAndName, ItemIdAndName>> usersInQueues)
        {
            _currentCategory.AddLbUsersWithoutQueueRights(usersInQueues);
        }

        public void AddIdsOfInvalidQueuesWithPrivileges(IEnumerable<long> queueIds)
        {
            _currentCategory.AddIdsOfInvalidQueuesWithPrivileges(queueIds);
        }

        public void AddIdsOfInvalidUsersWithQueuePrivileges(IEnumerable<long> queueIds)
        {
            _currentCategory.AddIdsOfInvalidUsersWithQueuePrivileges(queueIds);
        }

        public void AddIdsOfInvalidUserGroupsWithQueuePrivileges(IEnumerable<long> queueIds)
        {
            _currentCategory.AddIdsOfInvalidUserGroupsWithQueuePrivileges(queueIds);
        }

        /// <summary>
        /// Writes the full report in fix mode. The only difference from WriteFindOnlyReport is the
        /// mode line printed in the header.
        /// </summary>
        public void WriteReport(TextWriter writer)
        {
            WriteReport(writer, false);
        }

        public void WriteFindOnlyReport(TextWriter writer)
        {
            WriteReport(writer, true);
        }

        /// <summary>
        /// Writes the header, then each category in insertion order. Within a category, the flat
        /// sections come first in a fixed order, then the per-scope sub-sections. Each section
        /// helper returns how many issues it wrote, and the sum decides whether the no-issues line
        /// appears.
        /// </summary>
        void WriteReport(TextWriter writer, bool findOnly)
        {
            AddHeader(writer, findOnly);
            foreach (var category in _categories)
            {
                AddCategoryHeader(writer, category);
                writer.WriteLine();
                // The count units differ by section: table and rename sections add one per
                // heading, id-set sections add one per distinct id, and list sections add one per
                // printed line. The total is only used as a zero/non-zero test.
                var issuesFoundInCurrentCategory = AddDeletedOrphanRowsForTables(writer, category);
                issuesFoundInCurrentCategory += AddRenamedItems(writer, category);
                issuesFoundInCurrentCategory += AddWorkflowDocumentsWithWrongStatus(writer, category);
                issuesFoundInCurrentCategory += AddQueuesWithSameTasklistAsPreDefinedTasks(writer, category);
                issuesFoundInCurrentCategory += AddPreDefinedTasksUsedInMultipleQueues(writer, category);
                issuesFoundInCurrentCategory += AddPreDefinedTasksNotHavingCorrespondingFlagSet(writer, category);
                issuesFoundInCurrentCategory += AddPreDefinedTasksHavingWrongScopes(writer, category);
                issuesFoundInCurrentCategory += AddAdHocTasksUsedAsPreDefinedTasks(writer, category);
                issuesFoundInCurrentCategory += AddAdHocTasksUsedInMultipleScopes(writer, category);
                // The header string is looked up afresh for every category. Like the calls after
                // it, this writes nothing and adds zero when the set is empty.
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_USERGROUPS_WITH_RIGHTS_TO_WF_HEADER_CO"), category.IDsOfInvalidUserGroupsWithRightsToWF);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_LIFECYCLES_WITH_USERGROUPS_ASSIGNED_HEADER_CN"), category.IdsOfInvalidLifeCyclesWithUserGroupsAssigned);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_QUEUES_WITH_USERGROUPS_ASSIGNED_HEADER_COLON"), category.IdsOfInvalidQueuesWithUserGroupsAssigned);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_TASKS_WITH_USERGROUPS_ASSIGNED_HEADER_COLON"), category.IdsOfInvalidTasksWithUserGroupsAssigned);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_API_TASKS_WITH_USERGROUPS_ASSIGNED_HEADER_CN"), category.IdsOfInvalidApiTasksWithUserGroupsAssigned);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_LEGACY_QUEUES_WITH_ITEMS_ASSIGNED_HEADER_CN"), category.IdsOfInvalidLegacyLbQueuesWithItemsAssigned);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_UNITY_QUEUES_WITH_ITEMS_ASSIGNED_HEADER_COLON"), category.IdsOfInvalidUnityLbQueuesWithItemsAssigned);
                issuesFoundInCurrentCategory += AddLegacyLbQueuesWithItemsAssignedToZero(writer, category);
                issuesFoundInCurrentCategory += AddUnityLbQueuesWithItemsAssignedToZero(writer, category);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_OR_DEACTIVATED_USERS_WITH_LB_ITEMS_HEADER_CN"), category.IdsOfInvalidLbUsers);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_USERGROUPS_WITH_LB_ITEMS_ASSIGNED_HEADER_CN"), category.IdsOfInvalidLbUserGroups);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_INVALID_ROLES_WITH_LB_ITEMS_ASSIGNED_HEADER_COLON"), category.IdsOfInvalidLbRoles);
                issuesFoundInCurrentCategory += AddLbUsersWithNoQueueRights(writer, category);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_DELETED_QUEUES_WITH_USERPRIV_ASSIGNED_HEADER_COLON"), category.IdsOfInvalidQueusWithPrivileges);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_DELETED_USERS_WITH_USERPRIV_ASSIGNED_HEADER_COLON"), category.IdsOfInvalidUsersWithPrivileges);
                issuesFoundInCurrentCategory += AddHeaderAndListOfIdsCommaSeparated(writer, _localizedStringProvider.GetString("STR_RC_DELETED_UGROUPS_WITH_QUEPRIV_ASSIGNED_HEADER_C"), category.IdsOfInvalidUserGroupsWithPrivileges);
                issuesFoundInCurrentCategory += AddResequencedTaskLists(writer, category);
                // Each scope gets its own header even if it is only present in _scopes; the three
                // helpers each filter their bucket down to entries belonging to this scope.
                foreach (var scopedToItem in category.ScopedItems)
                {
                    AddCategoryScopedItemHeader(writer, scopedToItem);
                    writer.WriteLine();
                    issuesFoundInCurrentCategory += AddOrphanQueues(writer, category, scopedToItem);
                    issuesFoundInCurrentCategory += AddDeletedOrphanItems(writer, category, scopedToItem);
                    issuesFoundInCurrentCategory += AddStaledAssignments(writer, category, scopedToItem);
                }
                // Only reached with zero when every section and every scope sub-section wrote
                // nothing. A category with scope items always has at least one matching entry, so
                // it never gets here.
                if (issuesFoundInCurrentCategory == 0)
                {
                    writer.WriteLine(_localizedStringProvider.GetString("STR_RC_NO_ISSUES_FOUND"));
                    writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Writes the banner, title, date and user lines, then one mode line. The find-only mode
        /// prints the not-fixed wording, and otherwise the found-and-fixed wording is printed.
        /// </summary>
        void AddHeader(TextWriter writer, bool findOnly)
        {
            writer.WriteLine(Heading1Line);
            writer.WriteLine(_localizedStringProvider.GetString("STR_RC_WF_SYSTEM_ISSUES_REPORT"));
            writer.WriteLine();
            // The clock value is passed as a format parameter to the localized date line, so its
            // text form depends on that resource string.
            writer.WriteLine(_localizedStringProvider.GetString("STR_RC_DATE_COLON_PARAM", _clock.GetDateTime()));
            writer.WriteLine(_localizedStringProvider.GetString("STR_RC_USER_COLON_PARAM", _userInfoProvider.GetDisplayName(_userId)));
            writer.WriteLine(Heading1Line);
            if (findOnly)
            {
                writer.WriteLine();
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_REPORT_ONLY_ISSUES_NOT_FIXED"));
            }
            else
            {
                writer.WriteLine();
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_REPORT_ONLY_ISSUES_FOUND_AND_FIXED"));
            }

            writer.WriteLine();
        }

        /// <summary>
        /// Category header: the category name framed by two level-2 banner lines.
        /// </summary>
        void AddCategoryHeader(TextWriter writer, CategoryIssues category)
        {
            writer.WriteLine(Heading2Line);
            writer.WriteLine(category.Name);
            writer.WriteLine(Heading2Line);
        }

        /// <summary>
        /// Maps the scope item's kind to a localized label key. Any kind not listed falls back to
        /// the unknown label, so a new ItemKind still prints without failing.
        /// </summary>
        void AddCategoryScopedItemHeader(TextWriter writer, ItemIdAndName scopedToItem)
        {
            writer.WriteLine(Heading3Line);
            string identifier;
            switch (scopedToItem.Kind)
            {
                case ItemKind.LifeCycle:
                    identifier = "STR_RC_LIFE_CYCLE_COLON";
                    break;
                case ItemKind.ApiTask:
                    identifier = "STR_OS_API_TASK_COLON";
                    break;
                case ItemKind.SystemTask:
                    identifier = "STR_OS_SYSTASK_COLON";
                    break;
                case ItemKind.SystemEvent:
                    identifier = "STR_OS_SYSEVENT_COLON";
                    break;
                case ItemKind.Queue:
                    identifier = "STR_OS_QUEUE_COLON";
                    break;
                default:
                    identifier = "STR_RC_UNKNOWN_COLON";
                    break;
            }
            writer.Write(_localizedStringProvider.GetString(identifier));
            writer.Write(" ");
            // Writes the id in brackets followed by the name. For a Queue with Id 42 named Intake,
            // the line reads as the localized queue label, a space, then "[42] Intake".
            writer.WriteLine(string.Format("[{0}] {1}", scopedToItem.Id, scopedToItem.Name));
            writer.WriteLine(Heading3Line);
        }


        /// <summary>
        /// Filters the category's orphan queues down to those whose scope item equals this scope,
        /// and returns zero, having written nothing, when none match. Otherwise it writes a label
        /// and then one ReportEntry line per queue, sorted by name.
        /// </summary>
        int AddOrphanQueues(TextWriter writer, CategoryIssues category, ItemIdAndName scopedToItem)
        {
            var issuesFound = 0;
            var orphanQueues = from orphan in category.OrphanQueues
                               where orphan.ScopedToItem == scopedToItem
                               select orphan.OrphanItem;
            // The query is deferred, so Any and the later OrderBy each enumerate the underlying
            // set again.
            if (!orphanQueues.Any())
                return issuesFound;

            writer.WriteLine(_localizedStringProvider.GetString("STR_RC_ORPHAN_QUEUES_COLON"));
            foreach (var loadBalanceEntry in orphanQueues.OrderBy(o => o.Name))
            {
                writer.WriteLine(loadBalanceEntry.ReportEntry);
                issuesFound++;
            }

            writer.WriteLine();
            return issuesFound;
        }

        /// <summary>
        /// Same filtering as AddOrphanQueues, but no label line is written. The stale entries are
        /// printed, sorted by name, directly under whatever preceded them in this scope's
        /// sub-section.
        /// </summary>
        int AddStaledAssignments(TextWriter writer, CategoryIssues category, ItemIdAndName scopedToItem)
        {
            var issuesFound = 0;
            var staledAssignments = from staledAssignment in category.StaledRuleBasedLBAssignments
                                    where staledAssignment.ScopedToItem == scopedToItem
                                    select staledAssignment.OrphanItem;
            if (!staledAssignments.Any())
                return issuesFound;

            foreach (var loadBalanceEntry in staledAssignments.OrderBy(o => o.Name))
            {
                writer.WriteLine(loadBalanceEntry.ReportEntry);
                issuesFound++;
            }

            writer.WriteLine();
            return issuesFound;
        }


        /// <summary>
        /// Filters deleted orphan items to this scope, then groups them by kind. Each kind gets its
        /// own localized label followed by its items sorted by name, and every item printed adds
        /// one to the count.
        /// </summary>
        int AddDeletedOrphanItems(TextWriter writer, CategoryIssues category, ItemIdAndName scopedToItem)
        {
            var issuesFound = 0;
            var orphanItems = from orphan in category.DeletedOrphanItems
                              where orphan.ScopedToItem == scopedToItem
                              select orphan.OrphanItem;

            if (!orphanItems.Any())
                return issuesFound;

            // ToDictionary after GroupBy gives one array per kind, so each kind's label is written
            // once no matter how many items share it.
            var itemsByItemKind = orphanItems.GroupBy(k => k.Kind).ToDictionary(o => o.Key, o => o.ToArray());
            foreach (var orphanGrouping in itemsByItemKind)
            {
                string identifier;
                switch (orphanGrouping.Key)
                {
                    case ItemKind.Action:
                        identifier = "STR_RC_ORPHANITEMS_ACTION_COLON";
                        break;
                    case ItemKind.Rule:
                        identifier = "STR_RC_ORPHANITEMS_RULE_COLON";
                        break;
                    case ItemKind.TaskList:
                        identifier = "STR_RC_ORPHANITEMS_TASKLIST_COLON";
                        break;
                    case ItemKind.Timer:
                        identifier = "STR_RC_ORPHANITEMS_TIMERS_COLON";
                        break;
                    // Kinds other than Action, Rule, TaskList and Timer share the unknown label
                    // rather than being dropped.
                    default:
                        identifier = "STR_RC_ORPHANITEMS_UNKNOWN_COLON";
                        break;
                }

                writer.WriteLine(_localizedStringProvider.GetString(identifier));
                foreach (var orphanItem in orphanGrouping.Value.OrderBy(o => o.Name))
                {
                    writer.WriteLine(orphanItem.ReportEntry);
                    issuesFound++;
                }
                writer.WriteLine();
            }
            // Adds a second blank line after the last kind group, separating this block from the
            // stale assignments that follow.
            writer.WriteLine();
            return issuesFound;
        }

        /// <summary>
        /// Writes one block per type and referencing column pair, listing the orphan row ids.
        /// Buckets left empty, for example by a null add, are skipped.
        /// </summary>
        int AddDeletedOrphanRowsForTables(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            foreach (var orphanForTable in category.DeletedOrphanRowsForTableToIds)
            {
                if (orphanForTable.Value.Any())
                {
                    // Splits a table's rows by referencing column. For example, rows [1,colA],
                    // [2,colB], [3,colA] give two blocks, one with 1, 3 and one with 2, and add
                    // two to the count.
                    foreach (var refColumnGrp in orphanForTable.Value.GroupBy(o => o.ReferencingColumnName))
                    {
                        // Key.Name is the simple name of the DataObject type used as the
                        // dictionary key.
                        writer.WriteLine(_localizedStringProvider.GetString("STR_RC_TBL_PARAM_ORPHAN_ROWIDS_COLON", orphanForTable.Key.Name, refColumnGrp.Key));
                        AppendIds(writer, refColumnGrp.Select(o => o.Id));
                        writer.WriteLine();
                        // Counts one per column block, not one per id.
                        issuesFound++;
                    }
                }
            }
            return issuesFound;
        }

        /// <summary>
        /// Writes one block per type with renamed row ids and counts one per type, regardless of
        /// how many ids the block lists.
        /// </summary>
        int AddRenamedItems(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            foreach (var renamedItemsForTable in category.RenamedItems)
            {
                if (renamedItemsForTable.Value.Any())
                {
                    writer.WriteLine(_localizedStringProvider.GetString("STR_RC_TBL_PARAM_RENAME_ROWIDS_COLON", renamedItemsForTable.Key.Name));
                    AppendIds(writer, renamedItemsForTable.Value);
                    writer.WriteLine();
                    issuesFound++;
                }
            }
            return issuesFound;
        }

        /// <summary>
        /// Writes a header and then one localized detail line per tuple, counting each line. The
        /// tuples are written in insertion order, not sorted.
        /// </summary>
        int AddWorkflowDocumentsWithWrongStatus(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.WorkflowDocumentsWithWrongStatus.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_ITEMLC_WRONG_STATUS_HEADER_COLON"));
                foreach (var wfDocTuple in category.WorkflowDocumentsWithWrongStatus)
                {
                    // The five format arguments are, in order, lcnum, statenum, itemnum, the
                    // tuple's second value and status.
                    writer.WriteLine(_localizedStringProvider.GetString("STR_RC_ITEMLC_WRONG_STATUS_VALUES_DETAIL", wfDocTuple.Item1.lcnum, wfDocTuple.Item1.statenum, wfDocTuple.Item1.itemnum, wfDocTuple.Item2, wfDocTuple.Item1.status));
                    issuesFound++;
                }
            }
            return issuesFound;
        }

        /// <summary>
        /// This and the five helpers after it share one shape: a localized label, the sorted ids
        /// from AppendIds, then a blank line. Each adds the number of distinct ids in its set.
        /// </summary>
        int AddQueuesWithSameTasklistAsPreDefinedTasks(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.QueuesHavingSameTaskAsPredefinedTasks.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_QUEUE_WITH_SAME_TASK_AS_PREDEFINED_TASKS_COLON"));
                AppendIds(writer, category.QueuesHavingSameTaskAsPredefinedTasks);
                writer.WriteLine();
                // Count on the HashSet-backed sequence gives the number of distinct ids; three ids
                // print on one line and add 3.
                issuesFound += category.QueuesHavingSameTaskAsPredefinedTasks.Count();
            }
            return issuesFound;
        }

        int AddPreDefinedTasksUsedInMultipleQueues(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.PreDefinedTasksUsedInMultipleQueues.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_PREDEFINED_TASK_IN_MANY_QUEUES_COLON"));
                AppendIds(writer, category.PreDefinedTasksUsedInMultipleQueues);
                writer.WriteLine();
                issuesFound += category.PreDefinedTasksUsedInMultipleQueues.Count();
            }
            return issuesFound;
        }

        int AddPreDefinedTasksNotHavingCorrespondingFlagSet(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.PreDefinedTasksNotHavingCorrespondingFlagSet.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_PREDEFINED_TASK_NOT_SET_FLAG_COLON"));
                AppendIds(writer, category.PreDefinedTasksNotHavingCorrespondingFlagSet);
                writer.WriteLine();
                issuesFound += category.PreDefinedTasksNotHavingCorrespondingFlagSet.Count();
            }
            return issuesFound;
        }

        int AddPreDefinedTasksHavingWrongScopes(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.PreDefinedTasksHavingWrongScopes.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_PREDEFINED_TASK_WITH_WRONG_SCOPE_COLON"));
                AppendIds(writer, category.PreDefinedTasksHavingWrongScopes);
                writer.WriteLine();
                issuesFound += category.PreDefinedTasksHavingWrongScopes.Count();
            }
            return issuesFound;
        }

        int AddAdHocTasksUsedAsPreDefinedTasks(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.AdHocTasksUsedAsPreDefinedTasks.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_ADHOC_TASK_USED_AS_PREDEFINED_TASK_COLON"));
                AppendIds(writer, category.AdHocTasksUsedAsPreDefinedTasks);
                writer.WriteLine();
                issuesFound += category.AdHocTasksUsedAsPreDefinedTasks.Count();
            }
            return issuesFound;
        }

        int AddAdHocTasksUsedInMultipleScopes(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.AdHocTasksUsedInMultipleScopes.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_ADHOC_TASK_USED_IN_MANY_SCOPES_COLON"));
                AppendIds(writer, category.AdHocTasksUsedInMultipleScopes);
                writer.WriteLine();
                issuesFound += category.AdHocTasksUsedInMultipleScopes.Count();
            }
            return issuesFound;
        }

        /// <summary>
        /// Generic form of the id sections used for the many user-group, lifecycle, queue and
        /// privilege sets. It prints the pre-resolved header and the sorted ids and adds their
        /// count. It writes no trailing blank line, so the next section's header follows directly
        /// after the id line.
        /// </summary>
        int AddHeaderAndListOfIdsCommaSeparated(TextWriter writer, string header, IEnumerable<long> ids)
        {
            var issuesFound = 0;
            if (ids.Any())
            {
                writer.WriteLine(header);
                AppendIds(writer, ids);
                issuesFound += ids.Count();
            }
            return issuesFound;
        }

        /// <summary>
        /// Prints each legacy queue with no assignee as "#id - name", in insertion order.
        /// Duplicates are kept because the bucket is a list.
        /// </summary>
        int AddLegacyLbQueuesWithItemsAssignedToZero(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.LegacyLbQueuesWithZeroAssignees.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_LEGACY_QUEUES_WITH_ITEMS_ASSIGNED_TO_NOBODY_HEADER_CN"));
                foreach (var queue in category.LegacyLbQueuesWithZeroAssignees)
                {
                    // For example, a queue with Id 7 named Returns prints as "#7 - Returns".
                    writer.WriteLine(string.Format("#{0} - {1}", queue.Id, queue.Name));
                    issuesFound++;
                }
                writer.WriteLine();
            }
            return issuesFound;
        }

        /// <summary>
        /// Same output shape as the legacy variant, but reading the unity bucket and using its own
        /// header key.
        /// </summary>
        int AddUnityLbQueuesWithItemsAssignedToZero(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.UnityLbQueuesWithZeroAssignees.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_UNITY_QUEUES_WITH_ITEMS_ASSIGNED_TO_NOBODY_HEADER_CN"));
                foreach (var queue in category.UnityLbQueuesWithZeroAssignees)
                {
                    writer.WriteLine(string.Format("#{0} - {1}", queue.Id, queue.Name));
                    issuesFound++;
                }
                writer.WriteLine();
            }
            return issuesFound;
        }

        /// <summary>
        /// Prints one localized line per user and queue pair, counting each pair.
        /// </summary>
        int AddLbUsersWithNoQueueRights(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.LbUserMembersInQueuesNoRights.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_USERS_LBMEMBERS_NO_QUEUE_RIGHTS"));
                foreach (var usersInQueueTuple in category.LbUserMembersInQueuesNoRights)
                {
                    // Arguments are passed as user name, user id, queue name, queue id; the
                    // resource string decides how they are arranged.
                    writer.WriteLine(_localizedStringProvider.GetString("STR_RC_USER_IN_QUEUE", usersInQueueTuple.Item1.Name,
                        usersInQueueTuple.Item1.Id, usersInQueueTuple.Item2.Name, usersInQueueTuple.Item2.Id));
                    issuesFound++;
                }
                writer.WriteLine();
            }
            return issuesFound;
        }

        /// <summary>
        /// Prints the sorted ids of resequenced task lists and counts each distinct id.
        /// </summary>
        int AddResequencedTaskLists(TextWriter writer, CategoryIssues category)
        {
            var issuesFound = 0;
            if (category.ResequencedTaskLists.Any())
            {
                writer.WriteLine(_localizedStringProvider.GetString("STR_RC_TBL_PARAM_RESEQ_TASKLIST_COLON"));
                AppendIds(writer, category.ResequencedTaskLists);
                issuesFound += category.ResequencedTaskLists.Count();
                writer.WriteLine();
            }
            return issuesFound;
        }


        /// <summary>
        /// Writes the ids sorted ascending, comma-separated, with each group returned by Chunk on
        /// its own line. It always ends with a line break.
        /// </summary>
        static void AppendIds(TextWriter writer, IEnumerable<long> ids)
        {
            // The total is taken before chunking, because the comma decision below compares a
            // running index against it across all groups, not per line.
            int totalIds = ids.Count();
            int currentIdIndex = 0;
            // Sorting a copy leaves the caller's sequence untouched. For the lazy renamed-item
            // chains, this is the point where they are enumerated.
            var chunks = EnumerableExtensions.Chunk(new List<long>(ids.OrderBy(o => o)), MaxIdsPerLine);
            foreach (var idSet in chunks)
            {
                // A line break comes before every group except the first, so no blank line opens
                // the list.
                if (currentIdIndex > 0)
                    writer.WriteLine();

                foreach (var id in idSet)
                {
                    writer.Write(string.Format("{0}", id));
                    currentIdIndex++;
                    // The index runs across groups, so only the very last id lacks a separator. If
                    // Chunk yields groups of 10, 10 and 3 for 23 ids, the first two lines each end
                    // with ", " and the third ends after the last id.
                    if (currentIdIndex < totalIds)
                        writer.Write(", ");
                }
            }

            // Ends the final line. For an empty sequence, this is the only output, but every
            // caller checks Any before calling.
            writer.WriteLine();
        }
    }
}
