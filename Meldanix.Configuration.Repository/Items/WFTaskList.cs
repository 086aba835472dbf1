/*
 * Models a workflow task list, an ordered container of actions, rules and nested task lists, as a
 * repository item over one tasklist row held in dataObject. The list's kind is stored as bits in
 * the flags and flags2 columns. Ad hoc status is instead worked out by asking parent queues
 * whether they list the item. Tasks, user groups, the OnAbort list, content type creators and
 * filter rules are kept as RelationshipManager relationships, and ad hoc filter rules are moved
 * onto a lazily built TaskFilterRules holder before use. Static Create methods build a row with a
 * fresh ID, scope, subscope and content type, then create and register the item.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Versioning;
using Meldanix.Types;
using Meldanix.Unity.Configuration;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using EScopeType = Meldanix.Common.Core.Workflow.Enumerations.WFScopeType;

namespace Meldanix.Configuration.Repository.Items {
    /// <summary>
    /// The scoped-to attributes list the owner types a task list may sit under. The Create
    /// factories at the end of the class copy scope and subscope from a life cycle, rule, parent
    /// task list, API task or event to match those owners.
    /// </summary>
    [RepositoryItem(RepositoryItemType.TaskList)]
    [RepositoryItemScopedTo(RepositoryItemType.LifeCycle)]
    [RepositoryItemScopedTo(RepositoryItemType.TaskList)]
    [RepositoryItemScopedTo(RepositoryItemType.ApiTask)]
    [RepositoryItemScopedTo(RepositoryItemType.WFEvent)]
    public class WFTaskList : RepositoryItem<Schema.tasklist>, 
                              ITaskItem, 
                              IUserGroupAccess,
                              IContainsContentTypeCreatorAssociation,
                              ISmallImage,
                              ILargeImage,
                              IIsDisabled,
                              IConfigReportItem,
                              IItemDocumentation,
                              IItemConfigVersion {
        /// <summary>
        /// Fixed names given to built-in lists by the Create factories. GetDisplayNameAsync
        /// replaces most of them with localized text when shown, but it has no branch for the API
        /// On Found and On Not Found kinds, so those show the base display name.
        /// </summary>
        private const string SystemWorkTaskListName = "System Work";
        private const string UserWorkTaskListName = "User Work";
        private const string LoadBalancingWorkTaskListName = "Load Balancing Work";
        private const string RuleOnTrueTaskListName = "On True";
        private const string RuleOnFalseTaskListName = "On False";
        private const string WamPreAssignmentWorkTaskListName = "Pre Assignment Work";
        private const string WamPostAssignmentWorkTaskListName = "Post Assignment Work";
        private const string ApiTaskOnFoundTaskListName = "On Found";
        private const string ApiTaskOnNotFoundTaskListName = "On Not Found";
        private const string TimerWorkTaskListName = "Timer Work";
        private const string OnAbortTaskListName = "On Abort";
        private const string EventTaskListName = "Event Task";

        /// <summary>
        /// Accessors handed to the base constructor so the generic base class can read and write
        /// the row's tasklistnum key and tasklistname column through delegates.
        /// </summary>
        private readonly static Func<Schema.tasklist, long> fnGetID = o => o.tasklistnum;        
        private readonly static Action<Schema.tasklist, long> fnSetID = (o, v) => o.tasklistnum = v;

        private readonly static Func<Schema.tasklist, string> fnGetName = o => o.tasklistname;
        private readonly static Action<Schema.tasklist, string> fnSetName = (o, v) => o.tasklistname = v;

        /// <summary>
        /// The descendant kinds DeleteSystemTaskAsync asks for and removes one by one before it
        /// removes the system task itself.
        /// </summary>
        private readonly static RepositoryItemType[] SystemTaskChildrenTypes = new[] { RepositoryItemType.Action, RepositoryItemType.Rule, RepositoryItemType.TaskList };

        /// <summary>
        /// One PropertyChangedEventArgs per bindable property, built once from a property
        /// expression. The setters pass them to SetDataObjectProperty, which raises change
        /// notifications with the matching instance.
        /// </summary>
        protected class BindingEventArgs : RepositoryItemBindingEventArgs {
            public static readonly PropertyChangedEventArgs SmallImageID = PropertyHelper.CreateEventArg<WFTaskList, long>(o => o.SmallImageID);
            public static readonly PropertyChangedEventArgs LargeImageID = PropertyHelper.CreateEventArg<WFTaskList, long>(o => o.LargeImageID);
            public static readonly PropertyChangedEventArgs HelpText = PropertyHelper.CreateEventArg<WFTaskList, string>(o => o.HelpText);
            public static readonly PropertyChangedEventArgs TaskDisplayName = PropertyHelper.CreateEventArg<WFTaskList, string>(o => o.TaskDisplayName);
            public static readonly PropertyChangedEventArgs IsDisabled = PropertyHelper.CreateEventArg<WFTaskList, bool>(o => o.IsDisabled);
            public static readonly PropertyChangedEventArgs AllowExecutionFromRelatedItems = PropertyHelper.CreateEventArg<WFTaskList, bool>(o => o.AllowExecutionFromRelatedItems);
            public static readonly PropertyChangedEventArgs IsBreakPointEnabled = PropertyHelper.CreateEventArg<WFTaskList, bool>(o => o.IsBreakPointEnabled);
            public static readonly PropertyChangedEventArgs IsAvailableInOutlook = PropertyHelper.CreateEventArg<WFTaskList, bool>(o => o.IsAvailableInOutlook);
            public static readonly PropertyChangedEventArgs IsMobileTask = PropertyHelper.CreateEventArg<WFTaskList, bool>(o => o.IsMobileTask);            
            public static readonly PropertyChangedEventArgs IsAdhocTask = PropertyHelper.CreateEventArg<WFTaskList, bool>(o => o.IsAdhocTask);
            public static readonly PropertyChangedEventArgs BreakOn = PropertyHelper.CreateEventArg<WFTaskList, BreakOn>(o => o.BreakOn);
            public static readonly PropertyChangedEventArgs PasswordProtect = PropertyHelper.CreateEventArg<WFTaskList, PasswordProtect>(o => o.PasswordProtect);
            public static readonly PropertyChangedEventArgs ContinueAfterTransition = PropertyHelper.CreateEventArg<WFTaskList, bool>(o => o.ContinueAfterTransition);
            public static readonly PropertyChangedEventArgs LogExecution = PropertyHelper.CreateEventArg<WFTaskList, bool>(o => o.LogExecution);
            public static readonly PropertyChangedEventArgs TakesOwnership = PropertyHelper.CreateEventArg<WFTaskList, bool>(o => o.TakesOwnership);
            /// <summary>
            /// Raised from OnAddedOrRemovedFromQueue so bindings read the property again. Each read
            /// constructs a new NotifyTaskCompletion around a fresh lookup.
            /// </summary>
            public static readonly PropertyChangedEventArgs IsUsedInMultipleLocationsAsync = PropertyHelper.CreateEventArg<WFTaskList, NotifyTaskCompletion<bool>>(o => o.IsUsedInMultipleLocationsAsync);
        }
        
        /// <summary>
        /// Event slot numbers obtained from RegisterRepositoryItemEvent during static
        /// initialisation. Each event manager property further down fetches its weak async manager
        /// by one of these numbers.
        /// </summary>
        private static class EventTypes {
            public static readonly int FilterRuleAddedOrRemoved = RegisterRepositoryItemEvent();
            public static readonly int TaskAttachedOrDetached = RegisterRepositoryItemEvent();
            public static readonly int TasksSequenceChanged = RegisterRepositoryItemEvent();
            public static readonly int OnAbortTaskListChanged = RegisterRepositoryItemEvent();
        }

        /// <summary>
        /// Cache for IsUnityAsync. It is null until the first lookup completes, then holds the
        /// answer for the life of the object.
        /// </summary>
        private bool? _isUnity;
        /// <summary>
        /// Holder for ad hoc filter rules. It stays null until EnsureTaskListFilterRulesAsync
        /// creates it, and that method creates it only when the list is ad hoc.
        /// </summary>
        private TaskFilterRules _filterRules;
        /// <summary>
        /// Set once in InitializeAsync from the stored flags. Read through ContentTypeWasCalculated
        /// by EnsureContentTypeSetAsync.
        /// </summary>
        private bool _contentTypeWasCalculated;

        /// <summary>
        /// Relationship key linking this item to its TaskFilterRules holder. The rules themselves
        /// sit under the FilterRules key on the holder, not under this key.
        /// </summary>
        private readonly static RepositoryRelationshipKey KEY_FilterRules_Filler = new RepositoryRelationshipKey(RepositoryItemType.TaskFilterRules, "filterRules");

        // NOTE: This constructor is necessary to avoid RepositoryItemData.GetCreateInstanceMethodInfo(RepositoryItemType type) from breaking
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WFTaskList(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
            base(repository, itemType, itemData, Schema.tasklist.Columns.TASKLISTNUM, Schema.tasklist.Columns.TASKLISTNAME,
                 fnGetID, fnSetID, fnGetName, fnSetName) { }

        /// <summary>
        /// Synchronous wrapper that runs GetContentTypeAsync to completion through
        /// RunSynchronously.
        /// </summary>
        public WorkItemType ContentType {
            get { return this.RunSynchronously(() => GetContentTypeAsync()); }
        }

        /// <summary>
        /// Delegates to the shared workflow helper, giving it read access to the flags and the
        /// stored wfcontenttype column. The write callback goes through EnsureContentTypeSetAsync
        /// with no database update, so at most the first value is written. The ContentTypeSaved bit
        /// tells the helper whether the column already holds a saved value.
        /// </summary>
        public Task<WorkItemType> GetContentTypeAsync() {
            return RepositoryUtils.GetWFContentTypeAsync(this,
                                                         fnGetFlags: () => dataObject.flags,
                                                         fnGetWFContentTypeColumn: () => (WorkItemType)dataObject.wfcontenttype,
                                                         fnSetWFContentTypeColumn: contentType => EnsureContentTypeSetAsync(contentType, false, CancellationToken.None),
                                                         hasContentTypeSetFlag: (long)TaskListFlags.ContentTypeSaved);
        }

        /// <summary>
        /// Passes the same delegates as GetContentTypeAsync but calls the helper variant that does
        /// not convert legacy values. DetachTaskAsync and OnModifiedExistingItemOverrideAsync use
        /// this variant when pushing or fixing the content type.
        /// </summary>
        public Task<WorkItemType> GetContentTypeAsyncDoNotConvertLegacyAsync() {
            return RepositoryUtils.GetWFContentTypeAsyncDoNotConvertLegacyAsync(this,
                                                                                fnGetFlags: () => dataObject.flags,
                                                                                fnGetWFContentTypeColumn: () => (WorkItemType)dataObject.wfcontenttype,
                                                                                fnSetWFContentTypeColumn: contentType => EnsureContentTypeSetAsync(contentType, false, CancellationToken.None),
                                                                                hasContentTypeSetFlag: (long)TaskListFlags.ContentTypeSaved);
        }

        /// <summary>
        /// Starts from the base display name and replaces it according to the kind flags. The
        /// checks run in a fixed order, so when several kind bits are set the first match wins.
        /// Example: a list carrying both SystemWork and OnAbort shows the system-work string, not
        /// the prefixed abort name.
        /// </summary>
        public override async Task<string> GetDisplayNameAsync() {
            string displayName = await base.GetDisplayNameAsync();
            if (IsSystemWork) {
                displayName = Strings.GetString("STR_RC_SYSTEM_WORK");
            } else if (IsUserWork) {
                displayName = Strings.GetString("STR_RC_USER_WORK");
            } else if (IsLoadBalanceWork) {
                displayName = Strings.GetString("STR_RC_LOAD_BALANCING_WORK");
            } else if (IsOnAbortTaskList) {
                // Only the OnAbort kind keeps its stored name, with the localized prefix placed in
                // front of it and a space between, rather than being replaced outright.
                displayName = string.Format("{0} {1}", Strings.GetString("STR_RC_ON_ABORT_TASKLIST_PREFIX"), displayName);
            } else if (IsRuleOnTrueTaskList) {
                displayName = Strings.GetString("STR_RC_ON_TRUE");
            } else if (IsRuleOnFalseTaskList) {
                displayName = Strings.GetString("STR_RC_ON_FALSE");
            } else if (IsTimerWork) {
                // Timer work lists show the generic tasks string. The config report's ItemType
                // uses the same key for this kind.
                displayName = Strings.GetString("STR_RC_TASKS");
            } else if (IsPreAssignmentWorkTaskList) {
                displayName = Strings.GetString("STR_RC_PREASSIGN_WORK");
            } else if (IsPostAssignmentWorkTaskList) {
                displayName = Strings.GetString("STR_RC_POSTASSIGN_WORK");
            } else if (IsWFEventTask) {
                displayName = Strings.GetString("STR_EVENT_TASK");
            }
            return displayName;
        }

        /// <summary>
        /// AttachOnAbortTaskListAsync refuses a second OnAbort list, so the first child under this
        /// key is the list itself. The result is null when none is attached.
        /// </summary>
        public async Task<WFTaskList> GetOnAbortTaskListAsync(CancellationToken cancellation) {
            return (await this.Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.TaskList.OnAbortTaskList, cancellation).ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>
        /// The image-changed event fires only when SetDataObjectProperty returns true for the
        /// write. LargeImageID below follows the same pattern on the iconnum column.
        /// </summary>
        public long SmallImageID {
            get { return dataObject.bitmapnum; }
            set {
                if (SetDataObjectProperty(dataObject.bitmapnum, value, v => dataObject.bitmapnum = v, BindingEventArgs.SmallImageID)) {
                    OnSmallImageIDChanged();
                }
            }
        }

        public long LargeImageID {
            get { return dataObject.iconnum; }
            set {
                if (SetDataObjectProperty(dataObject.iconnum, value, v => dataObject.iconnum = v, BindingEventArgs.LargeImageID)) {
                    OnLargeImageIDChanged();
                }
            }
        }

        /// <summary>
        /// The comparison passed here is current-culture and case-sensitive. A case-only edit
        /// therefore counts as a change and raises the HelpText notification.
        /// </summary>
        public string HelpText {
            get { return dataObject.helptext; }
            set {
                SetDataObjectProperty(dataObject.helptext, value, StringComparison.CurrentCulture, v => dataObject.helptext = v, BindingEventArgs.HelpText);
            }
        }

        /// <summary>
        /// Same pattern as HelpText, on the taskdisplayname column. The config report shows this
        /// value only when it is not blank.
        /// </summary>
        public string TaskDisplayName {
            get { return dataObject.taskdisplayname; }
            set {
                SetDataObjectProperty(dataObject.taskdisplayname, value, StringComparison.CurrentCulture, v => dataObject.taskdisplayname = v, BindingEventArgs.TaskDisplayName);
            }
        }

        /// <summary>
        /// Stored as the Disabled bit in flags. IsDisabledChanged fires only when
        /// SetDataObjectFlagsProperty returns true for the flag write.
        /// </summary>
        public bool IsDisabled {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.Disabled); }
            set {
                if (SetDataObjectFlagsProperty(dataObject.flags, TaskListFlags.Disabled, value, v => dataObject.flags = v, BindingEventArgs.IsDisabled)) {
                    OnIsDisabledChanged();
                }
            }
        }

        /// <summary>
        /// Returns the children under the TaskItems key in relationship order, which
        /// MoveTaskToIndexAsync changes. Cast is lazy, so each element is converted only when the
        /// caller enumerates the result.
        /// </summary>
        public async Task<IEnumerable<ITaskItem>> GetTasksAsync(CancellationToken cancellation = new CancellationToken()) {
            return (await this.Repository.RelationshipManager.GetChildrenAsync<RepositoryItem>(this, RelationshipKeys.Workflow.TaskList.TaskItems, cancellation).ConfigureAwait(false)).Cast<ITaskItem>();
        }

        /// <summary>
        /// Set by CreateDataObjectForSystemTask. Many members branch on it: scope type, life cycle,
        /// descendants, orphan checks and copying.
        /// </summary>
        public bool IsSystemTask {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.SystemTask); }
        }

        /// <summary>
        /// Used only in validation here, where it exempts the list from the user-group and
        /// empty-list checks.
        /// </summary>
        public bool IsRuleQueueOutputTask {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.RuleQueueOutput); }
        }

        public bool IsWFEventTask {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.WFEvent); }
        }

        /// <summary>
        /// Runs the queue walk synchronously on every read. Nothing is cached, so each use of
        /// IsAdhocTask repeats the lookup.
        /// </summary>
        public bool IsAdhocTask {
            get { return this.RunSynchronously(() => GetIsAdhocTaskAsync()); }
        }

        /// <summary>
        /// Walks every parent queue and asks for its ad hoc tasks; returns on the first queue that
        /// lists this task, false when there are no queues.
        /// </summary>
        public async Task<bool> GetIsAdhocTaskAsync(CancellationToken cancellation = new CancellationToken()) {
            // Only parents of type GenericQueue are considered. A list that is a child of a queue
            // but absent from that queue's ad hoc list still yields false.
            var queues = await this.Repository.RelationshipManager.GetParentsAsync<WFQueue>(this, RepositoryItemType.GenericQueue, cancellation).ConfigureAwait(false);
            foreach (var queue in queues) {
                var adhocTasks = await queue.GetAdhocTasksAsync(cancellation).ConfigureAwait(false);
                if (adhocTasks.Contains(this)) {
                    return true; //Short circut
                }
            }
            return false;
        }

        /// <summary>
        /// Path-based variant only looks at the immediate parent queue of the path; a null path or
        /// a non-queue parent gives false.
        /// </summary>
        public async Task<bool> GetIsAdhocTaskAsync(RepositoryPath path, CancellationToken cancellation = new CancellationToken()) {
            if (null == path) {
                return false;
            }
            // ParentOfTargetRepositoryItem is the item directly above this one in the given path.
            // Other queues this list may belong to are not consulted.
            var queue = path.ParentOfTargetRepositoryItem as WFQueue;
            if (null == queue) {
                return false;
            }
            var adhocTasks = await queue.GetAdhocTasksAsync(cancellation).ConfigureAwait(false);
            return adhocTasks.Contains(this);
        }

        /// <summary>
        /// CreateAdHocTaskAsync sets this bit on every new ad hoc task. The config report lists the
        /// setting only for ad hoc tasks.
        /// </summary>
        public bool IsAvailableInOutlook {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.AvailableInOutlook); }
            set {
                SetDataObjectFlagsProperty(dataObject.flags, TaskListFlags.AvailableInOutlook, value, v => dataObject.flags = v, BindingEventArgs.IsAvailableInOutlook);
            }
        }

        /// <summary>
        /// Stored as the MobileTask bit in flags. Copied by SetFromAsync and reported only for ad
        /// hoc tasks.
        /// </summary>
        public bool IsMobileTask {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.MobileTask); }
            set {
                SetDataObjectFlagsProperty(dataObject.flags, TaskListFlags.MobileTask, value, v => dataObject.flags = v, BindingEventArgs.IsMobileTask);
            }
        }

        public bool AllowExecutionFromRelatedItems {
            // The property name and the flag name read as opposites; the getter and setter map
            // true directly to the DisableExcludeFromRelatedItems bit, so keep them in step.
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.DisableExcludeFromRelatedItems); }
            set {
                SetDataObjectFlagsProperty(dataObject.flags, TaskListFlags.DisableExcludeFromRelatedItems, value, v => dataObject.flags = v, BindingEventArgs.AllowExecutionFromRelatedItems);
            }
        }

        /// <summary>
        /// Independent of the BreakOn bits. This flag only records whether a breakpoint is enabled,
        /// and SetFromAsync copies it separately.
        /// </summary>
        public bool IsBreakPointEnabled {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.Breakpoint); }
            set {
                SetDataObjectFlagsProperty(dataObject.flags, TaskListFlags.Breakpoint, value, v => dataObject.flags = v, BindingEventArgs.IsBreakPointEnabled);
            }
        }

        /// <summary>
        /// Maps directly to the EnableLoggingExecution bit in flags. The config report omits it for
        /// event task lists.
        /// </summary>
        public bool LogExecution {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.EnableLoggingExecution); }
            set {
                SetDataObjectFlagsProperty(dataObject.flags, TaskListFlags.EnableLoggingExecution, value, v => dataObject.flags = v, BindingEventArgs.LogExecution);
            }
        }

        public bool ContinueAfterTransition {
            // True maps directly to the DisableContinueAfterTransition bit, despite the
            // opposite-sounding flag name; SetFromAsync and the config report both rely on this
            // mapping.
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.DisableContinueAfterTransition); }
            set {
                SetDataObjectFlagsProperty(dataObject.flags, TaskListFlags.DisableContinueAfterTransition, value, v => dataObject.flags = v, BindingEventArgs.ContinueAfterTransition);
            }
        }

        /// <summary>
        /// SetFromAsync does not copy this setting. The config report lists it only for ad hoc
        /// tasks in a Unity list whose life cycle supports ownership.
        /// </summary>
        public bool TakesOwnership {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.ExecutorTakesOwnership); }
            set {
                SetDataObjectFlagsProperty(dataObject.flags, TaskListFlags.ExecutorTakesOwnership, value, v => dataObject.flags = v, BindingEventArgs.TakesOwnership);
            }
        }

        public BreakOn BreakOn {
            get {
                // When both break flags are set the getter returns Never, so Never is stored as
                // both bits on rather than both off; the order of checks here must stay ahead of
                // the single-flag checks.
                if (FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.BreakOnSuccess) && FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.BreakOnFailure)) {
                    return BreakOn.Never;
                }
                // Example: flags with only BreakOnFailure set read as Failure here. With both bits
                // set, the earlier check has already returned Never.
                if (FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.BreakOnSuccess)) {
                    return BreakOn.Success;
                }
                if (FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.BreakOnFailure)) {
                    return BreakOn.Failure;
                }
                return BreakOn.Never;
            }
            set {
                // The value is compared with the current reading first. Example: a row with
                // neither break bit reads Never, so assigning Never leaves its flags untouched,
                // with no bits added and no event raised.
                if (value != BreakOn) {
                    var newFlags = dataObject.flags;
                    if (BreakOn.Never == value) {
                        // Never is written as both BreakOnSuccess and BreakOnFailure set, matching
                        // the getter; clearing both would also read back as Never but would differ
                        // from what this setter stores.
                        newFlags = FlagUtility.SetFlag(newFlags, TaskListFlags.BreakOnSuccess | TaskListFlags.BreakOnFailure, true);
                    } else {
                        // For Success or Failure exactly one of the two bits ends up set, so the
                        // both-set encoding of Never is cleared.
                        newFlags = FlagUtility.SetFlag(newFlags, TaskListFlags.BreakOnSuccess, BreakOn.Success == value);
                        newFlags = FlagUtility.SetFlag(newFlags, TaskListFlags.BreakOnFailure, BreakOn.Failure == value);
                    }
                    // All flag changes are applied in one assignment so bound views see a single
                    // BreakOn change; OnBreakOnChanged then fires only when the value actually
                    // differs.
                    SetDataObjectProperty(dataObject.flags, newFlags, v => dataObject.flags = v, BindingEventArgs.BreakOn);
                    OnBreakOnChanged();
                }
            }
        }

        public PasswordProtect PasswordProtect {
            get {
                // PwdDocument is checked first, so if both password bits were ever set the value
                // reads as Document.
                if (FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.PwdDocument)) {
                    return PasswordProtect.Document;
                } else if (FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.PwdTasklist)) {
                    return PasswordProtect.TaskList;
                } else {
                    return PasswordProtect.None;
                }
            }
            set {
                // Example: changing Document to TaskList clears PwdDocument and sets PwdTasklist
                // on a local copy. Both changes are then written in a single SetDataObjectProperty
                // call.
                if (value != PasswordProtect) {
                    var newFlags = dataObject.flags;
                    // Both bits are rewritten so at most one password flag stays set; None clears
                    // both.
                    newFlags = FlagUtility.SetFlag(newFlags, TaskListFlags.PwdDocument, PasswordProtect.Document == value);
                    newFlags = FlagUtility.SetFlag(newFlags, TaskListFlags.PwdTasklist, PasswordProtect.TaskList == value);
                    SetDataObjectProperty(dataObject.flags, newFlags, v => dataObject.flags = v, BindingEventArgs.PasswordProtect);
                }
            }
        }

        /// <summary>
        /// Groups are children under the UserGroups key. Validation requires at least one for ad
        /// hoc and system tasks.
        /// </summary>
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation) {
            return this.Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.Workflow.TaskList.UserGroups, cancellation);
        }

        public bool IsOnAbortTaskList {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.OnAbort); }
        }

        public bool IsLoadBalanceWork {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.LoadBalancing); }
        }

        public bool IsSystemWork {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.SystemWork); }
        }

        public bool IsUserWork {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.UserWork); }
        }

        public bool IsRuleOnTrueTaskList {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.RuleTrue); }
        }

        public bool IsRuleOnFalseTaskList {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.RuleFalse); }
        }

        public bool IsTimerWork {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.TimerWork); }
        }

        public bool IsPreAssignmentWorkTaskList {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.PreassignmentWork); }
        }

        public bool IsPostAssignmentWorkTaskList {
            get { return FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.PostAssignmentWork); }
        }

        /// <summary>
        /// The two API task kinds live in the second flags column, flags2, set by the API-task data
        /// object builder. Every other kind bit lives in flags.
        /// </summary>
        public bool IsApiTaskOnFoundTaskList {
            get { return FlagUtility.IsFlagSet(dataObject.flags2, TaskListFlags2.OnFound); }
        }

        public bool IsApiTaskOnNotFoundTaskList {
            get { return FlagUtility.IsFlagSet(dataObject.flags2, TaskListFlags2.OnNotFound); }
        }

        /// <summary>
        /// Only the first Transition parent is asked. With no Transition parent the answer is
        /// false, and the list must be that transition's pre-transition list itself for the answer
        /// to be true.
        /// </summary>
        public async Task<bool> GetIsPreTransitionTaskListAsync(CancellationToken cancellation) {
            var parentTransition = (await GetParentsAsync<WFTransition>(cancellation, RepositoryItemType.Transition)).FirstOrDefault();
            return parentTransition != null && await parentTransition.GetPreTransitionTaskListAsync(cancellation) == this;
        }
        
        /// <summary>
        /// Mirror of the pre-transition check against the first Transition parent's post-transition
        /// list.
        /// </summary>
        public async Task<bool> GetIsPostTransitionTaskListAsync(CancellationToken cancellation) {
            var parentTransition = (await GetParentsAsync<WFTransition>(cancellation, RepositoryItemType.Transition)).FirstOrDefault();
            return parentTransition != null && await parentTransition.GetPostTransitionTaskListAsync(cancellation) == this;
        }

        /// <summary>
        /// Synchronous wrapper. It may block on the ad hoc queue walk when none of the kind flags
        /// are set.
        /// </summary>
        public bool IsStandardTaskList {
            get { return this.RunSynchronously(() => GetIsStandardTaskListAsync()); }
        }

        public async Task<bool> GetIsStandardTaskListAsync() {
            // A standard list carries none of the special kind flags and is not an ad hoc task;
            // the adhoc check walks queues, so it is only awaited when the flag test passes.
            var isStandardTaskList = !IsSystemWork &&
                   !IsUserWork &&
                   !IsRuleOnTrueTaskList &&
                   !IsRuleOnFalseTaskList &&
                   !IsTimerWork &&
                   !IsLoadBalanceWork &&
                   !IsOnAbortTaskList &&
                   !IsPreAssignmentWorkTaskList &&
                   !IsWFEventTask &&
                   !IsPostAssignmentWorkTaskList &&
                   !IsApiTaskOnFoundTaskList &&
                   !IsApiTaskOnNotFoundTaskList &&
                   !IsSystemTask;
            if (isStandardTaskList) {
                isStandardTaskList = !await GetIsAdhocTaskAsync();
            }
            return isStandardTaskList;
        }

        public async Task<IEnumerable<WFRule>> GetFilterRulesAsync(CancellationToken cancellation) {
            // Filter rules exist only for ad hoc tasks; others always get an empty list.
            if (!await GetIsAdhocTaskAsync(cancellation)) {
                return Enumerable.Empty<WFRule>();
            }
            // The holder must exist before the read below, because the rules are read from the
            // holder, not from this item.
            await EnsureTaskListFilterRulesAsync(cancellation);
            return await this.Repository.RelationshipManager.GetChildrenAsync<WFRule>(_filterRules, RelationshipKeys.Workflow.TaskList.FilterRules, cancellation).ConfigureAwait(false);
        }

        public NotifyTaskCompletion<bool> IsUsedInMultipleLocationsAsync {
            // Each read starts a fresh lookup, so binding this property runs the query every time
            // it is read.
            get { return new NotifyTaskCompletion<bool>(GetIsUsedInMultipleLocationsAsync()); }
        }

        public override bool AllowRetrievalByName {
            // Built-in lists share fixed names across scopes, so retrieval by name is turned off
            // for them; OnAbort, pre/post assignment and API lists are not excluded here.
            get { return !IsSystemWork && !IsUserWork && !IsTimerWork && !IsRuleOnTrueTaskList && !IsRuleOnFalseTaskList && !IsLoadBalanceWork && !IsWFEventTask; }
        }

        // IScopedUnder
        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation) {
            // Both results are computed from the stored scope and subscope with no repository
            // lookup, so finished tasks are returned. An ItemID.None result becomes the empty
            // list.
            var scopedUnderId = RepositoryUtils.GetWFScopedUnderID(dataObject.scope, dataObject.subscope);
            if (scopedUnderId == ItemID.None) {
                return Task.FromResult(ScopedToIdList.Empty);
            }
            return Task.FromResult(new ScopedToIdList(scopedUnderId));
        }

        /// <summary>
        /// Resolves the owning item itself. AttachTaskAsync and CreateUniqueNameAsync compare these
        /// results with the == operator.
        /// </summary>
        public Task<RepositoryItem> GetScopedUnderAsync(CancellationToken cancellation = new CancellationToken()) {
            return RepositoryUtils.GetWFScopedUnderAsync(Repository, dataObject.scope, dataObject.subscope, cancellation);
        }

        /// <summary>
        /// Returns true so the base class treats task lists as carrying created and last-modified
        /// information.
        /// </summary>
        public override bool SupportCreatedAndLastModifiedInfo {
            get { return true; }
        }

        /// <summary>
        /// True when the stored flags lacked ContentTypeSaved at load. EnsureContentTypeSetAsync
        /// checks it before running an update command.
        /// </summary>
        public bool ContentTypeWasCalculated {
            get { return _contentTypeWasCalculated;  }
        }

        /// <summary>
        /// Only ad hoc and system tasks carry a shortcut, and empty is returned for every other
        /// list. The IsAdhocTask read here runs the queue walk synchronously.
        /// </summary>
        public string TaskShortcut {
            get {
                if (!IsAdhocTask && !IsSystemTask) {
                    return string.Empty;
                }
                // Stored as a loose Shortcut property on the item data rather than a column.
                // SetShortcut writes it and the default is empty.
                return RepositoryItemData.GetProperty("Shortcut", string.Empty);
            }
        }

        /// <summary>
        /// Raised by AddFilterRuleAsync and RemoveFilterRuleAsync once the relationship change
        /// succeeds.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<EventArgs> FilterRuleAddedOrRemovedEvent {
            get { return GetEventManager<EventArgs>(EventTypes.FilterRuleAddedOrRemoved); }
        }
        
        /// <summary>
        /// Raised after both attach and detach. The args carry this list and the task item, so
        /// listeners cannot tell from them which of the two happened.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<TaskItemEventArgs> TaskItemAttachedOrDetachedEvent {
            get { return GetEventManager<TaskItemEventArgs>(EventTypes.TaskAttachedOrDetached); }
        }

        /// <summary>
        /// Raised by both MoveTaskToIndexAsync and MoveFilterRuleToIndexAsync when the relationship
        /// manager reports a move.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<EventArgs> TasksSequenceChangedEvent {
            get { return GetEventManager<EventArgs>(EventTypes.TasksSequenceChanged); }
        }

        /// <summary>
        /// Raised by AttachOnAbortTaskListAsync and DetachOnAbortTaskListAsync after the item has
        /// been marked modified.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<EventArgs> OnAbortTaskListChangedEvent {
            get { return GetEventManager<EventArgs>(EventTypes.OnAbortTaskListChanged); }
        }

        /// <summary>
        /// Read from the configversion column. OnRepositorySavedOverrideAsync resets it to zero
        /// after each save.
        /// </summary>
        public long ConfiguredWithVersion {
            get { return dataObject.configversion; }
        }

        /// <summary>
        /// Decoded from the subscope according to ScopeType. The API-task data object builder
        /// stores the API task's database ID there together with a Multiple scope.
        /// </summary>
        public ItemID ApiTaskID {
            get { return RepositoryUtils.GetApiTaskIdFromScope(ScopeType, dataObject.subscope); }
        }

        protected internal override Task InitializeAsync(CancellationToken cancellation) {
            // ContentTypeWasCalculated is captured once at load: true only when the stored flags
            // did not yet hold ContentTypeSaved, so later flag changes in
            // EnsureContentTypeSetAsync do not reset it.
            _contentTypeWasCalculated = !FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.ContentTypeSaved);
            return base.InitializeAsync(cancellation);
        }

        public async Task AttachTaskAsync(ITaskItem taskItem, CancellationToken cancellation) {
            // The task must belong to this repository and share this list's scope owner, compared
            // by reference.
            if (taskItem.Repository != Repository) {
                throw new ArgumentException(string.Format("Task item {0} does not belong in the same repository as Task List {1}", taskItem.Name, Name), "taskItem");
            }
            // The task item is cast to IScopedUnder, so a task item without that interface throws
            // an InvalidCastException here.
            var itemScopedUnder = await ((IScopedUnder) taskItem).GetScopedUnderAsync(cancellation);
            var thisScopedUnder = await GetScopedUnderAsync(cancellation);
            if (itemScopedUnder != thisScopedUnder) {
                throw new ArgumentException("Task item is not in the same scope");
            }
            // A duplicate add is reported with an exception type matching the task kind.
            if (!await this.Repository.RelationshipManager.TryAddChildAsync(this, (RepositoryItem)taskItem, RelationshipKeys.Workflow.TaskList.TaskItems, cancellation)) {
                switch (taskItem.TaskItemType) {
                    case TaskItemType.Action:
                        throw new ActionAlreadyInTaskListException(this, (WFAction)taskItem);
                    case TaskItemType.Rule:
                        throw new RuleAlreadyInTaskListException(this, (WFRule)taskItem);
                    case TaskItemType.TaskList:
                        throw new TaskListAlreadyInTaskListException(this, (WFTaskList)taskItem);
                    default:
                        throw new Exception("Item is already in the task list (unknown item)");
                }
            }
            // Listeners hear of the attach only after the relationship is stored. Every item in
            // the same scope then refreshes its multiple-locations state, since one more parent
            // can change it.
            await TaskItemAttachedOrDetachedEvent.FireEventAsync(this, new TaskItemEventArgs(this, taskItem));
            await this.Repository.FireIsUsedInMultipleLocationsChangedOnItemsInSameScopeAsync(this);
        }

        public async Task DetachTaskAsync(ITaskItem taskItem, CancellationToken cancellation) {
            if (taskItem is RepositoryItem) {
                var childRepItem = (RepositoryItem)taskItem;
                // Before detaching, the content type is pushed into every descendant action, rule
                // and task list, so they keep it once no longer reached through this list.
                foreach (var child in await childRepItem.GetDecendantsAsync(CancellationToken.None)) {
                    switch (child.RepositoryItemType) {
                        case RepositoryItemType.Action:
                            var action = (WFAction)child;
                            // The true argument asks each descendant to run its own
                            // UpdateTaskListCommand or equivalent when its type was calculated at
                            // load. This list's type is read again for every descendant.
                            await action.EnsureContentTypeSetAsync(await GetContentTypeAsyncDoNotConvertLegacyAsync(), true, cancellation).ConfigureAwait(false);
                            break;
                        case RepositoryItemType.Rule:
                            var rule = (WFRule)child;
                            await rule.EnsureContentTypeSetAsync(await GetContentTypeAsyncDoNotConvertLegacyAsync(), true, cancellation).ConfigureAwait(false);
                            break;
                        case RepositoryItemType.TaskList:
                            var taskList = (WFTaskList)child;
                            await taskList.EnsureContentTypeSetAsync(await GetContentTypeAsyncDoNotConvertLegacyAsync(), true, cancellation).ConfigureAwait(false);
                            break;
                    }
                }
            }
            // Removal ignores the cancellation token so the descendant updates above are not left
            // without the detach.
            if (!await this.Repository.RelationshipManager.RemoveChildAsync(this, (RepositoryItem)taskItem, RelationshipKeys.Workflow.TaskList.TaskItems, CancellationToken.None)) {
                // Detaching a task that is not a child throws at this point. By then the
                // descendant content type updates above have already run.
                throw new Exception(string.Format("Task list {0} does not contain the task {1}", Name, taskItem.Name));
            }
            await TaskItemAttachedOrDetachedEvent.FireEventAsync(this, new TaskItemEventArgs(this, taskItem));
            await this.Repository.FireIsUsedInMultipleLocationsChangedOnItemsInSameScopeAsync(this);
        }

        /// <summary>
        /// The IUserGroupAccess members below do not call this method. They run
        /// AddUserGroupToTaskListCommand or RemoveUserGroupFromTaskListCommand instead. A group
        /// from another repository or one already attached throws ArgumentException.
        /// </summary>
        async internal Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation) {
            if (Repository != userGroup.Repository) {
                throw new ArgumentException(string.Format("User Group {0} does not belong in the same repository as Task List {1}", userGroup.Name, Name));
            }
            if (!await this.Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.Workflow.TaskList.UserGroups, cancellation)) {
                throw new ArgumentException(string.Format("Task List {0} already contains User Group {1}", Name, userGroup.Name));
            }
            // UserGroupAttached is a plain event, invoked synchronously after the relationship is
            // stored.
            OnUserGroupAttached(userGroup);
        }

        /// <summary>
        /// Removal runs with CancellationToken.None. A group that is not attached throws
        /// ArgumentException before the detached event is raised.
        /// </summary>
        async internal Task DetachUserGroupAsync(UserGroup userGroup) {
            if (!await this.Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.Workflow.TaskList.UserGroups, CancellationToken.None)) {
                throw new ArgumentException(string.Format("Task List {0} does not contain User Group {1}", Name, userGroup.Name));
            }
            OnUserGroupDetached(userGroup);
        }

        /// <summary>
        /// Null and empty both store an empty string, which TaskShortcut later returns as is for ad
        /// hoc and system tasks.
        /// </summary>
        public void SetShortcut(string taskShortcut) {
            RepositoryItemData.SetProperty("Shortcut", string.IsNullOrEmpty(taskShortcut) ? string.Empty : taskShortcut);
        }

        /// <summary>
        /// Returns null instead of throwing when the repository cannot supply a task list for the
        /// ID.
        /// </summary>
        public static WFTaskList FromID(Repository repository, ItemID id) {
            if (repository.TryGetRepositoryItem<WFTaskList>(id, out var item)) {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Ad hoc tasks count parent queues and other lists count parent task lists, and transition
        /// parents may then be added. Example: a plain list under one task list and one transition
        /// has two parents and returns true; under one task list only it returns false.
        /// </summary>
        private async Task<bool> GetIsUsedInMultipleLocationsAsync() {
            var isAdhocTask = await GetIsAdhocTaskAsync(CancellationToken.None);
            var parentRepType = RepositoryItemType.TaskList;
            if (isAdhocTask) {
                parentRepType = RepositoryItemType.GenericQueue;
            }
            var parents = await Repository.RelationshipManager.GetParentsAsync<RepositoryItem>(this, parentRepType, CancellationToken.None).ConfigureAwait(false);
            var parentList = new List<RepositoryItem>(parents);
            // Transition parents are only added when at most one parent was found of the primary
            // type, since two or more already decide the answer.
            if (parentList.Count <= 1) {
                parentList.AddRange(await Repository.RelationshipManager.GetParentsAsync<RepositoryItem>(this, RepositoryItemType.Transition, CancellationToken.None).ConfigureAwait(false));
            }
            if (parentList.Count > 1) {
                return true;
            }
            // An ad hoc task with a single queue parent still counts as multiply used when it is
            // also nested under a task list.
            if (isAdhocTask) {
                // Example: an ad hoc task listed by one queue and also placed inside a task list
                // returns true here. With the queue alone it returns false.
                var hasQueueParent = await Repository.RelationshipManager.HasAnyParentAsync(this, RepositoryItemType.GenericQueue, CancellationToken.None).ConfigureAwait(false);
                var hasTaskListParent = await Repository.RelationshipManager.HasAnyParentAsync(this, RepositoryItemType.TaskList, CancellationToken.None).ConfigureAwait(false);
                return (hasQueueParent && hasTaskListParent);
            }
            return false;
        }

        /// <summary>
        /// Picks a name unique in the target scope, starting from this list's current name, then
        /// runs the named overload.
        /// </summary>
        async internal Task<WFTaskList> CopyAsync(RepositoryItem toScope, CopyContext context) {
            var name = await CreateUniqueNameAsync(Repository, toScope);
            return await CopyAsync(toScope, name, context);
        }

        async internal Task<WFTaskList> CopyAsync(RepositoryItem toScope, string name, CopyContext context) {
            RepositoryUtils.VerifyIsValidWFScopeToItem(toScope);
            //Check if this task list has already been copied in this context
            if (context.TryGetNewItem<WFTaskList>(this, out var taskList)) {
                return taskList;
            }
            WFTaskList newTaskList;
            //Must create the item with the add commands otherwise the item will be created without the correct relationship to update references correctly
            //(for example the add transition command handles setting the preconditions/Postconditions correctly)
            //AddRepositoryCommand does not set preconditions/Postconditions
            if (await GetIsAdhocTaskAsync()) {
                // For ad hoc tasks the target is handed to the command as a life cycle. The as
                // cast yields null for any other item type.
                var cmd = new AddAdhocTaskCommand(toScope as WFLifeCycle, name);
                await Repository.ExecuteCommandAsync(cmd).ConfigureAwait(false);
                newTaskList = cmd.TaskList;
            } else if (IsSystemTask) {
                var typeId = await GetContentTypeAsync();
                var isUnity = await IsUnityAsync();
                AddSystemTaskCommand cmd;
                if (typeId == WorkItemType.Entity) {
                    // Entity system tasks take the first content type creator's database ID; this
                    // throws if an Entity system task has none.
                    cmd = new AddSystemTaskCommand(name, isUnity, typeId, ContentTypeCreatorItems.Select(o => o.ID.DatabaseID).First());
                } else {
                    // Non-entity content types pass zero as the creator ID.
                    cmd = new AddSystemTaskCommand(name, isUnity, typeId, 0);
                }
                await Repository.ExecuteCommandAsync(cmd).ConfigureAwait(false);
                newTaskList = cmd.SystemTask;
            } else {
                // Any list that is neither ad hoc nor a system task, built-in kinds included, is
                // recreated through AddTaskListCommand in the target scope.
                var cmd = await AddTaskListCommand.CreateAsync(toScope, name);
                await Repository.ExecuteCommandAsync(cmd).ConfigureAwait(false);
                newTaskList = cmd.TaskList;
            }
            // The mapping is registered before the OnAbort list is copied so nested lookups in the
            // same context find the new list.
            await context.AddAsync(this, newTaskList, CancellationToken.None);
            await InternalCopyDocumentationToAsync(newTaskList).ConfigureAwait(false);
            // This method itself copies no task items, either for this list or for its OnAbort
            // list. It creates the lists, maps them in the context and leaves settings to
            // SetFromAsync.
            var onAbortTL = await GetOnAbortTaskListAsync(CancellationToken.None);
            if (null != onAbortTL) {
                var onAbortTLName = await onAbortTL.GetNameAsync();
                // The OnAbort list is given a name unique within the target scope, based on its
                // source name.
                var cmd = new AddOnAbortTaskListCommand(newTaskList,
                                                        await CreateUniqueNameAsync(Repository, toScope, onAbortTLName));
                await Repository.ExecuteCommandAsync(cmd).ConfigureAwait(false);
                // The old OnAbort list is mapped to the new one, so later lookups in the same
                // context reuse it instead of creating another.
                await context.AddAsync(onAbortTL, cmd.OnAbortTaskList, CancellationToken.None);
            }
            // Settings are copied last, after the OnAbort list exists, so SetFromAsync can copy
            // its settings too.
            await newTaskList.SetFromAsync(this).ConfigureAwait(false);
            return newTaskList;
        }

        /// <summary>
        /// Copies settings through the public setters one by one, so each change raises its usual
        /// notifications. Kind flags, TakesOwnership, the shortcut, the content type and task items
        /// are not copied.
        /// </summary>
        async internal Task SetFromAsync(WFTaskList taskList) {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskList, nameof(taskList));
            HelpText = taskList.HelpText;
            TaskDisplayName = taskList.TaskDisplayName;
            ContinueAfterTransition = taskList.ContinueAfterTransition;
            AllowExecutionFromRelatedItems = taskList.AllowExecutionFromRelatedItems;
            IsAvailableInOutlook = taskList.IsAvailableInOutlook;
            IsMobileTask = taskList.IsMobileTask;
            // Example: a source with no break bits reads Never. The target's setter then stores
            // Never as both bits, so the copy matches the source's reading rather than its raw
            // bits.
            BreakOn = taskList.BreakOn;
            PasswordProtect = taskList.PasswordProtect;
            IsDisabled = taskList.IsDisabled;
            IsBreakPointEnabled = taskList.IsBreakPointEnabled;
            LogExecution = taskList.LogExecution;
            SmallImageID = taskList.SmallImageID;
            LargeImageID = taskList.LargeImageID;
            await taskList.InternalCopyDocumentationToAsync(this).ConfigureAwait(false); //Don't hand sub items otherwise it will copy the documentation to us and anything that we are container of
            // Each source group is added by its own AddUserGroupToTaskListCommand. Groups already
            // on this list are not removed first.
            foreach (var userGroup in await taskList.GetUserGroupsWithAccessAsync(CancellationToken.None)) {
                await Repository.ExecuteCommandAsync(new AddUserGroupToTaskListCommand(this, userGroup));
            }
            var onAbort = await GetOnAbortTaskListAsync(CancellationToken.None);
            var fromOnAbort = await taskList.GetOnAbortTaskListAsync(CancellationToken.None);
            // OnAbort settings are copied only when both sides have an OnAbort list.
            if (null != onAbort && null != fromOnAbort) {
                await onAbort.SetFromAsync(fromOnAbort).ConfigureAwait(false);
            }
            var adhocCreators = await taskList.GetContentTypeCreatorItemsAsync(CancellationToken.None);
            // Content type creators are replaced with the source's set through a command.
            await Repository.ExecuteCommandAsync(new SetDocumentTypeIDsForSystemTaskCommand(this, adhocCreators));
        }

        async internal Task AttachOnAbortTaskListAsync(WFTaskList onAbortTaskList, CancellationToken cancellation) {
            // Only one OnAbort task list is allowed per task list.
            if (await GetOnAbortTaskListAsync(cancellation) != null) {
                throw new NotSupportedException("Task list already contains a OnAbort task list");
            }
            // The guard above is what limits the list to one OnAbort child. The result of
            // TryAddChildAsync is not inspected.
            await Repository.RelationshipManager.TryAddChildAsync(this, onAbortTaskList, RelationshipKeys.Workflow.TaskList.OnAbortTaskList, cancellation);
            // The item is marked modified before listeners hear of the OnAbort change.
            await OnModifiedAsync(ChangeType.Unknown, null, cancellation).ConfigureAwait(false);
            await OnAbortTaskListChangedEvent.FireEventAsync(this, EventArgs.Empty);
        }

        async internal Task DetachOnAbortTaskListAsync(CancellationToken cancellation) {
            // Removes every OnAbort child rather than a named one. The modified call and the event
            // still run when nothing was attached.
            await Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.TaskList.OnAbortTaskList, cancellation);
            await OnModifiedAsync(ChangeType.Unknown, null, cancellation).ConfigureAwait(false);
            await OnAbortTaskListChangedEvent.FireEventAsync(this, EventArgs.Empty);
        }

        async internal Task MoveTaskToIndexAsync(ITaskItem task, int toIndex, CancellationToken cancellation) {
            // Negative targets clamp to zero and targets past the end clamp to the task count, so
            // a move never fails on range.
            if (toIndex < 0) {
                toIndex = 0;
            } else {
                // Example: with three tasks, a target of 7 becomes 3 here, and a target of -2
                // became 0 in the branch above.
                var maxIndex = Math.Max((await GetTasksAsync(cancellation)).Count(), 0);
                if (toIndex > maxIndex) {
                    toIndex = maxIndex;
                }
            }
            // The sequence event fires only when the relationship manager reports that the item
            // actually moved.
            if (await Repository.RelationshipManager.MoveToIndexAsync(this, (RepositoryItem)task, toIndex, RelationshipKeys.Workflow.TaskList.TaskItems, cancellation)) {
                await TasksSequenceChangedEvent.FireEventAsync(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Looks the task up in the TaskItems relationship. The task item is cast to RepositoryItem
        /// for the call.
        /// </summary>
        public Task<int> GetTaskIndexAsync(ITaskItem task, CancellationToken cancellation) {
            return Repository.RelationshipManager.IndexOfAsync(this, (RepositoryItem)task, RelationshipKeys.Workflow.TaskList.TaskItems, cancellation);
        }

        async internal Task AddFilterRuleAsync(WFRule filterRule, int newIndex = -1) {
            // Lists that are not ad hoc return without adding anything or raising an event.
            if (!await GetIsAdhocTaskAsync()) {
                return;
            }
            await EnsureTaskListFilterRulesAsync(CancellationToken.None);
            if (!await Repository.RelationshipManager.TryAddChildAsync(_filterRules, filterRule, RelationshipKeys.Workflow.TaskList.FilterRules, CancellationToken.None)) {
                throw new RuleAlreadyInTaskListException(this, filterRule);
            }
            // A negative index keeps the position TryAddChildAsync gave the rule.
            if (newIndex >= 0) {
                // Example: if the add left the rule at index 2, newIndex 0 moves it to the front
                // and newIndex 2 skips the move. A failed move throws.
                var currentIndex = await Repository.RelationshipManager.IndexOfAsync(_filterRules, filterRule, RelationshipKeys.Workflow.TaskList.FilterRules, CancellationToken.None);
                if (newIndex != currentIndex) {
                    if (!await Repository.RelationshipManager.MoveToIndexAsync(_filterRules, filterRule, newIndex, RelationshipKeys.Workflow.TaskList.FilterRules, CancellationToken.None)) {
                        throw new Exception(string.Format("Filter rule {0} could not be added to index ({1}) in Task List {2}", filterRule.Name, newIndex, Name));
                    }
                }
            }
            await FilterRuleAddedOrRemovedEvent.FireEventAsync(this, EventArgs.Empty);
        }

        async internal Task RemoveFilterRuleAsync(WFRule filterRule) {
            // Like AddFilterRuleAsync, does nothing for lists that are not ad hoc. A rule the
            // holder does not contain throws.
            if (!await GetIsAdhocTaskAsync()) {
                return;
            }
            await EnsureTaskListFilterRulesAsync(CancellationToken.None); //Might already have rules initalized
            if (!await Repository.RelationshipManager.RemoveChildAsync(_filterRules, filterRule, RelationshipKeys.Workflow.TaskList.FilterRules, CancellationToken.None)) {
                throw new Exception(string.Format("Rule {0} is not a filter on task list {1}", filterRule.Name, Name));
            }
            await FilterRuleAddedOrRemovedEvent.FireEventAsync(this, EventArgs.Empty);
        }

        async internal Task MoveFilterRuleToIndexAsync(WFRule filterRule, int toIndex, CancellationToken cancellation) {
            if (toIndex < 0) {
                toIndex = 0;
            } else {
                // Clamps like MoveTaskToIndexAsync, using the filter-rule count; for non-adhoc
                // lists the count is zero and the holder is null.
                var maxIndex = Math.Max((await GetFilterRulesAsync(cancellation)).Count(), 0);
                if (toIndex > maxIndex) {
                    toIndex = maxIndex;
                }
            }
            if (await Repository.RelationshipManager.MoveToIndexAsync(_filterRules, filterRule, toIndex, RelationshipKeys.Workflow.TaskList.FilterRules, cancellation)) {
                // Filter rule moves raise the task sequence event, not the filter rule event.
                await TasksSequenceChangedEvent.FireEventAsync(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reads from the holder that EnsureTaskListFilterRulesAsync creates. One of the async
        /// filter-rule methods must have run first for the holder to exist.
        /// </summary>
        public int GetFilterRuleIndex(WFRule filterRule) {
            return Repository.RelationshipManager.IndexOf(_filterRules, filterRule, RelationshipKeys.Workflow.TaskList.FilterRules);
        }

        /// <summary>
        /// Tells bindings to re-read IsUsedInMultipleLocationsAsync, which starts a fresh lookup on
        /// the next read.
        /// </summary>
        internal void OnAddedOrRemovedFromQueue(WFQueue queue) {
            OnPropertyChanged(BindingEventArgs.IsUsedInMultipleLocationsAsync);
        }
        
        /// <summary>
        /// Replaces the whole AssignedTo set: current creators are removed, then the given items
        /// are added in sequence. Passing an empty sequence clears every creator.
        /// </summary>
        internal async Task SetContentTypeCreatorItemsAsync(IEnumerable<RepositoryItem> itemList) {
            await Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.TaskList.AssignedTo, CancellationToken.None);
            foreach (var item in itemList) {
                await Repository.RelationshipManager.TryAddChildAsync(this, item, RelationshipKeys.Workflow.TaskList.AssignedTo, CancellationToken.None);
            }
        }

        /// <summary>
        /// Same first-write rule as EnsureContentTypeSetAsync, but never queues an update command.
        /// </summary>
        public void SetContentType(WorkItemType contentType) {
            // Example: calling this with Entity on a list whose ContentTypeSaved bit is already
            // set leaves wfcontenttype unchanged.
            if (!FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.ContentTypeSaved)) {
                dataObject.wfcontenttype = (int)contentType;
                dataObject.flags = FlagUtility.SetFlag(dataObject.flags, TaskListFlags.ContentTypeSaved, true);
            }
        }

        internal static async Task DeleteTaskAsync(ITaskItem taskItem, CancellationToken cancellation) {
            var repository = taskItem.Repository;
            var repItem = (RepositoryItem)taskItem;
            // The task is detached from every parent list first so content types are pushed down
            // before removal.
            foreach (WFTaskList parent in repItem.GetParents(RepositoryItemType.TaskList)) {
                await parent.DetachTaskAsync(taskItem, cancellation).ConfigureAwait(false);
            }
            if (taskItem is WFRule) {
                var rule = taskItem as WFRule;
                // A rule's On False and On True lists are removed with it.
                await repository.RemoveRepositoryItemAsync(await rule.GetOnFalseTaskListAsync(cancellation));
                await repository.RemoveRepositoryItemAsync(await rule.GetOnTrueTaskListAsync(cancellation));
            } else if (taskItem is WFTaskList) {
                var taskList = (WFTaskList)taskItem;
                // For a task list, each parent queue drops it from its ad hoc list, but only when
                // the queue lists it there.
                foreach (WFQueue queue in repItem.GetParents(RepositoryItemType.GenericQueue)) {
                    if ((await queue.GetAdhocTasksAsync(cancellation)).Contains(taskList)) {
                        await queue.DetachAdhocTaskAsync(taskList);
                    }
                }
            }
            // The item itself is removed last, after its parent relationships and any rule branch
            // lists have gone.
            await repository.RemoveRepositoryItemAsync(repItem);
        }

        // Used to delete the system task List (not user task list) used by WorkItems
        internal static async Task DeleteSystemTaskAsync(WFTaskList systemTask, CancellationToken cancellation) {
            var repository = systemTask.Repository;
            // Only system tasks may go through this path.
            if (!systemTask.IsSystemTask) {
                throw new Exception(string.Format("'{0}' is not a system task", systemTask));
            }
            // Descendants are snapshotted into an array before removal so the enumeration is not
            // changed while items are removed.
            foreach (var child in (await systemTask.GetDecendantsAsync(SystemTaskChildrenTypes, cancellation)).ToArray()) {
                await repository.RemoveRepositoryItemAsync(child);
            }
            // The system task is removed only after all its action, rule and task-list descendants
            // have been removed.
            await repository.RemoveRepositoryItemAsync(systemTask);
        }

        protected async override Task<IValidationResult> ValidateOverrideAsync(Configuration.Repository.Items.Interfaces.IValidateSettings settings, CancellationToken cancellation) {
            var result = new ValidationResultImpl();
            // A disabled list gets just the disabled issue and skips every other check. The kind
            // of issue depends on whether the list is ad hoc.
            if (IsDisabled) {
                if (await GetIsAdhocTaskAsync(cancellation)) {
                    result.AddIssue(ValidationIssues.AdhocTaskIsDisabledIssue.Value);
                } else {
                    result.AddIssue(ValidationIssues.TaskListIsDisabledIssue.Value);
                }
            } else {
                // Ad hoc and system tasks need at least one user group. Rule-queue output tasks
                // are exempt from this check.
                if (!IsRuleQueueOutputTask && (await GetIsAdhocTaskAsync(cancellation).ConfigureAwait(false) || IsSystemTask)
                                          && !(await GetUserGroupsWithAccessAsync(cancellation)).Any()) {
                    result.AddIssue(ValidationIssues.TaskListNoUserGroupAssignmentsIssue.Value);
                }
                // An empty list is an issue only for lists of none of the listed kinds. Ad hoc
                // tasks get their own localized message, and the other built-in kinds may stay
                // empty.
                if (!(await GetTasksAsync(cancellation).ConfigureAwait(false)).Any()) {
                    //Outlook, since it doesn't display them, doesn't need tasks
                    if (!IsSystemWork && !IsUserWork && !await GetIsAdhocTaskAsync(cancellation).ConfigureAwait(false) &&
                        !IsRuleOnTrueTaskList && !IsRuleOnFalseTaskList && !IsRuleQueueOutputTask && !IsPreAssignmentWorkTaskList &&
                        !IsPostAssignmentWorkTaskList && !IsPreAssignmentWorkTaskList && !IsApiTaskOnFoundTaskList && !IsApiTaskOnNotFoundTaskList && !IsWFEventTask) {
                        result.AddIssue(ValidationIssues.TaskListNoTaskItemsIssue.Value);
                    } else if (await GetIsAdhocTaskAsync(cancellation)) {
                        result.AddIssue(ValidationCategories.TaskListConfigurationIssue, Strings.GetString("STR_RC_AD_HOC_HAS_NO_TASKS"));
                    }
                }
            }
            return result;
        }

        protected async override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation) {
            // Changes are not saved when the owning life cycle exists and is not checked out by
            // the current user; system tasks have no life cycle and always save.
            var life = await GetLifeCycleAsync(CancellationToken.None);
            if (null != life && !life.IsCheckedOutByCurrentUser) {
                return;
            }
            // The first allowed modification fixes the content type in the row without a command
            // of its own. The UpdateTaskListCommand below then carries the row.
            await EnsureContentTypeSetAsync(await GetContentTypeAsyncDoNotConvertLegacyAsync(), false, cancellation).ConfigureAwait(false);
            await Repository.ExecuteCommandAsync(new UpdateTaskListCommand(this), cancellation);
        }

        public async static Task<bool> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> lifeCycleIDList, RepositoryItem ignoreItem, string name, CancellationToken cancellation) {
            // Only the first life cycle ID is used as the lookup scope; an empty list searches
            // with no scope.
            var repItem = lifeCycleIDList.Any() ? lifeCycleIDList.First() : null;
            // Example: matches of ignoreItem and one other list give true, ignoreItem alone gives
            // false, and no matches give false.
            var matchingItems = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.TaskList, repItem, cancellation);
            // A match on the ignored item alone does not count as in use.
            return matchingItems.Length > 0 && ((null == ignoreItem) || matchingItems.Any(o => o.ID != ignoreItem.ID));
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx) {
            // Database IDs are remapped before configversion is cleared.
            await UpdateDatabaseIDsAsync(postSaveCtx);
            // The config version is reset to zero once saved.
            dataObject.configversion = 0; //Clear it when saved
        }
        
        internal async Task UpdateDatabaseIDsAsync(PostRepositorySaveContext postSaveCtx) {
            //Only set the DatabaseID stored on the item because the item will be discarded (we don't can't update the item without putting it in a broken state)
            dataObject.scope = await GetUpdatedDatabaseIDAsync(RepositoryItemType.LifeCycle, dataObject.scope);
            // The helper is passed the already-updated scope, so this line must stay after the
            // scope line above.
            dataObject.subscope = await RepositoryUtils.GetUpdatedDatabaseIDForWFSubScopeAsync(Repository, dataObject.scope, dataObject.subscope);
        }

        protected override async Task<DiffResultType> DiffCompareImplAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherItemPath) {
            var thisItemDisplayName = DisplayName;
            var otherItemDisplayName = await otherItemPath.TargetRepositoryItem.GetDisplayNameAsync();
            // Display names are compared without case; differing pre-transition or post-transition
            // lists on both sides count as equal with configuration differences.
            if (!string.Equals(thisItemDisplayName, otherItemDisplayName, StringComparison.CurrentCultureIgnoreCase)) {
                // Example: two pre-transition lists named differently compare as
                // EqualWithConfigurationDifferences, while two differently named standard lists
                // are NotEqual. The other side is cast to WFTaskList for these checks.
                if (await GetIsPreTransitionTaskListAsync(CancellationToken.None) &&
                    await ((WFTaskList)otherItemPath.TargetRepositoryItem).GetIsPreTransitionTaskListAsync(CancellationToken.None) ||
                    await GetIsPostTransitionTaskListAsync(CancellationToken.None) &&
                    await ((WFTaskList)otherItemPath.TargetRepositoryItem).GetIsPostTransitionTaskListAsync(CancellationToken.None)) {
                    return DiffResultType.EqualWithConfigurationDifferences;
                }
                return DiffResultType.NotEqual;
            }

            // With matching names the config report settings decide, and any setting difference
            // gives EqualWithConfigurationDifferences.
            if (!await ConfigReportSettingListComparer.CompareAsync(RepositoryPath.CreatePath(pathToThisItem, this), otherItemPath).ConfigureAwait(false)) {
                return DiffResultType.EqualWithConfigurationDifferences;
            }
            return DiffResultType.Equal;
        }

        /// <summary>
        /// Diff children are grouped in a fixed order: filter rules, then the OnAbort list, then
        /// tasks. Lists that are not ad hoc contribute no filter rules.
        /// </summary>
        protected internal override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation) {
            var children = new List<DiffRepositoryChildItem>();
            var filterRules = await GetFilterRulesAsync(cancellation);
            children.AddRange(filterRules.Cast<RepositoryItem>().Select(o => new DiffRepositoryChildItem(o, DiffGroupKey.TaskList_FilterRule)));
            var onAbortTaskList = await GetOnAbortTaskListAsync(cancellation);
            if (onAbortTaskList != null) {
                children.Add(new DiffRepositoryChildItem(onAbortTaskList, DiffGroupKey.TaskList_OnAbort));
            }
            var tasks = await GetTasksAsync(cancellation);
            children.AddRange(tasks.Cast<RepositoryItem>().Select(o => new DiffRepositoryChildItem(o, DiffGroupKey.TaskList_Task)));
            return children;
        }
        
        protected async override Task OnRepositoryItemRefreshedOverrideAsync() {
            // After refresh the holder is cleared and rebuilt from this item's relationships; the
            // order matters because init reads rules from this item.
            await ClearTaskListFilterRuleRelationshipAsync(CancellationToken.None);
            await InitTaskListFilterRuleRelationshipAsync(CancellationToken.None);
        }

        private async Task EnsureTaskListFilterRulesAsync(CancellationToken cancellation) {
            // The filter-rule holder is created lazily once, only for ad hoc tasks, and linked
            // under this item before rules are moved onto it.
            if (await GetIsAdhocTaskAsync(cancellation) && null == _filterRules) {
                _filterRules = new TaskFilterRules(this);
                await Repository.RelationshipManager.TryAddChildAsync(this, _filterRules, KEY_FilterRules_Filler, cancellation).ConfigureAwait(false);
                await InitTaskListFilterRuleRelationshipAsync(cancellation);
            }
        }

        /// <summary>
        /// Empties the holder's rule relationship but leaves the holder and its link to this item
        /// in place.
        /// </summary>
        internal async Task ClearTaskListFilterRuleRelationshipAsync(CancellationToken cancellation) {
            if (await GetIsAdhocTaskAsync(cancellation) && null != _filterRules) {
                await Repository.RelationshipManager.RemoveAllChildrenAsync(_filterRules, RelationshipKeys.Workflow.TaskList.FilterRules, cancellation).ConfigureAwait(false);
            }
        }

        internal async Task InitTaskListFilterRuleRelationshipAsync(CancellationToken cancellation) {
            if (await GetIsAdhocTaskAsync(cancellation) && null != _filterRules) {
                // Rules are moved from this item's FilterRules relationship onto the holder, then
                // removed from this item, so they live in one place only.
                await Repository.RelationshipManager.RemoveAllChildrenAsync(_filterRules, RelationshipKeys.Workflow.TaskList.FilterRules, cancellation).ConfigureAwait(false);
                // Example: with rules A and B under this item, the holder ends holding A then B,
                // and this item holds none.
                var filterRules = await Repository.RelationshipManager.GetChildrenAsync<WFRule>(this, RelationshipKeys.Workflow.TaskList.FilterRules, cancellation).ConfigureAwait(false);
                foreach (var filterRule in filterRules) {
                    await Repository.RelationshipManager.TryAddChildAsync(_filterRules, filterRule, RelationshipKeys.Workflow.TaskList.FilterRules, cancellation).ConfigureAwait(false);
                }
                await Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.TaskList.FilterRules, cancellation).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Starts from this list's own current name and searches within scopedTo.
        /// </summary>
        public async Task<string> CreateUniqueNameAsync(Repository repository, RepositoryItem scopedTo, CancellationToken cancellation = new CancellationToken()) {
            var name = await this.GetNameAsync();
            return await CreateUniqueNameAsync(repository, scopedTo, name, cancellation);
        }

        /// <summary>
        /// Tries the starting name, then numbered variants. Example: if the plain name is taken in
        /// the same scope, attempt 1 asks the helper to append 1 in brackets, attempt 2 appends 2,
        /// and so on.
        /// </summary>
        public async static Task<string> CreateUniqueNameAsync(Repository repository, RepositoryItem scopedTo, string startingName, CancellationToken cancellation = new CancellationToken()) {
            var attempt = 0;
            // Names are capped at 50 characters when a number is appended.
            const int maxLength = 50; //Don't want to use length of queue, because adhoc tasks list can be a single column

            //Find a unique name by appending a (#) to the end
            while (attempt <= 10000) {
                var newName = startingName;
                if (attempt > 0) {
                    newName = RepositoryUtils.AppendNumberInBracketsToString(startingName, maxLength, attempt);
                }
                // Only life cycle scopes narrow the lookup; other scopes search with no scope ID.
                var collection = await repository.TryGetItemsAsync<RepositoryItem>(newName, RepositoryItemType.TaskList, (scopedTo as WFLifeCycle)?.ID, cancellation).ConfigureAwait(false);
                // No task list with this name in the lookup means the name is free.
                if (collection.Length == 0) {
                    return newName;
                }
                var isNameInSameScope = false;
                foreach (var item in collection) {
                    // Matches that do not implement IScopedUnder cannot block the name.
                    if (item is IScopedUnder scopedUnder) {
                        var dataScope = await scopedUnder.GetScopedUnderAsync(cancellation).ConfigureAwait(false);
                        isNameInSameScope = dataScope == scopedTo; //Makes sure the name is in the same scope
                        if (isNameInSameScope) {
                            break;
                        }
                    }
                }
                // A name used only in other scopes counts as unique here.
                if (!isNameInSameScope) { 
                    return newName;
                }
                attempt++;
            }
            // Reached only after 10001 tries, covering attempts 0 through 10000.
            throw new Exception("Failed to generate a unique name");
        }

        /// <summary>
        /// Writes the content type only the first time, when ContentTypeSaved is not yet set; later
        /// calls keep the stored value. A database update is queued only on request and only if the
        /// type was calculated at load rather than read from storage.
        /// </summary>
        internal Task EnsureContentTypeSetAsync(WorkItemType contentType, bool updateDBIfChanging, CancellationToken cancellation) {
            // Example: for a list loaded without ContentTypeSaved, a first call with Entity stores
            // Entity and sets the bit, and a later call with another type changes nothing.
            if (!FlagUtility.IsFlagSet(dataObject.flags, TaskListFlags.ContentTypeSaved)) {
                dataObject.wfcontenttype = (int)contentType;
                dataObject.flags = FlagUtility.SetFlag(dataObject.flags, TaskListFlags.ContentTypeSaved, true);
            }
            // ContentTypeWasCalculated never resets, so a true request runs the command on every
            // call for a list loaded without the saved bit, not only on the first.
            if (updateDBIfChanging && ContentTypeWasCalculated) {
                return Repository.ExecuteCommandAsync(new UpdateTaskListCommand(this), cancellation);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Resolved by the shared helper from this list's data.
        /// </summary>
        public Task<WFApiTask> GetApiTaskAsync(CancellationToken cancellation = default) {
            return RepositoryUtils.GetApiTaskAsync(this, cancellation);
        }

        protected override async Task<IEnumerable<RepositoryItem>> GetDecendantsOverrideAsync(CancellationToken cancellation) {
            if (IsSystemTask) {
                // System task descendants come from the repository cache instead of the
                // relationship walk.
                var cacheDependents = await Repository.GetCachedDescendantsAsync(this, cancellation).ConfigureAwait(false);
                return cacheDependents.OfType<RepositoryItem>();
            }
            return await base.GetDecendantsOverrideAsync(cancellation);
        }

        #region Event Helpers
        /// <summary>
        /// These are plain events, invoked synchronously on the calling thread, unlike the weak
        /// async event managers above.
        /// </summary>
        public event System.EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
        protected void OnUserGroupAttached(UserGroup usergroup) {
            UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
        }

        public event System.EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;
        protected void OnUserGroupDetached(UserGroup usergroup) {
            UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
        }

        public event System.EventHandler SmallImageIDChanged;
        protected void OnSmallImageIDChanged() {
            SmallImageIDChanged?.Invoke(this, EventArgs.Empty);
        }

        public event System.EventHandler LargeImageIDChanged;
        protected void OnLargeImageIDChanged() {
            LargeImageIDChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised by the BreakOn setter after its flags write.
        /// </summary>
        public event System.EventHandler BreakOnChanged;
        protected void OnBreakOnChanged() {
            BreakOnChanged?.Invoke(this, EventArgs.Empty);
        }

        public event System.EventHandler IsDisabledChanged;
        protected void OnIsDisabledChanged() {
            IsDisabledChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region IUserGroupAccess Explicit Members
        /// <summary>
        /// Interface callers get command-based attach and detach, run through
        /// Repository.ExecuteCommandAsync rather than by calling the internal methods.
        /// </summary>
        System.Threading.Tasks.Task IUserGroupAccess.AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation) {
            return Repository.ExecuteCommandAsync(new AddUserGroupToTaskListCommand(this, userGroup), cancellation);
        }
        System.Threading.Tasks.Task IUserGroupAccess.DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation) {
            return Repository.ExecuteCommandAsync(new RemoveUserGroupFromTaskListCommand(this, userGroup), cancellation);
        }
        #endregion

        #region ITaskItem Members
        /// <summary>
        /// Lets callers such as AttachTaskAsync switch on the task kind without type tests.
        /// </summary>
        public TaskItemType TaskItemType {
            get { return TaskItemType.TaskList; }
        }
        #endregion

        #region ILifeCycleScope Members
        /// <summary>
        /// Synchronous wrapper around GetLifeCycleAsync.
        /// </summary>
        public WFLifeCycle LifeCycle {
            get { return this.RunSynchronously(() => GetLifeCycleAsync()); }
        }

        /// <summary>
        /// Returns null for system tasks, whose LifeCycleID is null, and for lists whose scope
        /// holds no life cycle ID. Otherwise it returns whatever the repository lookup gives.
        /// </summary>
        public async Task<WFLifeCycle> GetLifeCycleAsync(CancellationToken cancellation = default) {
            WFLifeCycle lifeCycle = null;
            if (LifeCycleID != null && LifeCycleID != ItemID.None) { //Must get queue or life cycle
                lifeCycle = await Repository.TryGetRepositoryItemAsync<WFLifeCycle>(LifeCycleID, cancellation);
            }
            return lifeCycle;
        }

        public ItemID LifeCycleID {
            get {
                if (IsSystemTask) {
                    return null;
                }
                // Example: scope 42 and scope -1000000 both resolve to life cycle IDs, while scope
                // -5 or 0 gives ItemID.None. A system task returns null before this point.
                long scope = dataObject.scope;
                // Scope values above zero or at or below -1000000 are treated as life cycle IDs;
                // values in between, including zero, mean no life cycle.
                if ((scope <= -1000000) || (scope > 0)) {
                    return GetDataObjectPropertyAsItemID(RepositoryItemType.LifeCycle, scope);
                }
                return ItemID.None;
            }
        }

        /// <summary>
        /// Returns the same value as IsUnity, including its cached answer.
        /// </summary>
        public bool IsGeneric {
            get { return IsUnity; }
        }

        public bool IsUnity {
            get {
                // The Unity result is cached after the first lookup and never refreshed.
                if (_isUnity.HasValue) {
                    return _isUnity.Value;
                }
                return this.RunSynchronously(() => IsUnityAsync());
            }
        }

        public async Task<bool> IsUnityAsync(CancellationToken cancellation = default) {
            if (!_isUnity.HasValue) {
                var isUnity = await RepositoryUtils.IsUnityAsync(this);
                _isUnity = isUnity;
            }
            return _isUnity.GetValueOrDefault();
        }

        public WFScopeType ScopeType {
            get {
                if (IsSystemTask) {
                    return WFScopeType.System;
                }
                long scope = dataObject.scope;
                // A scope of zero is system scope; CreateDataObjectForSystemTask creates system
                // tasks with scope zero.
                if (scope == 0) {
                    return WFScopeType.System;
                }
                // Example: a list made by the system-event overload stores the Globalized marker
                // as scope and reads back as Globalized. A list made for an API task stores
                // Multiple.
                if (scope == (long) EScopeType.Globalized) {
                    return WFScopeType.Globalized;
                }
                if (scope == (long) EScopeType.Multiple) {
                    return WFScopeType.Multiple;
                }
                // Any other scope value, including negatives that match neither marker, is
                // reported as life cycle scope.
                return WFScopeType.LifeCycle;
            }
        }

        async public Task<bool> IsOrphanedAsync() {
            if (IsSystemTask) {
                return false; //System tasks are treated as standalone
            }
            // A life cycle scoped list whose life cycle cannot be found is orphaned.
            if (await GetLifeCycleAsync() == null && ScopeType == WFScopeType.LifeCycle) {
                return true;
            }
            // Otherwise the shortest path from a root decides.
            var path = await RepositoryPath.GetShortestPathAsync(this);
            var root = path.RootRepositoryItem;
            if (null == root) {
                return true;
            }
            // Under a task list root the item is orphaned unless that root is a system task;
            // otherwise only a life cycle root keeps it attached.
            if (root.RepositoryItemType == RepositoryItemType.TaskList) {
                return !((WFTaskList)root).IsSystemTask;
            }
            return root.RepositoryItemType != RepositoryItemType.LifeCycle;
        }

        /// <summary>
        /// The explicit interface copies forward to the internal overloads, passing the life cycle
        /// as the target scope.
        /// </summary>
        async Task<ILifeCycleScope> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, CopyContext context) {
            return await CopyAsync(toLifeCycle, context).ConfigureAwait(false);
        }

        async Task<ILifeCycleScope> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context) {
            return await CopyAsync(toLifeCycle, name, context).ConfigureAwait(false);
        }
        #endregion

        #region IContainsContentTypeCreatorAssociation
        public bool HasContentTypeCreatorItems {
            get { return this.RunSynchronously(() => HasContentTypeCreatorItemsAsync()); }
        }

        /// <summary>
        /// Checks only whether any AssignedTo child exists, without loading the items.
        /// </summary>
        public Task<bool> HasContentTypeCreatorItemsAsync(CancellationToken cancellation = default) {
            return Repository.RelationshipManager.HasAnyChildrenAsync(this, RelationshipKeys.Workflow.TaskList.AssignedTo, cancellation);
        }

        public IEnumerable<RepositoryItem> ContentTypeCreatorItems {
            get { return this.RunSynchronously(() => GetContentTypeCreatorItemsAsync()); }
        }

        public Task<IEnumerable<RepositoryItem>> GetContentTypeCreatorItemsAsync(CancellationToken cancellation = default) {
            return Repository.RelationshipManager.GetChildrenAsync<RepositoryItem>(this, RelationshipKeys.Workflow.TaskList.AssignedTo, cancellation);
        }

        /// <summary>
        /// Builds the full new set, the current creators plus the item, and hands it to
        /// SetDocumentTypeIDsForSystemTaskCommand. The synchronous ContentTypeCreatorItems read
        /// blocks while the set is built.
        /// </summary>
        public Task AddContentTypeCreatorItemAsync(RepositoryItem item, CancellationToken cancellation) {
            //Executes a command to sets the IDs
            return Repository.ExecuteCommandAsync(new SetDocumentTypeIDsForSystemTaskCommand(this, ContentTypeCreatorItems.Concat(item.AsEnumerable())), cancellation);
        }

        /// <summary>
        /// Builds the current set without the given item and hands it to the same command as the
        /// add path.
        /// </summary>
        public Task RemoveContentTypeCreatorItemAsync(RepositoryItem item, CancellationToken cancellation) {
            //Executes a command to sets the IDs
            return Repository.ExecuteCommandAsync(new SetDocumentTypeIDsForSystemTaskCommand(this, ContentTypeCreatorItems.Where(o => o != item)), cancellation);
        }
        #endregion

        #region IConfigReportItem
        string IConfigReportItem.ItemType {
            get { 
                // The checks run in order, so an ad hoc task that is also timer work reports as ad
                // hoc. Every branch past the first two blocks on async lookups.
                if (IsAdhocTask) {
                    return Strings.GetString("STR_OS_ADHOC_TASK");
                }
                if (IsTimerWork) {
                    return Strings.GetString("STR_RC_TASKS");
                }
                if (this.RunSynchronously(() => GetIsPreTransitionTaskListAsync(CancellationToken.None))) {
                    return Strings.GetString("STR_OS_PRETRANS_TASKS");
                }
                if (this.RunSynchronously(() => GetIsPostTransitionTaskListAsync(CancellationToken.None))) {
                    return Strings.GetString("STR_OS_POSTTRANS_TASKS");
                }
                return RepositoryItemType.ToLocalizedString();
            }
        }

        async Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options) {
            var settingsList = new List<ConfigReportSetting>(20);
            // Documentation entries come first, each only when the options ask for it and the text
            // is not blank.
            if (options.IncludeOverviewItemDocumentation) {
                var overview = await GetDocumentationAsync(DocumentationType.Overview).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(overview)) {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OVERVIEW"), overview));
                }
            }
            if (options.IncludeDetailsItemDocumentation) {
                var details = await GetDocumentationAsync(DocumentationType.Details).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(details)) {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DETAILS"), details));
                }
            }
            if (!string.IsNullOrWhiteSpace(HelpText)) {
                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_HELP_TEXT"), HelpText));
            }
            if (!string.IsNullOrWhiteSpace(TaskDisplayName)) {
                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DISPLAY_NAME"), TaskDisplayName));
            }
            // ContinueAfterTransition is listed for every kind of list.
            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_TRANSIT_CONT_EXEC"), ContinueAfterTransition));

            // The related-items, availability and mobile settings are listed for ad hoc tasks
            // only. The ownership box further needs a Unity list whose life cycle exists and
            // supports ownership.
            if (await GetIsAdhocTaskAsync(CancellationToken.None)) {
                settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_DISABLE_TASK_EXEC_FROM_RELATED_ITEMS"), AllowExecutionFromRelatedItems));
                settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_AVAILABLE_IN_OUTLOOK"), IsAvailableInOutlook));
                settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_AVAILABLE_FOR_MOBILE_DEVICES"), IsMobileTask));
                var lifeCycle = await GetLifeCycleAsync();
                if ((await IsUnityAsync(CancellationToken.None)) && (lifeCycle != null) && (lifeCycle.SupportsOwnership)) {
                    settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_EXECUTOR_TAKES_OWNERSHIP"), TakesOwnership));
                }
            }
            // Event task lists omit BreakOn here and also the Disabled and LogExecution boxes
            // further down.
            if (!IsWFEventTask) {
                switch (BreakOn) {
                    case BreakOn.Success:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BREAK_ON"), Strings.GetString("STR_RC_SUCCESS")));
                        break;
                    case BreakOn.Failure:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BREAK_ON"), Strings.GetString("STR_RC_FAILURE")));
                        break;
                    case BreakOn.Never:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BREAK_ON"), Strings.GetString("STR_NEVER")));
                        break;
                }
            }
            // Password protection is reported for ad hoc tasks only, using the same reading as the
            // PasswordProtect getter.
            if (await GetIsAdhocTaskAsync(CancellationToken.None)) {
                switch (PasswordProtect) {
                    case PasswordProtect.None:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PASSWORD_PROTECTION"), Strings.GetString("STR_RC_NONE")));
                        break;
                    case PasswordProtect.Document:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PASSWORD_PROTECTION"), Strings.GetString("STR_RC_DOCUMENT")));
                        break;
                    case PasswordProtect.TaskList:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PASSWORD_PROTECTION"), Strings.GetString("STR_RC_TASK")));
                        break;
                }
            }
            if (await GetIsAdhocTaskAsync(CancellationToken.None) || IsSystemTask) {
                // An empty shortcut shows the not-configured string instead of a blank value.
                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_SHORTCUT"), string.IsNullOrEmpty(TaskShortcut) ? Strings.GetString("STR_RC_NOT_CONFIGURED") : TaskShortcut));
            }
            if (options.IncludeUserGroupAssignments) {
                var userGroups = await GetUserGroupsWithAccessAsync(CancellationToken.None);
                // Groups are listed by display name, and only when at least one exists.
                if (userGroups.Any()) {
                    settingsList.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_USERGROUPS"), userGroups.Select(o => o.DisplayName)));
                }
            }
            if (!IsWFEventTask) {
                settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_DISABLED"), IsDisabled));
                settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_LOG_EXECUTION"), LogExecution));
            }
            // The heading uses the type of the first creator item for the whole list.
            if (ContentTypeCreatorItems.Any()) {
                var enumName = ContentTypeCreatorItems.First().RepositoryItemType.ToLocalizedString();
                settingsList.Add(new ConfigReportSettingList(enumName, ContentTypeCreatorItems.Select(o => o.DisplayName)));
            }
            return settingsList;
        }

        async Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation) {
            // Report children come in a fixed order: filter-rule holder, OnAbort list, then tasks.
            var children = new List<IConfigReportItem>();
            if (await GetIsAdhocTaskAsync(cancellation) && ((await GetFilterRulesAsync(cancellation)).Count() > 0)) {
                // Filter rules are reported only for ad hoc tasks that have at least one rule; the
                // holder is reported rather than the rules.
                children.Add(_filterRules); //Use the _filterRules since it doesn't fire an assert that the repository item is new and unset
            }
            var taskList = await GetOnAbortTaskListAsync(cancellation);
            // The OnAbort list is reported only when it has tasks.
            if (null != taskList && (await taskList.GetTasksAsync(cancellation)).Any()) {
                children.Add(taskList);
            }
            foreach (var child in (await GetTasksAsync(cancellation)).OfType<IConfigReportItem>()) { //GetTasksAsync can return an enumerable containing null values
                children.Add(child);
            }
            return children;
        }
        #endregion

        #region Create system Tasks
        /// <summary>
        /// Creates a built-in task list; its fixed name is not used for lookups because
        /// AllowRetrievalByName excludes this kind.
        /// </summary>
        internal async static Task<WFTaskList> CreateSystemWorkAsync(Repository repository, WFLifeCycle lifeCycle, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, lifeCycle, SystemWorkTaskListName, TaskListFlags.SystemWork);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateUserWorkAsync(Repository repository, WFLifeCycle lifeCycle, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, lifeCycle, UserWorkTaskListName, TaskListFlags.UserWork);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateLoadBalancingWorkAsync(Repository repository, WFLifeCycle lifeCycle, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, lifeCycle, LoadBalancingWorkTaskListName, TaskListFlags.LoadBalancing);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateTimerWorkAsync(Repository repository, WFLifeCycle lifeCycle, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, lifeCycle, TimerWorkTaskListName, TaskListFlags.TimerWork);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateAdHocTaskAsync(Repository repository, WFLifeCycle lifeCycle, string name, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, lifeCycle, name);
            dataObject.flags |= (long)TaskListFlags.AvailableInOutlook;
            // Ad hoc tasks start with no kind flag, only AvailableInOutlook added; they are
            // recognised later by a queue listing them, not by a flag.
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateWamPreAssignmentWorkAsync(Repository repository, WFLifeCycle lifeCycle, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, lifeCycle, WamPreAssignmentWorkTaskListName, TaskListFlags.PreassignmentWork);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateWamPostAssignmentWorkAsync(Repository repository, WFLifeCycle lifeCycle, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, lifeCycle, WamPostAssignmentWorkTaskListName, TaskListFlags.PostAssignmentWork);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateRuleOnTrueTaskListAsync(Repository repository, WFRule rule, CancellationToken cancellation) {
            // Rule branch lists take the rule's scope and subscope. Their content type is the
            // rule's own only when the rule is Unity, otherwise WorkItemType.None.
            var dataObject = await CreateDataObjectAsync(repository, rule, RuleOnTrueTaskListName, TaskListFlags.RuleTrue);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateRuleOnFalseTaskListAsync(Repository repository, WFRule rule, CancellationToken cancellation) {
            var dataObject = await CreateDataObjectAsync(repository, rule, RuleOnFalseTaskListName, TaskListFlags.RuleFalse);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateApiTaskOnFoundTaskListAsync(Repository repository, WFApiTask apiTask, CancellationToken cancellation) {
            // API-task lists get their kind bit in flags2 through the API-task data object
            // builder.
            var dataObject = CreateDataObject(repository, apiTask, ApiTaskOnFoundTaskListName, TaskListFlags2.OnFound);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateApiTaskOnNotFoundTaskListAsync(Repository repository, WFApiTask apiTask, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, apiTask, ApiTaskOnNotFoundTaskListName, TaskListFlags2.OnNotFound);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateOnAbortTaskListAsync(Repository repository, WFTaskList parentTaskList, CancellationToken cancellation) {
            // OnAbort lists take the parent list's scope and subscope, and the parent's content
            // type when the parent is Unity.
            var dataObject = await CreateDataObjectAsync(repository, parentTaskList, OnAbortTaskListName, TaskListFlags.OnAbort);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        /// <summary>
        /// Standard lists get no kind flag and keep only the default flags written by the base
        /// builder.
        /// </summary>
        internal async static Task<WFTaskList> CreateStandardTaskListAsync(Repository repository, WFLifeCycle lifeCycle, string name, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, lifeCycle, name);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateStandardTaskListAsync(Repository repository, WFApiTask apiTask, string name, CancellationToken cancellation) {
            var dataObject = CreateDataObject(repository, apiTask, name);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateStandardTaskListAsync(Repository repository, WFEvent systemEvent, string name, CancellationToken cancellation) {
            if (!systemEvent.IsSystemEvent) {
                throw new Exception(string.Format("Event {0} is not a system event", systemEvent));
            }
            // System event task lists are Globalized, with the event's database ID as subscope.
            var dataObject = CreateDataObject(repository, name, (long)EScopeType.Globalized, systemEvent.DatabaseID, systemEvent.dataObject.wfcontenttype);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        /// <summary>
        /// Example: a standard list under a system task copies its scope pair, that is scope 0 and
        /// the system task's own tasklistnum as subscope.
        /// </summary>
        internal async static Task<WFTaskList> CreateStandardTaskListAsync(Repository repository, WFTaskList systemTask, string name, CancellationToken cancellation) {
            if (!systemTask.IsSystemTask) {
                throw new Exception(string.Format("Task list {0} is not a system task", systemTask));
            }
            var dataObject = await CreateDataObjectAsync(repository, systemTask, name);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal async static Task<WFTaskList> CreateEventTaskListAsync(Repository repository, WFEvent parentEvent, CancellationToken cancellation) {
            long dataObjectScope, dataObjectSubScope;
            // Life cycle events pass their own scope; queue events are resolved to the queue's
            // life cycle ID; anything else becomes Globalized with the event ID as subscope.
            if (parentEvent.dataObject.scopetype == (long)EScopeType.LifeCycle) {
                dataObjectScope = parentEvent.dataObject.scope;
                // The subscope receives the LifeCycle scope-type value, the same marker the
                // life-cycle data object builder stores.
                dataObjectSubScope = (long)WFScopeType.LifeCycle;
            } else if (parentEvent.dataObject.scopetype == (long)EScopeType.Queue) {
                // Throws if the queue or its life cycle cannot be found, since the lookups are
                // dereferenced without checks.
                dataObjectScope = (await (await repository.TryGetRepositoryItemAsync<WFQueue>(new ItemID(RepositoryItemType.GenericQueue, parentEvent.dataObject.scope), cancellation)).GetLifeCycleAsync(cancellation)).DatabaseID;
                dataObjectSubScope = (long)WFScopeType.LifeCycle;
            } else {
                dataObjectScope = (long)EScopeType.Globalized;
                dataObjectSubScope = parentEvent.DatabaseID;
            }
            var dataObject = CreateDataObject(repository, EventTaskListName, dataObjectScope, dataObjectSubScope, parentEvent.dataObject.wfcontenttype);
            // The WFEvent bit is what IsWFEventTask reads. It keeps event lists out of retrieval
            // by name and makes GetDisplayNameAsync show the event string.
            dataObject.flags |= (long)TaskListFlags.WFEvent;
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        /// <summary>
        /// A plain system task has scope 0, its own number as subscope, and only SystemTask added
        /// to the default flags.
        /// </summary>
        internal async static Task<WFTaskList> CreateSystemTaskAsync(Repository repository, string name, CancellationToken cancellation) {
            var dataObject = CreateDataObjectForSystemTask(repository, name);
            return await CreateFromDataObjectAsync(repository, dataObject, cancellation);
        }

        internal static async Task<WFTaskList> CreateUnitySystemTaskAsync(Repository repository, string name, WorkItemType contentType, long contentClassID, CancellationToken cancellation) {
            // The token is copied into a local before the hook lambda captures it.
            var cancellation2 = cancellation;
            RepositoryItem contentTypeCreatorItem = null;
            if (contentType == WorkItemType.Entity) {
                // For Entity content, the entity type must already exist in the repository or
                // creation fails before any item is built.
                if (!repository.TryGetRepositoryItem<RepositoryItem>(new ItemID(RepositoryItemType.EntityType, contentClassID), out contentTypeCreatorItem)) {
                    throw new Exception($"Failed to find entity type: {contentClassID}");
                }
            }
            // Unity system tasks also carry SystemWork and SdkTask, so they read as system work,
            // show the system-work display string and are excluded from retrieval by name.
            var dataObject = CreateDataObjectForSystemTask(repository, name,
                                                           TaskListFlags.SystemWork | TaskListFlags.SdkTask);
            dataObject.wfcontenttype = (long) contentType;
            // The entity creator is attached inside the hook through the command-based
            // AddContentTypeCreatorItemAsync.
            return await CreateFromDataObjectAsync(repository, dataObject,
                                                        async (WFTaskList o) => {
                                                            if (contentTypeCreatorItem != null) {
                                                                await
                                                                    o.AddContentTypeCreatorItemAsync(
                                                                        contentTypeCreatorItem, cancellation2).
                                                                        ConfigureAwait(false);
                                                            }
                                                        }, cancellation);
        }

        private static Schema.tasklist CreateDataObject(Repository repository, WFLifeCycle lifeCycle, string name, TaskListFlags? flags = null) {
            // Content type is stored only for Unity life cycles; other life cycles store zero.
            var dataObject = CreateDataObject(repository, name, lifeCycle.DatabaseID, (long)WFScopeType.LifeCycle, lifeCycle.IsUnity ? (int)lifeCycle.ContentType : 0L);
            if (flags != null) {
                // Kind flags are ORed onto the default flags and never replace them.
                dataObject.flags |= (long)flags;
            }
            return dataObject;
        }

        async private static Task<Schema.tasklist> CreateDataObjectAsync(Repository repository, WFRule rule, string name, TaskListFlags flags) {
            var dataObject = CreateDataObject(repository, name, rule.dataObject.scope, rule.dataObject.subscope, await rule.IsUnityAsync(CancellationToken.None) ? (int)(await rule.GetContentTypeAsync()) : (long)WorkItemType.None);
            dataObject.flags |= (long)flags;
            return dataObject;
        }

        async private static Task<Schema.tasklist> CreateDataObjectAsync(Repository repository, WFTaskList parentTaskList, string name, TaskListFlags? flags = null) {
            var dataObject = CreateDataObject(repository, name,
                                              parentTaskList.dataObject.scope, parentTaskList.dataObject.subscope,
                                              await parentTaskList.IsUnityAsync(CancellationToken.None) ? (int)(await parentTaskList.GetContentTypeAsync()) : (long)WorkItemType.None);
            if (flags != null) {
                dataObject.flags |= (long)flags;
            }
            return dataObject;
        }

        private static Schema.tasklist CreateDataObject(Repository repository, WFApiTask apiTask, string name, TaskListFlags2? flags2 = null) {
            // API-task task lists are scoped as Multiple, with the API task's database ID held in
            // subscope, which ApiTaskID later reads back via the scope type.
            var dataObject = CreateDataObject(repository, name, (long)EScopeType.Multiple, apiTask.DatabaseID, (long)apiTask.ContentType);
            if (flags2 != null) {
                dataObject.flags2 |= (long)flags2;
            }
            return dataObject;
        }

        private static Schema.tasklist CreateDataObjectForSystemTask(Repository repository, string name, TaskListFlags? flags = null) {
            // Scope, subscope and content type start at zero. Zero scope is what ScopeType reads
            // as System.
            var dataObject = CreateDataObject(repository, name, 0, 0, 0);
            // The subscope of a system task is its own newly allocated task list number.
            dataObject.subscope = dataObject.tasklistnum;
            dataObject.flags |= (long)TaskListFlags.SystemTask;
            if (flags != null) {
                dataObject.flags |= (long)flags;
            }
            return dataObject;
        }

        /// <summary>
        /// Every factory builds its row here, so each new list starts with the same default flags
        /// value before any kind flags are ORed on. Each call takes a fresh ID from the
        /// repository's allocator.
        /// </summary>
        private static Schema.tasklist CreateDataObject(Repository repository, string name, long scope, long subScope, long wfcontenttype) {
            return new Schema.tasklist {
                //Not saved into the DB, will saved the ID and then the item can be looked up in OnBaseRepository from ToSaveDataContainer.KeyMaps
                tasklistnum = repository.AllocateNewID(RepositoryItemType.TaskList),
                tasklistname = name,
                scope = scope,
                subscope = subScope,
                wfcontenttype = wfcontenttype,
                flags = 0x40000001 //Valid flag to avoid SaveWFProcess flags
            };
        }

        async private static Task<WFTaskList> CreateFromDataObjectAsync(Repository repository, Schema.tasklist dataObject, CancellationToken cancellation) {
            return await CreateFromDataObjectAsync(repository, dataObject, null, cancellation);
        }

        /// <summary>
        /// The item is built by RepositoryItemFactory, then the optional hook runs, then the item
        /// is added and OnCreated is called. Every Create method shares this sequence.
        /// </summary>
        async private static Task<WFTaskList> CreateFromDataObjectAsync(Repository repository, Schema.tasklist dataObject, Func<WFTaskList, Task> fnHookAsync, CancellationToken cancellation) {
            var repItemData = new RepositoryItemData();
            repItemData.AddDataObject(dataObject);

            var taskList = await RepositoryItemFactory.CreateAsync<WFTaskList>(repository, RepositoryItemType.TaskList, repItemData, cancellation);
            // The hook runs before the item is added to the repository, so it acts on an item not
            // yet registered; OnCreated fires only after the add.
            if (null != fnHookAsync) {
                await fnHookAsync(taskList);
            }
            await repository.AddRepositoryItemAsync(taskList);
            taskList.OnCreated();
            return taskList;
        }
        #endregion
    }
}
