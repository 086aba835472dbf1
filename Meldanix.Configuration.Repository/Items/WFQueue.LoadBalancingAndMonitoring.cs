/*
 * Exposes a workflow queue's sort order, load balancing, monitoring thresholds and absence
 * coverage settings. Most of these are bits in dataObject.queuetype and dataObject.flags, or
 * fields of the record returned by GetQueueMonitoringData. The LoadBalanceType and
 * LoadBalanceMemberType setters rewrite their bits and snapshot coverage settings when a change
 * makes coverage impossible. They restore that snapshot when a later change makes it possible
 * again, swap cached member lists, raise change notifications, and start
 * HandleLoadBalancingChangedAsync without waiting for it. The effective CoverageType combines the
 * coverage flags with the lifecycle's org chart and ownership support and with the load balancing
 * settings. CoverageTypeFlag reads the flags alone. Adhoc tasks and timers are fetched as
 * relationship children through the repository's RelationshipManager.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;
using WFQueueMonitoring = Meldanix.Common.Core.Configuration.Repository.WFQueueMonitoring;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Workflow Queue.
    /// </summary>
    public partial class WFQueue : RepositoryItem<lcstate>, ILifeCycleScope, IWFScope, ILifeCycleOrQueue, IUserGroupAccess, IQueue, ISmallImage, ILargeImage, IItemDocumentation, IConfigReportItem, IItemConfigVersion
    {
        /// <summary>
        /// Whether the tasks are presented in descending order
        /// </summary>
        public bool SortDescending
        {
            // The setting is a single bit in dataObject.flags, so reading it never touches
            // queuetype or the monitoring record.
            get { return dataObject.flags.IsFlagSet(QueueFlags.SortDescending); }
            set
            {
                // The helper gets the current flags, the bit, the new value, a write-back lambda
                // and the event to raise; the lambda is how the updated flags value reaches
                // dataObject.
                SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.SortDescending, value, v => dataObject.flags = v, BindingEventArgs.SortDescending);
            }
        }

        /// <summary>
        /// The load balance type for the queues
        /// </summary>
        public LoadBalanceType LoadBalanceType
        {
            get
            {
                // When the queue is not load balanced this returns None whatever is stored in the
                // type byte, so leftover type bits have no effect.
                if (!IsLoadBalanced)
                {
                    return LoadBalanceType.None;
                }

                LoadBalanceType value = LoadBalanceType.None;

                // Only the bits under mask 0xFF0000 are compared, and they must equal one listed
                // flag exactly; any other value, including a mix of two flags, falls through and
                // yields None.
                switch ((QueueTypeFlags)(dataObject.queuetype & 0xFF0000L))
                {
                    case QueueTypeFlags.LoadBalanceInOrder:
                        value = LoadBalanceType.InOrder;
                        break;
                    case QueueTypeFlags.LoadBalancePriority:
                        value = LoadBalanceType.Priority;
                        break;
                    case QueueTypeFlags.RulesBased:
                        value = LoadBalanceType.RulesBased;
                        break;
                    case QueueTypeFlags.LoadBalanceShortest:
                        value = LoadBalanceType.ShortestQueue;
                        break;
                    // The stored flag name differs from the public enum: LoadBalanceRetro is
                    // presented as AllocatedPercentage.
                    case QueueTypeFlags.LoadBalanceRetro:
                        value = LoadBalanceType.AllocatedPercentage;
                        break;
                    case QueueTypeFlags.LoadBalanceKeyword:
                        value = LoadBalanceType.KeywordBased;
                        break;
                    case QueueTypeFlags.LoadBalanceKeywordToUserName:
                        value = LoadBalanceType.MatchKeywordToUserName;
                        break;
                }

                return value;
            }
            set
            {
                // Assigning the current value does nothing: no bits change, no notifications fire
                // and the async handler is not started.
                if (LoadBalanceType != value)
                {
                    // Both values are captured before the write below, because the getter reads
                    // the live queuetype bits and would report the new type afterwards.
                    bool wasNotLoadBalanced = LoadBalanceType == LoadBalanceType.None;
                    LoadBalanceType prevLoadBalanceType = LoadBalanceType;

                    // Snapshot of the current coverage settings, passed in to decide whether the
                    // new type rules coverage out.
                    var coverage = new CoverageInfo(CoverageType, CoveredByManager, CoveredByAssistant, CoveredByPeer, RequiredRoleID);
                    // When coverage goes from possible to impossible, a fresh snapshot is kept in
                    // _prevCoverageInfo so it can be put back later.
                    if (CoverageBecameImpossible(LoadBalanceType, value, coverage))
                    {
                        // was possible, now impossible
                        _prevCoverageInfo = new CoverageInfo(CoverageType, CoveredByManager, CoveredByAssistant, CoveredByPeer, RequiredRoleID);
                    }

                    // The whole type byte and the Balanced flag are cleared first, so exactly one
                    // type flag remains afterwards; assigning None matches no case and leaves both
                    // cleared.
                    long queueType = dataObject.queuetype;
                    queueType &= ~0xFF0000L;
                    queueType &= ~(long)QueueTypeFlags.Balanced;
                    switch (value)
                    {
                        case LoadBalanceType.InOrder:
                            // Every case sets its type flag together with Balanced, so a non-None
                            // type is always stored with both present.
                            queueType |= (long)(QueueTypeFlags.LoadBalanceInOrder | QueueTypeFlags.Balanced);
                            break;
                        case LoadBalanceType.Priority:
                            queueType |= (long)(QueueTypeFlags.LoadBalancePriority | QueueTypeFlags.Balanced);
                            break;
                        case LoadBalanceType.RulesBased:
                            queueType |= (long)(QueueTypeFlags.RulesBased | QueueTypeFlags.Balanced);
                            break;
                        case LoadBalanceType.ShortestQueue:
                            queueType |= (long)(QueueTypeFlags.LoadBalanceShortest | QueueTypeFlags.Balanced);
                            break;
                        case LoadBalanceType.AllocatedPercentage:
                            queueType |= (long)(QueueTypeFlags.LoadBalanceRetro | QueueTypeFlags.Balanced);
                            break;
                        case LoadBalanceType.KeywordBased:
                            queueType |= (long)(QueueTypeFlags.LoadBalanceKeyword | QueueTypeFlags.Balanced);
                            break;
                        case LoadBalanceType.MatchKeywordToUserName:
                            queueType |= (long)(QueueTypeFlags.LoadBalanceKeywordToUserName | QueueTypeFlags.Balanced);
                            break;
                    }

                    // After this write the LoadBalanceType getter returns the new value, which is
                    // why the next check compares the saved previous type with the live property.
                    SetDataObjectProperty(dataObject.queuetype, queueType, v => dataObject.queuetype = v, BindingEventArgs.LoadBalanceType);

                    // This uses the snapshot recorded by an earlier change. For example, a switch
                    // to a type that rules coverage out saves the settings, and a later switch
                    // back to a type that allows coverage restores them.
                    if (CoverageBecamePossible(prevLoadBalanceType, LoadBalanceType, _prevCoverageInfo))
                    {
                        RestoreCoverageInfo(_prevCoverageInfo);
                    }

                    // Queue Manager always changes Load Balance Member to Groups from None when setting a load balancing type
                    if (wasNotLoadBalanced && this.LoadBalanceMemberType == LoadBalanceMemberType.None)
                    {
                        // This applies only when moving from None, and it happens before the
                        // member type rules below, which can assign the member type again.
                        this.LoadBalanceMemberType = LoadBalanceMemberType.Groups;
                    }

                    // Notifications are raised after the stored bits change, so listeners read the
                    // new type, member type and IsLoadBalanced state.
                    OnPropertyChanged(RepositoryItemBindingEventArgs.IsDirty);
                    OnPropertyChanged(BindingEventArgs.IsLoadBalanced);
                    OnPropertyChanged(BindingEventArgs.LoadBalanceType);

                    // Each assignment here goes through the LoadBalanceMemberType setter, which
                    // swaps cached member lists, clears default recipients and starts its own
                    // async handler.
                    if (value == LoadBalanceType.MatchKeywordToUserName)
                    {
                        // Queue Manager allows Groups or Users, but we are following the UI verbatim where only Groups are valid.
                        this.LoadBalanceMemberType = LoadBalanceMemberType.Groups;
                    }
                    else if (value != LoadBalanceType.RulesBased && LoadBalanceMemberType == LoadBalanceMemberType.Role)
                    {
                        // Role is kept only when the new type is RulesBased in this branch; other
                        // types fall back to Groups.
                        this.LoadBalanceMemberType = LoadBalanceMemberType.Groups;
                    }
                    else if (LoadBalanceMemberType == LoadBalanceMemberType.Role)
                    {
                        this.LoadBalanceMemberType = LoadBalanceMemberType.Groups;
                    }

                    // CoverageType depends on the load balance type and member type, so its bound
                    // value is refreshed even though no coverage flag changed.
                    OnPropertyChanged(BindingEventArgs.CoverageType);

                    // Hook invoked after all bit changes and notifications for the new type are
                    // complete.
                    OnLoadBalanceTypeChanged();

                    // Fire-and-forget with no cancellation, so the setter returns before the
                    // handler finishes.
                    AsyncUtils.RunAndDontWait(() => HandleLoadBalancingChangedAsync(CancellationToken.None));
                }
            }
        }

        /// <summary>
        /// The previous load balance type for the queues
        /// </summary>
        public LoadBalanceType PrevLoadBalanceType
        {
            get
            {
                // Lazily taken from the current LoadBalanceType on first read and then kept, so
                // later type changes do not alter it unless the private setter runs.
                if (!_prevLoadBalanceType.HasValue)
                {
                    _prevLoadBalanceType = LoadBalanceType;
                }

                return _prevLoadBalanceType.Value;
            }
            private set
            {
                // The notification is raised before the field is written.
                if (_prevLoadBalanceType != value)
                {
                    OnPropertyChanged(BindingEventArgs.PrevLoadBalanceType);
                    _prevLoadBalanceType = value;
                }
            }
        }

        public RepositoryItemType LoadBalanceMemberRepositoryItemType
        {
            get
            {
                // Maps the member type to the repository item kind its members belong to; None
                // yields the value -1 cast to RepositoryItemType, which matches none of the named
                // cases here.
                switch (LoadBalanceMemberType)
                {
                    case LoadBalanceMemberType.User:
                        return RepositoryItemType.WFUser;
                    case LoadBalanceMemberType.Groups:
                        return RepositoryItemType.WFGroup;
                    case LoadBalanceMemberType.Role:
                        return RepositoryItemType.Role;
                    default:
                        return (RepositoryItemType)(-1);
                }
            }
        }

        public LoadBalanceMemberType LoadBalanceMemberType
        {
            get
            {
                // The member type is encoded in two bits: Groups alone means Groups, Users alone
                // means User, both mean Role, and neither means None.
                switch ((QueueTypeFlags)(dataObject.queuetype & (long)(QueueTypeFlags.RulesBasedGroups | QueueTypeFlags.RulesBasedUsers)))
                {
                    case QueueTypeFlags.RulesBasedGroups:
                        return LoadBalanceMemberType.Groups;
                    case QueueTypeFlags.RulesBasedUsers:
                        return LoadBalanceMemberType.User;
                    case QueueTypeFlags.RulesBasedGroups | QueueTypeFlags.RulesBasedUsers:
                        return LoadBalanceMemberType.Role;
                    default:
                        return LoadBalanceMemberType.None;
                }
            }
            set
            {
                if (LoadBalanceMemberType != value)
                {
                    var prevMemberType = LoadBalanceMemberType;

                    long queueType = dataObject.queuetype;
                    // Both member bits are cleared first; assigning None matches no case and
                    // leaves them clear.
                    queueType &= ~(long)(QueueTypeFlags.RulesBasedGroups | QueueTypeFlags.RulesBasedUsers);
                    switch (value)
                    {
                        case LoadBalanceMemberType.Groups:
                            queueType |= (long)QueueTypeFlags.RulesBasedGroups;
                            break;
                        case LoadBalanceMemberType.User:
                            queueType |= (long)QueueTypeFlags.RulesBasedUsers;
                            break;
                        case LoadBalanceMemberType.Role:
                            queueType |= (long)(QueueTypeFlags.RulesBasedGroups | QueueTypeFlags.RulesBasedUsers);
                            break;
                    }

                    // The snapshot holds the coverage settings as they were before the change, and
                    // it is taken before queuetype is rewritten.
                    var coverage = new CoverageInfo(CoverageType, CoveredByManager, CoveredByAssistant, CoveredByPeer, RequiredRoleID);
                    // The async check is run synchronously, so the setter blocks until it returns;
                    // it compares the still-current member type with the new value.
                    if (AsyncUtils.RunSynchronously(() => CoverageBecameImpossibleAsync(LoadBalanceMemberType, value, coverage, CancellationToken.None)))
                    {
                        // was possible, now impossible
                        _prevCoverageInfo = new CoverageInfo(CoverageType, CoveredByManager, CoveredByAssistant, CoveredByPeer, RequiredRoleID);
                    }

                    // After this write, the LoadBalanceMemberType getter returns the new value.
                    SetDataObjectProperty(dataObject.queuetype, queueType, v => dataObject.queuetype = v, BindingEventArgs.LoadBalanceMemberType);

                    // prevMemberType was captured before the write for this comparison, because
                    // the property itself now reports the new type.
                    if (CoverageBecamePossible(prevMemberType, LoadBalanceMemberType, _prevCoverageInfo))
                    {
                        RestoreCoverageInfo(_prevCoverageInfo);
                    }

                    // we need to update the hidden LBMemberIDs and RoleIDs lists with those from the newly selected LoadBalanceMemberType
                    Element groupElement = GetElement("LoadBalance");
                    // Without a LoadBalance element the list swap is skipped, but default
                    // recipients are still cleared below.
                    if (groupElement is not null)
                    {
                        // The outgoing type's member and role lists are cached under that type,
                        // replacing any earlier cache for it.
                        var prevCachedMembersInfo = new CachedPrevLoadBalancedMembersInfo(prevMemberType);
                        if (groupElement.ContainsProperty("LBMemberIDs"))
                        {
                            // A missing property leaves that list unset in the cache, and the
                            // restore step below skips an unset list.
                            prevCachedMembersInfo.Members = (ElementList)groupElement["LBMemberIDs"];
                        }
                        if (groupElement.ContainsProperty("RoleIDs"))
                        {
                            prevCachedMembersInfo.Roles = (ElementList)groupElement["RoleIDs"];
                        }
                        _cachedPrevLBMembers[prevMemberType] = prevCachedMembersInfo;

                        // Set empty lists, similar to how QueueManger works
                        groupElement["LBMemberIDs"] = new ElementList("ID");
                        groupElement["RoleIDs"] = new ElementList("ID");

                        // Example: switching Groups to User caches the group lists, and switching
                        // back to Groups later reloads them instead of leaving the lists empty.
                        if (_cachedPrevLBMembers.TryGetValue(value, out prevCachedMembersInfo))
                        {
                            // The cached lists are passed through
                            // RemoveMembersThatHaveNoAccessToQueueAsync, run synchronously, before
                            // they are put back.
                            AsyncUtils.RunSynchronously(() => prevCachedMembersInfo.RemoveMembersThatHaveNoAccessToQueueAsync(this, CancellationToken.None));
                            // A null list leaves the empty list assigned above in place.
                            if (prevCachedMembersInfo.Members is not null)
                            {
                                groupElement["LBMemberIDs"] = prevCachedMembersInfo.Members;
                            }

                            if (prevCachedMembersInfo.Roles is not null)
                            {
                                groupElement["RoleIDs"] = prevCachedMembersInfo.Roles;
                            }
                        }

                        // Refreshes LoadBalancing from the element after the lists are replaced,
                        // so it reflects the member type now selected.
                        LoadBalancing.UpdateLoadBalancingMembersFromElement();
                    }

                    // Default recipients are cleared on every member type change, whether or not
                    // any lists were restored.
                    LoadBalancing.ClearDefaultRecipients();

                    // The CoverageType notification is included because the effective coverage
                    // depends on the member type being Groups.
                    OnPropertyChanged(RepositoryItemBindingEventArgs.IsDirty);
                    OnPropertyChanged(BindingEventArgs.LoadBalanceMemberType);
                    OnPropertyChanged(BindingEventArgs.LoadBalanceMemberRepositoryItemType);
                    OnPropertyChanged(BindingEventArgs.CoverageType);

                    // Hook invoked after the bits, lists and notifications are all updated.
                    OnLoadBalanceMemberTypeChanged();

                    // Fire-and-forget, as in the LoadBalanceType setter; the setter does not wait
                    // for the handler.
                    AsyncUtils.RunAndDontWait(() => HandleLoadBalancingChangedAsync(CancellationToken.None));
                }
            }
        }

        /// <summary>
        /// The previous load balance member type for the queues
        /// </summary>
        public LoadBalanceMemberType PrevLoadBalanceMemberType
        {
            get
            {
                if (!_prevLoadBalanceMemberType.HasValue)
                {
                    // Same lazy capture as PrevLoadBalanceType: the member type at first read is
                    // kept until the private setter replaces it.
                    _prevLoadBalanceMemberType = LoadBalanceMemberType;
                }

                return _prevLoadBalanceMemberType.Value;
            }
            private set
            {
                if (_prevLoadBalanceMemberType != value)
                {
                    // The notification fires before the field changes, while
                    // OnPrevLoadBalanceMemberTypeChanged runs after it.
                    OnPropertyChanged(BindingEventArgs.PrevLoadBalanceMemberType);
                    _prevLoadBalanceMemberType = value;
                    OnPrevLoadBalanceMemberTypeChanged();
                }
            }
        }

        public CoverageInfo PrevCoverageInfo
        {
            get
            {
                // Returns whatever snapshot the two load balancing setters last stored; restoring
                // it does not clear the field.
                return _prevCoverageInfo;
            }
        }

        /// <summary>
        /// The high watermark
        /// </summary>
        public long WatermarkHighWarning
        {
            get
            {
                // Each monitoring property fetches the record through GetQueueMonitoringData and
                // reads one field from it.
                return GetQueueMonitoringData().WatermarkHighWarning;
            }
            set
            {
                // The setter fetches the record once, and the write-back lambda assigns to that
                // same instance.
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.WatermarkHighWarning, value, v => monitoring.WatermarkHighWarning = v, BindingEventArgs.WatermarkHighWarning);
            }
        }

        /// <summary>
        /// The high watermark
        /// </summary>
        public long WatermarkHighAlert
        {
            get
            {
                return GetQueueMonitoringData().WatermarkHighAlert;
            }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.WatermarkHighAlert, value, v => monitoring.WatermarkHighAlert = v, BindingEventArgs.WatermarkHighAlert);
            }
        }

        /// <summary>
        /// The high watermark
        /// </summary>
        public bool WatermarkHighLog
        {
            get
            {
                // The bool is stored in the record's UseWatermarkHighLog field.
                return GetQueueMonitoringData().UseWatermarkHighLog;
            }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.UseWatermarkHighLog, value, v => monitoring.UseWatermarkHighLog = v, BindingEventArgs.WatermarkHighLog);
            }
        }

        /// <summary>
        /// The low watermark
        /// </summary>
        public long WatermarkLowWarning
        {
            get
            {
                return GetQueueMonitoringData().WatermarkLowWarning;
            }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.WatermarkLowWarning, value, v => monitoring.WatermarkLowWarning = v, BindingEventArgs.WatermarkLowWarning);
            }
        }

        /// <summary>
        /// The low watermark
        /// </summary>
        public long WatermarkLowAlert
        {
            get
            {
                return GetQueueMonitoringData().WatermarkLowAlert;
            }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.WatermarkLowAlert, value, v => monitoring.WatermarkLowAlert = v, BindingEventArgs.WatermarkLowAlert);
            }
        }

        /// <summary>
        /// The log watermark.
        /// </summary>
        public bool WatermarkLowLog
        {
            get
            {
                // The bool is stored in the record's UseWatermarkLowLog field.
                return GetQueueMonitoringData().UseWatermarkLowLog;
            }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.UseWatermarkLowLog, value, v => monitoring.UseWatermarkLowLog = v, BindingEventArgs.WatermarkLowLog);
            }
        }

        public long MonitorDocumentAgeWarning
        {
            get { return GetQueueMonitoringData().MonitorDocumentAgeWarning; }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.MonitorDocumentAgeWarning, value, v => monitoring.MonitorDocumentAgeWarning = v, BindingEventArgs.MonitorDocumentAgeWarning);
            }
        }

        public QueueDocumentAgeDurationType MonitorDocumentAgeWarningDuration
        {
            // The duration unit is stored as a long in the monitoring record and cast to the enum
            // on read.
            get { return (QueueDocumentAgeDurationType)GetQueueMonitoringData().MonitorDocumentAgeWarningDuration; }
            set
            {
                var monitoring = GetQueueMonitoringData();
                // The enum is cast to long before storage and comparison, matching the record's
                // field type.
                SetDataObjectProperty(monitoring.MonitorDocumentAgeWarningDuration, (long)value, v => monitoring.MonitorDocumentAgeWarningDuration = v, BindingEventArgs.MonitorDocumentAgeWarningDuration);
            }
        }

        public long MonitorDocumentAgeToleranceWarning
        {
            get { return GetQueueMonitoringData().MonitorDocumentAgeToleranceWarning; }
            set
            {
                var monitoring = GetQueueMonitoringData();
                // Tolerance values are stored as plain longs with no unit conversion here.
                SetDataObjectProperty(monitoring.MonitorDocumentAgeToleranceWarning, value, v => monitoring.MonitorDocumentAgeToleranceWarning = v, BindingEventArgs.MonitorDocumentAgeToleranceWarning);
            }
        }

        public long MonitorDocumentAgeAlert
        {
            get { return GetQueueMonitoringData().MonitorDocumentAgeAlert; }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.MonitorDocumentAgeAlert, value, v => monitoring.MonitorDocumentAgeAlert = v, BindingEventArgs.MonitorDocumentAgeAlert);
            }
        }

        public QueueDocumentAgeDurationType MonitorDocumentAgeAlertDuration
        {
            // The alert unit uses the same long-backed storage and casts as the warning unit.
            get { return (QueueDocumentAgeDurationType)GetQueueMonitoringData().MonitorDocumentAgeAlertDuration; }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.MonitorDocumentAgeAlertDuration, (long)value, v => monitoring.MonitorDocumentAgeAlertDuration = v, BindingEventArgs.MonitorDocumentAgeAlertDuration);
            }
        }

        public long MonitorDocumentAgeToleranceAlert
        {
            get { return GetQueueMonitoringData().MonitorDocumentAgeToleranceAlert; }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.MonitorDocumentAgeToleranceAlert, value, v => monitoring.MonitorDocumentAgeToleranceAlert = v, BindingEventArgs.MonitorDocumentAgeToleranceAlert);
            }
        }

        public ItemID MonitorKeywordSumKeywordTypeID
        {
            get
            {
                WFQueueMonitoring monitoring = GetQueueMonitoringData();
                // The stored value is turned into an ItemID of KeywordType, naming the keyword
                // type whose values are summed.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.KeywordType, monitoring.MonitorKeywordSumKeywordTypeID);
            }
            set
            {
                WFQueueMonitoring monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.MonitorKeywordSumKeywordTypeID, value, v => monitoring.MonitorKeywordSumKeywordTypeID = v, BindingEventArgs.MonitorKeywordSumKeywordTypeID);
            }
        }

        public long MonitorKeywordSumWarning
        {
            get { return GetQueueMonitoringData().MonitorKeywordSumWarning; }
            set
            {
                var monitoring = GetQueueMonitoringData();
                // The warning and alert sums are independent fields; nothing here checks how they
                // relate to each other.
                SetDataObjectProperty(monitoring.MonitorKeywordSumWarning, value, v => monitoring.MonitorKeywordSumWarning = v, BindingEventArgs.MonitorKeywordSumWarning);
            }
        }

        public long MonitorKeywordSumAlert
        {
            get { return GetQueueMonitoringData().MonitorKeywordSumAlert; }
            set
            {
                var monitoring = GetQueueMonitoringData();
                SetDataObjectProperty(monitoring.MonitorKeywordSumAlert, value, v => monitoring.MonitorKeywordSumAlert = v, BindingEventArgs.MonitorKeywordSumAlert);
            }
        }

        public CoverageType CoverageType
        {
            get
            {
                // Blocks on GetCoverageTypeAsync, so this is the effective coverage, which may be
                // None even when coverage flags are set.
                return AsyncUtils.RunSynchronously(() => GetCoverageTypeAsync(CancellationToken.None));
            }
            set
            {
                // The comparison uses the raw flags rather than the effective value. Assigning a
                // value that matches the stored flags changes nothing, even if the effective
                // CoverageType differs.
                if (CoverageTypeFlag != value)
                {
                    switch (value)
                    {
                        // None clears both bits, WorkDay sets only WorkdayorShiftCoverage, and
                        // Shift sets both bits.
                        case CoverageType.None:
                            // Here dataObject.flags is assigned directly rather than through
                            // SetDataObjectFlagsProperty, and the change is reported through
                            // OnModifiedAsync below.
                            dataObject.flags = dataObject.flags.SetFlag(QueueFlags.WorkdayorShiftCoverage, false);
                            dataObject.flags = dataObject.flags.SetFlag(QueueFlags.AbsentCoverageisShiftbased, false);
                            break;
                        case CoverageType.WorkDay:
                            dataObject.flags = dataObject.flags.SetFlag(QueueFlags.WorkdayorShiftCoverage, true);
                            dataObject.flags = dataObject.flags.SetFlag(QueueFlags.AbsentCoverageisShiftbased, false);
                            break;
                        case CoverageType.Shift:
                            dataObject.flags = dataObject.flags.SetFlag(QueueFlags.WorkdayorShiftCoverage, true);
                            dataObject.flags = dataObject.flags.SetFlag(QueueFlags.AbsentCoverageisShiftbased, true);
                            break;
                    }
                    OnPropertyChanged(BindingEventArgs.CoverageType);

                    // Started without waiting and with ChangeType.Unknown, after the CoverageType
                    // notification.
                    AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, nameof(CoverageType), CancellationToken.None));
                }
            }
        }

        public async Task<CoverageType> GetCoverageTypeAsync(CancellationToken cancellation)
        {
            var value = CoverageType.None;
            // Counts as load balanced only when the type is neither None nor
            // MatchKeywordToUserName and the member type is Groups.
            bool loadBalanced = LoadBalanceType is not (LoadBalanceType.None or LoadBalanceType.MatchKeywordToUserName) && LoadBalanceMemberType == LoadBalanceMemberType.Groups;

            WFLifeCycle lifecycle = await GetLifeCycleAsync(cancellation);
            // Without a lifecycle, or when it has no org chart configured, the result is None
            // whatever the flags say.
            if (lifecycle is not null && lifecycle.HasOrgChartConfigured)
            {
                // Example: Shift flags set, InOrder balancing with User members, and a lifecycle
                // without ownership support gives None, because neither condition holds.
                if (loadBalanced || lifecycle.SupportsOwnership)
                {
                    // Shift is tested first because the Shift setting sets both bits, and testing
                    // WorkdayorShiftCoverage first would report WorkDay.
                    if (dataObject.flags.IsFlagSet(QueueFlags.AbsentCoverageisShiftbased))
                    {
                        value = CoverageType.Shift;
                    }
                    else if (dataObject.flags.IsFlagSet(QueueFlags.WorkdayorShiftCoverage))
                    {
                        value = CoverageType.WorkDay;
                    }
                }
            }

            return value;
        }

        public CoverageType CoverageTypeFlag
        {
            get
            {
                var value = CoverageType.None;
                // Decodes the same two bits in the same order as GetCoverageTypeAsync, but ignores
                // the lifecycle and load balancing checks.
                if (dataObject.flags.IsFlagSet(QueueFlags.AbsentCoverageisShiftbased))
                {
                    value = CoverageType.Shift;
                }
                else if (dataObject.flags.IsFlagSet(QueueFlags.WorkdayorShiftCoverage))
                {
                    value = CoverageType.WorkDay;
                }

                return value;
            }
        }

        public bool CoveredByManager
        {
            // Each coverage source is an independent bit, so any combination of manager, assistant
            // and peer can be set together.
            get { return dataObject.flags.IsFlagSet(QueueFlags.CoveredByManager); }
            set { SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.CoveredByManager, value, v => dataObject.flags = v, BindingEventArgs.CoveredByManager); }
        }

        public bool CoveredByAssistant
        {
            get { return dataObject.flags.IsFlagSet(QueueFlags.CoveredByAssistant); }
            set { SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.CoveredByAssistant, value, v => dataObject.flags = v, BindingEventArgs.CoveredByAssistant); }
        }

        public bool CoveredByPeer
        {
            get { return dataObject.flags.IsFlagSet(QueueFlags.CoveredByPeer); }
            set { SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.CoveredByPeer, value, v => dataObject.flags = v, BindingEventArgs.CoveredByPeer); }
        }

        /// <summary>
        /// The optional security role that must be associated with a coverage user in order for this coverage record to take effect. When not set, this has no bearing on whether
        /// a coverage record takes effect.
        /// </summary>
        public ItemID RequiredRoleID
        {
            // The stored requiredrole value is turned into an ItemID of the Role type.
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.Role, dataObject.requiredrole); }
            set
            {
                SetDataObjectProperty(dataObject.requiredrole, value, v => dataObject.requiredrole = v, BindingEventArgs.RequiredRoleID);
            }
        }

        /// <summary>
        /// Returns all Adhoc tasks that are configured to appear in this queue
        /// </summary>
        /// <param name="cancellation">A cancellation token that will be observed as the method runs. Passing a cancelled token will result in a cancelled <see cref="Task"/>.</param>
        /// <returns>A task that represents all Adhoc tasks that are configured to appear in this queue.</returns>
        public Task<IEnumerable<WFTaskList>> GetAdhocTasksAsync(CancellationToken cancellation)
        {
            // Children are looked up under the TaskList_AdhocTasks relationship key of this queue.
            return Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Queue.TaskList_AdhocTasks, cancellation);
        }

        /// <summary>
        /// Returns the timers associated with this queue.
        /// </summary>
        /// <param name="cancellation">A cancellation token that will be observed as the method runs. Passing a cancelled token will result in a cancelled <see cref="Task"/>.</param>
        /// <returns>A task that returns the collection of timers associated with this queue.</returns>
        public Task<IEnumerable<WFTimer>> GetTimersAsync(CancellationToken cancellation = default)
        {
            // Children are looked up under the Timer relationship key; the default token means
            // callers may omit cancellation.
            return Repository.RelationshipManager.GetChildrenAsync<WFTimer>(this, RelationshipKeys.Workflow.Queue.Timer, cancellation);
        }
    }
}
