/*
 * Keeps a workflow queue's stored data in step with repository events (modification, save,
 * serialization and refresh), compares it with another queue for diffs, copies it into a life
 * cycle, and manages its window titles, load-balancing work task list and user-group access.
 * Copying starts in CopyAsync: it creates the new queue through AddQueueCommand and records
 * old-to-new mappings in the CopyContext. SetFromAsync then transfers every setting, and the task
 * lists are handled last. Collection-type settings and relationships change through repository
 * commands or the RelationshipManager, not by writing fields directly. The load-balancing work
 * methods mark the queue modified and then fire LoadBalancingWorkChangedEvent.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using lcstate = FenteLor.lcstate;

namespace Meldanix.Configuration.Repository.Items
{
    using IQueue = Meldanix.Common.Core.Repository.Items.IQueue;
  /// <summary>
  /// Represents a repository object for a queue
  /// </summary>
  public partial class WFQueue : RepositoryItem<lcstate>, ILifeCycleScope, IWFScope, ILifeCycleOrQueue, IUserGroupAccess, IQueue, ISmallImage, ILargeImage, IItemDocumentation, IConfigReportItem, IItemConfigVersion, IScopedUnder
  {
    /// <summary>
    /// Sends an UpdateQueueCommand for the change unless the owning life cycle is checked out by
    /// someone else. When there is no life cycle (null), the command still runs. The life cycle
    /// lookup uses CancellationToken.None, so only the command honours the caller's token.
    /// </summary>
    protected override async Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
    {
      WFLifeCycle lifeCycle = await GetLifeCycleAsync(CancellationToken.None).ConfigureAwait(false);
      // For example, a life cycle checked out by another user makes this return without a command,
      // while a null life cycle falls through to the update.
      if (lifeCycle != null && !lifeCycle.IsCheckedOutByCurrentUser)
      {
        return;
      }
      await this.Repository.ExecuteCommandAsync(new UpdateQueueCommand(this), cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs after a repository save. It records the current load-balance types as the previous
    /// ones, so later comparisons start from the saved state. It then replaces each stored
    /// reference ID with the ID the save assigned, looked up per item type.
    /// </summary>
    protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
    {
      PrevLoadBalanceType = LoadBalanceType;
      PrevLoadBalanceMemberType = LoadBalanceMemberType;
      dataObject.scope = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFLifeCycle, dataObject.scope).ConfigureAwait(false);
      dataObject.defsystemwork = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFTaskList, dataObject.defsystemwork).ConfigureAwait(false);
      dataObject.defuserwork = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFTaskList, dataObject.defuserwork).ConfigureAwait(false);
      // The lcxstate link record may be absent; its life cycle and state numbers are remapped only
      // when it exists.
      var dbLink = GetDataObject<FenteLor.lcxstate>();
      if (dbLink != null)
      {
        dbLink.lcnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFLifeCycle, dbLink.lcnum).ConfigureAwait(false);
        dbLink.statenum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFQueue, dbLink.statenum).ConfigureAwait(false);
      }
      // Versioning is handled by parent life cycle for queues
      dataObject.configversion = 0;
    }

    /// <summary>
    /// Does nothing until a graphical style object exists, so the database ID is only applied to a
    /// style that is already loaded.
    /// </summary>
    protected internal override void SetGraphicalStyleID(long databaseID)
    {
      if (_graphicalStyle != null)
      {
        _graphicalStyle.ID = databaseID;
      }
    }

    /// <summary>
    /// Clears the cached load-balancing object and previous member type after the base refresh, so
    /// values built from the old data are not reused.
    /// </summary>
    internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
    {
      await base.RefreshDataObjectAsync(itemData).ConfigureAwait(false);
      _loadBalancing = null;
      _prevLoadBalanceMemberType = null;
    }

    /// <summary>
    /// Writes the database IDs of the related task lists into the data object before it is
    /// serialized, using 0 when a task list is absent. For example, a queue with no load-balancing
    /// work stores loadbalancingwork = 0.
    /// </summary>
    protected internal override async Task OnBeforeSerializeAsync(CancellationToken cancellation)
    {
      await base.OnBeforeSerializeAsync(cancellation).ConfigureAwait(false);
      // Update stuff referencing this queue
      WFTaskList systemWork = await GetSystemWorkAsync(cancellation).ConfigureAwait(false);
      dataObject.defsystemwork = (systemWork == null) ? 0 : systemWork.ID.DatabaseID;
      WFTaskList userWork = await GetUserWorkAsync(cancellation).ConfigureAwait(false);
      dataObject.defuserwork = (userWork == null) ? 0 : userWork.ID.DatabaseID;
      WFTaskList loadBalancingWork = await GetLoadBalancingWorkAsync(cancellation).ConfigureAwait(false);
      dataObject.loadbalancingwork = (loadBalancingWork == null) ? 0 : loadBalancingWork.ID.DatabaseID;
    }

    /// <summary>
    /// The cast assumes the other path targets a WFQueue; any other item type throws
    /// InvalidCastException. The checks run in order, and the first difference decides the result.
    /// </summary>
    protected override async Task<DiffResultType> DiffCompareImplAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherItemPath)
    {
      WFQueue otherQueue = (WFQueue)otherItemPath.TargetRepositoryItem;
      // The names are compared case-insensitively with the current culture, so "Inbox" and "INBOX"
      // count as the same queue.
      if (!string.Equals(DisplayName, otherQueue.DisplayName, StringComparison.CurrentCultureIgnoreCase))
      {
        return DiffResultType.NotEqual;
      }

      if (IsApprovalQueue != otherQueue.IsApprovalQueue || IsRuleQueue != otherQueue.IsRuleQueue)
      {
        return DiffResultType.NotEqual;
      }

      // A difference found only in the configuration settings still counts as the same queue. It
      // reports EqualWithConfigurationDifferences rather than NotEqual.
      bool equals = await ConfigReportSettingListComparer.CompareAsync(RepositoryPath.CreatePath(pathToThisItem, this), otherItemPath).ConfigureAwait(false);
      if (!equals)
      {
        return DiffResultType.EqualWithConfigurationDifferences;
      }

      return DiffResultType.Equal;
    }

    /// <summary>
    /// Builds the diff children in a fixed group order: load-balancing work, system work, user
    /// work, ad hoc tasks, timers, transitions, then events. Absent single task lists are skipped.
    /// </summary>
    protected internal override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
    {
      var children = new List<DiffRepositoryChildItem>();
      WFTaskList loadBalancingWork = await GetLoadBalancingWorkAsync(cancellation).ConfigureAwait(false);
      // Load-balancing work is listed only when the queue is rules based. A task list that exists
      // under any other load-balance type is left out of the diff.
      if (LoadBalanceType == LoadBalanceType.RulesBased && loadBalancingWork != null)
      {
        children.Add(new DiffRepositoryChildItem(loadBalancingWork, DiffGroupKey.Queue_LoadBalancingWork));
      }
      WFTaskList sysWork = await GetSystemWorkAsync(cancellation).ConfigureAwait(false);
      if (sysWork != null)
      {
        children.Add(new DiffRepositoryChildItem(sysWork, DiffGroupKey.Queue_SystemWork));
      }
      WFTaskList userWork = await GetUserWorkAsync(cancellation).ConfigureAwait(false);
      if (userWork != null)
      {
        children.Add(new DiffRepositoryChildItem(userWork, DiffGroupKey.Queue_UserWork));
      }
      foreach (WFTaskList o in await GetAdhocTasksAsync(cancellation).ConfigureAwait(false))
      {
        children.Add(new DiffRepositoryChildItem(o, DiffGroupKey.Queue_AdhocTask));
      }
      // Timers are sorted by name for a stable order, and rule-queue timers are excluded.
      foreach (WFTimer o in (await GetTimersAsync(cancellation).ConfigureAwait(false)).OrderBy(o => o.Name))
      {
        if (!o.IsRuleQueueTimer)
        {
          children.Add(new DiffRepositoryChildItem(o, DiffGroupKey.Queue_Timer));
        }
      }
      foreach (WFTransition o in (await GetTransitionsAsync(cancellation).ConfigureAwait(false)))
      {
        children.Add(new DiffRepositoryChildItem(o, DiffGroupKey.Queue_Transition));
      }
      foreach (WFEvent o in (await GetWorkflowEventsAsync(cancellation).ConfigureAwait(false)))
      {
        children.Add(new DiffRepositoryChildItem(o, DiffGroupKey.Queue_Event));
      }
      return children;
    }

    /// <summary>
    /// Each entry sets the title for one window kind. The new title is looked up by ID, then every
    /// existing title under that window's relationship key is removed before the new one is added.
    /// This leaves at most one title per key. An ID that resolves to nothing clears the title, and
    /// unknown window kinds are ignored.
    /// </summary>
    internal async Task<bool> SetWindowTitlesAsync(Dictionary<WFWindowTitleEnum, ItemID> window2TitleID, CancellationToken cancellation)
    {
      bool changedTitles = false;
      foreach (var pair in window2TitleID)
      {
        // The lookup runs before the switch, so it happens even for keys that fall to the default
        // case.
        WFWindowTitle newtitle = await Repository.TryGetRepositoryItemAsync<WFWindowTitle>(pair.Value, cancellation).ConfigureAwait(false);
        switch (pair.Key)
        {
          case WFWindowTitleEnum.LifeCycle:
            await Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.Queue.WindowTitle_LifeCycle, cancellation).ConfigureAwait(false);
            if (newtitle != null)
            {
              await Repository.RelationshipManager.AddChildAsync(this, newtitle, RelationshipKeys.Workflow.Queue.WindowTitle_LifeCycle, cancellation).ConfigureAwait(false);
            }
            break;
          case WFWindowTitleEnum.Inbox:
            await Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.Queue.WindowTitle_Inbox, cancellation).ConfigureAwait(false);
            if (newtitle != null)
            {
              await Repository.RelationshipManager.AddChildAsync(this, newtitle, RelationshipKeys.Workflow.Queue.WindowTitle_Inbox, cancellation).ConfigureAwait(false);
            }
            break;
          case WFWindowTitleEnum.Related:
            await Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.Queue.WindowTitle_Related, cancellation).ConfigureAwait(false);
            if (newtitle != null)
            {
              await Repository.RelationshipManager.AddChildAsync(this, newtitle, RelationshipKeys.Workflow.Queue.WindowTitle_Related, cancellation).ConfigureAwait(false);
            }
            break;
          case WFWindowTitleEnum.UIWindow:
            await Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.Queue.WindowTitle_UIWnd, cancellation).ConfigureAwait(false);
            if (newtitle != null)
            {
              await Repository.RelationshipManager.AddChildAsync(this, newtitle, RelationshipKeys.Workflow.Queue.WindowTitle_UIWnd, cancellation).ConfigureAwait(false);
            }
            break;
          default:
            break;
        }
      }
      return changedTitles;
    }

    /// <summary>
    /// Derives a name that is unique in the target life cycle from the current name, then delegates
    /// to the overload that copies under that name.
    /// </summary>
    internal async Task<WFQueue> CopyAsync(WFLifeCycle toLifeCycle, CopyContext context)
    {
      string currentName = await GetNameAsync().ConfigureAwait(false);
      string uniqueName = await CreateUniqueNameAsync(Repository, toLifeCycle, currentName, CancellationToken.None).ConfigureAwait(false);

      return await CopyAsync(toLifeCycle, uniqueName, context).ConfigureAwait(false);
    }

    /// <summary>
    /// If the context already maps this queue to a copy, that copy is returned, so repeated
    /// requests within one copy operation never create duplicates. Otherwise a rectangle-shaped
    /// queue is added at the same position and size. It is registered in the context before any
    /// sub-items are mapped.
    /// </summary>
    internal virtual async Task<WFQueue> CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
    {
      WFQueue existingValue;
      if (context.TryGetNewItem(this, out existingValue))
      {
        return existingValue;
      }

      var addCommand = new AddQueueCommand(
        toLifeCycle, name,
        AddQueueCommand.QueueShapeType.Rectangle,
        X, Y, Width, Height);
      await Repository.ExecuteCommandAsync(addCommand, CancellationToken.None).ConfigureAwait(false);
      await context.AddAsync(this, addCommand.Queue, CancellationToken.None);

      var sysWork = await GetSystemWorkAsync(CancellationToken.None).ConfigureAwait(false);
      if (sysWork != null)
      {
        // The new queue's system work task list is taken from the new queue rather than created.
        // The original is mapped to it so later copied items can be redirected, and its
        // documentation is copied across.
        var addSysWork = await addCommand.Queue.GetSystemWorkAsync(CancellationToken.None).ConfigureAwait(false);
        await context.AddAsync(sysWork, addSysWork, CancellationToken.None);
        await sysWork.InternalCopyDocumentationToAsync(addSysWork).ConfigureAwait(false);
      }

      var userWork = await GetUserWorkAsync(CancellationToken.None).ConfigureAwait(false);
      if (userWork != null)
      {
        // Same pairing as for system work: the copy's existing user work task list is mapped to
        // the original's, and documentation is copied.
        var addUserWork = await addCommand.Queue.GetUserWorkAsync(CancellationToken.None).ConfigureAwait(false);
        await context.AddAsync(userWork, addUserWork, CancellationToken.None);
        await userWork.InternalCopyDocumentationToAsync(addUserWork).ConfigureAwait(false);
      }

      var newQueue = addCommand.Queue;
      // Settings are transferred only after the task list mappings are in the context.
      // SetFromAsync also copies the system and user work settings at its end.
      await SetFromAsync(newQueue).ConfigureAwait(false);

      var lbWork = await GetLoadBalancingWorkAsync(CancellationToken.None).ConfigureAwait(false);
      if (lbWork != null)
      {
        // The new queue has no load-balancing work of its own, so one is created by command,
        // mapped to the original, and filled from it.
        var tlCommand = new AddLoadBalancingWorkTaskListCommand(addCommand.Queue);
        await Repository.ExecuteCommandAsync(tlCommand, CancellationToken.None).ConfigureAwait(false);
        await context.AddAsync(lbWork, tlCommand.TaskList, CancellationToken.None);
        await tlCommand.TaskList.SetFromAsync(lbWork).ConfigureAwait(false);
      }

      return newQueue;
    }

    /// <summary>
    /// Extension point for derived queue types after a copy; the base does nothing.
    /// </summary>
    internal virtual void OnPostCopy(CopyContext context)
    {
      // Do nothing
    }

    /// <summary>
    /// Copies this queue's settings onto newQueue, from this instance into the argument. Throws if
    /// newQueue is null. Plain settings are assigned directly. Document types, inbox filters,
    /// privileges and user groups are added through commands on top of whatever newQueue already
    /// holds; nothing is removed first.
    /// </summary>
    protected internal async Task SetFromAsync(WFQueue newQueue, CancellationToken cancellation = default(CancellationToken))
    {
      Guard.VerifyArgumentNotNull(newQueue, nameof(newQueue));
      newQueue.Description = Description;
      newQueue.HelpText = HelpText;
      newQueue.IsDoubleClickExecution = IsDoubleClickExecution;
      newQueue.HideCount = HideCount;
      newQueue.IsExclusiveView = IsExclusiveView;
      newQueue.DisableLogging = DisableLogging;
      newQueue.IsAutoFeed = IsAutoFeed;
      newQueue.Hidden = Hidden;
      newQueue.IsAutoSelectNextDocument = IsAutoSelectNextDocument;
      newQueue.AvailableInCombinedView = AvailableInCombinedView;
      newQueue.RespectSecurityKeywords = RespectSecurityKeywords;
      // Institutional state, default filter and coverage type are read through async getters
      // rather than properties.
      newQueue.IsInstitutional = await GetIsInstitutionalAsync(cancellation).ConfigureAwait(false);
      var docTypes = await GetRespectSecurityKeywordsDocumentTypesAsync(cancellation).ConfigureAwait(false);
      foreach (DocumentType docType in docTypes)
      {
        await Repository.ExecuteCommandAsync(new Commands.Workflow.AddDocumentTypeToQueueCommand(newQueue, docType), CancellationToken.None).ConfigureAwait(false);
      }
      newQueue.OverridePrimaryModificationRights = OverridePrimaryModificationRights;
      newQueue.OverrideRelatedModificationRights = OverrideRelatedModificationRights;
      newQueue.ShowDisabled = ShowDisabled;
      newQueue.IsMRMQueue = IsMRMQueue;
      newQueue.MRMQueueType = MRMQueueType;
      newQueue.MRMCodingCompletionQueue = MRMCodingCompletionQueue;
      newQueue.LoadBalanceType = LoadBalanceType;
      newQueue.LoadBalanceMemberType = LoadBalanceMemberType;
      // The load-balancing configuration is copied by its own SetFromAsync after both load-balance
      // types are set on the target.
      await newQueue.LoadBalancing.SetFromAsync(this.LoadBalancing, cancellation).ConfigureAwait(false);
      newQueue.EnableLBLogging = EnableLBLogging;
      newQueue.UseAssignedInboxFilters = UseAssignedInboxFilters;
      newQueue.DefaultFilterID = await GetDefaultFilterIDAsync().ConfigureAwait(false);
      newQueue.DisplayHTMLInboxFilter = DisplayHTMLInboxFilter;
      newQueue.DisplayFilteredCount = DisplayFilteredCount;
      var filters = await GetInboxFiltersAsync(cancellation).ConfigureAwait(false);
      foreach (CustomQuery filter in filters)
      {
        await Repository.ExecuteCommandAsync(new Commands.Workflow.AddInboxFilterToQueueCommand(newQueue, filter), CancellationToken.None).ConfigureAwait(false);
      }
      newQueue.CoverageType = await GetCoverageTypeAsync(cancellation).ConfigureAwait(false);
      newQueue.CoveredByManager = CoveredByManager;
      newQueue.CoveredByAssistant = CoveredByAssistant;
      newQueue.CoveredByPeer = CoveredByPeer;
      // Don't allow mixed global/queue for copy and paste.
      newQueue.RequiredRoleID = RequiredRoleID;
      // For example, a non-generic source with work folder F copied to a generic target gets
      // ItemID.None. Copied to a non-generic target, or from a generic source, it gets F.
      newQueue.WorkFolderID = !IsGeneric && newQueue.IsGeneric ? ItemID.None : WorkFolderID;
      newQueue.DefaultTemplateID = DefaultTemplateID;
      newQueue.InboxRefreshRate = InboxRefreshRate;
      newQueue.SortBy = SortBy;
      newQueue.SortDescending = SortDescending;
      IEnumerable<UserOrGroupQueuePrivileges> privileges = await GetUserOrGroupQueuePrivilegesAsync(cancellation).ConfigureAwait(false);
      // Each privilege entry is recreated for newQueue, with the user command for users and the
      // group command otherwise. Any holder that is not a User is cast to UserGroup, which throws
      // InvalidCastException for other types.
      foreach (UserOrGroupQueuePrivileges p in privileges)
      {
        if (p.UserOrUserGroup.RepositoryItemType == RepositoryItemType.User)
        {
          await this.Repository.ExecuteCommandAsync(new SetUserQueuePrivilegesCommand(newQueue, new UserOrGroupQueuePrivileges((User)p.UserOrUserGroup, p.Privs)), CancellationToken.None);
        }
        else
        {
          await this.Repository.ExecuteCommandAsync(new SetUserGroupQueuePrivilegesCommand(newQueue, new UserOrGroupQueuePrivileges((UserGroup)p.UserOrUserGroup, p.Privs)), CancellationToken.None);
        }
      }
      newQueue.WatermarkHighWarning = WatermarkHighWarning;
      newQueue.WatermarkHighAlert = WatermarkHighAlert;
      newQueue.WatermarkHighLog = WatermarkHighLog;
      newQueue.WatermarkLowWarning = WatermarkLowWarning;
      newQueue.WatermarkLowAlert = WatermarkLowAlert;
      newQueue.WatermarkLowLog = WatermarkLowLog;
      newQueue.MonitorDocumentAgeWarning = MonitorDocumentAgeWarning;
      newQueue.MonitorDocumentAgeWarningDuration = MonitorDocumentAgeWarningDuration;
      newQueue.MonitorDocumentAgeAlert = MonitorDocumentAgeAlert;
      newQueue.MonitorDocumentAgeAlertDuration = MonitorDocumentAgeAlertDuration;
      newQueue.MonitorDocumentAgeToleranceWarning = MonitorDocumentAgeToleranceWarning;
      newQueue.MonitorDocumentAgeToleranceAlert = MonitorDocumentAgeToleranceAlert;
      newQueue.MonitorKeywordSumKeywordTypeID = MonitorKeywordSumKeywordTypeID;
      newQueue.MonitorKeywordSumWarning = MonitorKeywordSumWarning;
      newQueue.MonitorKeywordSumAlert = MonitorKeywordSumAlert;
      await InternalCopyDocumentationToAsync(newQueue).ConfigureAwait(false);

      //20.1 graphical layout
      newQueue.SmallImageID = SmallImageID;
      newQueue.LargeImageID = LargeImageID;
      newQueue.IsCircleShapeInGraphicalLayout = IsCircleShapeInGraphicalLayout;
      newQueue.IsDiamondShapeInGraphicalLayout = IsDiamondShapeInGraphicalLayout;
      newQueue.IsRectangleShapeInGraphicalLayout = IsRectangleShapeInGraphicalLayout;
      newQueue.Width = Width;
      newQueue.Height = Height;
      newQueue.ZIndex = ZIndex;
      // The graphical style is copied synchronously onto the style object newQueue already
      // exposes.
      newQueue.GraphicalStyle.SetFrom(this.GraphicalStyle);

      var userGroups = await GetUserGroupsWithAccessAsync(cancellation).ConfigureAwait(false);
      foreach (UserGroup userGroup in userGroups)
      {
        await this.Repository.ExecuteCommandAsync(new AddUserGroupToQueueCommand(newQueue, userGroup), cancellation);
      }
      // System and user work settings are copied last. The task lists fetched from newQueue are
      // dereferenced directly, so newQueue must already have them whenever the source does.
      var sysWork = await GetSystemWorkAsync(cancellation).ConfigureAwait(false);
      if (sysWork != null)
      {
        await (await newQueue.GetSystemWorkAsync(cancellation).ConfigureAwait(false)).SetFromAsync(sysWork).ConfigureAwait(false);
      }
      var userWork = await GetUserWorkAsync(cancellation).ConfigureAwait(false);
      if (userWork != null)
      {
        await (await newQueue.GetUserWorkAsync(cancellation).ConfigureAwait(false)).SetFromAsync(userWork).ConfigureAwait(false);
      }
    }

    /// <summary>
    /// Applies the load-balancing configuration by command, raises a property change for
    /// LoadBalancing, then marks the queue modified with an unknown change type.
    /// </summary>
    internal async Task HandleLoadBalancingChangedAsync(CancellationToken cancellation)
    {
      await this.Repository.ExecuteCommandAsync(new SetQueueLoadBalancingConfigurationCommand(this), cancellation).ConfigureAwait(false);
      OnPropertyChanged(BindingEventArgs.LoadBalancing);
      await OnModifiedAsync(ChangeType.Unknown, null, cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// A queue may hold only one load-balancing work task list, so a second request throws
    /// NotSupportedException. The new list is created in the queue's life cycle and attached under
    /// the LoadBalancingWork key. The queue is then marked modified and listeners are notified.
    /// </summary>
    internal async Task<WFTaskList> AddLoadBalancingWorkTaskListAsync(CancellationToken cancellation)
    {
      var existing = await GetLoadBalancingWorkAsync(cancellation).ConfigureAwait(false);
      if (existing != null)
      {
        throw new NotSupportedException("Queue already contains a load balancing work task list");
      }
      var lc = await GetLifeCycleAsync(CancellationToken.None).ConfigureAwait(false);
      WFTaskList taskList = await WFTaskList.CreateLoadBalancingWorkAsync(this.Repository, lc, cancellation);
      // The boolean result of TryAddChildAsync is not checked here; the existence check above is
      // what rejects a duplicate.
      await this.Repository.RelationshipManager.TryAddChildAsync(this, taskList, RelationshipKeys.Workflow.Queue.LoadBalancingWork, cancellation).ConfigureAwait(false);
      await OnModifiedAsync(ChangeType.Unknown, null, cancellation).ConfigureAwait(false);
      await LoadBalancingWorkChangedEvent.FireEventAsync(this, EventArgs.Empty).ConfigureAwait(false);
      return taskList;
    }

    /// <summary>
    /// Removes every child under the LoadBalancingWork key, so it also completes when there is
    /// none. It marks the queue modified and fires the change event in either case.
    /// </summary>
    internal async Task DeleteLoadBalancingWorkTaskListAsync(CancellationToken cancellation)
    {
      await this.Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.Queue.LoadBalancingWork, cancellation).ConfigureAwait(false);
      await OnModifiedAsync(ChangeType.Unknown, null, cancellation).ConfigureAwait(false);
      await LoadBalancingWorkChangedEvent.FireEventAsync(this, EventArgs.Empty).ConfigureAwait(false);
    }

    /// <summary>
    /// The group must belong to this queue's repository, and attaching an already attached group
    /// throws. The relationship is added before the life cycle check, so the group stays attached
    /// to the queue if the later step fails.
    /// </summary>
    internal async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
    {
      if (Repository != userGroup.Repository)
      {
        throw new ArgumentException(string.Format("User Group {0} does not belong in the same repository as Queue {1}", userGroup.Name, Name));
      }
      if (!await this.Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.Workflow.Queue.UserGroup_UserGroupAccess, cancellation).ConfigureAwait(false))
      {
        throw new ArgumentException(string.Format("Queue {0} already contains User Group {1}", Name, userGroup.Name));
      }
      WFLifeCycle lifeCycle = await GetLifeCycleAsync(cancellation).ConfigureAwait(false);
      // A group with queue access must also have access to the owning life cycle. It is added
      // there by command only when it is missing.
      var lifeCycleAccess = await lifeCycle.GetUserGroupsWithAccessAsync(cancellation).ConfigureAwait(false);
      if (!lifeCycleAccess.Contains(userGroup))
      {
        // Need to add user group to lifecycle as well
        await this.Repository.ExecuteCommandAsync(new AddUserGroupToLifeCycleCommand(lifeCycle, userGroup), cancellation).ConfigureAwait(false);
      }
      OnUserGroupAttached(userGroup);
    }

    /// <summary>
    /// Privileges that depend only on this group are cleared before the relationship is removed.
    /// The group is therefore still among the queue's groups while counts are taken. If the group
    /// turns out not to be attached, the ArgumentException comes after those privileges are already
    /// gone.
    /// </summary>
    internal async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
    {
      //20.1 Related Group Permissions not removed from queue when removing related group from lifecycle
      await RemoveAdvancedUserGroupPrivilegesAsync(userGroup).ConfigureAwait(false);
      if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.Workflow.Queue.UserGroup_UserGroupAccess, cancellation).ConfigureAwait(false))
      {
        throw new ArgumentException(string.Format("Queue {0} does not contain User Group {1}", Name, userGroup.Name));
      }
      OnUserGroupDetached(userGroup);
    }

    /// <summary>
    /// Rejects a null life cycle, builds the data object for a new queue at the given location, and
    /// creates the item through the factory. The item is registered with the repository before
    /// OnCreated runs.
    /// </summary>
    internal static async Task<WFQueue> CreateAsync(Repository repository, WFLifeCycle lifeCycle,
      string name, double xLocation, double yLocation, CancellationToken cancellation)
    {
      if (lifeCycle == null)
      {
        throw new ArgumentNullException(nameof(lifeCycle), "Life Cycle cannot be null for a Queue");
      }

      RepositoryItemData dataObject = BuildItemDataForNewQueue(repository, lifeCycle, name, false, false, xLocation, yLocation);
      WFQueue queue = await RepositoryItemFactory.CreateAsync<WFQueue>(repository, RepositoryItemType.WFQueue, dataObject, cancellation).ConfigureAwait(false);
      await repository.AddRepositoryItemAsync(queue).ConfigureAwait(false);
      queue.OnCreated();
      return queue;
    }

    /*
     * RemoveAdvancedUserGroupPrivilegesAsync
     * 
     * If there is an advanced privilege for a user who ONLY belongs to the group being removed,
     * the privilege will not be removed automatically and lead to a repository validation error
     */
    private async Task RemoveAdvancedUserGroupPrivilegesAsync(UserGroup userGroup)
    {
      //Get all user/group privileges
      List<UserOrGroupQueuePrivileges> list;
      // A single snapshot of the privileges is used both for the per-user checks and for the final
      // group entry check.
      list = (await GetUserOrGroupQueuePrivilegesAsync(CancellationToken.None).ConfigureAwait(false)).ToList();
      //Get all of the queue's user-based privileges
      List<UserOrGroupQueuePrivileges> listUsers = list.Where(p => p.UserOrUserGroup is User).ToList();
      //Get a list of groups that have been assigned to the queue
      RepositoryItemList<UserGroup> userGroupsAssignedToQueue = new RepositoryItemList<UserGroup>();
      userGroupsAssignedToQueue.AddRange(await GetUserGroupsWithAccessAsync(CancellationToken.None).ConfigureAwait(false));
      //loop through each user at the queue
      foreach (UserOrGroupQueuePrivileges uof in listUsers)
      {
        // Counts the queue's assigned groups that contain this user, including the group being
        // removed while it is still attached. For example, a user in removed group G and in
        // assigned group H gets a count of 2 and keeps the privilege; a user only in G gets 1 and
        // loses it.
        int groupCount = 0;
        // The list was filtered to User holders, so this cast yields a user for each entry.
        User user = uof.UserOrUserGroup as User;
        //If user belongs to the queue's group being removed
        if (await userGroup.ContainsUserAsync(user, CancellationToken.None).ConfigureAwait(false))
        {
          //Check the queue's other group(s)
          //if user is only member of queue's group being removed
          foreach (UserGroup group in userGroupsAssignedToQueue)
          {
            if (await group.ContainsUserAsync(user, CancellationToken.None).ConfigureAwait(false))
            {
              groupCount = groupCount + 1;
            }
          }
          //if user isn't part of any other groups assigned to this queue,
          //remove the user from the List
          if (groupCount == 1)
          {
            // Passes the snapshot list and the user to the helper that removes that user's
            // advanced privileges.
            await RemoveAdvancedUserPrivilegesAsync(list, user).ConfigureAwait(false);
          }
        }
      }
      // The removed group's own privilege entry, if the snapshot has one, is deleted by command.
      if (list.Any(x => x.UserOrUserGroup == userGroup))
      {
        await this.Repository.ExecuteCommandAsync(new RemoveUserGroupQueuePrivilegesCommand(this, userGroup), CancellationToken.None).ConfigureAwait(false);
      }
    }
  }
}
