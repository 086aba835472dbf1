using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Properties;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using ItemID = Meldanix.Common.Core.Configuration.ItemID;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a filter bar item object from the configuration client repository.
    /// 
    /// A WVFilterBar item contains a group of WVFilterBarSubFilters.
    /// </summary>
    [RepositoryItem(RepositoryItemType.FilterBarItem)]
    public class WVFilterBarItem : RepositoryItem<rmfilterbaritem>, Interfaces.IUserGroupAccess
    {
        // Has to be static as it is passed to the base constructor.
        static readonly Func<rmfilterbaritem, long> fnGetID =
            o => o.filterbaritemid;

        /// <summary>
        /// The setter is used to assign the allocated or updated ID on the data object; the base
        /// class holds these delegates instead of reflecting on the column.
        /// </summary>
        static readonly Action<rmfilterbaritem, long> fnSetID =
            (o, v) => o.filterbaritemid = v;

        static readonly Func<rmfilterbaritem, string> fnGetName =
            o => o.filterbaritemname;

        static readonly Action<rmfilterbaritem, string> fnSetName =
            (o, v) => o.filterbaritemname = v;

        /// <summary>
        /// ObsoleteAttribute because this constructor was made for invocation by reflection - please call WVFilterBarItem.CreateAsync() instead.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVFilterBarItem(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData,
                   rmfilterbaritem.Columns.FILTERBARITEMID,
                   rmfilterbaritem.Columns.FILTERBARITEMNAME,
                   fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// This filter bar item's application.
        /// </summary>
        public WVApplication Application
        {
            get
            {
                // Blocks the calling thread until the ancestor lookup completes, so this getter
                // should not be read from code that already holds the thread the lookup needs.
                // Returns null when no application ancestor exists.
                return AsyncUtils.RunSynchronously(() => GetAncestorsAsync(RepositoryItemType.Application))
                    .OfType<WVApplication>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets or sets the description property.
        /// </summary>
        public string Description
        {
            get
            {
                return dataObject.rmdescription;
            }
            set
            {
                SetDataObjectProperty(dataObject.rmdescription, value,
                   StringComparison.CurrentCulture, (v) => dataObject.rmdescription = v, BindingEventArgs.Description);
            }
        }

        /// <summary>
        /// Gets the parent WVFilterBar
        /// </summary>
        public WVFilterBar FilterBar
        {
            get
            {
                // Runs the async lookup synchronously with no cancellation; null when the item has
                // no parent filter bar.
                return AsyncUtils.RunSynchronously(() => GetFilterBarAsync(CancellationToken.None));
            }
        }

        /// <summary>
        /// Gets the parent WVFilterBar
        /// </summary>
        /// <param name="cancellation">A token to cancel the asynchronous operation.</param>
        public async Task<WVFilterBar> GetFilterBarAsync(CancellationToken cancellation)
        {
            // Only the first parent is used; an item is attached to one filter bar when it is
            // created.
            return (await GetParentsAsync<WVFilterBar>(cancellation, RepositoryItemType.FilterBar)).FirstOrDefault();
        }

        /// <summary>
        /// Gets the filterid of the ItemId of the base filter used in this filterbaritem.
        /// </summary>
        public ItemID FilterID
        {
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Filter, dataObject.filterid);
            }
            set
            {
                // The old ID is captured before the setter overwrites it, because the base
                // filter's class has to be compared afterwards.
                long oldFilterID = dataObject.filterid;
                // SetDataObjectProperty returns false when the value is unchanged, so re-assigning
                // the same filter leaves the sub filters alone.
                if (SetDataObjectProperty(dataObject.filterid, value,
                    (v) => dataObject.filterid = v, BindingEventArgs.FilterID))
                {
                    var oldFilter = WVFilter.FromID(Repository, new ItemID(RepositoryItemType.Filter, oldFilterID));
                    var newFilter = WVFilter.FromID(Repository, FilterID);

                    // Sub filters are cleared only when both filters resolve and their classes
                    // differ. If either ID does not resolve to a loaded filter, the existing sub
                    // filters are kept.
                    if (oldFilter != null && newFilter != null && oldFilter.ClassID != newFilter.ClassID)
                    {
                        // Passing an empty list deletes every sub filter and creates none, then
                        // raises the change notifications.
                        AsyncUtils.RunSynchronously(() => SetSubFiltersAsync(Enumerable.Empty<Tuple<string, WVFilter>>(), CancellationToken.None));
                    }
                }
            }
        }

        /// <summary>
        /// The subfilters associated with this filterbaritem.
        /// </summary>
        public IEnumerable<WVFilterBarSubFilter> SubFilters
        {
            get
            {
                // Blocks the caller until the relationship lookup completes. Each read queries the
                // relationship manager again instead of returning a cached list.
                return AsyncUtils.RunSynchronously(() => GetSubFiltersAsync());
            }
        }

        /// <summary>
        /// Raised when a user group has been attached.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;

        /// <summary>
        /// Raises the UserGroupAttached event when a user group has been attached.
        /// </summary>
        /// <param name="userGroup">The user group that was attached.</param>
        protected void OnUserGroupAttached(UserGroup userGroup)
        {
            // The delegate is copied to a local first so that a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            var handler = UserGroupAttached;
            if (handler != null)
            {
                handler(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
            }
        }

        /// <summary>
        /// Raised when a user group has been detached.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

        /// <summary>
        /// Raises the UserGroupDetached event when a user group has been detached.
        /// </summary>
        /// <param name="userGroup">The user group that was detached.</param>
        protected void OnUserGroupDetached(UserGroup userGroup)
        {
            var handler = UserGroupDetached;
            if (handler != null)
            {
                handler(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
            }
        }

        /// <summary>
        /// Raised when this filter bar item's sub filters have changed.
        /// </summary>
        public event EventHandler SubFiltersChanged;

        /// <summary>
        /// Raises the SubFiltersChanged event when this filter bar item's sub filters have changed.
        /// </summary>
        protected void OnSubFiltersChanged()
        {
            var handler = SubFiltersChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the sub filters associated with this filter bar item.
        /// </summary>
        /// <returns>The sub filters associated with this filter bar item.</returns>
        public Task<IEnumerable<WVFilterBarSubFilter>> GetSubFiltersAsync()
        {
            // This lookup ignores cancellation. The order of the result is whatever the
            // relationship manager returns.
            return Repository.RelationshipManager.GetChildrenAsync<WVFilterBarSubFilter>(this,
                RelationshipKeys.WorkView.FilterBarItem.FilterBarSubFilter, CancellationToken.None);
        }

        /// <summary>
        /// Gets a list of the user groups that have access to this filter bar item
        /// </summary>
        /// <param name="cancellation">A token to cancel the asynchronous operation.</param>
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this,
                RelationshipKeys.WorkView.FilterBarItem.UserGroup, cancellation);
        }

        /// <summary>
        /// Gets all of the WVFilterBarItems
        /// </summary>
        /// <param name="repository">Repository Client</param>
        /// <returns>List of WVFilterBarItems</returns>
        public static Task<RepositoryItemList<WVFilterBarItem>> GetScreensAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WVFilterBarItem>(RepositoryItemType.FilterBarItem);
        }

        /// <summary>
        /// Gets an item of type ItemType from a repository as specified by an ID
        /// </summary>
        /// <param name="repository">The repository hosting the item</param>
        /// <param name="id">The item's ID</param>
        /// <returns>Item of type ItemType</returns>
        public static WVFilterBarItem FromID(Repository repository, ItemID id)
        {
            WVFilterBarItem filterBar;
            // Returns null instead of throwing when the ID is absent or belongs to an item of
            // another type.
            if (repository.TryGetRepositoryItem(id, out filterBar))
            {
                return filterBar;
            }
            return null;
        }

        /// <summary>
        /// Modified an existing item that has already been populated
        /// </summary>
        /// <param name="changeType">The change type.</param>
        /// <param name="propertyName">The name of the property that was changed</param>
        /// <param name="cancellation">A token to cancel the asynchronous operation.</param>
        /// <returns>A task to represent the asynchronous operation.</returns>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every property change on an existing item queues a full update command, whatever the
            // change type or property name.
            return AddUpdateItemRepositoryCommandAsync();
        }

        /// <summary>
        /// Sets the WVFilterBarSubFilters for this WVFilterBarItem. Deletes all of the previous child subfilters
        /// and items are added again. The order of the subfilters is in the list order provided.
        /// </summary>
        /// <param name="nameAndFilterList">The list of child subfilters with an individual name and WVFilter</param>
        /// <param name="cancellation">A token to cancel the asynchronous operation.</param>
        /// <returns>A task to represent the asynchronous operation.</returns>
        public async Task SetSubFiltersAsync(IEnumerable<Tuple<string, WVFilter>> nameAndFilterList, CancellationToken cancellation)
        {
            // The current sub filters are copied to an array before any delete runs, so the loop
            // does not enumerate a relationship that it is changing.
            WVFilterBarSubFilter[] subFilters = SubFilters.ToArray();
            foreach (WVFilterBarSubFilter subFilter in subFilters)
            {
                // Deletion is not cancellable. If cancellation stops the create loop later, the
                // item is left with fewer sub filters than before.
                await WVFilterBarSubFilter.DeleteAsync(subFilter);
            }

            // The sub filters are created in list order, one after another, which is how the list
            // order becomes the sub filter order. A null filter in a pair throws a
            // NullReferenceException after the old sub filters are already gone.
            foreach (Tuple<string, WVFilter> nameAndFilterPair in nameAndFilterList)
            {
                await WVFilterBarSubFilter.CreateAsync(this, nameAndFilterPair.Item1, nameAndFilterPair.Item2.ID, cancellation);
            }

            // Notifications fire only after all deletes and creates have finished, so listeners
            // never see a partly rebuilt list.
            OnPropertyChanged(BindingEventArgs.SubFilters);
            OnSubFiltersChanged();
        }

        /// <summary>
        /// Attaches a user group to this filter bar item.
        /// </summary>
        /// <param name="userGroup">The user group to attach.</param>
        /// <param name="cancellation">A cancellation token for the action.</param>
        /// <returns>A task to represent the asynchronous operation.</returns>
        public async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // A group from another repository is rejected before any relationship or command is
            // recorded.
            if (Repository != userGroup.Repository)
            {
                throw new ArgumentException(string.Format(
                    "User Group {0} does not belong in the same repository as Filter Bar Item {1}",
                    userGroup.Name, Name));
            }

            // Attempt to add the child by using the relationship manager.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.WorkView.FilterBarItem.UserGroup, cancellation))
            {
                throw new ArgumentException(string.Format("Filter Bar Item {0} already contains User Group {1}", Name, userGroup.Name));
            }

            // The server command is queued only after the local relationship succeeds, so a failed
            // attach never sends anything.
            await AddAddUserGroupToItemRepositoryCommandAsync(userGroup, cancellation).ConfigureAwait(false);

            OnUserGroupAttached(userGroup);
        }

        /// <summary>
        /// Detaches a user group from this filter bar item.
        /// </summary>
        /// <param name="userGroup">The user group to detach.</param>
        /// <param name="cancellation">Token used to cancel the operation.</param>
        /// <returns>A task to represent the asynchronous operation.</returns>
        public async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // Removal ignores the passed token; only the queued command honours it. Detaching a
            // group that is not attached throws.
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WorkView.FilterBarItem.UserGroup, CancellationToken.None))
            {
                throw new ArgumentException(string.Format("Filter Bar Item {0} does not contain User Group {1}", Name, userGroup.Name));
            }

            await AddRemoveUserGroupFromItemRepositoryCommandAsync(userGroup, cancellation).ConfigureAwait(false);

            OnUserGroupDetached(userGroup);
        }

        /// <summary>
        /// Creates a new WVFilterBarItem in the repository.
        /// </summary>
        /// <param name="filterBar">The WVFilterBar that contains this item.</param>
        /// <param name="name">The name of this WVFilterBarItem</param>
        /// <param name="cancellation">A token to cancel the asynchronous operation.</param>
        /// <returns>A task to represent the asynchronous operation. The result is the newly created WVFilterBarItem.</returns>
        public static async Task<WVFilterBarItem> CreateAsync(WVFilterBar filterBar, string name, CancellationToken cancellation)
        {
            Repository repository = filterBar.Repository;

            var dbObj = new rmfilterbaritem();

            // The ID comes from the repository allocator; OnRepositorySavedOverrideAsync later
            // remaps the stored references to the IDs assigned on save.
            dbObj.filterbaritemid = repository.AllocateNewID(RepositoryItemType.FilterBarItem);
            dbObj.filterbaritemname = name;
            dbObj.filterbarid = filterBar.DatabaseID;
            dbObj.flags = 1;

            // All filter bar items need a filter, so assigning it here to be the first one of this filter bar's application.
            WVFilter filter = filterBar.Application.Filters.FirstOrDefault();
            if (filter != null)
            {
                dbObj.filterid = filter.DatabaseID;
            }

            var itemData = new RepositoryItemData();
            itemData.AddDataObject(dbObj, string.Empty);

            WVFilterBarItem filterBarItem = await RepositoryItemFactory.CreateAsync<WVFilterBarItem>(repository, RepositoryItemType.FilterBarItem, itemData, cancellation);
            // OnCreated runs before the item is added to the repository or linked to its filter
            // bar.
            filterBarItem.OnCreated();

            // The item has to be registered and linked under its filter bar before the create
            // command is queued, because serializing the command looks up the parent filter bar
            // and skips the item when there is none.
            await repository.AddRepositoryItemAsync(filterBarItem);
            await repository.RelationshipManager.AddChildAsync(filterBar, filterBarItem, RelationshipKeys.WorkView.FilterBar.FilterBarItem, cancellation);

            await filterBarItem.AddCreateItemRepositoryCommandAsync();
            // Listeners are notified last, once the item is registered, linked and queued.
            await filterBar.ItemsChangedEvent.FireEventAsync(filterBar, EventArgs.Empty);

            return filterBarItem;
        }

        /// <summary>
        /// Deletes the WVFilterBarItem item and its sub filters in the repository.
        /// </summary>
        /// <param name="filterBarItem">The WVFilterBarItem item to delete.</param>
        /// <param name="addServerCommand">Indicates whether or not to add the delete command to the server, by default true.</param>
        /// <returns>A task to represent the asynchronous operation.</returns>
        public static async Task DeleteAsync(WVFilterBarItem filterBarItem, bool addServerCommand = true)
        {
            // The parent has to be read before the item is removed, because afterwards the parent
            // relationship may no longer resolve.
            WVFilterBar parentFilterBar = await filterBarItem.GetFilterBarAsync(CancellationToken.None);

            IEnumerable<WVFilterBarSubFilter> filterBarsubFilterArray = await filterBarItem.GetSubFiltersAsync();

            // Sub filters are deleted first, each queuing its own delete command.
            foreach (var subFilter in filterBarsubFilterArray)
            {
                await WVFilterBarSubFilter.DeleteAsync(subFilter);
            }

            await filterBarItem.Repository.RemoveRepositoryItemAsync(filterBarItem);

            // With addServerCommand false the item is removed only locally, and no ItemsChanged
            // event is raised either. When it is true, a null parent filter bar throws at the
            // event call.
            if (addServerCommand)
            {
                await filterBarItem.AddDeleteItemRepositoryCommandAsync(parentFilterBar);
                await parentFilterBar.ItemsChangedEvent.FireEventAsync(parentFilterBar, EventArgs.Empty);
            }
        }

        #region Command-Serialize, Command-Populate methods

        /// <summary>
        /// Serialize the properties of this item to send to the server command.
        /// </summary>
        /// <param name="command">The command data.</param>
        /// <param name="cancellation">A token to cancel the asynchronous operation.</param>
        /// <returns>A task to represent the asynchronous operation. Returns true if the object should be serialized.</returns>
        protected override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
        {
            // Get the parent FilterBar of the filter bar item.
            WVFilterBar filterBar = await GetFilterBarAsync(cancellation);
            // Without a parent filter bar there is no FilterBarID to send, so the item is left out
            // of the command.
            if (filterBar != null)
            {
                command.SetProperty("FilterBarID", Utility.GetItemIDAsInt64PropertyValue(filterBar.ID));
                await command.AddDataObjectsAsync(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called after the repository has been saved.
        /// </summary>
        /// <param name="postSaveCtx">The context after the repository has been saved.</param>
        /// <returns>A task to represent the asynchronous operation.</returns>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // Both references are replaced with their post-save database IDs, so IDs allocated on
            // the client map to the IDs the server assigned.
            dataObject.filterbarid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.FilterBar, dataObject.filterbarid);
            dataObject.filterid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.Filter, dataObject.filterid);
        }

        /// <summary>
        /// Gets the item dependencies for the item.
        /// </summary>
        /// <param name="cancellation">A token to cancel the asynchronous operation.</param>
        /// <returns>A task to represent the asynchronous operation. The result will be all of the dependencies.</returns>
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            // The item's own base filter comes first, followed by each sub filter's filter.
            // Duplicates are not removed, and a FilterID of ItemID.None is included here, unlike
            // in the sub filter's own dependencies.
            IEnumerable<ItemID> subFilterIds = SubFilters.Select(o => o.FilterID);
            return Task.FromResult(EnumerableUtils.AsEnumerable(FilterID).Concat(subFilterIds));
        }

        #endregion

        /// <summary>
        /// Event Args that contains a constant of the valid bindable properties of WVFilterBarItem
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Receives the Description property changed events.
            /// </summary>
            public static readonly PropertyChangedEventArgs Description
                = PropertyHelper.CreateEventArg<WVFilterBarItem, string>(
                o => o.Description);

            /// <summary>
            /// Receives the FilterID property changed events.
            /// </summary>
            public static readonly PropertyChangedEventArgs FilterID
                = PropertyHelper.CreateEventArg<WVFilterBarItem, ItemID>(
                o => o.FilterID);

            /// <summary>
            /// Receives the SubFilters property changed events.
            /// </summary>
            public static readonly PropertyChangedEventArgs SubFilters
                = PropertyHelper.CreateEventArg<WVFilterBarItem, IEnumerable<WVFilterBarSubFilter>>(
                o => o.SubFilters);
        }
    }
}
