/*
 * Keeps a workflow queue's configuration consistent as it changes, is deleted and is checked.
 * Deletion detaches the queue from its life cycle, removes its three work task lists and its
 * outgoing transitions, then removes the queue itself. Per-queue data objects are created the
 * first time they are asked for. Property and attachment changes are pushed to subscribers through
 * plain events, and most edits go through repository commands. Validation gathers every problem it
 * finds into one result instead of stopping at the first. The coverage helpers compare a queue's
 * coverage settings against an old and a new load-balancing choice, to tell whether queue coverage
 * can no longer apply.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Enums;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Configuration.Repository.Interfaces;

namespace Meldanix.Configuration.Repository.Items
{
    using IQueue = Meldanix.Common.Core.Repository.Items.IQueue;
    public partial class WFQueue : RepositoryItem<lcstate>,
        ILifeCycleScope,
        IWFScope,
        ILifeCycleOrQueue,
        IUserGroupAccess,
        IQueue,
        ISmallImage,
        ILargeImage,
        IItemDocumentation,
        IConfigReportItem,
        IItemConfigVersion,
        IScopedUnder
    {
        #region Private Members

        /// <summary>
        /// Sends the removal command only when the list has an entry whose UserOrUserGroup equals
        /// the user. An empty list, or one without that user, results in no command at all.
        /// </summary>
        private async Task RemoveAdvancedUserPrivilegesAsync(List<UserOrGroupQueuePrivileges> list, User user)
        {
            if (list.Any(x => x.UserOrUserGroup == user))
            {
                await Repository.ExecuteCommandAsync(new RemoveUserQueuePrivilegesCommand(this, user));
            }
        }

        /// <summary>
        /// The steps run in a fixed order: detach from the life cycle, remove the three work task
        /// lists, delete the outgoing transitions, and only then remove the queue item, so the
        /// queue is still present while its dependents are taken away.
        /// </summary>
        internal static async Task DeleteAsync(WFQueue queue, CancellationToken cancellation)
        {
            Repository repository = queue.Repository;
            // The life cycle can be null, as for a queue with no life-cycle parent. In that case
            // the detach step is skipped and the rest of the deletion still runs.
            WFLifeCycle lifeCycle = await queue.GetLifeCycleAsync();
            if (lifeCycle != null && (await lifeCycle.GetQueuesAsync(cancellation).ConfigureAwait(false)).Contains(queue))
            {
                await lifeCycle.DetachQueueAsync(queue, cancellation).ConfigureAwait(false);
            }
            await repository.RemoveRepositoryItemAsync(await queue.GetSystemWorkAsync(cancellation).ConfigureAwait(false));
            await repository.RemoveRepositoryItemAsync(await queue.GetUserWorkAsync(cancellation).ConfigureAwait(false));
            await repository.RemoveRepositoryItemAsync(await queue.GetLoadBalancingWorkAsync(cancellation).ConfigureAwait(false));
            // ToArray takes a fixed copy of the transitions, so the loop never walks a sequence
            // that the per-transition deletes below might change.
            WFTransition[] outTransitions = (await queue.GetTransitionsAsync(cancellation)).ToArray();
            foreach (WFTransition outTransition in outTransitions)
            {
                await WFTransition.DeleteAsync(outTransition, cancellation);
            }

            await repository.RemoveRepositoryItemAsync(queue);
        }

        /// <summary>
        /// Get-or-create: the first call attaches a new width/height object to this item, and later
        /// calls get that same instance back from GetObject, so the result is never null.
        /// </summary>
        private WFQueueWidthAndHeight GetQueueWidthAndHeightData()
        {
            WFQueueWidthAndHeight dial = GetObject<WFQueueWidthAndHeight>();
            if (dial == null)
            {
                dial = new WFQueueWidthAndHeight();
                AddObject(dial);
            }

            return dial;
        }

        /// <summary>
        /// Same get-or-create pattern as the width/height data. The monitoring object is added on
        /// first use and reused after that.
        /// </summary>
        private WFQueueMonitoring GetQueueMonitoringData()
        {
            WFQueueMonitoring dial = GetObject<WFQueueMonitoring>();
            if (dial == null)
            {
                dial = new WFQueueMonitoring();
                AddObject(dial);
            }

            return dial;
        }

        /// <summary>
        /// Scales by 96/1248. For example, 1248 thick-client units give 96.0 WPF units, and 13 give
        /// 1.0.
        /// </summary>
        private static double ConvertTC2WPFGraphicalUnits(long thickClientUnits)
        {
            return ((double)thickClientUnits) / 1248.0 * 96;
        }

        private static long ConvertWPF2TCGraphicalUnits(double wpfUnits)
        {
            // The inverse of the conversion above. The cast to long truncates toward zero: 1.0 WPF
            // unit gives 13, 0.5 gives 6.5, which becomes 6, and 0.05 gives 0. A round trip can
            // therefore lose fractional positions.
            return (long)(wpfUnits / 96 * 1248);
        }

        /// <summary>
        /// The command takes the whole set of window titles. So all four current title IDs are read
        /// from their properties, the requested one is overwritten, and the full map is sent. The
        /// titles that are not being changed are resent with their present values.
        /// </summary>
        private async Task<bool> SetWindowTitleAsync(WFWindowTitleEnum window, ItemID windowTitleID, string propertyName, CancellationToken cancellation)
        {
            var currentIDs = new System.Collections.Generic.Dictionary<WFWindowTitleEnum, ItemID>();
            currentIDs.Add(WFWindowTitleEnum.LifeCycleTree, LifeCycleTreeWindowTitleID);
            currentIDs.Add(WFWindowTitleEnum.WorkItemList, InboxWindowTitleID);
            currentIDs.Add(WFWindowTitleEnum.UserInteractionUserPane, UserInteractionWindowTitleID);
            currentIDs.Add(WFWindowTitleEnum.RelatedItems, RelatedItemsWindowTitleID);

            // The indexer replaces the entry when window is one of the four keys above. Using Add
            // here would throw on those duplicate keys.
            currentIDs[window] = windowTitleID;

            SetQueueWindowTitlesCommand command = new SetQueueWindowTitlesCommand(this, currentIDs);
            await Repository.ExecuteCommandAsync(command, cancellation).ConfigureAwait(false);
            // The property-changed notification is raised only after the command has finished, so
            // listeners read the new value. The method has no path that returns false.
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Returns the input name if it's unique, otherwise returns the input name with a number concatenated to
        /// guarantee uniqueness
        /// </summary>
        public static Task<string> CreateUniqueNameAsync(Repository repository, WFLifeCycle lifeCycle,
            string startingName, CancellationToken cancellation = default)
        {
            // The uniqueness scope is the given life cycle's ID, with names capped at
            // MaxQueueNameLength, so lifeCycle must not be null.
            return RepositoryUtils.CreateUniqueNameAsync(repository, RepositoryItemType.Queue, lifeCycle.ID, MaxQueueNameLength,
                startingName, cancellation);
        }

        /// <summary>
        /// Makes sure a wfgfxstyle data object exists, wraps it in a GfxStyle held in
        /// _graphicalStyle, and saves every later style change through a command.
        /// </summary>
        private void CreateGraphicalStyle()
        {
            var style = GetDataObject<wfgfxstyle>();
            if (style == null)
            {
                style = new wfgfxstyle();
                AddDataObject(style);
            }

            _graphicalStyle = new GfxStyle(style);
            // Each StyleChanged builds a command from the current _graphicalStyle and starts it
            // without waiting. The handler returns before the command is stored. OnModifiedAsync
            // runs only after the command finishes.
            _graphicalStyle.StyleChanged += (s, a) =>
            {
                var command = new AddOrUpdateGraphicalStyleCommand(this, _graphicalStyle);
                AsyncUtils.RunAndDontWait(async () =>
                {
                    await this.Repository.ExecuteCommandAsync(command);
                    await this.OnModifiedAsync();
                });
            };
        }

        /// <summary>
        /// Gathers the children shown under a queue in a configuration report, in this order: the
        /// load-balancing, system and user work lists, then ad hoc task lists, timers, workflow
        /// events and transitions.
        /// </summary>
        protected virtual async Task<IEnumerable<IConfigReportItem>> GetConfigReportChildItemsAsync(CancellationToken cancellation)
        {
            List<IConfigReportItem> childItems = new List<IConfigReportItem>();

            WFTaskList loadBalanceWork = await GetLoadBalancingWorkAsync(cancellation).ConfigureAwait(false);
            // A work task list is included only when it exists and holds at least one task. An
            // empty list is left out of the report.
            if (loadBalanceWork != null && (await loadBalanceWork.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                childItems.Add(loadBalanceWork);
            }

            WFTaskList systemWork = await GetSystemWorkAsync(cancellation).ConfigureAwait(false);
            if (systemWork != null && (await systemWork.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                childItems.Add(systemWork);
            }

            WFTaskList userWork = await GetUserWorkAsync(cancellation).ConfigureAwait(false);
            if (userWork != null && (await userWork.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                childItems.Add(userWork);
            }

            // Ad hoc task lists, workflow events and transitions are added as they are returned,
            // with no filtering or sorting.
            IEnumerable<WFTaskList> adhocTasks = await GetAdhocTasksAsync(cancellation).ConfigureAwait(false);
            foreach (WFTaskList adhocTaskList in adhocTasks)
            {
                childItems.Add(adhocTaskList);
            }

            IEnumerable<WFTimer> timers = await GetTimersAsync(cancellation).ConfigureAwait(false);
            // Timers are sorted by Name. Rule queue timers are skipped, so they never appear as
            // children of the queue.
            foreach (WFTimer timer in timers.OrderBy(o => o.Name))
            {
                if (timer.IsRuleQueueTimer)
                {
                    continue;
                }

                childItems.Add(timer);
            }

            IEnumerable<WFEvent> childItemEvents = await GetWorkflowEventsAsync(cancellation).ConfigureAwait(false);
            foreach (WFEvent childItemEvent in childItemEvents)
            {
                childItems.Add(childItemEvent);
            }

            IEnumerable<WFTransition> transitions = await GetTransitionsAsync(cancellation).ConfigureAwait(false);
            foreach (WFTransition transition in transitions)
            {
                childItems.Add(transition);
            }

            return childItems;
        }

        #endregion

        #region IScopedUnder Implementation

        /// <inheritdoc />
        public async Task<RepositoryItem> GetScopedUnderAsync(CancellationToken cancellation = default)
        {
            // A queue is scoped under its life cycle. When GetLifeCycleAsync returns null, this
            // returns null as well.
            return await GetLifeCycleAsync(cancellation);
        }

        #endregion

        #region Public Members

        #region Events

        /// <summary>
        /// Each event below has a protected raiser that uses a null-conditional invoke, so raising
        /// it with no subscribers does nothing. The filter events carry both this queue and the
        /// filter item.
        /// </summary>
        public event EventHandler<InboxFilterEventArgs> InboxFilterAttached;
        protected void OnInboxFilterAttached(RepositoryItem filter)
        {
            InboxFilterAttached?.Invoke(this, new InboxFilterEventArgs(this, filter));
        }
        public event EventHandler<InboxFilterEventArgs> InboxFilterDetached;
        protected void OnInboxFilterDetached(RepositoryItem filter)
        {
            InboxFilterDetached?.Invoke(this, new InboxFilterEventArgs(this, filter));
        }
        public event EventHandler RespectSecurityKeywordsDocumentTypesChanged;
        protected void OnRespectSecurityKeywordsDocumentTypesChanged()
        {
            RespectSecurityKeywordsDocumentTypesChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// The user-group events pass only the group in their arguments. Listeners that need the
        /// queue must use the sender.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
        protected void OnUserGroupAttached(UserGroup usergroup)
        {
            UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
        }
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;
        protected void OnUserGroupDetached(UserGroup usergroup)
        {
            UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
        }
        public event EventHandler ShowDisabledChanged;
        protected void OnShowDisabledChanged()
        {
            ShowDisabledChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler IsMRMQueueChanged;
        protected void OnIsMRMQueueChanged()
        {
            IsMRMQueueChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler MRMQueueTypeChanged;
        protected void OnMRMQueueTypeChanged()
        {
            MRMQueueTypeChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler DefaultFilterIDChanged;
        protected void OnDefaultFilterIDChanged()
        {
            DefaultFilterIDChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler LoadBalanceTypeChanged;
        protected void OnLoadBalanceTypeChanged()
        {
            LoadBalanceTypeChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler LoadBalanceMemberTypeChanged;
        protected void OnLoadBalanceMemberTypeChanged()
        {
            LoadBalanceMemberTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised separately from LoadBalanceMemberTypeChanged, so subscribers can react to the
        /// previous member type being updated.
        /// </summary>
        public event EventHandler PrevLoadBalanceMemberTypeChanged;

        protected void OnPrevLoadBalanceMemberTypeChanged()
        {
            PrevLoadBalanceMemberTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Properties

        #region Basic WFQueue Properties

        /// <summary>
        /// Image and graphical-shape change events follow the same null-safe raiser pattern and use
        /// empty event arguments.
        /// </summary>
        public event EventHandler SmallImageIDChanged;
        protected void OnSmallImageIDChanged()
        {
            SmallImageIDChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler LargeImageIDChanged;
        protected void OnLargeImageIDChanged()
        {
            LargeImageIDChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler AddsToLifeCyclesAndQueuesChanged;
        protected void OnAddsToLifeCyclesAndQueuesChanged()
        {
            AddsToLifeCyclesAndQueuesChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler TransitionsToQueuesChanged;
        protected void OnTransitionsToQueuesChanged()
        {
            TransitionsToQueuesChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler IsDiamondShapeInGraphicalLayoutChanged;
        protected void OnIsDiamondShapeInGraphicalLayoutChanged()
        {
            IsDiamondShapeInGraphicalLayoutChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler IsCircleShapeInGraphicalLayoutChanged;
        protected void OnIsCircleShapeInGraphicalLayoutChanged()
        {
            IsCircleShapeInGraphicalLayoutChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler IsRectangleShapeInGraphicalLayoutChanged;
        protected void OnIsRectangleShapeInGraphicalLayoutChanged()
        {
            IsRectangleShapeInGraphicalLayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler IsInstitutionalChanged;
        /// <summary>
        /// This raiser is virtual, unlike the others here, so a derived queue can change or extend
        /// what happens when the institutional flag changes.
        /// </summary>
        protected virtual void OnIsInstitutionalChanged()
        {
            IsInstitutionalChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Every check adds to the same result and none returns early, so one validation run
        /// reports all the problems it finds.
        /// </summary>
        protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            ValidationResultImpl result = new ValidationResultImpl();

            // A queue that no user group can access gets an issue here, whatever its
            // load-balancing setup is.
            if (!(await GetUserGroupsWithAccessAsync(cancellation)).HasItems())
            {
                result.AddIssue(ValidationIssues.QueueNoUserGroupAccess.Value);
            }

            // All the load-balancing checks are skipped when LoadBalanceType is None.
            if (LoadBalanceType != LoadBalanceType.None)
            {
                // Set by any of the type-specific branches, so at most one "not configured"
                // warning is added, however many institutions are missing settings.
                bool createLBNotConfiguredIssue = false;
                if (LoadBalanceType == (LoadBalanceType.MatchKeywordToUserName))
                {
                    // The cast assumes the LoadBalancing object matches LoadBalanceType. A
                    // mismatch would throw InvalidCastException rather than add an issue.
                    if (((LoadBalanceMatchKWtoUserName)LoadBalancing).KeywordTypeID == ItemID.None)
                    {
                        result.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue, Strings.GetString("STR_RC_NO_KW_TYPE_FOR_MATCH_KW_TO_USER_NAME_CONFIG"), ValidationIssueSeverity.Warning, "LoadBalanceConfigureButton"));
                    }
                }
                else if (LoadBalanceType == LoadBalanceType.AllocatedPercentage)
                {
                    LoadBalanceAllocatedPercentage lb = (LoadBalanceAllocatedPercentage)LoadBalancing;
                    // When settings can be kept per institution, every configured institution
                    // other than ItemID.None must have at least one entry, and the first empty one
                    // ends the loop. Otherwise only the shared settings, looked up with a null
                    // key, are checked.
                    if (await Utility.CanQueueContainLBSettingsPerInstitutionAsync(this, true, cancellation))
                    {
                        foreach (var instID in lb.GetConfiguredLBInstitutions().Where(o => o != ItemID.None))
                        {
                            if (!lb.GetLoadBalanceInfo(instID).Any())
                            {
                                createLBNotConfiguredIssue = true;
                                break;
                            }
                        }
                    }
                    else if (!lb.GetLoadBalanceInfo(null).Any())
                    {
                        createLBNotConfiguredIssue = true;
                    }
                }
                else if (LoadBalanceType == LoadBalanceType.Priority)
                {
                    LoadBalancePriority lb = (LoadBalancePriority)LoadBalancing;
                    if (await Utility.CanQueueContainLBSettingsPerInstitutionAsync(this, true, cancellation))
                    {
                        foreach (var instID in lb.GetConfiguredLBInstitutions().Where(o => o != ItemID.None))
                        {
                            if (!lb.GetLoadBalanceInfo(instID).Any())
                            {
                                createLBNotConfiguredIssue = true;
                                break;
                            }
                        }
                    }
                    else if (!lb.GetLoadBalanceInfo(null).Any())
                    {
                        createLBNotConfiguredIssue = true;
                    }
                }
                else if (LoadBalanceType == LoadBalanceType.KeywordBased)
                {
                    // Same rule as the other types, but keyword-based settings are read through
                    // the asynchronous lookup.
                    LoadBalanceKeywordBased lb = (LoadBalanceKeywordBased)LoadBalancing;
                    if (await Utility.CanQueueContainLBSettingsPerInstitutionAsync(this, true, cancellation))
                    {
                        foreach (var instID in lb.GetConfiguredLBInstitutions().Where(o => o != ItemID.None))
                        {
                            if (!(await lb.GetLoadBalanceInfoAsync(instID, cancellation)).Any())
                            {
                                createLBNotConfiguredIssue = true;
                                break;
                            }
                        }
                    }
                    else if (!(await lb.GetLoadBalanceInfoAsync(null, cancellation)).Any())
                    {
                        createLBNotConfiguredIssue = true;
                    }
                }

                if (createLBNotConfiguredIssue)
                {
                    result.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue, Strings.GetString("STR_LOAD_BALANCING_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "LoadBalanceConfigureButton"));
                }

                // Load-balance members that could not reach the queue are reported one issue per
                // member, each naming that member.
                if (LoadBalanceMemberType == LoadBalanceMemberType.UserGroup || LoadBalanceMemberType == LoadBalanceMemberType.User)
                {
                    RepositoryItemList<UserGroup> userGroupsAssignedToQueue = new RepositoryItemList<UserGroup>();
                    userGroupsAssignedToQueue.AddRange(await GetUserGroupsWithAccessAsync(cancellation));

                    if (LoadBalanceMemberType == LoadBalanceMemberType.UserGroup)
                    {
                        IEnumerable<IRepositoryItem> loadBalanceMembers = await LoadBalancing.LoadBalanceMembers.GetMembersAsRepositoryItemsAsync(cancellation);
                        foreach (var member in loadBalanceMembers.Cast<UserGroup>())
                        {
                            // Group members are matched by ID against the groups assigned to the
                            // queue, so a group must itself be assigned to count as having access.
                            if (userGroupsAssignedToQueue.Find(member.ID) == null)
                            {
                                result.AddIssue(new ValidationIssues.QueueLbMemberCannotAccess(RepositoryItemType.UserGroup, await member.GetNameAsync()));
                            }
                        }
                    }
                    else if (LoadBalanceMemberType == LoadBalanceMemberType.User)
                    {
                        IEnumerable<IRepositoryItem> loadBalanceMembers = await LoadBalancing.LoadBalanceMembers.GetMembersAsRepositoryItemsAsync(cancellation);
                        // A user member passes if any assigned group contains them. This can call
                        // ContainsUserAsync up to one time per assigned group for each user,
                        // stopping at the first match.
                        foreach (var lbUser in loadBalanceMembers.Cast<User>())
                        {
                            bool containsUser = false;

                            foreach (var assignedGroup in userGroupsAssignedToQueue)
                            {
                                if (await assignedGroup.ContainsUserAsync(lbUser, cancellation))
                                {
                                    containsUser = true;
                                    break;
                                }
                            }

                            if (!containsUser)
                            {
                                result.AddIssue(new ValidationIssues.QueueLbMemberCannotAccess(RepositoryItemType.User, await lbUser.GetNameAsync()));
                            }
                        }
                    }
                }

                // Having no load-balance members is the one load-balancing problem reported as an
                // Error, and keyword-to-user-name matching is exempt from it.
                if (LoadBalanceType != LoadBalanceType.MatchKeywordToUserName && !LoadBalancing.LoadBalanceMembers.Any())
                {
                    result.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue, Strings.GetString("STR_NO_LOAD_BALANCE_MEMBERS_CONFIGURED"), ValidationIssueSeverity.Error, "NoLoadBalanceMembersConfigured"));
                }
            }

            // Turning on security keywords without listing any document type for them produces an
            // issue.
            if (RespectSecurityKeywords && !(await GetRespectSecurityKeywordsDocumentTypesAsync(cancellation)).HasItems())
            {
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.QueueConfigurationIssue, Strings.GetString("STR_RC_NO_DOC_TYPE_CONFIGURED_FOR_SECURITY_KW_SETTING"), "NoDocTypeConfiguredForSecurityKWSetting"));
            }

            return result;
        }

        #endregion

        #endregion

        #region IQueue members

        /// <summary>
        /// The explicit IQueue members expose the queue's own ID and Name unchanged.
        /// </summary>
        ItemID IQueue.ID
        {
            get { return ID; }
        }

        string IQueue.Name
        {
            get { return Name; }
        }

        ItemID IQueue.LifeCycleID
        {
            get
            {
                // Without a life cycle, the interface reports a null life-cycle ID instead of
                // throwing.
                if (LifeCycle == null)
                    return null;
                return LifeCycle.ID;
            }
        }

        #endregion

        #region Orphaned Queue Maintenance

        /// <summary>
        /// A queue counts as orphaned when no life cycle is its parent. The lookup runs with
        /// CancellationToken.None and cannot be cancelled.
        /// </summary>
        public async Task<bool> IsOrphanedAsync()
        {
            var lifeCycles = await GetParentsAsync<RepositoryItem>(CancellationToken.None, RepositoryItemType.LifeCycle);
            return !lifeCycles.Any();
        }
        #endregion

        /// <summary>
        /// Fixed for every queue, so scope checks treat this item as queue-scoped.
        /// </summary>
        public WFScopeType ScopeType
        {
            get { return WFScopeType.Queue; }
        }

        async Task<ILifeCycleScope> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, CopyContext context)
        {
            // Calls the class's own CopyAsync with the current Name. It does not call the explicit
            // named overload below.
            return await CopyAsync(toLifeCycle, Name, context);
        }

        Task<ILifeCycleScope> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
        {
            // Copying through ILifeCycleScope with a name supplied by the caller always throws,
            // with a message naming this queue and the target life cycle.
            throw new Exception($"Unable to duplicate {this} so that it is scoped to life cycle {toLifeCycle}");
        }

        Task IUserGroupAccess.AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // Access changes through IUserGroupAccess run as repository commands instead of
            // editing the queue directly.
            return Repository.ExecuteCommandAsync(new AddUserGroupToQueueCommand(this, userGroup), cancellation);
        }

        Task IUserGroupAccess.DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new RemoveUserGroupFromQueueCommand(this, userGroup), cancellation);
        }

        public bool CoverageBecameImpossible(LoadBalanceType oldType, LoadBalanceType newType)
        {
            // Uses the coverage saved in _prevCoverageInfo, which must be set before this call
            // because the overload reads its members.
            return CoverageBecameImpossible(oldType, newType, _prevCoverageInfo);
        }

        public bool CoverageBecameImpossible(LoadBalanceType oldType, LoadBalanceType newType, CoverageInfo coverage)
        {
            bool res = false;
            // Important note when looking at settings and coverage. Queue Coverage is always displayed in the UI,
            // while load balancing may be disabled if query filters are being used. Therefore, if load balancing is
            // not even in use, we should not produce errors/warnings related to it. Only check further if load
            // balancing is in use.

            if (LifeCycle == null || !LifeCycle.HasOrgChartConfigured) return false;
            // Without any coverage type and without manager, assistant or peer coverage, there is
            // nothing that could become impossible.
            if (coverage.CoverageType == CoverageType.None && !coverage.CoveredByManager && !coverage.CoveredByAssistant && !coverage.CoveredByPeer)
                return false;
            // When the life cycle supports ownership, only a change to keyword-to-user-name
            // matching can end load balancing.
            if (LifeCycle.SupportsOwnership && newType != LoadBalanceType.MatchKeywordToUserName)
                return false;

            // Load balancing counts as in effect for any type except keyword-to-user-name
            // matching, as long as the type is not None or ownership is supported. For example,
            // without ownership, changing from Priority to None with manager coverage gives had =
            // true and is = false, so the result is true.
            bool hadLoadBalancing = oldType != LoadBalanceType.MatchKeywordToUserName && (oldType != LoadBalanceType.None || LifeCycle.SupportsOwnership);
            bool isLoadBalancing = newType != LoadBalanceType.MatchKeywordToUserName && (newType != LoadBalanceType.None || LifeCycle.SupportsOwnership);
            if (hadLoadBalancing && !isLoadBalancing)
                return true;

            // Every path that reaches this line returns false.
            return res;
        }

        /** WF5 method to replicate TC behavior **/
        public Task<bool> CoverageBecameImpossibleAsync(LoadBalanceMemberType oldType, LoadBalanceMemberType newType, CancellationToken cancellation)
        {
            // Like the type-based check, this reads the saved _prevCoverageInfo, so that field
            // must already hold coverage data.
            return CoverageBecameImpossibleAsync(oldType, newType, _prevCoverageInfo, cancellation);
        }

        /** WF5 method to replicate TC behavior **/
        public async Task<bool> CoverageBecameImpossibleAsync(LoadBalanceMemberType oldType, LoadBalanceMemberType newType, CoverageInfo coverage, CancellationToken cancellation)
        {
            bool res = false;
            // Important note when looking at settings and coverage. Queue Coverage is always displayed in the UI,
            // while load balancing may be disabled if query filters are being used. Therefore, if load balancing is
            // not even in use, we should not produce errors/warnings related to it. Only check further if load
            // balancing is in use.
            WFLifeCycle lifeCycle = await GetLifeCycleAsync(cancellation);
            // The life cycle is fetched asynchronously here, while the type-based overload reads
            // the LifeCycle property.
            if (lifeCycle == null || !lifeCycle.HasOrgChartConfigured) return false;
            if (coverage.CoverageType == CoverageType.None && !coverage.CoveredByManager && !coverage.CoveredByAssistant && !coverage.CoveredByPeer)
                return false;
            // The result is true only when the change moves away from User members, from User
            // itself or from None on an ownership life cycle. For example, User to UserGroup with
            // peer coverage gives true, while UserGroup to None gives false.
            if (newType != LoadBalanceMemberType.User)
            {
                if (oldType == LoadBalanceMemberType.User
                || (oldType == LoadBalanceMemberType.None && lifeCycle.SupportsOwnership))
                    return true;
            }
            return res;
        }
    }
}
