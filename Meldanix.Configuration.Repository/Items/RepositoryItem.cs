using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// All items that exist under objects in an OnBase repository must derive from this class. They provide the
    /// mechanisms for using the Repository API to add items, edit items, save changes to those items, etc.
    /// </summary>
    public abstract class RepositoryItem
        : IRepositoryItem
        , IValidate
        , IEquatable<RepositoryItem>
    {
        /// <summary>
        /// Describes the types of <see cref="RepositoryItem"/> changes that can occur.
        /// </summary>
        public enum ChangeType
        {
            /// <summary>
            /// Indicates that the <see cref="RepositoryItem.Name"/> has changed.
            /// </summary>
            Name,
            /// <summary>
            /// Indicates that the change is unknown.
            /// </summary>
            Unknown,
            /// <summary>
            /// Indicates that the documentation has changed.
            /// </summary>
            Documentation
        }

        #region Private Members

        /// <summary>
        /// Obtain a lock on this object when reading or updating the _eventType2Manager object,
        /// </summary>
        protected readonly object dgx = new();

        private bool _isDirty;
        private ItemID? _id;
        private readonly Repository _repository;                                            // construction only -- readonly
        private readonly RepositoryItemType _repositoryItemType;                // construction only -- readonly
        private RepositoryItemData _repositoryItemData;                         // this can get swapped at some point. DO NOT use readonly
        private RepositoryItemData? _lastSavedDataObject;
        internal RepositoryItemDocumentation? _documentation;

        private readonly Lazy<Dictionary<int, IRepositoryItemWeakAsyncEventManager>> _eventType2Manager = new(() => new(), LazyThreadSafetyMode.PublicationOnly);
        private static int _nextEventId;
        private bool _isConstructionComplete = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryItem"/> class.
        /// </summary>
        protected RepositoryItem(
            Repository repositoryBase,
            RepositoryItemType repositoryItemType,
            RepositoryItemData itemData,
            string idColumnName,
            string nameColumnName
            )
        {
            _repository = repositoryBase;
            _repositoryItemType = repositoryItemType;
            _repositoryItemData = itemData;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Represents the underlying structure of the item on the file system.
        /// </summary>
        public RepositoryItemData RepositoryItemData => _repositoryItemData;

        /// <summary>
        /// The unique identifier for this item. This can be used to quickly retrieve an item if and only if the same repository is being used.
        /// </summary>
        public ItemID ID
        {
            get
            {
                // Double-checked creation under dgx, so that two threads racing on the first read
                // share a single ItemID instance. SetDatabaseIDAsync later updates this same
                // instance in place rather than replacing it.
                if (_id == null)
                {
                    lock (dgx)
                    {
                        if (_id == null)
                        {
                            _id = new ItemID(RepositoryItemType, DatabaseID);
                        }
                    }
                }
                return _id;
            }
        }

        /// <summary>
        /// The repository this item was retrieved from.
        /// </summary>
        public Repository Repository => _repository;

        /// <summary>
        /// The <see cref="RepositoryItemType"/> of this item.
        /// </summary>
        public RepositoryItemType RepositoryItemType => _repositoryItemType;

        /// <summary>
        /// Indicates whether retrieving <see cref="Name"/> requires asynchronous work.
        /// </summary>
        public virtual bool NameRequiresAsync => true;

        /// <summary>
        /// The name of the item. By default, <see cref="Name"/> must not contain the "/" character, however, name validation can be disabled
        /// in settings, which would allow for any character to be used.
        /// </summary>
        public string Name
        {
            get {
                // When the name needs async work, the getter blocks the calling thread until
                // GetNameAsync finishes.
                if (NameRequiresAsync)
                {
                    // A null name from GetNameAsync passes through here unchanged, despite the
                    // non-null suppression.
                    return AsyncUtils.RunSynchronously(() => GetNameAsync())!;
                }
                // On the synchronous path, a subclass that sets NameRequiresAsync to false must
                // return an already completed task from GetNameAsync, or the getter throws.
                var lvTask = GetNameAsync();
                if (!lvTask.IsCompleted)
                {
                    throw new Exception("Name property requires async work");
                }
                return lvTask.Result!;
            }
            set
            {
                string oldName = Name;
                if (!string.Equals(oldName, value, StringComparison.CurrentCulture))
                {
                    // This runs before SetName so that any revert snapshot is cloned from the data
                    // as it was before the rename.
                    OnBeforeModified(nameof(Name));
                    SetName(value);
                    // The repository gets the old name so it can re-key any lookup held under it.
                    // This happens after SetName, so the item already reports the new name.
                    _repository.OnRepositoryItemNameChanged(this, oldName);
                    OnPropertyChanged(RepositoryItemBindingEventArgs.Name);
                    OnNameChanged();
                    // Fire-and-forget: the setter returns before the override hooks and the
                    // delayed repository event have run, and any failure there is not seen by the
                    // caller.
                    AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Name, nameof(Name), CancellationToken.None));
                }
            }
        }

        public async Task SetNameAsync(string newName)
        {
            var oldName =
                (await GetNameAsync())!;
            if (!string.Equals(oldName, newName, StringComparison.CurrentCulture))
            {
                // This follows the same order as the Name setter, but every step is awaited, so
                // the repository and the override hooks have finished before the task completes.
                OnBeforeModified(nameof(Name));
                SetName(newName);
                await _repository.OnRepositoryItemNameChangedAsync(this, oldName);
                OnPropertyChanged(RepositoryItemBindingEventArgs.Name);
                OnNameChanged();
                await OnModifiedAsync(ChangeType.Name, nameof(Name), CancellationToken.None);
            }
        }

        /// <summary>
        /// By default <see cref="DisplayName"/> simply forwards to the <see cref="Name"/> property, but this property exists so that
        /// <see cref="RepositoryItem"/> sub classes can provide alternative behaviors for the visualization of
        /// said particular item.
        /// </summary>
        public string DisplayName => AsyncUtils.RunSynchronously(() => GetDisplayNameAsync())!;

        /// <summary>
        /// By default <see cref="DisplayNameAsync"/> simply forwards to the <see cref="Name"/> property, but this property exists so that
        /// <see cref="RepositoryItem"/> subclasses can provide alternative behaviors for the visualization of
        /// said particular item.
        /// </summary>
        public NotifyTaskCompletion<string?> DisplayNameAsync => new (GetDisplayNameAsync());

        public virtual Task<string> GetDisplayNameAsync() => GetNameAsync()!;

        /// <summary>
        /// Unsaved items carry database IDs at or below -1,000,000. For example, -1000000 counts as
        /// new, while -999999 and any saved positive ID do not.
        /// </summary>
        public bool IsNew => DatabaseID <= -1000000L;

        public virtual bool IsDirty => _isDirty;

        public virtual bool SupportsRevertToLastSaved => false;

        /// <summary>
        /// If false, then <see cref="Repository.GetItem"/> et al will always return null when given the item's name.
        /// </summary>
        public virtual bool AllowRetrievalByName => true;

        /// <summary>
        /// Identifies if this item has been deleted from its repository.
        /// </summary>
        public bool IsDeleted => Repository.IsItemDeleted(this);

        /// <summary>
        /// Whether the current user may configure the item, as its item data says (the server sets
        /// "CanConfigure" on the items it hands out, and a new item sets it for itself).
        /// </summary>
        public bool CanConfigure => RepositoryItemData.GetProperty("CanConfigure", false);

        public virtual bool SupportCreatedAndLastModifiedInfo => false;

        public bool CreatedInfoValid
        {
            get
            {
                // New items have never been written, so their created info is never valid.
                if (IsNew)
                {
                    return false;
                }
                return RepositoryItemData.CreatedInfoValid;
            }
        }

        public DateTime CreatedDateTime => RepositoryItemData.CreatedDateTime;

        public long CreatedUserID => RepositoryItemData.CreatedUserID;

        /// <summary>
        /// Attempts to load up the user object that is indicated as <see cref="CreatedUserID"/>.
        /// </summary>
        public Task<User> GetCreatedUserAsync(CancellationToken cancellation) => User.FromIDAsync(Repository, new ItemID(RepositoryItemType.User, RepositoryItemData.CreatedUserID), cancellation);

        public bool LastModifiedInfoValid
        {
            get
            {
                // A dirty item's stored last-modified user and time describe the previous save,
                // not the pending edits, so they are reported as invalid.
                if (IsNew || IsDirty)
                {
                    return false;
                }
                return RepositoryItemData.LastModifiedInfoValid;
            }
        }

        public DateTime LastModifiedDateTime => RepositoryItemData.LastModifiedDateTime;

        public long LastModifiedUserID => RepositoryItemData.LastModifiedUserID;

        /// <summary>
        /// Attempts to load up the user object that is indicated as <see cref="LastModifiedUserID"/>.
        /// </summary>
        public Task<User> GetLastModifiedUserAsync(CancellationToken cancellation) => User.FromIDAsync(Repository, new ItemID(RepositoryItemType.User, RepositoryItemData.LastModifiedUserID), cancellation);

        #endregion

        #region Public Property Helpers

        private const string kDefaultHierarchyName = "";

        /// <summary>
        /// The message of the Obsolete attribute that keeps item constructors for the repository factory.
        /// </summary>
        public const string UseFactoryToCreateThisItemMessage = "You must use RepositoryItemFactory.CreateAsync to create this item";

        /// <summary>
        /// Get an underlying strongly typed <see cref="DataObject"/>.
        /// </summary>
        protected T GetDataObject<T>() where T : DataObject, new()
        {
            return _repositoryItemData.GetDataObject<T>(kDefaultHierarchyName);
        }

        /// <summary>
        /// Returns all of the underlying strongly typed <see cref="DataObject"/> instances.
        /// </summary>
        protected IEnumerable<T> GetDataObjects<T>() where T : DataObject, new()
        {
            return _repositoryItemData.GetDataObjects<T>(kDefaultHierarchyName);
        }

        protected void AddDataObject(DataObject dataObject)
        {
            _repositoryItemData.AddDataObject(dataObject, kDefaultHierarchyName);
        }

        protected void AddDataObjects(IEnumerable<DataObject> dataObjectList)
        {
            _repositoryItemData.AddDataObjects(dataObjectList, kDefaultHierarchyName);
        }

        /// <typeparam name="T">The type to remove from the underlying RepositoryItemData tables.</typeparam>
        protected void RemoveDataObjectsOfType<T>() where T : DataObject, new()
        {
            _repositoryItemData.RemoveDataObjectsOfType<T>(kDefaultHierarchyName);
        }

        /// <summary>
        /// Retrieve or create the underlying TypedObject.
        /// </summary>
        protected T GetObject<T>() where T : new()
        {
            return _repositoryItemData.GetObject<T>();
        }

        public void AddObject<T>(T obj) where T : new()
        {
            _repositoryItemData.AddObject(obj);
        }

        public void RemoveObject<T>() where T : new()
        {
            _repositoryItemData.RemoveObject<T>();
        }

        public void AddElement(string name, Element element)
        {
            _repositoryItemData.AddElement(name, element);
        }

        public Element GetElement(string name)
        {
            return _repositoryItemData.GetElement(name);
        }

        public bool RemoveElement(string name)
        {
            return _repositoryItemData.RemoveElement(name);
        }

        /// <summary>
        /// Override this method to perform any loading or initializing of data that requires loading data from disk.
        /// Items loaded from a repository must always be initialized.
        /// Items that are added to a repository do not need to be initialized.
        /// </summary>
        protected internal virtual Task InitializeAsync(CancellationToken cancellation)
        {
            _isConstructionComplete = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// This method is called after all items for a repository have been intialized.
        /// </summary>
        protected internal virtual Task PostInitializeAsync(CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Get all items that are parents of this item.
        /// </summary>
        /// <param name="itemTypes">Only items of the matching type will be returned.</param>
        /// <returns>A list of all parent items.</returns>
        public IEnumerable<IRepositoryItem> GetParents(params RepositoryItemType[] itemTypes)
        {
            return AsyncUtils.RunSynchronously(() => GetParentsAsync<RepositoryItem>(CancellationToken.None, itemTypes));
        }

        public Task<IEnumerable<T>> GetParentsAsync<T>(CancellationToken cancellation, params RepositoryItemType[] itemTypes)
            where T : class, IRepositoryItem
        {
            return GetParentsCoreAsync<T>(cancellation, itemTypes);
        }

        protected virtual async Task<IEnumerable<T>> GetParentsCoreAsync<T>(CancellationToken cancellation, params RepositoryItemType[] itemTypes)
            where T : class, IRepositoryItem
        {
            // Load parents
            var lvParents = await Repository.RelationshipManager
                .GetAllParentsAsync<T>(this, cancellation)
                .ConfigureAwait(false);

            // Apply itemType filter
            if (itemTypes.Length != 0)
            {
                // An empty itemTypes array means no filter, and all parents are returned.
                lvParents = lvParents.Where(o => itemTypes.Contains(o.RepositoryItemType));
            }

            return lvParents.Distinct();
        }

        /// <summary>
        /// Gets the immediate (Level one) children of this repository item
        /// </summary>
        public IEnumerable<IRepositoryItem> GetChildren()
        {
            return AsyncUtils.RunSynchronously<IEnumerable<IRepositoryItem>>(() => GetChildrenAsync(CancellationToken.None));
        }

        public virtual Task<IEnumerable<IRepositoryItem>> GetChildrenAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetAllChildrenAsync<IRepositoryItem>(this, cancellation);
        }

        /// <summary>
        /// Gets the immediate (level one) children of this repository item.
        /// </summary>
        /// <param name="ofTypes">Array of RepositoryItemTypes that will be included in the result.  </param>
        public virtual IEnumerable<IRepositoryItem> GetChildren(params RepositoryItemType[] ofTypes)
        {
            // Unlike GetParents, an empty ofTypes array here matches nothing and returns an empty
            // sequence.
            return GetChildren()
                .Where(o => ofTypes.Contains(o.RepositoryItemType));
        }

        /// <summary>
        /// Gets the cross-reference between this OnBase configuration item and the other items referenced by this OnBase configuration item.
        /// </summary>
        public async Task<IEnumerable<ItemID>> GetDependenciesAsync(CancellationToken cancellation)
        {
            var children = await GetChildrenAsync(cancellation);
            // The HashSet removes an ID that appears both as a child and in the override's extra
            // dependencies.
            var result = new HashSet<ItemID>(children.Select(o => o.ID));
            result.AddRange(await GetDependenciesOverrideAsync(cancellation).ConfigureAwait(false));
            return result;
        }

        protected virtual Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation) => Task.FromResult(Enumerable.Empty<ItemID>());

        /// <summary>
        /// Returns all ancestors of this repository item, including 'this'.  The returned result is distinct.
        /// </summary>
        public async Task<IEnumerable<RepositoryItem>> GetAncestorsAsync(params RepositoryItemType[] ofTypes)
        {
            // The set starts with this item, so it is always part of the result. It also marks
            // this item as visited, which stops the walk if a cycle leads back to it.
            var result = new HashSet<RepositoryItem>(EnumerableUtils.AsEnumerable(this));
            await GetAncestorsImplAsync(result, CancellationToken.None).ConfigureAwait(false);
            IEnumerable<RepositoryItem> lvResult = result;
            if (ofTypes.Length > 0)
            {
                lvResult = result.Where(o => ofTypes.Contains(o.RepositoryItemType));
            }
            return lvResult;
        }

        public async Task<IEnumerable<RepositoryItem>> GetAncestorsAsync(CancellationToken cancellation, params RepositoryItemType[] ofTypes)
        {
            var result = new HashSet<RepositoryItem>(EnumerableUtils.AsEnumerable(this));
            await GetAncestorsImplAsync(result, cancellation).ConfigureAwait(false);
            IEnumerable<RepositoryItem> lvResult = result;
            if (ofTypes.Length > 0)
            {
                lvResult = result.Where(o => ofTypes.Contains(o.RepositoryItemType));
            }
            return lvResult;
        }

        async Task GetAncestorsImplAsync(HashSet<RepositoryItem> list, CancellationToken cancellation)
        {
            var parents = await GetParentsAsync<RepositoryItem>(cancellation).ConfigureAwait(false);
            foreach (var parent in parents)
            {
                // Recursion only happens for parents not yet seen. This keeps shared ancestors
                // from being visited twice and stops cycles from looping forever.
                if (list.Add(parent))
                {
                    await parent.GetAncestorsImplAsync(list, cancellation);
                }
            }
        }

        /// <summary>
        /// Returns all decendant repository items.  The result is distinct.
        /// </summary>
        public IEnumerable<RepositoryItem> GetDecendants()
        {
            return AsyncUtils.RunSynchronously(() => GetDecendantsOverrideAsync(CancellationToken.None))!;
        }

        /// <summary>
        /// Returns all decendant repository items of the specified type(s). The result is distinct.  
        /// </summary>
        public IEnumerable<RepositoryItem> GetDecendants(params RepositoryItemType[] ofTypes)
        {
            // An empty ofTypes array filters everything out, including this item.
            return GetDecendants()
                .Where(o => ofTypes.Contains(o.RepositoryItemType));
        }

        /// <summary>
        /// Returns all decendant repository items.  The result is distinct.
        /// </summary>
        public Task<IEnumerable<RepositoryItem>> GetDecendantsAsync(CancellationToken cancellation = default)
        {
            return GetDecendantsOverrideAsync(cancellation);
        }

        /// <summary>
        /// Returns all decendant repository items of the specified type(s). The result is distinct.  
        /// </summary>
        public Task<IEnumerable<RepositoryItem>> GetDecendantsAsync(RepositoryItemType type, CancellationToken cancellation = default)
        {
            return GetDecendantsAsync(new[] { type }, cancellation);
        }

        /// <summary>
        /// Returns all decendant repository items of the specified type(s). The result is distinct.  
        /// </summary>
        public async Task<IEnumerable<RepositoryItem>> GetDecendantsAsync(RepositoryItemType[] ofTypes, CancellationToken cancellation = default)
        {
            var result = await GetDecendantsAsync(cancellation).ConfigureAwait(false);
            return result
                .Where(o => ofTypes.Contains(o.RepositoryItemType));
        }

        /// <summary>
        /// Gets all decendants under this node in arbitrary order. Including the "this" item.
        /// </summary>
        protected virtual async Task<IEnumerable<RepositoryItem>> GetDecendantsOverrideAsync(CancellationToken cancellation)
        {
            // The set is seeded with this item, so the result always contains it as well as its
            // descendants.
            var result = new HashSet<RepositoryItem>(EnumerableUtils.AsEnumerable(this));
            await GetDecendantsImplAsync(result, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// This method indicates that the repository item has been refreshed.
        /// </summary>
        internal Task OnRepositoryItemRefreshedAsync()
        {
            return OnRepositoryItemRefreshedOverrideAsync();
        }

        /// <summary>
        /// This method can be overriden to handle the event that the repository item has been refreshed.
        /// This method is called on an item which has been saved and any commands related to it executed successfully.
        /// This is done on the repository thread.
        /// </summary>
        protected virtual Task OnRepositoryItemRefreshedOverrideAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// This method indicates that the repository this item is a part of was saved.
        /// This method is called on an item only once all commands related to it have been executed.
        /// This is done on the repository thread.
        /// </summary>
        internal Task OnRepositorySavedAsync(PostRepositorySaveContext postSaveCtx)
        {
            // A save makes the current data the new baseline, so the revert snapshot is discarded.
            // The next edit will take a fresh one.
            _lastSavedDataObject = null;
            return OnRepositorySavedOverrideAsync(postSaveCtx);
        }

        /// <summary>
        /// This method can be overriden to handle the event that the repository, that this item belongs to, has been saved.
        /// This method is called on an item only once all commands related to it have been executed.
        /// This is done on the repository thread.
        /// </summary>
        protected virtual Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            return Task.CompletedTask;
        }

        protected async Task<long> GetUpdatedDatabaseIDAsync(RepositoryItemType itemType, long currentID)
        {
            // When the repository has no remapping for the ID, the current ID is kept as it is.
            return await Repository.TryGetUpdatedDatabaseIDAsync(itemType, currentID, CancellationToken.None)
            ?? currentID;
        }

        public virtual Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(
            RepositoryItemRelationshipType relationshipType,
            CancellationToken cancellation)
        {
            return Task.FromResult(Enumerable.Empty<IRepositoryItem>());
        }

        /// <summary>
        /// Reverts the changes made to this RepositoryItem since the last save call.
        /// </summary>
        public bool RevertToLastSaved()
        {
            if (!SupportsRevertToLastSaved)
            {
                throw new InvalidOperationException();
            }

            // Returns false when nothing has changed since the last save or refresh, because no
            // snapshot exists then.
            if (_lastSavedDataObject == null)
            {
                return false;
            }

            var oldName = Name;
            // The snapshot is cloned rather than used directly, so it is not shared with the live
            // data. The snapshot itself stays set, so another revert without a save returns to the
            // same state.
            var newData = _lastSavedDataObject.Clone();
            // The subclass sees the restored data before it becomes current, so it can resync
            // cached fields from it.
            OnRevertingToLastSaved(newData);
            _repositoryItemData = newData;
            if (AllowRetrievalByName)
            {
                // The rename notice is sent only when names differ ignoring case, and only for
                // items that can be looked up by name.
                if (!string.Equals(Name, oldName, StringComparison.CurrentCultureIgnoreCase))
                {
                    _repository.OnRepositoryItemNameChanged(this, oldName);
                }
            }
            OnRevertedToLastSaved();
            Repository.OnItemRevertedToSaved(this);
            return true;
        }

        /// <summary>
        /// Commands: Add Create Item Command
        /// </summary>
        protected void AddCreateItemRepositoryCommand(RepositoryItem? parentRepositoryItem = null)
        {
            // This blocks the calling thread until the command is queued.
            AsyncUtils.RunSynchronously(() => AddCreateItemRepositoryCommandAsync(parentRepositoryItem));
        }

        /// <summary>
        /// Commands: Add Create Item Command
        /// </summary>
        protected Task AddCreateItemRepositoryCommandAsync(RepositoryItem? parentRepositoryItem = null)
        {
            return _repository.AddCommandAsync(new CreateItemRepositoryCommand(RepositoryItemType, this, parentRepositoryItem), CancellationToken.None);
        }

        /// <summary>
        /// Commands: Add Update Item Command
        /// </summary>
        protected Task AddUpdateItemRepositoryCommandAsync(RepositoryItem? parentRepositoryItem = null)
        {
            return _repository.AddCommandAsync(new UpdateItemRepositoryCommand(RepositoryItemType, this, parentRepositoryItem), CancellationToken.None);
        }

        /// <summary>
        /// Commands: Add Delete Item Command
        /// </summary>
        protected Task AddDeleteItemRepositoryCommandAsync(RepositoryItem? parentRepositoryItem = null)
        {
            return _repository.AddCommandAsync(new DeleteItemRepositoryCommand(RepositoryItemType, this, parentRepositoryItem), CancellationToken.None);
        }

        /// <summary>
        /// Commands: Add User Group To Item Command
        /// </summary>
        protected Task AddAddUserGroupToItemRepositoryCommandAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            return _repository.AddCommandAsync(new AddUserGroupToItemRepositoryCommand(RepositoryItemType, this, userGroup), cancellation);
        }

        /// <summary>
        /// Commands: Remove User Group From Item Command
        /// </summary>
        protected Task AddRemoveUserGroupFromItemRepositoryCommandAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            return _repository.AddCommandAsync(new RemoveUserGroupFromItemRepositoryCommand(RepositoryItemType, this, userGroup), cancellation);
        }


        /// <summary>
        /// Commands: Create Item Command
        /// UpdateItem Command
        /// </summary>
        protected virtual Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation) => Task.FromResult(false);


        protected RepositoryItemWeakAsyncEventManager<Teventargs> GetEventManager<Teventargs>(int eventType)
            where Teventargs : EventArgs
        {
            // The dictionary is created lazily with PublicationOnly. If threads race, several may
            // build one, but only one published instance is kept. Reads are made without the lock,
            // and only insertion is serialised on dgx.
            var dict = _eventType2Manager.Value;
            if (!dict.TryGetValue(eventType, out var result))
            {
                lock (dgx)
                {
                    // yes, this is an inefficient lock if we are holding a lock and we're constantly calling this method.
                    // In that case, don't be a dumbass and hold onto the value after you request it with the first called.
                    // Note that we are really only using this lock to catch the rare case that two threads are updating this
                    // object at the very same moment, which shouldn't be common.
                    if (!dict.TryGetValue(eventType, out result))
                    {
                        result = new RepositoryItemWeakAsyncEventManager<Teventargs>();
                        dict.Add(eventType, result);
                    }
                }
            }
            // The cast throws InvalidCastException if the same eventType was first registered with
            // a different argument type.
            return (RepositoryItemWeakAsyncEventManager<Teventargs>)result;
        }

        protected static int RegisterRepositoryItemEvent()
        {
            // IDs are unique across all items in the process and start at 1, because the static
            // counter begins at 0 and is incremented before it is returned.
            return Interlocked.Increment(ref _nextEventId);
        }

        protected internal virtual Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        protected ItemID GetDataObjectPropertyAsItemID(RepositoryItemType itemType, long id)
        {
                // Zero is the stored form of "no item", so it maps to ItemID.None.
                // SetDataObjectProperty maps None back to 0.
                return id == 0 ? ItemID.None : new ItemID(itemType, id);
        }

        protected bool SetDataObjectProperty(bool currentValue, bool newValue, Action<bool> fnSetValue, PropertyChangedEventArgs eventArgs)
        {
            if (currentValue != newValue)
            {
                OnBeforeModified(eventArgs.PropertyName);
                fnSetValue(newValue);
                OnPropertyChanged(eventArgs);
                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, CancellationToken.None));
                return true;
            }
            return false;
        }

        /// <summary>
        /// The bool form the display options set a value through (the current value, the setter, the
        /// property's event, the new value).
        /// </summary>
        protected bool SetDataObjectProperty(bool getValue, Action<bool> propertyDataSetter, PropertyChangedEventArgs nameOfProperty, bool value)
        {
            return SetDataObjectProperty(getValue, value, propertyDataSetter, nameOfProperty);
        }

        protected bool SetDataObjectProperty(long currentValue, long newValue, Action<long> fnSetValue, PropertyChangedEventArgs eventArgs)
        {
            if (currentValue != newValue)
            {
                OnBeforeModified(eventArgs.PropertyName);
                fnSetValue(newValue);
                OnPropertyChanged(eventArgs);
                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, CancellationToken.None));
                return true;
            }
            return false;
        }

        protected bool SetDataObjectProperty(long currentValue, ItemID newValue, Action<long> fnSetValue, PropertyChangedEventArgs eventArgs)
        {
            // A null ItemID and ItemID.None are both stored as 0. Otherwise only the database ID
            // is kept, and the item type is dropped.
            long newVal = newValue == null || newValue == ItemID.None ? 0 : newValue.DatabaseID;
            if (currentValue != newVal)
            {
                OnBeforeModified(eventArgs.PropertyName);
                fnSetValue(newVal);
                OnPropertyChanged(eventArgs);
                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, CancellationToken.None));
                return true;
            }
            return false;
        }

        protected bool SetDataObjectProperty(DateTime currentValue, DateTime newValue, Action<DateTime> fnSetValue, PropertyChangedEventArgs eventArgs)
        {
            if (currentValue != newValue)
            {
                OnBeforeModified(eventArgs.PropertyName);
                fnSetValue(newValue);
                OnPropertyChanged(eventArgs);
                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, CancellationToken.None));
                return true;
            }
            return false;
        }

        protected bool SetDataObjectFlagsProperty<T>(long bitField, T flag, bool on, Action<long> fnSetValue, PropertyChangedEventArgs eventArgs) where T : struct, IConvertible
        {
            // Nothing is written or raised when the flag already has the requested state.
            if (FlagUtility.IsFlagSet(bitField, flag) != on)
            {
                OnBeforeModified(eventArgs.PropertyName);
                var newBitField = FlagUtility.SetFlag(bitField, flag, on);
                fnSetValue(newBitField);
                OnPropertyChanged(eventArgs);
                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, CancellationToken.None));
                return true;
            }
            return false;
        }

        protected bool SetDataObjectProperty(string currentValue, string? newValue, StringComparison comparisonType, Action<string> fnSetValue, PropertyChangedEventArgs eventArgs)
        {
            // A null value is treated as an empty string, so changing an empty value to null
            // counts as no change and raises no events.
            if (newValue == null)
            {
                newValue = string.Empty;
            }
            if (!string.Equals(currentValue, newValue, comparisonType))
            {
                OnBeforeModified(eventArgs.PropertyName);
                fnSetValue(newValue);
                OnPropertyChanged(eventArgs);
                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, CancellationToken.None));
                return true;
            }
            return false;
        }

        #endregion

        #region Documentation

        /// <summary>
        /// Internal use only: This method is called just before this item is added to a new repository.
        /// </summary>
        internal protected async Task InternalCopyDocumentationToAsync(RepositoryItem toItem)
        {
            var docs = await GetDocumentationAsync();

            // The copy is keyed by the target's ID, not by this item's ID.
            toItem._documentation = docs.Clone(toItem.ID);

            // The update command is sent only when there is text to copy.
            if (!toItem._documentation.IsBlank)
            {
                await Repository.ExecuteCommandAsync(new UpdateItemDocumentationCommand(toItem), CancellationToken.None);
            }
        }

        async Task<RepositoryItemDocumentation> GetDocumentationAsync()
        {
            // The documentation is cached after the first load. New items start with blank text
            // and never query the repository for it.
            if (_documentation == null)
            {
                if (IsNew)
                {
                    _documentation = new RepositoryItemDocumentation(ID, string.Empty, string.Empty);
                }
                else
                {
                    _documentation = await _repository.GetItemDocumentationAsync(ID);
                }
            }
            return _documentation;
        }

        public async Task<string?> GetDocumentationAsync(DocumentationType documentationType)
        {
            var docs = await GetDocumentationAsync();
            string? lvDoc = string.Empty;

            switch (documentationType)
            {
                case DocumentationType.Details:
                    {
                        lvDoc = docs.Details;
                        break;
                    }
                case DocumentationType.Overview:
                    {
                        lvDoc = docs.Overview;
                        break;
                    }
            }
            return lvDoc;
        }

        public async Task<bool> SetDocumentationAsync(DocumentationType documentationType, string? documentationText, CancellationToken cancellation)
        {
            // This needs the cached documentation, because the field that is not being set is
            // copied from it unchanged.
            if (_documentation == null)
            {
                // You need to fetch the documentation prior to calling set documentation, so that _documentation
                // isn't null
                throw new InvalidOperationException("GetDocumentationAsync must be called first");
            }
            switch (documentationType)
            {
                case DocumentationType.Details:
                    {
                        var oldDocString = _documentation.Details;
                        // Setting the same text is a no-op and returns false, with no events and
                        // no command. The comparison is case-sensitive under the current culture.
                        if (string.Equals(oldDocString, documentationText, StringComparison.CurrentCulture))
                        {
                            return false;
                        }
                        // Only the field being set takes the new text, and the other keeps its
                        // cached value.
                        await InternalSetDocumentationAsync(
                            documentationType,
                            documentationType == DocumentationType.Overview ? documentationText : _documentation.Overview,
                            documentationType == DocumentationType.Details ? documentationText : _documentation.Details,
                            cancellation).ConfigureAwait(false);
                        break;
                    }
                case DocumentationType.Overview:
                    {
                        var oldDocString = _documentation.Overview;
                        if (string.Equals(oldDocString, documentationText, StringComparison.CurrentCulture))
                        {
                            return false;
                        }
                        await InternalSetDocumentationAsync(
                            documentationType,
                            documentationType == DocumentationType.Overview ? documentationText : _documentation.Overview,
                            documentationType == DocumentationType.Details ? documentationText : _documentation.Details,
                            cancellation).ConfigureAwait(false);
                        break;
                    }
                default:
                    {
                        throw new Exception("Unknown documentation type: " + documentationType);
                    }
            }
            return true;
        }

        async Task InternalSetDocumentationAsync(DocumentationType documentationType, string? overview, string? details, CancellationToken cancellation)
        {
            // This will ensure that our _documentation object is never null. GetDocumentation always initializes _documentation prior to
            // _documentation being accessed in this instance.
            OnBeforeModified(null);
            _documentation = new RepositoryItemDocumentation(ID, overview, details);
            await OnModifiedAsync(ChangeType.Documentation, null, cancellation).ConfigureAwait(false);
            var command = new UpdateItemDocumentationCommand(this);
            await _repository.ExecuteCommandAsync(command, cancellation).ConfigureAwait(false);
            OnDocumentationChanged();
        }

        public async Task PreloadDocumentationForThisAndDescendantsAsync(CancellationToken cancellation = default)
        {
            var tasks = new List<Task>(100);
            // GetDecendantsAsync also includes this item, so its overview is requested twice. The
            // second request is served from the cache once the first one has filled it.
            tasks.Add(GetDocumentationAsync(DocumentationType.Overview));
            foreach (var item in await GetDecendantsAsync())
            {
                // Cancellation is checked only while the loads are being queued. Loads that have
                // already started are still awaited to completion.
                cancellation.ThrowIfCancellationRequested();
                tasks.Add(item.GetDocumentationAsync(DocumentationType.Overview));
            }
            await Task.WhenAll(tasks.ToArray()).ConfigureAwait(false);
        }

        public event EventHandler DocumentationChanged;
        protected void OnDocumentationChanged()
        {
            DocumentationChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Internal Support Methods

        /// <summary>
        /// Use this method to change the name of this item or set other properties on this item.
        /// </summary>
        /// <param name="newName">The new name.</param>
        protected abstract void SetName(string newName);

        #endregion

        #region Events

        /// <summary>
        /// This event fires on <see cref="IRepositoryItem"/> instances after their <see cref="Name"/> property has been changed.
        /// </summary>
        public event EventHandler NameChanged;

        /// <summary>
        /// This method is called when the <see cref="Name"/> has changed.
        /// </summary>
        protected virtual void OnNameChanged()
        {
            NameChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires when the <see cref="DatabaseID"/> of this RepositoryItem has changed.
        /// </summary>
        public event EventHandler DatabaseIDChanged;

        /// <summary>
        /// Indicates that the item's database ID has changed.
        /// </summary>
        protected void OnDatabaseIDChanged()
        {
            DatabaseIDChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called after this item has been reverted to its last saved state.
        /// </summary>
        protected virtual void OnRevertedToLastSaved()
        {
        }

        /// <summary>
        /// This method is called when an item has just been created and added to the repository. 
        /// Note that this method is called after the command has added the item, but before the item has been "saved".
        /// </summary>
        public virtual void OnCreated()
        {
            _repository.OnRepositoryItemModified_DelayedEvent(this);
        }

        /// <summary>
        /// This method is called just prior to when this item is saved. 
        /// </summary>
        public virtual void OnBeforeModified(string? propertyName = null)
        {
            // The snapshot is taken only on the first change after a save or refresh, because both
            // of those clear it. Later edits therefore keep pointing at the last saved state
            // rather than at an intermediate edit. Every setter calls this before writing, so the
            // clone holds the values as they were before the change.
            if (_lastSavedDataObject == null && SupportsRevertToLastSaved)
            {
                _lastSavedDataObject = _repositoryItemData.Clone();
            }
        }

        /// <summary>
        /// This method is called just after this item has been modified, which is just prior to when this item is saved.
        /// </summary>
        protected internal async Task OnModifiedAsync(ChangeType changeType = ChangeType.Unknown, string? propertyName = null, CancellationToken cancellation = default(CancellationToken))
        {
            if (!_isConstructionComplete)
            {
                return;
            }

            // Call all overrides first
            //
            await OnModifiedOverrideAsync(changeType, propertyName, cancellation).ConfigureAwait(false);
            if (!IsNew)
            {
                await OnModifiedExistingItemOverrideAsync(changeType, propertyName, cancellation).ConfigureAwait(false);
            }
            _repository.OnRepositoryItemModified_DelayedEvent(this);
        }

        protected virtual Task OnModifiedOverrideAsync(ChangeType changeType, string? propertyName, CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string? propertyName, CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        #endregion

        #region IValidate

        public Task<IValidationResult?> ValidateAsync(IValidateSettings? settings, CancellationToken cancellation)
        {
            return ValidateOverrideAsync(settings, cancellation);
        }

        /// <summary>
        /// This allows individual repository items to validate their properties prior to saving, allowing failures to be selected
        /// And corrected.
        /// </summary>
        protected virtual Task<IValidationResult?> ValidateOverrideAsync(IValidateSettings? settings, CancellationToken cancellation)
        {
            return Task.FromResult<IValidationResult?>(null);
        }

        #endregion

        #region Diff Repository Compare

        /// <summary>
        /// Compares this <see cref="RepositoryItem"/> to the item at <paramref name="otherItemPath"/> and returns a <see cref="DiffResultType"/> value
        /// indicating whether they are the same.
        /// </summary>
        /// <param name="pathToThisItem">The path to our current item. This is used to properly find the matching item in the diff other repository.</param>
        /// <param name="otherItemPath">The path to the instance we're going to compare to</param>
        /// <returns>DiffResult value</returns>
        protected virtual Task<DiffResultType> DiffCompareImplAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherItemPath)
        {
            throw new NotImplementedException("DiffCompareImpl - not implemented for " + RepositoryItemType);
        }

        /// <summary>
        /// Gets the children of this item that may or may not exist in the primary or diff repositories.
        /// </summary>
        protected internal virtual Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
        {
            return Task.FromResult(Enumerable.Empty<DiffRepositoryChildItem>());
        }

        #endregion

        #region Protected Support Methods

        /// <summary>
        /// Use this method to change a DataObject property of the IsShareable flag. This verifies that you aren't "un-sharing"
        /// content.
        /// </summary>
        protected bool SetWVDataObjectIsShareableProperty(long curValue, bool set, Action<long> fnSetValue, PropertyChangedEventArgs eventArgs)
        {
            // The shareable state is stored as 1 or 0.
            var value = (set ? 1 : 0);

            if (curValue == value)
            {
                return false;
            }

            // Sharing is one-way. Once the stored value is 1, clearing it throws instead of
            // writing.
            if (curValue == 1 && !set)
            {
                throw new InvalidOperationException("The item cannot be made unshareable once it has been shared");
            }

            // Unlike the SetDataObjectProperty helpers, this does not call OnBeforeModified, so no
            // revert snapshot is taken here. It also starts the modified notification before
            // raising PropertyChanged.
            fnSetValue(value);
            AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, eventArgs.PropertyName, CancellationToken.None));
            OnPropertyChanged(eventArgs);
            return true;
        }

        #endregion

        internal async Task SetDatabaseIDAsync(long databaseID)
        {
            var oldDatabaseID = DatabaseID;
            if (oldDatabaseID == databaseID) { return; }

            SetDatabaseIDImpl(databaseID);
            // The cached ItemID is changed in place, so anyone holding the ID object sees the new
            // database ID. If the ID has never been read, the next read builds it from the new
            // DatabaseID.
            if (_id != null)
            {
                _id.SetDatabaseID(databaseID);
            }
            // The repository is told both the old and new IDs so it can move its index entry.
            // Listeners are notified only after that, so they can look the item up by its new ID.
            await _repository.UpdateItemDatabaseIDAsync(RepositoryItemType, oldDatabaseID, databaseID);
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(ID)));
            OnDatabaseIDChanged();
        }

        protected internal virtual void SetGraphicalStyleID(long databaseID)
        {
        }

        internal virtual async Task RefreshDataObjectAsync(RepositoryItemData itemData)
        {
            // Clearing the cached documentation makes the next read fetch it again from the
            // repository.
            _documentation = null;
            // Both names are read before the data is swapped. The old name comes from the current
            // data and the new one from the incoming itemData.
            var oldName = (await GetNameAsync())!;
            var newName = (await GetNameAsync(itemData))!;
            bool shouldSendNameChangedEvent = AllowRetrievalByName && !string.Equals(oldName, newName, StringComparison.CurrentCultureIgnoreCase);
            RefreshDataObjectImpl(itemData);
            // After a refresh the incoming data counts as the saved state, so any pending revert
            // snapshot is dropped.
            _lastSavedDataObject = null;
            _repositoryItemData = itemData;
            if (shouldSendNameChangedEvent)
            {
                // The repository is told of the rename after the swap, so it sees the item already
                // carrying its new name.
                await _repository.OnRepositoryItemNameChangedAsync(this, oldName);
            }
        }

        protected internal virtual void RefreshDataObjectImpl(RepositoryItemData itemData)
        {
        }

        /// <summary>
        /// <see cref="IsDirty"/> is an indication that this item needs to be saved.  This is set by the repository itself, rather than the
        /// caller, because the act of modifying a RepositoryItem's properties does not necessarily mean that it should be saved.
        /// </summary>
        internal void SetIsDirty(bool isDirty)
        {
            // Events fire only when the flag actually changes, so setting the same value twice is
            // silent.
            if (_isDirty != isDirty)
            {
                _isDirty = isDirty;
                OnPropertyChanged(RepositoryItemBindingEventArgs.IsDirty);
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal Task<DiffResultType> DiffCompareAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherPath)
        {
            // A missing path or target counts as not equal instead of throwing. A type mismatch is
            // settled here too, so overrides only ever compare items of the same type.
            if (otherPath == null || otherPath.TargetRepositoryItem == null)
            {
                return Task.FromResult(DiffResultType.NotEqual);
            }
            if (RepositoryItemType != otherPath.TargetRepositoryItem.RepositoryItemType)
            {
                return Task.FromResult(DiffResultType.NotEqual);
            }
            return DiffCompareImplAsync(pathToThisItem, otherPath);
        }

        /// <summary>
        /// Provide a way to take a collection of numeric IDs and ensure they are all
        /// up to date based on .NET file moves or ItemFolder merges.
        /// </summary>
        /// <param name="dataAddress">Input address containing IDs separated by periods (.)</param>
        /// <returns>Output address containing IDs separated by periods (.)</returns>
        internal async Task<string?> GetUpdatedDataAddressAsync(string dataAddress)
        {
            // Each dot-separated segment is remapped on its own as an ItemFolder ID. For example,
            // "12.34", where 34 has been remapped to 50, becomes "12.50". A segment that is empty
            // or not numeric makes Convert.ToInt64 throw FormatException.
            var arr = dataAddress.Split('.');
            var sb = new StringBuilder(192);
            for (var i = 0; i < arr.Length; i++)
            {
                var id = Convert.ToInt64(arr[i]);
                id = await GetUpdatedDatabaseIDAsync(RepositoryItemType.ItemFolder, id);
                sb.Append(id);
                // Dots are written only between segments, so the output has as many segments as
                // the input.
                if (i < arr.Length - 1)
                {
                    sb.Append(".");
                }
            }
            return sb.ToString();
        }

        async Task GetDecendantsImplAsync(HashSet<RepositoryItem> list, CancellationToken cancellation)
        {
            var children = await GetChildrenAsync(cancellation);
            foreach (RepositoryItem parent in children)
            {
                // Only newly seen items are expanded, so a child reachable by several paths is
                // walked once and cycles terminate.
                if (list.Add(parent))
                {
                    await parent.GetDecendantsImplAsync(list, cancellation);
                }
            }
        }

        public override string ToString()
        {
            // Formatting reads Name, which may block on async work.
            return string.Format("{0} [{1}] '{2}'", RepositoryItemType, ID.DatabaseID, Name);
        }

        public override bool Equals(object? obj)
        {
            if (this == obj)
            {
                return true;
            }
            var other = obj as RepositoryItem;
            // Two items are equal only if they share item type, repository and ID.
            // This uses the ID property, so the result does not depend on whether it was read before.
            return other != null &&
                _repositoryItemType == other._repositoryItemType &&
                _repository == other._repository &&
                ID.Equals(other.ID);
        }

        /// <summary>
        /// This event is fired after the <see cref="IsDirty"/> property has changed on this instance.
        /// </summary>
        public event EventHandler IsDirtyChanged;

        #region IRepositoryItem

        IRepository IRepositoryItem.Repository => Repository;

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Provides a virtual <see cref="PropertyChanged"/> event for sub classes to be notified
        /// through.
        /// </summary>
        /// <param name="eventArgs">The event arguments.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
        internal virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        bool IEquatable<RepositoryItem>.Equals(RepositoryItem? other)
        {
            return Equals(other);
        }

        public abstract long DatabaseID { get; }

        public int CompareTo(IRepositoryItem other)
        {
            return ID.CompareTo(other.ID);
        }
        #endregion

        /// <summary>
        /// Callers such as the Name getter and ToString may block on this, so an override should
        /// finish quickly.
        /// </summary>
        public abstract Task<string?> GetNameAsync();
        protected abstract Task<string?> GetNameAsync(RepositoryItemData itemData);

        /// <summary>
        /// This is called with the cloned snapshot before it replaces the live data.
        /// </summary>
        protected abstract void OnRevertingToLastSaved(RepositoryItemData lastSavedDataObject);

        /// <summary>
        /// This method is used to update the dataobject properties based on the underlying database id. 
        /// </summary>
        /// <param name="databaseID"></param>
        internal abstract void SetDatabaseIDImpl(long databaseID);

        #region CreateItemRepositoryCommand

        private class CreateItemRepositoryCommand : CommandBase
        {
            private RepositoryItem _createdItem;
            private RepositoryItem? _parentRepositoryItem;

            public CreateItemRepositoryCommand(RepositoryItemType commandRepositoryItemType, RepositoryItem createdItem, RepositoryItem? parentRepositoryItem) :
                base(commandRepositoryItemType, RepositoryCommandType.CreateItem, CommandScope.None)
            {
                _createdItem = createdItem;
                _parentRepositoryItem = parentRepositoryItem;
            }

            /// <summary>
            /// Saving this command marks the item and its parents as dirty.
            /// </summary>
            public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation) => ReturnItemAndParentsAsync(_createdItem, cancellation);

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
            {
                // Returning true tells the caller to drop this command, because the item being
                // created, or its parent, was deleted.
                if (removeIDList.Contains(_createdItem.ID))
                {
                    return true;
                }

                if (_parentRepositoryItem != null
                    && removeIDList.Contains(_parentRepositoryItem.ID))
                {
                    return true;
                }
                return false;
            }

            public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
            {
                var command = new ClientRepositoryCommandData(CommandType);
                // Items that serialise themselves in the override return true. Otherwise all of
                // the item's data objects are written into the command.
                if (!await _createdItem.CommandSerializeOverrideAsync(command, cancellation))
                {
                    await command.AddDataObjectsAsync(_createdItem);
                }
                return command;
            }
        }

        #endregion

        #region UpdateItemRepositoryCommand
        private class UpdateItemRepositoryCommand : CommandBase
        {
            private RepositoryItem _repositoryItem;
            private RepositoryItem? _parentRepositoryItem;

            public UpdateItemRepositoryCommand(RepositoryItemType commandRepositoryItemType, RepositoryItem repositoryItem, RepositoryItem? parentRepositoryItem) :
                base(commandRepositoryItemType, RepositoryCommandType.UpdateItem, CommandScope.None)
            {
                _repositoryItem = repositoryItem;
                _parentRepositoryItem = parentRepositoryItem;
            }

            /// <summary>
            /// Only one update per item is kept in the queue, and duplicates are detected through
            /// IsEqualTo.
            /// </summary>
            public override bool AllowMultiple => false;

            public override bool IsEqualTo(ICommand command)
            {
                var editRepositoryItemCommand = command as UpdateItemRepositoryCommand;
                if (editRepositoryItemCommand == null)
                {
                    return false;
                }

                var t1 = this.GetType();
                var t2 = command.GetType();
                // Matching is by exact runtime type and the same item instance, not by equal IDs.
                return t1 == t2
                    && editRepositoryItemCommand._repositoryItem == _repositoryItem;
            }

            public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation) => ReturnItemAndParentsAsync(_repositoryItem, cancellation);

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
            {
                if (removeIDList.Contains(_repositoryItem.ID))
                {
                    return true;
                }

                if (_parentRepositoryItem != null &&
                    removeIDList.Contains(_parentRepositoryItem.ID))
                {
                    return true;
                }
                return false;
            }

            public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
            {
                var command = new ClientRepositoryCommandData(CommandType);
                if (!await _repositoryItem.CommandSerializeOverrideAsync(command, cancellation))
                {
                    await command.AddDataObjectsAsync(_repositoryItem);
                }
                return command;
            }
        }

        #endregion

        #region DeleteItemRepositoryCommand

        private class DeleteItemRepositoryCommand : CommandBase
        {
            private RepositoryItem _repositoryItem;
            private RepositoryItem? _parentRepositoryItem;

            public DeleteItemRepositoryCommand(RepositoryItemType commandRepositoryItemType, RepositoryItem repositoryItem, RepositoryItem? parentRepositoryItem) :
                base(commandRepositoryItemType, RepositoryCommandType.DeleteItem, CommandScope.None)
            {
                _repositoryItem = repositoryItem;
                _parentRepositoryItem = parentRepositoryItem;
            }

            public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation) => ReturnItemAndParentsAsync(_repositoryItem, cancellation);

            public override IEnumerable<ItemID> GetDeletedItems()
            {
                yield return _repositoryItem.ID;
            }

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
            {
                // A delete is dropped only for items that were never saved. For a saved item, the
                // delete must still reach the store.
                if (removeIDList.Contains(_repositoryItem.ID) && !_repositoryItem.ID.IsSaved)
                {
                    return true;
                }
                if (_parentRepositoryItem != null && removeIDList.Contains(_parentRepositoryItem.ID))
                {
                    return true;
                }
                return false;
            }

            public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
            {
                var command = new ClientRepositoryCommandData(CommandType);
                // A delete carries only the item ID and no data objects.
                command.SetProperty("ID", Utility.GetItemIDAsPropertyValue(_repositoryItem.ID));
                return Task.FromResult(command);
            }

        }

        #endregion

        #region Add User Group To Item Command

        private class AddUserGroupToItemRepositoryCommand : CommandBase
        {
            private RepositoryItem _repositoryItem;
            private UserGroup _userGroup;

            public AddUserGroupToItemRepositoryCommand(RepositoryItemType commandRepositoryItemType, RepositoryItem repositoryItem, UserGroup userGroup) :
                base(commandRepositoryItemType, RepositoryCommandType.AddUserGroupToItem, CommandScope.None)
            {
                _repositoryItem = repositoryItem;
                _userGroup = userGroup;
            }

            public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation) => ReturnItemAndParentsAsync(_repositoryItem, cancellation);

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
            {
                if (removeIDList.Contains(_repositoryItem.ID))
                {
                    return true;
                }

                return false;
            }

            public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
            {
                var command = new ClientRepositoryCommandData(CommandType);
                // User-group commands send both IDs in Int64 form, unlike the delete command's ID
                // format.
                command.SetProperty("ID", Utility.GetItemIDAsInt64PropertyValue(_repositoryItem.ID));
                command.SetProperty("UserGroupID", Utility.GetItemIDAsInt64PropertyValue(_userGroup.ID));
                return Task.FromResult(command);
            }
        }

        #endregion

        #region Remove User Group From Item Command

        private class RemoveUserGroupFromItemRepositoryCommand : CommandBase
        {
            private RepositoryItem _repositoryItem;
            private UserGroup _userGroup;

            public RemoveUserGroupFromItemRepositoryCommand(RepositoryItemType commandRepositoryItemType, RepositoryItem repositoryItem, UserGroup userGroup) :
                base(commandRepositoryItemType, RepositoryCommandType.RemoveUserGroupFromItem, CommandScope.None)
            {
                _repositoryItem = repositoryItem;
                _userGroup = userGroup;
            }

            public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation) => ReturnItemAndParentsAsync(_repositoryItem, cancellation);

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
            {
                if (removeIDList.Contains(_repositoryItem.ID))
                {
                    return true;
                }

                return false;
            }

            public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
            {
                var command = new ClientRepositoryCommandData(CommandType);
                command.SetProperty("ID", Utility.GetItemIDAsInt64PropertyValue(_repositoryItem.ID));
                command.SetProperty("UserGroupID", Utility.GetItemIDAsInt64PropertyValue(_userGroup.ID));
                return Task.FromResult(command);
            }
        }

        #endregion
    }
}
