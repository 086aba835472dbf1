/*
 * Defines the repository item for a workflow event: one `wfevent` row plus its `wfeventprops`
 * rows, scoped to a system, a life cycle or a queue by the row's `scopetype`/`scope` pair. The
 * static create methods build the raw row, wrap it in item data carrying a `LifeCycleID` property,
 * create the item through the factory and register it. On initialization an unsaved event gets a
 * task list child and the property rows are loaded into a name-keyed dictionary; before
 * serialization that dictionary is written back as fresh rows. Event source items, the task list
 * and the owning life cycle or queue are all reached through the repository's relationship
 * manager, not through fields. Copying, validation, diffing and the configuration report read from
 * these same relationships and flag bits.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Registers the class as the item for the workflow event type and scopes it under life cycles;
    /// the class also answers as a life cycle scope, a config report item and a holder of content
    /// type creator associations.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WFEVENT)]
    [RepositoryItemScopedTo(RepositoryItemType.WFLIFECYCLE)]
    public class WFEvent : RepositoryItem<wfevent>, ILifeCycleScope, IWFScope, IConfigReportItem, IContainsContentTypeCreatorAssociation, IIsDisabled, IItemDocumentation, IScopedUnder
    {
        #region Static Fields
        /// <summary>
        /// This and the next three accessors let the base class read and write the ID
        /// (`wfeventnum`) and name (`wfeventname`) of the raw row without knowing its type; they go
        /// to the base constructor together with the matching column names.
        /// </summary>
        private static readonly Func<wfevent, long> fnGetID = o => o.wfeventnum;
        private static readonly Action<wfevent, long> fnSetID = (o, v) => o.wfeventnum = v;
        private static readonly Func<wfevent, string> fnGetName = o => o.wfeventname;
        private static readonly Action<wfevent, string> fnSetName = (o, v) => o.wfeventname = v;
        /// <summary>
        /// Child item types that DeleteAsync removes before the event itself, used only when the
        /// event is a system event.
        /// </summary>
        private static readonly RepositoryItemType[] EventChildrenTypes = {
            RepositoryItemType.TASKITEM,
            RepositoryItemType.CONDITIONITEM,
            RepositoryItemType.WFTASKLIST
        };
        #endregion

        #region Lifecycle
        /// <summary>
        /// Name length limit handed to the unique-name helper when a copy needs a name not yet used
        /// in the target life cycle.
        /// </summary>
        private const int MaxEventNameLength = 80;
        /// <summary>
        /// Property bag keyed by property name; filled from `wfeventprops` rows in InitializeAsync
        /// and turned back into rows in OnBeforeSerializeAsync, so in-memory edits reach storage
        /// only through serialization.
        /// </summary>
        private Dictionary<string, WFEventProperty> _properties = new Dictionary<string, WFEventProperty>();
        /// <summary>
        /// The error-level Obsolete attribute turns any direct `new WFEvent(...)` into a compile
        /// error; the base receives the ID and name columns plus the accessor delegates above.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", error: true)]
        public WFEvent(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(
                repository,
                itemType,
                itemData,
                wfevent.Columns.WFEVENTNUM,
                wfevent.Columns.WFEVENTNAME,
                fnGetID,
                fnSetID,
                fnGetName,
                fnSetName)
        {
        }

        
        /// <summary>
        /// True when the stored scope is 0, which is what createRawEvent leaves for system events;
        /// life cycle and queue events overwrite scope with their owner's database ID.
        /// </summary>
        public bool IsSystemEvent
        {
            get
            {
                return dataObject.scope == 0;
            }
        }

        /// <summary>
        /// The source is stored as a long on the row and cast back to the enum; the private setter
        /// is only used when CopyAsync carries the source over to a new event.
        /// </summary>
        public WorkflowEventSource EventSource
        {
            get
            {
                return (WorkflowEventSource)dataObject.wfeventsource;
            }
            private set { dataObject.wfeventsource = (long)value; }
        }

        /// <summary>
        /// Raw category number; its meaning depends on EventSource (see GetEventCategoryString), so
        /// the same number names different categories for different sources.
        /// </summary>
        public long EventCategory
        {
            get { return dataObject.wfeventcategory; }
            private set { dataObject.wfeventcategory = value; }
        }

        /// <summary>
        /// Stored as a long on the row; set at creation from the argument or the owning life cycle,
        /// and overwritten by CopyAsync with the source event's value.
        /// </summary>
        public WorkItemType ContentType
        {
            get
            {
                return (WorkItemType)dataObject.wfcontenttype;
            }
            private set
            {
                dataObject.wfcontenttype = (long)value;
            }
        }

        /// <summary>
        /// The getter resolves the owning life cycle synchronously and maps its content type to a
        /// repository item type, then returns `ItemID.All` on both branches; the setter ignores the
        /// value.
        /// </summary>
        public ItemID ContentTypeID
        {
            get
            {
                var contenttype = LifeCycle is null ? WorkItemType.DocumentLike : LifeCycle.ContentType;
                var wix = RepositoryItemType.Unknown;
                switch (contenttype)
                {
                    case WorkItemType.DocumentLike:
                        {
                            wix = RepositoryItemType.DocumentType;
                            break;
                        }
                    case WorkItemType.Queue:
                        {
                            wix = RepositoryItemType.UnityFormTemplate;
                            break;
                        }
                    case WorkItemType.IncompleteForm:
                        {
                            wix = RepositoryItemType.Value;
                            break;
                        }
                    case WorkItemType.CompletedForm:
                        {
                            wix = RepositoryItemType.DataSourceProfile;
                            break;
                        }
                }

                var deviceprovwfsearchpair = ItemID.All;
                if (deviceprovwfsearchpair == ItemID.None)
                {
                    return ItemID.All;
                }

                return deviceprovwfsearchpair;
            }

            set
            {
                // Do Nothing.
            }
        }

        /// <summary>
        /// Constant 0 for every event.
        /// </summary>
        public long ContentClassID
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Takes the first child under the event's task list relationship; returns null when the
        /// event has no task list.
        /// </summary>
        public async Task<WFTaskList> GetTaskAsync(CancellationToken cancellation = default)
        {
            return (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Event.TaskList, cancellation).ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>
        /// Raw scope value: the life cycle's database ID, the queue's database ID, or 0 for a
        /// system event.
        /// </summary>
        public long LifeCycleOrQueueID { get { return dataObject.scope; } }

        public override bool AllowRetrievalByName { get { return true; } }

        public override bool SupportCreatedAndLastModifiedInfo { get { return true; } }

        #endregion

        #region Initialization
        /// <summary>
        /// Runs the one-time setup for a loaded or newly built item: ensures a task list for
        /// unsaved events, loads the property bag, then lets the base finish.
        /// </summary>
        protected internal override async Task InitializeAsync(CancellationToken cancellation)
        {
            // Only items not yet saved get a task list created here; saved events already carry
            // theirs through stored relationships.
            if (!ID.IsSaved)
            {
                var repo = Repository;
                // Checking first keeps a second initialization from attaching a second task list,
                // since GetTaskAsync would only ever see the first one.
                if (!(await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Event.TaskList, cancellation)).HasItems())
                {
                    var taskList = await WFTaskList.CreateEventTaskListAsync(repo, this, cancellation);
                    await repo.RelationshipManager.AddChildAsync(this, taskList, RelationshipKeys.Workflow.Event.TaskList, cancellation);
                }
            }

            // Each stored row becomes one dictionary entry; rows sharing a property name overwrite
            // each other, so the last one read wins.
            foreach (var propertyDO in RepositoryItemData.GetDataObjects<wfeventprops>())
            {
                _properties[propertyDO.propertyname] = new WFEventProperty(
                    propertyDO.propertyname,
                    propertyDO.propertyvalue,
                    propertyDO.propertytype,
                    propertyDO.flags);
            }

            // Base initialization runs after the property bag is filled, so anything it triggers
            // sees the loaded properties.
            await base.InitializeAsync(cancellation);
        }

        /// <summary>
        /// Assigning a new dictionary raises a modification without waiting for it; adding to or
        /// changing the existing dictionary does not go through this setter and raises nothing.
        /// </summary>
        public Dictionary<string, WFEventProperty> Properties
        {
            get { return _properties; }
            set
            {
                _properties = value;
                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.Properties.PropertyName, CancellationToken.None));
            }
        }
        #endregion

        #region IO

        /// <summary>
        /// Returns every event in the repository regardless of scope; this overload passes no
        /// cancellation token.
        /// </summary>
        public static Task<RepositoryItemList<WFEvent>> GetAllEventsAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WFEvent>(RepositoryItemType.WFEVENT);
        }

        /// <summary>
        /// The Where filter is deferred, so IsSystemEvent is evaluated when the caller enumerates
        /// the result, not when the task completes.
        /// </summary>
        public static async Task<IEnumerable<WFEvent>> GetSystemEventsAsync(Repository repository, CancellationToken cancellation)
        {
            var eventList = await repository.GetAllItemsAsync<WFEvent>(RepositoryItemType.WFEVENT, cancellation).ConfigureAwait(false);

            return eventList.Where(o => o.IsSystemEvent);
        }

        /// <summary>
        /// Builds a raw row with the given source, category and content type, then creates it with
        /// a `LifeCycleID` property of 0; scope stays 0, so IsSystemEvent is true for the result.
        /// </summary>
        public static async Task<WFEvent> CreateSystemEventAsync(Repository repository,
                    string name,
                    WorkflowEventSource eventsource,
                    long eventcategory,
                    WorkItemType contenttype,
                    CancellationToken cancellation)
        {
            var rawevent = createRawEvent(repository,
                                          name,
                                          eventsource,
                                          eventcategory,
                                          contenttype);
            // scopetype of -1 and scopeid of 0 which are empty value of enum  and 0 for non existing key.
            return await CreateWorkflowEventAsync(repository, rawevent, 0L, cancellation);
        }

        /// <summary>
        /// Creates an event whose source is the life cycle source and whose content type comes from
        /// the life cycle; it is registered in the repository first and only then added to the life
        /// cycle.
        /// </summary>
        public static async Task<WFEvent> CreateLifeCycleEventAsync(Repository repository, string name, long eventcategory, WFLifeCycle lifecycle, CancellationToken cancellation)
        {
            var rawevent = createRawEvent(repository,
                                          name,
                                          WorkflowEventSource.WF_SOURCE_LIFECYCLE,
                                          eventcategory,
                                          lifecycle.ContentType);
            // Scope type 1 with the life cycle's database ID as scope marks this as a life cycle
            // event; the same ID is passed as the item's `LifeCycleID` property.
            rawevent.scopetype = 1;
            rawevent.scope = lifecycle.ID.DatabaseID;

            var evt = await CreateWorkflowEventAsync(repository, rawevent, lifecycle.ID.DatabaseID, cancellation);
            await lifecycle.AddWorkflowEventAsync(evt, cancellation);

            return evt;

        }

        /// <summary>
        /// For queue events the queue's life cycle is fetched first because it supplies both the
        /// content type and the `LifeCycleID` stored on the item, while the scope itself points at
        /// the queue.
        /// </summary>
        public static async Task<WFEvent> CreateQueueEventAsync(Repository repository, string name, long eventcategory, WFQueue queue, CancellationToken cancellation)
        {
            var lifecycle = await queue.GetLifeCycleAsync(cancellation);

            var rawevent = createRawEvent(repository,
                                          name,
                                          WorkflowEventSource.WF_SOURCE_QUEUE,
                                          eventcategory,
                                          lifecycle.ContentType);
          
            // Scope type 2 with the queue's database ID as scope marks this as a queue event; e.g.
            // a queue with database ID 42 in life cycle 7 gives scope 42 and `LifeCycleID` 7.
            rawevent.scopetype = 2;
            rawevent.scope = queue.ID.DatabaseID;

            var evt = await CreateWorkflowEventAsync(repository, rawevent, lifecycle.ID.DatabaseID, cancellation);
            await queue.AddWorkflowEventAsync(evt, cancellation);

            return evt; 
        }

        /// <summary>
        /// Allocates a new database ID and fills a row with system-scope defaults; the unchecked
        /// casts keep enum or long values from throwing if they fall outside the range being
        /// converted to.
        /// </summary>
        private static wfevent createRawEvent(Repository repository,
                    string name,
                    WorkflowEventSource eventsource,
                    long eventcategory,
                    WorkItemType contenttype)
        {
            var dbid = repository.AllocateNewID(RepositoryItemType.WFEVENT);

            var wfevt = new wfevent
            {
                wfeventnum = dbid,
                wfeventname = name,
                wfeventsource = unchecked((long)eventsource),
                wfeventcategory = unchecked((long)eventcategory),
                wfcontenttype = unchecked((long)contenttype),
                scopetype = -1,
                scope = 0,
            };

            return wfevt;
        }

        /// <summary>
        /// Wraps the raw row in item data, stores the life cycle ID as an item property (later
        /// remapped in OnRepositorySavedOverrideAsync), creates the item through the factory, adds
        /// it to the repository, and only then reports it as created.
        /// </summary>
        private static async Task<WFEvent> CreateWorkflowEventAsync(Repository repository, wfevent rawevent, long lifecycleid, CancellationToken cancellation)
        {
            var rid = new RepositoryItemData();
            rid.AddDataObject(rawevent, string.Empty);
            rid.SetProperty(nameof(LifeCycleID), lifecycleid);

            var newevent = await RepositoryItemFactory.CreateAsync<WFEvent>(repository, RepositoryItemType.WFEVENT, rid, cancellation);

            await repository.AddRepositoryItemAsync(newevent);
            newevent.OnCreated();
            return newevent;
        }

        /// <summary>
        /// Removes the event from the repository; for system events its task lists, task items and
        /// condition items are removed first, while other events only remove the event item here.
        /// </summary>
        internal static async Task DeleteAsync(WFEvent eventItem, CancellationToken cancellation)
        {
            var repo = eventItem.Repository;

            if (eventItem.IsSystemEvent)
            {
                // Descendants are limited to the types in EventChildrenTypes; for system events
                // GetDecendantsOverrideAsync supplies them from the repository's cache.
                var descendants = await eventItem.GetDecendantsAsync(EventChildrenTypes, cancellation);
                // ToArray takes a snapshot so removing items does not change the sequence being
                // looped over.
                foreach (var descendant in descendants.ToArray())
                {
                    await repo.RemoveRepositoryItemAsync(descendant);
                }
            }

            await repo.RemoveRepositoryItemAsync(eventItem);
        }

        /// <summary>
        /// Looks up events with this name under only the first life cycle in the list (or no life
        /// cycle when the list is empty); the name counts as used when any match exists and none is
        /// being ignored, or some match has an ID other than the ignored item's.
        /// </summary>
        public static async Task<bool> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> lifeCycleIDList, RepositoryItem ignoreItem, string name, CancellationToken cancellation = default)
        {
            var lifeCycleID = lifeCycleIDList.Any() ? lifeCycleIDList.First() : null;
            var items = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WFEVENT, lifeCycleID, cancellation);

            // Example: one match whose ID equals ignoreItem's gives false, so renaming an event to
            // its own name is allowed; two matches give true because at least one differs from the
            // ignored ID.
            return items.Length != 0 && (ignoreItem == null || items.Any(o => o.ID != ignoreItem.ID));
        }

        #endregion

        #region Copying

        /// <summary>
        /// Picks a name not yet used among events of the target life cycle, starting from this
        /// event's name and limited to 80 characters, then copies under that name.
        /// </summary>
        internal async Task<WFEvent> CopyAsync(WFLifeCycle toLifeCycle, CopyContext context)
        {
            var name = await GetNameAsync();
            var uniqueName = await CreateUniqueNameAsync(Repository, toLifeCycle, name);

            return await CopyAsync(toLifeCycle, uniqueName, context);
        }

        /// <summary>
        /// Copies this event into a life cycle: creates the new event through a command, records
        /// the mapping in the copy context, then carries over content type, flags, source and
        /// properties.
        /// </summary>
        internal async Task<WFEvent> CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
        {
            // If this event was already copied in this context, the earlier copy is returned, so
            // shared references are not duplicated.
            if (context.TryGetNewItem(this, out WFEvent copiedEvent))
            {
                return copiedEvent;
            }

            // The stored category number is read as a life cycle category; the command creates the
            // new event in the target life cycle.
            var addCommand = new AddLifeCycleEventCommand(toLifeCycle, name, (LifeCycleWorkflowEventCategory)EventCategory);

            await Repository.ExecuteCommandAsync(addCommand).ConfigureAwait(false);
            // The mapping from this event to the new one is recorded before the task list is
            // handled, so later lookups in the same context find it.
            await context.AddAsync(this, addCommand.WorkflowEvent);

            // The old task list is mapped to the new event's task list so task items copied later
            // can be attached to the matching list; events without a task list skip this.
            var task = await GetTaskAsync();
            if (task != null)
            {
                var newTask = await addCommand.WorkflowEvent.GetTaskAsync();
                await context.AddAsync(task, newTask);
            }

            copiedEvent = addCommand.WorkflowEvent;

            // Flags are copied as one raw value, which moves disabled, scoped property bag and log
            // execution together with any other bits.
            copiedEvent.ContentType = ContentType;
            copiedEvent.dataObject.flags = dataObject.flags;
            copiedEvent.EventSource = EventSource;

            // Each property is copied into its own WFEventProperty instance and added to the
            // existing dictionary, so the Properties setter and its modification notice are not
            // triggered; Add throws if the new event already holds a key.
            foreach (var key in Properties.Keys)
            {
                copiedEvent.Properties.Add(key, new WFEventProperty(Properties[key]));
            }

            return copiedEvent;
        }

        /// <summary>
        /// The unique name is checked against the queue's life cycle, since event names are looked
        /// up by life cycle, not by queue.
        /// </summary>
        internal async Task<WFEvent> CopyAsync(WFQueue toQueue, CopyContext context)
        {
            var lifecycle = await toQueue.GetLifeCycleAsync();
            var name = await GetNameAsync();
            var uniqueName = await CreateUniqueNameAsync(Repository, lifecycle, name);

            return await CopyAsync(toQueue, uniqueName, context);
        }

        /// <summary>
        /// Same steps as the life cycle copy, but the event is created in the queue and its
        /// category number is read as a queue category.
        /// </summary>
        internal async Task<WFEvent> CopyAsync(WFQueue toQueue, string name, CopyContext context)
        {
            if (context.TryGetNewItem(this, out WFEvent copiedEvent))
            {
                return copiedEvent;
            }

            var addCommand = new AddQueueEventCommand(toQueue, name, (QueueWorkflowEventCategory)EventCategory);

            await Repository.ExecuteCommandAsync(addCommand).ConfigureAwait(false);
            await context.AddAsync(this, addCommand.WorkflowEvent);

            var task = await GetTaskAsync();
            if (task != null)
            {
                var newTask = await addCommand.WorkflowEvent.GetTaskAsync();
                await context.AddAsync(task, newTask);
            }

            copiedEvent = addCommand.WorkflowEvent;

            copiedEvent.ContentType = ContentType;
            copiedEvent.dataObject.flags = dataObject.flags;
            copiedEvent.EventSource = EventSource;

            foreach (var key in Properties.Keys)
            {
                copiedEvent.Properties.Add(key, new WFEventProperty(Properties[key]));
            }

            return copiedEvent;
        }

        /// <summary>
        /// Both explicit interface methods hand life cycle copies to the typed CopyAsync overloads
        /// and return the copy as a life cycle scope.
        /// </summary>
        async Task<ILifeCycleScope> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, CopyContext context)
        {
            return await CopyAsync(toLifeCycle, context).ConfigureAwait(false);
        }

        async Task<ILifeCycleScope> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
        {
            return await CopyAsync(toLifeCycle, name, context).ConfigureAwait(false);
        }

        /// <summary>
        /// Passes the life cycle's ID (null when no life cycle) as the scope for the uniqueness
        /// check and 80 as the length limit.
        /// </summary>
        private static Task<string> CreateUniqueNameAsync(Repository repository, WFLifeCycle lifeCycle, string startingName, CancellationToken cancellation = default)
        {
            return RepositoryUtils.CreateUniqueNameAsync(repository,
                                                         RepositoryItemType.WFEVENT,
                                                         lifeCycle?.ID,
                                                         MaxEventNameLength,
                                                         startingName,
                                                         cancellation);
        }
        #endregion

        #region EventSource Items

        /// <summary>
        /// Replaces the whole set of event source items: all existing source links are cleared
        /// first, then each new item is linked with TryAdd.
        /// </summary>
        internal async Task SetEventSourceItemsAsync(IEnumerable<RepositoryItem> itemList)
        {
            // Clearing before adding makes the call a replace rather than a merge; with an empty
            // list the event ends with no source items.
            await Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.Event.SourceIDs, CancellationToken.None);
            foreach (var sourceitem in itemList)
            {
                await Repository.RelationshipManager.TryAddChildAsync(this, sourceitem, RelationshipKeys.Workflow.Event.SourceIDs, CancellationToken.None);
            }
        }

        /// <summary>
        /// Returns true if this event has any event source items.
        /// </summary>
        public bool HasContentTypeCreatorItems
        {
            get
            {
                // Blocks the caller until the async check completes; the async form below is the
                // one to use from asynchronous code.
                return AsyncUtils.RunSynchronously(() => HasContentTypeCreatorItemsAsync(CancellationToken.None));
            }
        }

        /// <summary>
        /// Asynchronously determines whether this event has any event source items.
        /// </summary>
        public Task<bool> HasContentTypeCreatorItemsAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.HasAnyChildrenAsync(this, RelationshipKeys.Workflow.Event.SourceIDs, cancellation);
        }

        /// <summary>
        /// Gets the event source items of this event.
        /// </summary>
        public IEnumerable<RepositoryItem> ContentTypeCreatorItems
        {
            get
            {
                // Blocking wrapper; each read of this property runs a new relationship query.
                return AsyncUtils.RunSynchronously(() => GetContentTypeCreatorItemsAsync(CancellationToken.None));
            }
        }

        /// <summary>
        /// Asynchronously gets the event source items of this event.
        /// </summary>
        public Task<IEnumerable<RepositoryItem>> GetContentTypeCreatorItemsAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<RepositoryItem>(this, RelationshipKeys.Workflow.Event.SourceIDs, cancellation);
        }

        /// <summary>
        /// Adding and removing go through the same command with true or false, so the change is
        /// handled by the repository's command processing rather than by editing relationships
        /// here.
        /// </summary>
        public Task AddContentTypeCreatorItemAsync(RepositoryItem item, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new SetWorkItemTypeIDsForWorkflowEventCommand(this, true, item), cancellation);
        }

        public Task RemoveContentTypeCreatorItemAsync(RepositoryItem item, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new SetWorkItemTypeIDsForWorkflowEventCommand(this, false, item), cancellation);
        }

        /// <summary>
        /// Reads the same source relationship as ContentTypeCreatorItems, but through the
        /// relationship manager's synchronous call.
        /// </summary>
        public IEnumerable<RepositoryItem> EventSourceItems
        {
            get
            {
                return Repository.RelationshipManager.GetChildren<RepositoryItem>(this, RelationshipKeys.Workflow.Event.SourceIDs);
            }
        }

        public Task<IEnumerable<RepositoryItem>> GetEventSourceItemsAsync(CancellationToken cancellation = default)
        {
            return Repository.RelationshipManager.GetChildrenAsync<RepositoryItem>(this, RelationshipKeys.Workflow.Event.SourceIDs, cancellation);
        }

        /// <summary>
        /// Adds an item to the event source items of this event.
        /// </summary>
        public Task AddEventSourceItemAsync(RepositoryItem item, CancellationToken cancellation = default)
        {
            // Same command and flag as AddContentTypeCreatorItemAsync; both names change the one
            // source relationship.
            return Repository.ExecuteCommandAsync(new SetWorkItemTypeIDsForWorkflowEventCommand(this, true, item), cancellation);
        }

        /// <summary>
        /// Removes an item from the event source items of this event.
        /// </summary>
        public Task RemoveEventSourceItemAsync(RepositoryItem item, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new SetWorkItemTypeIDsForWorkflowEventCommand(this, false, item), cancellation);
        }

        #endregion

        #region Tasks

        /// <summary>
        /// A disabled event reports only its disabled issue and returns early, so no other checks
        /// run for it.
        /// </summary>
        protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            var result = new ValidationResultImpl();

            if (IsDisabled)
            {
                result.AddIssue(ValidationIssues.WFEventIsDisabledIssue.Value);
                return result;
            }

            // Check to see if the items associated with this event is a single instance item, and if the item is associated with multiple events.
            if (WFEventCommonUtils.AssociatedItemsAreRequiredToBeAssignedToOneEventInstance(EventSource, EventCategory))
            {
                // Each source item is checked separately, so an item shared with other events adds
                // its own issue.
                foreach (var item in await GetEventSourceItemsAsync(cancellation))
                {
                    // Finds every event linked to this item that has the same source and category
                    // as this one; this event is itself among them.
                    var associatedEvents = (await Repository.RelationshipManager.GetParentsAsync<WFEvent>(item,
                                 RepositoryItemType.WFEVENT,
                                 cancellation)).Where(o => o.EventSource == EventSource && o.EventCategory == EventCategory);

                    // More than one means the item is attached to this event and at least one
                    // other of the same kind, e.g. a form linked to two events with the same
                    // source and category gives a count of 2 and one issue.
                    if (associatedEvents.Count() > 1)
                    {
                        result.AddIssue(ValidationCategories.WFEventConfigurationIssue,
                            Strings.GetString("STR_RC_EVTSRC_ASSOCIATED_WITH_MANY_EVT_INST", await item.GetDisplayNameAsync()),
                            default(ValidationIssueSeverity),
                            "ContentTypeCreatorsAssigned");
                    }
                }
            }
            
            // An event with no task list and one whose task list is empty both get the same
            // no-task-items issue.
            var taskList = await GetTaskAsync(cancellation).ConfigureAwait(false);
            var allTaskItems = taskList is null ? null : await taskList.GetTasksAsync(cancellation);
            if (allTaskItems is null || !allTaskItems.Any())
            {
                result.AddIssue(ValidationIssues.WFEventNoTaskItemsIssue.Value);
            }

            return result;
        }

        /// <summary>
        /// Any change to an already existing event is handed to the repository as an update
        /// command.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new UpdateWorkflowEventCommand(this), cancellation);
        }

        #endregion

        #region Properties

        public bool IsDisabled
        {
            get
            {
                long flags = dataObject.flags;
                return FlagUtility.IsFlagSet(flags, WorkflowEventFlags.Disabled);
            }
            set
            {
                // IsDisabledChanged is raised only when the flag helper returns true, not on every
                // assignment.
                if (this.SetDataObjectFlagsProperty(
                    dataObject.flags,
                    WorkflowEventFlags.Disabled,
                    value,
                    flags => { dataObject.flags = flags; },
                    BindingEventArgs.IsDisabled))
                {
                    OnIsDisabledChanged();
                }
            }
        }

        

        public bool UseScopedPropertyBag
        {
            get
            {
                long flags = dataObject.flags;
                return FlagUtility.IsFlagSet(flags, WorkflowEventFlags.ScopedPropertyBag);
            }
            set
            {
                // Sets or clears one bit in the row's flags, raising the matching binding notice
                // through the helper; unlike IsDisabled, no extra event is raised.
                this.SetDataObjectFlagsProperty(
                    dataObject.flags,
                    WorkflowEventFlags.ScopedPropertyBag,
                    value,
                    flags => { dataObject.flags = flags; },
                    BindingEventArgs.UseScopedPropertyBag);
            }
        }

        /// <summary>
        /// Same pattern as UseScopedPropertyBag for the log execution bit.
        /// </summary>
        public bool LogExecution
        {
            get
            {
                long flags = dataObject.flags;
                return FlagUtility.IsFlagSet(flags, WorkflowEventFlags.LogExecution);
            }
            set
            {
                this.SetDataObjectFlagsProperty(
                    dataObject.flags,
                    WorkflowEventFlags.LogExecution,
                    value,
                    flags => { dataObject.flags = flags; },
                    BindingEventArgs.LogExecution);
            }
        }

        #endregion

        #region Scope

        /// <summary>
        /// Blocking wrapper around GetLifeCycleAsync; every read repeats the relationship lookups.
        /// </summary>
        public WFLifeCycle LifeCycle
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => GetLifeCycleAsync(CancellationToken.None));
            }
        }

        /// <summary>
        /// Retrieves the WFLifeCycle that this event belongs to, directly or through its WFQueue.
        /// </summary>
        public async Task<WFLifeCycle> GetLifeCycleAsync(CancellationToken cancellation = default)
        {
            // A direct life cycle parent is taken first; only when there is none does the lookup
            // go through a parent queue.
            var lifeCycle = (await Repository.RelationshipManager.GetParentsAsync<WFLifeCycle>(this, RepositoryItemType.WFLIFECYCLE, cancellation)).FirstOrDefault();
            if (lifeCycle != null)
            {
                return lifeCycle;
            }

            // For a queue event the life cycle is whatever the queue reports as its own.
            var queue = (await Repository.RelationshipManager.GetParentsAsync<WFQueue>(this, RepositoryItemType.WFQUEUE, cancellation)).FirstOrDefault();
            if (queue != null)
            {
                return await queue.GetLifeCycleAsync(cancellation);
            }

            // Null when the event has neither a life cycle nor a queue parent, as for system
            // events.
            return null;
        }

        /// <summary>
        /// Reads LifeCycle twice, so each call runs the synchronous lookup twice; ItemID.None when
        /// no life cycle is found.
        /// </summary>
        public ItemID LifeCycleID
        {
            get
            {
                if (LifeCycle != null)
                {
                    return LifeCycle.ID;
                }

                return ItemID.None;
            }
        }

        /// <summary>
        /// Determines if this item is orphaned.
        /// </summary>
        public Task<bool> IsOrphanedAsync()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Returns a list holding the owning life cycle's ID, or the empty list when none is found.
        /// </summary>
        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            var lifeCycle = await GetParentLifeCycleAsync(cancellation).ConfigureAwait(false);
            if (lifeCycle == null)
            {
                return ScopedToIdList.Empty;
            }

            return new ScopedToIdList(lifeCycle.ID);
        }

        /// <summary>
        /// Same lookup order as GetLifeCycleAsync, direct life cycle first and then through a
        /// queue, but without resuming on the captured context.
        /// </summary>
        private async Task<WFLifeCycle> GetParentLifeCycleAsync(CancellationToken cancellation)
        {
            var lifeCycle = (await Repository.RelationshipManager.GetParentsAsync<WFLifeCycle>(this, RepositoryItemType.WFLIFECYCLE, cancellation).ConfigureAwait(false)).FirstOrDefault();
            if (lifeCycle != null)
            {
                return lifeCycle;
            }

            var queue = (await Repository.RelationshipManager.GetParentsAsync<WFQueue>(this, RepositoryItemType.WFQUEUE, cancellation).ConfigureAwait(false)).FirstOrDefault();
            if (queue != null)
            {
                return await queue.GetLifeCycleAsync(cancellation);
            }

            return null;
        }

        /// <summary>
        /// Queue events also report LifeCycle here because LifeCycle resolves through their queue;
        /// only events without any life cycle report System.
        /// </summary>
        public WFScopeType ScopeType
        {
            get
            {
                if (LifeCycle == null)
                {
                    return WFScopeType.System;
                }

                return WFScopeType.LifeCycle;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after the IsDisabled setter changes the disabled flag.
        /// </summary>
        public event EventHandler IsDisabledChanged;

        /// <summary>
        /// The null check skips the call when no handler is attached.
        /// </summary>
        protected void OnIsDisabledChanged()
        {
            if (IsDisabledChanged != null)
            {
                IsDisabledChanged(this, EventArgs.Empty);
            }
        }


        #endregion

        #region Bindings
        /// <summary>
        /// Prebuilt change arguments for the four bindable properties, passed to OnModifiedAsync
        /// and the flag setters.
        /// </summary>
        protected class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            
            public static readonly PropertyChangedEventArgs Properties = PropertyHelper.CreateEventArg<WFEvent, Dictionary<string, WFEventProperty>>(o => o.Properties);
            public static readonly PropertyChangedEventArgs IsDisabled = PropertyHelper.CreateEventArg<WFEvent, bool>(o => o.IsDisabled);
            public static readonly PropertyChangedEventArgs LogExecution = PropertyHelper.CreateEventArg<WFEvent, bool>(o => o.LogExecution);
            public static readonly PropertyChangedEventArgs UseScopedPropertyBag = PropertyHelper.CreateEventArg<WFEvent, bool>(o => o.UseScopedPropertyBag);

            
        }
        #endregion

        #region RepositorySaved

        /// <summary>
        /// After the repository is saved, the internal ids need to be updated.
        /// </summary>
        /// <returns></returns>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            //Update Task List IDs;
            dataObject.tasklistnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFTASKLIST, dataObject.tasklistnum);

            //Just ensure the LifeCycle ID is updated.
            var lifecycleId = await Repository.TryGetUpdatedDatabaseIDAsync(RepositoryItemType.WFLIFECYCLE, RepositoryItemData.GetProperty<long>(nameof(LifeCycleID), 0), CancellationToken.None);
            // TryGetUpdatedDatabaseIDAsync gives null when no new ID applies, in which case the
            // stored `LifeCycleID` property is left as it was.
            if (lifecycleId != null)
            {
                RepositoryItemData.SetProperty(nameof(LifeCycleID), lifecycleId.Value);
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Brings the raw data in line with the in-memory state before writing: the task list
        /// number and the full set of property rows.
        /// </summary>
        protected internal override async Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            var taskList = await GetTaskAsync(cancellation);
            // Stores 0 when the event has no task list.
            dataObject.tasklistnum = taskList == null ? 0L : taskList.DatabaseID;

            var propertyDataObjects = new List<wfeventprops>();
            foreach (var property in Properties)
            {
                // Each row's flags start at 0 and only the Required, ReadOnly and Hidden bits are
                // set from the property.
                long flags = 0;
                flags = FlagUtility.SetFlag(flags, WorkflowPropertyFlags.Required, property.Value.Required);
                flags = FlagUtility.SetFlag(flags, WorkflowPropertyFlags.ReadOnly, property.Value.ReadOnly);
                flags = FlagUtility.SetFlag(flags, WorkflowPropertyFlags.Hidden, property.Value.Hidden);
                propertyDataObjects.Add(new wfeventprops
                {
                    propertyname = property.Key,
                    propertyvalue = property.Value.PropertyValue,
                    propertytype = property.Value.PropertyType,
                    flags = flags
                });
            }

            // Old property rows are removed before the new ones are added, so each save writes
            // exactly one row per dictionary entry.
            RemoveDataObjectsOfType<wfeventprops>();
            AddDataObjects(propertyDataObjects);
        }
        #endregion

        #region RepositoryItem

        /// <summary>
        /// Names are compared first; if they match, the items are equal or equal with configuration
        /// differences depending on the config report comparison.
        /// </summary>
        protected override async Task<DiffResultType> DiffCompareImplAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherItemPath)
        {
            var name = DisplayName;
            var otherName = await otherItemPath.TargetRepositoryItem.GetDisplayNameAsync();
            // Comparison ignores case under the current culture, e.g. "On Create" and "on create"
            // count as the same name.
            if (!string.Equals(name, otherName, StringComparison.CurrentCultureIgnoreCase))
            {
                return DiffResultType.NotEqual;
            }

            // True from the comparer means all report settings match (Equal); false means
            // EqualWithConfigurationDifferences.
            var configReportListResult = await ConfigReportSettingListComparer.CompareAsync(RepositoryPath.CreatePath(pathToThisItem, this), otherItemPath).ConfigureAwait(false);
            return configReportListResult ? DiffResultType.Equal : DiffResultType.EqualWithConfigurationDifferences;
        }
        #endregion

        #region Diff Children

        /// <summary>
        /// The diff children are the task items of the event's task list; an event without a task
        /// list has none.
        /// </summary>
        protected internal override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
        {
            var result = new List<DiffRepositoryChildItem>();
            var taskList = await GetTaskAsync(cancellation);

            if (taskList != null)
            {
                result.AddRange((await taskList.GetTasksAsync(cancellation)).Cast<RepositoryItem>().Select(o => new DiffRepositoryChildItem(o)));
            }

            return result;
        }
        #endregion

        #region IScoped<WFLifeCycle> implementation
        /// <summary>
        /// The event reports itself as the item it is scoped under.
        /// </summary>
        Task<RepositoryItem> IScopedUnder.GetScopedUnderAsync(CancellationToken cancellation)
        {
            return Task.FromResult<RepositoryItem>(this);
        }

        /// <summary>
        /// System events take their descendants from the repository's cached descendant lookup;
        /// other events use the base implementation.
        /// </summary>
        protected override async Task<IEnumerable<RepositoryItem>> GetDecendantsOverrideAsync(CancellationToken cancellation)
        {
            if (IsSystemEvent)
            {
                return (await Repository.GetCachedDescendantsAsync(this, cancellation).ConfigureAwait(false)).OfType<RepositoryItem>();
            }

            return await base.GetDecendantsOverrideAsync(cancellation);
        }
        #endregion

        #region IConfigReportItem Implementation

        /// <summary>
        /// The report shows the item's type as its localized name.
        /// </summary>
        string IConfigReportItem.ItemType => RepositoryItemType.ToLocalizedString();

        /// <summary>
        /// Builds the report rows in a fixed order: optional overview and details text, source,
        /// category, a properties section, three check boxes, the break-on setting and the content
        /// type creator list.
        /// </summary>
        async Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options)
        {
            var settingsList = new List<ConfigReportSetting>(4);

            // WFContentType
            IWFContentTypeProvider provider = null;
            Repository.WorkflowGlobals.TaskManagerService.TryGetContentTypeProvider(ContentType, out provider);

            // Documentation rows are added only when the options ask for them and the text is not
            // blank.
            if (options.IncludeOverviewItemDocumentation)
            {
                var overviewDoc = await GetDocumentationAsync(DocumentationType.Overview).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(overviewDoc))
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OVERVIEW"), overviewDoc));
                }
            }

            if (options.IncludeDetailsItemDocumentation)
            {
                var detailsDoc = await GetDocumentationAsync(DocumentationType.Details).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(detailsDoc))
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DETAILS"), detailsDoc));
                }
            }

            // The source is read once and used for both its own label and the category lookup.
            var source = EventSource;
            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_EVENT_SOURCE"), GetEventSourceString(source)));
            var category = GetEventCategoryString(source, EventCategory);
            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_WORKFLOW_EVENT_CATEGORY"), category));

            // Properties
            var propertiesCategory = new ConfigReportSettingSection(Strings.GetString("STR_RC_PROPERTIES"));
            // Known property keys are replaced by localized labels; any other key is shown under
            // its raw name.
            foreach (var property in Properties)
            {
                var name = property.Key;
                switch (property.Key)
                {
                    case "HighWMExceeding":
                        name = Strings.GetString("STR_OS_EXCEEDING_HIGH_WM"); // "Exceeding High Watermark"
                        break;
                    case "BelowLowWM":
                        name = Strings.GetString("STR_OS_GOING_BELOW_LOW_WM"); // "Going Below Low Watermark"
                        break;
                    case "BackBelowHighWM":
                        name = Strings.GetString("STR_OS_RETURNING_BELOW_HIGH_WM"); // "Returning Below High Watermark"
                        break;
                    case "BackOverLowWM":
                        name = Strings.GetString("STR_OS_RETURNING_ABOVE_LOW_WM"); // "Returning Above Low Watermark"
                        break;
                    case "QueueID":
                        name = Strings.GetString("STR_OS_QUEUE_ID");
                        break;
                    case "QueueName":
                        name = Strings.GetString("STR_OS_QUEUE_NAME");
                        break;
                    case "ItemCount":
                        name = Strings.GetString("STR_OS_ITEM_COUNT");
                        break;
                    case "LifeCycleID":
                        name = Strings.GetString("STR_OS_LIFECYCLE_ID");
                        break;
                    case "LifeCycleName":
                        name = Strings.GetString("STR_OS_LIFECYCLE_NAME");
                        break;
                    case "NewAssgnID":
                        name = Strings.GetString("STR_OS_NEW_ASSGN_ID");
                        break;
                    case "NewAssgnName":
                        name = Strings.GetString("STR_OS_NEW_ASSGN_NAME");
                        break;
                    case "NewOwnerID":
                        name = Strings.GetString("STR_OS_NEW_OWNER_ID");
                        break;
                    case "NewOwnerName":
                        name = Strings.GetString("STR_OS_NEW_OWNER_NAME");
                        break;
                    case "LastOwnerID":
                        name = Strings.GetString("STR_OS_OLD_OWNER_ID");
                        break;
                    case "LastOwnerName":
                        name = Strings.GetString("STR_OS_OLD_OWNER_NAME");
                        break;
                    case "ID":
                        name = Strings.GetString("STR_UC_UFORMS_TEMPLATE_ID");
                        break;
                    case "Title":
                        name = Strings.GetString("STR_UC_UFORMS_TEMPLATE_NAME");
                        break;
                    case "RevisionNum":
                        name = Strings.GetString("STR_UC_UFORMS_TEMPLATE_REVISION");
                        break;
                    case "ObjectTypeID":
                        name = Strings.GetString("STR_OS_WORK_ITEM_TYPE_ID");
                        break;
                    case "FormIsNew":
                        name = Strings.GetString("STR_UC_UFORMS_NEWFORMSETTING");
                        break;
                    default:
                        break;
                }

                // The value is shown as stored, only the label changes.
                propertiesCategory.Items.Add(new ConfigReportSettingNameValuePair(name, property.Value.PropertyValue));
            }

            settingsList.Add(propertiesCategory);

            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_USE_SCOPED_PROPERTY_BAG"), UseScopedPropertyBag));

            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_DISABLED"), IsDisabled));
            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_LOG_EXECUTION"), LogExecution));

            // A break-on row is added only when a task list exists and its setting is Never,
            // Success or Failure; other values add no row.
            var taskList = await GetTaskAsync();
            if (taskList != null)
            {
                switch (taskList.BreakOn)
                {
                    case BreakOn.Never:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BREAK_ON"), Strings.GetString("STR_NEVER")));
                        break;
                    case BreakOn.Success:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BREAK_ON"), Strings.GetString("STR_RC_SUCCESS")));
                        break;
                    case BreakOn.Failure:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BREAK_ON"), Strings.GetString("STR_RC_FAILURE")));
                        break;
                    default:
                        break;
                }
            }

            // The list is labeled with the localized type of the first creator item, and each read
            // of ContentTypeCreatorItems runs the relationship query again.
            if (ContentTypeCreatorItems.Any())
            {
                var localization = ContentTypeCreatorItems.First().RepositoryItemType.ToLocalizedString();
                settingsList.Add(new ConfigReportSettingList(
                    localization,
                    ContentTypeCreatorItems.Select(o => o.DisplayName)));
            }

            return settingsList;
        }

        /// <summary>
        /// Maps each known source to its localized label; any other value, keyword included, falls
        /// through to the "none" string.
        /// </summary>
        private string GetEventSourceString(WorkflowEventSource eventSource)
        {
            switch (eventSource)
            {
                case WorkflowEventSource.WF_SOURCE_QUEUE:
                    return Strings.GetString("STR_OS_WFEVENTSOURCE_QUEUE");
                case WorkflowEventSource.WF_SOURCE_LIFECYCLE:
                    return Strings.GetString("STR_OS_WFEVENTSOURCE_LIFECYCLE");
                case WorkflowEventSource.WF_SOURCE_UNITYFORM:
                    return Strings.GetString("STR_OS_WFEVENTSOURCE_UNITY_FORM");
                case WorkflowEventSource.WF_SOURCE_WORKVIEW_CLASS:
                    return Strings.GetString("STR_OS_WFEVENTSOURCE_WORKVIEW_CLASS");
                case WorkflowEventSource.WF_SOURCE_KEYWORD:
                    return Strings.GetString("STR_OS_WFEVENTSOURCE_KEYWORD");
                case WorkflowEventSource.WF_SOURCE_WORKVIEW_FILTER:
                    return Strings.GetString("STR_OS_WFEVENTSOURCE_WORKVIEW_FILTER");
                case WorkflowEventSource.WF_SOURCE_EIS_MESSAGE_ITEM:
                    return Strings.GetString("STR_OS_WFEVENTSOURCE_HISMESSAGE_ITEM");
                default:
                    return Strings.GetString("STR_OS_NONE");
            }
        }

        /// <summary>
        /// Reads the category number as the category enum of the given source and returns its
        /// display string; sources without a case here, such as keyword, give an empty string.
        /// </summary>
        private string GetEventCategoryString(WorkflowEventSource eventSource, long eventCategory)
        {
            var categoryString = string.Empty;
            switch (eventSource)
            {
                case WorkflowEventSource.WF_SOURCE_LIFECYCLE:
                    var lifeCycleCategory = (LifeCycleWorkflowEventCategory)eventCategory;
                    categoryString = new SimpleEnumToStringConverter(typeof(LifeCycleWorkflowEventCategory)).GetDisplayString(lifeCycleCategory);
                    break;
                case WorkflowEventSource.WF_SOURCE_QUEUE:
                    var queueCategory = (QueueWorkflowEventCategory)eventCategory;
                    categoryString = new SimpleEnumToStringConverter(typeof(QueueWorkflowEventCategory)).GetDisplayString(queueCategory);
                    break;
                case WorkflowEventSource.WF_SOURCE_UNITYFORM:
                    var unityFormCategory = (UnityFormWorkflowEventCategory)eventCategory;
                    categoryString = new SimpleEnumToStringConverter(typeof(UnityFormWorkflowEventCategory)).GetDisplayString(unityFormCategory);
                    break;
                case WorkflowEventSource.WF_SOURCE_WORKVIEW_CLASS:
                    var classCategory = (WorkViewClassEventCategory)eventCategory;
                    categoryString = new SimpleEnumToStringConverter(typeof(WorkViewClassEventCategory)).GetDisplayString(classCategory);
                    break;
                case WorkflowEventSource.WF_SOURCE_WORKVIEW_FILTER:
                    var filterCategory = (WorkViewFilterEventCategory)eventCategory;
                    categoryString = new SimpleEnumToStringConverter(typeof(WorkViewFilterEventCategory)).GetDisplayString(filterCategory);
                    break;
                case WorkflowEventSource.WF_SOURCE_EIS_MESSAGE_ITEM:
                    var eismsgCategory = (EISMessageItemEventCategory)eventCategory;
                    categoryString = new SimpleEnumToStringConverter(typeof(EISMessageItemEventCategory)).GetDisplayString(eismsgCategory);
                    break;
            }
            return categoryString;
        }
        #endregion
        /// <summary>
        /// The task list is the event's only child in the configuration report.
        /// </summary>
        async Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation)
        {
            return EnumerableUtils.AsEnumerable(await GetTaskAsync(cancellation).ConfigureAwait(false));
        }
    }
}
