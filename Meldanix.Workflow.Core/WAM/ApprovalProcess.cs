/*
 * Represents one stored approval process and gives access to its fields and to the related data
 * loaded through the data access facade: paths, rules, levels, notifications, business fields and
 * work item type IDs. Paths, rules, levels and their users are held in a nested configuration
 * cache. That cache is replaced with an empty one whenever the stored last-updated timestamp
 * differs from the one in the loaded record, and after every change made through the methods that
 * call UpdateLastModifiedTimestamp. Most changes follow one sequence: check arguments, call the
 * data access layer, then update the timestamp so the next read reloads fresh lists. The class
 * also manages delegation settings, removes or replaces an approver across levels and pending work
 * item approvals (replacement runs on a background task under the caller's cloned thread
 * principal), and creates or looks up the approval for a single work item. One lock object guards
 * the double-checked lazy loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Data;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Wraps the approvalprocess row held in dataObject for one data source. Simple properties read
    /// the row directly, while list properties go through the configuration cache or the lazily
    /// loaded fields below.
    /// </summary>
    internal class ApprovalProcess : CoreDataObjectContainerDataSourceBased<approvalprocess>, IApprovalProcess
    {
        /// <summary>
        /// Shared by the lazy loads of business fields, work item type IDs and notifications, and
        /// by ClearCachedClientLists when it swaps the configuration instance.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// Loaded on first read and kept for the life of this object. ClearCachedClientLists does
        /// not reset it, so a timestamp change does not reload it.
        /// </summary>
        private ICoreObjectList<IKeywordType> _businessFields;
        /// <summary>
        /// Same lifetime as _businessFields: filled once by WorkItemTypeIds and never reset by the
        /// cache refresh.
        /// </summary>
        private List<long> _workItemTypeIds;

        /// <summary>
        /// A separate flag is needed because _initialAssignmentNotification can legitimately stay
        /// null after loading, so a null check could not tell "loaded" from "not loaded".
        /// </summary>
        private bool _loadedApprovalNotifications;
        private IApprovalNotification _initialAssignmentNotification;
        private ICoreObjectList<IApprovalNotification> _reminderNotificationList;

        /// <summary>
        /// Replaced as a whole rather than emptied. A caller that already holds the old instance,
        /// for example from SnapshotClientConfiguration, keeps a consistent object while this field
        /// moves on to a new one.
        /// </summary>
        private ApprovalProcessConfigurationImpl _cachedConfiguration;

        private readonly IApprovalProviderFacade _approvalProviderFacade;

        /// <summary>
        /// All three arguments are checked before any state is set. An empty configuration cache is
        /// created at once, so the list properties never meet a null _cachedConfiguration.
        /// </summary>
        internal ApprovalProcess(string dataSourceName, approvalprocess dbObject, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dbObject, "dbObject");
            Guard.VerifyArgumentNotNull(approvalProviderFacade, "approvalProviderFacade");

            DataSourceName = dataSourceName;
            dataObject = dbObject;

            _approvalProviderFacade = approvalProviderFacade;

            _cachedConfiguration = new ApprovalProcessConfigurationImpl(DataSourceName, this, _approvalProviderFacade.ApprovalsDataAccess);
        }

        public long ID
        {
            get
            {
                return dataObject.approvalprocnum;
            }
        }

        public string Name
        {
            get
            {
                return dataObject.approvalprocname;
            }
        }

        public string Description
        {
            get
            {
                return dataObject.approvalprocdesc;
            }
        }

        /// <summary>
        /// The stored value is cast through int to the WorkItemType enum. No range check is done
        /// here.
        /// </summary>
        public WorkItemType ContentType
        {
            get
            {
                return (WorkItemType) (int) dataObject.wfcontenttype;
            }
        }

        /// <summary>
        /// Compared against the stored timestamp by RefreshStaleCachedClientLists, which also
        /// overwrites the underlying field when the two differ.
        /// </summary>
        public DateTime LastUpdated
        {
            get
            {
                return dataObject.lastupdated;
            }
        }

        public long LastUpdatedByID
        {
            get
            {
                return dataObject.lastupdatedby;
            }
        }

        /// <summary>
        /// True unless the DelegationDisabled_DONTUSE bit is set in the row's flags.
        /// GetAllDelegatableUsers, TryGetDelegationInfo and SetDelegationInfo all branch on this
        /// value.
        /// </summary>
        public bool DelegationEnabled
        {
            get
            {
                return !FlagUtility.IsFlagSet(dataObject.flags, (long)WorkflowApprovalProcessFlags.DelegationDisabled_DONTUSE);
            }
        }

        /// <summary>
        /// When set, GetAllDelegatableUsers narrows candidates to approvers on the caller's own
        /// levels and the levels after them in each path, instead of every user in the process.
        /// </summary>
        public bool AllowDelegationToSameLevelOrLaterOnly
        {
            get
            {
                return
                    FlagUtility.IsFlagSet(dataObject.flags, WorkflowApprovalProcessFlags.DelegationToSameOrBelowLevelOnly_DONTUSE);
            }
        }

        /// <summary>
        /// Every read first asks the data layer for the stored timestamp, so each access costs one
        /// round trip and may rebuild the cache.
        /// </summary>
        public ICoreObjectList<IAutoApprovalPath> OrderedAutoApprovalPaths
        {
            get
            {
                RefreshStaleCachedClientLists();
                return _cachedConfiguration.OrderedAutoApprovalPaths;
            }
        }

        public ICoreObjectList<IApprovalPath> OrderedApprovalPaths
        {
            get
            {
                RefreshStaleCachedClientLists();
                return _cachedConfiguration.OrderedApprovalPaths;
            }
        }

        /// <summary>
        /// Double-checked lock: the outer null test avoids locking once the fields are loaded, and
        /// the inner test stops two threads that both saw null from loading twice.
        /// </summary>
        public ICoreObjectList<IKeywordType> BusinessFields
        {
            get
            {
                if(_businessFields == null)
                {
                    lock(_lock)
                    {
                        if(_businessFields == null)
                        {
                            _businessFields = _approvalProviderFacade.ApprovalsDataAccess.GetBusinessFieldsForApprovalProcess(DataSourceName, ID);
                        }
                    }
                }

                return _businessFields;
            }
        }

        /// <summary>
        /// Built fresh on every call by walking each ordered approval path and its ordered levels,
        /// keeping only the first occurrence of each level ID. Example: path A has levels [1,2] and
        /// path B has [2,3], giving [1,2,3]. Levels reachable only through auto-approval paths are
        /// not included.
        /// </summary>
        public ICoreObjectList<IApprovalLevel> ApprovalLevels
        {
            get
            {
                var levelList = new CoreObjectList<IApprovalLevel>();

                foreach(var path in OrderedApprovalPaths)
                {
                    foreach(var approvalLevel in path.OrderedApprovalLevels)
                    {
                        if(!levelList.Any(i => i.ID.Equals(approvalLevel.ID)))
                        {
                            levelList.Add(approvalLevel);
                        }
                    }
                }

                return levelList;
            }
        }

        public ICoreObjectList<IApprovalRule> ApprovalRules
        {
            get
            {
                RefreshStaleCachedClientLists();
                return _cachedConfiguration.ApprovalRules;
            }
        }

        /// <summary>
        /// Returns the current cache object itself after the staleness check. Later refreshes
        /// replace the field, so the caller's reference keeps pointing at the configuration it
        /// received.
        /// </summary>
        public IApprovalProcessConfiguration SnapshotClientConfiguration
        {
            get
            {
                RefreshStaleCachedClientLists();
                return _cachedConfiguration;
            }
        }

        /// <summary>
        /// Notifications are loaded once per instance and are not affected by the timestamp
        /// refresh.
        /// </summary>
        public ICoreObjectList<IApprovalNotification> OrderedReminderNotifications
        {
            get
            {
                EnsureNotificationsLoaded();
                return _reminderNotificationList;
            }
        }

        /// <summary>
        /// Null when no loaded notification has IsInitialNotification set.
        /// </summary>
        public IApprovalNotification InitialAssignmentNotification
        {
            get
            {
                EnsureNotificationsLoaded();
                return _initialAssignmentNotification;
            }
        }

        /// <summary>
        /// Same double-checked pattern as BusinessFields. The returned List is the cached instance
        /// itself.
        /// </summary>
        public List<long> WorkItemTypeIds
        {
            get
            {
                if(_workItemTypeIds == null)
                {
                    lock(_lock)
                    {
                        if(_workItemTypeIds == null)
                        {
                            _workItemTypeIds =
                                _approvalProviderFacade.
                                    ApprovalsDataAccess.GetWorkItemTypeIdsForApprovalProcessId(DataSourceName, ID);
                        }
                    }
                }
                return _workItemTypeIds;
            }
        }

        /// <summary>
        /// A null, empty or whitespace prefix returns every rule of the type. Otherwise names are
        /// matched with a case-insensitive, current-culture prefix test, so "exp" matches "Expense
        /// Rule". Matches are wrapped in a new list.
        /// </summary>
        public ICoreObjectList<IApprovalRule> GetApprovalRules(ApprovalRuleType ruleType, string startsWith = "")
        {
            Guard.DoNotVerify(startsWith);

            RefreshStaleCachedClientLists();

            var rules = new List<IApprovalRule>();

            foreach (var rule in _cachedConfiguration.GetApprovalRules(ruleType))
            {
                if (String.IsNullOrWhiteSpace(startsWith) || rule.Name.StartsWith(startsWith, StringComparison.CurrentCultureIgnoreCase))
                {
                    rules.Add(rule);
                }
            }

            return new CoreObjectList<IApprovalRule>(rules);
        }

        /// <summary>
        /// Every rule is attempted, even after one fails, and each is deleted under its own
        /// ApprovalProcessID. A failed delete counts only if the data layer also reports the rule
        /// as in use; any other failure raises nothing.
        /// </summary>
        public void DeleteApprovalRules(ISession session, IEnumerable<IApprovalRule> approvalRules)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalRules, "approvalRules");

            var ruleInUse = false;
            foreach(var rule in approvalRules)
            {
                bool ruleInUseFlag;
                if (!_approvalProviderFacade.ApprovalsDataAccess.DeleteApprovalRule(DataSourceName, rule.ApprovalProcessID, rule.ID, out ruleInUseFlag) && ruleInUseFlag)
                {
                    ruleInUse = true;
                }
            }
            // Runs before the in-use exception, so the timestamp and cache are updated for the
            // rules that were deleted even when the call then throws.
            UpdateLastModifiedTimestamp(session);

            if(ruleInUse)
                throw new RuleIsInUseExceptionException();
        }

        /// <summary>
        /// Uses OrderedApprovalPaths, so the lookup runs against a refreshed list. A null result
        /// from Find is reported as false.
        /// </summary>
        public bool TryGetApprovalPath(long pathID, out IApprovalPath path)
        {
            Guard.DoNotVerify(pathID);

            path = OrderedApprovalPaths.Find(pathID);

            return path != null;
        }

        public bool TryGetAutoApprovalPath(long pathID, out IAutoApprovalPath path)
        {
            Guard.DoNotVerify(pathID);

            path = OrderedAutoApprovalPaths.Find(pathID);

            return path != null;
        }

        public bool TryGetApprovalRule(long ruleID, out IApprovalRule rule)
        {
            Guard.DoNotVerify(ruleID);

            rule = ApprovalRules.Find(ruleID);

            return rule != null;
        }

        /// <summary>
        /// The rule must be of type ApprovalRule and belong to this process. Both checks throw
        /// before anything is written.
        /// </summary>
        public IApprovalPath CreateNewApprovalPath(ISession session, IApprovalRule rule)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(rule, "rule");
            Guard.VerifyArgumentNotFalse(rule.ApprovalRuleType.Equals(ApprovalRuleType.ApprovalRule), "rule", "Invalid ApprovalRuleType");

            if (rule.ApprovalProcessID != ID)
                throw new InvalidConfigurationException($"Approval Rule {rule} cannot be added to approval process {this} approval paths (scoped to approval process ID {rule.ApprovalProcessID})");

            var approvalpath = _approvalProviderFacade.ApprovalsDataAccess.CreateNewApprovalPath(DataSourceName, ID, rule.ID);

            // Clearing the cache here makes the next OrderedApprovalPaths read load the new path
            // from storage.
            UpdateLastModifiedTimestamp(session);

            return approvalpath;
        }

        /// <summary>
        /// Auto-approval paths are also created only from rules of type ApprovalRule, with the same
        /// ownership check as CreateNewApprovalPath.
        /// </summary>
        public IAutoApprovalPath CreateNewAutoApprovalPath(ISession session, IApprovalRule rule)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(rule, "rule");
            Guard.VerifyArgumentNotFalse(rule.ApprovalRuleType.Equals(ApprovalRuleType.ApprovalRule), "rule", "Invalid ApprovalRuleType");

            if (rule.ApprovalProcessID != ID)
                throw new InvalidConfigurationException($"Approval Rule {rule} cannot be added to approval process {this} auto-approval paths (scoped to approval process ID {rule.ApprovalProcessID})");

            var autoapprovalpath = _approvalProviderFacade.ApprovalsDataAccess.CreateNewAutoApprovalPath(DataSourceName, ID, rule.ID);

            UpdateLastModifiedTimestamp(session);

            return autoapprovalpath;
        }

        public void DeleteApprovalPath(ISession session, IApprovalPath approvalpath)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalpath, "approvalpath");

            if (approvalpath.ApprovalProcessID != ID)
                throw new InvalidConfigurationException($"Approval Path {approvalpath} cannot be deleted from approval process {this} (scoped to approval process ID {approvalpath.ApprovalProcessID})");

            // The in-use check comes before the delete, so a path still in use is left untouched
            // and the timestamp is not changed.
            if (_approvalProviderFacade.ApprovalsDataAccess.IsApprovalPathInUse(DataSourceName, approvalpath.ID))
                throw new ApprovalPathIsInUseException();

            _approvalProviderFacade.ApprovalsDataAccess.DeleteApprovalPath(DataSourceName, ID, approvalpath.ID);

            UpdateLastModifiedTimestamp(session);
        }

        /// <summary>
        /// Unlike DeleteApprovalPath, no in-use check is made before deleting.
        /// </summary>
        public void DeleteAutoApprovalPath(ISession session, IAutoApprovalPath autoapprovalpath)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(autoapprovalpath, "autoapprovalpath");

            if (autoapprovalpath.ApprovalProcessID != ID)
                throw new InvalidConfigurationException($"Auto-approval Path {autoapprovalpath} cannot be deleted from approval process {this} (scoped to approval process ID {autoapprovalpath.ApprovalProcessID})");

            _approvalProviderFacade.ApprovalsDataAccess.DeleteAutoApprovalPath(DataSourceName, ID, autoapprovalpath.ID);

            UpdateLastModifiedTimestamp(session);
        }

        /// <summary>
        /// Hands the current ordered paths and the requested ID order to the workflow approval
        /// service. The callback performs the data-layer write of the resulting list, and the cache
        /// is cleared afterwards.
        /// </summary>
        public void SetApprovalPathSequence(ISession session, IEnumerable<long> orderedapprovalpathids)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(orderedapprovalpathids, "orderedapprovalpathids");

            _approvalProviderFacade.WorkflowApprovalService.SetSequence(OrderedApprovalPaths, orderedapprovalpathids,
                                                                        (da, list)
                                                                        => da.SetApprovalPathSequence(DataSourceName,
                                                                                                      list));

            UpdateLastModifiedTimestamp(session);
        }

        /// <summary>
        /// Same flow as SetApprovalPathSequence, but over the auto-approval paths and their
        /// sequence write.
        /// </summary>
        public void SetSkipRuleSequence(ISession session, IEnumerable<long> orderedautoapprovalpathids)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(orderedautoapprovalpathids, "orderedautoapprovalpathids");

            _approvalProviderFacade.WorkflowApprovalService.SetSequence(OrderedAutoApprovalPaths,
                                                                        orderedautoapprovalpathids, (da, list)
                                                                        => da.SetAutoApprovalPathSequence(DataSourceName,
                                                                                                          list));

            UpdateLastModifiedTimestamp(session);
        }

        /// <summary>
        /// Written as an iterator, so the session guard and the data-layer call run only when
        /// enumeration starts, not when the method is called. Prefix matching on DisplayName uses
        /// the same blank-means-all rule as GetApprovalRules.
        /// </summary>
        public IEnumerable<IUserInfo> GetAllUsers(ISession session, string startsWith = "")
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(startsWith);
            foreach(var ui in _approvalProviderFacade.ApprovalsDataAccess.GetAllUsersAssignedToApprovalProcess(session, ID))
                if(String.IsNullOrWhiteSpace(startsWith) || ui.DisplayName.StartsWith(startsWith, StringComparison.CurrentCultureIgnoreCase))
                    yield return ui;
        }


        /// <summary>
        /// Returns an empty list when delegation is disabled. Without the same-level restriction it
        /// returns every process user except the caller. With the restriction it gathers users from
        /// the caller's own levels onward in each path. The guards run immediately, but the
        /// returned Where sequence is evaluated lazily.
        /// </summary>
        public IEnumerable<IUserInfo> GetAllDelegatableUsers(ISession session, string startsWith)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(startsWith);

            if (DelegationEnabled)
            {
                if (AllowDelegationToSameLevelOrLaterOnly)
                {
                    var userIDs = new HashSet<long>();

                    foreach (var path in OrderedApprovalPaths)
                    {
                        // The levels the calling user is directly assigned to in this process. The
                        // query arguments are the same for every path.
                        var assignedToLevelIDs = _approvalProviderFacade.ApprovalsDataAccess.GetAssignedLevelIDsForApprovalUser(
                                DataSourceName,
                                this,
                                ApprovalUserType.User,
                                session.User.ID);

                        var assignedLevels = new List<long>();

                        // Once a level matches one of the caller's levels, the flag stays true, so
                        // that level and every later level in the path are collected. Example:
                        // levels [10,20,30] with the caller on 20 gives [20,30]. If the caller is
                        // on no level of the path, nothing is collected.
                        var foundAUser = false;
                        foreach (var curAppLevel in path.OrderedApprovalLevels)
                        {
                            if(!foundAUser)
                            {
                                foundAUser = assignedToLevelIDs.Any(id => id == curAppLevel.ID);
                            }

                            if(foundAUser)
                            {
                                assignedLevels.Add(curAppLevel.ID);
                            }
                        }

                        if(assignedLevels.Count > 0)
                        {
                            // Only approvers of type User on the collected levels are gathered.
                            // The HashSet removes duplicates when several paths share levels.
                            var delegatableUserIds = _approvalProviderFacade.ApprovalsDataAccess.GetApproversOfTypeOnSpecifiedApprovalLevels(
                                DataSourceName, ApprovalUserType.User, assignedLevels);

                            CollectionUtils.AddRange(userIDs, delegatableUserIds);
                        }
                    }

                    var usersToReturn = new List<IUserInfo>();

                    foreach (var curUserID in userIDs)
                    {
                        // Each ID is resolved to user info once, and the prefix filter is then
                        // applied to DisplayName.
                        var userInfo = _approvalProviderFacade.UserInfoProvider.GetUserInfo(session, curUserID);

                        if (String.IsNullOrWhiteSpace(startsWith)
                            || (userInfo.DisplayName.StartsWith(startsWith, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            usersToReturn.Add(userInfo);
                        }
                    }

                    // The caller is removed last, so they never appear as their own delegate.
                    return usersToReturn
                        .Where(o => o.ID != session.User.ID);
                }

                return GetAllUsers(session, startsWith)
                    .Where(o => o.ID != session.User.ID);
            }

            return new List<IUserInfo>();
        }

        

        /// <summary>
        /// An iterator, so both data-layer calls run at first enumeration. Assigned role IDs that
        /// have no match in the data source's role list are skipped silently.
        /// </summary>
        public IEnumerable<IApprovalRole> GetApprovalRoles(string startsWith = "")
        {
            Guard.DoNotVerify(startsWith);

            var allRoles = _approvalProviderFacade.ApprovalRoleProvider.GetApprovalRoles(DataSourceName);

            var roleIDs = _approvalProviderFacade.ApprovalsDataAccess.GetApprovalRolesAssignedToApprovalProcess(
                DataSourceName, ID);

            foreach (var curRoleID in roleIDs)
            {
                var approvalRole = allRoles.Find(curRoleID);

                if (approvalRole != null
                    && (String.IsNullOrWhiteSpace(startsWith)
                        || (approvalRole.Name.StartsWith(startsWith, StringComparison.CurrentCultureIgnoreCase))))
                {
                    yield return approvalRole;
                }
            }
        }

        /// <summary>
        /// Any difference between the timestamps, earlier or later, counts as stale. The new value
        /// is written into dataObject so that later calls compare against it. Only the
        /// configuration cache is replaced; business fields, work item type IDs and notifications
        /// stay as they are.
        /// </summary>
        public bool RefreshStaleCachedClientLists()
        {
            var ts = _approvalProviderFacade.ApprovalsDataAccess.GetApprovalProcessLastUpdated(DataSourceName, ID);

            if (ts != LastUpdated)
            {
                ClearCachedClientLists();
                dataObject.lastupdated = ts;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Every change method above ends here. The service updates the stored timestamp, then the
        /// local configuration cache is discarded so the next read reloads.
        /// </summary>
        public void UpdateLastModifiedTimestamp(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ID, false);

            ClearCachedClientLists();
        }

        /// <summary>
        /// Refuses to create a second approval when GetWorkItemApproval already finds one for this
        /// item and process. The item therefore needs valid ID, ClassID and WorkItemType values.
        /// </summary>
        public IWorkItemApproval CreateWorkItemApproval(IWorkItem item, IApprovalPath approvalPath, IApprovalLevel approvallevel)
        {
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(approvalPath, nameof(approvalPath));
            Guard.DoNotVerify(approvallevel);

            if (this.GetWorkItemApproval(item) != null)
            {
                throw new InvalidOperationException($"Approval Process {ToString()}: WorkItemApproval for Work Item {item.IdentificationStringLong} Exists");
            }
            return new WorkItemApproval(DataSourceName, item, approvalPath, approvallevel, _approvalProviderFacade);
        }

        /// <summary>
        /// Overload for auto-approval paths with the same duplicate check. The new WorkItemApproval
        /// is built from the auto path instead.
        /// </summary>
        public IWorkItemApproval CreateWorkItemApproval(IWorkItem content, IAutoApprovalPath approvalPath, IApprovalLevel approvallevel)
        {
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(approvalPath, nameof(approvalPath));
            Guard.DoNotVerify(approvallevel);

            if (this.GetWorkItemApproval(content) != null)
            {
                throw new InvalidOperationException($"Approval Process {ToString()}: WorkItemApproval for Work Item {content.IdentificationStringLong} Exists");
            }
            return new WorkItemApproval(DataSourceName, content, approvalPath, approvallevel, _approvalProviderFacade);
        }

        public IWorkItemApproval GetWorkItemApproval(IWorkItem item)
        {
            Guard.VerifyArgumentNotNull(item, nameof(item));

            // The lookup key is the item's ID, class ID and work item type together with this
            // process ID.
            return _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApprovalForApprovalProcessId(DataSourceName, item.ID, item.ClassID, item.WorkItemType, ID);
        }

        /// <summary>
        /// An audit entry is written only when the data layer reports that the item was actually
        /// found and removed. The same boolean is returned to the caller.
        /// </summary>
        public bool RemoveWorkItem(ISession session, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            var foundItem = _approvalProviderFacade.ApprovalsDataAccess.RemoveItemFromApprovalProcess(DataSourceName, content.ID, content.ClassID,
                content.WorkItemType, ID);
            if(foundItem)
                _approvalProviderFacade.ApprovalAuditLogService.CreateItemRemovedFromProcessEntry(session, content, ID);
            return foundItem;
        }

        /// <summary>
        /// When delegation is disabled, every out parameter gets a fixed default (no date range,
        /// both dates DateTime.MinValue.Date, delegate 0) and the method returns false without
        /// touching storage.
        /// </summary>
        public bool TryGetDelegationInfo(long forUserID, out bool useDateRange, out DateTime startDate, out DateTime endDate,
            out long delegateToUserID)
        {
            Guard.DoNotVerify(forUserID);

            if(DelegationEnabled)
                return _approvalProviderFacade.ApprovalsDataAccess.TryGetDelegationInfo(
                    DataSourceName, ID, forUserID, out useDateRange,
                    out startDate, out endDate, out delegateToUserID);

            useDateRange = false;
            startDate = DateTime.MinValue.Date;
            endDate = DateTime.MinValue.Date;
            delegateToUserID = 0;
            return false;
        }

        /// <summary>
        /// forUserID must be positive and delegateToUserID zero or more. A delegate of 0 clears the
        /// delegation; any other value must resolve through the cached user info provider using the
        /// session's data source name. The dates are passed through unchecked.
        /// </summary>
        public void SetDelegationInfo(ISession session, long forUserID, bool useDateRange, DateTime startDate, DateTime endDate,
            long delegateToUserID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(forUserID, "forUserID");
            Guard.VerifyArgumentGreaterThanEqualZero(delegateToUserID, "delegateToUserID");

            // Checked before the delegate lookup, so a process with delegation disabled rejects
            // even a clearing request.
            if (!DelegationEnabled)
                throw new InvalidOperationException(
                    string.Format("Approval process(#{0}) does not allow delegation.",
                        ID));

            if (delegateToUserID != 0
                && _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(session.DataSourceName, delegateToUserID) == null)
                throw new ArgumentException("Invalid id of user to delegate to", "delegateToUserID");

            if (delegateToUserID == 0)
                _approvalProviderFacade.ApprovalsDataAccess.ClearDelegationInfo(
                    DataSourceName, ID, forUserID);
            else
                _approvalProviderFacade.ApprovalsDataAccess.SetDelegationInfo(DataSourceName, ID,
                    forUserID, useDateRange, startDate, endDate, delegateToUserID);
        }

        /// <summary>
        /// The session is cast to the concrete Session type, so an ISession of any other type
        /// throws InvalidCastException. The evaluation itself is delegated to a
        /// SuspendedEvaluateApprovalQueue task.
        /// </summary>
        public ISuspendedTask Evaluate(ISession session, IQueue queue, IWorkItem content, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedProperties)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentNotNull(content, "content");
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedProperties);

            var task = new SuspendedEvaluateApprovalQueue((Session)session, queue, content, allowedSuspendedTaskTypes, scopedProperties);

            return task.Evaluate();
        }

        /// <summary>
        /// Returns IDs of levels where the approver is assigned in any way.
        /// RemoveApproverFromProcess and ReplaceApproverInProcessImpl use this as the set of levels
        /// to visit.
        /// </summary>
        public long[] GetAllLevelIDsWithUsersAssigned(ApprovalUserType approverType, long approverID)
        {
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");

            return _approvalProviderFacade.ApprovalsDataAccess.GetAssignedLevelIDsForApprovalUser(DataSourceName, this, approverType, approverID);
        }

        /// <summary>
        /// Returns only the levels where the approver appears through user rules. Callers use it to
        /// decide which visited levels also need their user rules processed.
        /// </summary>
        public long[] GetAllLevelIDsWithUserAssigned_UserRulesOnly(ApprovalUserType approverType, long approverID)
        {
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");

            return _approvalProviderFacade.ApprovalsDataAccess.GetAssignedLevelIDsForApprovalUser_UserRulesOnly(DataSourceName, this, approverType, approverID);
        }

        /// <summary>
        /// Only levels in levelList are visited, and only those found through ApprovalLevels, that
        /// is, through ordered approval paths. levelsUserInclusive does not add levels to visit; it
        /// only decides whether a visited level's user rules are also cleared.
        /// </summary>
        public void RemoveApproverFromProcess(ISession session, ApprovalUserType approverType, long approverID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");

            // Add associated in approval levels
            var levelList = new HashSet<long>(GetAllLevelIDsWithUsersAssigned(approverType, approverID));

            // User-In-Rule only assignments (because we have to be smarter about deleting these other than a simple bulk delete)
            var levelsUserInclusive = new HashSet<long>(GetAllLevelIDsWithUserAssigned_UserRulesOnly(approverType, approverID));

            foreach (var curAppLevel in ApprovalLevels.Where(i => levelList.Contains(i.ID)))
            {
                curAppLevel.RemoveApprovalUsers(session,
                    new ApprovalUser(session.DataSourceName, approverType, approverID,
                        _approvalProviderFacade).AsEnumerable());

                if (levelsUserInclusive.Contains(curAppLevel.ID)) //  We need to eliminate the user-inclusive ones
                {
                    foreach (var curAppLevelUserRule in curAppLevel.UserRules)
                    {
                        curAppLevelUserRule.RemoveApprovalUsers(session,
                            new ApprovalUser(session.DataSourceName, approverType, approverID,
                                _approvalProviderFacade).AsEnumerable());
                    }
                }
            }
        }


        /// <summary>
        /// The guards run on the calling thread, so bad IDs or a null session throw from this call
        /// and not from the returned task. The principal is cloned before Task.Run, so the work
        /// runs under the caller's identity as of the call rather than the pool thread's.
        /// </summary>
        public Task ReplaceApproverAsync(ISession session, bool replaceInAssignmentRules, bool replaceInWorkItemAssignments, 
            ApprovalUserType approverType, long approverID, ApprovalUserType withApproverType, long withApproverID, 
            IProgress<ReplaceApproverProgressInfo> progress = null)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");
            Guard.VerifyArgumentGreaterThanZero(withApproverID, "withApproverID");
            Guard.DoNotVerify(progress);

            var newThreadWindowsIdentity = WorkflowUtils.CloneCurrentThreadPrincipal();

            return Task.Run(() =>
            {
                WorkflowUtils.ExecuteMethodWithThreadPrincipal(newThreadWindowsIdentity, 
                    () => ReplaceApprover(session, replaceInAssignmentRules, replaceInWorkItemAssignments, approverType,
                        approverID, withApproverType, withApproverID, progress));
            });
        }

        /// <summary>
        /// Replaces the configuration under the shared lock. Readers already holding the old
        /// instance keep using it until they read the property again.
        /// </summary>
        public void ClearCachedClientLists()
        {
            lock (this._lock)
            {
                this._cachedConfiguration = new ApprovalProcessConfigurationImpl(DataSourceName, this, _approvalProviderFacade.ApprovalsDataAccess);
            }
        }

        /// <summary>
        /// Used in exception messages, giving text such as 42 'Expense Approval'.
        /// </summary>
        public override string ToString() => $"{ID} '{Name}'";

        /// <summary>
        /// Loads the ordered notifications once. The first one flagged as initial is split out, and
        /// the reminder list is rebuilt without it, matched by reference. When no notification is
        /// flagged, the list stays as loaded. The flag is set only after both fields are assigned.
        /// </summary>
        private void EnsureNotificationsLoaded()
        {
            if (!this._loadedApprovalNotifications)
            {
                lock (_lock)
                {
                    if (!this._loadedApprovalNotifications)
                    {
                        _reminderNotificationList = _approvalProviderFacade.ApprovalsDataAccess.GetOrderedReminderNotifications(DataSourceName, ID);
                        _initialAssignmentNotification = _reminderNotificationList.FirstOrDefault(o => o.IsInitialNotification);

                        if (_initialAssignmentNotification != null)
                        {
                            _reminderNotificationList = new CoreObjectList<IApprovalNotification>(_reminderNotificationList.Where(o => o != _initialAssignmentNotification));
                        }

                        this._loadedApprovalNotifications = true;
                    }
                }
            }
        }

        /// <summary>
        /// For each visited level, the approver is removed, and the replacement is added only when
        /// the removal returned true, so levels where nothing was removed gain no new approver. The
        /// same remove-then-add rule applies to each user rule of the levels in
        /// levelsUserInclusive.
        /// </summary>
        private void ReplaceApproverInProcessImpl(ISession session, ApprovalUserType approverType, long approverID,
            ApprovalUserType withApproverType, long withApproverID, IProgress<ReplaceApproverProgressInfo> progress)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");
            Guard.VerifyArgumentGreaterThanZero(withApproverID, "withApproverID");
            Guard.DoNotVerify(progress);

            // Add associated in approval levels
            var levelList = new HashSet<long>(GetAllLevelIDsWithUsersAssigned(approverType, approverID));

            // User-In-Rule only assignments (because we have to be smarter about deleting these other than a simple bulk delete)
            var levelsUserInclusive = new HashSet<long>(GetAllLevelIDsWithUserAssigned_UserRulesOnly(approverType, approverID));
            
            long count = 0;
            if (progress != null)
            {
                // The total is the size of levelList, which can exceed the number of levels
                // actually visited. Example: levelList {5,7}, both visited, gives reports (0,2),
                // (1,2), (2,2).
                progress.Report(new ReplaceApproverProgressInfo(count, levelList.Count()));
            }
            foreach (var curAppLevel in ApprovalLevels.Where(i => levelList.Contains(i.ID)))
            {
                count++;
                if (progress != null)
                {
                    progress.Report(new ReplaceApproverProgressInfo(count, levelList.Count()));
                }
                if (curAppLevel.RemoveApprovalUsers(session,
                    new ApprovalUser(session.DataSourceName, approverType, approverID,
                        _approvalProviderFacade).AsEnumerable()))
                {
                    curAppLevel.AddApprovalUsers(session, withApproverType, withApproverID.AsEnumerable());
                }

                if (levelsUserInclusive.Contains(curAppLevel.ID)) //  We need to eliminate the user-inclusive ones
                {
                    foreach (var curAppLevelUserRule in curAppLevel.UserRules)
                    {
                        if (curAppLevelUserRule.RemoveApprovalUsers(session,
                            new ApprovalUser(session.DataSourceName, approverType, approverID,
                                _approvalProviderFacade).AsEnumerable()))
                        {
                            curAppLevelUserRule.AddApprovalUsers(session, withApproverType, withApproverID.AsEnumerable());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes withApproverID before withApproverType, unlike the other replace methods, and
        /// matches pending approvers by user ID only. When ReplaceApprover runs both phases, the
        /// same progress receiver gets a second count starting again from 0 with this phase's
        /// total.
        /// </summary>
        private void ReplaceWorkItemPendingApproversImpl(ISession session, long approverID, long withApproverID,
            ApprovalUserType withApproverType, IProgress<ReplaceApproverProgressInfo> progress)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");
            Guard.VerifyArgumentGreaterThanZero(withApproverID, "withApproverID");
            Guard.DoNotVerify(progress);

            var approvalsToUpdate =
                _approvalProviderFacade.ApprovalsDataAccess.GetAllApprovalPendingWorkItemsOfProcess(
                    DataSourceName, ID, ApprovalStatusType.Pending);

            long count = 0;
            if (progress != null)
            {
                progress.Report(new ReplaceApproverProgressInfo(count, approvalsToUpdate.Count()));
            }
            foreach (var curWiApproval in approvalsToUpdate)
            {
                count++;
                if (progress != null)
                {
                    progress.Report(new ReplaceApproverProgressInfo(count, approvalsToUpdate.Count()));
                }
                // Role entries and entries that are no longer pending are skipped. Approvals whose
                // work item cannot be found are skipped too.
                var curWiApprover = curWiApproval.GetUserWorkItemApprover(approverID);

                if ((curWiApprover != null) && !curWiApprover.IsApprovalRole
                    && (curWiApprover.ApprovalStatus == ApprovalStatusType.Pending))
                {
                    var content =
                        _approvalProviderFacade.WorkItemMetaService.FindWorkItem(session, curWiApproval.ContentType,
                            curWiApproval.ContentID, curWiApproval.ClassID, false);

                    if (content != null)
                    {
                        // Only approval queues whose ApprovalProcessID property equals this
                        // process ID are acted on. A queue without the property reads as 0 and
                        // does not match.
                        _approvalProviderFacade.QueueProvider.GetQueuesForItem(DataSourceName, content)
                            .Where(
                                q =>
                                {
                                    var isApprovalQueue = false;
                                    if (q.IsApprovalQueue)
                                    {
                                        isApprovalQueue = q.Properties.GetPropertyAsLong(
                                            "ApprovalProcessID",
                                            0) ==
                                                          ID;
                                    }

                                    return isApprovalQueue;
                                }).Action(q =>
                                {
                                    // Each matching queue gets its own cached scoped property bag.
                                    // The replacement runs with no allowed suspended task types,
                                    // and the returned task pointer is not used.
                                    var sessionPropertyBag = _approvalProviderFacade.PropertyBagProvider
                                        .CreateScopedPropertyBag(session, PropertyBagCachePolicy.Cache);

                                    ISuspendedTask taskPointer;
                                    curWiApproval.ReplaceApprover(session, q,
                                        Enumerable.Empty<SuspendedTaskType>(), sessionPropertyBag, approverID,
                                        withApproverType, withApproverID, false, out taskPointer);
                                });
                    }
                }
            }
        }

        /// <summary>
        /// Assignment rules are processed before pending work item approvals. With both flags
        /// false, the method only runs its guards.
        /// </summary>
        private void ReplaceApprover(ISession session, bool replaceInAssignmentRules, bool replaceInWorkItemAssignments,
            ApprovalUserType approverType, long approverID, ApprovalUserType withApproverType, long withApproverID, IProgress<ReplaceApproverProgressInfo> progress)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");
            Guard.VerifyArgumentGreaterThanZero(withApproverID, "withApproverID");
            Guard.DoNotVerify(progress);

            if (replaceInAssignmentRules)
                ReplaceApproverInProcessImpl(session, approverType, approverID, withApproverType, withApproverID, progress);

            if (replaceInWorkItemAssignments)
                ReplaceWorkItemPendingApproversImpl(session, approverID, withApproverID, withApproverType, progress);
        }

        /// <summary>
        /// Holds the process's rules, paths, levels, user rules and users. Each group is loaded on
        /// first use under its own lock and is never reset here; the outer class discards the whole
        /// instance to refresh it.
        /// </summary>
        private class ApprovalProcessConfigurationImpl : IApprovalProcessConfiguration
        {
            private object _lock = new object();

            private readonly string _datasourcename;
            private readonly IApprovalProcess _process;
            private readonly IApprovalsDataAccess _approvalsDataAccess;

            /// <summary>
            /// Also serves as the loaded marker for _approvalRules, because
            /// EnsureApprovalRulesLoaded tests only this field.
            /// </summary>
            private Dictionary<ApprovalRuleType, ICoreObjectList<IApprovalRule>> _ruleType2ApprovalRuleList;
            private ICoreObjectList<IApprovalRule> _approvalRules;
            private ICoreObjectList<IAutoApprovalPath> _autoApprovalPaths;
            private ICoreObjectList<IApprovalPath> _approvalPaths;
            /// <summary>
            /// Keyed by approval path ID. Filled by EnsureApprovalLevelsByPathLoaded from one query
            /// for the whole process.
            /// </summary>
            private Dictionary<long, ICoreObjectList<IApprovalLevel>> _approvalLevelsByPath;
            /// <summary>
            /// Keyed by level ID, grouping each level's user rules.
            /// </summary>
            private Dictionary<long, ICoreObjectList<IApprovalUserRule>> _userRulesByLevel;
            /// <summary>
            /// Keyed by rule ID. One user can appear under several rules.
            /// </summary>
            private Dictionary<long, List<IApprovalUser>> _usersByApprovalRule;
            /// <summary>
            /// Keyed by level ID, holding each level's default users.
            /// </summary>
            private Dictionary<long, List<IApprovalUser>> _defaultUsersByApprovalLevel;

            public ApprovalProcessConfigurationImpl(string datasourcename, IApprovalProcess process, IApprovalsDataAccess approvalsDataAccess)
            {
                Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
                Guard.VerifyArgumentNotNull(process, "process");
                Guard.VerifyArgumentNotNull(approvalsDataAccess, "approvalsDataAccess");

                _datasourcename = datasourcename;
                _process = process;
                _approvalsDataAccess = approvalsDataAccess;
            }

            public ICoreObjectList<IApprovalRule> ApprovalRules
            {
                get
                {
                    EnsureApprovalRulesLoaded();

                    return _approvalRules;
                }
            }

            /// <summary>
            /// Loaded independently of the rule and level groups, so reading auto paths does not
            /// trigger the other queries.
            /// </summary>
            public ICoreObjectList<IAutoApprovalPath> OrderedAutoApprovalPaths
            {
                get
                {
                    if (_autoApprovalPaths == null)
                    {
                        lock (_lock)
                        {
                            if (_autoApprovalPaths == null)
                            {
                                this._autoApprovalPaths =
                                    this._approvalsDataAccess.GetOrderedAutoApprovalPathsForApprovalProcessID(
                                        _datasourcename, _process.ID);
                            }
                        }
                    }
                    return this._autoApprovalPaths;
                }
            }

            public ICoreObjectList<IApprovalPath> OrderedApprovalPaths
            {
                get
                {
                    if (_approvalPaths == null)
                    {
                        lock (_lock)
                        {
                            if (_approvalPaths == null)
                            {
                                this._approvalPaths =
                                    this._approvalsDataAccess.GetOrderedApprovalPathsForApprovalProcessID(
                                        this._datasourcename,
                                        this._process
                                            .ID);
                            }
                        }
                    }
                    return this._approvalPaths;
                }
            }

            /// <summary>
            /// Returns the cached list for the type itself when present. A type with no rules gets
            /// a new empty list rather than null.
            /// </summary>
            public ICoreObjectList<IApprovalRule> GetApprovalRules(ApprovalRuleType ruleType)
            {
                EnsureApprovalRulesLoaded();

                ICoreObjectList<IApprovalRule> results;
                if (this._ruleType2ApprovalRuleList.TryGetValue(ruleType, out results))
                {
                    return results;
                }
                return new CoreObjectList<IApprovalRule>();
            }

            /// <summary>
            /// The first call loads the levels of every path in one query. Unknown path IDs yield a
            /// new empty list.
            /// </summary>
            public ICoreObjectList<IApprovalLevel> GetApprovalLevelsForPath(long pathID)
            {
                Guard.DoNotVerify(pathID);

                EnsureApprovalLevelsByPathLoaded();

                if (_approvalLevelsByPath.ContainsKey(pathID))
                {
                    return _approvalLevelsByPath[pathID];
                }
                return new CoreObjectList<IApprovalLevel>();
            }

            public ICoreObjectList<IApprovalUserRule> GetUserRulesForLevel(long levelID)
            {
                Guard.DoNotVerify(levelID);

                EnsureUserRulesByLevelLoaded();

                if (_userRulesByLevel.ContainsKey(levelID))
                {
                    return _userRulesByLevel[levelID];
                }
                return new CoreObjectList<IApprovalUserRule>();
            }

            /// <summary>
            /// Unknown rule IDs yield a new empty List. Known IDs return the cached List instance
            /// itself, so a caller that changes it changes the cache.
            /// </summary>
            public List<IApprovalUser> GetUsersForApprovalRule(long ruleID)
            {
                Guard.DoNotVerify(ruleID);

                EnsureUsersByApprovalRuleLoaded();

                if (_usersByApprovalRule.ContainsKey(ruleID))
                {
                    return _usersByApprovalRule[ruleID];
                }
                return new List<IApprovalUser>();
            }

            /// <summary>
            /// Same contract as GetUsersForApprovalRule, keyed by level ID and backed by the
            /// default-user query.
            /// </summary>
            public List<IApprovalUser> GetDefaultUsersForApprovalLevel(long levelID)
            {
                Guard.DoNotVerify(levelID);

                EnsureDefaultUsersByApprovalLevelLoaded();

                if (_defaultUsersByApprovalLevel.ContainsKey(levelID))
                {
                    return _defaultUsersByApprovalLevel[levelID];
                }
                return new List<IApprovalUser>();
            }

            public bool TryGetApprovalPath(long pathID, out IApprovalPath path)
            {
                Guard.DoNotVerify(pathID);

                path = OrderedApprovalPaths.Find(pathID);

                return path != null;
            }

            public bool TryGetApprovalRule(long ruleID, out IApprovalRule rule)
            {
                Guard.DoNotVerify(ruleID);

                rule = ApprovalRules.Find(ruleID);

                return rule != null;
            }

            #region Private Helper Methods

            /// <summary>
            /// The dictionary is built in a local variable and published only when complete, so a
            /// thread that passes the outer null check never sees a partial map. Example: rules
            /// A(type X), B(type Y), C(type X) give {X:[A,C], Y:[B]}, keeping load order within
            /// each type.
            /// </summary>
            private void EnsureApprovalRulesLoaded()
            {
                if (_ruleType2ApprovalRuleList == null)
                {
                    lock (_lock)
                    {
                        if (_ruleType2ApprovalRuleList == null)
                        {
                            // Assigned before the dictionary is published. ApprovalRules always
                            // goes through this method first, so it returns this list only after
                            // the marker field is set.
                            this._approvalRules =
                                _approvalsDataAccess.GetApprovalRulesForApprovalProcessID(this._datasourcename,
                                    _process.ID);
                            var ruleType2ApprovalRuleList = new Dictionary<ApprovalRuleType, ICoreObjectList<IApprovalRule>>();

                            foreach (var curRule in this._approvalRules)
                            {
                                ICoreObjectList<IApprovalRule> theRules;
                                if (!ruleType2ApprovalRuleList.TryGetValue(curRule.ApprovalRuleType, out theRules))
                                {
                                    theRules = new CoreObjectList<IApprovalRule>();
                                    ruleType2ApprovalRuleList.Add(
                                        curRule.ApprovalRuleType,
                                        theRules);
                                }
                                ((CoreObjectList<IApprovalRule>)theRules).Add(curRule);
                            }

                            _ruleType2ApprovalRuleList = ruleType2ApprovalRuleList;
                        }
                    }
                }
            }

            /// <summary>
            /// Groups every level of the process by its ApprovalPathID, in the order the data layer
            /// returns them, and publishes the map only once it is complete.
            /// </summary>
            private void EnsureApprovalLevelsByPathLoaded()
            {
                if (this._approvalLevelsByPath == null)
                {
                    lock (_lock)
                    {
                        if (this._approvalLevelsByPath == null)
                        {
                            var approvalLevelsByPath = new Dictionary<long, ICoreObjectList<IApprovalLevel>>();
                            foreach (var approvalLevel in this._approvalsDataAccess.GetAllApprovalLevelsForProcess(this._datasourcename,_process.ID))
                            {
                                if (!approvalLevelsByPath.ContainsKey(approvalLevel.ApprovalPathID))
                                {
                                    approvalLevelsByPath.Add(approvalLevel.ApprovalPathID,
                                        new CoreObjectList<IApprovalLevel>());
                                }
                                ((CoreObjectList<IApprovalLevel>)approvalLevelsByPath[approvalLevel.ApprovalPathID])
                                    .Add(approvalLevel);
                            }

                            this._approvalLevelsByPath = approvalLevelsByPath;
                        }
                    }
                }
            }

            /// <summary>
            /// Same build-then-publish pattern, grouping user rules by LevelID.
            /// </summary>
            private void EnsureUserRulesByLevelLoaded()
            {
                if (this._userRulesByLevel == null)
                {
                    lock (_lock)
                    {
                        if (this._userRulesByLevel == null)
                        {
                            var userRules =
                                this._approvalsDataAccess.GetAllUserRulesForProcess(this._datasourcename,
                                    _process.ID);
                            var userRulesByLevel = new Dictionary<long, ICoreObjectList<IApprovalUserRule>>();
                            foreach (var rule in userRules)
                            {
                                if (!userRulesByLevel.ContainsKey(rule.LevelID))
                                {
                                    userRulesByLevel.Add(rule.LevelID, new CoreObjectList<IApprovalUserRule>());
                                }
                                ((CoreObjectList<IApprovalUserRule>)userRulesByLevel[rule.LevelID]).Add(rule);
                            }

                            this._userRulesByLevel = userRulesByLevel;
                        }
                    }
                }
            }

            /// <summary>
            /// Each item pairs a rule ID with one user, so a rule with three users arrives as three
            /// items and ends up as a three-entry list.
            /// </summary>
            private void EnsureUsersByApprovalRuleLoaded()
            {
                if (this._usersByApprovalRule == null)
                {
                    lock (_lock)
                    {
                        if (this._usersByApprovalRule == null)
                        {
                            var usersByRule = new Dictionary<long, List<IApprovalUser>>();

                            foreach (var rule in this._approvalsDataAccess.GetAllApprovalUsersForProcessIDByRule(this._datasourcename, _process.ID))
                            {
                                var ruleID = rule.Item1;
                                var user = rule.Item2;

                                if (!usersByRule.ContainsKey(ruleID))
                                {
                                    usersByRule.Add(ruleID, new List<IApprovalUser>());
                                }
                                usersByRule[ruleID].Add(user);
                            }

                            this._usersByApprovalRule = usersByRule;
                        }
                    }
                }
            }

            /// <summary>
            /// Pairs of level ID and default user, grouped the same way and published only after
            /// the loop finishes.
            /// </summary>
            private void EnsureDefaultUsersByApprovalLevelLoaded()
            {
                if (this._defaultUsersByApprovalLevel == null)
                {
                    lock (_lock)
                    {
                        if (this._defaultUsersByApprovalLevel == null)
                        {
                            var usersByLevel = new Dictionary<long, List<IApprovalUser>>();
                            foreach (var level in this._approvalsDataAccess.GetDefaultApprovalUsersForProcessIDByLevel(this._datasourcename, _process.ID))
                            {
                                var levelID = level.Item1;
                                var user = level.Item2;

                                if (!usersByLevel.ContainsKey(levelID))
                                {
                                    usersByLevel.Add(levelID, new List<IApprovalUser>());
                                }

                                usersByLevel[levelID].Add(user);
                            }
                            this._defaultUsersByApprovalLevel = usersByLevel;
                        }
                    }
                }
            }

            #endregion
        }
    }
}
