/*
 * Deletes an EIS messaging type. ExecuteOverrideAsync calls EISMessagingType.DeleteAsync on the
 * item the base class received, and SerializeOverrideAsync adds that item as a data object. The
 * owning project is read from the type when the command is built, and it is what
 * GetDirtyItemsAsync reports. GetDeletedItems reports only the type's own ID.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Repository command that deletes a EISMessagingType.
    /// </summary>
    public class DeleteEISMessagingTypeCommand : DeleteCommandBase<EISMessagingType>
    {
        private EISMessagingType _eisMessagingType;
        private EISMessagingProject _eisMessagingProject;

        /// <summary>
        /// Deletes a EISMessagingType.
        /// </summary>
        /// <param name="eisMessagingType">
        /// The EIS messaging type.
        /// </param>
        public DeleteEISMessagingTypeCommand(EISMessagingType eisMessagingType)
            : base(RepositoryCommandType.DeleteEIMsgType, string.Empty, eisMessagingType)
        {
            _eisMessagingType = eisMessagingType;
            // Read at construction, before ExecuteOverrideAsync runs, so the project is known
            // without reading the type after it has been deleted.
            _eisMessagingProject = eisMessagingType.EISMessagingProject;
        }

        /// <inheritdoc/>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            yield return _eisMessagingType.ID;
        }

        /// <inheritdoc/>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The project, not the deleted type, is the starting point for the dirty items.
            return ReturnItemAndParentsAsync(_eisMessagingProject, cancellation);
        }

        /// <inheritdoc/>
        protected override Task ExecuteOverrideAsync(Repository repository, EISMessagingType eisMessagingType, CancellationToken cancellation)
        {
            return EISMessagingType.DeleteAsync(eisMessagingType);
        }

        /// <inheritdoc/>
        protected override async Task SerializeOverrideAsync(RepositoryCommandData command, EISMessagingType eisMessagingType, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(eisMessagingType);
        }
    }
}
