/*
 * Models a workflow transition between two queues of a life cycle as a repository item built from
 * one lctransition row, plus lctransitionprops rows for layout values and an optional wfgfxstyle
 * row for styling. Layout values (connector sides, three bend offsets, z-order) live in a lazily
 * built ConfigurationProperties cache. Setters change that cache in memory, and
 * OnBeforeSerializeAsync writes it back as rows. The pre-transition task list, pre-transition rule
 * and post-transition task list are linked through the repository's relationship manager and
 * mirrored in foreign key columns, which are remapped after a save. CreateAsync builds new
 * transitions and DeleteAsync removes them with their linked items, while diffing, naming and the
 * config report all work from the from and to queues and those linked items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Registered as a WFTransition repository item and scoped to a life cycle. The data object
    /// type lctransition is the primary row the base class manages.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WFTransition),
     RepositoryItemScopedTo(RepositoryItemType.WFLifeCycle)]
    public class WFTransition : RepositoryItem<lctransition>, IWFScope, IValidate, IConfigReportItem
          , IItemDocumentation
    {
        #region Binding Event Args
        /// <summary>
        /// Holds one cached PropertyChangedEventArgs per bindable property, so setters raise change
        /// notifications without building a new args object on every change.
        /// </summary>
        protected class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public BindingEventArgs() { }
            public static readonly PropertyChangedEventArgs BendOffset1 = PropertyHelper.CreateEventArg<WFTransition, double>(o => o.BendOffset1);
            public static readonly PropertyChangedEventArgs BendOffset2 = PropertyHelper.CreateEventArg<WFTransition, double>(o => o.BendOffset2);
            public static readonly PropertyChangedEventArgs BendOffset3 = PropertyHelper.CreateEventArg<WFTransition, double>(o => o.BendOffset3);
            public static readonly PropertyChangedEventArgs SourceSide = PropertyHelper.CreateEventArg<WFTransition, ConnectorSide>(o => o.SourceSide);
            public static readonly PropertyChangedEventArgs TargetSide = PropertyHelper.CreateEventArg<WFTransition, ConnectorSide>(o => o.TargetSide);
            public static readonly PropertyChangedEventArgs ZIndex = PropertyHelper.CreateEventArg<WFTransition, long>(o => o.ZIndex);

            public static readonly PropertyChangedEventArgs IsHidden = PropertyHelper.CreateEventArg<WFTransition, bool>(o => o.IsHidden);
        }
        #endregion
        /// <summary>
        /// Accessors that let the base class read and write the item's ID through the transitnum
        /// column. They are handed to the base constructor together with that column.
        /// </summary>
        private static readonly Func<lctransition, long> fnGetID = delegate (lctransition o) { return o.transitnum; };
        private static readonly Action<lctransition, long> fnSetID = delegate (lctransition o, long v) { o.transitnum = v; };
        /// <summary>
        /// Lazily created cache of the lctransitionprops rows. It is filled once by
        /// GetConfigurationProperties and is the source OnBeforeSerializeAsync writes back from.
        /// </summary>
        private ConfigurationProperties _properties;
        /// <summary>
        /// Created on first access to GraphicalStyle. It stays null until then, which
        /// SetGraphicalStyleID relies on.
        /// </summary>
        private GfxStyle _graphicalStyle;

        /// <summary>
        /// Event ids are obtained once, when this static class initializes, and are shared by every
        /// WFTransition. GetEventManager then resolves a per-item manager from the id.
        /// </summary>
        private static class EventTypes
        {
            public static readonly int PreTransitionTaskListAddedOrRemoved
                = RepositoryItem.RegisterRepositoryItemEvent();
            public static readonly int PreTransitionRuleAddedOrRemoved
                = RepositoryItem.RegisterRepositoryItemEvent();
            public static readonly int PostTransitionTaskListAddedOrRemoved
                = RepositoryItem.RegisterRepositoryItemEvent();
        }

        /// <summary>
        /// The constructor is marked obsolete as an error, so code cannot call it directly.
        /// Instances come from RepositoryItemFactory.CreateAsync, as CreateAsync in this class
        /// does.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WFTransition(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, (DatabaseColumn)lctransition.Columns.TRANSITNUM, string.Empty, fnGetID, fnSetID)
        {
        }


        #region Life Cycle Specific Methods
        /// <summary>
        /// Synchronous lookup of the owning life cycle from the lcnum column. GetLifeCycleAsync
        /// below is the awaitable counterpart with cancellation.
        /// </summary>
        public WFLifeCycle LifeCycle => WFLifeCycle.FromID(Repository, this.LifeCycleID);

        public Task<WFLifeCycle> GetLifeCycleAsync(CancellationToken cancellation = default)
        {
            return WFLifeCycle.FromIDAsync(Repository, this.LifeCycleID, cancellation);
        }


        public ItemID LifeCycleID
        {
            get
            {
                // Wraps the raw lcnum value in an ItemID of type WFLifeCycle. GetScopedToAsync
                // treats a null or ItemID.None result as "not scoped".
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WFLifeCycle, dataObject.lcnum);
            }
        }

        public Task<WFQueue> GetFromQueueAsync()
        {
            // The from queue is resolved from the statenumfrom column on every call, so a column
            // rewritten after save is picked up without refreshing any cache.
            return WFQueue.FromIDAsync(Repository, new ItemID(RepositoryItemType.WFQueue, dataObject.statenumfrom));
        }

        public Task<WFQueue> GetToQueueAsync()
        {
            return WFQueue.FromIDAsync(Repository, new ItemID(RepositoryItemType.WFQueue, dataObject.statenumto));
        }
        #endregion Life Cycle Specific Methods

        #region Properties


        /// <summary>
        /// Bend offsets are stored as whole hundredths under the keys BendOffset1 to BendOffset3.
        /// The getter divides by 100 and the setter multiplies by 100 before saving.
        /// </summary>
        public double BendOffset1
        {
            get
            {
                return GetBendOffset(1);
            }
            set
            {
                // The setter cannot await. It starts SetBendOffsetAsync through RunAndDontWait and
                // returns without waiting for the modification handling to finish.
                AsyncUtils.RunAndDontWait(() => SetBendOffsetAsync(1, value, BindingEventArgs.BendOffset1, CancellationToken.None));
            }
        }

        public double BendOffset2
        {
            get
            {
                return GetBendOffset(2);
            }
            set
            {
                AsyncUtils.RunAndDontWait(() => SetBendOffsetAsync(2, value, BindingEventArgs.BendOffset2, CancellationToken.None));
            }
        }

        public double BendOffset3
        {
            get
            {
                return GetBendOffset(3);
            }
            set
            {
                AsyncUtils.RunAndDontWait(() => SetBendOffsetAsync(3, value, BindingEventArgs.BendOffset3, CancellationToken.None));
            }
        }

        public ConnectorSide SourceSide
        {
            get
            {
                // Stored as a long under "SourceSide" and cast back to ConnectorSide. A missing
                // property reads as 0, which is converted to the enum value 0.
                return (ConnectorSide)GetConfigurationProperties().GetPropertyAsLong("SourceSide", 0);
            }
            set
            {
                AsyncUtils.RunAndDontWait(() => SetConfigurationPropertyAsync("SourceSide", (long)value, BindingEventArgs.SourceSide, CancellationToken.None));
            }
        }

        public ConnectorSide TargetSide
        {
            get
            {
                return (ConnectorSide)GetConfigurationProperties().GetPropertyAsLong("TargetSide", 0);
            }
            set
            {
                AsyncUtils.RunAndDontWait(() => SetConfigurationPropertyAsync("TargetSide", (long)value, BindingEventArgs.TargetSide, CancellationToken.None));
            }
        }


        public async Task<WFTaskList> GetPreTransitionTaskListAsync(CancellationToken cancellation)
        {
            // Only the first child under the PreTransitionTask relationship key is returned. Null
            // is returned when none is linked.
            return (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Transition.PreTransitionTask, cancellation).ConfigureAwait(false)).FirstOrDefault();
        }


        public async Task<WFTaskList> GetPostTransitionTaskListAsync(CancellationToken cancellation)
        {
            return (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Transition.PostTransitionTask, cancellation).ConfigureAwait(false)).FirstOrDefault();
        }

        public async Task<WFRule> GetPreTransitionRuleAsync(CancellationToken cancellation)
        {
            return (await Repository.RelationshipManager.GetChildrenAsync<WFRule>(this, RelationshipKeys.Workflow.Transition.PreTransitionRule, cancellation).ConfigureAwait(false)).FirstOrDefault();
        }

        public bool IsHidden
        {
            get
            {
                // Hidden state is one bit, EDT_FLAGS_HIDDEN, in the flags column rather than a
                // configuration property. Other flag bits are left as they are.
                return dataObject.flags.IsFlagSet(TransitionFlags.EDT_FLAGS_HIDDEN);
            }
            set
            {
                // The current flags and a write-back lambda are passed so the helper can set or
                // clear only the hidden bit and raise IsHidden's change notification.
                SetDataObjectFlagsProperty(dataObject.flags, TransitionFlags.EDT_FLAGS_HIDDEN, value, v => dataObject.flags = v, BindingEventArgs.IsHidden);
            }
        }

        public GfxStyle GraphicalStyle
        {
            get
            {
                // Double-checked locking on dgx ensures CreateGraphicalStyle runs once even when
                // several threads read the style at the same time. The inner check stops a second
                // thread from creating another style after the first finishes.
                if (_graphicalStyle == null)
                {
                    lock (dgx)
                    {
                        if (_graphicalStyle == null)
                        {
                            CreateGraphicalStyle();
                        }
                    }
                }
                return _graphicalStyle;
            }
        }


        public long ZIndex
        {
            get
            {
                // Z-order defaults to 0 when no "ZIndex" property exists. CreateAsync normally
                // seeds it so a new transition sits above the existing queues and shapes.
                return GetConfigurationProperties().GetPropertyAsLong("ZIndex", 0);
            }
            set
            {
                AsyncUtils.RunAndDontWait(() => SetConfigurationPropertyAsync("ZIndex", value, BindingEventArgs.ZIndex, CancellationToken.None));
            }
        }

        #endregion

        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // A transition with no life cycle is scoped to nothing. Otherwise it is scoped to
            // exactly its own life cycle ID.
            if (LifeCycleID == null || LifeCycleID == ItemID.None)
            {
                return Task.FromResult(ScopedToIdList.Empty);
            }
            return Task.FromResult(new ScopedToIdList(LifeCycleID));
        }


        /// <summary>
        /// Children are returned in a fixed order: pre-transition task list, pre-transition rule,
        /// post-transition task list. Any that are not linked are skipped, so the result holds zero
        /// to three items.
        /// </summary>
        public override async Task<IEnumerable<IRepositoryItem>> GetChildrenAsync(CancellationToken cancellation)
        {
            var children = new List<IRepositoryItem>();
            WFTaskList taskList;

            taskList = await GetPreTransitionTaskListAsync(cancellation);
            if (taskList != null)
            {
                children.Add(taskList);
            }

            WFRule rule = await GetPreTransitionRuleAsync(cancellation);
            if (rule != null)
            {
                children.Add(rule);
            }


            taskList = await GetPostTransitionTaskListAsync(cancellation);
            if (taskList != null)
            {
                children.Add(taskList);
            }
            return children;
        }

        /// <summary>
        /// Uses the same three lookups as GetChildrenAsync, but tags each child with a
        /// DiffGroupKey. This keeps the pre and post task lists apart in a diff even though both
        /// are WFTaskList.
        /// </summary>
        protected internal override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
        {
            List<DiffRepositoryChildItem> items = new List<DiffRepositoryChildItem>();

            WFTaskList taskList = await GetPreTransitionTaskListAsync(cancellation);
            if (taskList != null)
            {
                items.Add(new DiffRepositoryChildItem(taskList, DiffGroupKey.Transition_PreTransition));
            }

            WFRule rule = await GetPreTransitionRuleAsync(cancellation);
            if (rule != null)
            {
                items.Add(new DiffRepositoryChildItem(rule, DiffGroupKey.Transition_PreRule));
            }

            taskList = await GetPostTransitionTaskListAsync(cancellation);
            if (taskList != null)
            {
                items.Add(new DiffRepositoryChildItem(taskList, DiffGroupKey.Transition_PostTransition));
            }

            return items;
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Any modification of an existing transition is pushed to the repository as an
            // UpdateTransitionCommand for this item, whatever the change type or property name.
            return Repository.ExecuteCommandAsync(new UpdateTransitionCommand(this), cancellation);
        }


        #region Configuration Properties
        public override bool AllowRetrievalByName
        {
            // Transitions are never looked up by name. Their name is derived from the queue names
            // by GetNameAsync rather than stored.
            get { return false; }
        }

        public RepositoryItemWeakAsyncEventManager<EventArgs> PreTransitionTaskListAddedOrRemovedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(EventTypes.PreTransitionTaskListAddedOrRemoved);
            }
        }

        public RepositoryItemWeakAsyncEventManager<EventArgs> PreTransitionRuleAddedOrRemovedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(EventTypes.PreTransitionRuleAddedOrRemoved);
            }
        }

        public RepositoryItemWeakAsyncEventManager<EventArgs> PostTransitionTaskListAddedOrRemovedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(EventTypes.PostTransitionTaskListAddedOrRemoved);
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Builds the property cache from the current lctransitionprops data objects on first use.
        /// Later calls return the same instance, so later edits to those rows are not reread.
        /// </summary>
        private ConfigurationProperties GetConfigurationProperties()
        {
            if (_properties == null)
            {
                lock (dgx)
                {
                    if (_properties == null)
                    {
                        _properties = new ConfigurationProperties(GetDataObjects<lctransitionprops>());
                    }
                }
            }
            return _properties;
        }

        private async Task<bool> SetConfigurationPropertyAsync(string name, long value, System.ComponentModel.PropertyChangedEventArgs eventArgs, CancellationToken cancellation)
        {
            var props = GetConfigurationProperties();
            // A property that is not set reads as 0. So setting 0 on an absent key counts as no
            // change, and nothing is written or raised.
            var currentValue = props.GetPropertyAsLong(name, 0);
            if (currentValue != value)
            {
                // Order matters: the before-modified hook runs with the old value still in place,
                // then the value changes, then bindings are notified, then modification handling
                // runs. The method returns true only when the value actually changed.
                OnBeforeModified(eventArgs.PropertyName);
                props.SetProperty(name, value);
                OnPropertyChanged(eventArgs);
                await OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, cancellation).ConfigureAwait(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reverses the scaling in SetBendOffsetAsync. For example, a stored 125 gives 1.25, and a
        /// stored -40 gives -0.4.
        /// </summary>
        private double GetBendOffset(long offsetNumber)
        {
            var result = GetConfigurationProperties().GetPropertyAsLong($"BendOffset{offsetNumber}", 0);
            if (result != 0)
            {
                return result / 100.0;
            }
            return 0;
        }

        private Task<bool> SetBendOffsetAsync(long offsetNumber, double offset, PropertyChangedEventArgs eventArgs, CancellationToken cancellation)
        {
            long valueToSave;
            if (offset == 0.0)
            {
                valueToSave = 0;
            }
            else
            {
                // The cast truncates toward zero, so precision beyond hundredths is lost. For
                // example, 1.237 is stored as 123 and reads back as 1.23, and -1.237 is stored as
                // -123.
                valueToSave = (long)(offset * 100);
            }

            return SetConfigurationPropertyAsync($"BendOffset{offsetNumber}", valueToSave, eventArgs, cancellation);
        }



        /// <summary>
        /// Both queues are required, and the life cycle is taken from the from queue. The new row
        /// gets a freshly allocated transitnum and the from and to queue IDs. Layout properties are
        /// either copied from another transition or reduced to a computed ZIndex.
        /// </summary>
        internal static async Task<WFTransition> CreateAsync(Repository repository, WFQueue fromQueue, WFQueue toQueue, WFTransition copyGfxSettingsFromTransition, CancellationToken cancellation)
        {
            if (fromQueue == null) { throw new ArgumentNullException(nameof(fromQueue)); }
            if (toQueue == null) { throw new ArgumentNullException(nameof(toQueue)); }

            RepositoryItemData itemData = new RepositoryItemData();

            lctransition dataObject = new lctransition()
            {
                transitnum = repository.AllocateNewID(RepositoryItemType.WFTransition),
                lcnum = (await fromQueue.GetLifeCycleAsync(cancellation)).ID.DatabaseID,
                statenumfrom = fromQueue.ID.DatabaseID,
                statenumto = toQueue.ID.DatabaseID,
            };

            itemData.AddDataObject(dataObject);

            if (copyGfxSettingsFromTransition != null)
            {
                // Copies the six layout values as AS_LONG property rows. The bend offsets are
                // multiplied by 100 to match the hundredths format that GetBendOffset reads.
                foreach (var kvp in new[]{
                    new KeyValue<string, long>("SourceSide", (long)copyGfxSettingsFromTransition.SourceSide),
                    new KeyValue<string, long>("TargetSide", (long)copyGfxSettingsFromTransition.TargetSide),
                    new KeyValue<string, long>("BendOffset1", (long)(copyGfxSettingsFromTransition.BendOffset1 * 100)),
                    new KeyValue<string, long>("BendOffset2", (long)(copyGfxSettingsFromTransition.BendOffset2 * 100)),
                    new KeyValue<string, long>("BendOffset3", (long)(copyGfxSettingsFromTransition.BendOffset3 * 100)),
                    new KeyValue<string, long>("ZIndex", copyGfxSettingsFromTransition.ZIndex),
                })
                {
                    lctransitionprops prop = new lctransitionprops();
                    prop.propertyname = kvp.Name;
                    prop.propertyvalue = Convert.ToString(kvp.Value);
                    prop.propertytype = (long)lctransitionprops.PropertytypeValues.AS_LONG;
                    itemData.AddDataObject(prop);
                }
            }
            else
            {
                var fromQueueLifeCycle = await fromQueue.GetLifeCycleAsync().ConfigureAwait(false);

                // Without a template, the new transition is placed one above the highest z-order
                // among the life cycle's queues and shapes. For example, queues at 3 and 7 with
                // shapes at 5 and 9 give 10, and queues at 3 and 7 with no shapes give 8.
                var maxZIndex = (await fromQueueLifeCycle.GetQueuesAsync(cancellation).ConfigureAwait(false)).Select(o => o.ZIndex).Max();
                var allShapeZIndicies = fromQueueLifeCycle.Shapes.Select(o => o.ZIndex);
                if (allShapeZIndicies.Any())
                {
                    maxZIndex = Math.Max(maxZIndex, allShapeZIndicies.Max());
                    maxZIndex++;
                }
                else
                {
                    maxZIndex++;
                }
                

                lctransitionprops prop = new lctransitionprops();
                prop.propertyname = "ZIndex";
                prop.propertyvalue = Convert.ToString(maxZIndex);
                prop.propertytype = (long)lctransitionprops.PropertytypeValues.AS_LONG;
                itemData.AddDataObject(prop);
            }

            // The item is created through the factory, then added to the repository, then
            // OnCreated is called, in that order.
            var transition = await RepositoryItemFactory.CreateAsync<WFTransition>(repository, RepositoryItemType.WFTransition, itemData, cancellation);

            await repository.AddRepositoryItemAsync(transition);
            transition.OnCreated();

            return transition;
        }


        /// <summary>
        /// The linked post-transition task list, pre-transition rule and pre-transition task list
        /// are each looked up and removed before the transition itself.
        /// </summary>
        internal static async Task DeleteAsync(WFTransition transition, CancellationToken cancellation)
        {

            Repository repos = transition.Repository;
            await repos.RemoveRepositoryItemAsync(await transition.GetPostTransitionTaskListAsync(cancellation));
            await repos.RemoveRepositoryItemAsync(await transition.GetPreTransitionRuleAsync(cancellation));
            await repos.RemoveRepositoryItemAsync(await transition.GetPreTransitionTaskListAsync(cancellation));

            await repos.RemoveRepositoryItemAsync(transition);
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // Verify the foreign keys are correctly set. If a task / rule / queue / life cycle is new,
            // it could have received a different database ID than what was expected.
            dataObject.lcnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFLifeCycle, dataObject.lcnum);
            // Each foreign key column is passed through GetUpdatedDatabaseIDAsync with the item
            // type it refers to, so the column ends up holding the ID assigned at save time.
            dataObject.statenumfrom = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFQueue, dataObject.statenumfrom);
            dataObject.statenumto = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFQueue, dataObject.statenumto);
            dataObject.preactionlistnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFTask, dataObject.preactionlistnum);
            dataObject.postactionlistnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFTask, dataObject.postactionlistnum);
            dataObject.rulelistnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFRule, dataObject.rulelistnum);
        }

        /// <summary>
        /// The only parent reported is the from queue, and only while that queue still lists this
        /// transition among its transitions. A removed or detached transition therefore has no
        /// parents.
        /// </summary>
        protected override async Task<IEnumerable<T>> GetParentsCoreAsync<T>(CancellationToken cancellation, params RepositoryItemType[] itemTypes)
        {
            List<T> parents = new List<T>();

            WFQueue queue = await GetFromQueueAsync();
            if ((queue != null) && (await queue.GetTransitionsAsync(cancellation)).Contains(this))
            {
                parents.Add(queue as T);
            }

            return parents;
        }

        protected internal override void SetGraphicalStyleID(long databaseID)
        {
            // When no style has been created yet, the ID is not recorded here. The style is built
            // later from its data object.
            if (_graphicalStyle != null)
            {
                _graphicalStyle.ID = databaseID;
            }
        }

        #region DiffCompareImpl

        protected override async Task<DiffResultType> DiffCompareImplAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherItemPath)
        {
            // The caller is expected to pass a path whose target is a WFTransition. The cast
            // throws otherwise.
            WFTransition otherTransition = (WFTransition)otherItemPath.TargetRepositoryItem;

            var thisFromQueue = await GetFromQueueAsync();
            var thisToQueue = await GetToQueueAsync();


            var otherFromQueue = await otherTransition.GetFromQueueAsync();
            var otherToQueue = await otherTransition.GetToQueueAsync();

            // One of the items is orphaned, so they are definitely not equal.
            if (thisFromQueue == null || thisToQueue == null || otherFromQueue == null || otherToQueue == null)
            {
                return DiffResultType.NotEqual;
            }

            if (thisFromQueue != null)
            {
                if (!string.Equals(thisFromQueue.DisplayName, otherFromQueue.DisplayName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return DiffResultType.NotEqual;
                }
            }

            if (thisToQueue != null)
            {
                if (!string.Equals(thisToQueue.DisplayName, otherToQueue.DisplayName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return DiffResultType.NotEqual;
                }
            }

            // With matching endpoints, the transitions count as the same item. Remaining
            // differences in the reported settings are returned as
            // EqualWithConfigurationDifferences, not NotEqual.
            bool propertiesEqual = await ConfigReportSettingListComparer.CompareAsync(RepositoryPath.CreatePath(pathToThisItem, this), otherItemPath).ConfigureAwait(false);
            if (!propertiesEqual)
            {
                return DiffResultType.EqualWithConfigurationDifferences;
            }

            return DiffResultType.Equal;
        }


        #endregion

        private void CreateGraphicalStyle()
        {
            // Reuses an existing wfgfxstyle data object if the item has one. Otherwise a new one
            // is attached so it is saved with the transition.
            var gfxStyleDataObject = GetDataObject<wfgfxstyle>();
            if (gfxStyleDataObject == null)
            {
                gfxStyleDataObject = new wfgfxstyle();
                AddDataObject(gfxStyleDataObject);
            }

            _graphicalStyle = new GfxStyle(gfxStyleDataObject);
            // Each style change builds an AddOrUpdateGraphicalStyleCommand for the current style.
            // It runs without awaiting, then marks the item modified after the command completes.
            _graphicalStyle.StyleChanged += delegate (object s, EventArgs a)
            {
                var command = new AddOrUpdateGraphicalStyleCommand(this, _graphicalStyle);
                AsyncUtils.RunAndDontWait(async () =>
                {
                    await Repository.ExecuteCommandAsync(command, CancellationToken.None);
                    await OnModifiedAsync(ChangeType.Unknown, cancellation: CancellationToken.None);
                });
            };
        }

        protected internal override async Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            await base.OnBeforeSerializeAsync(cancellation);

            // The cache must be loaded before the property rows are removed, because it is built
            // from those rows. If it were loaded afterward it would start empty and every stored
            // layout value would be lost.
            var props = GetConfigurationProperties();

            this.RemoveDataObjectsOfType<lctransitionprops>();

            // Every cached property is written back as a fresh AS_LONG row, replacing whatever
            // rows existed before.
            foreach (string propName in props.AllKeys)
            {
                lctransitionprops p = new lctransitionprops();
                p.propertyname = propName;
                p.propertyvalue = Convert.ToString(props[propName]);
                p.propertytype = (long)lctransitionprops.PropertytypeValues.AS_LONG;
                AddDataObject(p);
            }
        }
        #endregion


        #region Naming


        /// <summary>
        /// Naming needs the queue lookups, so callers must use GetNameAsync rather than a
        /// synchronous name.
        /// </summary>
        public override bool NameRequiresAsync => true;

        /// <summary>
        /// The name has the form "From -&gt; To", built from the two queues' names. It is an empty
        /// string when either queue cannot be found.
        /// </summary>
        public override async Task<string> GetNameAsync()
        {
            string transitionName = string.Empty;
            WFQueue fromQueue = await GetFromQueueAsync();
            WFQueue toQueue = await GetToQueueAsync();
            if (fromQueue != null && toQueue != null)
            {
                transitionName = string.Format("{0} -> {1}",
                    await fromQueue.GetNameAsync(),
                    await toQueue.GetNameAsync());
            }
            return transitionName;
        }

        protected override void SetName(string newName)
        {
            base.SetName(newName);
        }
        #endregion

        #region Task Management
        /// <summary>
        /// Sets the task list to perform during the transition process.
        /// </summary>
        /// <param name="taskList">Task list to perform</param>
        public async Task SetPreTransitionTaskListAsync(WFTaskList taskList, CancellationToken cancellation = default)
        {
            // The old list is fetched first so its relationship can be removed before the new one
            // is linked, which keeps at most one list under this key.
            var oldTaskList = await GetPreTransitionTaskListAsync(cancellation);
            if (oldTaskList != null)
            {
                await Repository.RelationshipManager.RemoveChildAsync(this, oldTaskList, Common.Core.Repository.RelationshipKeys.Workflow.Transition.PreTransitionTask, cancellation);
            }

            // The preactionlistnum column mirrors the relationship. It holds 0 when the list is
            // cleared with null.
            dataObject.preactionlistnum = taskList == null ? 0 : taskList.DatabaseID;

            if (taskList != null)
            {
                await Repository.RelationshipManager.TryAddChildAsync(this, taskList, Common.Core.Repository.RelationshipKeys.Workflow.Transition.PreTransitionTask, cancellation);
            }

            // Subscribers are notified only after the column and relationship both reflect the new
            // list. Modification handling then runs with the name "PreTransitionTaskList".
            await PreTransitionTaskListAddedOrRemovedEvent.FireEventAsync(this, EventArgs.Empty);
            await OnModifiedAsync(ChangeType.Unknown, "PreTransitionTaskList", cancellation);
        }

        /// <summary>
        /// Sets the task list to perform after the transition has occurred.
        /// </summary>
        /// <param name="taskList">The task list to perform</param>
        public async Task SetPostTransitionTaskListAsync(WFTaskList taskList, CancellationToken cancellation = default)
        {
            var oldTaskList = await GetPostTransitionTaskListAsync(cancellation);
            if (oldTaskList != null)
            {
                await Repository.RelationshipManager.RemoveChildAsync(this, oldTaskList, Common.Core.Repository.RelationshipKeys.Workflow.Transition.PostTransitionTask, cancellation);
            }

            // Mirrors SetPreTransitionTaskListAsync for the post-transition slot:
            // postactionlistnum holds the list's database ID, or 0 when the list is cleared.
            dataObject.postactionlistnum = taskList == null ? 0 : taskList.DatabaseID;

            if (taskList != null)
            {
                await Repository.RelationshipManager.TryAddChildAsync(this, taskList, Common.Core.Repository.RelationshipKeys.Workflow.Transition.PostTransitionTask, cancellation);
            }

            await PostTransitionTaskListAddedOrRemovedEvent.FireEventAsync(this, EventArgs.Empty);
            await OnModifiedAsync(ChangeType.Unknown, "PostTransitionTaskList", cancellation);
        }

        #endregion



        #region Rule Management
        /// <summary>
        /// Associates a workflow rule with this transition
        /// </summary>
        /// <param name="rule">The workflow rule to associate with this transition.</param>
        public async Task SetPreTransitionRuleAsync(WFRule rule, CancellationToken cancellation)
        {
            var oldRule = await GetPreTransitionRuleAsync(cancellation);
            if (oldRule != null)
            {
                await Repository.RelationshipManager.RemoveChildAsync(this, oldRule, RelationshipKeys.Workflow.Transition.PreTransitionRule, cancellation);
            }

            // The rulelistnum column holds the rule's database ID, or 0 when the rule is cleared
            // with null. The old rule's relationship is removed first, so at most one rule stays
            // linked.
            dataObject.rulelistnum = (rule == null) ? 0 : rule.DatabaseID;

            if (rule != null)
            {
                await Repository.RelationshipManager.TryAddChildAsync(this, rule, RelationshipKeys.Workflow.Transition.PreTransitionRule, cancellation);
            }

            await PreTransitionRuleAddedOrRemovedEvent.FireEventAsync(this, EventArgs.Empty);

            await OnModifiedAsync(ChangeType.Unknown, "PreTransitionRule", cancellation);
        }
        #endregion Rule Management



        /// <summary>
        /// A transition is orphaned when its from queue cannot be found or that queue is itself
        /// orphaned. The to queue is not checked.
        /// </summary>
        public async Task<bool> IsOrphanedAsync()
        {
            WFQueue fromQueue = await GetFromQueueAsync();
            return (fromQueue == null) || await fromQueue.IsOrphanedAsync();
        }

        #region ILifeCycleScope implementations

        /// <summary>
        /// Transitions report the Visibility scope type.
        /// </summary>
        public WFScopeType ScopeType => WFScopeType.Visibility;

        public Task<ILifeCycleScope> CopyAsync(WFLifeCycle toLifeCycle, CopyContext context)
        {
            return CopyAsync(toLifeCycle, Name, context);
        }

        /// <summary>
        /// Both CopyAsync overloads end here and always throw, so a transition cannot be duplicated
        /// into another life cycle through this interface.
        /// </summary>
        public Task<ILifeCycleScope> CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
        {
            throw new Exception($"Unable to duplicate {this} so that it is scoped to life cycle {toLifeCycle}");
        }

        #endregion

        #region IConfigReportItem Methods

        string IConfigReportItem.ItemType => Strings.GetString("STR_RC_TRANSITION");

        async Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options)
        {
            // Overview and details documentation are added only when the options ask for them and
            // the text is not blank. The hidden checkbox is always added last.
            List<ConfigReportSetting> settingsList = new List<ConfigReportSetting>(3);

            if (options.IncludeOverviewItemDocumentation)
            {
                string overviewDocumentation = await GetDocumentationAsync(DocumentationType.Overview).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(overviewDocumentation))
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_OVERVIEW"), overviewDocumentation));
                }
            }

            if (options.IncludeDetailsItemDocumentation)
            {
                string detailsDocumentation = await GetDocumentationAsync(DocumentationType.Details).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(detailsDocumentation))
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_DETAILS"), detailsDocumentation));
                }
            }

            settingsList.Add(new ConfigReportSettingCheckBox(Meldanix.Localization.Strings.GetString("STR_OS_HIDE_TRANSITION_IN_GLAYOUT_IN_CLIENTS"), IsHidden));

            return settingsList;
        }

        /// <summary>
        /// Task lists with no tasks are left out of the report, but a linked rule is always
        /// included. The order matches GetChildrenAsync.
        /// </summary>
        async Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation)
        {
            List<IConfigReportItem> items = new List<IConfigReportItem>();

            var taskList = await GetPreTransitionTaskListAsync(cancellation).ConfigureAwait(false);
            if ((taskList != null) && (await taskList.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                items.Add(taskList);
            }

            WFRule rule = await GetPreTransitionRuleAsync(cancellation).ConfigureAwait(false);
            if (rule != null)
            {
                items.Add(rule);
            }


            taskList = await GetPostTransitionTaskListAsync(cancellation).ConfigureAwait(false);
            if ((taskList != null) && (await taskList.GetTasksAsync(cancellation).ConfigureAwait(false)).Any())
            {
                items.Add(taskList);
            }

            return items;
        }

        #endregion

    }


}
