/*
 * Models a workflow action as a repository item backed by an action data row, and exposes its flag
 * bits, scope, pre-action test rule and task type as properties. New actions come from the static
 * CreateAsync overloads, which build a row for a life cycle, an API task, a system event or a
 * system task list and pass it to RepositoryItemFactory. Property setters raise change
 * notifications. Modifications that reach OnModifiedExistingItemOverrideAsync are queued on the
 * repository as UpdateActionCommand instances, which OnRevertedToLastSaved can withdraw again.
 * After a repository save, the database IDs stored in the row are remapped. The class also
 * supplies copy, diff, validation and configuration-report behaviour.
 */
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using DatabaseFlags = Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Configuration.Repository.Items
{
    using IActionOrRule = Interfaces.IActionOrRule;
    /// <summary>
    /// Registered as the Action repository item type. The generic base works on the action data row
    /// through the column names and accessor delegates that the constructor passes to it.
    /// </summary>
    [RepositoryItem(RepositoryItemType.Action)]
    public class WFAction : WFActionOrRule<action>, IConfigReportItem
    {
        /// <summary>
        /// Set only in InitializeAsync, from the ContentTypeWasCalculated bit of flags2 at load
        /// time. Later writes to flags2 do not change it, so it reflects the row as it was loaded.
        /// </summary>
        private bool _contentTypeWasCalculated;

        /// <summary>
        /// Because the Obsolete attribute is marked as an error, any direct call to this
        /// constructor fails to compile, so creation has to go through
        /// RepositoryItemFactory.CreateAsync, as CreateFromDataObjectAsync does. The static
        /// accessor delegates declared near the end of the class let the base class read and write
        /// the ID and the name without knowing the row type.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WFAction(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(
            repository,
            itemType,
            itemData,
            action.Columns.ACTIONNUM,
            action.Columns.ACTIONNAME,
            fnGetID,
            fnSetID,
            fnGetName,
            fnSetName)
        {
        }

        #region Properties

        /// <summary>
        /// The task type is stored as a GUID string in addintypeid. A row whose string cannot be
        /// parsed makes this getter throw.
        /// </summary>
        public Guid ActionTypeID => new Guid(dataObject.addintypeid);

        public override Guid TaskTypeID => ActionTypeID;

        /// <summary>
        /// Every flag property here reads and writes a single bit of the shared flags field, so
        /// setting one property leaves the other bits unchanged.
        /// </summary>
        public bool IsBreakPointEnabled
        {
            get => FlagUtility.IsFlagSet(dataObject.flags, DatabaseFlags.ActionFlags.BreakPointEnabled);
            set => SetDataObjectFlagsProperty(
                dataObject.flags,
                DatabaseFlags.ActionFlags.BreakPointEnabled,
                value,
                v => dataObject.flags = v,
                BindingEventArgs.IsBreakPointEnabled);
        }

        public override bool LogExecution
        {
            get => FlagUtility.IsFlagSet(dataObject.flags, DatabaseFlags.ActionFlags.LogExecution);
            set => SetDataObjectFlagsProperty(
                dataObject.flags,
                DatabaseFlags.ActionFlags.LogExecution,
                value,
                v => dataObject.flags = v,
                BindingEventArgs.LogExecution);
        }

        /// <summary>
        /// This is a synchronous lookup that takes the first child under the PreActionTest
        /// relationship key. It returns null when no rule is attached.
        /// </summary>
        public WFRule? PreActionTestRule => Repository.RelationshipManager.GetChildren<WFRule>(this, RelationshipKeys.Workflow.Action.PreActionTest).FirstOrDefault();

        public async Task<WFRule?> GetPreActionTestRuleAsync(CancellationToken cancellation = default) => (await Repository.RelationshipManager.GetChildrenAsync<WFRule>(this, RelationshipKeys.Workflow.Action.PreActionTest, cancellation).ConfigureAwait(false)).FirstOrDefault();

        /// <summary>
        /// Scope values greater than zero, or at or below -1000000, are treated as a life cycle
        /// database ID. The values 0, -1 and -2 give ItemID.None; for example, an action created
        /// for a system event has scope -1 and therefore no life cycle ID.
        /// </summary>
        public override ItemID LifeCycleID => dataObject.scope <= -1000000 || dataObject.scope > 0
            ? Utility.GetPropertyAsItemID(RepositoryItemType.LifeCycle, dataObject.scope)
            : ItemID.None;

        /// <summary>
        /// A disabled action makes ValidateOverrideAsync report a single issue and skip validation
        /// of the task configuration.
        /// </summary>
        public override bool IsDisabled
        {
            get => FlagUtility.IsFlagSet(dataObject.flags, DatabaseFlags.ActionFlags.DisableAction);
            set
            {
                // OnIsDisabledChanged runs only when SetDataObjectFlagsProperty returns true,
                // unlike the other flag setters, which ignore that result.
                if (SetDataObjectFlagsProperty(
                    dataObject.flags,
                    DatabaseFlags.ActionFlags.DisableAction,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.IsDisabled))
                {
                    OnIsDisabledChanged();
                }
            }
        }

        /// <summary>
        /// The delegates let RepositoryUtils read flags2 and the stored content type lazily and
        /// call EnsureContentTypeSetAsync with updateDBIfChanging set to false. As a result,
        /// computing the content type never queues a database update from here.
        /// </summary>
        public override Task<WorkItemType> GetContentTypeAsync() => RepositoryUtils.GetWFContentTypeAsync(
            this,
            () => dataObject.flags2,
            () => (WorkItemType)dataObject.wfcontenttype,
            o => EnsureContentTypeSetAsync(o, false, CancellationToken.None),
            (long)ActionFlags2.ContentTypeWasCalculated);

        /// <summary>
        /// This reads the content-type flag from flags2, as GetContentTypeAsync does; both pass
        /// the same ActionFlags2 bit.
        /// </summary>
        public override Task<WorkItemType> GetContentTypeAsyncDoNotConvertLegacyAsync() => RepositoryUtils.GetWFContentTypeAsyncDoNotConvertLegacyAsync(
            this,
            () => dataObject.flags2,
            () => (WorkItemType)dataObject.wfcontenttype,
            o => EnsureContentTypeSetAsync(o, false, CancellationToken.None),
            (long)ActionFlags2.ContentTypeWasCalculated);

        /// <summary>
        /// This exposes the value cached at initialization, not the current flags2 bit.
        /// </summary>
        public bool ContentTypeWasCalculated =>_contentTypeWasCalculated;

        /// <summary>
        /// SetPreActionTestAsync fires this event after it replaces the rule relationship.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<EventArgs> PreActionTestRuleAddedOrRemovedEvent => GetEventManager<EventArgs>(EventTypes.PreActionTestRuleAddedOrRemoved);

        public override long ConfiguredWithVersion => dataObject.configversion;

        /// <summary>
        /// The API task ID is derived from the scope type together with subscope. CreateAsync for a
        /// WFApiTask stores scope -2 and the API task's database ID in subscope.
        /// </summary>
        public override ItemID ApiTaskID => RepositoryUtils.GetApiTaskIdFromScope(ScopeType, dataObject.subscope);

        /// <summary>
        /// Maps scope 0 to LifeCycle, -1 to DocumentType and -2 to LifecycleTask. Any other value,
        /// including a positive life cycle ID, maps to the remaining scope type.
        /// </summary>
        public WFScopeType ScopeType => dataObject.scope == 0
            ? WFScopeType.LifeCycle
            : dataObject.scope == -1
                ? WFScopeType.DocumentType
                : dataObject.scope == -2
                    ? WFScopeType.LifecycleTask
                    : WFScopeType.OnBase;

        #endregion Properties

        protected internal override Task InitializeAsync(CancellationToken cancellation)
        {
            // The field becomes true when the ContentTypeWasCalculated bit is clear in the loaded
            // row, and false when the bit is set.
            _contentTypeWasCalculated = !dataObject.flags2.IsFlagSet(ActionFlags2.ContentTypeWasCalculated);

            return base.InitializeAsync(cancellation);
        }

        #region Methods

        /// <summary>
        /// The public overload always builds a new task configuration. CopyAsync calls the
        /// protected overload with false, because it supplies its own cloned configuration
        /// immediately afterwards.
        /// </summary>
        public override Task SetTaskTypeIDAsync(Guid id, RepositoryPath? path = null) => SetTaskTypeIDAsync(id, path, true);

        // Nullable required to match with base
        protected override async Task SetTaskTypeIDAsync(Guid id, RepositoryPath? path = null, bool createNewTaskConfiguration = true)
        {
            // Setting the type the action already has is a no-op, so no events fire and the
            // configuration is not recreated.
            if (TaskTypeID != id)
            {
                // OnBeforeModified is called before addintypeid changes, so any listener sees the
                // old type. The change notifications follow only after the new configuration, if
                // any, has been created.
                OnBeforeModified(BindingEventArgs.ActionTypeID.PropertyName);
                dataObject.addintypeid = id.ToString();
                if (createNewTaskConfiguration)
                {
                    await CreateTaskConfigurationAsync(true, path).ConfigureAwait(false);
                }
                OnPropertyChanged(RepositoryItemBindingEventArgs.IsDirty);
                OnPropertyChanged(BindingEventArgs.ActionTypeID);
                OnTaskTypeIDChanged();
            }
        }

        #endregion Methods

        #region Static Methods

        /// <summary>
        /// Returns every action item in the given repository.
        /// </summary>
        public static Task<RepositoryItemList<WFAction>> GetActionsAsync(Repository repository) => repository.GetAllItemsAsync<WFAction>(RepositoryItemType.Action);

        /// <summary>
        /// Resolves an ItemID to an action, returning null when the repository holds no matching
        /// action.
        /// </summary>
        public static Task<WFAction?> FromIDAsync(Configuration.Repository.Repository repository, ItemID id, CancellationToken cancellation) => repository.TryGetRepositoryItemAsync<WFAction>(id, cancellation);

        public static Task<ConfigurationContext?> CreateConfigurationContextAsync(RepositoryPath? path, CancellationToken cancellation) => WFActionOrRule<action>.CreateConfigurationContextAsync(path, cancellation);

        public static bool IsTaskTypeSupportedInCore(Guid id) => WFActionOrRule<action>.IsTaskTypeSupportedInCore(id);
        #endregion Static Methods

        #region New Methods

        /// <summary>
        /// The relationship and rulenum are kept in step: the old child link is removed first,
        /// rulenum is set to the new rule's database ID or to 0 for null, and the new link is
        /// added. Passing null therefore only clears the rule. The event and the modification
        /// notice come last, so their handlers see the final state.
        /// </summary>
        public async Task SetPreActionTestAsync(WFRule? rule, CancellationToken cancellation = default)
        {
            var oldValue = await GetPreActionTestRuleAsync();
            if (oldValue != null)
            {
                await Repository.RelationshipManager.RemoveChildAsync(this, oldValue, RelationshipKeys.Workflow.Action.PreActionTest, cancellation);
            }

            dataObject.rulenum = rule == null ? 0 : rule.DatabaseID;

            if (rule != null)
            {
                await Repository.RelationshipManager.TryAddChildAsync(this, rule, RelationshipKeys.Workflow.Action.PreActionTest, cancellation);
            }

            await PreActionTestRuleAddedOrRemovedEvent.FireEventAsync(this, EventArgs.Empty);
            await OnModifiedAsync(ChangeType.Unknown, nameof(PreActionTestRule), cancellation);
        }

        /// <summary>
        /// The incoming content type is written only while the ContentTypeWasCalculated bit is
        /// clear, and the bit is set at the same time. A value that has already been calculated is
        /// therefore never overwritten. An UpdateActionCommand is queued only when
        /// updateDBIfChanging is true and the cached field is true. Every call in this class passes
        /// false.
        /// </summary>
        internal Task EnsureContentTypeSetAsync(WorkItemType contentType, bool updateDBIfChanging, CancellationToken cancellation)
        {
            if (!dataObject.flags2.IsFlagSet(ActionFlags2.ContentTypeWasCalculated))
            {
                dataObject.wfcontenttype = (int)contentType;
                dataObject.flags2 = dataObject.flags2.SetFlag(ActionFlags2.ContentTypeWasCalculated, true);
            }

            if (updateDBIfChanging && ContentTypeWasCalculated)
            {
                return Repository.ExecuteCommandAsync(new UpdateActionCommand(this), cancellation);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Only parent task lists whose life cycle equals this action's life cycle receive the new
        /// action. In those lists, the new action is added and then moved to the position just
        /// after this one; for example, if this action sits at index 2, the new action is sequenced
        /// to index 3. Lists where GetTaskIndexAsync returns a negative position are skipped.
        /// </summary>
        public async Task<WFAction> CreateNewActionAfterThisAsync(string suggestedName, CancellationToken cancellation)
        {
            var parentTaskLists = (await GetParentsAsync<WFTaskList>(cancellation, RepositoryItemType.TaskList)).ToArray();
            if (parentTaskLists.Any())
            {
                var lifeCycle = await GetLifeCycleAsync(cancellation);
                // CreateUniqueNameAsync checks the suggested name against the life cycle, so the
                // new action does not reuse a name already present there.
                var name = await CreateUniqueNameAsync(Repository, lifeCycle, suggestedName, true, cancellation);
                var addCmd = await AddActionCommand.CreateAsync(lifeCycle, name, cancellation: cancellation);

                await Repository.ExecuteCommandAsync(addCmd, cancellation).ConfigureAwait(false);

                foreach (var parentTaskList in parentTaskLists)
                {
                    if (await parentTaskList.GetLifeCycleAsync(cancellation) == lifeCycle)
                    {
                        var pos = await parentTaskList.GetTaskIndexAsync(this, cancellation);
                        if (pos >= 0)
                        {
                            //Insert the new action in the same tasklist just below the current one
                            var addActionToTaskListCommand = new AddActionToTaskListCommand(parentTaskList, addCmd.Action, true);
                            await Repository.ExecuteCommandAsync(addActionToTaskListCommand, cancellation).ConfigureAwait(false);

                            var updateCommand = new UpdateTaskListTasksSequenceCommand(parentTaskList, addCmd.Action, pos + 1, false);
                            await Repository.ExecuteCommandAsync(updateCommand, cancellation).ConfigureAwait(false);
                        }
                    }
                }

                return addCmd.Action;
            }

            return null;
        }

        #endregion New Methods

        #region Overrides
        /// <summary>
        /// Scope is the life cycle's database ID and subscope is 0. The content type is copied only
        /// for a Unity life cycle and is 0 otherwise.
        /// </summary>
        internal static async Task<WFAction> CreateAsync(Repository repository, WFLifeCycle lifeCycle, string name, CancellationToken cancellation)
        {
            var dataObject = CreateDataObject(repository, name, lifeCycle.DatabaseID, 0, lifeCycle.IsUnity ? (int)lifeCycle.ContentType : 0);

            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        /// <summary>
        /// Scope -2 marks a life-cycle-task scope. Subscope holds the API task's database ID, and
        /// the API task's content type is always copied.
        /// </summary>
        internal static async Task<WFAction> CreateAsync(Repository repository, WFApiTask apiTask, string name, CancellationToken cancellation)
        {
            var dataObject = CreateDataObject(repository, name, -2, apiTask.DatabaseID, (int)apiTask.ContentType);

            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        /// <summary>
        /// Only system events are accepted; any other event throws before a row is built. The row
        /// then gets scope -1 with the event's ID as subscope, along with the event's stored
        /// content type.
        /// </summary>
        internal static async Task<WFAction> CreateAsync(Configuration.Repository.Repository repository, WFEvent systemEvent, string name, CancellationToken cancellation)
        {
            if (systemEvent.IsSystemEvent == false)
            {
                throw new Exception($"Event {systemEvent} is not a system event");
            }

            var dataObject = CreateDataObject(
                repository,
                name,
                systemEvent.IsSystemEvent ? -1 : systemEvent.LifeCycleID.DatabaseID,
                systemEvent.IsSystemEvent ? systemEvent.DatabaseID : 0,
                systemEvent.dataObject.wfcontenttype);

            var action = await CreateFromDataObjectAsync(repository, dataObject, cancellation);

            return action;
        }

        /// <summary>
        /// A system task list passes its own scope and subscope through unchanged. Its content type
        /// is used only when it is a Unity list.
        /// </summary>
        internal static async Task<WFAction> CreateAsync(Repository repository, WFTaskList systemTask, string name, CancellationToken cancellation)
        {
            if (systemTask.IsSystemTask == false)
            {
                throw new Exception($"Task list {systemTask} is not a system task");
            }

            var isUnity = await systemTask.IsUnityAsync();
            var contentType = await systemTask.GetContentTypeAsync();
            var dataObject = CreateDataObject(
                repository,
                name,
                systemTask.dataObject.scope,
                systemTask.dataObject.subscope,
                isUnity ? (int)contentType : 0);

            var action = await CreateFromDataObjectAsync(repository, dataObject, cancellation);

            return action;
        }

        /// <summary>
        /// Every new row gets a freshly allocated action ID and the Retry action type as its
        /// default. ContentTypeWasCalculated is preset, so EnsureContentTypeSetAsync will not
        /// overwrite the content type chosen by the caller.
        /// </summary>
        static action CreateDataObject(Repository repository, string name, long scope, long subScope, long wfcontenttype)
        {
            var dataObject = new action()
            {
                actionnum = repository.AllocateNewID(RepositoryItemType.Action),
                actionname = name,
                addintypeid = WorkflowUtils.GetActionTypeID(ActionType.Retry).ToString(),
                scope = scope,
                subscope = subScope,
                wfcontenttype = wfcontenttype,
                flags2 = (long)ActionFlags2.ContentTypeWasCalculated //This is a new action so we don't need to calculate the content type again
            };

            return dataObject;
        }

        /// <summary>
        /// The row is stored under an empty key, and an empty Configuration element is added,
        /// before the factory builds the item. The item is added to the repository before OnCreated
        /// runs.
        /// </summary>
        static async Task<WFAction> CreateFromDataObjectAsync(Repository repository, action dataObject, CancellationToken cancellation)
        {
            var repositoryData = new RepositoryItemData();
            repositoryData.AddDataObject(dataObject, "");
            repositoryData.AddElement("Configuration", new Element());
            var action = await RepositoryItemFactory.CreateAsync<WFAction>(repository, RepositoryItemType.Action, repositoryData, cancellation);
            await repository.AddRepositoryItemAsync(action);
            action.OnCreated();

            return action;
        }


        /// <summary>
        /// The copy context keeps track of originals that have already been copied. If this action
        /// was copied earlier in the same operation, that copy is returned instead of creating a
        /// second one. The new action is registered in the context before its configuration is
        /// copied, so any reference back to this action during the copy resolves to the existing
        /// copy.
        /// </summary>
        protected override async Task<IActionOrRule> CopyAsync(TargetScope targetScope, string name, bool copyLifeCycleScopedItems, CopyContext context)
        {
            if (context.TryGetNewItem(this, out IActionOrRule? copy)) 
                return copy;

            var addCommand = await AddActionCommand.CreateAsync(targetScope.Item, name);

            await Repository.ExecuteCommandAsync(addCommand).ConfigureAwait(false);
            var theAction = addCommand.Action;

            await context.AddAsync(this, addCommand.Action);

            // Only the disabled, breakpoint and log-execution flags are carried over explicitly.
            // The name comes from the caller and the scope comes from targetScope.
            theAction.IsDisabled = IsDisabled;
            theAction.IsBreakPointEnabled = IsBreakPointEnabled;
            theAction.LogExecution = LogExecution;

            await InternalCopyDocumentationToAsync(theAction).ConfigureAwait(false);

            await theAction.SetTaskTypeIDAsync(TaskTypeID, null, false).ConfigureAwait(false);

            //Create another copy of the configuration since if we pass the same copy it will try and associate the items with 
            //the new task
            var thisConfiguraton = await GetConfigurationAsync().ConfigureAwait(false);

            //The serializer creates a new instance but we want to retain the ID to preserve the default title in ad hoc tasks
            var taskConfigurationElement = (Element)((TaskConfigurationImpl)thisConfiguraton).ToElement().Clone();
            await SetNewAdHocPortfolioRelationIDAsync(taskConfigurationElement).ConfigureAwait(false);
            await theAction.CreateTaskConfigurationAsync(true, null, taskConfigurationElement)
                           .ConfigureAwait(false);

            // Items scoped to the life cycle are remapped in the copied configuration only when
            // the caller asks for it.
            if (copyLifeCycleScopedItems)
            {
                await theAction.UpdateCopiedTaskConfigurationAsync(context).ConfigureAwait(false);
            }

            // For a Unity target, a legacy related configuration is converted to a portfolio one.
            // For a non-Unity target, a portfolio related configuration throws, because only the
            // legacy-to-portfolio direction is handled.
            if (thisConfiguraton.RelatedConfiguration != null)
            {
                if (await targetScope.IsUnityAsync())
                {
                    //Converting a legacy related configuration to a portfolio related configuration
                    if (thisConfiguraton.RelatedConfiguration is not IPortfolioTaskConfiguration)
                    {
                        var config = await theAction.GetConfigurationAsync().ConfigureAwait(false);
                        config.RelatedConfiguration = await ConvertToPortfolioTaskConfigurationAsync(thisConfiguraton.RelatedConfiguration).ConfigureAwait(false);
                    }
                }
                else
                {
                    if (thisConfiguraton.RelatedConfiguration is IPortfolioTaskConfiguration)
                    {
                        //This should only occur when you are trying to copy a unity action into a legacy work class
                        throw new Exception("Conversion to legacy related task configuration is not supported");
                    }
                }
            }

            return theAction;
        }

        /// <summary>
        /// The only child reported for diffing is the pre-action test rule, grouped under
        /// Action_RuleTest. The list is empty when no rule is set.
        /// </summary>
        protected internal override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
        {
            var items = new List<DiffRepositoryChildItem>();
            
            var ruleTest = await GetPreActionTestRuleAsync(cancellation);
            if (ruleTest != null)
            {
                items.Add(new DiffRepositoryChildItem(ruleTest, DiffGroupKey.Action_RuleTest));
            }

            return items;
        }

        /// <summary>
        /// When scope and subscope resolve to ItemID.None, this returns ScopedToIdList.Empty rather
        /// than a list holding None.
        /// </summary>
        public override Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            var result = RepositoryUtils.GetWFScopedUnderID(dataObject.scope, dataObject.subscope);
            if (result == ItemID.None)
            {
                return Task.FromResult(ScopedToIdList.Empty);
            }

            return Task.FromResult(new ScopedToIdList(result));
        }

        public override Task<RepositoryItem?> GetScopedUnderAsync(CancellationToken cancellation = default)
        {
            return RepositoryUtils.GetWFScopedUnderAsync(Repository, dataObject.scope, dataObject.subscope, cancellation);
        }

        /// <summary>
        /// After a save, the stored IDs are remapped to their updated database values. The scope is
        /// remapped before the subscope because the subscope lookup is given the already-updated
        /// scope. The configversion field is then reset to 0.
        /// </summary>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            await base.OnRepositorySavedOverrideAsync(postSaveCtx);

            dataObject.scope = await GetUpdatedDatabaseIDAsync(RepositoryItemType.LifeCycle, dataObject.scope);
            dataObject.rulenum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.Rule, dataObject.rulenum);
            dataObject.subscope = await RepositoryUtils.GetUpdatedDatabaseIDForWFSubScopeAsync(Repository, dataObject.scope, dataObject.subscope, CancellationToken.None);

            dataObject.configversion = 0;
        }

        #endregion Overrides

        #region Commands

        protected override async Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string? propertyName, CancellationToken cancellation)
        {
            //We need to call EnsureContentTypeSetAsync here when our modified event is fired to make sure the
            //wfcontenttype is set for this action before we send it to stud db.
            await EnsureContentTypeSetAsync(await GetContentTypeAsyncDoNotConvertLegacyAsync(), false, cancellation).ConfigureAwait(false);

            // The update command is queued after the content type has been settled, so the queued
            // command reads the updated content type and flags2.
            await Repository.ExecuteCommandAsync(new UpdateActionCommand(this), cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Only the first life cycle ID is used, and an empty list searches with a null life cycle.
        /// The name counts as in use when there is any match and either no ignoreItem was given or
        /// at least one match has a different ID. For example, if the only match is ignoreItem
        /// itself the result is false, while two matches, one of them ignoreItem, give true.
        /// </summary>
        public static async Task<bool> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> lifeCycleIDList, RepositoryItem? ignoreItem, string name, CancellationToken cancellation)
        {
            var lifeCycleID = lifeCycleIDList.Any()
                ? lifeCycleIDList.First()
                : null;

            var items = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.Action, lifeCycleID, cancellation);

            return items.Length != 0 && (ignoreItem == null || items.Any(o => o.ID != ignoreItem.ID));
        }
        #endregion Commands

        #region Remove LifeCycle Checkout locking

        /// <summary>
        /// After a revert, the first queued UpdateActionCommand for this action is removed, so the
        /// reverted state is not written by a command built from the discarded edits. Any later
        /// command of that kind for the same action stays in the queue.
        /// </summary>
        protected override void OnRevertedToLastSaved()
        {
            base.OnRevertedToLastSaved();

            var cmdToRemove = Repository.Commands.OfType<UpdateActionCommand>().Where(o => o.Action == this).FirstOrDefault();

            if (cmdToRemove != null)
            {
                Repository.RemoveCommand(cmdToRemove);
            }
        }

        #endregion Remove LifeCycle Checkout locking

        #region Configuration Report
        public override TaskItemType TaskItemType => TaskItemType.Action;

        /// <summary>
        /// The report shows the repository item type as a localized string rather than the class
        /// name.
        /// </summary>
        string IConfigReportItem.ItemType => RepositoryItemType.ToLocalizedString();

        /// <summary>
        /// Report settings come from the shared task-configuration report logic in the base class.
        /// </summary>
        Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath? path, ConfigReportOptions options)
        {
            return GetTaskConfigReportSettingItemsAsync(path, options);
        }
        #endregion


        #region Egghead Methods

        /// <summary>
        /// These delegates are the column accessors handed to the base constructor. Because they
        /// are static, they are initialized before any instance is constructed.
        /// </summary>
        static readonly Func<action, long> fnGetID = o => o.actionnum;
        static readonly Action<action, long> fnSetID = (o, v) => o.actionnum = v;
        static readonly Func<action, string> fnGetName = o => o.actionname;
        static readonly Action<action, string?> fnSetName = (o, v) => o.actionname = v;

        static class EventTypes
        {
            /// <summary>
            /// The event ID is registered once, when this nested class is first initialized, and is
            /// shared by all actions.
            /// </summary>
            public static readonly int PreActionTestRuleAddedOrRemoved = RegisterRepositoryItemEvent();
        }

        /// <summary>
        /// These cached argument objects are built from property expressions, and the setters reuse
        /// them whenever they raise change notifications, so each notification is sent under its
        /// property's name.
        /// </summary>
        protected class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs ActionTypeID = PropertyHelper.CreateEventArg<WFAction, Guid>(o => o.ActionTypeID);
            public static readonly PropertyChangedEventArgs IsDisabled = PropertyHelper.CreateEventArg<WFAction, bool>(o => o.IsDisabled);
            public static readonly PropertyChangedEventArgs IsBreakPointEnabled = PropertyHelper.CreateEventArg<WFAction, bool>(o => o.IsBreakPointEnabled);
            public static readonly PropertyChangedEventArgs LogExecution = PropertyHelper.CreateEventArg<WFAction, bool>(o => o.LogExecution);
        }

        #endregion


        /// <summary>
        /// The only child item in the report is the pre-action test rule; an action without one
        /// reports no children.
        /// </summary>
        async Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation)
        {
            List<IConfigReportItem> childItems = new List<IConfigReportItem>();

            //check for pre-action role test
            var preActionTestRule = await GetPreActionTestRuleAsync(cancellation).ConfigureAwait(false);
            if (preActionTestRule != null)
            {
                childItems.Add(preActionTestRule);
            }

            return childItems;
        }

        /// <summary>
        /// A disabled action yields only the disabled issue, and its task configuration is not
        /// validated.
        /// </summary>
        protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            var result = new ValidationResultImpl();

            if (IsDisabled)
            {
                result.AddIssue(ValidationIssues.ActionIsDisabledIssue.Value);
            }
            else
            {
                result.AddFrom(await ValidateTaskConfigurationCoreAsync(settings, cancellation).ConfigureAwait(false));
            }

            return result;
        }

        /// <summary>
        /// Configuration change notices are dropped when the action has a life cycle that the
        /// current user has not checked out. When there is no life cycle, they go through.
        /// </summary>
        protected override void Configuration_BeforeChanged(object sender, EventArgs args)
        {
            if(LifeCycle != null && LifeCycle.IsCheckedOutByCurrentUser == false)
            {
                return;
            }
            OnBeforeModified(null);
        }

        /// <summary>
        /// Applies the same checkout rule as Configuration_BeforeChanged. OnModifiedAsync is
        /// started without being awaited, so this handler returns before the update command is
        /// queued, and any failure is not seen by the caller that raised the event.
        /// </summary>
        protected override void Configuration_Changed(object sender, TaskConfigurationChangedEventArgs args)
        {
            if (LifeCycle != null && LifeCycle.IsCheckedOutByCurrentUser == false)
            {
                return;
            }
            AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, null, CancellationToken.None));
        }
    }
}
