/*
 * Wraps one sptimeraction row as a repository item: an action that belongs to a parent of one of
 * four types, identified by ParentType and ParentID. Property setters write the row through
 * SetDataObjectProperty, which raises change notifications and starts modification handling. Each
 * modification of an existing item then queues an update command. CreateTimerActionAsync builds
 * the row with a newly allocated ID, creates the item through the factory, registers it with the
 * repository and queues a create command before attaching it to its SPTimer parent.
 * DeleteTimerActionAsync detaches, removes and queues a delete command. Missing settings found
 * while initializing are kept as validation issues and reported by every later validation.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Properties;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The four RepositoryItemScopedTo attributes match the four parent types that GetScopedToAsync
    /// turns into a scoping ItemID.
    /// </summary>
    [RepositoryItemDataObject(typeof(sptimeraction), "parentnum", RepositoryItemType.SPTimer)]
    [RepositoryItem(RepositoryItemType.TimerAction, OwnedBy = RepositoryItemOwnership.ScanProcessDesigner)]
    [RepositoryItemScopedTo(RepositoryItemType.SchedulerTask)]
    [RepositoryItemScopedTo(RepositoryItemType.CenteraClipStoreActionSet)]
    [RepositoryItemScopedTo(RepositoryItemType.RetentionAdvancedSetActions)]
    [RepositoryItemScopedTo(RepositoryItemType.SPTimer)]
    public class TimerAction : RepositoryItem<sptimeraction>, IScope
    {
        /// <summary>
        /// Filled by PostInitializeAsync and only enumerated by ValidateOverrideAsync, never
        /// dequeued, so each validation run reports the same issues again.
        /// </summary>
        private readonly ConcurrentQueue<IValidationIssue> _pendingValidationIssues = new ConcurrentQueue<IValidationIssue>();

        /// <summary>
        /// The column constants and the four lambdas tell the base class which field holds the
        /// item's ID and which holds its name, and how to read and write each one.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item")]
        public TimerAction(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, sptimeraction.Columns.SPTIMERACTIONNUM, sptimeraction.Columns.SPTIMERACTIONNAME,
                o => o.sptimeractionnum, (o, v) => o.sptimeractionnum = v,
                o => o.sptimeractionname, (o, v) => o.sptimeractionname = v
                )
        {
        }

        /// <summary>
        /// Passes the given action's repository, item type and item data references to the public
        /// constructor. A constructor cannot await, so initialization runs synchronously.
        /// </summary>
        protected TimerAction(TimerAction baseTimerAction)
            : this(baseTimerAction.Repository, baseTimerAction.RepositoryItemType, baseTimerAction.RepositoryItemData)
        {
            // PostInitializeAsync runs after InitializeAsync, matching the order the two
            // initialization steps are written in.
            AsyncUtils.RunSynchronously(async () =>
            {
                await InitializeAsync(CancellationToken.None);
                await PostInitializeAsync(CancellationToken.None);
            });
        }

        protected internal override async Task PostInitializeAsync(CancellationToken cancellation)
        {
            await base.PostInitializeAsync(cancellation).ConfigureAwait(false);

            // When the item data carries no TimerActionSettings object, an Error-severity issue is
            // recorded and empty settings are put in place, so later reads of ActionSettings
            // return an object rather than null.
            if (ActionSettings == null)
            {
                _pendingValidationIssues.Enqueue(new ValidationIssueImpl(ValidationCategories.ScanProcessConfigurationIssue,
                    Strings.GetString("STR_OS_SP_TA_SETTINGS_MISSING"),
                    ValidationIssueSeverity.Error, null));

                ActionSettings = new TimerActionSettings();
            }
        }

        public long ActionID => dataObject.sptimeractionnum;
        public string ActionName
        {
            get => dataObject.sptimeractionname;
            set
            {
                // Name is assigned on every call, even when the value equals the current one. The
                // data field and the change events are skipped when the culture-sensitive
                // comparison finds the two strings equal.
                Name = value;
                SetDataObjectProperty(ActionName, value, StringComparison.CurrentCulture, v => dataObject.sptimeractionname = v);
            }
        }
        public TimerActionParentType ParentType
        {
            get => (TimerActionParentType)dataObject.parenttype;
            // Both sides are compared as long, matching the long column the value is stored in.
            set => SetDataObjectProperty((long)ParentType, (long)value, v => dataObject.parenttype = v);
        }
        public long ParentID
        {
            get => dataObject.parentnum;
            set => SetDataObjectProperty(ParentID, value, v => dataObject.parentnum = v);
        }
        public TimerActionType TimerActionType
        {
            get => (TimerActionType)dataObject.actiontype;
            set => SetDataObjectProperty((long)TimerActionType, (long)value, v => dataObject.actiontype = v);
        }
        public long DisplayOrder
        {
            get => dataObject.displayorder;
            set => SetDataObjectProperty(DisplayOrder, value, v => dataObject.displayorder = v);
        }

        public bool Active
        {
            // The row stores 1 or 0. Any stored value other than 1 reads as false.
            get => dataObject.active == 1;
            set =>
                SetDataObjectProperty(Active, value, v => dataObject.active = v ? 1 : 0);

        }
        public long OBBlobNum
        {
            get => dataObject.obblobnum;
            set => SetDataObjectProperty(OBBlobNum, value, v => dataObject.obblobnum = v);
        }

        public TimerActionSettings ActionSettings
        {
            // Reads the settings object from the item data. It can be null until
            // PostInitializeAsync or CreateTimerActionAsync has put one in place.
            get => RepositoryItemData.GetObject<TimerActionSettings>();
            private set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                // Stores the settings in the item data's object map under their type key,
                // replacing any previous entry.
                RepositoryItemData.GetAllObjects()[typeof(TimerActionSettings)] = value;
            }
        }

        public override Task<string> GetDisplayNameAsync()
        {
            return Task.FromResult(ActionName);
        }

        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            IValidationResult result = new ValidationResultImpl();
            // Issues recorded during initialization come first in the result, ahead of the name
            // check.
            foreach (IValidationIssue issue in _pendingValidationIssues)
            {
                result.AddIssue(issue);
            }

            // A short name gives only a warning. For example, "Tmr" has length 3 and is flagged,
            // while "Scan" has length 4 and passes.
            if (ActionName.Length < 4)
            {
                result.AddIssue(ValidationCategories.ScanProcessConfigurationIssue,
                    Strings.GetString("STR_OS_SP_TA_NAME_VERY_SHORT"),
                    ValidationIssueSeverity.Warning);
            }

            return Task.FromResult(result);
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every change to an existing item queues an update command for the whole item,
            // whatever the change type or property name.
            return AddUpdateItemRepositoryCommandAsync(this);
        }

        public static async Task<TimerAction> CreateTimerActionAsync(Repository repository, TimerActionParentType parentType, long parentID, string name,
            TimerActionType timerActionType,
            long displayOrder, bool isActive, CancellationToken cancellation = default(CancellationToken))
        {
            // The ID is allocated from the repository before the item object exists, so the
            // factory receives a complete row.
            RepositoryItemData data = new RepositoryItemData();
            data.AddDataObject(new sptimeraction
                {
                    sptimeractionnum = repository.AllocateNewID(RepositoryItemType.TimerAction),
                    sptimeractionname = name,
                    parenttype = (long)parentType,
                    parentnum = parentID,
                    actiontype = (long)timerActionType,
                    displayorder = displayOrder,
                    active = isActive ? 1 : 0,
                }
            );

            TimerAction newTimerAction = await RepositoryItemFactory.CreateAsync<TimerAction>(repository, RepositoryItemType.TimerAction, data, cancellation);

            // Initialization through the factory normally supplies settings. This guard covers the
            // case where none are present afterwards.
            if (newTimerAction.ActionSettings == null)
            {
                newTimerAction.ActionSettings = new TimerActionSettings();
            }

            // The item is marked created and registered with the repository before the create
            // command is queued and before the parent attaches it.
            newTimerAction.OnCreated();
            await repository.AddRepositoryItemAsync(newTimerAction);
            await newTimerAction.AddCreateItemRepositoryCommandAsync();

            // Only SPTimer parents get the action attached. For any other parent type an error is
            // logged, but the action is still created, registered and returned.
            if (parentType == TimerActionParentType.SPTimer)
            {
                SPTimer spTimer = SPTimer.FromID(repository, new ItemID(RepositoryItemType.SPTimer, parentID));
                // If no SPTimer with that ID is found, attaching is skipped without logging.
                if (spTimer != null)
                {
                    await spTimer.AttachTimerActionAsync(newTimerAction);
                }
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage($"{parentType} is not a valid action type when creating a new timer action.");
            }

            return newTimerAction;
        }

        public static async Task DeleteTimerActionAsync(TimerAction timerActionToRemove)
        {
            Repository repository = timerActionToRemove.Repository;

            // The action is detached from its SPTimer parent before it is removed from the
            // repository. Other parent types only log an error.
            if (timerActionToRemove.ParentType == TimerActionParentType.SPTimer)
            {
                SPTimer spTimer = SPTimer.FromID(repository, new ItemID(RepositoryItemType.SPTimer, timerActionToRemove.ParentID));
                if (spTimer != null)
                {
                    await spTimer.DetachTimerActionAsync(timerActionToRemove);
                }
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage($"{timerActionToRemove.ParentType} is not a valid action type.");
            }

            await repository.RemoveRepositoryItemAsync(timerActionToRemove);

            // The delete command is queued last, after the item has left the repository.
            await timerActionToRemove.AddDeleteItemRepositoryCommandAsync(null);
        }

        protected bool SetDataObjectProperty(string currentValue, string newValue, StringComparison comparisonType, Action<string> fnSetValue,
            [CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
            return SetDataObjectProperty(currentValue, newValue, comparisonType, fnSetValue, eventArgs);
        }

        /// <summary>
        /// [CallerMemberName] supplies the calling property's name, for example "DisplayOrder", for
        /// the PropertyChanged event and for OnModifiedAsync.
        /// </summary>
        protected bool SetDataObjectProperty<T>(T currentValue, T newValue, Action<T> fnSetValue, [CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
            return SetDataObjectProperty(currentValue, newValue, fnSetValue, eventArgs);
        }

        /// <summary>
        /// Returns false and does nothing when the values are equal, for example DisplayOrder going
        /// from 3 to 3. Otherwise it calls OnBeforeModified, writes the new value, raises
        /// PropertyChanged and starts OnModifiedAsync without waiting, so the setter returns before
        /// that work finishes.
        /// </summary>
        protected bool SetDataObjectProperty<T>(T currentValue, T newValue, Action<T> fnSetValue, PropertyChangedEventArgs eventArgs)
        {
            if (!EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                OnBeforeModified(eventArgs.PropertyName);
                fnSetValue(newValue);

                OnPropertyChanged(eventArgs);
                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, CancellationToken.None));
                return true;
            }

            return false;
        }

        public static async Task<bool> IsNameInUseAsync(Repository repository, ItemID parentID, ItemID itemIDToCheck, string name, CancellationToken cancellation)
        {
            // With no repository, no parent or a blank name, the name counts as not in use.
            if (repository == null || parentID == null || String.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            // Surrounding spaces are ignored, so "  Scan " is looked up as "Scan".
            name = name.Trim();
            RepositoryItem[] repositoryItems = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.TimerAction, parentID, cancellation);
            // The name is in use if any timer action with it exists under the parent with an ID
            // other than itemIDToCheck. Passing an action's own ID lets a rename ignore that
            // action's current entry.
            return repositoryItems != null && repositoryItems.Any(o => o.ID != itemIDToCheck);
        }

        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            ItemID scopingItem = null;
            // Each known parent type maps to the item type of the same name, combined with
            // ParentID. An unknown type is logged and leaves scopingItem null.
            switch (ParentType)
            {
                case TimerActionParentType.SchedulerTask:
                    scopingItem = new ItemID(RepositoryItemType.SchedulerTask, ParentID);
                    break;
                case TimerActionParentType.CenteraClipStoreActionSet:
                    scopingItem = new ItemID(RepositoryItemType.CenteraClipStoreActionSet, ParentID);
                    break;
                case TimerActionParentType.RetentionAdvancedSetActions:
                    scopingItem = new ItemID(RepositoryItemType.RetentionAdvancedSetActions, ParentID);
                    break;
                case TimerActionParentType.SPTimer:
                    scopingItem = new ItemID(RepositoryItemType.SPTimer, ParentID);
                    break;
                default:
                    DiagnosticsLogger.WriteErrorMessage($"{ParentType} is not a valid action type.");
                    break;
            }

            // A null or ItemID.None result gives an empty scope list. Otherwise the list holds the
            // single parent ID.
            if (scopingItem == null || scopingItem == ItemID.None)
            {
                return Task.FromResult(ScopedToIdList.Empty);
            }

            return Task.FromResult(new ScopedToIdList(scopingItem));
        }
    }
}
