/*
 * Wraps an rimeventset data row as a repository item with eventsetnum as its ID and eventsetname
 * as its name. Its RIMEvents children come through the repository's relationship manager. Child_Of
 * related-item queries reuse GetPostEventsAsync, and static helpers list all event sets or look
 * one up by ItemID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.RIMEventSet)]
    public class RIMEventSet : RepositoryItem<rimeventset>
    {
        /// <summary>
        /// Obsolete as an error, so writing new RIMEventSet(...) in source fails to compile;
        /// creation goes through RepositoryItemFactory.CreateAsync.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public RIMEventSet(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rimeventset.Columns.EVENTSETNUM, rimeventset.Columns.EVENTSETNAME, fnGetID, fnSetID, fnGetName, fnSetName) { }
        /// <summary>
        /// Static delegates are initialized before any instance constructor runs, so they are
        /// non-null when passed to the base, which stores them instead of building reflection
        /// accessors.
        /// </summary>
        private static readonly Func<rimeventset, long> fnGetID = o => o.eventsetnum;
        private static readonly Action<rimeventset, long> fnSetID = (o, v) => o.eventsetnum = v;
        private static readonly Func<rimeventset, string> fnGetName = o => o.eventsetname;
        private static readonly Action<rimeventset, string> fnSetName = (o, v) => o.eventsetname = v;

        public Task<IEnumerable<RIMEvents>> GetPostEventsAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<RIMEvents>(this, Common.Core.Repository.RelationshipKeys.Common.RIMEventSet.RIMEvents, cancellation);
        }

        public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
        {
            // Starts empty, so any relationship type other than Child_Of yields an empty sequence
            // rather than null.
            IEnumerable<IRepositoryItem> items = Enumerable.Empty<IRepositoryItem>();
            if (relationshipType == RepositoryItemRelationshipType.Child_Of)
            {
                items = await GetPostEventsAsync(cancellation);
            }
            return items;
        }

        public static Task<RepositoryItemList<RIMEventSet>> GetRIMEventSetsAsync(
            Repository repository,
            CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<RIMEventSet>(RepositoryItemType.RIMEventSet, cancellation);
        }

        public static RIMEventSet FromID(Repository repository, ItemID id)
        {
            RIMEventSet item;
            // Returns null when the repository holds no item with this ID.
            return repository.TryGetRepositoryItem(id, out item) ? item : null;
        }
    }
}
