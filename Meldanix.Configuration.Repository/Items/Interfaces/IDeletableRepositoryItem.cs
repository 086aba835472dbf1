using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.Helpers;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// An item to be deleted from the configuration repository. When an item is deleted, it has a dependency on other items which must 
    /// be deleted first. This interface will inform the caller of whether any additional items must be deleted first 
    /// (<see cref="M:GetAdditionalDeleteItemsAsync(bool, CancellationToken)"/>) and call any client-side functions which may want to perform some validation 
    /// (<see cref="M:GetClientSideDeleteErrorsAsync(bool, HashSet{ItemID}, CancellationToken)"/>) before the item is deleted. Typically, 
    /// <see cref="M:GetServerSideDeleteErrorsAsync(CancellationToken)"/> is implemented to call the server and perform any validation which does not have the 
    /// deployment performance problems that <see cref="M:GetClientSideDeleteErrorsAsync(bool, HashSet{ItemID}, CancellationToken)"/> has.
    /// </summary>
    public interface IDeletableRepositoryItem
    {
        /// <summary>
        /// The unique primary key for this item.
        /// </summary>
        ItemID ID { get; }

        /// <summary>
        /// Gets additional delete items to delete before this item can be deleted
        /// </summary>
        Task<IEnumerable<IDeletableRepositoryItem>> GetAdditionalDeleteItemsAsync(bool includeAllDescendents, CancellationToken cancellation);

        /// <summary>
        /// Validates on the client. This call is the same for single deletes as well as group deletes.
        /// </summary>
        /// <returns>a structure containing the error info or null if no errors were found.</returns>
        Task<MessageBoxErrorInfo> GetClientSideDeleteErrorsAsync(bool deletingDirectly, HashSet<ItemID> itemsBeingDeleted, CancellationToken cancellation);

        /// <summary>
        /// Validates on the server.  This call is the same for single deletes as well as group deletes.
        /// </summary>
        Task<MessageBoxErrorInfo> GetServerSideDeleteErrorsAsync(CancellationToken cancellation);
    }
}
