using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// A set of Utility functions for WV specific configuration items.
    /// </summary>
    public static class WVUtilities
    {
        /// <summary>
        /// Gets a enumeration of repository items that do not share ancestry with the item we're deleting, but are satisified when the item is removed.
        /// </summary>
        /// <param name="repository">The repository to use when checking the operations.</param>
        /// <param name="id">The item that is being deleted.</param>
        /// <param name="itemsToIgnore">The operations that we don't need to check against.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The operations that are preventing deleting.</returns>
        public static async Task<IEnumerable<RepositoryItem>> GetOperationsPreventingDelete(Repository repository, ItemID id, HashSet<ItemID> itemsToIgnore, CancellationToken cancellation)
        {
            // Ensure that the item is not pointed at by any of the operations outside its ancestry
            var itemsPreventingDelete = new List<RepositoryItem>();
            // Each item of the WVOperation type is cast to WVOperation; another item type in that
            // list would throw an invalid cast.
            foreach (WVOperation op in await repository.GetAllItemsAsync<RepositoryItem>(RepositoryItemType.WVOperation))
            {
                // Ignore the operations that don't need to be checked
                if (!itemsToIgnore.Contains(op.ID))
                {
                    var dependencies = await op.GetDependenciesAsync(cancellation);
                    // Only direct dependencies reported by the operation are checked against the
                    // item being deleted.
                    if (dependencies.Contains(id))
                    {
                        // Scope to a specific item if possible for better UI
                        RepositoryItem operationToScopeTo = await op.GetScopedToItemAsync();
                        // Reporting the scoped item lets the user see where the blocking operation
                        // lives; the bare operation is the fallback.
                        if (operationToScopeTo != null)
                        {
                            itemsPreventingDelete.Add(operationToScopeTo);
                        }
                        else
                        {
                            itemsPreventingDelete.Add(op);
                        }
                    }
                }
            }
            return itemsPreventingDelete;
        }
    }
}
