using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Items.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// An interface that is used to update items that have been copied from one repository
    /// to another with additional context (such as what other items were copied over).
    /// </summary>
    public interface IUpdateAfterCopy
    {
        /// <summary>
        /// Called after an item's copy has been pushed to the server to update the item with
        /// saved data.
        /// </summary>
        /// <param name="copiedFromRepository">
        /// The repository where this item was copied from.
        /// </param>
        /// <param name="context">The WorkView copy context.</param>
        Task UpdateCopiedItemAsync(Repository copiedFromRepository, WVCopyContext context);
    }
}
