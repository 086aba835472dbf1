using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command that deletes an EIS message item type.
    /// </summary>
    public class DeleteEISMessageItemTypeCommand : DeleteCommandBase<EISMessageItemType>
    {
        private EISMessageItemType _eisMessageItemType;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteEISMessageItemTypeCommand" /> class.
        /// </summary>
        public DeleteEISMessageItemTypeCommand(EISMessageItemType eisMessageItemType)
            : base(RepositoryCommandType.DeleteEISMessageItemTypeCommand, string.Empty, eisMessageItemType)
        {
            _eisMessageItemType = eisMessageItemType;
        }

        /// <summary>
        /// Gets the deleted items for this command.
        /// </summary>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            // Only the item type's own ID is listed as deleted; its mappings, XPaths and
            // transformations are not listed here.
            yield return _eisMessageItemType.ID;
        }

        /// <summary>
        /// Gets the dirty items for this command.
        /// </summary>
        public async override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The item type itself is passed here, not a parent.
            return await ReturnItemAndParentsAsync(_eisMessageItemType, cancellation);
        }

        /// <summary>
        /// Processes the delete command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="eisMessageItemType">The EIS message item type.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected override Task ExecuteOverrideAsync(Repository repository, EISMessageItemType eisMessageItemType, CancellationToken cancellation)
        {
            // Deletion is delegated to the item type's static DeleteAsync.
            return EISMessageItemType.DeleteAsync(eisMessageItemType);
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="eisMessageItemType">The EIS message item type.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// A <see cref="Task" /> object representing the Task.
        /// </returns>
        protected async override Task SerializeOverrideAsync(RepositoryCommandData command, EISMessageItemType eisMessageItemType, CancellationToken cancellation)
        {
            // The item type is serialized whole so the server can identify it.
            await command.AddDataObjectsAsync(eisMessageItemType);
        }
    }
}
