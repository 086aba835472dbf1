using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;

namespace Meldanix.Configuration.Repository.Items
{
    using IQueue = Meldanix.Common.Core.Repository.Items.IQueue;
  [RepositoryItem(RepositoryItemType.Queue)]
  [RepositoryItemScopedTo(RepositoryItemType.Lifecycle)]
  public partial class WFQueue : RepositoryItem<lcstate>, ILifeCycleScope, IScope, IRepositoryItem, IComparable<IRepositoryItem>,
    IWFScope, ILifeCycleOrQueue, IUserGroupAccess, IQueue, ISmallImage, ILargeImage, IItemDocumentation,
    IConfigReportItem, IItemConfigVersion, IScopedUnder
  {
    /// <summary>
    /// This cache is keyed by load-balance member type, so each type keeps at most one entry.
    /// </summary>
    private readonly Dictionary<LoadBalanceMemberType, CachedPrevLoadBalancedMembersInfo> _cachedPrevLBMembers =
      new Dictionary<LoadBalanceMemberType, CachedPrevLoadBalancedMembersInfo>();

    private const int MaxQueueNameLength = 50;
    private LoadBalanceBase _loadBalancing;
    private LoadBalanceMemberType? _prevLoadBalanceMemberType;
    private LoadBalanceType? _prevLoadBalanceType;
    private CoverageInfo _prevCoverageInfo;
    private HashSet<ILifeCycleOrQueue> _addsToLifeCyclesAndQueuesList;
    private HashSet<WFQueue> _transitionsToQueueList;
    private GfxStyle _graphicalStyle;
    private System.Threading.CancellationTokenSource _updateAddsToLifeCyclesAndTransitionsToQueuesCancelToken;

    /// <summary>
    /// Initializes a new instance of the <see cref="WFQueue"/> class with the specified repository,
    /// item type and data source.
    /// </summary>
    /// <param name="repository">The <see cref="Repository"/> object.</param>
    /// <param name="itemType">Type of the item.</param>
    /// <param name="itemData">The source for this item's data.</param>
    public WFQueue(Repository repository, RepositoryItemType itemType,
      RepositoryItemData itemData)
      : base(repository, itemType, itemData,
        lcstate.Columns.STATENUM,
        lcstate.Columns.STATENAME,
        fnGetID, fnSetID,
        fnGetName, fnSetName)
    {
    }

    /// <summary>
    /// Gets this particular queue's System Work list.
    /// </summary>
    public async Task<WFTaskList> GetSystemWorkAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) =>
      (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Queue.SystemWork, cancellation).ConfigureAwait(false)).FirstOrDefault();

    /// <summary>
    /// Gets this particular queue's User Work list.
    /// </summary>
    public async Task<WFTaskList> GetUserWorkAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) =>
      (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Queue.UserWork, cancellation).ConfigureAwait(false)).FirstOrDefault();

    /// <summary>
    /// Gets this particular queue's LoadBalancing Work list.
    /// </summary>
    public async Task<WFTaskList> GetLoadBalancingWorkAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) =>
      (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Queue.LoadBalancingWork, cancellation).ConfigureAwait(false)).FirstOrDefault();

    /// <summary>
    /// Gets the life cycle to which this queue applies
    /// </summary>
    /// <value><b>The life cycle</b> for this queue</value>
    public WFLifeCycle LifeCycle => WFLifeCycle.FromID(Repository, LifeCycleID);

    /// <summary>
    /// Gets the lifecycle to which this queue belongs.
    /// </summary>
    public Task<WFLifeCycle> GetLifeCycleAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) =>
      WFLifeCycle.FromIDAsync(Repository, LifeCycleID, cancellation);

    /// <summary>
    /// Gets the life cycle ID to which this queue applies.
    /// </summary>
    /// <value>The life cycle ID.</value>
    public ItemID LifeCycleID => GetDataObjectPropertyAsItemID(RepositoryItemType.Lifecycle, dataObject.scope);

    #region LoadBalance Helpers

    /// <summary>
    /// Gets a value indicating whether this queue is flagged to be load balanced.
    /// </summary>
    public bool IsLoadBalanced => dataObject.queuetype.IsFlagSet(QueueTypeFlags.LoadBalance);

    #endregion

    #region Load Balance Audit Flag (database flags2)

    /// <summary>
    /// Gets or sets a value indicating whether to enable unloading reasons for the queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if unloading reasons is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool EnableLBLogging
    {
      get => dataObject.flags2.IsFlagSet(QueueFlags2.EnableLBLogging);
      set
      {
        // EnableLBLogging lives in flags2, not in queuetype or flags.
        SetDataObjectFlagsProperty(dataObject.flags2, QueueFlags2.EnableLBLogging, value,
          (v) => { dataObject.flags2 = v; },
          BindingEventArgs.EnableLBLogging);
      }
    }

    #endregion

    #region Queue Description

    /// <summary>
    /// Gets or sets the queue description.
    /// </summary>
    /// <value>The queue description.</value>
    public string Description
    {
      get { return dataObject.statedesc; }
      set
      {
        SetDataObjectProperty(dataObject.statedesc, value, StringComparison.CurrentCulture,
          (v) => { dataObject.statedesc = v; },
          BindingEventArgs.Description);
      }
    }

    /// <summary>
    /// Gets or sets the queue help instructions.
    /// </summary>
    /// <value>The help instructions.</value>
    public string HelpText
    {
      get { return dataObject.statehelp; }
      set
      {
        SetDataObjectProperty(dataObject.statehelp, value, StringComparison.CurrentCulture,
          (v) => { dataObject.statehelp = v; },
          BindingEventArgs.HelpText);
      }
    }
    #endregion

    #region Double Click Execution

    /// <summary>
    /// Gets or sets a value indicating whether [apply double click].
    /// </summary>
    /// <value><c>true</c> if [apply double click]; otherwise, <c>false</c>.</value>
    public bool IsDoubleClickExecution
    {
      get => dataObject.queuetype.IsFlagSet(QueueTypeFlags.DblClickExec);
      set
      {
        SetDataObjectFlagsProperty(dataObject.queuetype, QueueTypeFlags.DblClickExec, value,
          (v) => { dataObject.queuetype = v; },
          BindingEventArgs.IsDoubleClickExecution);
      }
    }
    #endregion

    #region Apply view privacy

    /// <summary>
    /// Gets or sets a value indicating whether exclusive view is enabled.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if exclusive view is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool IsExclusiveView
    {
      get => dataObject.queuetype.IsFlagSet(QueueTypeFlags.ExclusiveView);
      set
      {
        SetDataObjectFlagsProperty(dataObject.queuetype, QueueTypeFlags.ExclusiveView, value,
          (v) => { dataObject.queuetype = v; },
          BindingEventArgs.IsExclusiveView);
      }
    }

    #endregion

    #region Apply ownership

    /// <summary>
    /// Gets or sets a value indicating whether auto-feed is flagged for this queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if auto-feed is flagged; otherwise, <c>false</c>.
    /// </value>
    public bool IsAutoFeed
    {
      get => dataObject.queuetype.IsFlagSet(QueueTypeFlags.AutoFeed);
      set
      {
        // The follow-up events fire only when the AutoFeed bit actually changed, because the
        // helper returns false for a no-op set. Both auto-ownership values are computed from
        // AutoFeed, so bound views must be told to re-read them.
        if (SetDataObjectFlagsProperty(dataObject.queuetype, QueueTypeFlags.AutoFeed, value,
          (v) => { dataObject.queuetype = v; },
          BindingEventArgs.IsAutoFeed))
        {
          // If Auto-Feed was disabled, auto-ownership no longer applies,
          // so fire the auto-ownership event as well.
          if (!value)
          {
            OnPropertyChanged(BindingEventArgs.IsAutoOwnership);
          }
          // Always fire the auto-ownership event since we know the flag has changed.
          OnPropertyChanged(BindingEventArgs.IsAutoOwnershipEnabled);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to apply ownership automatically for this queue. 
    /// This only applies when auto-feed is enabled and a lifecycle step supporting <c>ApplyOwnership</c> is selected. 
    /// </summary>
    /// <value>
    /// 	<c>true</c> if auto-owner is flagged; otherwise, <c>false</c>.
    /// </value>
    public bool IsAutoOwnership
    {
      get
      {
        // Reads true only when AutoFeed is on, the stored DoWfOwner bit is set, and the lifecycle
        // supports ownership. The setter writes only the DoWfOwner bit, so a value just assigned
        // can still read back as false.
        return dataObject.queuetype.IsFlagSet(QueueTypeFlags.AutoFeed) &&
          dataObject.flags.IsFlagSet(QueueFlags.DoWfOwner) &&
          LifeCycle.SupportsOwnership;
      }
      set
      {
        SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.DoWfOwner, value,
          (v) => { dataObject.flags = v; },
          BindingEventArgs.IsAutoOwnership);
      }
    }

    /// <summary>
    /// Gets a value indicating whether auto-ownership is enabled for this queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if auto-feed is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool IsAutoOwnershipEnabled
    {
      // Depends on AutoFeed and lifecycle support only, not on the DoWfOwner bit.
      get => IsAutoFeed && LifeCycle.SupportsOwnership;
    }

    /// <summary>
    /// Gets or sets a value indicating whether user is allowed to take and release ownership for this queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if is take release ownership is allowed; otherwise, <c>false</c>.
    /// </value>
    public bool IsTakeReleaseOwnershipAllowed
    {
      // Disallowed is stored as the set DisableRelease bit. If the lifecycle lacks ownership
      // support, this reads false regardless of the stored bit.
      get => !dataObject.flags.IsFlagSet(QueueFlags.DisableRelease) &&
             LifeCycle.SupportsOwnership;
      set
      {
        // The value is inverted because the stored bit means "disabled".
        SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.DisableRelease, !value,
          (v) => { dataObject.flags = v; },
          BindingEventArgs.IsTakeReleaseOwnershipAllowed);
      }
    }

    /// <summary>
    /// Gets a value indicating whether user can take and release ownership for this queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if is take release ownership is allowed; otherwise, <c>false</c>.
    /// </value>
    public bool IsTakeReleaseOwnershipAllowedEnabled
    {
      // True whenever the lifecycle supports ownership, whatever the stored DisableRelease bit
      // says.
      get => LifeCycle.SupportsOwnership;
    }

    #endregion

    #region Apply auto-select document (database flags2)

    /// <summary>
    /// Gets or sets a value indicating whether to auto select the next document in the queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if auto select next document is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool IsAutoSelectNextDocument
    {
      get => dataObject.flags2.IsFlagSet(QueueFlags2.EnableAutoSelectNextDoc);
      set
      {
        SetDataObjectFlagsProperty(dataObject.flags2, QueueFlags2.EnableAutoSelectNextDoc, value,
          (v) => { dataObject.flags2 = v; },
          BindingEventArgs.IsAutoSelectNextDocument);
      }
    }

    #endregion

    #region Apply rights/obey keywords

    /// <summary>
    /// Gets or sets a value indicating whether to respect security keywords for this queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if respect security keywords; otherwise, <c>false</c>.
    /// </value>
    public bool RespectSecurityKeywords
    {
      get => dataObject.queuetype.IsFlagSet(QueueTypeFlags.ObeyKeywordRights);
      set
      {
        SetDataObjectFlagsProperty(dataObject.queuetype, QueueTypeFlags.ObeyKeywordRights, value,
          (v) => { dataObject.queuetype = v; },
          BindingEventArgs.RespectSecurityKeywords);
      }
    }

    #endregion

    #region Available in Combined View

    /// <summary>
    /// Gets or sets a value indicating whether it's shown in the combined view.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if shown in the combined view; otherwise, <c>false</c>.
    /// </value>
    public bool AvailableInCombinedView
    {
      // Stored as an exclusion bit, so a cleared bit means the queue is shown in the combined
      // view.
      get => !dataObject.flags.IsFlagSet(QueueFlags.ExcludeFromCombined);
      set
      {
        // The value is inverted to match the exclusion meaning of the stored bit.
        SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.ExcludeFromCombined, !value,
          (v) => { dataObject.flags = v; },
          BindingEventArgs.AvailableInCombinedView);
      }
    }
    #endregion

    #region Apply filter rule (database flags2)

    /// <summary>
    /// Gets or sets a value indicating whether to run this query against related item selection.
    /// </summary>
    /// <value>The filter rule.</value>
    public bool ExecFilterRuleAgainstRelatedItemSelection
    {
      get => dataObject.flags2.IsFlagSet(QueueFlags2.ExecFilterRuleAgainstRelatedItemSelection);
      set
      {
        SetDataObjectFlagsProperty(dataObject.flags2, QueueFlags2.ExecFilterRuleAgainstRelatedItemSelection, value,
          (v) => { dataObject.flags2 = v; },
          BindingEventArgs.ExcuteFilterRuleAgainstRelatedItemSelection);
      }
    }
    #endregion

    #region Related Docs: Exclude Primary Item

    /// <summary>
    /// Gets or sets a value indicating whether to exclude the primary item.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if exclude the primary item; otherwise, <c>false</c>.
    /// </value>
    public bool ExcludePrimaryItemFromRelatedList
    {
      get => dataObject.flags.IsFlagSet(QueueFlags.ExcludePrimaryFromRelatedList);
      set
      {
        SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.ExcludePrimaryFromRelatedList, value,
          (v) => { dataObject.flags = v; },
          BindingEventArgs.ExcludePrimaryItemFromRelatedList);
      }
    }
    #endregion

    #region MRM Queue Functionality

    /// <summary>
    /// Determines whether this queue should be an MRM queue.
    /// </summary>
    /// <remarks>
    /// This flag is set when a user selects Analysis or Coding from the UI.
    /// This queue type will then have capabilities that are specific to those MRM
    /// queue types (such as displaying a Resolution Panel when one MRM queue type is
    /// selected).
    /// </remarks>
    public bool IsMRMQueue
    {
      get => dataObject.flags2.IsFlagSet(QueueFlags2.IsMRMQueue);
      set
      {
        if (SetDataObjectFlagsProperty(dataObject.flags2, QueueFlags2.IsMRMQueue, value,
          (v) => { dataObject.flags2 = v; },
          BindingEventArgs.IsMRMQueue))
        {
          // The follow-up hook runs only when the bit actually changed.
          OnIsMRMQueueChanged();
        }
      }
    }

    /// <summary>
    /// Determines the type of MRM queue that this queue is.
    /// </summary>
    /// <remarks>This value is only relevant when IsMRMQueue is true</remarks>
    public MRMQueueType MRMQueueType
    {
      get
      {
        // The coding bit is tested before the review bit. If stored data has both set, the first
        // branch wins. Values other than Analysis and Coding map to None.
        if (dataObject.flags2.IsFlagSet(QueueFlags2.IsMRMCodingQueue))
          return MRMQueueType.Analysis;
        else if (dataObject.flags2.IsFlagSet(QueueFlags2.IsMRMReviewQueue))
          return MRMQueueType.Coding;
        else
          return MRMQueueType.None;
      }
      set
      {
        // Both MRM type bits are rewritten together, so at most one stays set. Setting None clears
        // both.
        if (this.MRMQueueType != value)
        {
          dataObject.flags2 = dataObject.flags2.SetFlag(QueueFlags2.IsMRMCodingQueue, value == MRMQueueType.Analysis);
          dataObject.flags2 = dataObject.flags2.SetFlag(QueueFlags2.IsMRMReviewQueue, value == MRMQueueType.Coding);
          OnPropertyChanged(BindingEventArgs.MRMQueueType);
          // The completion flag is raised as changed too, because its getter depends on the MRM
          // type. Leaving Coding hides a stored completion bit without clearing it.
          OnPropertyChanged(BindingEventArgs.MRMCodingCompletionQueue);
          OnMRMQueueTypeChanged();
        }
      }
    }

    /// <summary>
    /// Determines whether this queue should be flagged as a Coding Completion queue which
    /// has additional functionality.
    /// </summary>
    /// <remarks>When this flag is set to true, save and complete on save will be enabled.</remarks>
    public bool MRMCodingCompletionQueue
    {
      // Reads true only while the type is Coding. A completion bit left over from an earlier
      // Coding setting is ignored for other types.
      get => (MRMQueueType == MRMQueueType.Coding && dataObject.flags2.IsFlagSet(QueueFlags2.IsMRMCodingCompletionQueue));
      set
      {
        // Assignments made while the type is not Coding are dropped silently. No flag changes and
        // no event fires.
        if (MRMCodingCompletionQueue != value && this.MRMQueueType == MRMQueueType.Coding)
        {
          SetDataObjectFlagsProperty(dataObject.flags2, QueueFlags2.IsMRMCodingCompletionQueue, value,
            (v) => { dataObject.flags2 = v; },
            BindingEventArgs.MRMCodingCompletionQueue);
        }
      }
    }

    #endregion

    #region Hide item count

    /// <summary>
    /// Gets or sets a value indicating whether to hide the item count for this queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the item count is hidden; otherwise, <c>false</c>.
    /// </value>
    public bool HideCount
    {
      get => dataObject.queuetype.IsFlagSet(QueueTypeFlags.HideDocCount);
      set
      {
        SetDataObjectFlagsProperty(dataObject.queuetype, QueueTypeFlags.HideDocCount, value,
          (v) => { dataObject.queuetype = v; },
          BindingEventArgs.HideCount);
      }
    }
    #endregion

    #region Disable logging
    /// <summary>
    /// Gets or sets a value indicating whether to disable logging of error messages for this queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if disable logging; otherwise, <c>false</c>.
    /// </value>
    public bool DisableLogging
    {
      get => dataObject.queuetype.IsFlagSet(QueueTypeFlags.DisableLogging);
      set
      {
        SetDataObjectFlagsProperty(dataObject.queuetype, QueueTypeFlags.DisableLogging, value,
          (v) => { dataObject.queuetype = v; },
          BindingEventArgs.DisableLogging);
      }
    }

    #endregion

    #region Hide queue
    /// <summary>
    /// Gets or sets a value indicating whether to hide this queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if hidden; otherwise, <c>false</c>.
    /// </value>
    public bool Hidden
    {
      get => dataObject.queuetype.IsFlagSet(QueueTypeFlags.IsHidden);
      set
      {
        SetDataObjectFlagsProperty(dataObject.queuetype, QueueTypeFlags.IsHidden, value,
          (v) => { dataObject.queuetype = v; },
          BindingEventArgs.Hidden);
      }
    }
    #endregion

    #region Institutional Queue
    /// <summary>
    /// Gets or sets a value indicating whether this queue is an institutional queue.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if institutional; otherwise, <c>false</c>.
    /// </value>
    public bool IsInstitutional
    {
      // The getter blocks on the async lookup, so it can stall a caller that holds a
      // synchronization context the lookup needs. GetIsInstitutionalAsync is the non-blocking
      // form.
      get => AsyncUtils.RunSynchronously(() => this.GetIsInstitutionalAsync(System.Threading.CancellationToken.None));

      set
      {
        if (this.SetDataObjectFlagsProperty(dataObject.queuetype, QueueTypeFlags.InstQueue, value,
          (v) => { dataObject.queuetype = v; },
          BindingEventArgs.IsInstitutional))
        {
          // The hook runs only when the stored InstQueue bit changed. A lifecycle-driven true
          // reading does not trigger it.
          OnIsInstitutionalChanged();
        }
      }
    }

    /// <inheritdoc cref="IsInstitutional" />
    public async Task<bool> GetIsInstitutionalAsync(System.Threading.CancellationToken cancellation)
    {
      // If the lifecycle is institutional it's still un editable
      var c = await GetLifeCycleAsync(cancellation);
      // An institutional lifecycle makes every queue in it read as institutional, whatever the
      // queue's own InstQueue bit says. Clearing IsInstitutional on such a queue changes the
      // stored bit, but the getter still returns true.
      if (c?.IsInstitutional == true)
      {
        return true;
      }

      // This point is reached only when the lifecycle is missing (null) or not institutional. The
      // answer then comes from the queue's own flag.
      return dataObject.queuetype.IsFlagSet(QueueTypeFlags.InstQueue);
    }
    #endregion

    #region Apply rights and lock queue
    /// <summary>
    /// Gets or sets a value indicating whether user can override primary modification rights.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if allowed to override primary modification rights; otherwise, <c>false</c>.
    /// </value>
    public bool OverridePrimaryModificationRights
    {
      // The stored FolderBypass bit is the inverse of this property. A cleared bit means override
      // is allowed.
      get => !dataObject.flags.IsFlagSet(QueueFlags.FolderBypass);
      set
      {
        // The value is inverted before storing, to keep the stored bit's meaning.
        SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.FolderBypass, !value,
          (v) => { dataObject.flags = v; },
          BindingEventArgs.OverridePrimaryModificationRights);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether use can override related modification rights.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if allowed to override related modification rights; otherwise, <c>false</c>.
    /// </value>
    public bool OverrideRelatedModificationRights
    {
      // The stored SearchBypass bit is the inverse of this property. A cleared bit means override
      // is allowed.
      get => !dataObject.flags.IsFlagSet(QueueFlags.SearchBypass);
      set
      {
        // The value is inverted before storing, to keep the stored bit's meaning.
        SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.SearchBypass, !value,
          (v) => { dataObject.flags = v; },
          BindingEventArgs.OverrideRelatedModificationRights);
      }
    }
    #endregion

    #region Show disabled documents
    /// <summary>
    /// Gets or sets a value indicating whether application should show disabled documents.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if application should show disabled; otherwise, <c>false</c>.
    /// </value>
    public bool ShowDisabled
    {
      get => dataObject.queuetype.IsFlagSet(QueueTypeFlags.ShowDisabledDocs);
      set
      {
        if (SetDataObjectFlagsProperty(dataObject.queuetype, QueueTypeFlags.ShowDisabledDocs, value,
          (v) => { dataObject.queuetype = v; },
          BindingEventArgs.ShowDisabled))
        {
          // The hook runs only when the ShowDisabledDocs bit actually changed.
          OnShowDisabledChanged();
        }
      }
    }
    #endregion

    #region Use Assigned Inbox Filters
    /// <summary>
    /// Gets or sets a value indicating whether work task queue should use assigned inbox filters.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if work task list queue should use assigned inbox filters; otherwise, <c>false</c>.
    /// </value>
    public bool UseAssignedInboxFilters
    {
      get => dataObject.flags.IsFlagSet(QueueFlags.DocFilterMode);
      set
      {
        SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.DocFilterMode, value,
          (v) => { dataObject.flags = v; },
          BindingEventArgs.UseAssignedInboxFilters);
      }
    }
    #endregion

    #region Display HTML Inbox Filter
    /// <summary>
    /// Gets or sets a value indicating whether HTML inbox filter is displayed.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if HTML inbox filter is displayed; otherwise, <c>false</c>.
    /// </value>
    public bool DisplayHTMLInboxFilter
    {
      get => dataObject.flags.IsFlagSet(QueueFlags.EnableWebFilters);
      set
      {
        SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.EnableWebFilters, value,
          (v) => { dataObject.flags = v; },
          BindingEventArgs.DisplayHTMLInboxFilter);
      }
    }

    #endregion

    #region Display Filtered Count
    /// <summary>
    /// Gets or sets a value indicating whether to display the count of the queue documents (outside of workflow).
    /// </summary>
    /// <value>
    /// 	<c>true</c> if filtered count is displayed; otherwise, <c>false</c>.
    /// </value>
    public bool DisplayFilteredCount
    {
      get => dataObject.flags.IsFlagSet(QueueFlags.DocCount);
      set
      {
        SetDataObjectFlagsProperty(dataObject.flags, QueueFlags.DocCount, value,
          (v) => { dataObject.flags = v; },
          BindingEventArgs.DisplayFilteredCount);
      }
    }

    #endregion

    #region Default Filter

    /// <summary>
    /// Gets or sets the default filter that will apply when the queue is opened in the inbox.
    /// </summary>
    /// <value>The default filter.</value>
    public ItemID DefaultFilterID
    {
      // The getter blocks on the async lookup of the lifecycle's content type.
      // GetDefaultFilterIDAsync is the non-blocking form.
      get => AsyncUtils.RunSynchronously(() => GetDefaultFilterIDAsync());

      set
      {
        // The raw cqnum is stored whatever the query kind. Whether it is read as a case query or a
        // document query is decided on each read, from the lifecycle's content type.
        if (SetDataObjectProperty(dataObject.cqnum, value,
          (v) => { dataObject.cqnum = v; },
          BindingEventArgs.DefaultFilterID))
        {
          OnDefaultFilterIDChanged();
        }
      }
    }

    /// <inheritdoc cref="DefaultFilterID" />
    public async Task<ItemID> GetDefaultFilterIDAsync()
    {
      var contentTypeNum = (await GetLifeCycleAsync()).ContentType;
      // Case lifecycles resolve cqnum as a case query. Every other content type resolves it as a
      // document query.
      if (contentTypeNum == WorkItemType.Case)
      {
        return GetDataObjectPropertyAsItemID(RepositoryItemType.CaseQuery, dataObject.cqnum);
      }
      return GetDataObjectPropertyAsItemID(RepositoryItemType.DocumentQuery, dataObject.cqnum);
    }

    #endregion

    #region Default Folder

    /// <summary>
    /// Gets or sets the work folder ID where work items will be filed when they are moved through the lifecycle step(s) this queue is attached to.
    /// </summary>
    /// <value>The work folder unique ID</value>
    public ItemID WorkFolderID
    {
      get
      {
        // The same stored number is read as a plain folder type for generic queues and as a work
        // folder type otherwise. Changing IsGeneric changes what the getter returns without
        // touching foldertypenum.
        var folderType = IsGeneric ? RepositoryItemType.FolderType : RepositoryItemType.WorkFolderType;
        return GetDataObjectPropertyAsItemID(folderType, dataObject.foldertypenum);
      }
      set
      {
        SetDataObjectProperty(dataObject.foldertypenum, value,
          (v) => { dataObject.foldertypenum = v; },
          BindingEventArgs.WorkFolderID);
      }
    }

    #endregion

    #region Default Template

    /// <summary>
    /// Gets or sets the default template that will be applied to work files.
    /// </summary>
    /// <value>The default template.</value>
    public ItemID DefaultTemplateID
    {
      get => GetDataObjectPropertyAsItemID(RepositoryItemType.FileTemplate, dataObject.templatenum);
      set
      {
        SetDataObjectProperty(dataObject.templatenum, value,
          (v) => { dataObject.templatenum = v; },
          BindingEventArgs.DefaultTemplateID);
      }
    }
    #endregion

    #region Inbox refresh rate

    /// <summary>
    /// Gets or sets the work list inbox refresh rate (in seconds).
    /// </summary>
    /// <value>The work list refresh rate (in seconds).</value>
    public long InboxRefreshRate
    {
      get => dataObject.obrefresh;
      set
      {
        // Accepted range is 0 to 300 seconds, both ends inclusive. For example, 300 is stored and
        // 301 throws before anything changes.
        if (value < 0 || value > 300)
        {
          throw new ArgumentOutOfRangeException(nameof(InboxRefreshRate), "value");
        }

        SetDataObjectProperty(dataObject.obrefresh, value,
          v => { dataObject.obrefresh = v; },
          BindingEventArgs.InboxRefreshRate);
      }
    }

    #endregion

    #region Work list inbox sort

    /// <summary>
    /// Gets or sets the work list inbox sort.
    /// </summary>
    /// <value>The work list inbox sort.</value>
    public QueueSortBy SortBy
    {
      get
      {
        var sortType = QueueSortBy.None;
        // The sort flags are checked in a fixed order: CustomSort1, Name, EntryDate, CustomSort2,
        // then Priority. If stored data has several bits set, the first one in this order wins.
        // For example, SortByName plus ObeyPriority reads as Name.
        if (dataObject.queuetype.IsFlagSet(QueueTypeFlags.CustomSortOne))
        {
          sortType = QueueSortBy.CustomSort1;
        }
        else if (dataObject.queuetype.IsFlagSet(QueueTypeFlags.SortByName))
        {
          sortType = QueueSortBy.Name;
        }
        else if (dataObject.queuetype.IsFlagSet(QueueTypeFlags.SortByEntryDate))
        {
          sortType = QueueSortBy.EntryDate;
        }
        else if (dataObject.queuetype.IsFlagSet(QueueTypeFlags.CustomSortTwo))
        {
          sortType = QueueSortBy.CustomSort2;
        }
        else if (dataObject.queuetype.IsFlagSet(QueueTypeFlags.ObeyPriority))
        {
          sortType = QueueSortBy.Priority;
        }
        return sortType;
      }
      set
      {
        if (SortBy != value)
        {
          // All five sort bits are rewritten on every change, so at most one stays set. Choosing
          // None clears all five, which reads back as None.
          dataObject.queuetype = dataObject.queuetype.SetFlag(QueueTypeFlags.CustomSortOne, value == QueueSortBy.CustomSort1);
          dataObject.queuetype = dataObject.queuetype.SetFlag(QueueTypeFlags.SortByName, value == QueueSortBy.Name);
          dataObject.queuetype = dataObject.queuetype.SetFlag(QueueTypeFlags.SortByEntryDate, value == QueueSortBy.EntryDate);
          dataObject.queuetype = dataObject.queuetype.SetFlag(QueueTypeFlags.CustomSortTwo, value == QueueSortBy.CustomSort2);
          dataObject.queuetype = dataObject.queuetype.SetFlag(QueueTypeFlags.ObeyPriority, value == QueueSortBy.Priority);

          // This setter writes the flags directly instead of going through
          // SetDataObjectFlagsProperty. It therefore raises the change, dirty and modified
          // notifications itself. The modified callback is started without waiting, so it may
          // finish after the setter returns.
          OnPropertyChanged(BindingEventArgs.SortBy);
          OnPropertyChanged(RepositoryItemBindingEventArgs.IsDirty);
          AsyncUtils.RunAndDontWait(() => OnModifiedAsync(RepositoryItem.ChangeType.Unknown, nameof(SortBy), System.Threading.CancellationToken.None));
        }
      }
    }
    #endregion
  }
}
