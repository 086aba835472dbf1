using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using ItemID = Meldanix.Common.Core.Configuration.ItemID;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a filter bar sub filter object from the configuration client repository.
    /// </summary>
    [RepositoryItem(RepositoryItemType.FilterBarSubFilter)]
    public class WVFilterBarSubFilter : RepositoryItem<rmfilterbarsubfilters>
    {
        // Has to be static as it is passed to the base constructor.
        static readonly Func<rmfilterbarsubfilters, long> fnGetID =
            o => o.subfilterid;

        static readonly Action<rmfilterbarsubfilters, long> fnSetID =
            (o, v) => o.subfilterid = v;

        static readonly Func<rmfilterbarsubfilters, string> fnGetName =
            o => o.subfiltername;

        static readonly Action<rmfilterbarsubfilters, string> fnSetName =
            (o, v) => o.subfiltername = v;

        /// <summary>
        /// ObsoleteAttribute because this constructor was made for invocation by reflection - please call WVFilterBarSubFilter.CreateAsync() instead.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVFilterBarSubFilter(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData,
                   rmfilterbarsubfilters.Columns.SUBFILTERID,
                   rmfilterbarsubfilters.Columns.SUBFILTERNAME,
                   fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// Gets the WVFilterBarItem
        /// </summary>
        public WVFilterBarItem FilterBarItem
        {
            get
            {
                // A detached sub filter returns null.
                return GetParents(RepositoryItemType.FilterBarItem).Cast<WVFilterBarItem>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the filter ID of the the base filter used in this filterbarsubfilter item.
        /// </summary>
        public ItemID FilterID
        {
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.Filter, dataObject.filterid);
            }
        }

        /// <summary>
        /// Gets the item dependencies for the item.
        /// </summary>
        /// <param name="cancellation">A token to cancel the asynchronous operation.</param>
        /// <returns>A task to represent the asynchronous operation. The result will be all of the dependencies.</returns>
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            // A sub filter with no filter reports no dependencies, rather than reporting
            // ItemID.None.
            if (FilterID != ItemID.None)
            {
                return Task.FromResult(EnumerableUtils.AsEnumerable(FilterID));
            }

            return Task.FromResult(Enumerable.Empty<ItemID>());
        }

        /// <summary>
        /// Gets all of the WVFilterBarSubFilter
        /// </summary>
        /// <param name="repository">Repository Client</param>
        /// <returns>List of WVFilterBarSubFilter</returns>
        public static Task<RepositoryItemList<WVFilterBarSubFilter>> GetScreensAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WVFilterBarSubFilter>(RepositoryItemType.FilterBarSubFilter);
        }

        /// <summary>
        /// Gets an item of type ItemType from a repository as specified by an ID
        /// </summary>
        /// <param name="repository">The repository hosting the item</param>
        /// <param name="id">The item's ID</param>
        /// <returns>Item of type ItemType</returns>
        public static WVFilterBarSubFilter FromID(Repository repository, ItemID id)
        {
            WVFilterBarSubFilter filterBar;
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
            return AddUpdateItemRepositoryCommandAsync();
        }

        /// <summary>
        /// Creates a new WVFilterBarSubFilter in the repository.
        /// </summary>
        /// <param name="filterBarItem">The WVFilterBarItem that contains this item.</param>
        /// <param name="name">The name of this sub filter.</param>
        /// <param name="subFilterID">The ItemID of the WVFilter to set as the filter for this sub filter</param>
        /// <param name="cancellation">A token to cancel the asynchronous operation.</param>
        /// <returns>A task to represent the asynchronous operation. The result is the newly created WVFilterBarSubFilter.</returns>
        internal static async Task<WVFilterBarSubFilter> CreateAsync(WVFilterBarItem filterBarItem, string name, ItemID subFilterID, CancellationToken cancellation)
        {
            Repository repository = filterBarItem.Repository;

            var dbObj = new rmfilterbarsubfilters();

            // The ID is allocated on the client and replaced after save through the owner's
            // remapping.
            dbObj.subfilterid = repository.AllocateNewID(RepositoryItemType.FilterBarSubFilter);
            // Stores the parent's current database ID, which OnRepositorySavedOverrideAsync remaps
            // after save.
            dbObj.filterbaritemid = filterBarItem.DatabaseID;
            dbObj.subfiltername = name;
            // The caller owns the filter ID. It is not checked against the parent's base filter
            // class.
            dbObj.filterid = subFilterID.DatabaseID;

            var itemData = new RepositoryItemData();
            itemData.AddDataObject(dbObj, string.Empty);

            WVFilterBarSubFilter subFilter = await RepositoryItemFactory.CreateAsync<WVFilterBarSubFilter>(repository, RepositoryItemType.FilterBarSubFilter, itemData, cancellation);
            subFilter.OnCreated();

            // The sub filter has to be registered and linked to its parent before the create
            // command is queued.
            await repository.AddRepositoryItemAsync(subFilter);
            await repository.RelationshipManager.AddChildAsync(filterBarItem, subFilter, RelationshipKeys.WorkView.FilterBarItem.FilterBarSubFilter, cancellation);

            await subFilter.AddCreateItemRepositoryCommandAsync();

            return subFilter;
        }

        /// <summary>
        /// Deletes the WVFilterBarSubFilter item in the repository. This also removes the relationship with its
        /// parent WVFilterBarItems.
        /// </summary>
        /// <param name="subFilter">The WVFilterBarSubFilter item to delete.</param>
        /// <returns>A task to represent the asynchronous operation.</returns>
        public static async Task DeleteAsync(WVFilterBarSubFilter subFilter)
        {
            // The parent is captured before removal, because afterwards the parent lookup may no
            // longer find it.
            WVFilterBarItem parentFilterItem = subFilter.FilterBarItem;
            await subFilter.Repository.RemoveRepositoryItemAsync(subFilter);
            // The delete command is queued even when the parent is null.
            await subFilter.AddDeleteItemRepositoryCommandAsync(parentFilterItem);

            if (parentFilterItem != null)
            {
                // Only this sub filter's relationship with the parent is removed; its siblings stay
                // linked in their order.
                await subFilter.Repository.RelationshipManager.RemoveChildAsync(parentFilterItem, subFilter, RelationshipKeys.WorkView.FilterBarItem.FilterBarSubFilter, CancellationToken.None);
            }
        }

        /// <summary>
        /// Called after the repository has been saved.
        /// </summary>
        /// <param name="postSaveCtx">The context after the repository has been saved.</param>
        /// <returns>A task to represent the asynchronous operation.</returns>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            dataObject.filterbaritemid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.FilterBarItem, dataObject.filterbaritemid);
            dataObject.filterid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.Filter, dataObject.filterid);
        }
    }
}
