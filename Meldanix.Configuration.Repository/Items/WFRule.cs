/*
 * Models a workflow rule as a repository item backed by one ruletable row, whose ID and name are
 * the rulenum and rulename columns. The row's scope and subscope say what the rule hangs under:
 * scopes 0, -1 and -2 mark a system task, a system event and an API task, while LifeCycleID reads
 * positive scopes, or scopes at or below -1000000, as a life cycle. Each rule owns an on-true and
 * an on-false task list, reached through the relationship manager by their relationship keys.
 * Unsaved rules get both lists at initialization. The lists' database IDs are copied into
 * succactionlistnum and failactionlistnum after a save and before serialization. The row's flags
 * hold the disable, breakpoint and log-execution bits and a need-recalculate marker for the work
 * item content type, which EnsureContentTypeSetAsync clears once it stores a type. The static
 * CreateAsync overloads build a row for each scope kind and register the new item, and CopyAsync
 * clones a rule with its task lists and task configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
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
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Configuration.Repository.Interfaces;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using DatabaseFlags = Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Configuration.Repository.Items
{
    using IActionOrRule = Interfaces.IActionOrRule;
    [RepositoryItem(RepositoryItemType.Rule)]
    public class WFRule : WFActionOrRule<ruletable>, IConfigReportItem
    {
        #region Constructors

        /// <summary>
        /// Static accessors passed to the base constructor so the shared base code can get and set
        /// this row's rulenum and rulename columns; being static, one set of delegates serves every
        /// rule instance.
        /// </summary>
        private static readonly Func<ruletable, long> fnGetID = o => o.rulenum;
        private static readonly Action<ruletable, long> fnSetID = (o, v) => o.rulenum = v;
        private static readonly Func<ruletable, string> fnGetName = o => o.rulename;
        private static readonly Action<ruletable, string> fnSetName = (o, v) => o.rulename = v;

        /// <summary>
        /// Passing true makes any direct call a compile error, so rules are built through
        /// RepositoryItemFactory.CreateAsync, as CreateFromDataObjectAsync does.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WFRule(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, ruletable.Columns.RULENUM, ruletable.Columns.RULENAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Parses the addintypeid text column with the Guid constructor on every read, so a value
        /// that is not GUID text throws; CreateDataObject seeds it with the standard rule type and
        /// SetTaskTypeIDAsync rewrites it.
        /// </summary>
        public Guid RuleTypeID => new(dataObject.addintypeid);

        /// <summary>
        /// For a rule the task type is the rule type, so base task logic and RuleTypeID always
        /// agree.
        /// </summary>
        public override Guid TaskTypeID => RuleTypeID;

        /// <summary>
        /// Returns the first child stored under the on-true key, or null when none exists;
        /// InitializeAsync adds one for rules that are not yet saved.
        /// </summary>
        public async Task<WFTaskList> GetOnTrueTaskListAsync(CancellationToken cancellation = default)
        {
            return (await Repository.RelationshipManager
                                    .GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Rule.OnTrueTaskList, cancellation)
                                    .ConfigureAwait(false))
                .FirstOrDefault();
        }

        /// <summary>
        /// Same lookup as the on-true getter, under the on-false relationship key.
        /// </summary>
        public async Task<WFTaskList> GetOnFalseTaskListAsync(CancellationToken cancellation = default)
        {
            return (await Repository.RelationshipManager
                    .GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Rule.OnFalseTaskList, cancellation)
                    .ConfigureAwait(false))
                .FirstOrDefault();
        }

        /// <summary>
        /// Backed by the ENABLEBREAKBEFORECALC bit of the flags column; the setter hands
        /// SetDataObjectFlagsProperty the current flags, the bit, the new value, a write-back
        /// delegate and the event args to raise.
        /// </summary>
        public bool IsBreakPointEnabled
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, DatabaseFlags.RuleTableFlags.ENABLEBREAKBEFORECALC);
            }
            set
            {
                SetDataObjectFlagsProperty(dataObject.flags,
                                           DatabaseFlags.RuleTableFlags.ENABLEBREAKBEFORECALC,
                                           value,
                                           v => dataObject.flags = v,
                                           BindingEventArgs.IsBreakPointEnabled);
            }
        }

        /// <summary>
        /// Stored in the LOGEXECUTIONENABLED bit of the same flags column, through the same setter
        /// helper as the breakpoint bit.
        /// </summary>
        public override bool LogExecution
        {
            get => FlagUtility.IsFlagSet(dataObject.flags, DatabaseFlags.RuleTableFlags.LOGEXECUTIONENABLED);
            set
            {
                SetDataObjectFlagsProperty(dataObject.flags,
                                           DatabaseFlags.RuleTableFlags.LOGEXECUTIONENABLED,
                                           value,
                                           v => dataObject.flags = v,
                                           BindingEventArgs.LogExecution);
            }
        }

        public override ItemID LifeCycleID
        {
            get
            {
                // Only scopes above zero or at or below -1000000 are read as a life cycle: scope
                // 42 gives the life cycle ID 42, while 0, -1, -2 and every value between -999999
                // and -1 give ItemID.None.
                if (dataObject.scope <= -1000000L || dataObject.scope > 0L)
                {
                    return Utility.GetPropertyAsItemID(RepositoryItemType.LifeCycle, dataObject.scope);
                }

                return ItemID.None;
            }
        }

        public override bool IsDisabled
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, DatabaseFlags.RuleTableFlags.DISABLE);
            }
            set
            {
                // OnIsDisabledChanged runs only when the helper reports that the DISABLE bit
                // actually changed, so assigning the current value raises no extra notification.
                bool changed = SetDataObjectFlagsProperty(dataObject.flags, DatabaseFlags.RuleTableFlags.DISABLE, value, v => dataObject.flags = v, BindingEventArgs.IsDisabled);
                if (changed)
                {
                    OnIsDisabledChanged();
                }
            }
        }

        public override bool SupportCreatedAndLastModifiedInfo => true;

        public override Task<WorkItemType> GetContentTypeAsync()
        {
            // Hands the helper getters for the flags and the stored type, a callback that stores a
            // computed type without issuing an update command, and the NEED_RECALC bit, so it can
            // tell whether the stored wfcontenttype is current.
            return RepositoryUtils.GetWFContentTypeAsync(
                this,
                () => dataObject.flags,
                () => (WorkItemType)dataObject.wfcontenttype,
                o => EnsureContentTypeSetAsync(o, updateDBIfChanging: false, CancellationToken.None),
                (long)DatabaseFlags.RuleTableFlags.NEED_RECALC_WFCONTENTTYPE);
        }

        public override Task<WorkItemType> GetContentTypeAsyncDoNotConvertLegacyAsync()
        {
            // Same delegates and flag as GetContentTypeAsync; only the RepositoryUtils helper that
            // is called differs.
            return RepositoryUtils.GetWFContentTypeAsyncDoNotConvertLegacyAsync(
                this,
                () => dataObject.flags,
                () => (WorkItemType)dataObject.wfcontenttype,
                o => EnsureContentTypeSetAsync(o, updateDBIfChanging: false, CancellationToken.None),
                (long)DatabaseFlags.RuleTableFlags.NEED_RECALC_WFCONTENTTYPE);
        }

        /// <summary>
        /// Set once in InitializeAsync from whether the recalculate flag was already clear on load;
        /// EnsureContentTypeSetAsync uses it to decide whether it may issue an update command.
        /// </summary>
        public bool ContentTypeWasCalculated { get; private set; }

        public override long ConfiguredWithVersion => dataObject.configversion;

        /// <summary>
        /// Derived by RepositoryUtils from the scope kind and subscope; for API-task rules the
        /// subscope holds the API task's database ID, as set by the matching CreateAsync overload.
        /// </summary>
        public override ItemID ApiTaskID => RepositoryUtils.GetApiTaskIdFromScope(ScopeType, dataObject.subscope);

        public WFScopeType ScopeType
        {
            get
            {
                // Only the exact values 0, -1 and -2 pick a special scope; every other value,
                // including any positive life cycle ID, is reported as LifeCycle.
                if (dataObject.scope == 0L)
                {
                    return WFScopeType.SystemTask;
                }

                if (dataObject.scope == -1L)
                {
                    return WFScopeType.SystemEvent;
                }

                if (dataObject.scope == -2L)
                {
                    return WFScopeType.ApiTask;
                }

                return WFScopeType.LifeCycle;
            }
        }

        #endregion

        #region Overrides

        protected internal override async Task InitializeAsync(CancellationToken cancellation)
        {
            // Read before anything else runs, so the value reflects the row as loaded and not
            // later clearing by EnsureContentTypeSetAsync.
            ContentTypeWasCalculated = !FlagUtility.IsFlagSet(dataObject.flags, DatabaseFlags.RuleTableFlags.NEED_RECALC_WFCONTENTTYPE);

            // Add default TrueTaskList and FalseTaskList
            if (!ID.IsSaved)
            {
                Repository repo = Repository;
                // A list is created only when none exists under the key, so initializing again
                // does not attach a second on-true list; the new list is added under the same key
                // the getters read.
                if (!(await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Rule.OnTrueTaskList, cancellation)).HasItems())
                {
                    var trueTaskList = await WFTaskList.CreateRuleOnTrueTaskListAsync(repo, this, cancellation);
                    await repo.RelationshipManager.AddChildAsync(this, trueTaskList, RelationshipKeys.Workflow.Rule.OnTrueTaskList, cancellation);
                }

                // Same check-then-create step for the on-false list.
                if (!(await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Rule.OnFalseTaskList, cancellation)).HasItems())
                {
                    var falseTaskList = await WFTaskList.CreateRuleOnFalseTaskListAsync(repo, this, cancellation);
                    await repo.RelationshipManager.AddChildAsync(this, falseTaskList, RelationshipKeys.Workflow.Rule.OnFalseTaskList, cancellation);
                }
            }

            // The base initialization runs only after both default task lists are attached.
            await base.InitializeAsync(cancellation);
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            await base.OnRepositorySavedOverrideAsync(postSaveCtx);

            // Scope is remapped first because the subscope helper below receives the updated scope
            // value.
            dataObject.scope = await GetUpdatedDatabaseIDAsync(RepositoryItemType.LifeCycle, dataObject.scope);

            dataObject.subscope =
                await RepositoryUtils.GetUpdatedDatabaseIDForWFSubScopeAsync(Repository, dataObject.scope, dataObject.subscope);

            // Each task list updates its own IDs before its DatabaseID is read, so the row stores
            // the post-save value, or 0 when the list is missing.
            WFTaskList trueTaskList = await GetOnTrueTaskListAsync();
            if (trueTaskList != null)
            {
                await trueTaskList.UpdateDatabaseIDsAsync(postSaveCtx);
            }
            dataObject.succactionlistnum = trueTaskList?.DatabaseID ?? 0;

            WFTaskList falseTaskList = await GetOnFalseTaskListAsync();
            if (falseTaskList != null)
            {
                await falseTaskList.UpdateDatabaseIDsAsync(postSaveCtx);
            }
            dataObject.failactionlistnum = falseTaskList?.DatabaseID ?? 0;

            // Resetting configversion makes ConfiguredWithVersion report 0 after every save.
            dataObject.configversion = 0;
        }

        protected override async Task OnModifiedExistingItemOverrideAsync(ChangeType changeType,
                                                                          string propertyName,
                                                                          CancellationToken cancellation)
        {
            // EnsureContentTypeSetAsync may update work item type here, so it needs run before creating command
            // This ensures we are not storing out of date Work Item Type
            // Using GetContentTypeAsyncDoNotConvertLegacyAsync instead of GetContentTypeAsync to ensure we aren't synching with configuration while updating
            // The convert legacy Work Item Type will be handled by the EnsureContentTypeSetAsync
            await EnsureContentTypeSetAsync(await GetContentTypeAsyncDoNotConvertLegacyAsync(), updateDBIfChanging: false, cancellation: cancellation).ConfigureAwait(false);

            // This is the pending command that OnRevertedToLastSaved later searches for in
            // Repository.Commands and removes.
            await Repository.ExecuteCommandAsync(new UpdateRuleCommand(this), cancellation).ConfigureAwait(false);
        }

        public static async Task<bool> IsNameInUseAsync(
            Repository repository,
            IEnumerable<ItemID> lifeCycleIDList,
            RepositoryItem ignoreItem,
            string name,
            CancellationToken cancellation)
        {
            // Only the first life cycle ID is used as the lookup scope; an empty list passes a
            // null scope.
            var scopeID = lifeCycleIDList.Any() ? lifeCycleIDList.First() : null;
            RepositoryItem[] nameMatches =
                await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.Rule, scopeID, cancellation);

            // False when nothing matches; true on any match when there is no item to ignore;
            // otherwise true only if some match has a different ID. For example, checking a rule's
            // own unchanged name finds only itself and returns false.
            return nameMatches.Length > 0 && (ignoreItem == null || nameMatches.Any(o => o.ID != ignoreItem.ID));
        }

        protected override void OnRevertedToLastSaved()
        {
            base.OnRevertedToLastSaved();

            // Removes the first UpdateRuleCommand that targets this rule, so no pending update
            // remains for state that was just reverted.
            var updateCommand = Repository.Commands.OfType<UpdateRuleCommand>().Where(o => o.Rule == this).FirstOrDefault();
            if (updateCommand != null)
            {
                Repository.RemoveCommand(updateCommand);
            }
        }

        protected internal override async Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            await base.OnBeforeSerializeAsync(cancellation);

            // If the content type is still flagged, it is resolved and stored and the bit is
            // cleared, so the serialized row carries a concrete type and no recalculate marker.
            if (FlagUtility.IsFlagSet(dataObject.flags, DatabaseFlags.RuleTableFlags.NEED_RECALC_WFCONTENTTYPE))
            {
                dataObject.wfcontenttype = (long)await GetContentTypeAsync();
                dataObject.flags &= ~(long)DatabaseFlags.RuleTableFlags.NEED_RECALC_WFCONTENTTYPE;
            }

            // Unlike the post-save step, a missing list leaves the previous column value in place
            // instead of writing 0.
            WFTaskList trueTaskList = await GetOnTrueTaskListAsync(cancellation);
            if (trueTaskList != null)
            {
                dataObject.succactionlistnum = trueTaskList.DatabaseID;
            }

            WFTaskList falseTaskList = await GetOnFalseTaskListAsync(cancellation);
            if (falseTaskList != null)
            {
                dataObject.failactionlistnum = falseTaskList.DatabaseID;
            }
        }

        protected internal override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
        {
            // Each existing task list is tagged with its own group key, so on-true and on-false
            // lists are compared separately; the result is empty when neither exists.
            var list = new List<DiffRepositoryChildItem>();

            var onTrueTaskList = await GetOnTrueTaskListAsync(cancellation);
            if (onTrueTaskList != null)
            {
                list.Add(new DiffRepositoryChildItem(onTrueTaskList, DiffGroupKey.Rule_OnTrue));
            }

            var onFalseTaskList = await GetOnFalseTaskListAsync(cancellation);
            if (onFalseTaskList != null)
            {
                list.Add(new DiffRepositoryChildItem(onFalseTaskList, DiffGroupKey.Rule_OnFalse));
            }

            return list;
        }

        public override Task SetTaskTypeIDAsync(Guid id, RepositoryPath path = null)
        {
            // The public overload always builds a fresh task configuration; CopyAsync calls the
            // protected overload with false and supplies a cloned one.
            return SetTaskTypeIDAsync(id, path, createNewTaskConfiguration: true);
        }

        protected override async Task SetTaskTypeIDAsync(Guid id, RepositoryPath path = null, bool createNewTaskConfiguration = true)
        {
            // Assigning the current type ID does nothing, so no dirty or change notifications are
            // raised.
            if (TaskTypeID != id)
            {
                // The before-modified notice is raised while addintypeid still holds the old type.
                OnBeforeModified(BindingEventArgs.RuleTypeID.PropertyName);
                dataObject.addintypeid = id.ToString();

                if (createNewTaskConfiguration)
                {
                    // Builds a configuration for the new type before listeners are told of the
                    // change.
                    await CreateTaskConfigurationAsync(true, path).ConfigureAwait(false);
                }

                OnPropertyChanged(RepositoryItemBindingEventArgs.IsDirty);
                OnPropertyChanged(BindingEventArgs.RuleTypeID);
                OnTaskTypeIDChanged();
            }
        }

        #endregion

        #region Static Methods

        public static Task<RepositoryItemList<WFRule>> GetRulesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WFRule>(RepositoryItemType.Rule);
        }

        /// <summary>
        /// Looks the rule up by item ID and casts it to WFRule through the repository's try-get
        /// call.
        /// </summary>
        public static Task<WFRule> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<WFRule>(id, cancellation);
        }

        internal static async Task<WFRule> CreateAsync(Repository repository, WFLifeCycle lifeCycle, string name, CancellationToken cancellation)
        {
            // Life cycle rules store the life cycle's database ID as scope and 0 as subscope; the
            // content type is copied only for unity life cycles, otherwise 0 is stored and left to
            // the recalculate flag.
            ruletable obj = CreateDataObject(
                repository,
                name,
                scope: lifeCycle.DatabaseID,
                subScope: 0,
                wfcontenttype: lifeCycle.IsUnity
                    ? (long)lifeCycle.ContentType
                    : 0);

            return await CreateFromDataObjectAsync(repository, obj, cancellation);
        }

        internal static async Task<WFRule> CreateAsync(
            Repository repository,
            WFApiTask apiTask,
            string name,
            CancellationToken cancellation)
        {
            // API-task rules use scope -2 with the API task's database ID as subscope and always
            // copy its content type.
            ruletable obj = CreateDataObject(
                repository,
                name,
                scope: -2L,
                subScope: apiTask.DatabaseID,
                wfcontenttype: (long)apiTask.ContentType);

            return await CreateFromDataObjectAsync(repository, obj, cancellation);
        }

        internal static async Task<WFRule> CreateAsync(Repository repository, WFEvent systemEvent, string name, CancellationToken cancellation)
        {
            // Throws before any row or ID is allocated when the event is not a system event.
            if (!systemEvent.IsSystemEvent)
            {
                throw new Exception($"Event {systemEvent} is not a system event");
            }

            // System-event rules use scope -1, the event's database ID as subscope, and the
            // content type copied straight from the event's row.
            ruletable obj = CreateDataObject(
                repository,
                name,
                scope: -1L,
                subScope: systemEvent.DatabaseID,
                wfcontenttype: systemEvent.dataObject.wfcontenttype);

            return await CreateFromDataObjectAsync(repository, obj, cancellation);
        }

        internal static async Task<WFRule> CreateAsync(Repository repository, WFTaskList systemTask, string name, CancellationToken cancellation)
        {
            if (!systemTask.IsSystemTask)
            {
                throw new Exception($"Task list {systemTask} is not a system task");
            }

            // Both values are awaited even for non-unity tasks, where the content type is then
            // discarded in favour of 0.
            bool isUnity = await systemTask.IsUnityAsync(default);
            WorkItemType contentType = await systemTask.GetContentTypeAsync();

            ruletable obj = CreateDataObject(
                repository,
                name,
                scope: 0,
                subScope: systemTask.DatabaseID,
                wfcontenttype: isUnity
                    ? (long)contentType
                    : 0);

            return await CreateFromDataObjectAsync(repository, obj, cancellation);
        }

        /// <summary>
        /// May be a Lifecycle id or a child system event, task scope id
        /// </summary>
        private static ruletable CreateDataObject(
            Repository repository,
            string name,
            long scope,
            long subScope,
            long wfcontenttype)
        {
            // Every new row gets a freshly allocated rulenum and the standard rule type, and has
            // only the recalculate bit set, so disable, breakpoint and logging start off and the
            // content type is recomputed on first request.
            var obj = new ruletable
            {
                rulenum = repository.AllocateNewID(RepositoryItemType.Rule),
                rulename = name,
                addintypeid = WorkflowUtils.GetRuleTypeID(RuleType.Standard).ToString(),
                scope = scope,
                subscope = subScope,
                wfcontenttype = wfcontenttype,
                flags = (long)DatabaseFlags.RuleTableFlags.NEED_RECALC_WFCONTENTTYPE,
            };

            return obj;
        }

        private static async Task<WFRule> CreateFromDataObjectAsync(Repository repository, ruletable dataObject, CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            // The item data holds the row under an empty key plus an empty Configuration element
            // for the task configuration.
            itemData.AddDataObject(dataObject, "");
            itemData.AddElement("Configuration", new Element());

            var rule = await RepositoryItemFactory.CreateAsync<WFRule>(repository, RepositoryItemType.Rule, itemData, cancellation);
            // OnCreated runs on the new item before the repository's AddRepositoryItemAsync
            // registers it.
            rule.OnCreated();
            await repository.AddRepositoryItemAsync(rule);
            return rule;
        }

        #endregion

        #region Copy

        protected override async Task<IActionOrRule> CopyAsync(
            TargetScope targetScope,
            string name,
            bool copyLifeCycleScopedItems,
            CopyContext context)
        {
            // The copy context keeps the copies already made, so a rule reached twice during one
            // copy returns the same new rule instead of a duplicate.
            if (context.TryGetNewItem<IActionOrRule>(this, out IActionOrRule existing))
            {
                return existing;
            }

            // The new rule is created by executing an AddRuleCommand in the target scope; its task
            // lists are then fetched and filled rather than created here.
            var addCommand = await AddRuleCommand.CreateAsync(targetScope.Item, name);
            await Repository.ExecuteCommandAsync(addCommand).ConfigureAwait(false);

            WFRule theRule = addCommand.Rule;

            // The old-to-new mapping is recorded before the task lists are copied, so lookups made
            // through the context while copying find this rule.
            await context.AddAsync(this, addCommand.Rule);

            // Deal with possible task Lists
            WFTaskList onTrue = await GetOnTrueTaskListAsync();
            if (onTrue != null)
            {
                WFTaskList addOnTrue = await addCommand.Rule.GetOnTrueTaskListAsync();
                // Each source list is mapped to its counterpart before SetFromAsync copies its
                // contents across.
                await context.AddAsync(onTrue, addOnTrue);
                await addOnTrue.SetFromAsync(onTrue).ConfigureAwait(false);
            }

            WFTaskList onFalse = await GetOnFalseTaskListAsync();
            if (onFalse != null)
            {
                WFTaskList addOnTrue = await addCommand.Rule.GetOnFalseTaskListAsync();
                await context.AddAsync(onFalse, addOnTrue);
                await addOnTrue.SetFromAsync(onFalse).ConfigureAwait(false);
            }

            // Flags are copied through the property setters, so the new rule raises its normal
            // change notifications.
            theRule.IsDisabled = IsDisabled;
            theRule.IsBreakPointEnabled = IsBreakPointEnabled;
            theRule.LogExecution = LogExecution;
            await InternalCopyDocumentationToAsync(theRule).ConfigureAwait(false);

            // The type is set without building a default configuration, because a clone of this
            // rule's configuration is supplied just below.
            await theRule.SetTaskTypeIDAsync(TaskTypeID, createNewTaskConfiguration: false).ConfigureAwait(false);
            ITaskConfiguration thisConfiguration = await GetConfigurationAsync().ConfigureAwait(false);
            var taskConfigurationElement = (Element)((TaskConfigurationImpl)thisConfiguration).ToElement().Clone();
            // The cloned element gets a new ad hoc portfolio relation ID before the new rule's
            // configuration is built from it.
            await SetNewAdHocPortfolioRelationIDAsync(taskConfigurationElement).ConfigureAwait(false);
            await theRule.CreateTaskConfigurationAsync(true, null, taskConfigurationElement).ConfigureAwait(false);

            if (copyLifeCycleScopedItems)
            {
                // Life-cycle-scoped references in the copied configuration are updated through the
                // context only when the caller asks for it.
                await theRule.UpdateCopiedTaskConfigurationAsync(context).ConfigureAwait(false);
            }

            if (thisConfiguration.RelatedConfiguration != null)
            {
                // For unity targets a non-portfolio related configuration is converted to a
                // portfolio one; for other targets a portfolio related configuration throws, after
                // the new rule has already been added by the command.
                if (await targetScope.IsUnityAsync())
                {
                    if (!(thisConfiguration.RelatedConfiguration is IPortfolioTaskConfiguration))
                    {
                        var taskConfiguration = await theRule.GetConfigurationAsync().ConfigureAwait(false);
                        taskConfiguration.RelatedConfiguration =
                            await ConvertToPortfolioTaskConfigurationAsync(thisConfiguration.RelatedConfiguration).ConfigureAwait(false);
                    }
                }
                else
                {
                    if (thisConfiguration.RelatedConfiguration is IPortfolioTaskConfiguration)
                    {
                        throw new Exception("Conversion to legacy related task configuration is not supported");
                    }
                }
            }

            return theRule;
        }

        #endregion

        internal Task EnsureContentTypeSetAsync(WorkItemType contentType, bool updateDBIfChanging, CancellationToken cancellation)
        {
            // The stored type is overwritten only while the recalculate flag is set; once cleared,
            // later calls leave wfcontenttype untouched.
            if (FlagUtility.IsFlagSet(dataObject.flags, DatabaseFlags.RuleTableFlags.NEED_RECALC_WFCONTENTTYPE))
            {
                dataObject.wfcontenttype = (long)contentType;
                dataObject.flags = FlagUtility.SetFlag(dataObject.flags, DatabaseFlags.RuleTableFlags.NEED_RECALC_WFCONTENTTYPE, false);
            }

            // An update command runs only if requested and the flag was already clear at load;
            // every call in this class passes false.
            if (updateDBIfChanging && ContentTypeWasCalculated)
            {
                return Repository.ExecuteCommandAsync(new UpdateRuleCommand(this), cancellation);
            }

            return Task.CompletedTask;
        }

        public override Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // RepositoryUtils collapses scope and subscope into one ID; ItemID.None yields an
            // empty list, any other ID a one-entry list, both as completed tasks.
            ItemID scopeID = RepositoryUtils.GetWFScopedUnderID(dataObject.scope, dataObject.subscope);

            return scopeID == ItemID.None
                       ? Task.FromResult(ScopedToIdList.Empty)
                       : Task.FromResult(new ScopedToIdList(scopeID));
        }

        public override Task<RepositoryItem> GetScopedUnderAsync(CancellationToken cancellation = default)
        {
            return RepositoryUtils.GetWFScopedUnderAsync(Repository, dataObject.scope, dataObject.subscope, cancellation);
        }

        protected override void Configuration_BeforeChanged(object sender, EventArgs args)
        {
            // Changes are ignored while the rule's life cycle is not checked out by the current
            // user; a rule with no life cycle always proceeds.
            if (LifeCycle != null && !LifeCycle.IsCheckedOutByCurrentUser)
            {
                return;
            }

            OnBeforeModified(null);
        }

        protected override void Configuration_Changed(object sender, TaskConfigurationChangedEventArgs args)
        {
            if (LifeCycle != null && !LifeCycle.IsCheckedOutByCurrentUser)
            {
                return;
            }

            // Runs without being awaited, so the handler returns before OnModifiedAsync and the
            // UpdateRuleCommand finish; the two steps run in that order with no cancellation.
            AsyncUtils.RunAndDontWait(async () =>
            {
                await OnModifiedAsync(ChangeType.Unknown, null, cancellation: CancellationToken.None);
                await Repository.ExecuteCommandAsync(new UpdateRuleCommand(this), CancellationToken.None);
            });
        }

        protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            var result = new ValidationResultImpl();

            // A disabled rule reports only the disabled issue, and its task configuration is not
            // validated.
            if (IsDisabled)
            {
                result.AddIssue(ValidationIssues.RuleIsDisabledIssue.Value);
            }
            else
            {
                result.AddFrom(
                    await ValidateTaskConfigurationCoreAsync(settings, cancellation).ConfigureAwait(false));
            }

            return result;
        }

        public override TaskItemType TaskItemType => TaskItemType.Rule;

        #region IConfigReportItem

        /// <summary>
        /// The report item type is the localized name of this item's repository type.
        /// </summary>
        string IConfigReportItem.ItemType => RepositoryItemType.ToLocalizedString();

        Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(
            RepositoryPath path,
            ConfigReportOptions options)
        {
            return GetTaskConfigReportSettingItemsAsync(path, options);
        }

        async Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation)
        {
            var list = new List<IConfigReportItem>();

            var taskList = await GetOnTrueTaskListAsync(cancellation).ConfigureAwait(false);
            // A task list is listed only when it exists and holds at least one task, so empty
            // branches are left out of the report.
            if ((taskList != null) && (await taskList.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                list.Add(taskList);
            }

            taskList = await GetOnFalseTaskListAsync(cancellation).ConfigureAwait(false);
            if ((taskList != null) && (await taskList.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                list.Add(taskList);
            }

            return list;
        }

        #endregion

        /// <summary>
        /// Cached property-changed args used by the setters and SetTaskTypeIDAsync, so each
        /// notification reuses one instance per property.
        /// </summary>
        protected class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs RuleTypeID = PropertyHelper.CreateEventArg<WFRule, Guid>(o => o.RuleTypeID);
            public static readonly PropertyChangedEventArgs IsDisabled = PropertyHelper.CreateEventArg<WFRule, bool>(o => o.IsDisabled);
            public static readonly PropertyChangedEventArgs IsBreakPointEnabled = PropertyHelper.CreateEventArg<WFRule, bool>(o => o.IsBreakPointEnabled);
            public static readonly PropertyChangedEventArgs LogExecution = PropertyHelper.CreateEventArg<WFRule, bool>(o => o.LogExecution);
        }
    }
}
