/*
 * Represents a scan process timer as a repository item backed by a sptimer data row, with settings
 * and schedule objects stored beside that row. After the factory creates the item,
 * PostInitializeAsync resolves the parent status step and loads the schedules. Property setters go
 * through SetDataObjectProperty, which ignores unchanged values and otherwise raises notifications
 * and starts modification handling, which queues an update command. CreateSPTimerAsync and
 * DeleteSPTimerAsync add or remove the item, queue create or delete commands, and attach or detach
 * the timer on its status step. Timer actions are children held by the relationship manager.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;


namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The scoped-to attributes list the same three parent kinds that GetScopedToAsync maps
    /// ParentType to.
    /// </summary>
    [RepositoryItemDataObject(typeof(FenteLor.sptimer), "parentnum", RepositoryItemType.SPTimerStep)]
    [RepositoryItem(RepositoryItemType.SPTimer, OwnedBy = RepositoryItemOwnership.ScanProcessDesigner)]
    [RepositoryItemScopedTo(RepositoryItemType.ScanProcess)]
    [RepositoryItemScopedTo(RepositoryItemType.StatusStep)]
    [RepositoryItemScopedTo(RepositoryItemType.SPTimerStep)]
    public class SPTimer : RepositoryItem<FenteLor.sptimer>, IScope
    {
        /// <summary>
        /// The IDs are registered once, when this nested class is initialized. The attached and
        /// detached event properties look up their managers by these IDs.
        /// </summary>
        private static class EventTypes
        {
            public static readonly int TimerActionAttached = RegisterRepositoryItemEvent();
            public static readonly int TimerActionDetached = RegisterRepositoryItemEvent();
        }

        /// <summary>
        /// Issues queued here are copied into each result that ValidateOverrideAsync builds, ahead
        /// of its own name check.
        /// </summary>
        private readonly ConcurrentQueue<IValidationIssue> _pendingValidationIssues = new ConcurrentQueue<IValidationIssue>();
        /// <summary>
        /// Held in memory only and never written to the data row. It is set during
        /// PostInitializeAsync.
        /// </summary>
        private StatusStep _statusStep;
        /// <summary>
        /// Set only by PostInitializeAsync, from the List&lt;SPScheduleInfo&gt; object stored in
        /// the item data.
        /// </summary>
        private IEnumerable<SPScheduleInfo> _schedules;

        /// <summary>
        /// Direct construction is a compile error. CreateSPTimerAsync goes through
        /// RepositoryItemFactory.CreateAsync instead, which passes the id and name column constants
        /// on to the base.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public SPTimer(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, FenteLor.sptimer.Columns.SPTIMERNUM, FenteLor.sptimer.Columns.SPTIMERNAME) { }

        #region Methods and Event Overrides - Initialization
        protected internal override async Task PostInitializeAsync(CancellationToken cancellation)
        {
            // Base initialization finishes before ParentID and the item data are read here.
            await base.PostInitializeAsync(cancellation).ConfigureAwait(false);

            //Grab the parent status step
            this.StatusStep = StatusStep.FromID(this.Repository, new ItemID(RepositoryItemType.SPTimerStep, this.ParentID));

            Schedules = RepositoryItemData.GetObject<List<SPScheduleInfo>>();
        }
        #endregion

        #region Methods - Properties
        /// <summary>
        /// Has no setter. The value is set once, in CreateSPTimerAsync, from
        /// repository.AllocateNewID.
        /// </summary>
        public long TimerID
        {
            get { return dataObject.sptimernum; }
        }

        public string TimerName
        {
            get { return dataObject.sptimername; }
            set
            {
                // Name is assigned before the comparison, so it updates even when the row value is
                // unchanged. The row comparison uses CurrentCulture, which is case-sensitive.
                Name = value;
                SetDataObjectProperty(TimerName, value, StringComparison.CurrentCulture, (v) => { dataObject.sptimername = v; });
            }
        }

        /// <summary>
        /// Denotes the item that owns this SPTimer, such as a StatusStep
        /// </summary>
        public SPTimerParentType ParentType
        {
            // The row stores a long that is cast to the enum. A stored value with no matching
            // member is returned without error.
            get { return (SPTimerParentType)dataObject.parenttype; }
            set
            {
                this.SetDataObjectProperty((long)ParentType, (long)value, (v) => { dataObject.parenttype = v; });
            }
        }

        public long ParentID
        {
            get { return dataObject.parentnum; }
            // Changing ParentID does not re-resolve StatusStep and does not attach or detach the
            // timer. Those happen only at initialization, creation and deletion.
            set
            {
                this.SetDataObjectProperty(ParentID, value, (v) => { dataObject.parentnum = v; });
            }
        }

        public StatusStep StatusStep
        {
            get { return _statusStep; }
            set { _statusStep = value; }
        }

        public long DisplayOrder
        {
            get { return dataObject.displayorder; }
            set
            {
                this.SetDataObjectProperty(DisplayOrder, value, (v) => { dataObject.displayorder = v; });
            }
        }

        public bool Active
        {
            // Stored as 1 or 0. Any stored value other than 1 reads as false.
            get { return dataObject.active == 1; }
            set
            {
                this.SetDataObjectProperty(Active, value, (v) => { dataObject.active = (v ? 1 : 0); });
            }
        }

        public long OBBlobNum
        {
            get { return dataObject.obblobnum; }
            set
            {
                this.SetDataObjectProperty(OBBlobNum, value, (v) => { dataObject.obblobnum = v; });
            }
        }

        /// <summary>
        /// Gets or sets the timer description
        /// </summary>   
        public string TimerDescription
        {
            get
            {
                var settingName = "TimerDescription";
                // A null Settings, a null Configurations or a missing key gives an empty string.
                // The stored value is cast, so a non-string under this key throws
                // InvalidCastException.
                bool bContainsKey = Settings?.Configurations?.ContainsKey(settingName) == true;
                return bContainsKey ? (string)Settings.Configurations[settingName] : string.Empty;
            }
            set
            {
                // A change in case alone is not treated as a change. A missing Settings object is
                // created first.
                SetDataObjectProperty(TimerDescription, value, StringComparison.InvariantCultureIgnoreCase, (v) =>
                {
                    var settings = Settings;
                    if (settings == null)
                    {
                        // The private setter puts the new object into the item data's object map
                        // under the TimerSettings type.
                        settings = new TimerSettings();
                        Settings = settings;
                    }
                    settings.Configurations["TimerDescription"] = v;
                });
            }
        }

        public TimerSettings Settings
        {
            get
            {
                // Reads the TimerSettings object from the item data on each call. It can be null
                // until one is stored, which CreateSPTimerAsync checks for.
                return RepositoryItemData.GetObject<TimerSettings>();
            }
            private set
            {
                // Null is rejected. The value is stored only when GetAllObjects returns a map, and
                // it replaces any earlier TimerSettings entry.
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                var allObjects = RepositoryItemData.GetAllObjects();
                if (allObjects != null)
                    allObjects[typeof(TimerSettings)] = value;
            }
        }

        public IEnumerable<SPScheduleInfo> Schedules
        {
            get { return _schedules; }
            private set
            {
                _schedules = value;
            }
        }
        #endregion

        #region RepositoryItem Overrides
        public override Task<string> GetDisplayNameAsync()
        {
            return Task.FromResult(TimerName);
        }

        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            IValidationResult result = new ValidationResultImpl();

            //Scan for pending issues that we found when we attempted to initialize
            foreach (IValidationIssue validationIssue in _pendingValidationIssues)
            {
                result.AddIssue(validationIssue);
            }

            // Names shorter than four characters are an error. Example: "Tmr" (3) fails and "Tmr1"
            // passes. Whitespace counts toward the length.
            if (TimerName.Length < 4)
            {
                result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue,
                    Strings.GetString("STR_OS_SP_TA_NAME_VERY_SHORT"), ValidationIssueSeverity.Error);
            }

            return Task.FromResult(result);
        }

        protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every change to an existing timer queues an update command for this item, whatever
            // the change type or property.
            return AddUpdateItemRepositoryCommandAsync(this);
        }
        #endregion

        #region Methods - Item Creation and Deletion
        public static SPTimer FromID(Repository repository, ItemID id)
        {
            SPTimer result;
            // Returns null when the lookup finds no SPTimer with this ID.
            if (repository.TryGetRepositoryItem(id, out result))
            {
                return result;
            }

            return null;
        }

        public static async Task<SPTimer> CreateSPTimerAsync(Repository repository, string name, SPTimerParentType parentType, long parentID, long displayOrder, bool isActive, CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            // The ID is allocated from the repository before the item exists, and isActive is
            // stored as 1 or 0.
            itemData.AddDataObject(new FenteLor.sptimer 
            {
                sptimernum = repository.AllocateNewID(RepositoryItemType.SPTimer),
                sptimername = name,
                parenttype = (long)parentType,
                parentnum = parentID,
                displayorder = displayOrder,
                active = isActive ? 1 : 0
            });

            var newSPTimer = await RepositoryItemFactory.CreateAsync<SPTimer>(repository, RepositoryItemType.SPTimer, itemData, cancellation);

            //Create the default timer settings
            if (newSPTimer.Settings == null)
            {
                // A settings object is created only when the new item data holds none.
                newSPTimer.Settings = new TimerSettings();
            };

            //Mark as dirty
            newSPTimer.OnCreated();

            // The item is added to the repository and its create command queued before any attach,
            // so the status step receives an item the repository already holds.
            await repository.AddRepositoryItemAsync(newSPTimer);
            await newSPTimer.AddCreateItemRepositoryCommandAsync(null);

            //Attach ourselves to our status step owner
            if (parentType == SPTimerParentType.SPTimerStep)
            {
                // Only SPTimerStep parents are attached to. For ScanProcess or StatusStep parents
                // no link is made here, and a lookup that finds nothing is skipped.
                var sp = StatusStep.FromID(repository, new ItemID(RepositoryItemType.SPTimerStep, parentID));
                if (sp != null)
                {
                    await sp.AttachSPTimerAsync(newSPTimer);
                }
            }

            return newSPTimer;
        }

        public static async Task DeleteSPTimerAsync(SPTimer spTimerToRemove)
        {
            var repository = spTimerToRemove.Repository;

            //Delete Timer Actions first.  If we remove this item actively (not on exit or save), then we need to delete our timer actions
            foreach (TimerAction timerAction in (await spTimerToRemove.Repository.RelationshipManager.GetChildrenAsync<TimerAction>(spTimerToRemove, RelationshipKeys.Scanning.SPTimer.TimerAction, CancellationToken.None)).Where(ta => ta.ParentID == spTimerToRemove.DatabaseID))
            {
                // The children are filtered on ParentID against this timer's DatabaseID before
                // deletion, so only its own actions go.
                await TimerAction.DeleteTimerActionAsync(timerAction);
            }

            //Detach from parent
            if (spTimerToRemove.ParentType == SPTimerParentType.SPTimerStep)
            {
                // This mirrors the attach in CreateSPTimerAsync: it runs only for SPTimerStep
                // parents and skips a step that is not found.
                var sp = StatusStep.FromID(repository, new ItemID(RepositoryItemType.SPTimerStep, spTimerToRemove.ParentID));
                if (sp != null)
                {
                    await sp.DetachSPTimerAsync(spTimerToRemove);
                }
            }

            //Remove the item (if it was an item that existed before)
            await repository.RemoveRepositoryItemAsync(spTimerToRemove);
            // As in creation, the repository change comes first and the command is queued after
            // it.
            await spTimerToRemove.AddDeleteItemRepositoryCommandAsync(null);
        }
        #endregion

        #region Methods - Timer Actions
        public IEnumerable<TimerAction> TimerActions
        {
            get
            {
                //Get children will give us all children under any parent.  We need to only return children under this particular SPTimer.
                //Filter out for those that belong to the parent
                return this.Repository.RelationshipManager.GetChildren<TimerAction>(this, RelationshipKeys.Scanning.SPTimer.TimerAction).Where(ta => ta.ParentID == DatabaseID);
            }
        }

        /// <summary>
        /// Returns the relationship manager's children with no ParentID filter and honors the given
        /// cancellation token.
        /// </summary>
        public Task<IEnumerable<TimerAction>> GetTimerActionsAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<TimerAction>(this, RelationshipKeys.Scanning.SPTimer.TimerAction, cancellation);
        }

        public RepositoryItemWeakAsyncEventManager<TimerActionEventArgs> TimerActionAttachedEvent
        {
            get
            {
                return GetEventManager<TimerActionEventArgs>(EventTypes.TimerActionAttached);
            }
        }

        public async Task AttachTimerActionAsync(TimerAction timerAction)
        {
            // A false result means the child is already present. Then an exception is thrown and
            // no attached event fires. The event fires only after the relationship is stored.
            if(! await Repository.RelationshipManager.TryAddChildAsync(this, timerAction, RelationshipKeys.Scanning.SPTimer.TimerAction, CancellationToken.None))
            {
                throw new Exception($"Timer {Name} already contains a Timer Action named {timerAction.Name}");
            }

            await TimerActionAttachedEvent.FireEventAsync(this, new TimerActionEventArgs(this, timerAction));
        }

        public RepositoryItemWeakAsyncEventManager<TimerActionEventArgs> TimerActionDetachedEvent
        {
            get
            {
                return GetEventManager<TimerActionEventArgs>(EventTypes.TimerActionDetached);
            }
        }

        public async Task DetachTimerActionAsync(TimerAction timerAction)
        {
            // A false result means the child was not present. Then an exception is thrown and no
            // detached event fires.
            if (! await Repository.RelationshipManager.RemoveChildAsync(this, timerAction, RelationshipKeys.Scanning.SPTimer.TimerAction, CancellationToken.None))
            {
                throw new Exception($"Timer {Name} does not contain a Timer Action named {timerAction.Name}");
            }

            await TimerActionDetachedEvent.FireEventAsync(this, new TimerActionEventArgs(this, timerAction));
        }
        #endregion

        #region Methods - Helpers
        /// <summary>
        /// CallerMemberName supplies the calling property's name. Example: the TimerName setter
        /// reports "TimerName".
        /// </summary>
        protected bool SetDataObjectProperty(string currentValue, string newValue, StringComparison comparisonType, Action<string> fnSetValue, [CallerMemberName] string propertyName = "")
        {
            var eventArgs = new PropertyChangedEventArgs(propertyName);

            return SetDataObjectProperty(currentValue, newValue, comparisonType, fnSetValue, eventArgs);
        }

        protected bool SetDataObjectProperty<T>(T currentValue, T newValue, Action<T> fnSetValue, [CallerMemberName] string propertyName = "")
        {
            var eventArgs = new PropertyChangedEventArgs(propertyName);

            return SetDataObjectProperty(currentValue, newValue, fnSetValue, eventArgs);
        }

        protected bool SetDataObjectProperty<T>(T currentValue, T newValue, Action<T> fnSetValue, PropertyChangedEventArgs eventArgs)
        {
            // The default equality comparer decides equality. Equal values return false with no
            // notifications. Example: setting DisplayOrder from 3 to 3 returns false, and from 3
            // to 5 returns true.
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                return false;
            }
            else
            {
                // The before-modified notice comes before the value is stored, and the
                // property-changed notice comes after.
                this.OnBeforeModified(eventArgs.PropertyName);
                fnSetValue(newValue);
                this.OnPropertyChanged(eventArgs);
                // The modification handling is started without waiting, so it can finish after
                // this method returns. Unknown is passed as the change type; this class's override
                // ignores it.
                AsyncUtils.RunAndDontWait(() => this.OnModifiedAsync(RepositoryItem.ChangeType.Unknown, eventArgs.PropertyName, CancellationToken.None));
                return true;
            }
        }
        #endregion
        
        public static async Task<bool> IsNameInUseAsync(Repository repository, ItemID parentID, RepositoryItem itemToCheck, string name, CancellationToken cancellation)
        {
            // A null repository, parent or item, or a null or empty name, returns false instead of
            // throwing.
            if (repository == null || parentID == null || itemToCheck == null || string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Surrounding whitespace is trimmed, so " Timer A " is looked up as "Timer A".
            name = name.Trim();

            var namedItems = await repository.TryGetItemsAsync<RepositoryItem>(name, itemToCheck.RepositoryItemType, parentID, cancellation);

            // Only items other than itemToCheck count, so an item keeping its own name is no
            // conflict. Example: a lookup returning just itemToCheck gives false, and that item
            // plus one other gives true.
            return namedItems.Length > 0 && namedItems.Any(o => o.ID != itemToCheck.ID);
        }

        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // Each parent type maps to the ItemID type of the same kind, paired with ParentID. An
            // unmatched type leaves null, which gives an empty list, as does ItemID.None.
            ItemID parentId = null;
            switch (ParentType)
            {
                case SPTimerParentType.ScanProcess:
                    parentId = new ItemID(RepositoryItemType.ScanProcess, ParentID);
                    break;

                case SPTimerParentType.StatusStep:
                    parentId = new ItemID(RepositoryItemType.StatusStep, ParentID);
                    break;

                case SPTimerParentType.SPTimerStep:
                    parentId = new ItemID(RepositoryItemType.SPTimerStep, ParentID);
                    break;
            }

            if (parentId == null || parentId == ItemID.None)
            {
                return Task.FromResult(ScopedToIdList.Empty);
            }

            return Task.FromResult(new ScopedToIdList(parentId));
        }
    }
}
