using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Data.Legacy;
using CallBackAction = System.Action;
using CallBackActionAsync = System.Func<System.Threading.Tasks.Task>;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Contains all of the information for a repository
    /// </summary>
    public abstract partial class Repository : INotifyPropertyChanged, IRepository, ILicenseService, IRepositoryTest, IDisposable
    {
        protected static object _slock = new object();

        /// <summary>
        /// Determines if the item has been deleted
        /// </summary>
        /// <param name="id">The ID to attempt to get</param>
        /// <param name="item">The deleted repository item</param>
        /// <returns>True if the item has been deleted</returns>
        public bool TryGetDeletedRepositoryItem(ItemID id, out RepositoryItem item)
        {
            item = null;
            if (id == null
                || id.Type == RepositoryItemType.Unspecified)
            {
                return false;
            }

            // Linear search using ItemID ==. A null or Unspecified ID returns false without
            // searching.
            item = _deletedItems.Where(o => o.ID == id).FirstOrDefault();
            return item != null;
        }

        /// <summary>
        /// Determines if an item has been deleted
        /// </summary>
        /// <param name="item">The item to test</param>
        /// <returns>True if the item has been deleted</returns>
        public bool IsItemDeleted(RepositoryItem item)
        {
            return _deletedItems.Contains(item);
        }

        /// <summary>
        /// Executes the given command and adds the command to the repository's cache
        /// </summary>
        /// <param name="command">Command that will be executed</param>
        /// <returns>True if the command was executed, false otherwise</returns>
        /// <exception cref="CoreCommands.CommandException">If something problem occurs while executing the command</exception>
        public async Task<bool> ExecuteCommandAsync(ICommand command, CancellationToken cancellation = default(CancellationToken))
        {
            if (State != RepositoryState.Active)
            {
                return false;
            }
            ICommandInternal internalCommand = command as ICommandInternal;
            if (internalCommand != null)
            {
                ExecuteCommandContext context = new ExecuteCommandContext();

                // Only ICommandInternal commands are executed here. Any other command is only
                // recorded.
                await internalCommand.ExecuteAsync(this, context, cancellation).ConfigureAwait(false);
            }
            // The state is checked again inside AddCommandAsync, because the repository may have
            // stopped being Active while the command was executing.
            return await AddCommandAsync(command, cancellation).ConfigureAwait(false);
        }

        internal async Task<bool> AddCommandAsync(ICommand command, CancellationToken cancellation)
        {
            if (State != RepositoryState.Active)
            {
                return false;
            }

            // Calls to AddCommandAsync are serialized, so that the list change, the index
            // adjustment and the dirty-flag update happen together.
            await _addCommandSemaphore.WaitAsync(cancellation).ConfigureAwait(false);
            try
            {
                if (command.AllowMultiple)
                {
                    _commands.Add(command);
                }
                else
                {
                    // The break means at most one earlier equal command is replaced. It also ends
                    // the loop before the list is changed again during the enumeration.
                    foreach (ICommand existingCommand in _commands.Where(current => current.IsEqualTo(command)))
                    {
                        _commands.Remove(existingCommand);
                        // Removing an earlier copy shifts the command list left by one. The index
                        // of the last processed command moves back to match, so UpdateIsDirtyAsync
                        // does not skip a command.
                        _indexOfLastCommandProcessedForIsDirtyFlag--;
                        break;
                    }
                    _commands.Add(command);
                }
                await UpdateIsDirtyAsync(cancellation).ConfigureAwait(false);

                OnCommandExecuted(command);
                return true;
            }
            finally
            {
                _addCommandSemaphore.Release();
            }
        }

        /// <summary>
        /// Removes the given a command from the commands list
        /// </summary>
        /// <param name="command">Command to attempt to remove</param>
        /// <returns>True if the command was removed, false otherwise</returns>
        public virtual bool EraseCommand(ICommand command)
        {
            if (State != RepositoryState.Active)
            {
                return false;
            }

            // Searches from the end and removes only the most recent match by reference, then
            // stops.
            for (int index = _commands.Count - 1; index >= 0; index--)
            {
                if (ReferenceEquals(_commands[index], command))
                {
                    _commands.RemoveAt(index);
                    // Removing from the middle breaks the incremental dirty tracking. The index is
                    // reset to 0, so the next update reprocesses every remaining command.
                    _indexOfLastCommandProcessedForIsDirtyFlag = 0;
                    AsyncUtils.RunSynchronously(() => UpdateIsDirtyAsync(CancellationToken.None));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the commands that satisfy the given condition
        /// </summary>
        /// <param name="predicate">The condition to test each command against</param>
        /// <returns>True if a command was removed that satisfied the condition</returns>
        public virtual bool EraseCommand(Func<ICommand, bool> predicate)
        {
            if (State != RepositoryState.Active)
            {
                return false;
            }

            // Removes only the last command that matches the predicate, not all of them;
            // EraseAllCommandsAsync removes every match.
            for (int index = _commands.Count - 1; index >= 0; index--)
            {
                if (predicate(_commands[index]))
                {
                    _commands.RemoveAt(index);
                    _indexOfLastCommandProcessedForIsDirtyFlag = 0;
                    AsyncUtils.RunSynchronously(() => UpdateIsDirtyAsync(CancellationToken.None));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Erases all of the commands that satify the given predicate
        /// </summary>
        /// <param name="predicate">Lambda to determine if the command should be erased</param>
        /// <param name="cancellation">Cancellation token</param>
        /// <returns>The task to wait for</returns>
        public async Task EraseAllCommandsAsync(Func<ICommand, Task<bool>> predicate, CancellationToken cancellation)
        {
            if (State != RepositoryState.Active)
            {
                return;
            }

            // The count is read again on each pass because the list shrinks while it is being
            // walked.
            for (int index = 0; index < _commands.Count; index++)
            {
                if (await predicate(_commands[index]).ConfigureAwait(false))
                {
                    _commands.RemoveAt(index);
                    // Steps back so the element that moved into the removed slot is also tested.
                    index--;
                }
            }
            _indexOfLastCommandProcessedForIsDirtyFlag = 0;
            await UpdateIsDirtyAsync(cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets all of the repository items for the given type
        /// </summary>
        /// <param name="type">Type of the repository item</param>
        /// <returns>A list of all the repository items with the given type</returns>
        async Task<IEnumerable<IRepositoryItem>> IRepository.GetRepositoryItemsAsync(RepositoryItemType type)
        {
            RepositoryItemList<IRepositoryItem> repositoryItems;
            // System keyword types come from SystemKeywordTypes and not from the general item
            // lookup. Both branches are sorted by display name.
            if (type == RepositoryItemType.System_KeywordType)
            {
                repositoryItems = new RepositoryItemList<IRepositoryItem>(SystemKeywordTypes);
            }
            else
            {
                repositoryItems = new RepositoryItemList<IRepositoryItem>(await this.GetAllItemsAsync<RepositoryItem>(type));
            }
            return await repositoryItems.SortByDisplayNameAsync();
        }

        /// <summary>
        /// Gets a repository item by the ID
        /// </summary>
        /// <param name="id">ID of the object to get</param>
        /// <param name="repositoryItem">Out parameter of the found item </param>
        /// <returns>true if an object was found for the id passed in</returns>
        bool IRepository.TryGetRepositoryItem(ItemID id, out IRepositoryItem repositoryItem)
        {
            // Blocks the caller until the async lookup finishes, to satisfy this synchronous
            // interface member.
            RepositoryItem item =
                AsyncUtils.RunSynchronously(() => TryGetRepositoryItemAsync<RepositoryItem>(id));

            repositoryItem = item;
            return item != null;
        }

        /// <summary>
        /// Registers an event that observes added repository items
        /// </summary>
        /// <param name="itemType">Type of item</param>
        /// <param name="eventHandler">Event handler to call</param>
        /// <param name="useCurrentSynchronizationContext">Determines if the current synchronization context should be used to invoke the event</param>
        public void RegisterItemAddedAsyncEvent(
            RepositoryItemType itemType,
            EventHandlerAsync<RepositoryItemEventArgs> eventHandler,
            bool useCurrentSynchronizationContext)
        {
            _eventManager.RegisterItemAddedAsyncEvent(itemType, eventHandler, null, useCurrentSynchronizationContext);
        }

        /// <summary>
        /// Registers an event that observes a added repository item
        /// </summary>
        /// <param name="itemType">Type of item</param>
        /// <param name="eventHandler">Event handler to call</param>
        /// <param name="filter">Predicate to test against the event arguments</param>
        /// <param name="useCurrentSynchronizationContext">Determines if the current synchronization context should be used to invoke the event</param>
        public void RegisterItemAddedAsyncEvent(
            RepositoryItemType itemType,
            EventHandlerAsync<RepositoryItemEventArgs> eventHandler,
            Predicate<RepositoryItemEventArgs> filter,
            bool useCurrentSynchronizationContext)
        {
            _eventManager.RegisterItemAddedAsyncEvent(itemType, eventHandler, filter, useCurrentSynchronizationContext);
        }

        /// <summary>
        /// Registers an event that observes deleted repository items
        /// </summary>
        /// <param name="itemType">Type of item</param>
        /// <param name="eventHandler">Event handler to call</param>
        /// <param name="useCurrentSynchronizationContext">Determines if the current synchronization context should be used to invoke the event</param>
        public void RegisterItemDeletedAsyncEvent(
            RepositoryItemType itemType,
            EventHandlerAsync<RepositoryItemEventArgs> eventHandler,
            bool useCurrentSynchronizationContext)
        {
            _eventManager.RegisterItemDeletedAsyncEvent(itemType, eventHandler, null, useCurrentSynchronizationContext);
        }

        /// <summary>
        /// Registers an event that observes a deleted repository item
        /// </summary>
        /// <param name="itemType">Type of item</param>
        /// <param name="eventHandler">Event handler to call</param>
        /// <param name="filter">Predicate to test against the event arguments</param>
        /// <param name="useCurrentSynchronizationContext">Determines if the current synchronization context should be used to invoke the event</param>
        public void RegisterItemDeletedAsyncEvent(
            RepositoryItemType itemType,
            EventHandlerAsync<RepositoryItemEventArgs> eventHandler,
            Predicate<RepositoryItemEventArgs> filter,
            bool useCurrentSynchronizationContext)
        {
            _eventManager.RegisterItemDeletedAsyncEvent(itemType, eventHandler, filter, useCurrentSynchronizationContext);
        }

        /// <summary>
        /// Registers an event that observes modified repository items
        /// </summary>
        /// <param name="itemType">Type of item</param>
        /// <param name="eventHandler">Event handler to call</param>
        /// <param name="useCurrentSynchronizationContext">Determines if the current synchronization context should be used to invoke the event</param>
        public void RegisterItemModifiedAsyncEvent(
            RepositoryItemType itemType,
            EventHandlerAsync<RepositoryItemEventArgs> eventHandler,
            bool useCurrentSynchronizationContext)
        {
            _eventManager.RegisterItemModifiedAsyncEvent(itemType, eventHandler, null, useCurrentSynchronizationContext);
        }

        /// <summary>
        /// Registers an event that observes a modified repository item
        /// </summary>
        /// <param name="itemType">Type of item</param>
        /// <param name="eventHandler">Event handler to call</param>
        /// <param name="filter">Predicate to test against the event arguments</param>
        /// <param name="useCurrentSynchronizationContext">Determines if the current synchronization context should be used to invoke the event</param>
        public void RegisterItemModifiedAsyncEvent(
            RepositoryItemType itemType,
            EventHandlerAsync<RepositoryItemEventArgs> eventHandler,
            Predicate<RepositoryItemEventArgs> filter,
            bool useCurrentSynchronizationContext)
        {
            _eventManager.RegisterItemModifiedAsyncEvent(itemType, eventHandler, filter, useCurrentSynchronizationContext);
        }

        /// <summary>
        /// Event triggered when the state of the repository has changed
        /// </summary>
        public event EventHandler<RepositoryEventArgs> StateChanged;
        /// <summary>
        /// Event being triggered
        /// </summary>
        protected void OnStateChanged()
        {
            EventHandler<RepositoryEventArgs> stateChanged = StateChanged;
            if (stateChanged != null)
            {
                stateChanged(this, new RepositoryEventArgs(this));
            }
        }

        /// <summary>
        /// Event being triggered
        /// </summary>
        protected async Task OnRefreshedAsync(RefreshModificationResult result)
        {
            // Returns early when there are no listeners, so no arguments are built.
            if (!_repositoryRefreshedWeakEventManager.HasListeners)
            {
                return;
            }

            RepositoryRefreshedEventArgs args;
            bool firedEvent = false;

            // A null result still fires, with three empty lists. A non-null result fires only when
            // at least one list has entries.
            if (result == null)
            {
                args = new RepositoryRefreshedEventArgs(
                    Enumerable.Empty<RepositoryItem>(),
                    Enumerable.Empty<RepositoryItem>(),
                    Enumerable.Empty<RepositoryItem>());
                firedEvent = true;
            }
            else
            {
                args = new RepositoryRefreshedEventArgs(
                    result.DeletedItems,
                    result.AddedItems,
                    result.UpdatedItems);
                firedEvent = args.DeletedItems.Any()
                    || args.NewItems.Any()
                    || args.UpdatedItems.Any();
            }

            if (firedEvent)
            {
                await _repositoryRefreshedWeakEventManager.FireEventAsync(this, args);
            }
        }

        /// <summary>
        /// Event triggered when the state of the repository is being modified to not active
        /// </summary>
        public event EventHandler<EventArgs> PreviewClosed;
        /// <summary>
        /// Event being triggered
        /// </summary>
        protected void OnPreviewClosed()
        {
            EventHandler<EventArgs> handler = PreviewClosed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event triggered before the state of the repository is being modified to not active
        /// </summary>
        public event EventHandler<RepositoryClosingEventArgs> Closing;

        /// <summary>
        /// Event being triggered
        /// </summary>
        /// <param name="cancel">True if the close should be canceled</param>
        protected void OnClosing(out bool cancel)
        {
            RepositoryClosingEventArgs args = new RepositoryClosingEventArgs(this);

            EventHandler<RepositoryClosingEventArgs> handler = Closing;
            if (handler != null)
            {
                handler(this, args);
            }

            // Any handler may set Cancel. Since every handler shares the same args, a later
            // handler can also clear it again.
            cancel = args.Cancel;
        }

        /// <summary>
        /// Event triggered when the Repository has saved
        /// </summary>
        public event EventHandler<RepositorySavedEventArgs> Saved;
        /// <summary>
        /// Event being triggered
        /// </summary>
        /// <param name="newRepositoryItemsSaved">The new repository items saved</param>
        protected void OnSaved(IEnumerable<RepositoryItem> newRepositoryItemsSaved)
        {
            EventHandler<RepositorySavedEventArgs> handler = Saved;
            if (handler != null)
            {
                handler(this, new RepositorySavedEventArgs(this, newRepositoryItemsSaved));
            }
        }

        /// <summary>
        /// Fires the RepositoryItem added events
        /// </summary>
        /// <param name="repositoryItem">The added repository item</param>
        protected virtual Task OnRepositoryItemAddedAsync(RepositoryItem repositoryItem)
        {
            return _eventManager.OnRepositoryItemAddedAsync(repositoryItem, null);
        }

        /// <summary>
        /// Fires the RepositoryItem deleted events
        /// </summary>
        /// <param name="repositoryItem">The deleted repository item</param>
        protected virtual async Task OnRepositoryItemDeletedAsync(RepositoryItem repositoryItem)
        {
            // Any pending Modified notification for this item is cancelled first, so a deletion is
            // never followed by a late modified event.
            _callBackTimer.Unschedule(CallBackType.Modified, repositoryItem);

            // The item is recorded as deleted before listeners are told, so handlers that call
            // IsItemDeleted or TryGetDeletedRepositoryItem already see it.
            _deletedItems.Add(repositoryItem);

            await _eventManager.OnRepositoryItemDeletedAsync(repositoryItem, null);
            await FireIsUsedInMultipleLocationsChangedOnItemsInSameScopeAsync(repositoryItem);
        }

        /// <summary>
        /// Called when a repository item child is added or removed
        /// </summary>
        public event EventHandler<ChildrenChangedEventArgs> RepositoryItemChildrenChanged;

        /// <summary>
        /// Fires the RepositoryItemChildrenChanged event
        /// </summary>
        /// <param name="repositoryItem">The repository item changed</param>
        /// <param name="itemAddedList">The added item(s)</param>
        /// <param name="itemRemovedList">The removed item(s)</param>
        /// <param name="initializing">True if the event being fired is when the item is being initialized, otherwise false</param>
        internal void OnRepositoryItemChildrenChanged(IRepositoryItem repositoryItem,
            IEnumerable<IRepositoryItem> itemAddedList, IEnumerable<IRepositoryItem> itemRemovedList,
            bool initializing)
        {
            EventHandler<ChildrenChangedEventArgs> handler = RepositoryItemChildrenChanged;

            if (handler != null)
            {
                handler(this,
                    new ChildrenChangedEventArgs(repositoryItem, itemAddedList, itemRemovedList,
                        initializing ? ChildrenChangedEventArgs.ChangeCause.Initializing : ChildrenChangedEventArgs.ChangeCause.ItemChanged));
            }
        }

        /// <summary>
        /// Event triggered when a command is executed
        /// </summary>
        public event EventHandler CommandExecuted;

        /// <summary>
        /// Event being triggered
        /// </summary>
        /// <param name="command">The command executed</param>
        protected void OnCommandExecuted(ICommand command)
        {
            EventHandler handler = CommandExecuted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event triggered when a repository item is reverted to saved
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs> ItemRevertedToSaved;

        /// <summary>
        /// Event being triggered
        /// </summary>
        internal void OnItemRevertedToSaved(RepositoryItem item)
        {
            EventHandler<RepositoryItemEventArgs> handler = ItemRevertedToSaved;
            if (handler != null)
            {
                handler(this, new RepositoryItemEventArgs(item));
            }
        }

        /// <summary>
        /// Event triggered when a property on the repository has changed
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event being triggered
        /// </summary>
        /// <param name="propertyName">The property name that has changed</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #region nested classes

        /// <summary>
        /// Contains results from a Save
        /// </summary>
        public class SaveResults
        {
            public SaveResults(bool success, CommandValidationResults validationResults)
            {
                Success = success;
                ValidationResults = validationResults;
            }

            /// <summary>
            /// Was the save successful
            /// </summary>
            public bool Success { get; private set; }

            /// <summary>
            /// Did the user cancel the save operation
            /// </summary>
            public bool UserCancelled { get; set; }

            /// <summary>
            /// Results of the save validation
            /// </summary>
            public CommandValidationResults ValidationResults { get; private set; }
        }

        /// <summary>
        /// Information about the current Studio User
        /// </summary>
        public class CurrentUserInfo
        {
            public CurrentUserInfo(long id, string userName, string displayName, bool isInstitutionalSuperUser)
            {
                // The same numeric ID is kept both as a typed User ItemID and as the raw database
                // ID.
                ID = new ItemID(RepositoryItemType.User, id);
                DatabaseID = id;
                UserName = userName;
                DisplayName = displayName;
                IsInstitutionalSuperUser = isInstitutionalSuperUser;
            }

            public ItemID ID { get; private set; }

            public long DatabaseID { get; private set; }
            public string UserName { get; private set; }
            public string DisplayName { get; private set; }
            public bool IsInstitutionalSuperUser { get; private set; }
        }

        /// <summary>
        /// Contains result details of repository name validation
        /// </summary>
        public class ValidateNameResult
        {
            /// <summary>
            /// Was the validation successful or not
            /// </summary>
            public bool Success { get; set; }
            /// <summary>
            /// Is the name a validate repository name (exist, length, invalid characters, etc)
            /// </summary>
            public bool NameIsInvalid { get; set; }
            /// <summary>
            /// Is the name already used by another repository
            /// </summary>
            public bool NameIsInUse { get; set; }
            /// <summary>
            /// Error message of why the name is invalid or in use
            /// </summary>
            public string ErrorMessage { get; set; }
        }


        /// <summary>
        /// Collects callbacks keyed by (type, tag) and runs them as one batch after a quiet delay.
        /// This merges bursts of notifications for the same item.
        /// </summary>
        protected class CallBackTimer : IDisposable
        {
            private Repository _repository;
            private int _mseconds;
            private readonly Timer _timer;
            /// <summary>
            /// This set is also the lock object for all timer state. When it is empty, the timer
            /// counts as stopped.
            /// </summary>
            private HashSet<CallBack> _callbacks = new HashSet<CallBack>();
            private bool _isDisposed = false;

            public CallBackTimer(Repository repository, int milliSeconds = 700)
            {
                _repository = repository;
                _mseconds = milliSeconds;
                _timer = new Timer(TimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
            }

            public bool Stopped
            {
                get
                {
                    lock (_callbacks)
                    {
                        return !_callbacks.HasItems();
                    }
                }
            }

            /// <summary>
            /// Schedules a callback to be executed.  If the callback was not already scheduled,
            /// the timer is (re)started.
            /// </summary>
            /// <returns>True if the callback was added</returns>
            public bool Schedule(CallBackType type, object tag, CallBackAction action)
            {
                Guard.VerifyArgumentNotNull(action, "action");
                bool rv;
                lock (_callbacks)
                {
                    // HashSet.Add returns false for a duplicate type and tag. The first action
                    // scheduled is kept, and the timer is not restarted.
                    rv = _callbacks.Add(new CallBack(type, tag, action));
                    if (rv)
                    {
                        // Each new callback resets the single one-shot timer to the full delay.
                        // Steady scheduling therefore pushes the batch back until there has been a
                        // pause of _mseconds (700 ms by default).
                        StartTimer();
                    }
                }
                return rv;
            }

            /// <summary>
            /// Schedules a callback to be executed.  If the callback was not already scheduled,
            /// the timer is (re)started.
            /// </summary>
            /// <returns>True if the callback was added</returns>
            public bool Schedule(CallBackType type, object tag, CallBackActionAsync action)
            {
                if (action == null)
                {
                    throw new ArgumentNullException("Action");
                }
                bool rv;
                lock (_callbacks)
                {
                    rv = _callbacks.Add(new CallBack(type, tag, action));
                    if (rv)
                    {
                        StartTimer();
                    }
                }
                return rv;
            }

            /// <summary>
            /// Unschedules a specific CallBackType if it exists.
            ///
            /// If no scheduled callbacks exist, the timer will be stopped
            /// </summary>
            public bool Unschedule(CallBackType type, object tag)
            {
                bool rv;
                lock (_callbacks)
                {
                    // A probe with a null action is enough, because CallBack equality ignores the
                    // action.
                    rv = _callbacks.Remove(new CallBack(type, tag, (CallBackAction)null));

                    // stop the timer if no scheduled callbacks exist
                    if (rv
                        && !_callbacks.HasItems())
                    {
                        StopTimer();
                    }
                }
                return rv;
            }

            /// <summary>
            /// Unschedules all callbacks and stops the timer
            /// </summary>
            public void UnscheduleAll()
            {
                lock (_callbacks)
                {
                    StopTimer();
                    _callbacks.Clear();
                }
            }

            private void StartTimer()
            {
                _timer.Change(_mseconds, Timeout.Infinite);
            }

            private void StopTimer()
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            /// <summary>
            /// Runs on a thread-pool thread when the delay expires. The callbacks are copied and
            /// cleared under the lock and then run outside it, so a callback may call Schedule
            /// again without deadlocking; such a call starts a new delay.
            /// </summary>
            private void TimerElapsed(object state)
            {
                CallBack[] callbacks;
                lock (_callbacks)
                {
                    StopTimer();
                    callbacks = _callbacks.ToArray();
                    _callbacks.Clear();
                }

                foreach (CallBack callback in callbacks)
                {
                    // Callbacks run only while the repository is Active, PendingRefresh or
                    // PendingClose. In any other state, the rest of this batch is dropped, because
                    // the set was already cleared.
                    if (_repository.State != RepositoryState.Active
                        && _repository.State != RepositoryState.PendingRefresh
                        && _repository.State != RepositoryState.PendingClose)
                    {
                        break;
                    }

                    if (callback.Action != null)
                    {
                        callback.Action();
                    }
                    else if (callback.ActionAsync != null)
                    {
                        // Blocks this timer thread until the async callback finishes, so callbacks
                        // in a batch run one at a time and in sequence. Any exception from the
                        // task comes out wrapped in an AggregateException.
                        Task.WaitAll(callback.ActionAsync());
                    }
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    _isDisposed = true;

                    if (disposing)
                    {
                        if (_timer != null)
                        {
                            _timer.Dispose();
                        }
                    }
                }
            }

            private class CallBack : IEquatable<CallBack>
            {
                public CallBack(CallBackType callBackType, object tag, CallBackAction action)
                {
                    if (tag == null)
                    {
                        throw new ArgumentNullException("Tag");
                    }
                    Tag = tag;
                    CallBackType = callBackType;
                    Action = action;
                }

                public CallBack(CallBackType callBackType, object tag, CallBackActionAsync action)
                {
                    if (tag == null)
                    {
                        throw new ArgumentNullException("Tag");
                    }
                    Tag = tag;
                    CallBackType = callBackType;
                    ActionAsync = action;
                }

                public object Tag { get; private set; }
                public CallBackType CallBackType { get; private set; }
                public CallBackAction Action { get; private set; }
                public CallBackActionAsync ActionAsync { get; private set; }

                public override bool Equals(object obj)
                {
                    CallBack other = obj as CallBack;
                    if (other != null)
                    {
                        // Equality uses only the type and a reference comparison of Tag, never the
                        // action. So a second Schedule for the same item and type is refused, and
                        // Unschedule can match by passing a null action.
                        return (CallBackType == other.CallBackType && Tag == other.Tag);
                    }

                    return base.Equals(obj);
                }

                public override int GetHashCode()
                {
                    // This must agree with Equals: it uses the same two fields, and Tag is never
                    // null because the constructors reject it.
                    return CallBackType.GetHashCode() ^ Tag.GetHashCode();
                }

                public override string ToString()
                {
                    return String.Format("[{0}] {1}", CallBackType, Tag);
                }

                bool IEquatable<CallBack>.Equals(CallBack other)
                {
                    return Equals(other);
                }
            }
        }
        #endregion nested classes

    #region IDisposable
        /// <summary>
        /// Disposes of all managed and unmanaged resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes of all managed and unmanaged resources
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Disposal happens only once. The owned managers, the callback timer and the cache are
            // disposed only on an explicit Dispose call, not from a finalizer.
            if (!_isDisposed)
            {
                _isDisposed = true;

                if (disposing)
                {
                    if (_relationshipManager != null)
                    {
                        ((IDisposable)_relationshipManager).Dispose();
                    }
                    if (_lockManager != null)
                    {
                        _lockManager.Dispose();
                    }
                    if (_eventManager != null)
                    {
                        _eventManager.Dispose();
                    }
                    if (_callBackTimer != null)
                    {
                        _callBackTimer.Dispose();
                    }
                    if (_cache != null)
                    {
                        _cache.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Returns display name
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }

        #endregion IDisposable
        /// <summary>
        /// A placeholder item with type Unspecified. It shares one static data object whose ID is 0
        /// and whose name is empty.
        /// </summary>
        private class NullRepositoryItemImpl : RepositoryItem_Object<NullRepositoryItemImpl.NullDataObject>
        {
            static readonly RepositoryItemData _dataObject = new RepositoryItemData();

            static NullRepositoryItemImpl()
            {
                _dataObject.AddObject(new NullDataObject());
            }

            public NullRepositoryItemImpl(Repository repository)
                : base(repository, RepositoryItemType.Unspecified, _dataObject, null, null)
            {

            }

            internal class NullDataObject : Meldanix.Data.Legacy.IDataIndexed,
                Meldanix.Data.Legacy.IDataIndexedById,
                Meldanix.Data.Legacy.IDataIndexedByName
            {
                public long ID
                {
                    get
                    {
                        return 0;
                    }
                }

                public string Name
                {
                    get
                    {
                        return String.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// THIS METHOD IS FOR TEST PURPOSES ONLY
        /// 
        /// DO NOT USE THIS METHOD
        /// </summary>
        RepositoryDataHandler IRepositoryTest.GetRepositoryDataHandler()
        {
            return _repositoryDataHandler;
        }
    }
}
